/*
 * Shows a device setting as an editable drop-down, so the user may type a string that is not in
 * the list. The device's current value is the only list entry and also the starting text. The
 * combo box is handed to the base class as its input control, and the length limits come from the
 * setting's Min and Max.
 */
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
    public class StringSelectionControl : LabelledControl
    {
        private System.Windows.Forms.ComboBox comboBox1;

        public StringSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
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
            this.comboBox1.Location = new System.Drawing.Point(185, 9);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(220, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // StringSelectionControl
            // 
            this.Controls.Add(this.comboBox1);
            this.Name = "StringSelectionControl";
            this.ResumeLayout(false);

        }
        #endregion

        protected override void ShowDeviceValue()
        {
            // 装置の値を表示し、最大文字数を設定
            comboBox1.Items.Add(controlValue.StringSelectionControl.Value);
            comboBox1.Text = controlValue.StringSelectionControl.Value;
            // A Max of zero or less leaves the box's MaxLength at its default of 0, which WinForms
            // treats as no limit.
            if (MaxLength > 0)
            {
                comboBox1.MaxLength = MaxLength;
            }
        }

        protected override int MinLength
        {
            get { return controlValue.StringSelectionControl.Min; }
        }

        protected override int MaxLength
        {
            get { return controlValue.StringSelectionControl.Max; }
        }
    }
}
