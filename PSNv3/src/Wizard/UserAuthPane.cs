/*
 * Wizard page where the user chooses device user authentication (public or registered user,
 * optional authentication server) and account tracking with department credentials. On Load it
 * fills the controls from the shared DevInfo, then enables or limits them according to the
 * device's AuthCapability and API version. The checkbox and radio handlers keep the enabled states
 * consistent with each other. Next and button1 copy the controls back into DevInfo, set
 * controller.bType and close, and WizardPanelController.ShowPane then decides the next pane. Back
 * clears the authentication fields in DevInfo.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DRADEVIO.OpenApiSDKv3.Outer;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.Wizard
{
  /// <summary>
  /// ユーザ認証画面
  /// </summary>
  public class UserAuthPane : WizardBase
  {
    #region VW膘
    private System.Windows.Forms.Label lab_Explain;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox combo_ServerName;
    private System.Windows.Forms.TextBox tb_UserPass;
    private System.Windows.Forms.TextBox tb_UserName;
    private System.Windows.Forms.Label lab_ServerName;
    private System.Windows.Forms.RadioButton rb_RegisteredUser;
    private System.Windows.Forms.RadioButton rb_Public;
    private System.Windows.Forms.Label lab_UserPass;
    private System.Windows.Forms.Label lab_UserName;
    private System.Windows.Forms.CheckBox cb_UserAuthEnable;
    private System.Windows.Forms.TextBox tb_DepartmentPass;
    private System.Windows.Forms.Label lab_DepartmentPass;
    private System.Windows.Forms.TextBox tb_DepartmentName;
    private System.Windows.Forms.Label lab_DepartmentName;
    private System.Windows.Forms.CheckBox cb_AccountTrackEnable;
    private System.Windows.Forms.CheckBox cb_SaveData;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.CheckBox chkDevAuth;
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion

    // コンストラクタ
    public UserAuthPane(WizardPanelController controller, DevInfo devinfo)
      : base(controller, devinfo)
    {
      // この呼び出しは、Windows Form デザイナで必要です。
      InitializeComponent();

      this.controller = controller;
      // paneType is what the controller's NextOrder reads; from UserAuthPane it always leads to
      // ConnectPane.
      paneType = WizardPaneType.UserAuthPane;
    }

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region WindowsForm で生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで修正しないでください。
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAuthPane));
        this.lab_Explain = new System.Windows.Forms.Label();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.button1 = new System.Windows.Forms.Button();
        this.chkDevAuth = new System.Windows.Forms.CheckBox();
        this.combo_ServerName = new System.Windows.Forms.ComboBox();
        this.tb_UserPass = new System.Windows.Forms.TextBox();
        this.tb_UserName = new System.Windows.Forms.TextBox();
        this.lab_ServerName = new System.Windows.Forms.Label();
        this.rb_RegisteredUser = new System.Windows.Forms.RadioButton();
        this.rb_Public = new System.Windows.Forms.RadioButton();
        this.lab_UserPass = new System.Windows.Forms.Label();
        this.lab_UserName = new System.Windows.Forms.Label();
        this.cb_UserAuthEnable = new System.Windows.Forms.CheckBox();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.tb_DepartmentPass = new System.Windows.Forms.TextBox();
        this.lab_DepartmentPass = new System.Windows.Forms.Label();
        this.tb_DepartmentName = new System.Windows.Forms.TextBox();
        this.lab_DepartmentName = new System.Windows.Forms.Label();
        this.cb_AccountTrackEnable = new System.Windows.Forms.CheckBox();
        this.cb_SaveData = new System.Windows.Forms.CheckBox();
        this.label6 = new System.Windows.Forms.Label();
        this.panel1.SuspendLayout();
        this.groupBox3.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.SuspendLayout();
        // 
        // btn_Next
        // 
        resources.ApplyResources(this.btn_Next, "btn_Next");
        this.btn_Next.DialogResult = System.Windows.Forms.DialogResult.OK;
        // 
        // btn_Back
        // 
        resources.ApplyResources(this.btn_Back, "btn_Back");
        // 
        // btn_Cancel
        // 
        resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
        // 
        // groupBox1
        // 
        resources.ApplyResources(this.groupBox1, "groupBox1");
        // 
        // panel1
        // 
        resources.ApplyResources(this.panel1, "panel1");
        // 
        // lab_MainTitle
        // 
        resources.ApplyResources(this.lab_MainTitle, "lab_MainTitle");
        // 
        // lab_SubTitle
        // 
        resources.ApplyResources(this.lab_SubTitle, "lab_SubTitle");
        // 
        // lab_Explain
        // 
        resources.ApplyResources(this.lab_Explain, "lab_Explain");
        this.lab_Explain.Name = "lab_Explain";
        // 
        // groupBox3
        // 
        resources.ApplyResources(this.groupBox3, "groupBox3");
        this.groupBox3.Controls.Add(this.button1);
        this.groupBox3.Controls.Add(this.chkDevAuth);
        this.groupBox3.Controls.Add(this.combo_ServerName);
        this.groupBox3.Controls.Add(this.tb_UserPass);
        this.groupBox3.Controls.Add(this.tb_UserName);
        this.groupBox3.Controls.Add(this.lab_ServerName);
        this.groupBox3.Controls.Add(this.rb_RegisteredUser);
        this.groupBox3.Controls.Add(this.rb_Public);
        this.groupBox3.Controls.Add(this.lab_UserPass);
        this.groupBox3.Controls.Add(this.lab_UserName);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.TabStop = false;
        this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
        // 
        // button1
        // 
        resources.ApplyResources(this.button1, "button1");
        this.button1.Name = "button1";
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new System.EventHandler(this.button1_Click);
        // 
        // chkDevAuth
        // 
        resources.ApplyResources(this.chkDevAuth, "chkDevAuth");
        this.chkDevAuth.Name = "chkDevAuth";
        this.chkDevAuth.UseVisualStyleBackColor = true;
        this.chkDevAuth.CheckedChanged += new System.EventHandler(this.chkDevAuth_CheckedChanged);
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
        this.tb_UserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_UserName_KeyPress);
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
        this.rb_Public.Name = "rb_Public";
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
        // cb_UserAuthEnable
        // 
        resources.ApplyResources(this.cb_UserAuthEnable, "cb_UserAuthEnable");
        this.cb_UserAuthEnable.Name = "cb_UserAuthEnable";
        this.cb_UserAuthEnable.CheckedChanged += new System.EventHandler(this.cb_UserAuthEnable_CheckedChanged);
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
        // cb_AccountTrackEnable
        // 
        resources.ApplyResources(this.cb_AccountTrackEnable, "cb_AccountTrackEnable");
        this.cb_AccountTrackEnable.Name = "cb_AccountTrackEnable";
        this.cb_AccountTrackEnable.CheckedChanged += new System.EventHandler(this.cb_AccountTrackEnable_CheckedChanged);
        // 
        // cb_SaveData
        // 
        resources.ApplyResources(this.cb_SaveData, "cb_SaveData");
        this.cb_SaveData.Name = "cb_SaveData";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // UserAuthPane
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.cb_UserAuthEnable);
        this.Controls.Add(this.cb_SaveData);
        this.Controls.Add(this.groupBox3);
        this.Controls.Add(this.cb_AccountTrackEnable);
        this.Controls.Add(this.lab_Explain);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.label6);
        this.Name = "UserAuthPane";
        this.Load += new System.EventHandler(this.UserAuthPane_Load);
        this.Controls.SetChildIndex(this.btn_Next, 0);
        this.Controls.SetChildIndex(this.btn_Back, 0);
        this.Controls.SetChildIndex(this.label6, 0);
        this.Controls.SetChildIndex(this.groupBox2, 0);
        this.Controls.SetChildIndex(this.lab_Explain, 0);
        this.Controls.SetChildIndex(this.cb_AccountTrackEnable, 0);
        this.Controls.SetChildIndex(this.groupBox3, 0);
        this.Controls.SetChildIndex(this.cb_SaveData, 0);
        this.Controls.SetChildIndex(this.cb_UserAuthEnable, 0);
        this.Controls.SetChildIndex(this.groupBox1, 0);
        this.Controls.SetChildIndex(this.panel1, 0);
        this.Controls.SetChildIndex(this.btn_Cancel, 0);
        this.panel1.ResumeLayout(false);
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// devinfoに値を設定する
    /// </summary>
    private void SetValueInDevInfo()
    {
      // User authentication counts as enabled only when the box is ticked and Public is not
      // chosen, so a public user is saved with userAuthEnable false.
      devInfo.userAuthEnable = cb_UserAuthEnable.Checked && !rb_Public.Checked;
      devInfo.isPublicUser = rb_Public.Checked;
      devInfo.userName = tb_UserName.Text;
      devInfo.userPassword = tb_UserPass.Text;
      devInfo.accountTrackEnable = cb_AccountTrackEnable.Checked;
      devInfo.departmentName = tb_DepartmentName.Text;
      devInfo.departmentPassword = tb_DepartmentPass.Text;
      devInfo.permitSaveAuthInfo = cb_SaveData.Checked;
      // A list selection is mapped back to its serverIndex by matching names; if two servers share
      // a name, the last one in serverList wins. With no selection and no text, authServerIndex
      // and authServerName keep their previous values.
      if (combo_ServerName.SelectedIndex != -1)
      {
        foreach (sServerInfo info in devInfo.serverList)
        {
          if (info.serverName == combo_ServerName.SelectedItem.ToString())
          {
            devInfo.authServerIndex = info.serverIndex;
          }
        }
      }
      else if (combo_ServerName.Text != "")
      {
        //VCPP対応の為、キーボードからのサーバー名入力に対応する
        devInfo.authServerName = combo_ServerName.Text;
        // A typed name has no list entry, so the name itself is stored and the index falls back to
        // 0.
        devInfo.authServerIndex = 0;
      }
    }

    /// <summary>
    /// 次のページへ（Button）
    /// </summary>
    protected override void btn_Next_Click(object sender, EventArgs e)
    {
      // DevInfo is filled before closing because the controller hands this same DevInfo instance
      // to the next pane.
      SetValueInDevInfo();
      controller.SetLocation(this.Location.X, this.Location.Y);
      // complete comes from the base class. Complete ends the ShowPane loop and registers DevInfo;
      // Next asks NextOrder for the following pane, which is ConnectPane.
      if (complete)
      {
        controller.bType = eButtunType.Complete;
      }
      else
      {
        controller.bType = eButtunType.Next;
      }
      this.Close();
    }

    /// <summary>
    /// 画面にDevInfoの値を表示する
    /// </summary>
    private void SetValueToControll()
    {
      tb_DepartmentName.Text = devInfo.departmentName;
      tb_DepartmentPass.Text = devInfo.departmentPassword;

      //認証情報を簡易設定.
      if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Enable)
      {
        //Windowsのユーザ名を利用
        tb_UserName.Text = System.Environment.UserName;
        // With simple authentication, the Windows login name is used read-only, and the password
        // box is emptied and disabled. The CheckedChanged handlers touch tb_UserPass only when
        // simple authentication is Disable, so the box stays disabled.
        tb_UserName.ReadOnly = true;
        //パスワードは入力させない.
        tb_UserPass.Text = string.Empty;
        tb_UserPass.Enabled = false;
      }
      else
      {
        //Devinfoからデータ取得
        tb_UserName.Text = devInfo.userName;
        tb_UserPass.Text = devInfo.userPassword;
      }

      cb_AccountTrackEnable.Checked = devInfo.accountTrackEnable;
      cb_UserAuthEnable.Checked = devInfo.userAuthEnable;
      rb_Public.Checked = devInfo.isPublicUser;
      // Setting rb_Public to false does not check the other button by itself, so rb_RegisteredUser
      // is set explicitly.
      rb_RegisteredUser.Checked = !devInfo.isPublicUser;

      // The list is cleared first so that revisiting the pane does not list the servers twice.
      combo_ServerName.Items.Clear();
      foreach (sServerInfo info in devInfo.serverList)
      {
        combo_ServerName.Items.Add(info.serverName);
      }
    }

    /// <summary>
    /// 戻るボタン（Buuton）
    /// </summary>
    protected override void btn_Back_Click(object sender, EventArgs e)
    {

      // Clearing the choices before going back means a later visit starts from defaults: public
      // user, no tracking and no server.
      ResetValueInDevInfo();
      base.btn_Back_Click(sender, e);
    }

    /// <summary>
    /// DevInfoの値を初期化する
    /// </summary>
    private void ResetValueInDevInfo()
    {
      devInfo.accountTrackEnable = false;
      devInfo.authServerIndex = 0;
      devInfo.authServerName = "";
      devInfo.authType = eAuthType.None;
      devInfo.departmentName = "";
      devInfo.departmentPassword = "";
      devInfo.isPublicUser = true;
      devInfo.permitSaveAuthInfo = false;
      devInfo.userAuthEnable = false;
      devInfo.userName = "";
      devInfo.userPassword = "";
      combo_ServerName.Items.Clear();
      combo_ServerName.Text = "";

    }


    //Load時の処理
    private void UserAuthPane_Load(object sender, System.EventArgs e)
    {
      SetString();
      // Cancel is the default outcome, so the wizard ends unless a handler changes bType before
      // the pane closes.
      controller.bType = eButtunType.Cancel;

      // The controls are filled first, and the capability checks below then override their enabled
      // and checked states. Changing Checked here raises this class's CheckedChanged handlers when
      // the value actually changes.
      SetValueToControll();
      cAuthCapability authCap = this.devInfo.devComInstance.AuthCapability;
      //
      // 機器認証&アカウントトラック設定
      //
      // ユーザー認証の有効・無効設定
      if (authCap.AuthType == eComAuthType.None)
      {
        this.cb_UserAuthEnable.Enabled = false;
      }
      // アカウント(部門)認証有効・無効設定
      if (authCap.TrackType == eComAuthTrackType.None)
      {
        this.cb_AccountTrackEnable.Enabled = false;
      }
      else
      {
        this.cb_AccountTrackEnable.Enabled = true;
      }
      //
      // 認証先
      //
      if (authCap.AuthType == eComAuthType.UserAuthMFP || authCap.AuthType == eComAuthType.UserAuthExternal)
      {
          // Authentication on the device itself is offered only for MFP or external user
          // authentication. Changing chkDevAuth here also runs chkDevAuth_CheckedChanged, which
          // sets button1 and combo_ServerName.
          chkDevAuth.Enabled = true;
          chkDevAuth.Checked = true;
      }
      else
      {
          chkDevAuth.Enabled = false;
          chkDevAuth.Checked = false;
      }
      // Models for which IsMirageM is true, and API major version 5 or later, allow 64 characters
      // in the user password. Version 5 or later also raises the department password limit to 64.
      // Older versions cap the user password at 32 and leave the department password at its
      // designer value.
      if (OpenAPIComunicator.IsMirageM(devInfo.SysObjectId, devInfo.modelName))
      {
        tb_UserPass.MaxLength = 64;
      }
      else
      {
        if (devInfo.devComInstance.OAPIMajorVersion >= 5)
        {
          tb_UserPass.MaxLength = 64;
          tb_DepartmentPass.MaxLength = 64;
        }
        else
        {
          tb_UserPass.MaxLength = 32;
        }
      }
    }

    /// <summary>
    /// 文言表示
    /// </summary>
    private void SetString()
    {
    }

    //ユーザ認証が選択された時の処理
    private void cb_UserAuthEnable_CheckedChanged(object sender, System.EventArgs e)
    {
      if (cb_UserAuthEnable.Checked)
      {
        // The name, password and server controls follow the Public choice. The server checks below
        // run afterwards, so they override lab_ServerName and combo_ServerName.
        this.groupBox3.Enabled = true;
        rb_Public.Enabled = true;
        rb_RegisteredUser.Enabled = true;
        if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Disable)
        {
          tb_UserPass.Enabled = !rb_Public.Checked;
        }
        tb_UserName.Enabled = !rb_Public.Checked;
        lab_UserName.Enabled = !rb_Public.Checked;
        lab_UserPass.Enabled = !rb_Public.Checked;
        lab_ServerName.Enabled = !rb_Public.Checked;
        chkDevAuth.Enabled = !rb_Public.Checked;
        cAuthCapability authCap = this.devInfo.devComInstance.AuthCapability;
        // serverNameは外部向けユーザー認証の場合にのみ必要となる
        if (authCap.AuthType != eComAuthType.UserAuthExternal)
        {
          // The server name applies only to external user authentication, and only when serverList
          // has entries. For example, External with two servers and Registered chosen leaves
          // lab_ServerName enabled and combo_ServerName as it was.
          this.lab_ServerName.Enabled = false;
          this.combo_ServerName.Enabled = false;
        }
        if ((devInfo.serverList.Count == 0))
        {
          this.lab_ServerName.Enabled = false;
          this.combo_ServerName.Enabled = false;
        }
        // パブリックユーザーが不可の場合には扱いをレジスタユーザーにする
        if (authCap.Public == false)
        {
          // If the device does not allow public users, Registered is forced. Unchecking rb_Public
          // this way raises rb_Public_CheckedChanged when it was checked.
          this.rb_Public.Enabled = false;
          this.rb_Public.Checked = false;
          this.rb_RegisteredUser.Checked = true;
        }
      }
      else
      {
        // Disabling the group disables every control inside it without changing their own Enabled
        // values.
        groupBox3.Enabled = false;
      }
    }

    //PUBLICが選択された時の処理
    private void rb_Public_CheckedChanged(object sender, System.EventArgs e)
    {
      // Acts only while user authentication is ticked; otherwise groupBox3 is disabled as a whole.
      // Mirrors the enabling logic of cb_UserAuthEnable_CheckedChanged without the Public
      // capability check.
      if (cb_UserAuthEnable.Checked)
      {
        if (devInfo.SimpleAuthenticationForApplication == eComOnOffEnabled.Disable)
        {
          tb_UserPass.Enabled = !rb_Public.Checked;
        }
        tb_UserName.Enabled = !rb_Public.Checked;
        lab_UserName.Enabled = !rb_Public.Checked;
        lab_UserPass.Enabled = !rb_Public.Checked;
        lab_ServerName.Enabled = !rb_Public.Checked;
        chkDevAuth.Enabled = !rb_Public.Checked;
        
        if (this.devInfo.devComInstance.AuthCapability.AuthType != eComAuthType.UserAuthExternal)
        {
          this.lab_ServerName.Enabled = false;
          this.combo_ServerName.Enabled = false;
        }
        if ((devInfo.serverList.Count == 0))
        {
          this.lab_ServerName.Enabled = false;
          this.combo_ServerName.Enabled = false;
        }
      }
    }

    //アカウントトラックチェックボックスが選択された時の処理
    private void cb_AccountTrackEnable_CheckedChanged(object sender, System.EventArgs e)
    {
      // The department fields follow the tracking checkbox. With account-type tracking, the
      // department name stays locked even when the group is enabled.
      groupBox2.Enabled = cb_AccountTrackEnable.Checked;

      //アカウント認証の場合は、部門名を入力変更不可にする
      if (this.devInfo.devComInstance.AuthCapability.TrackType == eComAuthTrackType.Account)
      {
        //入代ｪ更不可の設定
        this.lab_DepartmentName.Enabled = false;
        this.tb_DepartmentName.Enabled = false;
      }
    }

    /// <summary>
    /// Wired in InitializeComponent but does no handling.
    /// </summary>
    private void groupBox3_Enter(object sender, EventArgs e)
    {
    }


    private Boolean StringMaxOver64(string str)
    {
      // Returns true when str needs more than 64 bytes in Encoding.Default. For example, 64 ASCII
      // characters give 64 bytes and return false. In a code page where each character takes two
      // bytes, 33 such characters give 66 bytes and return true.
      Boolean ret = false;
      System.Text.Encoding encoding = System.Text.Encoding.Default;
      if (encoding.GetByteCount(str) > 64)
      {
        ret = true;
      }
      else
      {
        ret = false;
      }
      return ret;
    }

    private void tb_UserName_KeyPress(object sender, KeyPressEventArgs e)
    {
    }

    private void tb_UserName_TextChanged(object sender, EventArgs e)
    {
      // Drops the last character, not necessarily the one just typed. Assigning Text raises
      // TextChanged again, so a 70-character ASCII paste is trimmed one character per call until
      // it fits in 64 bytes. Empty text is never trimmed.
      if (StringMaxOver64(tb_UserName.Text))
      {
        tb_UserName.Text = tb_UserName.Text.Substring(0, tb_UserName.Text.Length - 1);
        tb_UserName.SelectionStart = tb_UserName.Text.Length;
      }
    }

    private void button1_Click(object sender, EventArgs e)
    {
      // Setting the flag on the controller makes NextOrder send a LoginError from ConnectPane to
      // the MiddleServerAuth pane instead of back to this pane.
      controller.bAuthToMiddleServer = true;
      devInfo.bAuthToMiddleServer = true;
      SetValueInDevInfo();
      controller.SetLocation(this.Location.X, this.Location.Y);
      // Always Next, unlike btn_Next_Click, which can also choose Complete.
      controller.bType = eButtunType.Next;
      this.Close();
    }

    private void chkDevAuth_CheckedChanged(object sender, EventArgs e)
    {
        // When device authentication is ticked, server selection and button1 are disabled. When it
        // is unticked, button1 is enabled only for MFP user authentication and the server list
        // only for external user authentication. Both branches clear devInfo.bAuthToMiddleServer.
        if (chkDevAuth.Checked)
        {
            button1.Enabled = false;
            combo_ServerName.Enabled = false;
            devInfo.bAuthToMiddleServer = false;
        }
        else
        {
            // 本体認証でだめだったら、認証サーバー認証を試す
            devInfo.bAuthToMiddleServer = false;
            button1.Enabled = devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.UserAuthMFP;
            combo_ServerName.Enabled = devInfo.devComInstance.AuthCapability.AuthType == eComAuthType.UserAuthExternal;
        }
    }
  }
}
