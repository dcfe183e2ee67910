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
    public class StaticSelectionControl : LabelledControl
    {
        private System.Windows.Forms.ComboBox comboBox1;

        public StaticSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
            : base(controlValue, cont)
        {
            InitializeComponent();

            input = comboBox1;
        }

        #region コンポーネント デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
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
            this.Name = "StaticSelectionControl";
            this.ResumeLayout(false);

        }
        #endregion

        protected override void ShowDeviceValue()
        {
            // 選択肢は一覧の順に並べ、装置の値を選択
            for (int i = 0; i < controlValue.StaticSelectionControl.SelectionList.ArraySize; i++)
            {
                comboBox1.Items.Add(controlValue.StaticSelectionControl.SelectionList.Selection[i].Name);
            }
            InputValue = controlValue.StaticSelectionControl.Value;
        }

        /// <summary>
        /// 選ばれた項目のId(選択なしなら空文字)
        /// 設定ではIdの一致する項目を選択する(一致しなければ選択なし)
        /// </summary>
        protected override string InputValue
        {
            get
            {
                string id = "";
                if (comboBox1.SelectedIndex >= 0)
                {
                    id = controlValue.StaticSelectionControl.SelectionList.Selection[comboBox1.SelectedIndex].Id;
                }
                return id;
            }
            set
            {
                comboBox1.SelectedIndex = -1;
                for (int i = 0; i < controlValue.StaticSelectionControl.SelectionList.ArraySize; i++)
                {
                    if (controlValue.StaticSelectionControl.SelectionList.Selection[i].Id == value)
                    {
                        comboBox1.SelectedIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// 必須入力のチェック(選択があるか)
        /// </summary>
        public override bool CheckValue()
        {
            if (this.controlValue.EditType == (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust && comboBox1.SelectedIndex < 0)
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_MustEnter"));
                return false;
            }
            return true;
        }
    }
}
