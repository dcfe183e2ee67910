using System.Windows.Forms;

namespace PSNv3
{
    public class JobListDlg : Form
    {
        public JobListDlg(JobMonitor jobMonitor)
        {
        }

        public void RefleshList()
        {
        }
    }
}
