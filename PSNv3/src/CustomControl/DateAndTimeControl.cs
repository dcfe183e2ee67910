/*
 * Shows one date/time setting element as a read-only text box with a label and a button that opens
 * DateAndTimeDlg. The value is held twice: as culture-formatted text in the text box, and as seven
 * string parts (year, month, day, hour, minute, zone hour, zone minute) that GetControlValueList
 * joins into a seven-field comma string. On Load the control takes its id and label, fills itself
 * from the device value when the element asks for a device default, then applies any saved custom
 * value from the owning CreateControl, and only then applies display and edit types. SetValue
 * parses the same comma format back into both the text and the parts. The public part properties
 * and SetStringToControl let outside code update the parts and the shown text separately, so
 * callers must keep the two in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    /// <summary>
    /// DateAndTimeControl の概要の説明です。
    /// </summary>
    public class DateAndTimeControl : ControlBase
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Element description shared with the dialog. It supplies Id, CustomName, EditType, the
        /// date/time display and default types, and the device value used when no custom value is
        /// applied.
        /// </summary>
        private cMiddleServerControl controlValue;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Owning builder. It is read only on Load, for viewCustamValue and for the saved custom
        /// setting in devinfo.
        /// </summary>
        private CreateControl ccontrol;

        /// <summary>
        /// Parts of the current value as strings, kept apart from the text shown. tzHour carries
        /// its sign, e.g. "+9" or "-5", and GetControlValueList depends on it. Outside code writes
        /// these through the properties below.
        /// </summary>
        private string year = "";
        private string month = "";
        private string day = "";
        private string hour = "";
        private string minute = "";
        private string tzHour = "";
        private string tzMinute = "";
        private string retValue = "";

        /// <param name="controlValue"></param>
        public DateAndTimeControl(cMiddleServerControl controlValue, CreateControl cont)
        {
            InitializeComponent();

            // controlValue is stored after InitializeComponent, but only the Load handler reads
            // it. Load runs once the control gets a handle, after the constructor has finished.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateAndTimeControl));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AccessibleDescription = resources.GetString("textBox1.AccessibleDescription");
            this.textBox1.AccessibleName = resources.GetString("textBox1.AccessibleName");
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox1.Anchor")));
            this.textBox1.AutoSize = ((bool)(resources.GetObject("textBox1.AutoSize")));
            this.textBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox1.BackgroundImage")));
            this.textBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox1.Dock")));
            this.textBox1.Enabled = ((bool)(resources.GetObject("textBox1.Enabled")));
            this.textBox1.Font = ((System.Drawing.Font)(resources.GetObject("textBox1.Font")));
            this.textBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox1.ImeMode")));
            this.textBox1.Location = ((System.Drawing.Point)(resources.GetObject("textBox1.Location")));
            this.textBox1.MaxLength = ((int)(resources.GetObject("textBox1.MaxLength")));
            this.textBox1.Multiline = ((bool)(resources.GetObject("textBox1.Multiline")));
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = ((char)(resources.GetObject("textBox1.PasswordChar")));
            this.textBox1.ReadOnly = true;
            this.textBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox1.RightToLeft")));
            this.textBox1.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox1.ScrollBars")));
            this.textBox1.Size = ((System.Drawing.Size)(resources.GetObject("textBox1.Size")));
            this.textBox1.TabIndex = ((int)(resources.GetObject("textBox1.TabIndex")));
            this.textBox1.Text = resources.GetString("textBox1.Text");
            this.textBox1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox1.TextAlign")));
            this.textBox1.Visible = ((bool)(resources.GetObject("textBox1.Visible")));
            this.textBox1.WordWrap = ((bool)(resources.GetObject("textBox1.WordWrap")));
            // 
            // label1
            // 
            this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
            this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
            this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
            this.label1.Text = resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
            // 
            // button1
            // 
            this.button1.AccessibleDescription = resources.GetString("button1.AccessibleDescription");
            this.button1.AccessibleName = resources.GetString("button1.AccessibleName");
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("button1.Anchor")));
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("button1.Dock")));
            this.button1.Enabled = ((bool)(resources.GetObject("button1.Enabled")));
            this.button1.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("button1.FlatStyle")));
            this.button1.Font = ((System.Drawing.Font)(resources.GetObject("button1.Font")));
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.ImageAlign")));
            this.button1.ImageIndex = ((int)(resources.GetObject("button1.ImageIndex")));
            this.button1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("button1.ImeMode")));
            this.button1.Location = ((System.Drawing.Point)(resources.GetObject("button1.Location")));
            this.button1.Name = "button1";
            this.button1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("button1.RightToLeft")));
            this.button1.Size = ((System.Drawing.Size)(resources.GetObject("button1.Size")));
            this.button1.TabIndex = ((int)(resources.GetObject("button1.TabIndex")));
            this.button1.Text = resources.GetString("button1.Text");
            this.button1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.TextAlign")));
            this.button1.Visible = ((bool)(resources.GetObject("button1.Visible")));
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // DateAndTimeControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "DateAndTimeControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.DateAndTimeControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// 編集タイプの設定
        /// </summary>
        private void SetEditType()
        {
            switch (controlValue.EditType)
            {
                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRW:
                    // Read-write explicitly shows all three parts. Edit types not listed below
                    // keep whatever visibility and enabled state the resources gave them.
                    textBox1.Visible = true;
                    label1.Visible = true;
                    button1.Visible = true;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeNONE:
                    // Hidden controls also leave the tab order.
                    textBox1.Visible = false;
                    label1.Visible = false;
                    button1.Visible = false;
                    // Tabでのフォーカス移動を禁止
                    TabStop = false;
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust:
                    // Replaces the label set on Load with a leading "* " marker, so this must run
                    // after Load sets the label.
                    label1.Text = "* " + controlValue.CustomName + ":";
                    break;

                case (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO:
                    // A read-only control stays disabled even when SetControlEnable later passes
                    // true.
                    label1.Enabled = false;
                    textBox1.Enabled = false;
                    button1.Enabled = false;
                    break;
            }//switch
        }
        /// <summary>
        /// 表示タイプの設定
        /// </summary>
        private void SetDisplayType()
        {
            switch (controlValue.StringControl.DisplayType)
            {
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeNON:
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeHidden:
                    textBox1.PasswordChar = '*';
                    break;
            }
        }
        /// <summary>
        /// httpでオブジェクトを投げる為のデータを生成
        /// </summary>
        /// <returns></returns>
        public override  cControlValueList GetControlValueList()
        {
            // Both zone fields stay empty unless tzHour carries a sign.
            string tzHour2 = "";
            string tzMinute2 = "";

            int flag = 0;
            // The sign in tzHour decides the zone fields: "+" is dropped, while "-" is kept and
            // also put on the minute. E.g. "+9","00" gives "9","00", and "-5","30" gives
            // "-5","-30". With no sign, as before any value is set, both fields stay empty.
            if (this.tzHour.IndexOf("+", 0) != -1)
            {
                flag = 1;
            }
            else if (this.tzHour.IndexOf("-", 0) != -1)
            {
                flag = 2;
            }
    
            switch (flag)
            {
                case 1:
                    tzHour2 = tzHour.Replace("+", "");
                    tzMinute2 = tzMinute;
                    break;
                case 2:
                    tzHour2 = tzHour;
                    tzMinute2 = "-" + tzMinute;
                    break;
            }

            string time = "";
            // Always seven comma-separated fields; parts the display type doesn't use stay empty.
            // E.g. date only gives "y,m,d,,,," and time only gives ",,,h,mi,,". An unknown display
            // type sends an empty string.
            switch (this.controlValue.DateAndTimeControl.DisplayType)
            {
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time:
                    time = year + "," + month + "," + day + "," + hour + "," + minute + ",,";
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate:
                    time = year + "," + month + "," + day + ",,,,";
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeTime:
                    time = ",,," + hour + "," + minute + ",,";
                    break;
                case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time_and_timeZone:
                    time = year + "," + month + "," + day + "," + hour + "," + minute + "," + tzHour2 + "," + tzMinute2;
                    break;
            }

            // The list carries controlId, which stays empty before Load, so a value read before
            // Load has an empty id.
            cControlValueList valList = new cControlValueList();
            valList.ArraySize = 1;
            valList.Id = this.controlId;

            string[] value = new string[1];
            value[0] = time;

            valList.Value = value;

            return valList;
        }

        /// <summary>
        /// Order matters here. The custom value is applied after the device value, so it overrides
        /// it. SetEditType runs after the label is set, so the required "* " marker is not
        /// overwritten.
        /// </summary>
        private void DateAndTimeControl_Load(object sender, System.EventArgs e)
        {
            // The id is set on Load, not in the constructor, so ControlId stays empty until the
            // control is first loaded.
            controlId = controlValue.Id;
            label1.Text = controlValue.CustomName + ":";
            SetDeviceValueToControl();


            // Restores this id's saved custom value from the device only when the caller asked for
            // it.
            if (ccontrol.viewCustamValue == true)
            {
                // When viewCustamValue is true, devinfo.customSetting must hold a non-null
                // ValueList, or the foreach throws out of Load. If several lists share this id,
                // the last one applied wins.
                foreach (cControlValueList valueList in ccontrol.devinfo.customSetting.ValueListList.ValueList)
                {
                    if (valueList.Id == this.controlId)
                    {
                        this.SetValue(valueList);
                    }
                }
            }

            #region 編集タイプの設定
            SetDisplayType();
            SetEditType();
            #endregion
        }
        /// <summary>
        /// 装置の値を取得して、Controlにセットする
        /// </summary>
        private void SetDeviceValueToControl()
        {
            // Only the device-default type fills the control here. For other default types, the
            // text and all parts stay empty until SetValue runs, so GetControlValueList sends
            // empty fields.
            if (controlValue.DateAndTimeControl.DefaultType == (short)eMiddleServerElementDefaultType.kMiddleServerDeviceDefault)
            {

                // Each part falls back on its own when the device value is out of range. E.g. a
                // device month of 13 becomes 1 while the other parts are kept.
                int year = 1;
                int month = 1;
                int day = 1;
                int hour = 0;
                int minute = 0;
                string timeZoneHour = "+00";
                string timeZoneMinute = "00";


                cDateAndTime deviceValue = controlValue.DateAndTimeControl.Value;

              

                // 00年1月1日0時0分でも表示OK
                if (deviceValue.Year > 0 && deviceValue.Year <= 9999)
                {
                    year = deviceValue.Year;
                }

                if (deviceValue.Month > 0 && deviceValue.Month <= 12)
                {
                    month = deviceValue.Month;
                }

                if (deviceValue.Day > 0 && deviceValue.Day <= 31)
                {
                    day = deviceValue.Day;
                }

                if (deviceValue.Hour >= 0 && deviceValue.Hour <= 24)
                {
                    hour = deviceValue.Hour;
                }

                if (deviceValue.Minute >= 0 && deviceValue.Minute <= 60)
                {
                    minute = deviceValue.Minute;
                }

                // The DateTime is built only for formatting, with seconds fixed at 0.
                DateTime dateTime = new DateTime(year, month, day, hour, minute, 0);

                string timeString = "";

                switch (controlValue.DateAndTimeControl.DisplayType)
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

                        // Zone hours from 1 to 12 get a "+", and other hours from -12 upward keep
                        // their plain form. E.g. 9 becomes "+9", -5 stays "-5", 0 gives "0" and 13
                        // gives "13", while -13 keeps "+00". A "0" has no sign, so
                        // GetControlValueList later sends both zone fields empty.
                        if (deviceValue.TimeZone.Hour > 0 && deviceValue.TimeZone.Hour <= 12)
                        {
                            timeZoneHour = "+" + deviceValue.TimeZone.Hour.ToString();
                        }
                        else if (deviceValue.TimeZone.Hour >= -12)
                        {
                            timeZoneHour = deviceValue.TimeZone.Hour.ToString();
                        }

                        // Any nonzero zone minute is shown and stored as "30". E.g. 45 or -30 both
                        // become "30".
                        if (deviceValue.TimeZone.Minute != 0)
                        {
                            timeZoneMinute = "30";
                        }
                        else
                        {
                            timeZoneMinute = "00";
                        }

                        
                        // E.g. zone hour 9 and minute 30 append " +9:30" to the "g" text.
                        timeString = dateTime.ToString("g") + " " + timeZoneHour + ":" + timeZoneMinute;
                        break;
                }

                textBox1.Text = timeString;

                // The parts are stored unpadded from the range-checked values, not from the raw
                // device value. The zone parts stay "+00","00" unless the display type includes
                // the zone.
                this.year = year.ToString();
                this.month = month.ToString();
                this.day = day.ToString();
                this.hour = hour.ToString();
                this.minute = minute.ToString();
                this.tzHour = timeZoneHour;
                this.tzMinute = timeZoneMinute;

            }//if
        }
        /// <summary>
        /// Textboxに表示する文字列の生成
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private string CreateStringData(cDateAndTime time)
        {
            // 年,月,日,時,分,タイムゾーン時間,タイムゾーン分
            string Time = "";

            Time = year + "," + month + "," + day + "," + hour + "," + minute + "," + tzHour + "," + tzMinute;

            return Time;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // The dialog gets the element's date/time description and this control.
            DateAndTimeDlg DlgInst = new DateAndTimeDlg(controlValue.DateAndTimeControl, this);
            // Blocks until the dialog closes.
            DlgInst.ShowDialog();
            DlgInst.Dispose();
        }

        public void SetStringToControl(string str)
        {
            // Only the shown text changes. GetControlValueList builds from the stored parts, so
            // callers must also set the part properties.
            textBox1.Text = str;
        }
        // -------------------------------------------
        //		ダイアログから取得するプロパティ群
        // -------------------------------------------
        public string Year
        {
            get { return this.year; }
            set { year = value; }
        }
        public string Month
        {
            get { return this.month; }
            set { month = value; }
        }
        public string Day
        {
            get { return this.day; }
            set { day = value; }
        }
        public string Hour
        {
            get { return this.hour; }
            set { hour = value; }
        }
        public string Minute
        {
            get { return this.minute; }
            set { minute = value; }
        }
        /// <summary>
        /// The stored zone hour must keep a "+" or "-". Without one, GetControlValueList sends both
        /// zone fields empty.
        /// </summary>
        public string TzHour
        {
            get { return this.tzHour; }
            set { tzHour = value; }
        }
        public string TzMinute
        {
            get { return this.tzMinute; }
            set { tzMinute = value; }
        }
        /// <summary>
        /// Returns the shown text, which is empty until SetValue or outside code fills it.
        /// CheckValue tests this text, not the stored parts.
        /// </summary>
        public string Value
        {
            get { return this.textBox1.Text; }
        }


        /// <summary>
        /// コントロールのEnable状態を決定
        /// </summary>
        /// <param name="enable"></param>
        public override void SetControlEnable(bool enable)
        {
            // A read-only control ignores this call and stays disabled.
            if (this.controlValue.EditType != (short)eMiddleServerElementEditType.kMiddleServerEditTypeRO)
            {
                // All three parts are enabled or disabled together.
                this.label1.Enabled = enable;
                this.textBox1.Enabled = enable;
                this.button1.Enabled = enable;
            }
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <returns></returns>
        public override bool CheckValue()
        {
            bool ret = true;
            string message = "";
            // Only a required field with empty text fails. The message comes from the main form's
            // resources.
            if (this.controlValue.EditType == (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust && this.textBox1.Text == "")
            {
                // The message box is modal and shows before false is returned, so
                // CheckValueEachControl moves focus only after the user closes it.
                message = Form1.rs.GetString("ID_M_MustEnter");
                MessageBox.Show(message);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Parses the seven-field format that GetControlValueList produces. The zone fields are
        /// read only for the display type that includes the time zone.
        /// </summary>
        public override void SetValue(cControlValueList valList)
        {
            try
            {
                // Needs at least five comma-separated fields. Fewer fields, a non-number or a null
                // list throws, and the catch below leaves the control unchanged.
                string data = valList.Value[0];

                //年,月,日,時,分,タイムゾーン時間,タイムゾーン分
                string[] list = data.Split(',');

                // Empty fields fall back to year 1, month 1, day 1, 0:00.
                int iYear = 1;
                int iMonth = 1;
                int iDay = 1;
                int iHour = 0;
                int iMinute = 0;
                string ConvertTimeZoneHour = "+00";
                string ConvertTimeZoneMinute = "00";

                // 00年1月1日0時0分でも表示OK
                if (list[0] != "")
                {
                    iYear = int.Parse(list[0]);
                }

                if (list[1] != "")
                {
                    iMonth = int.Parse(list[1]);
                }


                if (list[2] != "")
                {
                    iDay = int.Parse(list[2]);
                }


                if (list[3] != "")
                {
                    iHour = int.Parse(list[3]);
                }


                if (list[4] != "")
                {
                    iMinute = int.Parse(list[4]);
                }

                // Day is checked only against 31, not against the month's length. E.g. day 31 in
                // month 4 passes here, the DateTime constructor throws, and the catch leaves the
                // control unchanged.
                bool isSetDateTime = (iYear >= 1 && iYear <= 9999 &&
                 iMonth >= 1 && iMonth <= 12 &&
                 iDay >= 1 && iDay <= 31 &&
                 iHour >= 0 && iHour <= 23 &&
                 iMinute >= 0 && iMinute <= 59);


                // Out-of-range parts leave both the text and the stored parts as they were.
                if (isSetDateTime == true)
                {
                    // Seconds are always 0, matching the device path.
                    DateTime dateTime = new DateTime(iYear, iMonth, iDay, iHour, iMinute, 0);

                    string timeString = "";
                    switch (controlValue.DateAndTimeControl.DisplayType)
                    {
                        case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time:
                            // "g", "d" and "t" use the current culture's formats, so the shown
                            // text follows the system locale.
                            timeString = dateTime.ToString("g");
                            break;

                        case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate:
                            timeString = dateTime.ToString("d");
                            break;

                        case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeTime:
                            timeString = dateTime.ToString("t");
                            break;

                        case (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time_and_timeZone:

                            timeString = dateTime.ToString("g");
                            // With fewer than seven fields, the zone stays "+00","00" and the
                            // shown text has no zone suffix.
                            if (list.Length >= 7)
                            {
                                // A zone hour without "-" gets a "+", e.g. "9" is stored and shown
                                // as "+9". GetControlValueList reads this sign back.
                                if (list[5].IndexOf("-", 0) == -1)
                                {
                                    ConvertTimeZoneHour = "+" + list[5];
                                }
                                else
                                {
                                    ConvertTimeZoneHour = list[5];
                                }

                                // The zone minute is kept as given, unlike the device path, which
                                // turns any nonzero minute into "30".
                                ConvertTimeZoneMinute = list[6];

                                timeString = timeString + " " + ConvertTimeZoneHour + ":" + ConvertTimeZoneMinute;
                            }

                            break;
                    }


                    textBox1.Text = timeString;

                    // The parts are stored from the parsed integers, so a field such as "05" is
                    // kept as "5".
                    this.year = iYear.ToString();
                    this.month = iMonth.ToString();
                    this.day = iDay.ToString();
                    this.hour = iHour.ToString();
                    this.minute = iMinute.ToString();
                    // For display types without a zone, the stored zone stays "+00","00".
                    this.tzHour = ConvertTimeZoneHour;
                    this.tzMinute = ConvertTimeZoneMinute;
                }
            }////End of try
            catch (Exception)
            {
            }
        }

        public override void SetFocusControl()
        {
            // Focuses the read-only text box; the value itself changes only through the button or
            // SetValue.
            this.textBox1.Focus();
        }

  
    }
}
