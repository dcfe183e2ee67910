/*
 * Shows a two-choice device setting as a pair of radio buttons labelled with the setting's true
 * and false names. ShowDeviceValue and the InputValue setter each leave exactly one button
 * checked. The state is read and written through InputValue as the lowercase strings "true" and
 * "false", and focus goes to whichever button is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// トグルコントロール(TrueButtonName/FalseButtonNameの二択)
    /// どちらかが必ず選択されているので、チェックでエラーになることはない
    /// </summary>
    public class ToggleControl : LabelledControl
    {
        private System.Windows.Forms.RadioButton rb_True;
        private System.Windows.Forms.RadioButton rb_False;

        public ToggleControl(cMiddleServerControl controlValue, CreateControl cont)
            : base(controlValue, cont)
        {
            InitializeComponent();
        }

        #region コンポーネント デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.rb_True = new System.Windows.Forms.RadioButton();
            this.rb_False = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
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
            this.Name = "ToggleControl";
            this.ResumeLayout(false);

        }
        #endregion

        protected override void ShowDeviceValue()
        {
            rb_True.Text = controlValue.ToggleControl.TrueButtonName;
            rb_False.Text = controlValue.ToggleControl.FalseButtonName;
            // 装置の値を選択
            rb_True.Checked = controlValue.ToggleControl.Value;
            rb_False.Checked = !controlValue.ToggleControl.Value;
        }

        /// <summary>
        /// 値は小文字の"true"/"false"
        /// </summary>
        protected override string InputValue
        {
            get { return rb_True.Checked ? "true" : "false"; }
            set
            {
                // The match is exact, so "True", "TRUE" or any other text checks the false button.
                // rb_False is then set explicitly from rb_True, so the pair never ends up both
                // checked or both unchecked.
                rb_True.Checked = (value == "true");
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
