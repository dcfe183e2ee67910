/*
 * Shows a modal dialog that edits the authentication and account-tracking settings held in a
 * DevInfo object supplied by the caller. On Load it sets password length limits from the device's
 * API capability, then copies the devInfo values into the controls. Setting check boxes and radio
 * buttons there fires the CheckedChanged handlers, which enable or disable the related groups and
 * fields. OK compares nine form values with devInfo and asks for confirmation if any differ, then
 * writes the values back into devInfo and sets DialogResult to OK. Cancel closes without writing,
 * and the enhanced-server button closes with a flag the caller reads afterwards.
 */
#region using

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

#endregion

namespace PSNv3.Setting
{
    /// <summary>
    /// AuthDlg の概要の説明です。
    /// </summary>
    public class AuthDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cb_SaveData;
        private System.Windows.Forms.CheckBox cb_AccountTrackEnable;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tb_DepartmentPass;
        private System.Windows.Forms.Label lab_DepartmentPass;
        private System.Windows.Forms.TextBox tb_DepartmentName;
        private System.Windows.Forms.Label lab_DepartmentName;
        private System.Windows.Forms.CheckBox cb_UserAuthEnable;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox combo_ServerName;
        private System.Windows.Forms.TextBox tb_UserPass;
        private System.Windows.Forms.TextBox tb_UserName;
        private System.Windows.Forms.Label lab_ServerName;
        private System.Windows.Forms.RadioButton rb_RegisteredUser;
        private System.Windows.Forms.RadioButton rb_Public;
        private System.Windows.Forms.Label lab_UserPass;
        private System.Windows.Forms.Label lab_UserName;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tb_Pass;
        private System.Windows.Forms.TextBox tb_LoginName;
        private System.Windows.Forms.Label lab_Pass;
        private System.Windows.Forms.Label lab_LoginName;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        SettingDlg setting;
        private Label label1;
        private HelpProvider helpProvider1;
        private Button btnEnhancedServer;
        private CheckBox chkUseDevAuth;
        /// <summary>
        /// The same DevInfo instance the caller passed in. It is read by every handler below and
        /// written only in btn_OK_Click.
        /// </summary>
        DevInfo devInfo;

        /// <summary>
        /// Starts false. Only btnEnhancedServer_Click sets it, and nothing here resets it.
        /// </summary>
        public bool bUseMiddleServer;

