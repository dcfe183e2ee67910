using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// 選択リストコントロール(名前を表示し、選ばれた項目のIdを値とする)
    /// </summary>
    public class StaticSelectionControl : ControlBase
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private cMiddleServerControl controlValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;

        private CreateControl ccontrol;

        public StaticSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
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
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 0;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(185, 9);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(220, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // StaticSelectionControl
            // 
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Name = "StaticSelectionControl";
            this.Size = new System.Drawing.Size(500, 40);
            this.Load += new System.EventHandler(this.StaticSelectionControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void StaticSelectionControl_Load(object sender, System.EventArgs e)
        {
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            // 選択肢は一覧の順に並べ、装置の値を選択
            for (int i = 0; i < controlValue.StaticSelectionControl.SelectionList.ArraySize; i++)
            {
                comboBox1.Items.Add(controlValue.StaticSelectionControl.SelectionList.Selection[i].Name);
            }
            SelectId(controlValue.StaticSelectionControl.Value);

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
        /// Idの一致する項目を選択する(一致しなければ選択なし)
        /// </summary>
        private void SelectId(string id)
        {
            comboBox1.SelectedIndex = -1;
            for (int i = 0; i < controlValue.StaticSelectionControl.SelectionList.ArraySize; i++)
            {
                if (controlValue.StaticSelectionControl.SelectionList.Selection[i].Id == id)
                {
                    comboBox1.SelectedIndex = i;
                }
            }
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
                    comboBox1.Visible = false;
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

        /// <summary>
        /// 選ばれた項目のId(選択なしなら空文字)
        /// </summary>
        public override cControlValueList GetControlValueList()
        {
            string id = "";
            if (comboBox1.SelectedIndex >= 0)
            {
                id = controlValue.StaticSelectionControl.SelectionList.Selection[comboBox1.SelectedIndex].Id;
            }

            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;
            valList.Value = new string[] { id };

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

        public override bool CheckValue()
        {
            if (this.controlValue.EditType == (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust && comboBox1.SelectedIndex < 0)
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_MustEnter"));
                return false;
            }
            return true;
        }

        public override void SetValue(cControlValueList valList)
        {
            if (valList.ArraySize > 0)
            {
                SelectId(valList.Value[0]);
            }
        }

        public override void SetFocusControl()
        {
            this.comboBox1.Focus();
        }
    }
}
