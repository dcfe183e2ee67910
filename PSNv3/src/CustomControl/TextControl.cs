/*
 * Shows a device setting as read-only text in a label; the control is skipped by Tab, always
 * passes the check and never takes focus, since there is nothing to enter.
 */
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
    public class TextControl : LabelledControl
    {
        private System.Windows.Forms.Label lab_Text;

        public TextControl(cMiddleServerControl controlValue, CreateControl cont)
            : base(controlValue, cont)
        {
            InitializeComponent();

            // Hands the label to the base class as its input control, as the other setting
            // controls do with their editors.
            input = lab_Text;
        }

        #region コンポーネント デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lab_Text = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            this.Name = "TextControl";
            this.TabStop = false;
            this.ResumeLayout(false);

        }
        #endregion

        protected override void ShowDeviceValue()
        {
            lab_Text.Text = controlValue.TextControl.Value;
        }

        /// <summary>
        /// 入力がないので、エラーはない
        /// </summary>
        public override bool CheckValue()
        {
            return true;
        }

        /// <summary>
        /// 入力がないので、フォーカスは置かない
        /// </summary>
        public override void SetFocusControl()
        {
        }
    }
}