        /// <summary>
        /// devInfo is edited in place when OK is confirmed.
        /// </summary>
        public AuthDlg(SettingDlg setting,DevInfo devInfo)
        {
            //
            // 必須のデザイナ サポートです。
            //
            InitializeComponent();

            // Both references are stored as given. AuthDlg_Load and the handlers dereference
            // devInfo and devInfo.devComInstance, so these must be non-null before the form is
            // shown.
            this.setting = setting;
            this.devInfo = devInfo;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing is true. base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthDlg));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cb_AccountTrackEnable = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tb_DepartmentPass = new System.Windows.Forms.TextBox();
			this.lab_DepartmentPass = new System.Windows.Forms.Label();
			this.tb_DepartmentName = new System.Windows.Forms.TextBox();
			this.lab_DepartmentName = new System.Windows.Forms.Label();
			this.cb_UserAuthEnable = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnEnhancedServer = new System.Windows.Forms.Button();
			this.chkUseDevAuth = new System.Windows.Forms.CheckBox();
			this.combo_ServerName = new System.Windows.Forms.ComboBox();
			this.tb_UserPass = new System.Windows.Forms.TextBox();
			this.tb_UserName = new System.Windows.Forms.TextBox();
			this.lab_ServerName = new System.Windows.Forms.Label();
			this.rb_RegisteredUser = new System.Windows.Forms.RadioButton();
			this.rb_Public = new System.Windows.Forms.RadioButton();
			this.lab_UserPass = new System.Windows.Forms.Label();
			this.lab_UserName = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tb_Pass = new System.Windows.Forms.TextBox();
			this.tb_LoginName = new System.Windows.Forms.TextBox();
			this.lab_Pass = new System.Windows.Forms.Label();
			this.lab_LoginName = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cb_SaveData = new System.Windows.Forms.CheckBox();
			this.btn_OK = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.helpProvider1.SetHelpKeyword(this.tabControl1, resources.GetString("tabControl1.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tabControl1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabControl1.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tabControl1, resources.GetString("tabControl1.HelpString"));
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.helpProvider1.SetShowHelp(this.tabControl1, ((bool)(resources.GetObject("tabControl1.ShowHelp"))));
			// 
			// tabPage1
			// 
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Controls.Add(this.cb_AccountTrackEnable);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.cb_UserAuthEnable);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.helpProvider1.SetHelpKeyword(this.tabPage1, resources.GetString("tabPage1.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tabPage1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPage1.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tabPage1, resources.GetString("tabPage1.HelpString"));
			this.tabPage1.Name = "tabPage1";
			this.helpProvider1.SetShowHelp(this.tabPage1, ((bool)(resources.GetObject("tabPage1.ShowHelp"))));
			// 
			// cb_AccountTrackEnable
			// 
			resources.ApplyResources(this.cb_AccountTrackEnable, "cb_AccountTrackEnable");
			this.helpProvider1.SetHelpKeyword(this.cb_AccountTrackEnable, resources.GetString("cb_AccountTrackEnable.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.cb_AccountTrackEnable, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cb_AccountTrackEnable.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.cb_AccountTrackEnable, resources.GetString("cb_AccountTrackEnable.HelpString"));
			this.cb_AccountTrackEnable.Name = "cb_AccountTrackEnable";
			this.helpProvider1.SetShowHelp(this.cb_AccountTrackEnable, ((bool)(resources.GetObject("cb_AccountTrackEnable.ShowHelp"))));
			this.cb_AccountTrackEnable.CheckedChanged += new System.EventHandler(this.cb_AccountTrackEnable_CheckedChanged);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tb_DepartmentPass);
			this.groupBox2.Controls.Add(this.lab_DepartmentPass);
			this.groupBox2.Controls.Add(this.tb_DepartmentName);
			this.groupBox2.Controls.Add(this.lab_DepartmentName);
			this.helpProvider1.SetHelpKeyword(this.groupBox2, resources.GetString("groupBox2.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.groupBox2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox2.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.groupBox2, resources.GetString("groupBox2.HelpString"));
			this.groupBox2.Name = "groupBox2";
			this.helpProvider1.SetShowHelp(this.groupBox2, ((bool)(resources.GetObject("groupBox2.ShowHelp"))));
			this.groupBox2.TabStop = false;
			// 
			// tb_DepartmentPass
			// 
			resources.ApplyResources(this.tb_DepartmentPass, "tb_DepartmentPass");
			this.helpProvider1.SetHelpKeyword(this.tb_DepartmentPass, resources.GetString("tb_DepartmentPass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_DepartmentPass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_DepartmentPass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_DepartmentPass, resources.GetString("tb_DepartmentPass.HelpString"));
			this.tb_DepartmentPass.Name = "tb_DepartmentPass";
			this.helpProvider1.SetShowHelp(this.tb_DepartmentPass, ((bool)(resources.GetObject("tb_DepartmentPass.ShowHelp"))));
			// 
			// lab_DepartmentPass
			// 
			resources.ApplyResources(this.lab_DepartmentPass, "lab_DepartmentPass");
			this.helpProvider1.SetHelpKeyword(this.lab_DepartmentPass, resources.GetString("lab_DepartmentPass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_DepartmentPass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_DepartmentPass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_DepartmentPass, resources.GetString("lab_DepartmentPass.HelpString"));
			this.lab_DepartmentPass.Name = "lab_DepartmentPass";
			this.helpProvider1.SetShowHelp(this.lab_DepartmentPass, ((bool)(resources.GetObject("lab_DepartmentPass.ShowHelp"))));
			// 
			// tb_DepartmentName
			// 
			resources.ApplyResources(this.tb_DepartmentName, "tb_DepartmentName");
			this.helpProvider1.SetHelpKeyword(this.tb_DepartmentName, resources.GetString("tb_DepartmentName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_DepartmentName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_DepartmentName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_DepartmentName, resources.GetString("tb_DepartmentName.HelpString"));
			this.tb_DepartmentName.Name = "tb_DepartmentName";
			this.helpProvider1.SetShowHelp(this.tb_DepartmentName, ((bool)(resources.GetObject("tb_DepartmentName.ShowHelp"))));
			// 
			// lab_DepartmentName
			// 
			resources.ApplyResources(this.lab_DepartmentName, "lab_DepartmentName");
			this.helpProvider1.SetHelpKeyword(this.lab_DepartmentName, resources.GetString("lab_DepartmentName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_DepartmentName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_DepartmentName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_DepartmentName, resources.GetString("lab_DepartmentName.HelpString"));
			this.lab_DepartmentName.Name = "lab_DepartmentName";
			this.helpProvider1.SetShowHelp(this.lab_DepartmentName, ((bool)(resources.GetObject("lab_DepartmentName.ShowHelp"))));
			// 
			// cb_UserAuthEnable
			// 
			resources.ApplyResources(this.cb_UserAuthEnable, "cb_UserAuthEnable");
			this.helpProvider1.SetHelpKeyword(this.cb_UserAuthEnable, resources.GetString("cb_UserAuthEnable.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.cb_UserAuthEnable, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cb_UserAuthEnable.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.cb_UserAuthEnable, resources.GetString("cb_UserAuthEnable.HelpString"));
			this.cb_UserAuthEnable.Name = "cb_UserAuthEnable";
			this.helpProvider1.SetShowHelp(this.cb_UserAuthEnable, ((bool)(resources.GetObject("cb_UserAuthEnable.ShowHelp"))));
			this.cb_UserAuthEnable.CheckedChanged += new System.EventHandler(this.cb_UserAuthEnable_CheckedChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.btnEnhancedServer);
			this.groupBox1.Controls.Add(this.chkUseDevAuth);
			this.groupBox1.Controls.Add(this.combo_ServerName);
			this.groupBox1.Controls.Add(this.tb_UserPass);
			this.groupBox1.Controls.Add(this.tb_UserName);
			this.groupBox1.Controls.Add(this.lab_ServerName);
			this.groupBox1.Controls.Add(this.rb_RegisteredUser);
			this.groupBox1.Controls.Add(this.rb_Public);
			this.groupBox1.Controls.Add(this.lab_UserPass);
			this.groupBox1.Controls.Add(this.lab_UserName);
			this.helpProvider1.SetHelpKeyword(this.groupBox1, resources.GetString("groupBox1.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.groupBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox1.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.groupBox1, resources.GetString("groupBox1.HelpString"));
			this.groupBox1.Name = "groupBox1";
			this.helpProvider1.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// btnEnhancedServer
			// 
			resources.ApplyResources(this.btnEnhancedServer, "btnEnhancedServer");
			this.helpProvider1.SetHelpKeyword(this.btnEnhancedServer, resources.GetString("btnEnhancedServer.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.btnEnhancedServer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnEnhancedServer.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.btnEnhancedServer, resources.GetString("btnEnhancedServer.HelpString"));
			this.btnEnhancedServer.Name = "btnEnhancedServer";
			this.helpProvider1.SetShowHelp(this.btnEnhancedServer, ((bool)(resources.GetObject("btnEnhancedServer.ShowHelp"))));
			this.btnEnhancedServer.UseVisualStyleBackColor = true;
			this.btnEnhancedServer.Click += new System.EventHandler(this.btnEnhancedServer_Click);
			// 
			// chkUseDevAuth
			// 
			resources.ApplyResources(this.chkUseDevAuth, "chkUseDevAuth");
			this.helpProvider1.SetHelpKeyword(this.chkUseDevAuth, resources.GetString("chkUseDevAuth.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.chkUseDevAuth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkUseDevAuth.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.chkUseDevAuth, resources.GetString("chkUseDevAuth.HelpString"));
			this.chkUseDevAuth.Name = "chkUseDevAuth";
			this.helpProvider1.SetShowHelp(this.chkUseDevAuth, ((bool)(resources.GetObject("chkUseDevAuth.ShowHelp"))));
			this.chkUseDevAuth.UseVisualStyleBackColor = true;
			this.chkUseDevAuth.CheckedChanged += new System.EventHandler(this.chkUseDevAuth_CheckedChanged);
			// 
			// combo_ServerName
			// 
			resources.ApplyResources(this.combo_ServerName, "combo_ServerName");
			this.helpProvider1.SetHelpKeyword(this.combo_ServerName, resources.GetString("combo_ServerName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.combo_ServerName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("combo_ServerName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.combo_ServerName, resources.GetString("combo_ServerName.HelpString"));
			this.combo_ServerName.Name = "combo_ServerName";
			this.helpProvider1.SetShowHelp(this.combo_ServerName, ((bool)(resources.GetObject("combo_ServerName.ShowHelp"))));
			// 
			// tb_UserPass
			// 
			resources.ApplyResources(this.tb_UserPass, "tb_UserPass");
			this.helpProvider1.SetHelpKeyword(this.tb_UserPass, resources.GetString("tb_UserPass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_UserPass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_UserPass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_UserPass, resources.GetString("tb_UserPass.HelpString"));
			this.tb_UserPass.Name = "tb_UserPass";
			this.helpProvider1.SetShowHelp(this.tb_UserPass, ((bool)(resources.GetObject("tb_UserPass.ShowHelp"))));
			// 
			// tb_UserName
			// 
			resources.ApplyResources(this.tb_UserName, "tb_UserName");
			this.helpProvider1.SetHelpKeyword(this.tb_UserName, resources.GetString("tb_UserName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_UserName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_UserName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_UserName, resources.GetString("tb_UserName.HelpString"));
			this.tb_UserName.Name = "tb_UserName";
			this.helpProvider1.SetShowHelp(this.tb_UserName, ((bool)(resources.GetObject("tb_UserName.ShowHelp"))));
			this.tb_UserName.TextChanged += new System.EventHandler(this.tb_UserName_TextChanged);
			// 
			// lab_ServerName
			// 
			resources.ApplyResources(this.lab_ServerName, "lab_ServerName");
			this.helpProvider1.SetHelpKeyword(this.lab_ServerName, resources.GetString("lab_ServerName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_ServerName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_ServerName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_ServerName, resources.GetString("lab_ServerName.HelpString"));
			this.lab_ServerName.Name = "lab_ServerName";
			this.helpProvider1.SetShowHelp(this.lab_ServerName, ((bool)(resources.GetObject("lab_ServerName.ShowHelp"))));
			// 
			// rb_RegisteredUser
			// 
			resources.ApplyResources(this.rb_RegisteredUser, "rb_RegisteredUser");
			this.helpProvider1.SetHelpKeyword(this.rb_RegisteredUser, resources.GetString("rb_RegisteredUser.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.rb_RegisteredUser, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rb_RegisteredUser.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.rb_RegisteredUser, resources.GetString("rb_RegisteredUser.HelpString"));
			this.rb_RegisteredUser.Name = "rb_RegisteredUser";
			this.helpProvider1.SetShowHelp(this.rb_RegisteredUser, ((bool)(resources.GetObject("rb_RegisteredUser.ShowHelp"))));
			// 
			// rb_Public
			// 
			resources.ApplyResources(this.rb_Public, "rb_Public");
			this.helpProvider1.SetHelpKeyword(this.rb_Public, resources.GetString("rb_Public.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.rb_Public, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rb_Public.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.rb_Public, resources.GetString("rb_Public.HelpString"));
			this.rb_Public.Name = "rb_Public";
			this.helpProvider1.SetShowHelp(this.rb_Public, ((bool)(resources.GetObject("rb_Public.ShowHelp"))));
			this.rb_Public.CheckedChanged += new System.EventHandler(this.rb_Public_CheckedChanged);
			// 
			// lab_UserPass
			// 
			resources.ApplyResources(this.lab_UserPass, "lab_UserPass");
			this.helpProvider1.SetHelpKeyword(this.lab_UserPass, resources.GetString("lab_UserPass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_UserPass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_UserPass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_UserPass, resources.GetString("lab_UserPass.HelpString"));
			this.lab_UserPass.Name = "lab_UserPass";
			this.helpProvider1.SetShowHelp(this.lab_UserPass, ((bool)(resources.GetObject("lab_UserPass.ShowHelp"))));
			// 
			// lab_UserName
			// 
			resources.ApplyResources(this.lab_UserName, "lab_UserName");
			this.helpProvider1.SetHelpKeyword(this.lab_UserName, resources.GetString("lab_UserName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_UserName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_UserName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_UserName, resources.GetString("lab_UserName.HelpString"));
			this.lab_UserName.Name = "lab_UserName";
			this.helpProvider1.SetShowHelp(this.lab_UserName, ((bool)(resources.GetObject("lab_UserName.ShowHelp"))));
			// 
			// tabPage2
			// 
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Controls.Add(this.label1);
			this.tabPage2.Controls.Add(this.groupBox3);
			this.helpProvider1.SetHelpKeyword(this.tabPage2, resources.GetString("tabPage2.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tabPage2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPage2.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tabPage2, resources.GetString("tabPage2.HelpString"));
			this.tabPage2.Name = "tabPage2";
			this.helpProvider1.SetShowHelp(this.tabPage2, ((bool)(resources.GetObject("tabPage2.ShowHelp"))));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.helpProvider1.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
			this.label1.Name = "label1";
			this.helpProvider1.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.tb_Pass);
			this.groupBox3.Controls.Add(this.tb_LoginName);
			this.groupBox3.Controls.Add(this.lab_Pass);
			this.groupBox3.Controls.Add(this.lab_LoginName);
			this.helpProvider1.SetHelpKeyword(this.groupBox3, resources.GetString("groupBox3.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.groupBox3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox3.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.groupBox3, resources.GetString("groupBox3.HelpString"));
			this.groupBox3.Name = "groupBox3";
			this.helpProvider1.SetShowHelp(this.groupBox3, ((bool)(resources.GetObject("groupBox3.ShowHelp"))));
			this.groupBox3.TabStop = false;
			// 
			// tb_Pass
			// 
			resources.ApplyResources(this.tb_Pass, "tb_Pass");
			this.helpProvider1.SetHelpKeyword(this.tb_Pass, resources.GetString("tb_Pass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_Pass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_Pass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_Pass, resources.GetString("tb_Pass.HelpString"));
			this.tb_Pass.Name = "tb_Pass";
			this.helpProvider1.SetShowHelp(this.tb_Pass, ((bool)(resources.GetObject("tb_Pass.ShowHelp"))));
			// 
			// tb_LoginName
			// 
			resources.ApplyResources(this.tb_LoginName, "tb_LoginName");
			this.helpProvider1.SetHelpKeyword(this.tb_LoginName, resources.GetString("tb_LoginName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.tb_LoginName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tb_LoginName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.tb_LoginName, resources.GetString("tb_LoginName.HelpString"));
			this.tb_LoginName.Name = "tb_LoginName";
			this.helpProvider1.SetShowHelp(this.tb_LoginName, ((bool)(resources.GetObject("tb_LoginName.ShowHelp"))));
			// 
			// lab_Pass
			// 
			resources.ApplyResources(this.lab_Pass, "lab_Pass");
			this.helpProvider1.SetHelpKeyword(this.lab_Pass, resources.GetString("lab_Pass.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_Pass, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_Pass.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_Pass, resources.GetString("lab_Pass.HelpString"));
			this.lab_Pass.Name = "lab_Pass";
			this.helpProvider1.SetShowHelp(this.lab_Pass, ((bool)(resources.GetObject("lab_Pass.ShowHelp"))));
			// 
			// lab_LoginName
			// 
			resources.ApplyResources(this.lab_LoginName, "lab_LoginName");
			this.helpProvider1.SetHelpKeyword(this.lab_LoginName, resources.GetString("lab_LoginName.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.lab_LoginName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lab_LoginName.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.lab_LoginName, resources.GetString("lab_LoginName.HelpString"));
			this.lab_LoginName.Name = "lab_LoginName";
			this.helpProvider1.SetShowHelp(this.lab_LoginName, ((bool)(resources.GetObject("lab_LoginName.ShowHelp"))));
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.helpProvider1.SetHelpKeyword(this.label6, resources.GetString("label6.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.label6, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label6.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.label6, resources.GetString("label6.HelpString"));
			this.label6.Name = "label6";
			this.helpProvider1.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
			// 
			// cb_SaveData
			// 
			resources.ApplyResources(this.cb_SaveData, "cb_SaveData");
			this.helpProvider1.SetHelpKeyword(this.cb_SaveData, resources.GetString("cb_SaveData.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.cb_SaveData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cb_SaveData.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.cb_SaveData, resources.GetString("cb_SaveData.HelpString"));
			this.cb_SaveData.Name = "cb_SaveData";
			this.helpProvider1.SetShowHelp(this.cb_SaveData, ((bool)(resources.GetObject("cb_SaveData.ShowHelp"))));
			// 
			// btn_OK
			// 
			resources.ApplyResources(this.btn_OK, "btn_OK");
			this.helpProvider1.SetHelpKeyword(this.btn_OK, resources.GetString("btn_OK.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.btn_OK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btn_OK.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.btn_OK, resources.GetString("btn_OK.HelpString"));
			this.btn_OK.Name = "btn_OK";
			this.helpProvider1.SetShowHelp(this.btn_OK, ((bool)(resources.GetObject("btn_OK.ShowHelp"))));
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// btn_Cancel
			// 
			resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider1.SetHelpKeyword(this.btn_Cancel, resources.GetString("btn_Cancel.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.btn_Cancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btn_Cancel.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.btn_Cancel, resources.GetString("btn_Cancel.HelpString"));
			this.btn_Cancel.Name = "btn_Cancel";
			this.helpProvider1.SetShowHelp(this.btn_Cancel, ((bool)(resources.GetObject("btn_Cancel.ShowHelp"))));
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.helpProvider1.SetHelpKeyword(this.button1, resources.GetString("button1.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this.button1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("button1.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this.button1, resources.GetString("button1.HelpString"));
			this.button1.Name = "button1";
			this.helpProvider1.SetShowHelp(this.button1, ((bool)(resources.GetObject("button1.ShowHelp"))));
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// helpProvider1
			// 
			resources.ApplyResources(this.helpProvider1, "helpProvider1");
			// 
			// AuthDlg
			// 
			this.AcceptButton = this.btn_OK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btn_Cancel;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.cb_SaveData);
			this.Controls.Add(this.label6);
			this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider1.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AuthDlg";
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.AuthDlg_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

        }
		#endregion

        #region Windows Form イベント

        /// <summary>
        /// Raised once when the form is first shown, after the constructor, so devInfo is already
        /// set when this runs.
        /// </summary>
        private void AuthDlg_Load(object sender, System.EventArgs e)
        {
            // MaxLength limits only typed input and is set before the values are loaded. Text
            // assigned in code is not truncated. The department password is widened only for API
            // major version 5 or later.
            if( OpenAPIComunicator.IsMirageM( devInfo.SysObjectId, devInfo.modelName ) )
            {
                // For IsMirageM devices only the user password limit changes. tb_DepartmentPass
                // keeps the MaxLength applied from the form resources.
                tb_UserPass.MaxLength = 64;
            }else if (devInfo.devComInstance.OAPIMajorVersion >= 5)
            {
                tb_UserPass.MaxLength = 64;
                tb_DepartmentPass.MaxLength = 64;
            }
            else
            {
                // API versions below 5 allow 32 characters for the user password and leave the
                // department password limit as loaded from resources.
                tb_UserPass.MaxLength = 32;
            }

            //全設定変数データを画面にセットする
            SetValueToControll();
        }

        #endregion

        #region Private メソッド
        /// <summary>
        /// Copies devInfo into the controls. Its Checked assignments also drive the enabling
        /// handlers, so the order of statements matters. Items are appended to combo_ServerName
        /// without clearing, so this relies on running once per form, as it does from AuthDlg_Load.
        /// </summary>
        private void SetValueToControll()
        {
            //snoopyからセット
            tb_DepartmentName.Text = devInfo.departmentName;
            tb_DepartmentPass.Text = devInfo.departmentPassword;

            //UserNameとUserPasswordは、SimpleAuthenticationが有効な場合、特別な値を扱う。
            if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Enabled)
            {
                // With simple authentication, the user name comes from the Windows login and
                // cannot be edited. The stored name and password are not shown.
                tb_UserName.Text = System.Environment.UserName;      //自分で得た現ユーザ名をセット
                // ReadOnly keeps the name visible and selectable, while the password box is
                // disabled outright. The enabling handlers later skip tb_UserPass in this mode, so
                // it stays disabled.
                tb_UserName.ReadOnly = true;
                // btn_OK_Click copies the box text back, so confirming in this mode stores the
                // Windows user name and an empty password in devInfo. ChangedSetting reports a
                // change whenever these differ from the stored values.
                tb_UserPass.Text = string.Empty;                      //自分で作成したパスワードは、送れないので反映しない
                tb_UserPass.Enabled = false;
            }
            else
            {
                tb_UserName.Text = devInfo.userName;
                tb_UserPass.Text = devInfo.userPassword;
            }
            
            //iniからセット
            cb_AccountTrackEnable.Checked = devInfo.accountTrackEnable;
            // Setting Checked raises the CheckedChanged handlers only when the value actually
            // changes. These assignments therefore also drive the enabled state of the group
            // boxes.
            cb_UserAuthEnable.Checked = devInfo.userAuthEnable;
            // This runs after cb_UserAuthEnable is set, because rb_Public_CheckedChanged reads
            // that checkbox.
            rb_Public.Checked = devInfo.isPublicUser;
            // Setting rb_Public to false does not check its sibling, so rb_RegisteredUser is set
            // explicitly to keep exactly one of the two checked.
            rb_RegisteredUser.Checked = !devInfo.isPublicUser;

            tb_LoginName.Text = devInfo.openApiLoginName;
            tb_Pass.Text = devInfo.openApiLoginPassword;
            cb_SaveData.Checked = devInfo.permitSaveAuthInfo;

            // Device authentication is ticked exactly when a registered user is selected.
            chkUseDevAuth.Checked = !devInfo.isPublicUser;

            // index follows the order of Items.Add. If no serverIndex matches, SelectedIndex stays
            // -1.
            int index = -1;
            foreach (sServerInfo server in devInfo.serverList)
            {
                index++;
                combo_ServerName.Items.Add(server.serverName);
                // Matching is by serverIndex, not by list position. Each match reassigns
                // SelectedIndex, so the last one wins: with indices 3, 5, 5 and authServerIndex 5,
                // position 2 is selected.
                if (server.serverIndex == devInfo.authServerIndex)
                {
                    combo_ServerName.SelectedIndex = index;
                }
            }
        }

        #endregion

        #region Control イベント

        /// <summary>
        /// Ticking the box enables groupBox1 and then gives each user field the registered-user
        /// state. For example, with rb_Public checked the name, password, labels and chkUseDevAuth
        /// all become disabled. Unticking disables only the group.
        /// </summary>
        private void cb_UserAuthEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cb_UserAuthEnable.Checked)
            {
                this.groupBox1.Enabled = true;
                // tb_UserPass is touched only when simple authentication is Disabled. Otherwise it
                // stays as SetValueToControll left it.
                if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Disabled)
                {
                    // The password box is touched only when simple authentication is Disabled, so
                    // the disabled state set in SetValueToControll survives.
                    this.tb_UserPass.Enabled = !rb_Public.Checked;
                }
                this.tb_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserPass.Enabled = !rb_Public.Checked;

                this.lab_ServerName.Enabled = !rb_Public.Checked;
                // combo_ServerName is never enabled in this handler. Only
                // chkUseDevAuth_CheckedChanged turns it on; the checks below can only turn it off.
                chkUseDevAuth.Enabled = !rb_Public.Checked;
                // These overrides must come after the rb_Public-based settings above, or the
                // server label would be re-enabled.
                if (devInfo.devComInstance.AuthCapability.AuthType != eComAuthType.Internal)
                {
                    //対象デバイスに個別サーバは無いので
                    lab_ServerName.Enabled = false;
                    combo_ServerName.Enabled = false;
                }

                // An empty server list leaves nothing to choose, so the server label and combo are
                // disabled even for Internal authentication.
                if (devInfo.serverList.Count == 0)
                {
                    this.lab_ServerName.Enabled = false;
                    combo_ServerName.Enabled = false;
                }
            }
            else
            {
                // Disabling the group disables its children on screen but leaves their own Enabled
                // values intact. Those values show again when the group is re-enabled.
                this.groupBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Fires both when rb_Public is checked and when choosing rb_RegisteredUser clears it. It
        /// repeats the per-field logic of cb_UserAuthEnable_CheckedChanged without touching
        /// groupBox1. While user authentication is unticked it does nothing, and the next tick
        /// recomputes everything.
        /// </summary>
        private void rb_Public_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cb_UserAuthEnable.Checked)
            {
                if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Disabled)
                {
                    this.tb_UserPass.Enabled = !rb_Public.Checked;
                }
                this.tb_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserPass.Enabled = !rb_Public.Checked;
                this.lab_ServerName.Enabled = !rb_Public.Checked;
                chkUseDevAuth.Enabled = !rb_Public.Checked;
                if (devInfo.devComInstance.AuthCapability.AuthType != eComAuthType.Internal)
                {
                    //対象デバイスに個別サーバは無いので
                    lab_ServerName.Enabled = false;
                    // As in cb_UserAuthEnable_CheckedChanged, these overrides follow the
                    // rb_Public-based assignments so they are not undone.
                    combo_ServerName.Enabled = false;
                }

                if (devInfo.serverList.Count == 0)
                {
                    lab_ServerName.Enabled = false;
                    combo_ServerName.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Ties the department name and password group to the account-tracking box.
        /// </summary>
        private void cb_AccountTrackEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cb_AccountTrackEnable.Checked)
            {
                this.groupBox2.Enabled = true;
            }
            else
            {
                this.groupBox2.Enabled = false;
            }
        }

        /// <summary>
        /// btn_Cancel also has DialogResult Cancel set in the designer, and it is the form's
        /// CancelButton, so Escape takes the same path.
        /// </summary>
        private void btn_Cancel_Click(object sender, System.EventArgs e)
        {
            // devInfo is left unchanged on cancel.
            this.Close();
        }

        /// <summary>
        /// Only when ChangedSetting finds a difference does the user get a Yes/No prompt. After
        /// Yes, or with no difference, every field is written back. userAuthEnable is stored as
        /// true only when the box is ticked and a registered user is chosen, so a public user
        /// reopens with the box unticked.
        /// </summary>
        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            //今の値と違っていたら
            if( ChangedSetting() )
            {
                // Form1.rs is a resource source defined elsewhere, and ID_M_ModifyAuth is looked
                // up in it.
                string msg = Form1.rs.GetString("ID_M_ModifyAuth");
                // The resource text marks line breaks with ##CR##.
                msg = msg.Replace("##CR##","\r\n");
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if( MessageBox.Show(msg,Form1.rs.GetString("ID_MessageTitle"),buttons) == DialogResult.No )
                {
                    // On No, nothing is written to devInfo and the dialog stays open.
                    return;
                }
            }
            //settingに保持
            devInfo.userAuthEnable = cb_UserAuthEnable.Checked && !rb_Public.Checked;
            devInfo.accountTrackEnable = cb_AccountTrackEnable.Checked;
            devInfo.departmentName = this.tb_DepartmentName.Text;
            devInfo.departmentPassword = this.tb_DepartmentPass.Text;
            devInfo.isPublicUser = rb_Public.Checked;
            devInfo.userName = this.tb_UserName.Text;
            devInfo.userPassword = this.tb_UserPass.Text;

            devInfo.openApiLoginName = this.tb_LoginName.Text;
            devInfo.openApiLoginPassword = this.tb_Pass.Text;
            devInfo.permitSaveAuthInfo = this.cb_SaveData.Checked;
            // A selected list item is mapped back to its serverIndex by name. authServerName is
            // not changed on this path.
            if (combo_ServerName.SelectedIndex != -1)
            {
                foreach (sServerInfo server in devInfo.serverList)
                {
                    // Servers are matched by name. No break is taken, so with duplicate names the
                    // last match wins.
                    if (server.serverName == combo_ServerName.SelectedItem.ToString())
                    {
                        devInfo.authServerIndex = server.serverIndex;
                    }
                }
            }
            else if( combo_ServerName.Text != "" )
            {
                // Text typed into the combo that matches no list item is kept as a name, with
                // server index 0.
                devInfo.authServerName = combo_ServerName.Text;
                // Index 0 marks a server given only by typed name. For example, typing a name not
                // in the list with nothing selected stores that name and 0.
                devInfo.authServerIndex = 0;
            }
            // Assigning DialogResult on a modal form closes it and returns OK to ShowDialog.
            this.DialogResult = DialogResult.OK;

        }

        #endregion

        #region ChangedSetting

        /// <summary>
        /// Only these nine fields are compared. A change to the server or to cb_SaveData alone is
        /// saved without the confirmation prompt.
        /// </summary>
        private bool ChangedSetting()
        {
            // ret only ever changes from false to true, and every comparison runs even after a
            // hit. For example, a changed tb_UserName alone returns true. Strings are compared
            // with ordinal equality, so a case change counts as a difference.
            bool ret = false;
            if (devInfo.userAuthEnable != this.cb_UserAuthEnable.Checked)
            {
                ret = true;
            }
            if (devInfo.accountTrackEnable != this.cb_AccountTrackEnable.Checked)
            {
                ret = true;
            }
            if (devInfo.departmentName != this.tb_DepartmentName.Text)
            {
                ret = true;
            }

            if (devInfo.departmentPassword != this.tb_DepartmentPass.Text)
            {
                ret = true;
            }
            if (devInfo.isPublicUser != this.rb_Public.Checked)
            {
                ret = true;
            }
            if (devInfo.userName != this.tb_UserName.Text)
            {
                ret = true;
            }
            if (devInfo.userPassword != this.tb_UserPass.Text)
            {
                ret = true;
            }
            if (devInfo.openApiLoginName != this.tb_LoginName.Text)
            {
                ret = true;
            }
            if (devInfo.openApiLoginPassword !=this.tb_Pass.Text)
            {
                ret = true;
            }
            return ret;
        }

        #endregion

        #region カスタマイズ対象：ユーザー名のチェック文字数確認処理

        /// <summary>
        /// Guards the user name by encoded byte length rather than by MaxLength, because the limit
        /// depends on the encoding.
        /// </summary>
        private void tb_UserName_TextChanged(object sender, EventArgs e)
        {
            // For example, pasting 70 single-byte characters trims them to 64, one character per
            // re-entry of this handler.
            if (this.StringMaxOver64(tb_UserName.Text))
            {
                // Setting Text raises TextChanged again, so this trims one character per pass
                // until the byte count is 64 or less. A long paste is cut back from the end the
                // same way.
                this.tb_UserName.Text = tb_UserName.Text.Substring(0, tb_UserName.Text.Length - 1);
                // Moves the caret to the end, because replacing Text would otherwise leave it at
                // the start.
                this.tb_UserName.SelectionStart = this.tb_UserName.Text.Length;
            }
        }

        /// <summary>
        /// Returns true only above 64 bytes, so exactly 64 bytes is allowed.
        /// </summary>
        private bool StringMaxOver64(string str)
        {
            bool ret = false;
            // Encoding.Default depends on the machine's settings, so the same text can pass on one
            // system and be trimmed on another.
            System.Text.Encoding encode = System.Text.Encoding.Default;
            // Bytes are counted in the system ANSI code page (Encoding.Default), not in
            // characters. With a two-byte encoding, 40 characters give 80 bytes and get trimmed to
            // 32.
            if (encode.GetByteCount(str) > 64)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Form1.rm is a separate resource source from Form1.rs and supplies the help file path.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Opens a fixed topic inside the help file named by the ID_HelpPath resource.
            System.Windows.Forms.Help.ShowHelp(this, Form1.rm.GetString("ID_HelpPath"), HelpNavigator.Topic, "HTML\\topic3-5-4.html");
        }

        /// <summary>
        /// Nothing is written to devInfo on this path, so any edits made in the dialog are
        /// discarded.
        /// </summary>
        private void btnEnhancedServer_Click(object sender, EventArgs e)
        {
            // The caller reads this flag after the dialog closes. Close() on a modal form leaves
            // DialogResult as Cancel.
            bUseMiddleServer = true;
            Close();
        }

        /// <summary>
        /// Only drives the enabled state of the two server controls; btn_OK_Click does not write
        /// this box. SetValueToControll sets it after the radio buttons, so when its value changes
        /// this handler runs last and decides combo_ServerName.
        /// </summary>
        private void chkUseDevAuth_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseDevAuth.Checked)
            {
                // Ticking device authentication turns off both the enhanced-server button and the
                // server combo.
                btnEnhancedServer.Enabled = false;
                combo_ServerName.Enabled = false;
            }
            else
            {
                // The enhanced-server button is offered only for EnhancedIntegration, and the
                // server list only for Internal authentication.
                btnEnhancedServer.Enabled = devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.EnhancedIntegration; 
                // When this runs with the box unticked and Internal authentication, the combo is
                // enabled even if serverList is empty, because this handler does not check the
                // list count.
                combo_ServerName.Enabled = devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.Internal;
            }
        }

    }
}
