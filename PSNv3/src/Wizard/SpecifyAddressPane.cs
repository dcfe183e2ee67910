/*
 * A wizard pane that edits a device address. On load it copies the address and printer name from
 * devInfo into the text boxes, picks its titles and explanation depending on whether the address
 * is empty, and sets the controller's button type to Cancel. Next stays enabled only while the
 * address box holds text. Pressing Next writes the address back into devInfo, passes the pane
 * position to the controller, sets the button type to Complete or Next and closes the pane. Back
 * clears the address and printer name in devInfo before the base handler runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PSNv3.Wizard
{
	/// <summary>
	/// SpecifyAddressPane の概要の説明です。
	/// </summary>
	public class SpecifyAddressPane : WizardBase
	{
		private System.Windows.Forms.Label lab_PrnName;
		private System.Windows.Forms.Label lab_Example;
		/// <summary>
		/// The only editable input. Its text decides whether Next is enabled, and it becomes
		/// devInfo.devAddress when Next is pressed.
		/// </summary>
		private System.Windows.Forms.TextBox tb_Address;
		private System.Windows.Forms.Label lab_Address;
		/// <summary>
		/// Shows devInfo.prnName read-only. This pane writes only the address back into devInfo,
		/// never this box.
		/// </summary>
		private System.Windows.Forms.TextBox tb_PrnName;
		private System.Windows.Forms.Label lab_Explain;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SpecifyAddressPane(WizardPanelController controller, DevInfo devinfo)
			: base(controller, devinfo)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

            this.controller = controller;
            this.paneType = WizardPaneType.SpecifyAddressPane;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpecifyAddressPane));
            this.lab_PrnName = new System.Windows.Forms.Label();
            this.lab_Example = new System.Windows.Forms.Label();
            this.tb_Address = new System.Windows.Forms.TextBox();
            this.lab_Address = new System.Windows.Forms.Label();
            this.tb_PrnName = new System.Windows.Forms.TextBox();
            this.lab_Explain = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_Next
            // 
            this.btn_Next.Location = ((System.Drawing.Point)(resources.GetObject("btn_Next.Location")));
            this.btn_Next.Name = "btn_Next";
            // 
            // btn_Back
            // 
            this.btn_Back.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btn_Back.Location = ((System.Drawing.Point)(resources.GetObject("btn_Back.Location")));
            this.btn_Back.Name = "btn_Back";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("btn_Cancel.Location")));
            this.btn_Cancel.Name = "btn_Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            // 
            // lab_MainTitle
            // 
            this.lab_MainTitle.Name = "lab_MainTitle";
            this.lab_MainTitle.Text = resources.GetString("lab_MainTitle.Text");
            // 
            // lab_SubTitle
            // 
            this.lab_SubTitle.Name = "lab_SubTitle";
            this.lab_SubTitle.Text = resources.GetString("lab_SubTitle.Text");
            // 
            // lab_PrnName
            // 
            this.lab_PrnName.AccessibleDescription = resources.GetString("lab_PrnName.AccessibleDescription");
            this.lab_PrnName.AccessibleName = resources.GetString("lab_PrnName.AccessibleName");
            this.lab_PrnName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lab_PrnName.Anchor")));
            this.lab_PrnName.AutoSize = ((bool)(resources.GetObject("lab_PrnName.AutoSize")));
            this.lab_PrnName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lab_PrnName.Dock")));
            this.lab_PrnName.Enabled = ((bool)(resources.GetObject("lab_PrnName.Enabled")));
            this.lab_PrnName.Font = ((System.Drawing.Font)(resources.GetObject("lab_PrnName.Font")));
            this.lab_PrnName.Image = ((System.Drawing.Image)(resources.GetObject("lab_PrnName.Image")));
            this.lab_PrnName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_PrnName.ImageAlign")));
            this.lab_PrnName.ImageIndex = ((int)(resources.GetObject("lab_PrnName.ImageIndex")));
            this.lab_PrnName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lab_PrnName.ImeMode")));
            this.lab_PrnName.Location = ((System.Drawing.Point)(resources.GetObject("lab_PrnName.Location")));
            this.lab_PrnName.Name = "lab_PrnName";
            this.lab_PrnName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lab_PrnName.RightToLeft")));
            this.lab_PrnName.Size = ((System.Drawing.Size)(resources.GetObject("lab_PrnName.Size")));
            this.lab_PrnName.TabIndex = ((int)(resources.GetObject("lab_PrnName.TabIndex")));
            this.lab_PrnName.Text = resources.GetString("lab_PrnName.Text");
            this.lab_PrnName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_PrnName.TextAlign")));
            this.lab_PrnName.Visible = ((bool)(resources.GetObject("lab_PrnName.Visible")));
            // 
            // lab_Example
            // 
            this.lab_Example.AccessibleDescription = resources.GetString("lab_Example.AccessibleDescription");
            this.lab_Example.AccessibleName = resources.GetString("lab_Example.AccessibleName");
            this.lab_Example.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lab_Example.Anchor")));
            this.lab_Example.AutoSize = ((bool)(resources.GetObject("lab_Example.AutoSize")));
            this.lab_Example.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lab_Example.Dock")));
            this.lab_Example.Enabled = ((bool)(resources.GetObject("lab_Example.Enabled")));
            this.lab_Example.Font = ((System.Drawing.Font)(resources.GetObject("lab_Example.Font")));
            this.lab_Example.Image = ((System.Drawing.Image)(resources.GetObject("lab_Example.Image")));
            this.lab_Example.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Example.ImageAlign")));
            this.lab_Example.ImageIndex = ((int)(resources.GetObject("lab_Example.ImageIndex")));
            this.lab_Example.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lab_Example.ImeMode")));
            this.lab_Example.Location = ((System.Drawing.Point)(resources.GetObject("lab_Example.Location")));
            this.lab_Example.Name = "lab_Example";
            this.lab_Example.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lab_Example.RightToLeft")));
            this.lab_Example.Size = ((System.Drawing.Size)(resources.GetObject("lab_Example.Size")));
            this.lab_Example.TabIndex = ((int)(resources.GetObject("lab_Example.TabIndex")));
            this.lab_Example.Text = resources.GetString("lab_Example.Text");
            this.lab_Example.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Example.TextAlign")));
            this.lab_Example.Visible = ((bool)(resources.GetObject("lab_Example.Visible")));
            // 
            // tb_Address
            // 
            this.tb_Address.AccessibleDescription = resources.GetString("tb_Address.AccessibleDescription");
            this.tb_Address.AccessibleName = resources.GetString("tb_Address.AccessibleName");
            this.tb_Address.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tb_Address.Anchor")));
            this.tb_Address.AutoSize = ((bool)(resources.GetObject("tb_Address.AutoSize")));
            this.tb_Address.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tb_Address.BackgroundImage")));
            this.tb_Address.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tb_Address.Dock")));
            this.tb_Address.Enabled = ((bool)(resources.GetObject("tb_Address.Enabled")));
            this.tb_Address.Font = ((System.Drawing.Font)(resources.GetObject("tb_Address.Font")));
            this.tb_Address.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tb_Address.ImeMode")));
            this.tb_Address.Location = ((System.Drawing.Point)(resources.GetObject("tb_Address.Location")));
            this.tb_Address.MaxLength = ((int)(resources.GetObject("tb_Address.MaxLength")));
            this.tb_Address.Multiline = ((bool)(resources.GetObject("tb_Address.Multiline")));
            this.tb_Address.Name = "tb_Address";
            this.tb_Address.PasswordChar = ((char)(resources.GetObject("tb_Address.PasswordChar")));
            this.tb_Address.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tb_Address.RightToLeft")));
            this.tb_Address.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tb_Address.ScrollBars")));
            this.tb_Address.Size = ((System.Drawing.Size)(resources.GetObject("tb_Address.Size")));
            this.tb_Address.TabIndex = ((int)(resources.GetObject("tb_Address.TabIndex")));
            this.tb_Address.Text = resources.GetString("tb_Address.Text");
            this.tb_Address.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tb_Address.TextAlign")));
            this.tb_Address.Visible = ((bool)(resources.GetObject("tb_Address.Visible")));
            this.tb_Address.WordWrap = ((bool)(resources.GetObject("tb_Address.WordWrap")));
            this.tb_Address.TextChanged += new System.EventHandler(this.tb_Address_TextChanged);
            // 
            // lab_Address
            // 
            this.lab_Address.AccessibleDescription = resources.GetString("lab_Address.AccessibleDescription");
            this.lab_Address.AccessibleName = resources.GetString("lab_Address.AccessibleName");
            this.lab_Address.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lab_Address.Anchor")));
            this.lab_Address.AutoSize = ((bool)(resources.GetObject("lab_Address.AutoSize")));
            this.lab_Address.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lab_Address.Dock")));
            this.lab_Address.Enabled = ((bool)(resources.GetObject("lab_Address.Enabled")));
            this.lab_Address.Font = ((System.Drawing.Font)(resources.GetObject("lab_Address.Font")));
            this.lab_Address.Image = ((System.Drawing.Image)(resources.GetObject("lab_Address.Image")));
            this.lab_Address.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Address.ImageAlign")));
            this.lab_Address.ImageIndex = ((int)(resources.GetObject("lab_Address.ImageIndex")));
            this.lab_Address.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lab_Address.ImeMode")));
            this.lab_Address.Location = ((System.Drawing.Point)(resources.GetObject("lab_Address.Location")));
            this.lab_Address.Name = "lab_Address";
            this.lab_Address.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lab_Address.RightToLeft")));
            this.lab_Address.Size = ((System.Drawing.Size)(resources.GetObject("lab_Address.Size")));
            this.lab_Address.TabIndex = ((int)(resources.GetObject("lab_Address.TabIndex")));
            this.lab_Address.Text = resources.GetString("lab_Address.Text");
            this.lab_Address.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Address.TextAlign")));
            this.lab_Address.Visible = ((bool)(resources.GetObject("lab_Address.Visible")));
            // 
            // tb_PrnName
            // 
            this.tb_PrnName.AccessibleDescription = resources.GetString("tb_PrnName.AccessibleDescription");
            this.tb_PrnName.AccessibleName = resources.GetString("tb_PrnName.AccessibleName");
            this.tb_PrnName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tb_PrnName.Anchor")));
            this.tb_PrnName.AutoSize = ((bool)(resources.GetObject("tb_PrnName.AutoSize")));
            this.tb_PrnName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tb_PrnName.BackgroundImage")));
            this.tb_PrnName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tb_PrnName.Dock")));
            this.tb_PrnName.Enabled = ((bool)(resources.GetObject("tb_PrnName.Enabled")));
            this.tb_PrnName.Font = ((System.Drawing.Font)(resources.GetObject("tb_PrnName.Font")));
            this.tb_PrnName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tb_PrnName.ImeMode")));
            this.tb_PrnName.Location = ((System.Drawing.Point)(resources.GetObject("tb_PrnName.Location")));
            this.tb_PrnName.MaxLength = ((int)(resources.GetObject("tb_PrnName.MaxLength")));
            this.tb_PrnName.Multiline = ((bool)(resources.GetObject("tb_PrnName.Multiline")));
            this.tb_PrnName.Name = "tb_PrnName";
            this.tb_PrnName.PasswordChar = ((char)(resources.GetObject("tb_PrnName.PasswordChar")));
            this.tb_PrnName.ReadOnly = true;
            this.tb_PrnName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tb_PrnName.RightToLeft")));
            this.tb_PrnName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tb_PrnName.ScrollBars")));
            this.tb_PrnName.Size = ((System.Drawing.Size)(resources.GetObject("tb_PrnName.Size")));
            this.tb_PrnName.TabIndex = ((int)(resources.GetObject("tb_PrnName.TabIndex")));
            this.tb_PrnName.Text = resources.GetString("tb_PrnName.Text");
            this.tb_PrnName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tb_PrnName.TextAlign")));
            this.tb_PrnName.Visible = ((bool)(resources.GetObject("tb_PrnName.Visible")));
            this.tb_PrnName.WordWrap = ((bool)(resources.GetObject("tb_PrnName.WordWrap")));
            // 
            // lab_Explain
            // 
            this.lab_Explain.AccessibleDescription = resources.GetString("lab_Explain.AccessibleDescription");
            this.lab_Explain.AccessibleName = resources.GetString("lab_Explain.AccessibleName");
            this.lab_Explain.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lab_Explain.Anchor")));
            this.lab_Explain.AutoSize = ((bool)(resources.GetObject("lab_Explain.AutoSize")));
            this.lab_Explain.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lab_Explain.Dock")));
            this.lab_Explain.Enabled = ((bool)(resources.GetObject("lab_Explain.Enabled")));
            this.lab_Explain.Font = ((System.Drawing.Font)(resources.GetObject("lab_Explain.Font")));
            this.lab_Explain.Image = ((System.Drawing.Image)(resources.GetObject("lab_Explain.Image")));
            this.lab_Explain.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Explain.ImageAlign")));
            this.lab_Explain.ImageIndex = ((int)(resources.GetObject("lab_Explain.ImageIndex")));
            this.lab_Explain.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lab_Explain.ImeMode")));
            this.lab_Explain.Location = ((System.Drawing.Point)(resources.GetObject("lab_Explain.Location")));
            this.lab_Explain.Name = "lab_Explain";
            this.lab_Explain.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lab_Explain.RightToLeft")));
            this.lab_Explain.Size = ((System.Drawing.Size)(resources.GetObject("lab_Explain.Size")));
            this.lab_Explain.TabIndex = ((int)(resources.GetObject("lab_Explain.TabIndex")));
            this.lab_Explain.Text = resources.GetString("lab_Explain.Text");
            this.lab_Explain.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lab_Explain.TextAlign")));
            this.lab_Explain.Visible = ((bool)(resources.GetObject("lab_Explain.Visible")));
            // 
            // SpecifyAddressPane
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.tb_Address);
            this.Controls.Add(this.tb_PrnName);
            this.Controls.Add(this.lab_PrnName);
            this.Controls.Add(this.lab_Example);
            this.Controls.Add(this.lab_Address);
            this.Controls.Add(this.lab_Explain);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SpecifyAddressPane";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.SpecifyAddressPane_Load);
            this.Controls.SetChildIndex(this.lab_Explain, 0);
            this.Controls.SetChildIndex(this.lab_Address, 0);
            this.Controls.SetChildIndex(this.lab_Example, 0);
            this.Controls.SetChildIndex(this.lab_PrnName, 0);
            this.Controls.SetChildIndex(this.tb_PrnName, 0);
            this.Controls.SetChildIndex(this.tb_Address, 0);
            this.Controls.SetChildIndex(this.btn_Next, 0);
            this.Controls.SetChildIndex(this.btn_Back, 0);
            this.Controls.SetChildIndex(this.btn_Cancel, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// Explanation text chosen by SetString and shown in lab_Explain on load.
		/// </summary>
		private	string	explain;

		/// <summary>
		/// MainTitleとSubTitleをセットします。
		/// </summary>
		private void SetString()
		{
			// An empty address picks the "2" strings for entering a new address; any other value,
			// even whitespace, picks the "1" strings for confirming an existing one.
			if(devInfo.devAddress == "")
			{
				mainTitle = Form1.rs.GetString("ID_Wizard_PSP_Title2");
				subTitle = Form1.rs.GetString("ID_Wizard_PSP_SubTitle2");
				explain = Form1.rs.GetString("ID_Wizard_PSP_Explain2");
			}
			else
			{
				mainTitle = Form1.rs.GetString("ID_Wizard_PSP_Title1");
				subTitle = Form1.rs.GetString("ID_Wizard_PSP_SubTitle1");
				explain = Form1.rs.GetString("ID_Wizard_PSP_Explain1");
			}
		}

		/// <summary>
		/// devInfoの値をコントロールにセットします。
		/// </summary>
		private void SetValueToControl()
		{
			// Runs before SetString, but SetString reads devInfo directly, so swapping the two
			// calls would not change which titles are chosen.
			tb_Address.Text = devInfo.devAddress;
			tb_PrnName.Text = devInfo.prnName;
		}

		/// <summary>
		/// フォームのロード時の処理を行います。
		/// </summary>
		private void SpecifyAddressPane_Load(object sender, System.EventArgs e)
		{
			SetValueToControl();
			SetString();
			// Cancel is the pane's outcome until Next or Back sets another button type.
			controller.bType = eButtunType.Cancel;
			MainTitleText = mainTitle;
			SubTitleText = subTitle;
			lab_Explain.Text = explain;
			
			// Set from the text loaded into tb_Address, because setting Text at load may happen
			// before TextChanged is wired to matter.
			btn_Next.Enabled = CheckNextButtunEnable();
		}

		/// <summary>
		/// 次へボタンのEnable/Disableを決定します。
		/// </summary>
		/// <returns>
		/// 使用可=true 使用不可=false
		/// </returns>
		private bool CheckNextButtunEnable()
		{
			// Gives true for any non-empty text: " " gives true and "" gives false. This matches
			// the rule in tb_Address_TextChanged, so load and typing agree.
			bool	rtn = false;
			
			if(tb_Address.Text == "")
			{
				rtn = false;
			}
			else
			{
				rtn = true;
			}

			return rtn;
		}

		/// <summary>
		/// テキストボックスの値を検証をします。
		/// </summary>
		private bool CheckValue()
		{
			// Uses the same emptiness test as CheckNextButtunEnable. Whitespace-only text passes.
			bool	rtn = true;

			if(tb_Address.Text == "")
			{
				return false;
			}

			return rtn;
		}

		/// <summary>
		/// コントロールに入力された値をdevInfoにセットします。
		/// </summary>
		private void SetValueInDevInfo()
		{
			// Only the address is copied back. prnName in devInfo keeps its loaded value.
			devInfo.devAddress = tb_Address.Text;
		}

		/// <summary>
		/// 次のボタンを押したときの処理を行います。
		/// </summary>
		protected override	void btn_Next_Click(object sender, System.EventArgs e)
		{
			if( CheckValue() == false )
			{
				MessageBox.Show(Form1.rs.GetString("ID_M_EnterAddress"), Form1.rs.GetString("ID_MessageTitle"));
			}

			SetValueInDevInfo();

			// The pane position is passed to the controller before closing.
			base.controller.SetLocation(this.Location.X, this.Location.Y);

			// The complete flag decides whether leaving through Next ends the wizard or moves to
			// the following pane.
			if( complete == true )
			{
				controller.bType = eButtunType.Complete;
			}
			else
			{
				controller.bType = eButtunType.Next;
			}

			// bType is set just above, so it already holds its final value when the pane closes.
			this.Close();
		}


		//テキストボックスの値が変わったときの処理を行います。
		private void tb_Address_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps Next in step with typing; only an exactly empty string disables it, so spaces
			// count as an address.
			if(tb_Address.Text == "")
			{
				NextButtunEnable = false;
			}
			else
			{
				NextButtunEnable = true;
			}
		}

		//戻るボタンのイベントハンドラ
		protected override	void btn_Back_Click(object sender, System.EventArgs e)
		{
            // The reset runs before the base handler so devInfo is already cleared when the base
            // class acts on Back.
            ResetValueInDevInfo();
            base.btn_Back_Click(sender, e);
		}

		private void	ResetValueInDevInfo()
		{
			// Clearing to an empty string, not null, makes SetString show the new-address titles
			// next time this pane loads.
			this.devInfo.devAddress = "";
			// The printer name is cleared too, so SetValueToControl fills tb_PrnName with an empty
			// string the next time this pane loads.
			this.devInfo.prnName = "";
		}
	}
}
