using System;
using System.Drawing;
using System.Windows.Forms;

namespace PSNv3
{
    /// <summary>
    /// The version window: product name, version (ProductVersion in App.config) and an OK button.
    /// </summary>
    public class About : Form
    {
        private Label lab_ProductName;
        private Label lab_Version;
        private Button btn_OK;

        public About()
        {
            lab_ProductName = new Label();
            lab_ProductName.Location = new Point(20, 20);
            lab_ProductName.Size = new Size(260, 20);
            lab_ProductName.Text = Form1._PRODUCTNAME;

            lab_Version = new Label();
            lab_Version.Location = new Point(20, 45);
            lab_Version.Size = new Size(260, 20);
            lab_Version.Text = Form1.rs.GetString("ID_About_Version") + " " + DevInfoManager.Instance.ProductVersion;

            btn_OK = new Button();
            btn_OK.Location = new Point(205, 80);
            btn_OK.Size = new Size(75, 23);
            btn_OK.Text = Form1.rs.GetString("ID_OK");
            // Form1 shows this window modeless, so OK closes it itself.
            btn_OK.Click += new EventHandler(btn_OK_Click);

            ClientSize = new Size(300, 115);
            Controls.Add(lab_ProductName);
            Controls.Add(lab_Version);
            Controls.Add(btn_OK);
            AcceptButton = btn_OK;
            CancelButton = btn_OK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Form1.rs.GetString("ID_About_Title") + " " + Form1._PRODUCTNAME;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
