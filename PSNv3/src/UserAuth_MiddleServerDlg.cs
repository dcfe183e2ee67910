/*
 * Builds a modal dialog for middle-server authentication. The constructor reads the title, message
 * and row count from devInfo.MiddleServerInfo, hands the input controls to CreateControl to lay
 * out, and resizes the form to fit them. OK runs CreateControl's checks, writes the collected
 * values into devInfo.customSetting and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves customSetting unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PSNv3.CustomControl;

namespace PSNv3
{
    /// <summary>
    /// 中間サーバー認証ダイアログ。装置から取得した画面情報(devInfo.MiddleServerInfo)の
    /// コントロールを並べ、OKで入力値をdevInfo.customSettingに格納する。
    /// </summary>
    public class UserAuth_MiddleServerDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label lab_Title;
        private System.Windows.Forms.Label lab_Message;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;

        private DevInfo devInfo;
        private CreateControl createControl;

        /// <summary>
        /// コントロールを並べ始めるY位置
        /// </summary>
        private const int _CONTROL_TOP = 80;

        public UserAuth_MiddleServerDlg(DevInfo devInfo)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            this.devInfo = devInfo;

            lab_Title.Text = devInfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Authentication.Title;
            lab_Message.Text = devInfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Message;

            // 値の保存が許可されていれば、各コントロールがLoad時に保存された値を表示する
            // (許可がなければ値は空で保存されるので、装置の値を表示する)
            createControl = new CreateControl(this, devInfo,
                devInfo.permitSaveAuthInfo && devInfo.customSetting.ValueListList.ValueList != null);
            // Set before ArrangeControl so the value is in place when the controls are arranged;
            // 80 puts the first row below the message label, which spans Y 36 to 72.
            createControl.IniPointY = _CONTROL_TOP;
            createControl.ArrangeControl();

            // コントロールの行数に合わせてボタンと画面の高さを決める
            int bottom = _CONTROL_TOP + 40 * devInfo.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.ArraySize;
            // Each row is reckoned at 40 pixels. With 3 rows, bottom = 80 + 120 = 200, the buttons
            // go to Y 210 and the client height becomes 246, replacing the designer's 250 and 286.
            btn_OK.Top = bottom + 10;
            btn_Cancel.Top = bottom + 10;
            this.ClientSize = new System.Drawing.Size(500, bottom + 46);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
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

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lab_Title = new System.Windows.Forms.Label();
            this.lab_Message = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lab_Title
            // 
            this.lab_Title.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lab_Title.Location = new System.Drawing.Point(12, 10);
            this.lab_Title.Name = "lab_Title";
            this.lab_Title.Size = new System.Drawing.Size(476, 20);
            // 
            // lab_Message
            // 
            this.lab_Message.Location = new System.Drawing.Point(12, 36);
            this.lab_Message.Name = "lab_Message";
            this.lab_Message.Size = new System.Drawing.Size(476, 36);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(320, 250);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(80, 24);
            this.btn_OK.TabIndex = 100;
            this.btn_OK.Text = Form1.rs.GetString("ID_OK");
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(408, 250);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 24);
            this.btn_Cancel.TabIndex = 101;
            this.btn_Cancel.Text = Form1.rs.GetString("ID_Cancel");
            // 
            // UserAuth_MiddleServerDlg
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(500, 286);
            this.Controls.Add(this.lab_Title);
            this.Controls.Add(this.lab_Message);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserAuth_MiddleServerDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Form1._PRODUCTNAME;
            this.ResumeLayout(false);

        }
        #endregion

        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            // 入力エラーのコントロールがあれば、そこにフォーカスして画面に留まる
            if (!createControl.CheckValueEachControl())
            {
                return;
            }
            // The whole customSetting object is replaced by the one CreateControl builds.
            devInfo.customSetting = createControl.GetCustomSetting();
            // Setting DialogResult closes the modal form. btn_OK has no DialogResult of its own,
            // so the early return above keeps the form open.
            this.DialogResult = DialogResult.OK;
        }
    }
}
