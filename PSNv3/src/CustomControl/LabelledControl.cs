using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// ラベルと入力部品を並べ、値を一つ持つコントロールの共通部分
    /// (ラベル、保存値の復元、編集タイプ、値の取得と設定、必須入力と文字数のチェック)
    /// </summary>
    public abstract class LabelledControl : ControlBase
    {
        protected cMiddleServerControl controlValue;
        protected System.Windows.Forms.Label label1;

        /// <summary>
        /// 値を持つ入力部品(サブクラスが設定する。既定の値の取得と設定、フォーカスに使う)
        /// </summary>
        protected Control input;

        protected CreateControl ccontrol;

        protected LabelledControl(cMiddleServerControl controlValue, CreateControl cont)
        {
            InitializeComponent();

            this.controlValue = controlValue;
            ccontrol = cont;
        }

        #region コンポーネント デザイナで生成されたコード 
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 0;
            // 
            // LabelledControl
            // 
            this.Controls.Add(this.label1);
            this.Name = "LabelledControl";
            this.Size = new System.Drawing.Size(500, 40);
            this.Load += new System.EventHandler(this.LabelledControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void LabelledControl_Load(object sender, System.EventArgs e)
        {
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            ShowDeviceValue();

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
        /// 装置の値を表示する(表示タイプ、最大文字数もここで設定する)
        /// </summary>
        protected abstract void ShowDeviceValue();

        /// <summary>
        /// 編集タイプの設定(ラベルと入力部品、つまり子コントロールすべてが対象)
        /// </summary>
        private void SetEditType()
        {
            switch (controlValue.EditType)
            {
                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeNONE:
                    foreach (Control c in this.Controls)
                    {
                        c.Visible = false;
                    }
                    TabStop = false;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust:
                    label1.Text = "* " + controlValue.CustomName + ":";
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO:
                    SetPartsEnabled(false);
                    break;
            }
        }

        private void SetPartsEnabled(bool enable)
        {
            foreach (Control c in this.Controls)
            {
                c.Enabled = enable;
            }
        }

        /// <summary>
        /// 値(入力部品の文字列)
        /// </summary>
        protected virtual string InputValue
        {
            get { return input.Text; }
            set { input.Text = value; }
        }

        /// <summary>
        /// 文字数の下限と上限(0なら見ない)
        /// </summary>
        protected virtual int MinLength
        {
            get { return 0; }
        }

        protected virtual int MaxLength
        {
            get { return 0; }
        }

        public override cControlValueList GetControlValueList()
        {
            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;
            valList.Value = new string[] { InputValue };

            return valList;
        }

        public override void SetControlEnable(bool enable)
        {
            if (this.controlValue.EditType != (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO)
            {
                SetPartsEnabled(enable);
            }
        }

        /// <summary>
        /// 必須入力と文字数(Min～Max)のチェック
        /// </summary>
        public override bool CheckValue()
        {
            int length = InputValue.Length;
            if (this.controlValue.EditType == (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust && length == 0)
            {
                MessageBox.Show(Form1.rs.GetString("ID_M_MustEnter"));
                return false;
            }
            // 入力がある場合のみ文字数を見る
            if (length > 0 && (length < MinLength || (MaxLength > 0 && length > MaxLength)))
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
                InputValue = valList.Value[0];
            }
        }

        public override void SetFocusControl()
        {
            this.input.Focus();
        }
    }
}
