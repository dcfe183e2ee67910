/*
 * Defines the wizard's first pane, which lists a leading "none" row followed by the printers that
 * GetUnRegisteredPrnInfo returns for the registered device list. Load refreshes the printer info
 * through the controller's DevInfoManagerInstance and reselects the earlier choice. Next copies
 * the chosen printer's name, address and PSDP flag into devInfo, or clears them and marks the
 * device as manually registered when "none" or no row is chosen.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
    /// <summary>
    /// The first pane: one of the printers not registered yet, or none to enter the device's
    /// address by hand.
    /// </summary>
    public class PrnSelectPane : WizardBase
    {
        private Label lab_Explain;
        private ListView lv_PrnList;
        private ColumnHeader c_PrnName;
        private ColumnHeader c_Address;

        public PrnSelectPane(WizardPanelController controller, DevInfo devinfo)
            : base(controller, devinfo)
        {
            InitializeComponent();

            paneType = WizardPaneType.PrnSelectPane;
        }

        private void InitializeComponent()
        {
            this.lab_Explain = new Label();
            this.lv_PrnList = new ListView();
            this.c_PrnName = new ColumnHeader();
            this.c_Address = new ColumnHeader();
            this.SuspendLayout();

            this.lab_Explain.Location = new System.Drawing.Point(24, 72);
            this.lab_Explain.Size = new System.Drawing.Size(450, 32);
            this.lab_Explain.Name = "lab_Explain";
            this.c_PrnName.Width = 280;
            this.c_Address.Width = 160;
            this.lv_PrnList.Columns.AddRange(new ColumnHeader[] { this.c_PrnName, this.c_Address });
            this.lv_PrnList.FullRowSelect = true;
            this.lv_PrnList.HideSelection = false;
            this.lv_PrnList.MultiSelect = false;
            this.lv_PrnList.View = View.Details;
            this.lv_PrnList.Location = new System.Drawing.Point(24, 108);
            this.lv_PrnList.Size = new System.Drawing.Size(450, 180);
            this.lv_PrnList.Name = "lv_PrnList";

            this.Controls.Add(this.lab_Explain);
            this.Controls.Add(this.lv_PrnList);
            this.Name = "PrnSelectPane";
            this.Load += new EventHandler(this.PrnSelectPane_Load);
            this.ResumeLayout(false);
        }

        private void PrnSelectPane_Load(object sender, EventArgs e)
        {
            // Cancel is the outcome until a button says otherwise.
            controller.bType = eButtunType.Cancel;
            MainTitleText = Form1.rs.GetString("ID_Wizard_PrnSP_Title");
            SubTitleText = Form1.rs.GetString("ID_Wizard_PrnSP_SubTitle");
            lab_Explain.Text = Form1.rs.GetString("ID_Wizard_PrnSP_Explain");
            c_PrnName.Text = Form1.rs.GetString("ID_Wizard_PrnSP_PrnName");
            c_Address.Text = Form1.rs.GetString("ID_Wizard_PrnSP_Address");
            // The first pane has nothing to go back to.
            BackButtunEnable = false;
            SetValueToControl();
        }

        /// <summary>
        /// Lists "none" and then the printers that no device of Settings holds; the printer chosen
        /// before stays chosen.
        /// </summary>
        private void SetValueToControl()
        {
            lv_PrnList.Items.Clear();
            // Row 0 is "none" and has no Tag; SetValueInDevInfo reads that null Tag as the
            // manual-entry choice.
            lv_PrnList.Items.Add(new ListViewItem(new string[] { Form1.rs.GetString("ID_Wizard_PrnSP_None"), "" }));
            controller.DevInfoManagerInstance.RefleshPrnInfoList();
            // The controller's Setting.RegDevList is passed in as the list of devices already
            // registered.
            ArrayList prnList = controller.DevInfoManagerInstance.GetUnRegisteredPrnInfo(controller.Setting.RegDevList);
            foreach (PrnInfo info in prnList)
            {
                ListViewItem item = new ListViewItem(new string[] { info.prnName, info.prnAddress });
                item.Tag = info;
                lv_PrnList.Items.Add(item);
                // Matched by name against devInfo.prnName. Because MultiSelect is off, a later
                // match replaces an earlier one.
                if (info.prnName == devInfo.prnName)
                {
                    item.Selected = true;
                }
            }
            // When no printer matched, for example when the earlier printer is no longer listed,
            // "none" is selected so a row is chosen when the pane opens.
            if (lv_PrnList.SelectedItems.Count == 0)
            {
                lv_PrnList.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// A printer gives the device's address (empty when its port has none); "none" leaves the
        /// address to be entered on the next pane.
        /// </summary>
        private void SetValueInDevInfo()
        {
            PrnInfo info = null;
            // If no row is selected, info stays null and the pane treats that the same as "none".
            if (lv_PrnList.SelectedItems.Count != 0)
            {
                info = (PrnInfo)lv_PrnList.SelectedItems[0].Tag;
            }
            if (info != null)
            {
                devInfo.prnName = info.prnName;
                devInfo.devAddress = info.prnAddress;
                devInfo.forPSDPDev = info.isPSDPPrinter;
                devInfo.isManualRegisteredDev = false;
            }
            else
            {
                devInfo.prnName = "";
                devInfo.devAddress = "";
                devInfo.forPSDPDev = false;
                // Clearing every field keeps values from an earlier printer choice from carrying
                // over when the user comes back and picks "none".
                devInfo.isManualRegisteredDev = true;
            }
        }

        protected override void btn_Next_Click(object sender, EventArgs e)
        {
            // devInfo is filled before the base handler moves to the next pane.
            SetValueInDevInfo();
            base.btn_Next_Click(sender, e);
        }
    }
}
