/*
 * Runs a tray-only Windows Forms application that watches registered printing devices and their
 * jobs. Main sets the UI culture from the language stored in the registry, loads the string table
 * into the shared static rs, and takes a named mutex so that a second copy shows a message and
 * quits. Form1_Load creates the device, job and monitor singletons, loads the icons, runs the
 * first-start checks and starts a background thread that connects to and logs in to each
 * registered device before job monitoring resumes. Each right-click on the tray icon rebuilds the
 * context menu, and a thread timer blinks the tray icon for a job state until the job information
 * item is clicked. Exit disconnects every device, ends the timeout threads and writes settings,
 * device data and job data back to XML.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Globalization;
using System.Threading;

using System.Reflection;
using System.Configuration;
using System.IO;

using Microsoft.Win32;

using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3
{
	/// <summary>
	/// Hidden, zero-size form that owns the NotifyIcon and its context menu; it is made visible
	/// only long enough to show the menu and hides itself again when deactivated.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used both in the per-user data folder (GetUserPath) and in the HKLM registry key that
        /// GetInstallLanguage reads.
        /// </summary>
        public static readonly string _COMPANYNAME = "SYVOZA JALNEVO";
        /// <summary>
        /// Last segment of the per-user data folder; the registry key uses _REGPRODUCTNAME instead,
        /// so the two names differ.
        /// </summary>
        public static readonly string _PRODUCTNAME = "Print Status Notifier v3";
        public static readonly string _REGPRODUCTNAME = "Print Status Notifier";
        /// <summary>
        /// Name of the single-instance mutex; it is not readonly because Main prefixes it with
        /// "Global\" on Windows NT 5.0 and later before creating the mutex.
        /// </summary>
        private static string _APPNAME = "TorbeRix";

        // Result codes of the communicators. Login results equal eConnResult, Connect results
        // equal Wizard.ConnectError, and the device status codes equal DevStatus.
        public const int CMD_ERR = 0;
        public const int CMD_SUCCESS = 1;
        public const int CERR_SUCCESS = 1;
        public const int CERR_LOGIN = 0;
        public const int CERR_LOGIN_NOAUTHED = 2;
        public const int CERR_LOGIN_ALREADY = 3;
        public const int CERR_LOGIN_NOACCESS = 4;
        public const int CERR_LOGIN_NOSERVER = 0;
        public const int CERR_CONNECT_SSLTLS_NOT_SUPPORTED = 10;
        public const int CERR_CONNECT_NO_USER_AUTH = 10;
        public const int CERR_CONNECT_LOCK = 12;
        public const int CERR_CONNECT_PASSWORD = 13;
        public const int CERR_JOB_ACTIVE = 40;
        public const int CERR_JOB_END = 41;
        public const int CERR_JOB_DEV_LOCK = 42;
        public const int CERR_JOB_RESV = 43;
        public const int CERR_JOB_EXIST_NON = 44;
        public const int PSN_STATUS_ON_LINE = (int)DevStatus.Ready;
        public const int PSN_STATUS_WARMING = (int)DevStatus.Attention;
        public const int PSN_STATUS_OFF_LINE = (int)DevStatus.Caution;
        public const int PSN_STATUS_ERROR = (int)DevStatus.Error;

        /// <summary>
        /// Lets CheckInitialExecute queue ShowIniDlg through BeginInvoke so the non-modal dialog
        /// appears after Form1_Load has returned.
        /// </summary>
        private delegate void ShowIniDlgDelegate();
        /// <summary>
        /// Lets ChangeDefaultIcon re-enter itself on the UI thread when it is called from another
        /// thread.
        /// </summary>
        private delegate void ChangeDefaultIconDelegate(bool _default);

        /// <summary>
        /// Created once in Main; mItem_Help_Click reads the help path through it. The local rm
        /// declared in Form1_Load is a separate variable and does not replace this one.
        /// </summary>
        public static ResourceManager rm;
        /// <summary>
        /// Set in the constructor, so it refers to the most recently constructed Form1 before Load
        /// runs.
        /// </summary>
        public static Form1 instance = null;
        /// <summary>
        /// Created and acquired in Main, held for the whole of Application.Run, then released and
        /// closed after the message loop ends.
        /// </summary>
        private static System.Threading.Mutex mutexObject = null;

		private SettingDlg	settingDlg = null;
        /// <summary>
        /// Set true at the start of DoFinalize, before any device is disconnected, so code that
        /// reads it sees the shutdown first.
        /// </summary>
        public static bool AppExit = false;

        /// <summary>
        /// Written only by SetLanguage, which GetInstallLanguage calls on every call; English until
        /// then.
        /// </summary>
        public static eComPanelLanguage lang = eComPanelLanguage.eCOM_PANEL_LANG_ENGLISH;

        private DevInfoManager devInfoManager = null;
        private JobInfoManager jobInfoManager = null;
        private JobMonitor jobMonitor = null;

        /// <summary>
        /// Resource set for the installed culture, loaded in Main with createIfNotExists and
        /// tryParents both true, so a culture with no table of its own falls back to its parent
        /// culture; message and tooltip text in this class comes from here.
        /// </summary>
        public static ResourceSet rs = null;

        private JobListDlg jobListDlg = null;
        private DevStatusDlg devStatusDlg = null;
        private ManualMonitoringDlg mmd = null;

        private About about = null;

        #region Icon
        private Icon normal16 = null;
        private Icon monitor16 = null;
        private Icon alert16 = null;
        private Icon abort16 = null;
        private Icon complete16 = null;
        private Icon prnSNMP16 = null;
        private Icon prnOpenAPI16 = null;

        /// <summary>
        /// Resting tray icon that the blink timer alternates with; first taken from the designer
        /// icon in CreateInstance and then replaced by ChangeDefaultIcon.
        /// </summary>
        private Icon appIcon = null;

        /// <summary>
        /// At most one blink timer is kept: StartChangeIconTimer disposes the previous one before
        /// creating a new one, and mItem_JobInfomation_Click disposes it to stop blinking.
        /// </summary>
        private System.Threading.Timer timer = null;
        /// <summary>
        /// Built once in CreateInstance; it is used both as the timer callback and as the delegate
        /// that ThreadMethod marshals back to the UI thread.
        /// </summary>
        private System.Threading.TimerCallback timerCallback = null;
        #endregion



        #region Component Designer generated code
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mItem_JobList;
		private System.Windows.Forms.MenuItem mItem_ManualMonitor;
		private System.Windows.Forms.MenuItem mItem_DevStatus;
		private System.Windows.Forms.MenuItem mItem_LinkPSWC;
		private System.Windows.Forms.MenuItem mItem_Setting;
		private System.Windows.Forms.MenuItem mItem_Version;
		private System.Windows.Forms.MenuItem mItem_Help;
		private System.Windows.Forms.MenuItem mItem_Exit;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mItem_sepa1;
		private System.Windows.Forms.MenuItem mItem_sepa2;
		private System.Windows.Forms.MenuItem mItem_sepa3;
		private System.Windows.Forms.MenuItem mItem_sepa4;
		private System.Windows.Forms.MenuItem mItem_sepa5;
		private System.Windows.Forms.MenuItem mItem_JobInfomation;
		private System.Windows.Forms.HelpProvider helpProvider1;

        #endregion

        /// <summary>
        /// Stays false until InitialDevConnect finishes, so right-clicks on the tray icon show no
        /// menu while the devices are still connecting.
        /// </summary>
        private bool menuEnable = false;

        /// <summary>
        /// Empty marker file: while it is missing, the first-start conversion in
        /// CheckInitialExecute runs again.
        /// </summary>
        private string _INIFILENAME = "ini.txt";
        /// <summary>
        /// Empty marker file: while it is missing, CheckInitialExecute shows one of the
        /// introduction dialogs.
        /// </summary>
        private string _EXPLAINFILEPATH = "ex.txt";

		/// <summary>
		/// Boolean.Parse throws when the DefaultProxy app setting is missing or is not "true" or
		/// "false", so construction fails and Main logs the exception instead of running the form.
		/// </summary>
		public Form1()
		{

            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            instance = this;

            #region Proxy Settings

            defaultProxy = Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["DefaultProxy"]);

            #endregion
        }

        /// <summary>
        /// Loads the embedded icons by their namespace-qualified manifest names; a wrong name gives
        /// a null stream and the Icon constructor then throws, which aborts Form1_Load.
        /// </summary>
        private void GetIcon()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            normal16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.main16.ico"));
            monitor16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.monitor.ico"));
            complete16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.OK16.ico"));
            alert16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.STOP16.ico"));
            abort16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.ABORT16.ico"));
            prnOpenAPI16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.prnOpenAPI.ico"));
            prnSNMP16 = new Icon(myAssembly.GetManifestResourceStream("PSNv3.Icon.prnSNMP.ico"));
        }

        /// <summary>
        /// Uses two empty marker files to run one-time work. If ini.txt is missing, old XML data is
        /// converted and flg records whether the device list came back non-null and empty; the
        /// marker is then created. If ex.txt is missing, an empty device list gets the modal
        /// IniDlg, with Yes opening the settings, and any other case gets the non-modal Ini2Dlg.
        /// For example, when ini.txt already exists but ex.txt does not, flg stays false and
        /// Ini2Dlg is shown.
        /// </summary>
        private void CheckInitialExecute()
        {
            string filepath = "";
            string ExplainFilePath = "";
            bool flg = false;

            // On NT-family systems the markers live in the per-user application data folder, and
            // elsewhere next to the executable.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                string appFolderPath = GetUserPath();
                filepath = appFolderPath + @"\" + _INIFILENAME;
                ExplainFilePath = appFolderPath + @"\" + _EXPLAINFILEPATH;
            }
            else
            {
                string appFolderPath = GetMyPath();
                filepath = appFolderPath + @"\" + _INIFILENAME;
                ExplainFilePath = appFolderPath + @"\" + _EXPLAINFILEPATH;
            }

            if (!System.IO.File.Exists(filepath))
            {
                //既存のXMLファイルのコンバート
                PSNv3.Converter.Converter convert = new PSNv3.Converter.Converter();
                convert.Convert();

                // Read after the conversion, so any devices it brings over count as registered.
                Hashtable devList = DevInfoManager.Instance.GetRegDevInfoList();

                // A null list leaves flg false, the same as a non-empty list.
                if (devList != null && devList.Count == 0)
                {
                    flg = true;
                }

                // File.Create returns an open stream; closing it at once releases the handle and
                // leaves an empty file whose existence is the only thing checked.
                System.IO.File.Create(filepath).Close();
            }
            //初回起動時のみ
            if (!System.IO.File.Exists(ExplainFilePath))
            {
                if (flg)
                {
                    IniDlg dlg = new IniDlg();
                    DialogResult res = dlg.ShowDialog();
                    if (res == DialogResult.Yes)
                    {
                        // Opens the settings dialog through the same handler that the tray menu
                        // uses.
                        mItem_Setting_Click(this, new EventArgs());
                    }
                }
                else
                {
                    // Posted to the form's message queue, so Ini2Dlg opens only after Form1_Load
                    // returns and the message loop runs.
                    this.BeginInvoke(new ShowIniDlgDelegate(ShowIniDlg));
                }
                System.IO.File.Create(ExplainFilePath).Close();
            }
        }

        /// <summary>
        /// Shows the dialog modelessly, so the call returns at once and the dialog owns its own
        /// lifetime.
        /// </summary>
        private void ShowIniDlg()
        {
            Ini2Dlg dlg = new Ini2Dlg();
            dlg.Show();
        }

        /// <summary>
        /// Returns "&lt;ApplicationData&gt;\" + _COMPANYNAME + "\" + _PRODUCTNAME, with no trailing
        /// separator; callers append "\" and a file name.
        /// </summary>
        private string GetUserPath()
        {
            String path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            path = path + @"\" + _COMPANYNAME + @"\" + _PRODUCTNAME;

            return path;
        }

        /// <summary>
        /// Directory of the executing assembly, used for the marker files on non-NT platforms.
        /// </summary>
        private string GetMyPath()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return path;
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
				}
                // Mono's NotifyIcon does not join the container it is given, so it is disposed
                // here; left to its finalizer, it would remove the tray icon after the display
                // is gone.
                notifyIcon1.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を、
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();

            // メインメニュー
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mItem_JobInfomation = new System.Windows.Forms.MenuItem();
            this.mItem_JobList = new System.Windows.Forms.MenuItem();
            this.mItem_sepa1 = new System.Windows.Forms.MenuItem();
            this.mItem_ManualMonitor = new System.Windows.Forms.MenuItem();
            this.mItem_sepa2 = new System.Windows.Forms.MenuItem();
            this.mItem_DevStatus = new System.Windows.Forms.MenuItem();
			this.mItem_LinkPSWC = new System.Windows.Forms.MenuItem();
            this.mItem_sepa3 = new System.Windows.Forms.MenuItem();
            this.mItem_Setting = new System.Windows.Forms.MenuItem();
            this.mItem_sepa4 = new System.Windows.Forms.MenuItem();
			this.mItem_Version = new System.Windows.Forms.MenuItem();
			this.mItem_Help = new System.Windows.Forms.MenuItem();
            this.mItem_sepa5 = new System.Windows.Forms.MenuItem();
            this.mItem_Exit = new System.Windows.Forms.MenuItem();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = resources.GetString("notifyIcon1.Text");
			this.notifyIcon1.Visible = ((bool)(resources.GetObject("notifyIcon1.Visible")));
			this.notifyIcon1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDown);

            // contextMenu1
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mItem_JobInfomation,
																						  this.mItem_JobList,
                                                                                          this.mItem_sepa1,
																						  this.mItem_ManualMonitor,
                                                                                          this.mItem_sepa2,                                                                                          
                                                                                          this.mItem_DevStatus,
																						  this.mItem_LinkPSWC,
                                                                                          this.mItem_sepa3,
                                                                                          this.mItem_Setting,
                                                                                          this.mItem_sepa4,
																						  this.mItem_Version,
																						  this.mItem_Help,
                                                                                          this.mItem_sepa5,
                                                                                          this.mItem_Exit});
			this.contextMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu1.RightToLeft")));
            
            #region mItem
            // mItem_JobInfomation
			this.mItem_JobInfomation.Enabled = ((bool)(resources.GetObject("mItem_JobInfomation.Enabled")));
			this.mItem_JobInfomation.Index = 0;
			this.mItem_JobInfomation.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_JobInfomation.Shortcut")));
			this.mItem_JobInfomation.ShowShortcut = ((bool)(resources.GetObject("mItem_JobInfomation.ShowShortcut")));
			this.mItem_JobInfomation.Text = resources.GetString("mItem_JobInfomation.Text");
			this.mItem_JobInfomation.Visible = ((bool)(resources.GetObject("mItem_JobInfomation.Visible")));
			this.mItem_JobInfomation.Click += new System.EventHandler(this.mItem_JobInfomation_Click);
            // mItem_JobList
			this.mItem_JobList.Enabled = ((bool)(resources.GetObject("mItem_JobList.Enabled")));
			this.mItem_JobList.Index = 1;
			this.mItem_JobList.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_JobList.Shortcut")));
			this.mItem_JobList.ShowShortcut = ((bool)(resources.GetObject("mItem_JobList.ShowShortcut")));
			this.mItem_JobList.Text = resources.GetString("mItem_JobList.Text");
			this.mItem_JobList.Visible = ((bool)(resources.GetObject("mItem_JobList.Visible")));
			this.mItem_JobList.Click += new System.EventHandler(this.mItem_JobList_Click);
            // mItem_sepa1
            this.mItem_sepa1.Enabled = ((bool)(resources.GetObject("mItem_sepa1.Enabled")));
            this.mItem_sepa1.Index = 2;
            this.mItem_sepa1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_sepa1.Shortcut")));
            this.mItem_sepa1.ShowShortcut = ((bool)(resources.GetObject("mItem_sepa1.ShowShortcut")));
            this.mItem_sepa1.Text = resources.GetString("mItem_sepa1.Text");
            this.mItem_sepa1.Visible = ((bool)(resources.GetObject("mItem_sepa1.Visible")));

            // mItem_ManualMonitor
			this.mItem_ManualMonitor.Enabled = ((bool)(resources.GetObject("mItem_ManualMonitor.Enabled")));
            this.mItem_ManualMonitor.Index = 3;
			this.mItem_ManualMonitor.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_ManualMonitor.Shortcut")));
			this.mItem_ManualMonitor.ShowShortcut = ((bool)(resources.GetObject("mItem_ManualMonitor.ShowShortcut")));
			this.mItem_ManualMonitor.Text = resources.GetString("mItem_ManualMonitor.Text");
			this.mItem_ManualMonitor.Visible = ((bool)(resources.GetObject("mItem_ManualMonitor.Visible")));
			this.mItem_ManualMonitor.Click += new System.EventHandler(this.mItem_ManualMonitor_Click);
            // mItem_sepa2
            this.mItem_sepa2.Enabled = ((bool)(resources.GetObject("mItem_sepa2.Enabled")));
            this.mItem_sepa2.Index = 4;
            this.mItem_sepa2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_sepa2.Shortcut")));
            this.mItem_sepa2.ShowShortcut = ((bool)(resources.GetObject("mItem_sepa2.ShowShortcut")));
            this.mItem_sepa2.Text = resources.GetString("mItem_sepa2.Text");
            this.mItem_sepa2.Visible = ((bool)(resources.GetObject("mItem_sepa2.Visible")));

            // mItem_DevStatus
			this.mItem_DevStatus.Enabled = ((bool)(resources.GetObject("mItem_DevStatus.Enabled")));
            this.mItem_DevStatus.Index = 5;
			this.mItem_DevStatus.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_DevStatus.Shortcut")));
			this.mItem_DevStatus.ShowShortcut = ((bool)(resources.GetObject("mItem_DevStatus.ShowShortcut")));
			this.mItem_DevStatus.Text = resources.GetString("mItem_DevStatus.Text");
			this.mItem_DevStatus.Visible = ((bool)(resources.GetObject("mItem_DevStatus.Visible")));
			this.mItem_DevStatus.Click += new System.EventHandler(this.mItem_DevStatus_Click);
			// mItem_LinkPSWC
			this.mItem_LinkPSWC.Enabled = ((bool)(resources.GetObject("mItem_LinkPSWC.Enabled")));
            this.mItem_LinkPSWC.Index = 6;
			this.mItem_LinkPSWC.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_LinkPSWC.Shortcut")));
			this.mItem_LinkPSWC.ShowShortcut = ((bool)(resources.GetObject("mItem_LinkPSWC.ShowShortcut")));
			this.mItem_LinkPSWC.Text = resources.GetString("mItem_LinkPSWC.Text");
			this.mItem_LinkPSWC.Visible = ((bool)(resources.GetObject("mItem_LinkPSWC.Visible")));
            // mItem_sepa3
            this.mItem_sepa3.Enabled = ((bool)(resources.GetObject("mItem_sepa3.Enabled")));
            this.mItem_sepa3.Index = 7;
            this.mItem_sepa3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_sepa3.Shortcut")));
            this.mItem_sepa3.ShowShortcut = ((bool)(resources.GetObject("mItem_sepa3.ShowShortcut")));
            this.mItem_sepa3.Text = resources.GetString("mItem_sepa3.Text");
            this.mItem_sepa3.Visible = ((bool)(resources.GetObject("mItem_sepa3.Visible")));

            // mItem_Setting
			this.mItem_Setting.Enabled = ((bool)(resources.GetObject("mItem_Setting.Enabled")));
            this.mItem_Setting.Index = 8;
			this.mItem_Setting.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_Setting.Shortcut")));
			this.mItem_Setting.ShowShortcut = ((bool)(resources.GetObject("mItem_Setting.ShowShortcut")));
			this.mItem_Setting.Text = resources.GetString("mItem_Setting.Text");
			this.mItem_Setting.Visible = ((bool)(resources.GetObject("mItem_Setting.Visible")));
			this.mItem_Setting.Click += new System.EventHandler(this.mItem_Setting_Click);
            // mItem_sepa4
            this.mItem_sepa4.Enabled = ((bool)(resources.GetObject("mItem_sepa4.Enabled")));
            this.mItem_sepa4.Index = 9;
            this.mItem_sepa4.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_sepa4.Shortcut")));
            this.mItem_sepa4.ShowShortcut = ((bool)(resources.GetObject("mItem_sepa4.ShowShortcut")));
            this.mItem_sepa4.Text = resources.GetString("mItem_sepa4.Text");
            this.mItem_sepa4.Visible = ((bool)(resources.GetObject("mItem_sepa4.Visible")));

            // mItem_Version
			this.mItem_Version.Enabled = ((bool)(resources.GetObject("mItem_Version.Enabled")));
            this.mItem_Version.Index = 10;
			this.mItem_Version.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_Version.Shortcut")));
			this.mItem_Version.ShowShortcut = ((bool)(resources.GetObject("mItem_Version.ShowShortcut")));
			this.mItem_Version.Text = resources.GetString("mItem_Version.Text");
			this.mItem_Version.Visible = ((bool)(resources.GetObject("mItem_Version.Visible")));
			this.mItem_Version.Click += new System.EventHandler(this.mItem_Version_Click);
			// mItem_Help
			this.mItem_Help.Enabled = ((bool)(resources.GetObject("mItem_Help.Enabled")));
            this.mItem_Help.Index = 11;
			this.mItem_Help.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_Help.Shortcut")));
			this.mItem_Help.ShowShortcut = ((bool)(resources.GetObject("mItem_Help.ShowShortcut")));
			this.mItem_Help.Text = resources.GetString("mItem_Help.Text");
			this.mItem_Help.Visible = ((bool)(resources.GetObject("mItem_Help.Visible")));
			this.mItem_Help.Click += new System.EventHandler(this.mItem_Help_Click);
            // mItem_sepa5
            this.mItem_sepa5.Enabled = ((bool)(resources.GetObject("mItem_sepa5.Enabled")));
            this.mItem_sepa5.Index = 12;
            this.mItem_sepa5.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_sepa5.Shortcut")));
            this.mItem_sepa5.ShowShortcut = ((bool)(resources.GetObject("mItem_sepa5.ShowShortcut")));
            this.mItem_sepa5.Text = resources.GetString("mItem_sepa5.Text");
            this.mItem_sepa5.Visible = ((bool)(resources.GetObject("mItem_sepa5.Visible")));

            // mItem_Exit
			this.mItem_Exit.Enabled = ((bool)(resources.GetObject("mItem_Exit.Enabled")));
            this.mItem_Exit.Index = 13;
			this.mItem_Exit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mItem_Exit.Shortcut")));
			this.mItem_Exit.ShowShortcut = ((bool)(resources.GetObject("mItem_Exit.ShowShortcut")));
			this.mItem_Exit.Text = resources.GetString("mItem_Exit.Text");
			this.mItem_Exit.Visible = ((bool)(resources.GetObject("mItem_Exit.Visible")));
			this.mItem_Exit.Click += new System.EventHandler(this.mItem_Exit_Click);
            #endregion
		    // 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = resources.GetString("helpProvider1.HelpNamespace");
			// 
			// Form1
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "Form1";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = ((string)(configurationAppSettings.GetValue("Form1.Text", typeof(string))));
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Deactivate += new System.EventHandler(this.Form1_Deactivate);

        }

        #endregion

        /// <summary>
        /// Runs on the background thread started by Form1_Load. For each registered device it
        /// creates the communicator, shows a message on failure, and otherwise logs in through
        /// LoginDevice, whose dialogs open modally on this thread. Only after every device has been
        /// handled does it enable the tray menu and restart job monitoring.
        /// </summary>
        private void InitialDevConnect()
        {
            Hashtable devdic = devInfoManager.GetRegDevInfoList();
            foreach (DevInfo devInfo in devdic.Values)
            {
                ObjectFactory ob = new DevObjectFactory();
                // Returns an eConnResult code; anything other than _NoError skips the login for
                // this device.
                int result = ob.Create(devInfo, devInfo.isSupportedOpenAPI);

                string msg ="";

                if (result != (int)eConnResult._NoError)
                {
                    msg = "";

                    // An OpenAPI login failure gets its own message; every other failure code
                    // shares the no-access message.
                    if (result == (int)eConnResult._ApiLoginError)
                        msg = rs.GetString("ID_M_OApiLoginError");
                    else
                        msg = rs.GetString("ID_M_NoAccess");
                    
                    // The string-table text carries ##DEVNAME## and ##CR## placeholders, which
                    // become the device name and a line break.
                    msg = msg.Replace("##DEVNAME##", devInfo.devName);
                    msg = msg.Replace("##CR##", "\r\n");

                    MessageBox.Show(msg, rs.GetString("ID_MessageTitle"));
                }
                else if (LoginDevice(devInfo))
                {

                    // Job ID reporting is switched on only for a device whose login succeeded and
                    // that uses user authentication, or that is a non-public user authenticating
                    // through the middle server.
                    if(devInfo.userAuthEnable || (!devInfo.isPublicUser && devInfo.EnableMidleServer))
                    {
                        devInfo.devComInstance.SetJobIDReport(true, true);
                    }
                }
            }
            // Enables the right-click menu and switches to the default tooltip once every device
            // has been handled.
            SetTaskTrayIconToolTip(true);

            ResumeStart();
        }

        /// <summary>
        /// Asks for credentials first only when none are saved and the device requires
        /// authentication, then calls Login until a result ends the loop. _NoError and _ConnDelay
        /// count as success; _ApiLoginError and _ConnectError show the credential dialog again and
        /// retry unless it is cancelled; _DestinationOptimization and _AccountLock end in failure,
        /// the lock with a penalty message. A code with no case leaves bContinue true, so Login is
        /// called again at once.
        /// </summary>
        private bool LoginDevice(DevInfo devInfo)
        {
            bool success = false;
            
            // ユーザ認証が有効でない場合(パブリックユーザでない場合)は認証が不要な場合あり
            if (devInfo.permitSaveAuthInfo || devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.eCOM_AUTH_NONE)
            {
                
            }
            // このパブリックユーザは保存されたユーザ情報がない
            else
            {
                // Cancelling this first prompt returns false without any Login call.
                DialogResult res = ShowAuthDlg(devInfo);
                if (res == DialogResult.Cancel)
                    return false;
            }

            bool bContinue = true;

            // ログイン中になる或いは取消を選択されるまで
            while (bContinue)
            {
                int iAuth = devInfo.devComInstance.Login();

                switch (iAuth)
                {
                        // 認証成功(unlock中、error中、認証不一致なただしユーザ認証有効でない場合)
                    case (int)eConnResult._NoError:
                        bContinue = false;
                        success = true;
                        break;

                        // ログイン認証エラ－発生、取消を選択されない場合に再認証する
                    case (int)eConnResult._ApiLoginError:
                        DialogResult dlgResult1 = ShowAuthDlg(devInfo);
                        if (dlgResult1 == DialogResult.Cancel)
                        {
                            bContinue = false;
                            success = false;
                        }
                        break;

                        // デバイスがロック中のため、ログインを試行し続ける
                    case (int)eConnResult._ConnDelay:
                        // Despite the comment above, this result ends the loop and counts as a
                        // successful login.
                        bContinue = false;
                        success = true;
                        break;

                        // ユーザ認証に失敗するの場合に再認証する
                    case (int)eConnResult._ConnectError:
                        DialogResult dlgResult2 = ShowAuthDlg(devInfo);
                        if (dlgResult2 == DialogResult.Cancel)
                        {
                            bContinue = false;
                            success = false;
                        }
                        break;

                        // 認証方式最適化
                    case (int)eConnResult._DestinationOptimization:
                        bContinue = false;
                        success = false;
                        break;

                        // アカウントロック
                    case (int)eConnResult._AccountLock:
                        bContinue = false;
                        success = false;
                        string strtemp = rs.GetString("ID_M_Penalty");
                        strtemp = strtemp.Replace("##CR##", "\r\n");
                        MessageBox.Show(strtemp, rs.GetString("ID_MessageTitle"));
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Shows the middle-server dialog when the device is set to use it; otherwise it shows the
        /// user dialog, and if the user switched to the middle server there, shows the
        /// middle-server dialog as well and returns that dialog's result.
        /// </summary>
        private DialogResult ShowAuthDlg(DevInfo devinfo)
        {
            // Dialogs opened from the connection thread need the culture set on that thread,
            // because it does not take the culture Main set on the UI thread.
            CultureInfo culture = new CultureInfo(Form1.GetInstallLanguage()); 
            Thread.CurrentThread.CurrentUICulture = culture;

            DialogResult res = DialogResult.None;

            // このデバイスは　Middle Server　で認証するように設定された場合
            if (devinfo.EnableMidleServer)
            {
                UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(devinfo);
                res = dlg.ShowDialog();
            }
            // このデバイスは Middle Server で認証しない場合
            else
            {
                UserAuthDlg dlg = new UserAuthDlg(devinfo);
                res = dlg.ShowDialog();

                // 取消を選択されない場合、Middle Server認証に切り替わる場合
                if (dlg.bMiddleServer)
                {
                    UserAuth_MiddleServerDlg mdlg = new UserAuth_MiddleServerDlg(devinfo);
                    res = mdlg.ShowDialog();

                    // Middle Serverで認証したフラグを立て
                    devinfo.bAuthToMiddleServer = true;
                }
            }

            return res;
        }
        
        /// <summary>
        /// Besides the tooltip, this sets menuEnable, which notifyIcon1_MouseDown checks before it
        /// shows the menu.
        /// </summary>
        public void SetTaskTrayIconToolTip(bool enable)
        {
            menuEnable = enable;

            if(enable)
                notifyIcon1.Text  =  rs.GetString("ID_Tooltip_Default");
            else
                notifyIcon1.Text = rs.GetString("ID_Tooltip_Connect");
        }

        /// <summary>
        /// Windows Forms requires the single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                ////////////////////////////////////////////
                // 言語リソースのセットアップ OSの言語を取得する

                CultureInfo culture = new CultureInfo(GetInstallLanguage()); 
                Thread.CurrentThread.CurrentUICulture = culture;

                rm = new ResourceManager("PSNv3.Resources.PSNv3StringTable",
                                        System.Reflection.Assembly.GetExecutingAssembly());

                // Loaded before any other work so that the duplicate-instance message below is
                // already localized.
                rs = rm.GetResourceSet(culture, true, true);

            
                ////////////////////////////////////////////
                // アプリケーションの二重起動防止

                // オペレーティングシステムのバージョン情報を取得
                OperatingSystem os = Environment.OSVersion;                
                // Windows NTかWindows 2000以降かどうかを調べる
                if (os.Platform == PlatformID.Win32NT && os.Version.Major >= 5) 
                {
                    // The Global\ prefix puts the mutex in the namespace shared by all sessions,
                    // so a copy started in another session is also detected.
                    _APPNAME = @"Global\" + _APPNAME;
                }

                try
                {
                    // If the mutex cannot be created, Main returns without any message.
                    mutexObject = new System.Threading.Mutex(false, _APPNAME);
                }
                catch (ApplicationException)
                {
                    return;
                }
                
                // A zero timeout only tests the mutex; false means another instance already owns
                // it.
                if (!mutexObject.WaitOne(0, false))
                {
                    System.Windows.Forms.MessageBox.Show(rs.GetString("ID_M_AppConfrict"), rs.GetString("ID_MessageTitle"));
                    mutexObject.Close();
                    
                    return;
                }

                // Application.Run returns when the form closes, and only then is the mutex
                // released and closed.
                Application.Run(new Form1());
                mutexObject.ReleaseMutex();
                mutexObject.Close();
            }
            catch (Exception ex)
            {
                //OpenAPIのログに書く
                string msg = ex.Message + "\n" + ex.StackTrace;
                // Any exception from start-up or from the message loop ends here, written to
                // CLogWriter's log without any message to the user.
                DRADEVIO.OpenApiSDKv3.Inner.CLogWriter.WriteLog(msg);
            }
		}
        /// <summary>
        /// Reads the Language value under HKLM\Software\&lt;company&gt;\&lt;registry product
        /// name&gt;; "en" is used when the key or the value is missing. It also calls SetLanguage,
        /// so each call resets Form1.lang. A non-string value makes the cast throw, and a code that
        /// CultureInfo does not know makes the callers' CultureInfo constructor throw.
        /// </summary>
        public static string GetInstallLanguage()
        {
            // "en" is used when the product key, or its Language value, does not exist under HKLM.
            string ret = "en";
            string keystr = @"Software\" + _COMPANYNAME + @"\" + _REGPRODUCTNAME;

            RegistryKey HKLM = Registry.LocalMachine;
            RegistryKey reg = HKLM.OpenSubKey(keystr, false);

            if (reg != null)
            {
                ret = (string)reg.GetValue("Language", "en");
                reg.Close();
            }

            SetLanguage(ret);

            return ret;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "ja" selects Japanese while "JA" or "en-US"
        /// falls to the default English.
        /// </summary>
        public static void SetLanguage(string lang)
        {

            switch(lang)
            {
                case "en":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_ENGLISH;                    
                    break;
                case "ja":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_JAPANESE;                
                    break;
                case "fr":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_FRENCH;
                    break;
                case "es":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_SPANISH;
                    break;
                case "it":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_ITALIANO;                
                    break;
                case "de":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_GERMAN;
                    break;
                case "zh-chs":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_S_CHINESE;
                    break;
                case "zh-cht":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_T_CHINESE;
                    break;
                case "ko":
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_KOREAN;                   
                    break;
                default:
                    Form1.lang = eComPanelLanguage.eCOM_PANEL_LANG_ENGLISH;	
                    break;
            }
         
        }

        /// <summary>
        /// DoFinalize runs while the form still exists; closing the main form then ends
        /// Application.Run, and Main releases the mutex.
        /// </summary>
        private void mItem_Exit_Click(object sender, System.EventArgs e)
        {
            DoFinalize();
            this.Close();
        }
        /// <summary>
        /// Marks the exit, disconnects every registered device, stops the timeout threads, and then
        /// persists the application settings, the device list and the job data in that order.
        /// </summary>
        private void DoFinalize()
        {
            AppExit = true;

            Hashtable devdic = devInfoManager.GetRegDevInfoList();

            foreach (DevInfo devInfo in devdic.Values)
            {
                devInfo.devComInstance.Disconnect();
            }

            TimeOutThreadManager.Instance.EndAllThread();

            AppConfig.Instance.SetDataToXML();
            devInfoManager.SetDataToXML();
            jobInfoManager.RefleshXML();
        }

        /// <summary>
        /// Reuses the settings dialog, or makes a new one when the previous one was closed and
        /// disposed. TopMost is set for the Show and Activate so the dialog comes to the front, and
        /// it is cleared in finally so it does not stay above other windows; any exception while
        /// showing it is ignored.
        /// </summary>
        public void mItem_Setting_Click(object sender, System.EventArgs e)
        {
            if (settingDlg == null || settingDlg.IsDisposed)
                settingDlg = new SettingDlg();
            try
            {
                // 常に全面表示させる
                settingDlg.TopMost = true;
                settingDlg.Show();

                settingDlg.Activate();
                settingDlg.WindowState = FormWindowState.Normal;
            }
            catch { }
            finally
            {
                // 常に全面表示を元に戻す
                settingDlg.TopMost = false;
            }
        }

        /// <summary>
        /// CreateDevInfoManager must run before DevInfoManager.Instance is read; the callback must
        /// exist before StartChangeIconTimer is called.
        /// </summary>
        private void CreateInstance()
        {
            // The designer icon becomes the resting icon until ChangeDefaultIcon replaces it.
            appIcon = notifyIcon1.Icon;
            
            DevInfoManager.CreateDevInfoManager(this);
            devInfoManager = DevInfoManager.Instance;
            jobInfoManager = JobInfoManager.Instance;
            jobMonitor = JobMonitor.Instance;
            // Reading the instance here creates the settings singleton during Load.
            AppConfig appConfig = AppConfig.Instance;

            timerCallback = new System.Threading.TimerCallback(ThreadMethod);
        }

        /// <summary>
        /// Stops blinking by disposing the timer and putting back the resting icon before the job
        /// status dialog opens.
        /// </summary>
        private void mItem_JobInfomation_Click(object sender, System.EventArgs e)
        {
            if (timer != null)
            {
                timer.Dispose();
                notifyIcon1.Icon = appIcon;
            }
            JobStatusDlgController.Instance.ShowJobStatusDlg();
        }

        private void button14_Click(object sender, System.EventArgs e)
        {
            // Fills a local JobInfo with fixed sample values; nothing else is done with it.
            JobInfo info = new JobInfo();
            info.JobStatus = eJobStatus.Abort;
            info.strJobStatus = eJobStatus.Abort.ToString();
            info.DocName = "Test3";
            info.Comment = "hogehoge3";
            info.Destination = "Tray2";
            info.DevAddress = "203.0.113.126";
            info.DevName = "MFP1";
            info.EventTime = "2006/06/25 15:25";
            info.JobID = 107;
            info.JobType = eJobType.Print;
            info.strJobType = eJobType.Print.ToString();
            info.PrnName = "MFP1 PCL";
            info.MessageID = "Deleted by User.";
            info.ID = 5;
        }

        private void button15_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Registers three blank devices named "0", "1" and "2", then saves the device list to XML.
        /// </summary>
        private void button16_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                DevInfo info = new DevInfo();
                info.devName = i.ToString();
                devInfoManager.AddRegisterdDevInfo(info);
            }
            devInfoManager.SetDataToXML();
        }

        private void button17_Click(object sender, System.EventArgs e)
        {
            // Reloads the device list from its XML file.
            devInfoManager.LoadXMLData();
        }

        /// <summary>
        /// CreateInstance runs first because CheckInitialExecute and the connection thread use the
        /// managers it creates. Failures while loading the log settings are ignored.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            // ResourceManager instance
            ResourceManager rm = new ResourceManager("PSNv3.PSNv3StringTable", typeof(Form1).Assembly);

            CreateInstance();
            GetIcon();

            CheckInitialExecute();

            try
            {
                DRADEVIO.OpenApiSDKv3.Inner.CLogWriter.LoadLogSettings();
            }
            catch (Exception)
            {
            }
            
            // デバイスとの接続処理
            Thread myThread = new Thread(new ThreadStart(InitialDevConnect));
            // A background thread does not keep the process alive once the message loop has ended.
            myThread.IsBackground = true;
            myThread.Start();
        }

        /// <summary>
        /// Same show-and-bring-to-front pattern as mItem_Setting_Click; the job list dialog is
        /// given the shared job monitor.
        /// </summary>
        public void mItem_JobList_Click(object sender, System.EventArgs e)
        {
            if (jobListDlg == null || jobListDlg.IsDisposed)
                jobListDlg = new JobListDlg(jobMonitor);
            try
            {
                // 常に全面表示させる
                jobListDlg.TopMost = true;
                jobListDlg.Show();

                jobListDlg.Activate();
                jobListDlg.WindowState = FormWindowState.Normal;
            }
            catch { }
            finally
            {
                // 常に全面表示を元に戻す
                jobListDlg.TopMost = false;
            }
        }

        /// <summary>
        /// Changes both the displayed icon and appIcon, so a running blink timer alternates with
        /// the new resting icon.
        /// </summary>
        public void ChangeDefaultIcon(bool _default)
        {
            // Called from the monitoring threads: the tray icon is changed on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ChangeDefaultIconDelegate(ChangeDefaultIcon), _default);
                return;
            }
            if(_default)
            {
                notifyIcon1.Icon = normal16;
                appIcon = normal16;
            }
            else
            {
                notifyIcon1.Icon = monitor16;
                appIcon = monitor16;
            }
        }
        
        /// <summary>
        /// Same show-and-bring-to-front pattern as mItem_Setting_Click, for the manual monitoring
        /// dialog.
        /// </summary>
        private void mItem_ManualMonitor_Click(object sender, System.EventArgs e)
        {
            if (mmd == null || mmd.IsDisposed)
                mmd = new ManualMonitoringDlg();
            try
            {
                // 常に全面表示させる
                mmd.TopMost = true;
                mmd.Show();

                mmd.Activate();
                mmd.WindowState = FormWindowState.Normal;
            }
            catch { }
            finally
            {
                // 常に全面表示を元に戻す
                mmd.TopMost = false;
            }
        }

        /// <summary>
        /// Same show-and-bring-to-front pattern as mItem_Setting_Click, for the device status
        /// dialog.
        /// </summary>
        private void mItem_DevStatus_Click(object sender, System.EventArgs e)
        {
            if (devStatusDlg == null || devStatusDlg.IsDisposed)
                devStatusDlg = new DevStatusDlg();
            try
            {
                // 常に全面表示させる
                devStatusDlg.TopMost = true;
                devStatusDlg.Show();

                devStatusDlg.Activate();
                devStatusDlg.WindowState = FormWindowState.Normal;
            }
            catch { }
            finally 
            {
                // 常に全面表示を元に戻す
                devStatusDlg.TopMost = false;
            }
        }

        /// <summary>
        /// Rebuilds the menu on every right-click so the device submenu matches the current device
        /// list. Submenu entries take the device names from the Hashtable keys, whose order is not
        /// defined, and each entry is owner-drawn and opens that device's web page.
        /// </summary>
        private void CreateContextMenu()
        {
            contextMenu1.MenuItems.Clear();

            contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mItem_JobInfomation,
																					this.mItem_JobList,
                                                                                    this.mItem_sepa1,
																					this.mItem_ManualMonitor,
                                                                                    this.mItem_sepa2,                                                                                          
                                                                                    this.mItem_DevStatus,
																					this.mItem_LinkPSWC,
                                                                                    this.mItem_sepa3,
                                                                                    this.mItem_Setting,
                                                                                    this.mItem_sepa4,
																					this.mItem_Version,
																					this.mItem_Help,
                                                                                    this.mItem_sepa5,
                                                                                    this.mItem_Exit});

            Hashtable list = devInfoManager.GetRegDevInfoList();
            mItem_LinkPSWC.MenuItems.Clear();
            if(list.Count != 0)
            {
                foreach(string title in list.Keys)
                {
                    MenuItem mi = new MenuItem(title);
                    mi.OwnerDraw = true;
                    mi.MeasureItem += new MeasureItemEventHandler(mm_MeasureItem);
                    mi.DrawItem+=new DrawItemEventHandler(mm_DrawItem);
                
                    mi.Click += new EventHandler(LaunchPSWC);
                    mItem_LinkPSWC.MenuItems.Add(mi);
                }
            }
        }
        /// <summary>
        /// Width is the text width plus 46 pixels: 22 on the left for the icon and text offset used
        /// in mm_DrawItem, and 24 on the right for the shortcut margin. A label measuring 100
        /// pixels gives an item 146 pixels wide, 19 pixels high.
        /// </summary>
        private void mm_MeasureItem(Object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            String itemString = mi.Text;
            if (mi.ShowShortcut && mi.Shortcut != Shortcut.None)
            {
                itemString += " " + TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)mi.Shortcut);
            }
            StringFormat StrFmt = new StringFormat();
            StrFmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            e.ItemWidth = (int)e.Graphics.MeasureString(itemString,
                          SystemInformation.MenuFont, Int32.MaxValue, StrFmt).Width + 46;
            StrFmt.Dispose();
            e.ItemHeight = 19;
        }
        /// <summary>
        /// Fills the item in the highlight or menu colour, draws the OpenAPI or SNMP icon for the
        /// device named by the item text, then the text at 22 pixels in and any shortcut
        /// right-aligned 24 pixels from the edge. The icon is centred vertically: in a 19-pixel
        /// item a 16-pixel icon sits at Top + (19 - 16) / 2, that is Top + 1.
        /// </summary>
        private void mm_DrawItem(Object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            Brush bgBrush;    //背景ブラシ
            if ((e.State & DrawItemState.Selected) > 0)
            {
                //アイテムが選択されていたら
                //アイテムの範囲を塗りつぶす
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                //ブラシを設定する
                bgBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                //そうでない時は、大雑把に塗りつぶし、
                //メニューの色に変更する
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
                // Despite its name, bgBrush is the text colour used for the label and shortcut.
                bgBrush = new SolidBrush(SystemColors.MenuText);
            }

            string name = ((MenuItem)sender).Text;
            DevInfo devinfo = devInfoManager.GetRegDevInfoFromDevName(name);
            // A name that no longer matches a registered device gets no icon but still gets its
            // text.
            if (devinfo != null)
            {
                if (devinfo.isSupportedOpenAPI)
                    e.Graphics.DrawIcon(prnOpenAPI16, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - prnOpenAPI16.Height) / 2);
                else
                    e.Graphics.DrawIcon(prnSNMP16, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - prnSNMP16.Height) / 2);
            }

            StringFormat StrFmt = new StringFormat();
            StrFmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            int offset = ((e.Bounds.Height - SystemInformation.MenuFont.Height) / 2);
            e.Graphics.DrawString(mi.Text, SystemInformation.MenuFont, bgBrush,
                                  e.Bounds.Left + 22, e.Bounds.Top + offset, StrFmt);
            if (mi.ShowShortcut && mi.Shortcut != Shortcut.None)
            {
                string scstr = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)mi.Shortcut);
                int strWidth = (int)e.Graphics.MeasureString(scstr, SystemInformation.MenuFont, Int32.MaxValue, StrFmt).Width;
                e.Graphics.DrawString(scstr, SystemInformation.MenuFont, bgBrush, e.Bounds.Right - strWidth - 24, e.Bounds.Top + offset, StrFmt);
            }
            bgBrush.Dispose();
            StrFmt.Dispose();
            
        }

        private void LaunchPSWC(Object Sender, EventArgs e)
        {
            try
            {
                string devname = ((MenuItem)Sender).Text;
                string CMD = "http://";

                DevInfo devinfo = devInfoManager.GetRegDevInfoFromDevName(devname);
                if (devinfo != null)
                {
                    CMD += devinfo.devAddress;
                    System.Diagnostics.Process.Start(CMD);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            
        }

        /// <summary>
        /// A due time of 0 and a period of 1000 ms make the first tick happen at once and the next
        /// ones every second; the eJobStatus value passes to ThreadMethod boxed as the timer state.
        /// </summary>
        public void StartChangeIconTimer(int state)
        {
            if(timer != null)
                timer.Dispose();

            timer = new System.Threading.Timer(timerCallback, state, 0, 1000);
        }

        /// <summary>
        /// Called on a thread-pool thread, it does its work on the UI thread. Each tick swaps
        /// between appIcon and the state icon by comparing references.
        /// </summary>
        private void ThreadMethod(Object state)
        {
            // Re-posts the same callback with the same state to the UI thread, where the
            // NotifyIcon is changed.
            if (InvokeRequired)
            {
                BeginInvoke(timerCallback, state);
                return;
            }
            switch ((int)state)
            {
                case (int)eJobStatus.Complete:
                {
                    // Icons are compared by reference, so this works only because appIcon and the
                    // state icons are the same Icon objects each time.
                    if (notifyIcon1.Icon == appIcon)
                        notifyIcon1.Icon = complete16;
                    else
                        notifyIcon1.Icon = appIcon;
                    break;
                }
                case (int)eJobStatus.Alert:
                {
                    if (notifyIcon1.Icon == appIcon)
                        notifyIcon1.Icon = alert16;
                    else
                        notifyIcon1.Icon = appIcon;
                    break;
                }
                case (int)eJobStatus.Abort:
                {
                    if (notifyIcon1.Icon == appIcon)
                        notifyIcon1.Icon = abort16;
                    else
                        notifyIcon1.Icon = appIcon;
                    break;
                }
                // A state without its own icon simply keeps the resting icon on every tick.
                default:
                    notifyIcon1.Icon = appIcon;
                    break;
            }
        }
        private void Form1_Deactivate(object sender, System.EventArgs e)
        {
            // メッセージキューにある中断されたメッセージを全て処理するまでは戻らない
            // コンテキストメニューがあればすぐ消えるため
            Application.DoEvents();

            //SystemIconコンテキストメニュー削除
            ShowInTaskbar = false;
            // Form1 is made visible only to own the context menu; hiding it when it loses focus
            // takes it away again.
            this.Hide();
        }

        private void notifyIcon1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // 右クリックメニュー表示
            if (menuEnable == true)
            {
                // The form is shown and activated before the menu so the menu has a foreground
                // owner; the cursor's screen position is converted to form coordinates because
                // Show positions the menu relative to the form.
                if (e.Button == MouseButtons.Right)
                {
                    this.CreateContextMenu();

                    this.Visible = true;

                    Activate();

                    this.contextMenu1.Show(this, this.PointToClient(Cursor.Position));
                }
            }
        }

        /// <summary>
        /// ウィンドウが作成される際に渡される CreateParams を取得します。
        /// </summary>
        protected override CreateParams CreateParams
        {
            // The extended style is replaced, not combined, so the base class's extended styles
            // are dropped; a zero width and height keep the window from covering anything while it
            // is visible for the menu.
            get
            {
                // 基本の CreateParams を取得する
                CreateParams cp = base.CreateParams;

                // メインウィンドウをタスク バーに表示しないようにする
                cp.ExStyle = (int)CreateParameter.WS_EX_TOOLWINDOW;

                // Windows メッセージを直接受け取らないようにする
                cp.Style = unchecked((int)0x90090000);
                cp.Width = 0;
                cp.Height = 0;

                return cp;
            }
        }

        public static bool proxySet = false;
        /// <summary>
        /// Filled from the DefaultProxy app setting in the constructor.
        /// </summary>
        public static bool defaultProxy = false;

        private void ResumeStart()
        {
            // Called by InitialDevConnect only after every device has gone through connection and
            // login.
            jobMonitor.ResumeStart();
        }

        /// <summary>
        /// Reuses the About window unless it was closed and disposed; TopMost is set only around
        /// Show to bring it to the front once.
        /// </summary>
        private void mItem_Version_Click(object sender, System.EventArgs e)
        {
            if(about ==null || about.IsDisposed)
                about = new About();

            about.TopMost = true;
            about.Show();
            about.TopMost = false;
        }

        private void mItem_Help_Click(object sender, System.EventArgs e)
        {
            // Uses the static ResourceManager rather than rs, so the help path is looked up for
            // the thread's current UI culture, which Main set on this thread.
            Help.ShowHelp(this, rm.GetString("ID_HelpPath"),HelpNavigator.Topic,"HTML\\topic1.html");            
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Extended window styles that Form1.CreateParams sets.
    /// </summary>
    public enum CreateParameter
    {
        /// <summary>
        /// Standard Win32 extended style; a tool window does not appear in the taskbar or in the
        /// Alt+Tab list.
        /// </summary>
        WS_EX_TOOLWINDOW = 0x80,
    }
}
