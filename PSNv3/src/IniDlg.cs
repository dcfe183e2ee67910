/*
 * Asks a yes/no question in a fixed, always-on-top dialog; Enter answers Yes and Esc answers No
 * through the accept and cancel buttons.
 */
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// Shown at the first start when no device is registered: says so and asks whether to open
    /// Settings now. Yes answers DialogResult.Yes, which Form1 takes to open Settings.
    /// </summary>
    public class IniDlg : Form
    {
        private Label lab_Explain;
        private Button btn_Yes;
        private Button btn_No;

        public IniDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.btn_Yes = new Button();
            this.btn_No = new Button();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(12, 12);
            this.lab_Explain.Size = new System.Drawing.Size(356, 60);
            this.lab_Explain.Text = Form1.rs.GetString("ID_M_IniNoDevice").Replace("##CR##", "\r\n");
            this.lab_Explain.Name = "lab_Explain";

            this.btn_Yes.Location = new System.Drawing.Point(212, 80);
            this.btn_Yes.Size = new System.Drawing.Size(75, 23);
            this.btn_Yes.Text = Form1.rs.GetString("ID_Yes");
            this.btn_Yes.DialogResult = DialogResult.Yes;
            this.btn_Yes.Name = "btn_Yes";
            this.btn_No.Location = new System.Drawing.Point(293, 80);
            this.btn_No.Size = new System.Drawing.Size(75, 23);
            this.btn_No.Text = Form1.rs.GetString("ID_No");
            this.btn_No.DialogResult = DialogResult.No;
            this.btn_No.Name = "btn_No";

            this.AcceptButton = this.btn_Yes;
            this.CancelButton = this.btn_No;
            this.ClientSize = new System.Drawing.Size(380, 115);
            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.btn_Yes);
            this.Controls.Add(this.btn_No);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IniDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Form1.rs.GetString("ID_MessageTitle");
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
