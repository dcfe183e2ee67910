using System.Windows.Forms;

namespace PSNv3
{
    public class ManualMonitoringDlg : Form
    {
        public ManualMonitoringDlg()
        {
        }
    }
}
