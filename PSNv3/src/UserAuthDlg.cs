/*
 * Shows a dialog that collects a device's user-authentication and department-account settings and
 * writes them back into the DevInfo passed to the constructor. On load it fills the device name
 * and server list and limits the controls to what the device's AuthCapability reports. Checkbox
 * and radio handlers then enable or disable controls as the user changes options. OK copies every
 * field into devInfo through SetValueInDevInfo. The enhanced-server button instead sets
 * bMiddleServer and closes without copying anything, so the caller must check that flag.
 */
using System;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using System.Text;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// UserAuthDlg の概要の説明です。
    /// </summary>
    public class UserAuthDlg : System.Windows.Forms.Form
    {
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

        private System.Windows.Forms.Label lab_Explain;

        private System.Windows.Forms.Label lab_DevName;

        private System.Windows.Forms.TextBox tb_DevName;

        private System.Windows.Forms.Button btn_OK;

        private System.Windows.Forms.Button btn_Cancel;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button btnEnhancedServer;
        private System.Windows.Forms.CheckBox chkUseDevAuth;
        
        /// <summary>
        /// メインフォームクラスのデータを格納するための構造体です。
        /// </summary>
        private DevInfo devInfo;

        /// <summary>
        /// Set to true only by btnEnhancedServer_Click. A caller reads it after the dialog closes
        /// to learn that the user took that path rather than OK.
        /// </summary>
        public bool bMiddleServer = false;

        /// <summary>
        /// devInfo is stored after InitializeComponent but read only from UserAuthDlg_Load onward,
        /// so every handler can rely on it being set.
        /// </summary>
        public UserAuthDlg(DevInfo devInfo)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            this.devInfo = devInfo;
        }

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAuthDlg));
            this.label6 = new System.Windows.Forms.Label();
            this.cb_SaveData = new System.Windows.Forms.CheckBox();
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
            this.lab_Explain = new System.Windows.Forms.Label();
            this.lab_DevName = new System.Windows.Forms.Label();
            this.tb_DevName = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cb_SaveData
            // 
            resources.ApplyResources(this.cb_SaveData, "cb_SaveData");
            this.cb_SaveData.Name = "cb_SaveData";
            // 
            // cb_AccountTrackEnable
            // 
            resources.ApplyResources(this.cb_AccountTrackEnable, "cb_AccountTrackEnable");
            this.cb_AccountTrackEnable.Name = "cb_AccountTrackEnable";
            this.cb_AccountTrackEnable.CheckedChanged += new System.EventHandler(this.cb_AccountTrackEnable_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tb_DepartmentPass);
            this.groupBox2.Controls.Add(this.lab_DepartmentPass);
            this.groupBox2.Controls.Add(this.tb_DepartmentName);
            this.groupBox2.Controls.Add(this.lab_DepartmentName);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tb_DepartmentPass
            // 
            resources.ApplyResources(this.tb_DepartmentPass, "tb_DepartmentPass");
            this.tb_DepartmentPass.Name = "tb_DepartmentPass";
            // 
            // lab_DepartmentPass
            // 
            resources.ApplyResources(this.lab_DepartmentPass, "lab_DepartmentPass");
            this.lab_DepartmentPass.Name = "lab_DepartmentPass";
            // 
            // tb_DepartmentName
            // 
            resources.ApplyResources(this.tb_DepartmentName, "tb_DepartmentName");
            this.tb_DepartmentName.Name = "tb_DepartmentName";
            // 
            // lab_DepartmentName
            // 
            resources.ApplyResources(this.lab_DepartmentName, "lab_DepartmentName");
            this.lab_DepartmentName.Name = "lab_DepartmentName";
            // 
            // cb_UserAuthEnable
            // 
            resources.ApplyResources(this.cb_UserAuthEnable, "cb_UserAuthEnable");
            this.cb_UserAuthEnable.Name = "cb_UserAuthEnable";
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
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnEnhancedServer
            // 
            resources.ApplyResources(this.btnEnhancedServer, "btnEnhancedServer");
            this.btnEnhancedServer.Name = "btnEnhancedServer";
            this.btnEnhancedServer.UseVisualStyleBackColor = true;
            this.btnEnhancedServer.Click += new System.EventHandler(this.btnEnhancedServer_Click);
            // 
            // chkUseDevAuth
            // 
            resources.ApplyResources(this.chkUseDevAuth, "chkUseDevAuth");
            this.chkUseDevAuth.Name = "chkUseDevAuth";
            this.chkUseDevAuth.UseVisualStyleBackColor = true;
            this.chkUseDevAuth.CheckedChanged += new System.EventHandler(this.chkUseDevAuth_CheckedChanged);
            // 
            // combo_ServerName
            // 
            resources.ApplyResources(this.combo_ServerName, "combo_ServerName");
            this.combo_ServerName.Name = "combo_ServerName";
            // 
            // tb_UserPass
            // 
            resources.ApplyResources(this.tb_UserPass, "tb_UserPass");
            this.tb_UserPass.Name = "tb_UserPass";
            // 
            // tb_UserName
            // 
            resources.ApplyResources(this.tb_UserName, "tb_UserName");
            this.tb_UserName.Name = "tb_UserName";
            this.tb_UserName.TextChanged += new System.EventHandler(this.tb_UserName_TextChanged);
            // 
            // lab_ServerName
            // 
            resources.ApplyResources(this.lab_ServerName, "lab_ServerName");
            this.lab_ServerName.Name = "lab_ServerName";
            // 
            // rb_RegisteredUser
            // 
            resources.ApplyResources(this.rb_RegisteredUser, "rb_RegisteredUser");
            this.rb_RegisteredUser.Name = "rb_RegisteredUser";
            // 
            // rb_Public
            // 
            resources.ApplyResources(this.rb_Public, "rb_Public");
            this.rb_Public.Checked = true;
            this.rb_Public.Name = "rb_Public";
            this.rb_Public.TabStop = true;
            this.rb_Public.CheckedChanged += new System.EventHandler(this.rb_Public_CheckedChanged);
            // 
            // lab_UserPass
            // 
            resources.ApplyResources(this.lab_UserPass, "lab_UserPass");
            this.lab_UserPass.Name = "lab_UserPass";
            // 
            // lab_UserName
            // 
            resources.ApplyResources(this.lab_UserName, "lab_UserName");
            this.lab_UserName.Name = "lab_UserName";
            // 
            // lab_Explain
            // 
            resources.ApplyResources(this.lab_Explain, "lab_Explain");
            this.lab_Explain.Name = "lab_Explain";
            // 
            // lab_DevName
            // 
            resources.ApplyResources(this.lab_DevName, "lab_DevName");
            this.lab_DevName.Name = "lab_DevName";
            // 
            // tb_DevName
            // 
            resources.ApplyResources(this.tb_DevName, "tb_DevName");
            this.tb_DevName.Name = "tb_DevName";
            this.tb_DevName.ReadOnly = true;
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Name = "btn_Cancel";
            // 
            // UserAuthDlg
            // 
            this.AcceptButton = this.btn_OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btn_Cancel;
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.tb_DevName);
            this.Controls.Add(this.cb_AccountTrackEnable);
            this.Controls.Add(this.cb_UserAuthEnable);
            this.Controls.Add(this.lab_DevName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cb_SaveData);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lab_Explain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserAuthDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.UserAuthDlg_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region メソッド
        /// <summary>
        /// Seeds the controls from devInfo and the device's capabilities before the form is shown.
        /// Checkboxes whose feature the device lacks are disabled here. Their CheckedChanged
        /// handlers then never run, so the related groups keep their designer state.
        /// </summary>
        private void UserAuthDlg_Load(object sender, System.EventArgs e)
        {
            tb_DevName.Text = this.devInfo.devName;

            cAuthCapability authCapability = devInfo.devComInstance.AuthCapability;
            //認証サーバのlistを設定する。
            foreach (sServerInfo server in this.devInfo.serverList)
            {
                // Combo items hold only server names. SetValueInDevInfo later maps the chosen name
                // back to a serverIndex by comparing strings.
                this.combo_ServerName.Items.Add(server.serverName);
            }
            //認証機能が未サポートであれば、認証設定を未使用にする
            if (authCapability.AuthType == eComAuthType.Off)
            {
                this.cb_UserAuthEnable.Enabled = false;
            }

            //部課アカウント機能が未サポートであれば、部課アカウント設定を未使用にする
            if (authCapability.TrackType == eComAuthTrackType.Off)
            {
                this.cb_AccountTrackEnable.Enabled = false;
            }
            // The password length limit depends on the device. MirageM raises only the user
            // password to 64 characters. OpenAPI major version 5 or later raises both user and
            // department passwords to 64. Any other device gets a 32-character user password, and
            // the department password keeps its designer limit.
            if (OpenAPIComunicator.IsMirageM(devInfo.SysObjectId, devInfo.modelName))
            {
                this.tb_UserPass.MaxLength = 64;
            }
            else if (devInfo.devComInstance.OAPIMajorVersion >= 5)
            {
                this.tb_UserPass.MaxLength = 64;
                this.tb_DepartmentPass.MaxLength = 64;
            }
            else
            {
                this.tb_UserPass.MaxLength = 32;
            }
            // If this changes the box's state, chkUseDevAuth_CheckedChanged runs immediately and
            // sets btnEnhancedServer and combo_ServerName for the current choice.
            this.chkUseDevAuth.Checked = !devInfo.isPublicUser;

            // With simple authentication on, the user name is forced to the Windows logon name and
            // locked. The password is cleared and disabled. The CheckedChanged handlers leave the
            // password untouched in this mode, so it stays disabled.
            if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.On)
            {
                // Setting Text raises tb_UserName_TextChanged, so an over-long logon name is
                // trimmed to 64 bytes here too.
                this.tb_UserName.Text = Environment.UserName;
                this.tb_UserName.ReadOnly = true;
                this.tb_UserPass.Text = string.Empty;
                this.tb_UserPass.Enabled = false;

            }
        }

        private void SetValueInDevInfo()
        {
            // Authentication counts as enabled only when the checkbox is ticked and Public is not
            // selected. Ticked with Public selected stores false.
            this.devInfo.userAuthEnable = cb_UserAuthEnable.Checked && !this.rb_Public.Checked;          // ユーザ認証設定フラグ
            this.devInfo.isPublicUser = rb_Public.Checked;                              // パブリックフラグ
            this.devInfo.userName = tb_UserName.Text;                                   // ユーザー名
            this.devInfo.userPassword = tb_UserPass.Text;                               // ユーザーパスワード
            this.devInfo.accountTrackEnable = cb_AccountTrackEnable.Checked;            // 部課アカウント設定フラグ
            this.devInfo.departmentName = tb_DepartmentName.Text;                       // 部課アカウント名
            this.devInfo.departmentPassword = tb_DepartmentPass.Text;                   // 部課アカウントパスワード
            this.devInfo.permitSaveAuthInfo = cb_SaveData.Checked;                      // 情報保存フラグ
            //Combo box not have server name
            if (this.combo_ServerName.SelectedIndex != -1)
            {
                foreach (sServerInfo serverInfo in this.devInfo.serverList)
                {
                    if (serverInfo.serverName == combo_ServerName.SelectedItem.ToString())
                    {
                        this.devInfo.authServerIndex = serverInfo.serverIndex;
                    }
                }
            }
            else
                if (this.combo_ServerName.Text != "")
                {
                    this.devInfo.authServerName = combo_ServerName.Text;
                    this.devInfo.authServerIndex = 0;
                }
        }
        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            // btn_OK's DialogResult is OK, so the form closes once this handler returns. The
            // values are therefore copied before the caller resumes.
            this.SetValueInDevInfo();
        }

        //ユーザ認証ボタンを選択したら
        private void cb_UserAuthEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cb_UserAuthEnable.Checked == true)
            {
                groupBox1.Enabled = true;
                this.rb_Public.Enabled = true;
                this.rb_RegisteredUser.Enabled = true;
                // SIMPLE_AUTHENTICATION_FOR_APPLICATIONがONの場合、パスワード欄は無効
                if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Off)
                {
                    // The password box is touched only when simple authentication is off, so the
                    // disable applied in UserAuthDlg_Load is not undone.
                    this.tb_UserPass.Enabled = !this.rb_Public.Checked;
                }
                this.tb_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserPass.Enabled = !rb_Public.Checked;
                this.lab_ServerName.Enabled = !rb_Public.Checked;
                this.chkUseDevAuth.Enabled = !rb_Public.Checked;

                cAuthCapability authCapability = devInfo.devComInstance.AuthCapability;

                // Only LDAP devices use a server choice. Other types disable the server label and
                // combo whatever the Public selection.
                if (authCapability.AuthType != eComAuthType.LDAP)
                {
                    this.lab_ServerName.Enabled = false;
                    this.combo_ServerName.Enabled = false;
                }

                // A device without public access forces Registered User. Unchecking rb_Public
                // raises rb_Public_CheckedChanged, which re-applies the enabling for a non-public
                // user.
                if (authCapability.Public == false)
                {
                    this.rb_Public.Enabled = false;
                    this.rb_Public.Checked = false;
                    this.rb_RegisteredUser.Checked = true;
                }
            }
            else
            {
                groupBox1.Enabled = false;
            }
        }
        #endregion 部門管理
        /// <summary>
        /// Mirrors cb_AccountTrackEnable onto the department group. For TrackType LOCALA the
        /// department name stays disabled, so only the password can be entered.
        /// </summary>
        private void cb_AccountTrackEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            this.groupBox2.Enabled = this.cb_AccountTrackEnable.Checked;
            this.lab_DepartmentName.Enabled = this.cb_AccountTrackEnable.Checked;
            this.lab_DepartmentPass.Enabled = this.cb_AccountTrackEnable.Checked;
            this.tb_DepartmentName.Enabled = this.cb_AccountTrackEnable.Checked;
            this.tb_DepartmentPass.Enabled = this.cb_AccountTrackEnable.Checked;
            if (devInfo.devComInstance.AuthCapability.TrackType == eComAuthTrackType.LOCALA)
            {
                this.lab_DepartmentName.Enabled = false;
                this.tb_DepartmentName.Enabled = false;
            }
            //If not have Server, the combo box is disable
            if (this.devInfo.serverList.Count == 0)
            {
                this.lab_ServerName.Enabled = false;
                this.combo_ServerName.Enabled = false;
            }
        }
        //If change the Event
        private void rb_Public_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cb_UserAuthEnable.Checked == true)
            {
                // SIMPLE_AUTHENTICATION_FOR_APPLICATIONがONの場合、パスワード欄は無効
                if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Off)
                {
                    this.tb_UserPass.Enabled = !this.rb_Public.Checked;
                }
                this.tb_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserName.Enabled = !rb_Public.Checked;
                this.lab_UserPass.Enabled = !rb_Public.Checked;
                this.lab_ServerName.Enabled = !rb_Public.Checked;
                this.chkUseDevAuth.Enabled = !rb_Public.Checked;

                if (devInfo.devComInstance.AuthCapability.AuthType != eComAuthType.LDAP)
                {
                    this.lab_ServerName.Enabled = false;
                    this.combo_ServerName.Enabled = false;
                }
                //If not have server, the combo box is disable
                if (this.devInfo.serverList.Count == 0)
                {
                    this.lab_ServerName.Enabled = false;
                    this.combo_ServerName.Enabled = false;
                }

            }

        }
        //If ユーザ認証, can not input more than 64 bytes
        private void tb_UserName_TextChanged(object sender, System.EventArgs e)
        {
            // Setting Text raises this handler again, so the last character is removed repeatedly
            // until the byte count is 64 or less. For example, pasting 70 single-byte characters
            // ends at 64. The caret then moves to the end.
            if (this.StringMaxOver64(this.tb_UserName.Text) == true)
            {
                this.tb_UserName.Text = this.tb_UserName.Text.Substring(0, this.tb_UserName.Text.Length - 1);
                this.tb_UserName.SelectionStart = this.tb_UserName.Text.Length;
            }
        }
        /// <summary>
        /// Counts bytes in Encoding.Default rather than characters, so a character that encodes to
        /// several bytes uses up more of the 64-byte limit. Exactly 64 bytes returns false; 65
        /// returns true.
        /// </summary>
        private bool StringMaxOver64(string str)
        {
            bool ret = false;
            Encoding enc = Encoding.Default;
            //64byte in the default encoding
            if (enc.GetByteCount(str) > 64)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;

        }

        private void btnEnhancedServer_Click(object sender, EventArgs e)
        {
            // Closing here skips SetValueInDevInfo, so devInfo keeps its earlier values. The
            // caller distinguishes this path by bMiddleServer.
            bMiddleServer = true;
            this.Close();
        }

        /// <summary>
        /// Device authentication and a server choice exclude each other. When the box is ticked,
        /// both the enhanced-server button and the server combo are disabled. When unticked, the
        /// button is enabled only for Inner authentication and the combo only for LDAP, overriding
        /// any earlier enabling by the other handlers.
        /// </summary>
        private void chkUseDevAuth_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUseDevAuth.Checked)
            {
                this.btnEnhancedServer.Enabled = false;
                this.combo_ServerName.Enabled = false;
            }
            else
            {
                this.btnEnhancedServer.Enabled = (devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.Inner);
                this.combo_ServerName.Enabled = (devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.LDAP);
            }

        }
    }
}
