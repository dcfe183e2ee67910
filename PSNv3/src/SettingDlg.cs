/*
 * Keeps a private table of the registered devices, shown both as child nodes of the Devices tree
 * node and as rows of lv_DevList. The user can add devices through the registration wizard, remove
 * them, turn job monitoring on or off, and edit authentication. Selecting in the tree switches
 * between the device panel and the notification panel, which reads its values from AppConfig and
 * writes them back. A device change only touches the table and removedDevList, so RefleshTreeNode
 * and RefleshDevListView must run after each one to keep both views in step. Within this class
 * only btn_OK_Click calls DevInfoManager's write methods and saves anything.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using PSNv3.Setting;
using PSNv3.Wizard;

namespace PSNv3
{
    /// <summary>
    /// Registered devices and notification preferences. The devices are edited on a copy, which
    /// OK writes back and saves; Cancel drops it.
    /// </summary>
    public class SettingDlg : Form
    {
        private TreeView tv_Setting;
        private Panel panel_Dev;
        private ListView lv_DevList;
        private ColumnHeader c_DevName;
        private ColumnHeader c_Address;
        private ColumnHeader c_Model;
        private ColumnHeader c_Type;
        private Button btn_Add;
        private Button btn_Remove;
        private Button btn_Auth;
        private CheckBox cb_MonitorDevJob;
        private Panel panel_Notify;
        private CheckBox cb_Popup;
        private CheckBox cb_TopMost;
        private CheckBox cb_Beep;
        private Label lab_SoundFile;
        private TextBox tb_SoundFile;
        private Button btn_Browse;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// The two top nodes of tv_Setting; they are built in SettingDlg_Load, so the Reflesh
        /// methods must not run before Load.
        /// </summary>
        private TreeNode devNode;
        private TreeNode notifyNode;

        /// <summary>
        /// Copy of the registered devices, keyed by device name.
        /// </summary>
        private Hashtable regDevList;
        /// <summary>
        /// Names of the registered devices removed here; OK removes them from DevInfoManager.
        /// </summary>
        private ArrayList removedDevList = new ArrayList();

        public SettingDlg()
        {
            InitializeComponent();

            // Every edit below goes to this table; btn_OK_Click writes its entries back with
            // SetDevInfoToOriginal.
            regDevList = DevInfoManager.Instance.DeepCopyRegDevList();
        }

        private void InitializeComponent()
        {
            this.tv_Setting = new TreeView();
            this.panel_Dev = new Panel();
            this.lv_DevList = new ListView();
            this.c_DevName = new ColumnHeader();
            this.c_Address = new ColumnHeader();
            this.c_Model = new ColumnHeader();
            this.c_Type = new ColumnHeader();
            this.btn_Add = new Button();
            this.btn_Remove = new Button();
            this.btn_Auth = new Button();
            this.cb_MonitorDevJob = new CheckBox();
            this.panel_Notify = new Panel();
            this.cb_Popup = new CheckBox();
            this.cb_TopMost = new CheckBox();
            this.cb_Beep = new CheckBox();
            this.lab_SoundFile = new Label();
            this.tb_SoundFile = new TextBox();
            this.btn_Browse = new Button();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            this.panel_Dev.SuspendLayout();
            this.panel_Notify.SuspendLayout();
            this.SuspendLayout();
            // 
            // tv_Setting
            // 
            this.tv_Setting.HideSelection = false;
            this.tv_Setting.Location = new System.Drawing.Point(8, 8);
            this.tv_Setting.Size = new System.Drawing.Size(160, 330);
            this.tv_Setting.Name = "tv_Setting";
            this.tv_Setting.AfterSelect += new TreeViewEventHandler(this.tv_Setting_AfterSelect);
            // 
            // panel_Dev
            // 
            this.c_DevName.Width = 115;
            this.c_Address.Width = 95;
            this.c_Model.Width = 110;
            this.c_Type.Width = 80;
            this.lv_DevList.Columns.AddRange(new ColumnHeader[] { this.c_DevName, this.c_Address, this.c_Model, this.c_Type });
            this.lv_DevList.FullRowSelect = true;
            this.lv_DevList.HideSelection = false;
            this.lv_DevList.MultiSelect = false;
            this.lv_DevList.View = View.Details;
            this.lv_DevList.Location = new System.Drawing.Point(0, 0);
            this.lv_DevList.Size = new System.Drawing.Size(416, 250);
            this.lv_DevList.Name = "lv_DevList";
            this.lv_DevList.SelectedIndexChanged += new EventHandler(this.lv_DevList_SelectedIndexChanged);
            this.btn_Add.Location = new System.Drawing.Point(0, 260);
            this.btn_Add.Size = new System.Drawing.Size(100, 24);
            this.btn_Add.Name = "btn_Add";
            this.btn_Add.Click += new EventHandler(this.btn_Add_Click);
            this.btn_Remove.Location = new System.Drawing.Point(108, 260);
            this.btn_Remove.Size = new System.Drawing.Size(100, 24);
            this.btn_Remove.Name = "btn_Remove";
            this.btn_Remove.Click += new EventHandler(this.btn_Remove_Click);
            this.btn_Auth.Location = new System.Drawing.Point(216, 260);
            this.btn_Auth.Size = new System.Drawing.Size(120, 24);
            this.btn_Auth.Name = "btn_Auth";
            this.btn_Auth.Click += new EventHandler(this.btn_Auth_Click);
            this.cb_MonitorDevJob.Location = new System.Drawing.Point(0, 296);
            this.cb_MonitorDevJob.Size = new System.Drawing.Size(416, 24);
            this.cb_MonitorDevJob.Name = "cb_MonitorDevJob";
            this.cb_MonitorDevJob.CheckedChanged += new EventHandler(this.cb_MonitorDevJob_CheckedChanged);
            this.panel_Dev.Controls.Add(this.lv_DevList);
            this.panel_Dev.Controls.Add(this.btn_Add);
            this.panel_Dev.Controls.Add(this.btn_Remove);
            this.panel_Dev.Controls.Add(this.btn_Auth);
            this.panel_Dev.Controls.Add(this.cb_MonitorDevJob);
            this.panel_Dev.Location = new System.Drawing.Point(176, 8);
            this.panel_Dev.Size = new System.Drawing.Size(416, 330);
            this.panel_Dev.Name = "panel_Dev";
            // 
            // panel_Notify
            // 
            this.cb_Popup.Location = new System.Drawing.Point(0, 0);
            this.cb_Popup.Size = new System.Drawing.Size(416, 24);
            this.cb_Popup.Name = "cb_Popup";
            this.cb_TopMost.Location = new System.Drawing.Point(0, 30);
            this.cb_TopMost.Size = new System.Drawing.Size(416, 24);
            this.cb_TopMost.Name = "cb_TopMost";
            this.cb_Beep.Location = new System.Drawing.Point(0, 60);
            this.cb_Beep.Size = new System.Drawing.Size(416, 24);
            this.cb_Beep.Name = "cb_Beep";
            this.cb_Beep.CheckedChanged += new EventHandler(this.cb_Beep_CheckedChanged);
            this.lab_SoundFile.Location = new System.Drawing.Point(16, 92);
            this.lab_SoundFile.Size = new System.Drawing.Size(300, 18);
            this.lab_SoundFile.Name = "lab_SoundFile";
            this.tb_SoundFile.Location = new System.Drawing.Point(16, 112);
            this.tb_SoundFile.Size = new System.Drawing.Size(300, 20);
            this.tb_SoundFile.Name = "tb_SoundFile";
            this.btn_Browse.Location = new System.Drawing.Point(322, 110);
            this.btn_Browse.Size = new System.Drawing.Size(90, 24);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Click += new EventHandler(this.btn_Browse_Click);
            this.panel_Notify.Controls.Add(this.cb_Popup);
            this.panel_Notify.Controls.Add(this.cb_TopMost);
            this.panel_Notify.Controls.Add(this.cb_Beep);
            this.panel_Notify.Controls.Add(this.lab_SoundFile);
            this.panel_Notify.Controls.Add(this.tb_SoundFile);
            this.panel_Notify.Controls.Add(this.btn_Browse);
            this.panel_Notify.Location = new System.Drawing.Point(176, 8);
            this.panel_Notify.Size = new System.Drawing.Size(416, 330);
            this.panel_Notify.Name = "panel_Notify";
            this.panel_Notify.Visible = false;
            // 
            // btn_OK, btn_Cancel
            // 
            this.btn_OK.Location = new System.Drawing.Point(420, 350);
            this.btn_OK.Size = new System.Drawing.Size(80, 24);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            this.btn_Cancel.Location = new System.Drawing.Point(508, 350);
            this.btn_Cancel.Size = new System.Drawing.Size(80, 24);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // SettingDlg
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(600, 384);
            this.Controls.Add(this.tv_Setting);
            this.Controls.Add(this.panel_Dev);
            this.Controls.Add(this.panel_Notify);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "SettingDlg";
            this.Load += new EventHandler(this.SettingDlg_Load);
            this.panel_Dev.ResumeLayout(false);
            this.panel_Notify.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void SettingDlg_Load(object sender, EventArgs e)
        {
            SetString();

            AppConfig appConfig = AppConfig.Instance;
            cb_Popup.Checked = appConfig.Popup;
            cb_TopMost.Checked = appConfig.TopMost;
            cb_Beep.Checked = appConfig.Beep;
            tb_SoundFile.Text = appConfig.SoundFilePath;
            // Setting Checked raises CheckedChanged only when the value changes. When Beep is
            // false the box stays unchecked and nothing fires, so the handler is called here to
            // set the sound controls in every case.
            cb_Beep_CheckedChanged(this, EventArgs.Empty);

            devNode = new TreeNode(Form1.rs.GetString("ID_Setting_Devices"));
            notifyNode = new TreeNode(Form1.rs.GetString("ID_Setting_Notification"));
            tv_Setting.Nodes.Add(devNode);
            tv_Setting.Nodes.Add(notifyNode);
            // devNode must be added before RefleshTreeNode fills it.
            RefleshTreeNode();
            RefleshDevListView();
            // This raises AfterSelect, which shows panel_Dev. devNode has no parent, so no row is
            // selected.
            tv_Setting.SelectedNode = devNode;
        }

        private void SetString()
        {
            this.Text = Form1.rs.GetString("ID_Setting_Title");
            c_DevName.Text = Form1.rs.GetString("ID_Setting_DevName");
            c_Address.Text = Form1.rs.GetString("ID_Setting_Address");
            c_Model.Text = Form1.rs.GetString("ID_Setting_Model");
            c_Type.Text = Form1.rs.GetString("ID_Setting_Type");
            btn_Add.Text = Form1.rs.GetString("ID_Setting_Add");
            btn_Remove.Text = Form1.rs.GetString("ID_Setting_Remove");
            btn_Auth.Text = Form1.rs.GetString("ID_Setting_Auth");
            cb_MonitorDevJob.Text = Form1.rs.GetString("ID_Setting_MonitorDevJob");
            cb_Popup.Text = Form1.rs.GetString("ID_Setting_Popup");
            cb_TopMost.Text = Form1.rs.GetString("ID_Setting_TopMost");
            cb_Beep.Text = Form1.rs.GetString("ID_Setting_Beep");
            lab_SoundFile.Text = Form1.rs.GetString("ID_Setting_SoundFile");
            btn_Browse.Text = Form1.rs.GetString("ID_Setting_Browse");
            btn_OK.Text = Form1.rs.GetString("ID_OK");
            btn_Cancel.Text = Form1.rs.GetString("ID_Cancel");
        }

        /// <summary>
        /// The copy of the registered devices, by name, as this session has changed it.
        /// </summary>
        public Hashtable RegDevList
        {
            // This returns the table itself, so changes made through it show in both views after a
            // Reflesh.
            get { return regDevList; }
        }

        /// <summary>
        /// The wizard's new device joins the copy; OK registers it.
        /// </summary>
        public void AddRegDevInfo(DevInfo devInfo)
        {
            // The indexer replaces an entry with the same name instead of throwing as Add would,
            // so a new device called "A" overwrites an existing "A" in the table.
            regDevList[devInfo.devName] = devInfo;
        }

        /// <summary>
        /// One node under "Devices" for each device, by name.
        /// </summary>
        public void RefleshTreeNode()
        {
            // The nodes are rebuilt from scratch, so the tree selection inside Devices is lost.
            devNode.Nodes.Clear();
            foreach (string name in GetSortedDevNames())
            {
                devNode.Nodes.Add(new TreeNode(name));
            }
            devNode.Expand();
        }

        /// <summary>
        /// One row for each device: name, address, model, and OpenAPI or SNMP.
        /// </summary>
        public void RefleshDevListView()
        {
            lv_DevList.Items.Clear();
            foreach (string name in GetSortedDevNames())
            {
                // Both views read the same sorted names, so tree nodes and rows keep the same
                // order.
                DevInfo info = (DevInfo)regDevList[name];
                string type = info.isSupportedOpenAPI ? Form1.rs.GetString("ID_OpenAPI") : Form1.rs.GetString("ID_SNMP");
                ListViewItem item = new ListViewItem(new string[] { info.devName, info.devAddress, info.modelName, type });
                item.Tag = info;
                lv_DevList.Items.Add(item);
            }
            // The rebuilt list has no selection; calling the handler switches off the buttons and
            // check box that need one.
            lv_DevList_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private ArrayList GetSortedDevNames()
        {
            // Hashtable keys come in no set order; sorting keeps both views stable between
            // refreshes.
            ArrayList names = new ArrayList(regDevList.Keys);
            names.Sort();
            return names;
        }

        private DevInfo GetSelectedDevInfo()
        {
            if (lv_DevList.SelectedItems.Count == 0)
            {
                return null;
            }
            // MultiSelect is off, so there is at most one selected item.
            return (DevInfo)lv_DevList.SelectedItems[0].Tag;
        }

        private void tv_Setting_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every node except notifyNode shows the device panel, including devNode and the
            // device nodes.
            panel_Notify.Visible = e.Node == notifyNode;
            panel_Dev.Visible = e.Node != notifyNode;
            // A device's node selects its row.
            if (e.Node.Parent == devNode)
            {
                foreach (ListViewItem item in lv_DevList.Items)
                {
                    // item.Text is the first column, the device name, which is also the node text.
                    item.Selected = item.Text == e.Node.Text;
                }
            }
        }

        private void lv_DevList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevInfo info = GetSelectedDevInfo();
            btn_Remove.Enabled = info != null;
            // Only an OpenAPI device has authentication to edit.
            btn_Auth.Enabled = info != null && info.isSupportedOpenAPI && info.devComInstance != null;
            cb_MonitorDevJob.Enabled = info != null;
            // When the value changes, this raises cb_MonitorDevJob_CheckedChanged, which writes
            // the same value back to the selected device. With nothing selected the box is cleared
            // and the handler does nothing.
            cb_MonitorDevJob.Checked = info != null && info.monitorDevJob;
        }

        private void cb_MonitorDevJob_CheckedChanged(object sender, EventArgs e)
        {
            DevInfo info = GetSelectedDevInfo();
            if (info != null)
            {
                // This changes only the copy; Cancel drops it.
                info.monitorDevJob = cb_MonitorDevJob.Checked;
            }
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            // The controller shows the panes one after another and, on Finish, calls
            // AddRegDevInfo and the two Reflesh methods.
            WizardPanelController controller = new WizardPanelController(this);
            controller.ShowPane();
        }

        private void btn_Remove_Click(object sender, EventArgs e)
        {
            DevInfo info = GetSelectedDevInfo();
            if (info == null)
            {
                return;
            }
            // The entry leaves the copy at once. Its name is queued only if DevInfoManager knows
            // it, so a device added and removed in the same session never reaches
            // RemoveRegisterdDevInfo.
            regDevList.Remove(info.devName);
            if (DevInfoManager.Instance.GetRegDevInfoFromDevName(info.devName) != null)
            {
                removedDevList.Add(info.devName);
            }
            RefleshTreeNode();
            RefleshDevListView();
        }

        /// <summary>
        /// AuthDlg edits the copy in place; its middle-server button asks for the middle-server
        /// dialog instead.
        /// </summary>
        private void btn_Auth_Click(object sender, EventArgs e)
        {
            DevInfo info = GetSelectedDevInfo();
            if (info == null)
            {
                return;
            }
            AuthDlg dlg = new AuthDlg(this, info);
            dlg.ShowDialog(this);
            // The middle-server dialog opens only after AuthDlg has closed, and only when that
            // dialog asked for it.
            if (dlg.bUseMiddleServer)
            {
                UserAuth_MiddleServerDlg mdlg = new UserAuth_MiddleServerDlg(info);
                mdlg.ShowDialog(this);
            }
            // The dialogs may have changed the entry, so the row is drawn again.
            RefleshDevListView();
        }

        private void cb_Beep_CheckedChanged(object sender, EventArgs e)
        {
            // The sound file controls are usable only while Beep is checked; their text is kept
            // either way.
            lab_SoundFile.Enabled = cb_Beep.Checked;
            tb_SoundFile.Enabled = cb_Beep.Checked;
            btn_Browse.Enabled = cb_Beep.Checked;
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Form1.rs.GetString("ID_Setting_SoundFilter");
            // The file dialog opens on the path already typed.
            dlg.FileName = tb_SoundFile.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Cancelling the file dialog leaves the path as it was.
                tb_SoundFile.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Writes the copy back, removed devices first, then saves devices and preferences.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            DevInfoManager devInfoManager = DevInfoManager.Instance;
            // Removal must come first. If device "A" is removed and a new "A" is then added with
            // the wizard, "A" is in both lists; removing first and then writing back leaves the
            // new "A" registered.
            foreach (string name in removedDevList)
            {
                devInfoManager.RemoveRegisterdDevInfo(name);
            }
            // Every device left in the copy is written back, changed or not.
            foreach (DevInfo info in regDevList.Values)
            {
                devInfoManager.SetDevInfoToOriginal(info);
            }
            AppConfig appConfig = AppConfig.Instance;
            appConfig.Popup = cb_Popup.Checked;
            appConfig.TopMost = cb_TopMost.Checked;
            appConfig.Beep = cb_Beep.Checked;
            appConfig.SoundFilePath = tb_SoundFile.Text;
            // Devices and preferences are saved only here, after both have been written back.
            devInfoManager.SetDataToXML();
            appConfig.SetDataToXML();
            this.Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back, so every change to the copy and to the panels is dropped.
            this.Close();
        }
    }
}
