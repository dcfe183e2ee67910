/*
 * Defines the wizard's closing pane, which shows an explanation naming the device and relabels
 * Next as Finish.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// The last pane: Finish registers the device.
    /// </summary>
    public class CompletePane : WizardBase
    {
        private Label lab_Explain;

        public CompletePane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            paneType = WizardPaneType.CompletePane;
            // Next ends the wizard with Complete, and the controller registers the device.
            complete = true;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 60);
            this.lab_Explain.Name = "lab_Explain";

            this.Controls.Add(this.lab_Explain);
            this.Name = "CompletePane";
            this.Load += new EventHandler(this.CompletePane_Load);
            this.ResumeLayout(false);
        }

        private void CompletePane_Load(object sender, EventArgs e)
        {
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_CompP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_CompP_SubTitle");
            // ##DEVNAME## in the resource text is replaced by the device name gathered earlier in
            // the wizard.
            lab_Explain.Text = Form1.rs.GetString("ID_Wizard_CompP_Explain").Replace("##DEVNAME##", devInfo.devName);
            // Only the caption changes; the click still goes to the inherited Next handler,
            // because this pane does not override it.
            btn_Next.Text = Form1.rs.GetString("ID_Wizard_Finish");
        }
    }
}
