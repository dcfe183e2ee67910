/*
 * Defines the review pane shown before the last one. On Load it fills a read-only multiline text
 * box with the device name, address, printer name, model, connection type and comment from
 * devInfo, each after its localized label.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// Shows what will be registered before the last pane.
    /// </summary>
    public class ConfirmationPane : WizardBase
    {
        private Label lab_Explain;
        private TextBox tb_Confirm;

        public ConfirmationPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            paneType = WizardPaneType.ConfirmationPane;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.tb_Confirm = new TextBox();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 32);
            this.lab_Explain.Name = "lab_Explain";
            this.tb_Confirm.Location = new System.Drawing.Point(24, 108);
            this.tb_Confirm.Size = new System.Drawing.Size(450, 180);
            this.tb_Confirm.Multiline = true;
            this.tb_Confirm.ReadOnly = true;
            this.tb_Confirm.ScrollBars = ScrollBars.Vertical;
            this.tb_Confirm.Name = "tb_Confirm";

            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.tb_Confirm);
            this.Name = "ConfirmationPane";
            this.Load += new EventHandler(this.ConfirmationPane_Load);
            this.ResumeLayout(false);
        }

        private void ConfirmationPane_Load(object sender, EventArgs e)
        {
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_CP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_CP_SubTitle");
            lab_Explain.Text = Form1.rs.GetString("ID_Wizard_CP_Explain");

            // The type line reads as OpenAPI when devInfo.isSupportedOpenAPI is set, and as SNMP
            // otherwise.
            string type = devInfo.isSupportedOpenAPI ? Form1.rs.GetString("ID_OpenAPI") : Form1.rs.GetString("ID_SNMP");
            // Lines are joined with CRLF, which a multiline TextBox needs in order to break lines;
            // the last line, the comment, has no trailing break.
            tb_Confirm.Text = Form1.rs.GetString("ID_Wizard_DevName") + " " + devInfo.devName + "\r\n"
                + Form1.rs.GetString("ID_Wizard_Address") + " " + devInfo.devAddress + "\r\n"
                + Form1.rs.GetString("ID_Wizard_PrnName") + " " + devInfo.prnName + "\r\n"
                + Form1.rs.GetString("ID_Wizard_Model") + " " + devInfo.modelName + "\r\n"
                + Form1.rs.GetString("ID_Wizard_Type") + " " + type + "\r\n"
                + Form1.rs.GetString("ID_Wizard_Comment") + " " + devInfo.comment;
        }
    }
}
