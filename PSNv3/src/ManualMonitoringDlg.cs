/*
 * Fills a device drop-down from DevInfoManager's registered devices, asks the chosen device's
 * communicator for its active jobs, and lets the user start following any of them. Choosing a
 * device and pressing btn_Reflesh both run RefleshJobList, which rebuilds the list and keeps each
 * device JobInfo in its row's Tag. btn_Monitor_Click reads those Tags back, has JobInfoManager
 * make a JobInfo for each one, and passes new ones to JobMonitor and the communicator, then lists
 * the jobs again. The device is looked up by name again for every action, through
 * GetSelectedDevInfo.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// Lists the jobs active on a registered device and starts following the ones the user picks.
    /// </summary>
    public class ManualMonitoringDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lab_DevName;
        private System.Windows.Forms.ComboBox combo_DevName;
        private System.Windows.Forms.Button btn_Reflesh;
        private System.Windows.Forms.ListView lv_jobList;
        private System.Windows.Forms.ColumnHeader c_jobID;
        private System.Windows.Forms.ColumnHeader c_docName;
        private System.Windows.Forms.ColumnHeader c_jobType;
        private System.Windows.Forms.ColumnHeader c_createTime;
        private System.Windows.Forms.ColumnHeader c_monitoring;
        private System.Windows.Forms.Button btn_Monitor;
        private System.Windows.Forms.Button btn_Close;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ManualMonitoringDlg()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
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
            this.lab_DevName = new System.Windows.Forms.Label();
            this.combo_DevName = new System.Windows.Forms.ComboBox();
            this.btn_Reflesh = new System.Windows.Forms.Button();
            this.lv_jobList = new System.Windows.Forms.ListView();
            this.c_jobID = new System.Windows.Forms.ColumnHeader();
            this.c_docName = new System.Windows.Forms.ColumnHeader();
            this.c_jobType = new System.Windows.Forms.ColumnHeader();
            this.c_createTime = new System.Windows.Forms.ColumnHeader();
            this.c_monitoring = new System.Windows.Forms.ColumnHeader();
            this.btn_Monitor = new System.Windows.Forms.Button();
            this.btn_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lab_DevName
            // 
            this.lab_DevName.Location = new System.Drawing.Point(12, 16);
            this.lab_DevName.Name = "lab_DevName";
            this.lab_DevName.Size = new System.Drawing.Size(80, 20);
            this.lab_DevName.TabIndex = 0;
            this.lab_DevName.Text = Form1.rs.GetString("ID_ManualMonitor_DevName");
            // 
            // combo_DevName
            // 
            this.combo_DevName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_DevName.Location = new System.Drawing.Point(96, 12);
            this.combo_DevName.Name = "combo_DevName";
            this.combo_DevName.Size = new System.Drawing.Size(260, 21);
            this.combo_DevName.Sorted = true;
            this.combo_DevName.TabIndex = 1;
            this.combo_DevName.SelectedIndexChanged += new System.EventHandler(this.combo_DevName_SelectedIndexChanged);
            // 
            // btn_Reflesh
            // 
            this.btn_Reflesh.Location = new System.Drawing.Point(366, 10);
            this.btn_Reflesh.Name = "btn_Reflesh";
            this.btn_Reflesh.Size = new System.Drawing.Size(100, 26);
            this.btn_Reflesh.TabIndex = 2;
            this.btn_Reflesh.Text = Form1.rs.GetString("ID_ManualMonitor_Reflesh");
            this.btn_Reflesh.Click += new System.EventHandler(this.btn_Reflesh_Click);
            // 
            // lv_jobList
            // 
            this.lv_jobList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_jobList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                        this.c_jobID,
                                                                                        this.c_docName,
                                                                                        this.c_jobType,
                                                                                        this.c_createTime,
                                                                                        this.c_monitoring});
            this.lv_jobList.FullRowSelect = true;
            this.lv_jobList.HideSelection = false;
            this.lv_jobList.Location = new System.Drawing.Point(12, 46);
            this.lv_jobList.Name = "lv_jobList";
            this.lv_jobList.Size = new System.Drawing.Size(556, 226);
            this.lv_jobList.TabIndex = 3;
            this.lv_jobList.View = System.Windows.Forms.View.Details;
            this.lv_jobList.SelectedIndexChanged += new System.EventHandler(this.lv_jobList_SelectedIndexChanged);
            // 
            // c_jobID
            // 
            this.c_jobID.Text = Form1.rs.GetString("ID_ManualMonitor_JobID");
            this.c_jobID.Width = 70;
            // 
            // c_docName
            // 
            this.c_docName.Text = Form1.rs.GetString("ID_JobList_DocName");
            this.c_docName.Width = 180;
            // 
            // c_jobType
            // 
            this.c_jobType.Text = Form1.rs.GetString("ID_JobList_JobType");
            this.c_jobType.Width = 90;
            // 
            // c_createTime
            // 
            this.c_createTime.Text = Form1.rs.GetString("ID_JobList_Time");
            this.c_createTime.Width = 80;
            // 
            // c_monitoring
            // 
            this.c_monitoring.Text = Form1.rs.GetString("ID_JobList_Status");
            this.c_monitoring.Width = 110;
            // 
            // btn_Monitor
            // 
            this.btn_Monitor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_Monitor.Enabled = false;
            this.btn_Monitor.Location = new System.Drawing.Point(12, 284);
            this.btn_Monitor.Name = "btn_Monitor";
            this.btn_Monitor.Size = new System.Drawing.Size(140, 26);
            this.btn_Monitor.TabIndex = 4;
            this.btn_Monitor.Text = Form1.rs.GetString("ID_ManualMonitor_Start");
            this.btn_Monitor.Click += new System.EventHandler(this.btn_Monitor_Click);
            // 
            // btn_Close
            // 
            this.btn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Close.Location = new System.Drawing.Point(468, 284);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(100, 26);
            this.btn_Close.TabIndex = 5;
            this.btn_Close.Text = Form1.rs.GetString("ID_Close");
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // ManualMonitoringDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.btn_Close;
            this.ClientSize = new System.Drawing.Size(580, 322);
            this.Controls.Add(this.lab_DevName);
            this.Controls.Add(this.combo_DevName);
            this.Controls.Add(this.btn_Reflesh);
            this.Controls.Add(this.lv_jobList);
            this.Controls.Add(this.btn_Monitor);
            this.Controls.Add(this.btn_Close);
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "ManualMonitoringDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Form1.rs.GetString("ID_ManualMonitor_Title");
            this.Load += new System.EventHandler(this.ManualMonitoringDlg_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void ManualMonitoringDlg_Load(object sender, System.EventArgs e)
        {
            // The combo is Sorted, so the order here does not decide the order shown.
            foreach (DevInfo devinfo in DevInfoManager.Instance.GetRegDevInfoList().Values)
            {
                combo_DevName.Items.Add(devinfo.devName);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which makes the first fetch. With
            // no registered devices nothing is selected and the list stays empty.
            if (combo_DevName.Items.Count > 0)
                combo_DevName.SelectedIndex = 0;
        }

        private void combo_DevName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            RefleshJobList();
        }

        private void btn_Reflesh_Click(object sender, System.EventArgs e)
        {
            RefleshJobList();
        }

        /// <summary>
        /// Asks the chosen device for its active jobs; those already followed are marked so.
        /// </summary>
        private void RefleshJobList()
        {
            lv_jobList.Items.Clear();
            // Clearing the rows leaves nothing selected, so the button goes off until
            // lv_jobList_SelectedIndexChanged turns it on again.
            btn_Monitor.Enabled = false;
            DevInfo devinfo = GetSelectedDevInfo();
            // The list is left empty when no device is chosen or the device has no communicator.
            if (devinfo == null)
                return;

            ArrayList jobList = new ArrayList();
            Cursor.Current = Cursors.WaitCursor;
            int status = devinfo.devComInstance.GetJobList(ref jobList);
            Cursor.Current = Cursors.Default;
            // On failure the list stays empty. The message text carries ##DEVNAME## and ##CR##
            // placeholders, which become the device name and a line break.
            if (status != Form1.CERR_SUCCESS)
            {
                string msg = Form1.rs.GetString("ID_M_GetJobListFail");
                msg = msg.Replace("##DEVNAME##", devinfo.devName);
                msg = msg.Replace("##CR##", "\r\n");
                MessageBox.Show(msg, Form1.rs.GetString("ID_MessageTitle"));
                return;
            }

            foreach (JobInfo jobinfo in jobList)
            {
                string[] item = new string[5];
                item[0] = jobinfo.JobID.ToString();
                item[1] = jobinfo.DocName;
                item[2] = jobinfo.JobType.ToString();
                item[3] = jobinfo.CreateTime;
                // The last column is filled only for jobs JobMonitor already follows; the others
                // get an empty string.
                item[4] = JobMonitor.Instance.CheckJobMonitor(jobinfo) ? Form1.rs.GetString("ID_JobList_Monitoring") : "";
                ListViewItem low = new ListViewItem(item);
                // btn_Monitor_Click reads the device's JobInfo back from this Tag.
                low.Tag = jobinfo;
                lv_jobList.Items.Add(low);
            }
        }

        private DevInfo GetSelectedDevInfo()
        {
            // GetSelectedDevInfo returns null when nothing is chosen, the name has no registered
            // device, or that device has no communicator; both callers then do nothing.
            if (combo_DevName.SelectedItem == null)
                return null;
            DevInfo devinfo = DevInfoManager.Instance.GetRegDevInfoFromDevName(combo_DevName.SelectedItem.ToString());
            if (devinfo == null || devinfo.devComInstance == null)
                return null;
            return devinfo;
        }

        private void lv_jobList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list keeps the ListView default of multi-select, so several jobs can be followed
            // with one click.
            btn_Monitor.Enabled = lv_jobList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Follows each chosen job as a device job. A job already followed is not created again.
        /// </summary>
        private void btn_Monitor_Click(object sender, System.EventArgs e)
        {
            DevInfo devinfo = GetSelectedDevInfo();
            if (devinfo == null)
                return;

            foreach (ListViewItem low in lv_jobList.SelectedItems)
            {
                JobInfo devJob = (JobInfo)low.Tag;
                bool created = false;
                // created comes back true only when a new JobInfo was made; a job already followed
                // keeps its record as it is.
                JobInfo jobinfo = JobInfoManager.Instance.CreateJobInfo(devinfo, devJob.DriverJobID, devJob.JobID, ref created);
                if (created)
                {
                    // Only a new record takes the device job's name and types and is handed to
                    // JobMonitor and the communicator.
                    jobinfo.ManualMonitoring = true;
                    jobinfo.DocName = devJob.DocName;
                    jobinfo.JobType = devJob.JobType;
                    jobinfo.strJobType = devJob.strJobType;
                    JobMonitor.Instance.AddMonitorJob(jobinfo);
                    devinfo.devComInstance.MonitorJobStatus(jobinfo, true);
                }
            }
            // Listing again marks the jobs just added; both refreshes run after every click, even
            // when nothing was created.
            RefleshJobList();
            JobMonitor.Instance.JobListDlgReflesh();
        }

        private void btn_Close_Click(object sender, System.EventArgs e)
        {
            // DialogResult Cancel already closes the form when it is shown modally; Close also
            // ends it when shown with Show.
            Close();
        }
    }
}
