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

            // 保存された値があれば、各コントロールがLoad時にそれを表示する
            createControl = new CreateControl(this, devInfo, devInfo.customSetting.ValueListList.ValueList != null);
            createControl.IniPointY = 70;
            createControl.ArrangeControl();
        }

        protected override void btn_Next_Click(object sender, EventArgs e)
        {
            // 入力エラーのコントロールがあれば、そこにフォーカスして画面に留まる
            if (!createControl.CheckValueEachControl())
            {
                return;
            }
            devInfo.customSetting = createControl.GetCustomSetting();
            base.btn_Next_Click(sender, e);
        }
    }
}
