using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// テキスト表示コントロール(入力不可)
    /// </summary>
    public class TextControl : ControlBase
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private cMiddleServerControl controlValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lab_Text;

        private CreateControl ccontrol;

        public TextControl(cMiddleServerControl controlValue, CreateControl cont)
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
            this.lab_Text = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 0;
            // 
            // lab_Text
            // 
            this.lab_Text.Location = new System.Drawing.Point(185, 12);
            this.lab_Text.Name = "lab_Text";
            this.lab_Text.Size = new System.Drawing.Size(300, 16);
            this.lab_Text.TabIndex = 1;
            // 
            // TextControl
            // 
            this.Controls.Add(this.lab_Text);
            this.Controls.Add(this.label1);
            this.Name = "TextControl";
            this.Size = new System.Drawing.Size(500, 40);
            this.TabStop = false;
            this.Load += new System.EventHandler(this.TextControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void TextControl_Load(object sender, System.EventArgs e)
        {
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            lab_Text.Text = controlValue.TextControl.Value;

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
        /// 編集タイプの設定(入力はないので、表示と必須の印だけ)
        /// </summary>
        private void SetEditType()
        {
            switch (controlValue.EditType)
            {
                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeNONE:
                    label1.Visible = false;
                    lab_Text.Visible = false;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust:
                    label1.Text = "* " + controlValue.CustomName + ":";
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO:
                    label1.Enabled = false;
                    lab_Text.Enabled = false;
                    break;
            }
        }

        public override cControlValueList GetControlValueList()
        {
            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;
            valList.Value = new string[] { lab_Text.Text };

            return valList;
        }

        public override void SetControlEnable(bool enable)
        {
            if (this.controlValue.EditType != (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO)
            {
                this.label1.Enabled = enable;
                this.lab_Text.Enabled = enable;
            }
        }

        /// <summary>
        /// 入力がないので、エラーはない
        /// </summary>
        public override bool CheckValue()
        {
            return true;
        }

        public override void SetValue(cControlValueList valList)
        {
            if (valList.ArraySize > 0)
            {
                lab_Text.Text = valList.Value[0];
            }
        }

        public override void SetFocusControl()
        {
        }
    }
}
