/*
 * Shows every job JobInfoManager holds in a details list, one row per job in ID order, and lets
 * the user cancel a followed job or clear the ended ones. The constructor registers the dialog
 * with JobMonitor, which calls RefleshList from another thread. RefleshList re-posts itself to the
 * UI thread, rebuilds the rows under JobInfoManager's lock and then re-evaluates the cancel
 * button. Each row's Tag keeps its JobInfo, which the selection and cancel handlers read back to
 * find the device through DevInfoManager.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// Lists the jobs JobInfoManager holds: the followed ones and the ended ones until cleared.
    /// </summary>
    public class JobListDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets RefleshList queue itself on the UI thread through BeginInvoke.
        /// </summary>
        delegate void RefleshListDelegate();

        private System.Windows.Forms.ListView lv_jobList;
        private System.Windows.Forms.ColumnHeader c_devName;
        private System.Windows.Forms.ColumnHeader c_docName;
        private System.Windows.Forms.ColumnHeader c_jobType;
        private System.Windows.Forms.ColumnHeader c_status;
        private System.Windows.Forms.ColumnHeader c_time;
        private System.Windows.Forms.Button btn_JobCancel;
        private System.Windows.Forms.Button btn_Clear;
        private System.Windows.Forms.Button btn_Close;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Asked whether a job is still followed before a cancel is allowed.
        /// </summary>
        private JobMonitor jobMonitor;

        public JobListDlg(JobMonitor jobMonitor)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            this.jobMonitor = jobMonitor;
            // JobMonitor refreshes this list whenever a job's status arrives.
            this.jobMonitor.SetJobListDlgInstance(this);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナ で生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lv_jobList = new System.Windows.Forms.ListView();
            this.c_devName = new System.Windows.Forms.ColumnHeader();
            this.c_docName = new System.Windows.Forms.ColumnHeader();
            this.c_jobType = new System.Windows.Forms.ColumnHeader();
            this.c_status = new System.Windows.Forms.ColumnHeader();
            this.c_time = new System.Windows.Forms.ColumnHeader();
            this.btn_JobCancel = new System.Windows.Forms.Button();
            this.btn_Clear = new System.Windows.Forms.Button();
            this.btn_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lv_jobList
            // 
            this.lv_jobList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_jobList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                        this.c_devName,
                                                                                        this.c_docName,
                                                                                        this.c_jobType,
                                                                                        this.c_status,
                                                                                        this.c_time});
            this.lv_jobList.FullRowSelect = true;
            this.lv_jobList.HideSelection = false;
            this.lv_jobList.Location = new System.Drawing.Point(12, 12);
            this.lv_jobList.MultiSelect = false;
            this.lv_jobList.Name = "lv_jobList";
            this.lv_jobList.Size = new System.Drawing.Size(616, 260);
            this.lv_jobList.TabIndex = 0;
            this.lv_jobList.View = System.Windows.Forms.View.Details;
            this.lv_jobList.SelectedIndexChanged += new System.EventHandler(this.lv_jobList_SelectedIndexChanged);
            // 
            // c_devName
            // 
            this.c_devName.Text = Form1.rs.GetString("ID_JobList_DevName");
            this.c_devName.Width = 130;
            // 
            // c_docName
            // 
            this.c_docName.Text = Form1.rs.GetString("ID_JobList_DocName");
            this.c_docName.Width = 160;
            // 
            // c_jobType
            // 
            this.c_jobType.Text = Form1.rs.GetString("ID_JobList_JobType");
            this.c_jobType.Width = 80;
            // 
            // c_status
            // 
            this.c_status.Text = Form1.rs.GetString("ID_JobList_Status");
            this.c_status.Width = 90;
            // 
            // c_time
            // 
            this.c_time.Text = Form1.rs.GetString("ID_JobList_Time");
            this.c_time.Width = 130;
            // 
            // btn_JobCancel
            // 
            this.btn_JobCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_JobCancel.Enabled = false;
            this.btn_JobCancel.Location = new System.Drawing.Point(12, 284);
            this.btn_JobCancel.Name = "btn_JobCancel";
            this.btn_JobCancel.Size = new System.Drawing.Size(120, 26);
            this.btn_JobCancel.TabIndex = 1;
            this.btn_JobCancel.Text = Form1.rs.GetString("ID_JobList_JobCancel");
            this.btn_JobCancel.Click += new System.EventHandler(this.btn_JobCancel_Click);
            // 
            // btn_Clear
            // 
            this.btn_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_Clear.Location = new System.Drawing.Point(142, 284);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(140, 26);
            this.btn_Clear.TabIndex = 2;
            this.btn_Clear.Text = Form1.rs.GetString("ID_JobList_Clear");
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // btn_Close
            // 
            this.btn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Close.Location = new System.Drawing.Point(528, 284);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(100, 26);
            this.btn_Close.TabIndex = 3;
            this.btn_Close.Text = Form1.rs.GetString("ID_Close");
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // JobListDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.btn_Close;
            this.ClientSize = new System.Drawing.Size(640, 322);
            this.Controls.Add(this.lv_jobList);
            this.Controls.Add(this.btn_JobCancel);
            this.Controls.Add(this.btn_Clear);
            this.Controls.Add(this.btn_Close);
            this.MinimumSize = new System.Drawing.Size(420, 200);
            this.Name = "JobListDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Form1.rs.GetString("ID_JobList_Title");
            this.Load += new System.EventHandler(this.JobListDlg_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void JobListDlg_Load(object sender, System.EventArgs e)
        {
            RefleshList();
        }

        /// <summary>
        /// Rebuilds the rows from JobInfoManager. JobMonitor calls it from its receiver thread, so
        /// it hands over to the UI thread first.
        /// </summary>
        public void RefleshList()
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke returns at once, so the caller's thread does not wait for the
                // rebuild. The same method then runs on the UI thread, where InvokeRequired is
                // false.
                this.BeginInvoke(new RefleshListDelegate(RefleshList));
                return;
            }

            lv_jobList.BeginUpdate();
            lv_jobList.Items.Clear();
            // GetJobList returns the live tables, so they are read under SyncRoot; the rows are
            // put in ID order, the order the jobs were created in.
            lock (JobInfoManager.SyncRoot)
            {
                Hashtable unEndJobList = JobInfoManager.Instance.GetJobList(eJobListType.UnEnd);
                // SortedList orders its entries by key, and Add throws on a repeated key, so job
                // IDs must be unique among the jobs.
                SortedList sortedList = new SortedList();
                foreach (JobInfo jobinfo in JobInfoManager.Instance.GetJobList(eJobListType.All).Values)
                {
                    sortedList.Add(jobinfo.ID, jobinfo);
                }
                foreach (JobInfo jobinfo in sortedList.Values)
                {
                    // The columns follow the header order: device, document, type, status, time.
                    string[] item = new string[5];
                    item[0] = jobinfo.DevName;
                    item[1] = jobinfo.DocName;
                    item[2] = jobinfo.JobType.ToString();
                    // The unended table is keyed by the ID as a string, so ID 42 is looked up as
                    // "42".
                    item[3] = GetStatusString(jobinfo, unEndJobList.ContainsKey(jobinfo.ID.ToString()));
                    item[4] = jobinfo.EventTime;
                    ListViewItem low = new ListViewItem(item);
                    low.Tag = jobinfo;
                    lv_jobList.Items.Add(low);
                }
            }
            lv_jobList.EndUpdate();
            // Clearing the items drops the selection, so the cancel button is re-evaluated here;
            // with no row selected it ends disabled.
            lv_jobList_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A job still followed shows Monitoring whatever its last status; an ended one its end.
        /// The enums give the texts, as jobs loaded from the file hold digits in their str fields.
        /// </summary>
        private string GetStatusString(JobInfo jobinfo, bool unEnd)
        {
            // For example, a job still in the unended table with status Abort reads Monitoring.
            // Once it has ended, a status of Alert or Other falls through to the enum name.
            if (unEnd)
                return Form1.rs.GetString("ID_JobList_Monitoring");
            switch (jobinfo.JobStatus)
            {
                case eJobStatus.Complete:
                    return Form1.rs.GetString("ID_JobList_Complete");
                case eJobStatus.Abort:
                    return Form1.rs.GetString("ID_JobList_Abort");
            }
            return jobinfo.JobStatus.ToString();
        }

        /// <summary>
        /// The device the selected job runs on, when the job is still followed there and the
        /// device can delete jobs; otherwise null.
        /// </summary>
        private DevInfo GetJobCancelDevInfo(JobInfo jobinfo)
        {
            // All three conditions must hold: the monitor still follows the job, the device is
            // registered under the job's DevName with a communicator, and the device supports job
            // deletion.
            if (!jobMonitor.CheckJobMonitor(jobinfo))
                return null;
            DevInfo devinfo = DevInfoManager.Instance.GetRegDevInfoFromDevName(jobinfo.DevName);
            if (devinfo == null || devinfo.devComInstance == null || !devinfo.isSupportedJobDelete)
                return null;
            return devinfo;
        }

        private void lv_jobList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The short-circuit keeps SelectedItems[0] from being read when nothing is selected.
            btn_JobCancel.Enabled = lv_jobList.SelectedItems.Count > 0
                && GetJobCancelDevInfo((JobInfo)lv_jobList.SelectedItems[0].Tag) != null;
        }

        private void btn_JobCancel_Click(object sender, System.EventArgs e)
        {
            if (lv_jobList.SelectedItems.Count == 0)
                return;
            JobInfo jobinfo = (JobInfo)lv_jobList.SelectedItems[0].Tag;
            // Checked again because the job may have ended, or the device changed, since the
            // button was enabled.
            DevInfo devinfo = GetJobCancelDevInfo(jobinfo);
            if (devinfo == null)
                return;
            if (MessageBox.Show(Form1.rs.GetString("ID_M_JobCancelConfirm"), Form1.rs.GetString("ID_MessageTitle"),
                MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // On success the device ends the job, and its end comes back as a notice like any other.
            int status = devinfo.devComInstance.JobDelete(jobinfo.JobID);
            // Success shows nothing. A job the device no longer has gets its own message, and any
            // other code gets a failure message with ##DEVNAME## replaced by the device name.
            if (status == Form1.CERR_JOB_EXIST_NON)
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_JobNotExist"), Form1.rs.GetString("ID_MessageTitle"));
            }
            else if (status != Form1.CMD_SUCCESS)
            {
                string msg = Form1.rs.GetString("ID_M_JobCancelFail");
                msg = msg.Replace("##DEVNAME##", devinfo.devName);
                MessageBox.Show(msg, Form1.rs.GetString("ID_MessageTitle"));
            }
        }

        private void btn_Clear_Click(object sender, System.EventArgs e)
        {
            JobInfoManager.Instance.ClearEndJob();
            // The list is rebuilt at once, so the cleared rows vanish without waiting for a new
            // status.
            RefleshList();
        }

        private void btn_Close_Click(object sender, System.EventArgs e)
        {
            // The Close button is also the cancel button with DialogResult Cancel, so Esc closes
            // the dialog as well.
            Close();
        }
    }
}
