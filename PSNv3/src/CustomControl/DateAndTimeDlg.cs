using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// 日付・時刻・タイムゾーンの入力ダイアログ。表示タイプが求める部分だけを表示し、
    /// OKでDateAndTimeControlに書き戻す。
    /// </summary>
    public class DateAndTimeDlg : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label lab_Date;
        private System.Windows.Forms.DateTimePicker dtp_Date;
        private System.Windows.Forms.Label lab_Time;
        private System.Windows.Forms.DateTimePicker dtp_Time;
        private System.Windows.Forms.Label lab_TimeZone;
        private System.Windows.Forms.ComboBox combo_TzHour;
        private System.Windows.Forms.ComboBox combo_TzMinute;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;

        private cDateAndTimeControl control;
        private DateAndTimeControl owner;

        public DateAndTimeDlg(cDateAndTimeControl control, DateAndTimeControl owner)
        {
            InitializeComponent();

            this.control = control;
            this.owner = owner;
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

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lab_Date = new System.Windows.Forms.Label();
            this.dtp_Date = new System.Windows.Forms.DateTimePicker();
            this.lab_Time = new System.Windows.Forms.Label();
            this.dtp_Time = new System.Windows.Forms.DateTimePicker();
            this.lab_TimeZone = new System.Windows.Forms.Label();
            this.combo_TzHour = new System.Windows.Forms.ComboBox();
            this.combo_TzMinute = new System.Windows.Forms.ComboBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lab_Date
            // 
            this.lab_Date.Location = new System.Drawing.Point(12, 18);
            this.lab_Date.Name = "lab_Date";
            this.lab_Date.Size = new System.Drawing.Size(90, 16);
            this.lab_Date.Text = Form1.rs.GetString("ID_MS_Date");
            // 
            // dtp_Date
            // 
            this.dtp_Date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_Date.Location = new System.Drawing.Point(105, 15);
            this.dtp_Date.Name = "dtp_Date";
            this.dtp_Date.Size = new System.Drawing.Size(150, 20);
            this.dtp_Date.TabIndex = 0;
            // 
            // lab_Time
            // 
            this.lab_Time.Location = new System.Drawing.Point(12, 50);
            this.lab_Time.Name = "lab_Time";
            this.lab_Time.Size = new System.Drawing.Size(90, 16);
            this.lab_Time.Text = Form1.rs.GetString("ID_MS_Time");
            // 
            // dtp_Time
            // 
            this.dtp_Time.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_Time.ShowUpDown = true;
            this.dtp_Time.Location = new System.Drawing.Point(105, 47);
            this.dtp_Time.Name = "dtp_Time";
            this.dtp_Time.Size = new System.Drawing.Size(150, 20);
            this.dtp_Time.TabIndex = 1;
            // 
            // lab_TimeZone
            // 
            this.lab_TimeZone.Location = new System.Drawing.Point(12, 82);
            this.lab_TimeZone.Name = "lab_TimeZone";
            this.lab_TimeZone.Size = new System.Drawing.Size(90, 16);
            this.lab_TimeZone.Text = Form1.rs.GetString("ID_MS_TimeZone");
            // 
            // combo_TzHour
            // 
            this.combo_TzHour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_TzHour.Location = new System.Drawing.Point(105, 79);
            this.combo_TzHour.Name = "combo_TzHour";
            this.combo_TzHour.Size = new System.Drawing.Size(70, 21);
            this.combo_TzHour.TabIndex = 2;
            // 
            // combo_TzMinute
            // 
            this.combo_TzMinute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_TzMinute.Items.AddRange(new object[] { "00", "15", "30", "45" });
            this.combo_TzMinute.Location = new System.Drawing.Point(185, 79);
            this.combo_TzMinute.Name = "combo_TzMinute";
            this.combo_TzMinute.Size = new System.Drawing.Size(70, 21);
            this.combo_TzMinute.TabIndex = 3;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(95, 118);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(80, 24);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = Form1.rs.GetString("ID_OK");
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(180, 118);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(80, 24);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.Text = Form1.rs.GetString("ID_Cancel");
            // 
            // DateAndTimeDlg
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(272, 154);
            this.Controls.Add(this.lab_Date);
            this.Controls.Add(this.dtp_Date);
            this.Controls.Add(this.lab_Time);
            this.Controls.Add(this.dtp_Time);
            this.Controls.Add(this.lab_TimeZone);
            this.Controls.Add(this.combo_TzHour);
            this.Controls.Add(this.combo_TzMinute);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateAndTimeDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Form1._PRODUCTNAME;
            this.Load += new System.EventHandler(this.DateAndTimeDlg_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void DateAndTimeDlg_Load(object sender, System.EventArgs e)
        {
            // タイムゾーン時間は、"-12"～"-1"、"+00"、"+1"～"+12"
            for (int h = -12; h <= 12; h++)
            {
                if (h < 0)
                    combo_TzHour.Items.Add(h.ToString());
                else if (h == 0)
                    combo_TzHour.Items.Add("+00");
                else
                    combo_TzHour.Items.Add("+" + h.ToString());
            }

            // コントロールに値があればそれを、なければ現在時刻を初期値にする
            DateTime dateTime = DateTime.Now;
            int tzHour = 0;
            if (owner.Year != "")
            {
                try
                {
                    DateTime value = new DateTime(int.Parse(owner.Year), int.Parse(owner.Month), int.Parse(owner.Day),
                        int.Parse(owner.Hour), int.Parse(owner.Minute), 0);
                    if (value >= DateTimePicker.MinimumDateTime)
                    {
                        dateTime = value;
                    }
                    tzHour = int.Parse(owner.TzHour);
                }
                catch (Exception)
                {
                }
            }
            dtp_Date.Value = dateTime;
            dtp_Time.Value = dateTime;
            combo_TzHour.SelectedIndex = (tzHour >= -12 && tzHour <= 12) ? tzHour + 12 : 12;
            combo_TzMinute.SelectedIndex = Math.Max(combo_TzMinute.Items.IndexOf(owner.TzMinute), 0);

            #region 表示タイプの設定
            bool showDate = true;
            bool showTime = true;
            bool showTimeZone = false;
            switch (control.DisplayType)
            {
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate:
                    showTime = false;
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeTime:
                    showDate = false;
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time_and_timeZone:
                    showTimeZone = true;
                    break;
            }
            lab_Date.Visible = showDate;
            dtp_Date.Visible = showDate;
            lab_Time.Visible = showTime;
            dtp_Time.Visible = showTime;
            lab_TimeZone.Visible = showTimeZone;
            combo_TzHour.Visible = showTimeZone;
            combo_TzMinute.Visible = showTimeZone;
            #endregion
        }

        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            DateTime dateTime = new DateTime(dtp_Date.Value.Year, dtp_Date.Value.Month, dtp_Date.Value.Day,
                dtp_Time.Value.Hour, dtp_Time.Value.Minute, 0);
            string tzHour = (string)combo_TzHour.SelectedItem;
            string tzMinute = (string)combo_TzMinute.SelectedItem;

            owner.Year = dateTime.Year.ToString();
            owner.Month = dateTime.Month.ToString();
            owner.Day = dateTime.Day.ToString();
            owner.Hour = dateTime.Hour.ToString();
            owner.Minute = dateTime.Minute.ToString();
            owner.TzHour = tzHour;
            owner.TzMinute = tzMinute;

            // 表示はDateAndTimeControl.SetValueと同じ書式
            string timeString = "";
            switch (control.DisplayType)
            {
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time:
                    timeString = dateTime.ToString("g");
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate:
                    timeString = dateTime.ToString("d");
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeTime:
                    timeString = dateTime.ToString("t");
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time_and_timeZone:
                    timeString = dateTime.ToString("g") + " " + tzHour + ":" + tzMinute;
                    break;
            }
            owner.SetStringToControl(timeString);

            this.DialogResult = DialogResult.OK;
        }
    }
}
