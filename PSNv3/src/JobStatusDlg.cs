using System;
using System.Drawing;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// The notice of how a job stands: device, document, job type, status text, time,
    /// destination, copies and pages. Back and Next page through the controller's history.
    /// </summary>
    public class JobStatusDlg : Form
    {
        /// <summary>
        /// The controller waits on this, on the UI thread, before it closes the dialog for a newer
        /// job. The dialog never sets it, since nothing could clear it while that thread waits.
        /// </summary>
        public bool CannotClose = false;

        private JobStatusDlgController controller;
        private PictureBox pic_Icon = new PictureBox();
        private Label lab_Status = new Label();
        private Label[] lab_Values = new Label[7];
        private Label lab_Page = new Label();
        private Button btn_Back = new Button();
        private Button btn_Next = new Button();
        private Button btn_Close = new Button();

        private static readonly string[] captionIDs = { "ID_JSD_Device", "ID_JSD_Document", "ID_JSD_JobType",
            "ID_JSD_Time", "ID_JSD_Destination", "ID_JSD_Copies", "ID_JSD_Pages" };

        protected JobStatusDlg(JobStatusDlgController controller, string titleID, Icon icon)
        {
            this.controller = controller;
            InitializeComponent(titleID, icon);
        }

        private void InitializeComponent(string titleID, Icon icon)
        {
            this.Text = Form1.rs.GetString(titleID);
            this.Icon = icon;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(380, 280);

            this.pic_Icon.Image = icon.ToBitmap();
            this.pic_Icon.SetBounds(12, 12, 32, 32);
            this.lab_Status.Font = new Font(this.Font, FontStyle.Bold);
            this.lab_Status.SetBounds(56, 12, 312, 36);
            this.Controls.Add(this.pic_Icon);
            this.Controls.Add(this.lab_Status);
            for (int i = 0; i < captionIDs.Length; i++)
            {
                Label caption = new Label();
                caption.Text = Form1.rs.GetString(captionIDs[i]);
                caption.SetBounds(12, 60 + i * 24, 100, 20);
                this.lab_Values[i] = new Label();
                this.lab_Values[i].SetBounds(116, 60 + i * 24, 252, 20);
                this.Controls.Add(caption);
                this.Controls.Add(this.lab_Values[i]);
            }

            this.lab_Page.SetBounds(12, 244, 80, 23);
            this.btn_Back.Text = Form1.rs.GetString("ID_JSD_Back");
            this.btn_Back.SetBounds(116, 240, 80, 26);
            this.btn_Back.Click += new EventHandler(this.btn_Back_Click);
            this.btn_Next.Text = Form1.rs.GetString("ID_JSD_Next");
            this.btn_Next.SetBounds(202, 240, 80, 26);
            this.btn_Next.Click += new EventHandler(this.btn_Next_Click);
            this.btn_Close.Text = Form1.rs.GetString("ID_JSD_Close");
            this.btn_Close.SetBounds(288, 240, 80, 26);
            this.btn_Close.Click += new EventHandler(this.btn_Close_Click);
            this.Controls.AddRange(new Control[] { this.lab_Page, this.btn_Back, this.btn_Next, this.btn_Close });
            this.AcceptButton = this.btn_Close;
            this.CancelButton = this.btn_Close;
            this.LocationChanged += new EventHandler(this.JobStatusDlg_LocationChanged);
        }

        /// <summary>
        /// Shows the job at x, y (the lower right of the screen while no place is remembered) and
        /// clears JobStatusDlgController.Viewing, which the controller set before creating it.
        /// </summary>
        public void ShowJobStatusDlg(JobInfo jobInfo, int x, int y)
        {
            // A MessageID without a text of its own is shown as it is; the case is ignored, as the
            // OpenAPI path writes Timeout where the SNMP path writes TimeOut.
            string status = Form1.rs.GetString(jobInfo.MessageID, true);
            this.lab_Status.Text = status != null ? status : jobInfo.MessageID;
            string[] values = { jobInfo.DevName, jobInfo.DocName, jobInfo.JobType.ToString(), jobInfo.EventTime,
                jobInfo.Destination, jobInfo.CopyNum.ToString(), jobInfo.OriginalNum.ToString() };
            for (int i = 0; i < values.Length; i++)
            {
                this.lab_Values[i].Text = values[i];
            }
            this.lab_Page.Text = controller.CurrentPageNum + " / " + controller.PageCount;
            this.btn_Back.Enabled = controller.CurrentPageNum > 1;
            this.btn_Next.Enabled = controller.CurrentPageNum < controller.PageCount;

            if (x == 0 && y == 0)
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                x = area.Right - this.Width - 8;
                y = area.Bottom - this.Height - 8;
            }
            this.Location = new Point(x, y);
            this.TopMost = AppConfig.Instance.TopMost;
            this.Show();
            this.Activate();
            JobStatusDlgController.Viewing = false;
        }

        private void btn_Back_Click(object sender, EventArgs e)
        {
            controller.ShowPageBack();
        }

        private void btn_Next_Click(object sender, EventArgs e)
        {
            controller.ShowPageNext();
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void JobStatusDlg_LocationChanged(object sender, EventArgs e)
        {
            controller.SetLocation(this.Left, this.Top);
        }
    }

    public class JobStatusDlgComplete : JobStatusDlg
    {
        public JobStatusDlgComplete(JobStatusDlgController controller, JobInfo jobInfo)
            : base(controller, "ID_JSD_Title_Complete", SystemIcons.Information)
        {
        }
    }

    public class JobStatusDlgAlert : JobStatusDlg
    {
        public JobStatusDlgAlert(JobStatusDlgController controller, JobInfo jobInfo)
            : base(controller, "ID_JSD_Title_Alert", SystemIcons.Warning)
        {
        }
    }

    public class JobStatusDlgAbort : JobStatusDlg
    {
        public JobStatusDlgAbort(JobStatusDlgController controller, JobInfo jobInfo)
            : base(controller, "ID_JSD_Title_Abort", SystemIcons.Error)
        {
        }
    }
}
