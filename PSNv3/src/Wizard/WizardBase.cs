/*
 * Defines the enums for the wizard's panes, connection states and connect results, plus the dialog
 * frame every pane inherits. A pane is shown modally by ShowDlg, which presets controller.bType to
 * Cancel. Back, Next and Cancel each overwrite bType and close the form, so once ShowDialog
 * returns, bType tells the controller which button ended the pane. ShowDlg then hands the dialog's
 * last position to controller.SetLocation. Panes override btn_Next_Click to check their input and
 * call the base only when it passes.
 */
using System;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// The panes of the device registration wizard, in the order WizardPanelController.NextOrder
    /// shows them.
    /// </summary>
    public enum WizardPaneType
    {
        /// <summary>
        /// PaneType returns None for any pane that never assigns paneType.
        /// </summary>
        None = 0,
        PrnSelectPane,
        SpecifyAddressPane,
        ConnectPane,
        UserAuthPane,
        OpenApiLoginPane,
        MiddleServerAuth,
        SpecifyDevNamePane,
        ConfirmationPane,
        CompletePane,
        ErrorPane,
    }

    /// <summary>
    /// Where connecting to a new device got to.
    /// </summary>
    public enum ConnectStatusType
    {
        Connected = 0,
        Logined,
        LoginError,
        NoExist,
        NotSupport,
        OpenApiLoginError,
        OpenApiVersionError,
    }

    /// <summary>
    /// Results of a communicator's Connect(), equal to Form1.CERR_CONNECT_*; any other result
    /// means no device answered.
    /// </summary>
    public enum ConnectError
    {
        Normal = 0,
        AddressInvalid = 1,
        /// <summary>
        /// These two members take their values from Form1 constants, so they change whenever those
        /// constants do.
        /// </summary>
        MethodNotSupport = Form1.CERR_CONNECT_SSLTLS_NOT_SUPPORTED,
        OpenAPIAuthFail = Form1.CERR_CONNECT_PASSWORD,
        VersionNG = 14,
    }

    /// <summary>
    /// The frame every wizard pane shares: titles, the group box and panel that the pane fills,
    /// and Back, Next and Cancel, each of which tells the controller what to show next.
    /// </summary>
    public class WizardBase : Form
    {
        protected WizardPanelController controller;
        protected DevInfo devInfo;
        protected WizardPaneType paneType = WizardPaneType.None;
        protected string mainTitle = "";
        protected string subTitle = "";
        /// <summary>
        /// This is read only by btn_Next_Click: when true, Next reports Complete instead of Next.
        /// </summary>
        protected bool complete = false;

        protected Button btn_Next;
        protected Button btn_Back;
        protected Button btn_Cancel;
        protected GroupBox groupBox1;
        protected Panel panel1;
        protected Label lab_MainTitle;
        protected Label lab_SubTitle;

        public WizardBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chained parameterless constructor builds the controls first. A frame made with that
        /// constructor alone leaves controller and devInfo null.
        /// </summary>
        public WizardBase(WizardPanelController controller, DevInfo devInfo)
            : this()
        {
            this.controller = controller;
            this.devInfo = devInfo;
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.lab_MainTitle = new Label();
            this.lab_SubTitle = new Label();
            this.groupBox1 = new GroupBox();
            this.btn_Back = new Button();
            this.btn_Next = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();

            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(500, 60);
            this.panel1.Name = "panel1";
            this.lab_MainTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lab_MainTitle.Location = new System.Drawing.Point(12, 8);
            this.lab_MainTitle.Size = new System.Drawing.Size(470, 20);
            this.lab_MainTitle.Name = "lab_MainTitle";
            this.lab_SubTitle.Location = new System.Drawing.Point(24, 30);
            this.lab_SubTitle.Size = new System.Drawing.Size(460, 28);
            this.lab_SubTitle.Name = "lab_SubTitle";
            this.panel1.Controls.Add(this.lab_MainTitle);
            this.panel1.Controls.Add(this.lab_SubTitle);

            this.groupBox1.Location = new System.Drawing.Point(0, 300);
            this.groupBox1.Size = new System.Drawing.Size(500, 4);
            this.groupBox1.Name = "groupBox1";

            this.btn_Back.Location = new System.Drawing.Point(230, 315);
            this.btn_Back.Size = new System.Drawing.Size(80, 24);
            this.btn_Back.Text = "< Back";
            this.btn_Back.Name = "btn_Back";
            this.btn_Back.Click += new EventHandler(this.btn_Back_Click);
            this.btn_Next.Location = new System.Drawing.Point(310, 315);
            this.btn_Next.Size = new System.Drawing.Size(80, 24);
            this.btn_Next.Text = "Next >";
            this.btn_Next.Name = "btn_Next";
            this.btn_Next.Click += new EventHandler(this.btn_Next_Click);
            this.btn_Cancel.Location = new System.Drawing.Point(405, 315);
            this.btn_Cancel.Size = new System.Drawing.Size(80, 24);
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);

            this.ClientSize = new System.Drawing.Size(500, 350);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Back);
            this.Controls.Add(this.btn_Next);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = Form1._PRODUCTNAME;
            this.ResumeLayout(false);
        }

        public WizardPaneType PaneType
        {
            get { return paneType; }
        }

        /// <summary>
        /// Write-only: each setter changes the control directly, and nothing here keeps the value.
        /// </summary>
        public bool NextButtunEnable
        {
            set { btn_Next.Enabled = value; }
        }

        public bool BackButtunEnable
        {
            set { btn_Back.Enabled = value; }
        }

        public string MainTitleText
        {
            set { lab_MainTitle.Text = value; }
        }

        public string SubTitleText
        {
            set { lab_SubTitle.Text = value; }
        }

        /// <summary>
        /// Shows the pane as a modal dialog of the settings dialog, until a button closes it.
        /// </summary>
        public void ShowDlg(SettingDlg setting)
        {
            // Presetting Cancel means a dialog closed by its title bar, not by a button, is
            // reported as Cancel.
            controller.bType = eButtunType.Cancel;
            this.ShowDialog(setting);
            // ShowDialog returns only after the form closes, so this passes the dialog's position
            // at closing time.
            controller.SetLocation(this.Location.X, this.Location.Y);
        }

        /// <summary>
        /// Like the panes' own handlers: a pane marked complete ends the wizard, and closing (not
        /// hiding) ends the modal loop and raises Closing.
        /// </summary>
        protected virtual void btn_Next_Click(object sender, EventArgs e)
        {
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

        protected virtual void btn_Back_Click(object sender, EventArgs e)
        {
            // Like Next, Back records its choice before Close, because the controller reads bType
            // after ShowDialog returns.
            controller.bType = eButtunType.Back;
            this.Close();
        }

        protected virtual void btn_Cancel_Click(object sender, EventArgs e)
        {
            controller.bType = eButtunType.Cancel;
            this.Close();
        }
    }
}
