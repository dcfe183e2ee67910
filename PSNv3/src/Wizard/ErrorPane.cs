/*
 * Defines the pane shown when connecting to the device failed. It picks an explanation from the
 * controller's ConnectStatus and disables Next, so only Back or Cancel remain.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// Tells why connecting to the device failed; Back goes to the address again.
    /// </summary>
    public class ErrorPane : WizardBase
    {
        private Label lab_Explain;

        public ErrorPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            paneType = WizardPaneType.ErrorPane;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 80);
            this.lab_Explain.Name = "lab_Explain";

            this.Controls.Add(this.lab_Explain);
            this.Name = "ErrorPane";
            this.Load += new EventHandler(this.ErrorPane_Load);
            this.ResumeLayout(false);
        }

        private void ErrorPane_Load(object sender, EventArgs e)
        {
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_EP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_EP_SubTitle");
            // NoExist is the default text; any status other than NotSupport or OpenApiVersionError
            // falls through to it.
            string key = "ID_Wizard_EP_NoExist";
            if (controller.ConnectStatus == ConnectStatusType.NotSupport)
            {
                key = "ID_Wizard_EP_NotSupport";
            }
            else if (controller.ConnectStatus == ConnectStatusType.OpenApiVersionError)
            {
                key = "ID_Wizard_EP_Version";
            }
            // ##CR## in the resource text marks line breaks and becomes CRLF for the label.
            lab_Explain.Text = Form1.rs.GetString(key).Replace("##CR##", "\r\n");
            // There is nothing to register: only Back or Cancel.
            NextButtunEnable = false;
        }
    }
}
