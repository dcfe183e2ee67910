using System.Windows.Forms;

namespace PSNv3
{
    public class JobStatusDlg : Form
    {
        public bool CannotClose = false;

        public void ShowJobStatusDlg(JobInfo jobInfo, int x, int y)
        {
        }
    }

    public class JobStatusDlgComplete : JobStatusDlg
    {
        public JobStatusDlgComplete(JobStatusDlgController controller, JobInfo jobInfo)
        {
        }
    }

    public class JobStatusDlgAlert : JobStatusDlg
    {
        public JobStatusDlgAlert(JobStatusDlgController controller, JobInfo jobInfo)
        {
        }
    }

    public class JobStatusDlgAbort : JobStatusDlg
    {
        public JobStatusDlgAbort(JobStatusDlgController controller, JobInfo jobInfo)
        {
        }
    }
}
