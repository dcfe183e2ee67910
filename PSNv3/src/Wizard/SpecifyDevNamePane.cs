/*
 * Lets the user name the device being registered and give it a comment. On load, it fills both
 * boxes from devInfo. Next stays enabled only while the name box is not empty. On Next, a name
 * already in controller.Setting.RegDevList is refused with a message and the pane stays open.
 * Otherwise the name and comment are written into devInfo, and the base handler closes the pane
 * with the controller told Next.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// The name the device is registered under, unique among the registered devices, and its
    /// comment.
    /// </summary>
    public class SpecifyDevNamePane : WizardBase
    {
        private Label lab_Explain;
        private Label lab_DevName;
        private TextBox tb_DevName;
        private Label lab_Comment;
        private TextBox tb_Comment;

        public SpecifyDevNamePane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            // This is set after the controls are built, so PaneType reports this pane instead of
            // the base default None.
            paneType = WizardPaneType.SpecifyDevNamePane;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.lab_DevName = new Label();
            this.tb_DevName = new TextBox();
            this.lab_Comment = new Label();
            this.tb_Comment = new TextBox();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 40);
            this.lab_Explain.Name = "lab_Explain";
            this.lab_DevName.Location = new System.Drawing.Point(24, 128);
            this.lab_DevName.Size = new System.Drawing.Size(120, 20);
            this.lab_DevName.Name = "lab_DevName";
            this.tb_DevName.Location = new System.Drawing.Point(150, 125);
            this.tb_DevName.Size = new System.Drawing.Size(320, 20);
            this.tb_DevName.MaxLength = 64;
            this.tb_DevName.Name = "tb_DevName";
            this.tb_DevName.TextChanged += new EventHandler(this.tb_DevName_TextChanged);
            this.lab_Comment.Location = new System.Drawing.Point(24, 164);
            this.lab_Comment.Size = new System.Drawing.Size(120, 20);
            this.lab_Comment.Name = "lab_Comment";
            this.tb_Comment.Location = new System.Drawing.Point(150, 161);
            this.tb_Comment.Size = new System.Drawing.Size(320, 20);
            this.tb_Comment.MaxLength = 128;
            this.tb_Comment.Name = "tb_Comment";

            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.lab_DevName);
            this.Controls.Add(this.tb_DevName);
            this.Controls.Add(this.lab_Comment);
            this.Controls.Add(this.tb_Comment);
            this.Name = "SpecifyDevNamePane";
            this.Load += new EventHandler(this.SpecifyDevNamePane_Load);
            this.ResumeLayout(false);
        }

        private void SpecifyDevNamePane_Load(object sender, EventArgs e)
        {
            // Presetting Cancel makes a pane closed without any of the buttons count as cancelled.
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_SDNP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_SDNP_SubTitle");
            lab_Explain.Text = Form1.rs.GetString("ID_Wizard_SDNP_Explain");
            lab_DevName.Text = Form1.rs.GetString("ID_Wizard_DevName");
            lab_Comment.Text = Form1.rs.GetString("ID_Wizard_Comment");
            // This runs after the labels get their text; its last step also sets the Next button's
            // state.
            SetValueToControl();
        }

        /// <summary>
        /// A new device is offered the printer's name, else its model, else its address.
        /// </summary>
        private void SetValueToControl()
        {
            string name = devInfo.devName;
            // For example, with devName "", prnName "" and modelName "M1", the box is offered
            // "M1". If devAddress is also "", the box is empty and Next stays disabled.
            if (name == "")
            {
                name = devInfo.prnName != "" ? devInfo.prnName
                    : (devInfo.modelName != "" ? devInfo.modelName : devInfo.devAddress);
            }
            tb_DevName.Text = name;
            tb_Comment.Text = devInfo.comment;
            // Only an empty name is refused here: a name of spaces still enables Next.
            NextButtunEnable = tb_DevName.Text != "";
        }

        private void tb_DevName_TextChanged(object sender, EventArgs e)
        {
            NextButtunEnable = tb_DevName.Text != "";
        }

        protected override void btn_Next_Click(object sender, EventArgs e)
        {
            // The name is the key of Settings' devices, so one already taken is refused.
            if (controller.Setting.RegDevList.ContainsKey(tb_DevName.Text))
            {
                // ##DEVNAME## becomes the typed name and, on the next line, ##CR## becomes a line
                // break.
                string msg = Form1.rs.GetString("ID_M_DevNameUsed").Replace("##DEVNAME##", tb_DevName.Text);
                MessageBox.Show(msg.Replace("##CR##", "\r\n"), Form1.rs.GetString("ID_MessageTitle"));
                // Returning before the assignments below leaves devInfo unchanged and the pane
                // open.
                return;
            }
            // devInfo is written only once the name is known to be free. The base call then sets
            // the button type and closes the pane.
            devInfo.devName = tb_DevName.Text;
            devInfo.comment = tb_Comment.Text;
            base.btn_Next_Click(sender, e);
        }
    }
}
