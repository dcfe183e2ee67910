/*
 * Defines a wizard pane for middle-server authentication. The constructor takes the title and
 * message from devInfo.MiddleServerInfo, lets CreateControl lay out the input rows from Y 70, and
 * moves the group box and buttons down when the rows would reach them. Next validates the rows and
 * stores the values in devInfo.customSetting before the base handler moves on.
 */
using System;
using System.Windows.Forms;
using PSNv3.CustomControl;

namespace PSNv3.Wizard
{
    /// <summary>
    /// 認証サーバー(中間サーバー)認証画面。装置の画面情報のコントロールを並べ、
    /// 次へで入力値をdevInfo.customSettingに格納する。
    /// </summary>
    public class MiddleServerAuthPane : WizardBase
    {
        private CreateControl createControl;

        public MiddleServerAuthPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            this.controller = controller;
            paneType = WizardPaneType.MiddleServerAuth;

            MainTitleText = devInfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Authentication.Title;
            SubTitleText = devInfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Message;

            // 値の保存が許可されていれば、各コントロールがLoad時に保存された値を表示する
            // (許可がなければ値は空で保存されるので、装置の値を表示する)
            createControl = new CreateControl(this, devInfo,
                devInfo.permitSaveAuthInfo && devInfo.customSetting.ValueListList.ValueList != null);
            createControl.IniPointY = 70;
            createControl.ArrangeControl();

            // 行が収まらない分だけ、ボタンを下げて画面を伸ばす
            int over = 70 + 40 * devInfo.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.ArraySize - groupBox1.Top;
            if (over > 0)
            {
                groupBox1.Top += over;
                btn_Back.Top += over;
                btn_Next.Top += over;
                btn_Cancel.Top += over;
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + over);
            }
        }

        protected override void btn_Next_Click(object sender, EventArgs e)
        {
            // 入力エラーのコントロールがあれば、そこにフォーカスして画面に留まる
            if (!createControl.CheckValueEachControl())
            {
                return;
            }
            // Stored before base.btn_Next_Click so the settings are in devInfo when the wizard
            // moves on. A failed check returns earlier and the wizard stays on this pane.
            devInfo.customSetting = createControl.GetCustomSetting();
            base.btn_Next_Click(sender, e);
        }
    }
}
