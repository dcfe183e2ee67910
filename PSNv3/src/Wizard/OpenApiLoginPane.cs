/*
 * Defines a login pane for a device that asks for OpenAPI credentials. Load shows the name and
 * password already held in devInfo. Next stores the typed values and turns on OpenAPI
 * authentication before the base handler moves on.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// The OpenAPI user and password a device asked for; Next connects again with them.
    /// </summary>
    public class OpenApiLoginPane : WizardBase
    {
        private Label lab_Explain;
        private Label lab_LoginName;
        private TextBox tb_LoginName;
        private Label lab_Pass;
        private TextBox tb_Pass;

        public OpenApiLoginPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            paneType = WizardPaneType.OpenApiLoginPane;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.lab_LoginName = new Label();
            this.tb_LoginName = new TextBox();
            this.lab_Pass = new Label();
            this.tb_Pass = new TextBox();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 40);
            this.lab_Explain.Name = "lab_Explain";
            this.lab_LoginName.Location = new System.Drawing.Point(24, 128);
            this.lab_LoginName.Size = new System.Drawing.Size(120, 20);
            this.lab_LoginName.Name = "lab_LoginName";
            this.tb_LoginName.Location = new System.Drawing.Point(150, 125);
            this.tb_LoginName.Size = new System.Drawing.Size(240, 20);
            this.tb_LoginName.MaxLength = 64;
            this.tb_LoginName.Name = "tb_LoginName";
            this.lab_Pass.Location = new System.Drawing.Point(24, 164);
            this.lab_Pass.Size = new System.Drawing.Size(120, 20);
            this.lab_Pass.Name = "lab_Pass";
            this.tb_Pass.Location = new System.Drawing.Point(150, 161);
            this.tb_Pass.Size = new System.Drawing.Size(240, 20);
            this.tb_Pass.MaxLength = 64;
            this.tb_Pass.PasswordChar = '*';
            this.tb_Pass.Name = "tb_Pass";

            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.lab_LoginName);
            this.Controls.Add(this.tb_LoginName);
            this.Controls.Add(this.lab_Pass);
            this.Controls.Add(this.tb_Pass);
            this.Name = "OpenApiLoginPane";
            this.Load += new EventHandler(this.OpenApiLoginPane_Load);
            this.ResumeLayout(false);
        }

        private void OpenApiLoginPane_Load(object sender, EventArgs e)
        {
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_OALP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_OALP_SubTitle");
            lab_Explain.Text = Form1.rs.GetString("ID_Wizard_OALP_Explain");
            lab_LoginName.Text = Form1.rs.GetString("ID_Wizard_LoginName");
            lab_Pass.Text = Form1.rs.GetString("ID_Wizard_Password");
            // Prefilled from devInfo, so values stored by an earlier Next on this pane appear
            // again when the pane is shown again.
            tb_LoginName.Text = devInfo.openApiLoginName;
            tb_Pass.Text = devInfo.openApiLoginPassword;
        }

        /// <summary>
        /// The communicator sends these when ConnectPane connects again.
        /// </summary>
        protected override void btn_Next_Click(object sender, EventArgs e)
        {
            // Set before the base handler so the values are in devInfo when the wizard moves on.
            // The fields are copied as typed, empty ones included, with no check.
            devInfo.openApiAuthEnable = true;
            devInfo.openApiLoginName = tb_LoginName.Text;
            devInfo.openApiLoginPassword = tb_Pass.Text;
            base.btn_Next_Click(sender, e);
        }
    }
}
