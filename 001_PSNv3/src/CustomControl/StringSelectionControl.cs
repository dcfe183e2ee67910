using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// 文字列選択コントロール(一覧にない文字列も入力可)
    /// </summary>
    public class StringSelectionControl : ControlBase
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private cMiddleServerControl controlValue;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;

        private CreateControl ccontrol;

        public StringSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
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
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(185, 9);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(220, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 0;
            // 
            // StringSelectionControl
            // 
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Name = "StringSelectionControl";
            this.Size = new System.Drawing.Size(500, 40);
            this.Load += new System.EventHandler(this.StringSelectionControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void StringSelectionControl_Load(object sender, System.EventArgs e)
        {
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            // 装置の値を表示し、最大文字数を設定
            comboBox1.Items.Add(controlValue.StringSelectionControl.Value);
            comboBox1.Text = controlValue.StringSelectionControl.Value;
            if (controlValue.StringSelectionControl.Max > 0)
            {
                comboBox1.MaxLength = controlValue.StringSelectionControl.Max;
            }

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
                    comboBox1.Visible = false;
                    label1.Visible = false;
                    TabStop = false;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust:
                    label1.Text = "* " + controlValue.CustomName + ":";
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO:
                    label1.Enabled = false;
                    comboBox1.Enabled = false;
                    break;
            }
        }

        public override cControlValueList GetControlValueList()
        {
            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;
            valList.Value = new string[] { comboBox1.Text };

            return valList;
        }

        public override void SetControlEnable(bool enable)
        {
            if (this.controlValue.EditType != (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO)
            {
                this.label1.Enabled = enable;
                this.comboBox1.Enabled = enable;
            }
        }

        /// <summary>
        /// 必須入力と文字数(Min～Max)のチェック
        /// </summary>
        public override bool CheckValue()
        {
            int length = this.comboBox1.Text.Length;
            if (this.controlValue.EditType == (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust && length == 0)
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_MustEnter"));
                return false;
            }
            // 入力がある場合のみ文字数を見る
            if (length > 0 && (length < controlValue.StringSelectionControl.Min ||
                (controlValue.StringSelectionControl.Max > 0 && length > controlValue.StringSelectionControl.Max)))
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_OutOfRange"));
                return false;
            }
            return true;
        }

        public override void SetValue(cControlValueList valList)
        {
            if (valList.ArraySize > 0)
            {
                comboBox1.Text = valList.Value[0];
            }
        }

        public override void SetFocusControl()
        {
            this.comboBox1.Focus();
        }
    }
}
