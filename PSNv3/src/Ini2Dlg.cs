/*
 * Shows a fixed, always-on-top notice whose resource text has its ##CR## markers turned into line
 * breaks. OK is both the accept and the cancel button, so Enter, Esc and a click all close it.
 */
using System;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// The notice shown at the first start: the program runs in the notification area and its
    /// menu opens with a right click on the icon.
    /// </summary>
    public class Ini2Dlg : Form
    {
        private Label lab_Explain;
        private Button btn_OK;

        public Ini2Dlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.btn_OK = new Button();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(12, 12);
            this.lab_Explain.Size = new System.Drawing.Size(356, 60);
            this.lab_Explain.Text = Form1.rs.GetString("ID_M_IniStart").Replace("##CR##", "\r\n");
            this.lab_Explain.Name = "lab_Explain";

            this.btn_OK.Location = new System.Drawing.Point(293, 80);
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.Text = Form1.rs.GetString("ID_OK");
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);

            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_OK;
            this.ClientSize = new System.Drawing.Size(380, 115);
            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Ini2Dlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Form1.rs.GetString("ID_MessageTitle");
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Shown modeless, so the button closes it itself.
            this.Close();
        }
    }
}
