using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// トグルコントロール(TrueButtonName/FalseButtonNameの二択)
    /// </summary>
    public class ToggleControl : ControlBase
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private cMiddleServerControl controlValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rb_True;
        private System.Windows.Forms.RadioButton rb_False;

        private CreateControl ccontrol;

        public ToggleControl(cMiddleServerControl controlValue, CreateControl cont)
        {
            InitializeComponent();

            this.controlValue = controlValue;
            ccontrol = cont;
        }

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.rb_True = new System.Windows.Forms.RadioButton();
            this.rb_False = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 0;
            // 
            // rb_True
            // 
            this.rb_True.Location = new System.Drawing.Point(185, 9);
            this.rb_True.Name = "rb_True";
            this.rb_True.Size = new System.Drawing.Size(105, 20);
            this.rb_True.TabIndex = 1;
            // 
            // rb_False
            // 
            this.rb_False.Location = new System.Drawing.Point(300, 9);
            this.rb_False.Name = "rb_False";
            this.rb_False.Size = new System.Drawing.Size(105, 20);
            this.rb_False.TabIndex = 2;
            // 
            // ToggleControl
            // 
            this.Controls.Add(this.rb_False);
            this.Controls.Add(this.rb_True);
            this.Controls.Add(this.label1);
            this.Name = "ToggleControl";
            this.Size = new System.Drawing.Size(500, 40);
            this.Load += new System.EventHandler(this.ToggleControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void ToggleControl_Load(object sender, System.EventArgs e)
        {
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            rb_True.Text = controlValue.ToggleControl.TrueButtonName;
            rb_False.Text = controlValue.ToggleControl.FalseButtonName;
            // 装置の値を選択
            rb_True.Checked = controlValue.ToggleControl.Value;
            rb_False.Checked = !controlValue.ToggleControl.Value;

            if (ccontrol.viewCustamValue == true)
            {
                foreach (cControlValueList valueList in ccontrol.devinfo.customSetting.ValueListList.ValueList)
                {
                    if (valueList.Id == this.controlId)
                    {
                        this.SetValue(valueList);
                    }
                }
            }

            #region 編集タイプの設定
            SetEditType();
            #endregion
        }

        /// <summary>
        /// 編集タイプの設定
        /// </summary>
        private void SetEditType()
        {
            switch (controlValue.EditType)
            {
                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeNONE:
                    label1.Visible = false;
                    rb_True.Visible = false;
                    rb_False.Visible = false;
                    TabStop = false;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust:
                    label1.Text = "* " + controlValue.CustomName + ":";
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO:
                    label1.Enabled = false;
                    rb_True.Enabled = false;
                    rb_False.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// 値は小文字の"true"/"false"
        /// </summary>
        public override cControlValueList GetControlValueList()
        {
            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;
            valList.Value = new string[] { rb_True.Checked ? "true" : "false" };

            return valList;
        }

        public override void SetControlEnable(bool enable)
        {
            if (this.controlValue.EditType != (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO)
            {
                this.label1.Enabled = enable;
                this.rb_True.Enabled = enable;
                this.rb_False.Enabled = enable;
            }
        }

        /// <summary>
        /// どちらかが必ず選択されているので、エラーはない
        /// </summary>
        public override bool CheckValue()
        {
            return true;
        }

        public override void SetValue(cControlValueList valList)
        {
            if (valList.ArraySize > 0)
            {
                rb_True.Checked = (valList.Value[0] == "true");
                rb_False.Checked = !rb_True.Checked;
            }
        }

        public override void SetFocusControl()
        {
            if (rb_True.Checked)
                this.rb_True.Focus();
            else
                this.rb_False.Focus();
        }
    }
}
