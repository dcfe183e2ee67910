/*
 * Builds a vertical column of input controls for a device's middle-server screen, on either a form
 * or a tab page, and gathers their values back into a cCustomSetting. ArrangeControl makes one
 * ControlBase-derived control per element whose usage includes a value, in element order, and
 * records each in controlList. The other public methods work over that list: repositioning,
 * enabling, validating, filling from a setting and collecting values. GetCustomSetting also
 * appends default values for elements that are custom-value only and therefore have no control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class CreateControl
    {
        /// <summary>
        /// 起動時Y軸初期位置
        /// </summary>
        private int iniPointY = 150;
        /// <summary>
        /// Vertical pitch in pixels between rows: row n sits at iniPointY + 40 * n.
        /// </summary>
        private int intPointWith = 40;
        /// <summary>
        /// コントローラリスト（再描画用に）
        /// </summary>
        private System.Collections.ArrayList controlList = new System.Collections.ArrayList();
        /// <summary>
        /// Host used by the form constructor; the tab page constructor leaves it unset and uses
        /// tabPage instead.
        /// </summary>
        private System.Windows.Forms.Form form;
        private cGetMiddleServerSettingOPData msaOPData;
        /// <summary>
        /// Screen Id copied into cCustomSetting.Id by GetCustomSetting.
        /// </summary>
        private string screenID = "";
        /// <summary>
        /// TabIndex
        /// </summary>
        private int tabIndex = 10;

        /// <summary>
        /// 画面起動時、Xの初期位置
        /// </summary>
        private int iniPointX = 0;

        // tab page
        private bool Istabpage = false;
        private System.Windows.Forms.TabPage tabPage;

        /// <summary>
        /// Index into controlList of the control that last failed CheckValueEachControl;
        /// SetFocusErrorControl reads it.
        /// </summary>
        private short errorIndex;

        public bool viewCustamValue;
        public DevInfo devinfo;


        /// <summary>
        /// 通常のウィンドウ
        /// </summary>
        /// <param name="f"></param>
        public CreateControl(System.Windows.Forms.Form f, DevInfo devInfo,bool viewCustom)
        {
            form = f;
            msaOPData = devInfo.MiddleServerInfo;
            viewCustamValue = viewCustom;
            screenID = msaOPData.GetMiddleServerInf.ScreenInf.Id;
            devinfo = devInfo;
        }

        /// <summary>
        /// 初めに表示する、Contrlの縦の位置
        /// </summary>
        public int IniPointY
        {
            // Takes effect only if set before ArrangeControl or ReDraw places the controls.
            set { this.iniPointY = value; }
        }

        public CreateControl(System.Windows.Forms.TabPage t, DevInfo devInfo, bool viewCustom)
        {
            tabPage = t;
            // This flag decides which host ArrangeControl suspends, adds to and resumes.
            Istabpage = true;
            msaOPData = devInfo.MiddleServerInfo;
            viewCustamValue = viewCustom;

            screenID = msaOPData.GetMiddleServerInf.ScreenInf.Id;
            devinfo = devInfo;
        }
        /// <summary>
        /// Creates and places one control per value element and returns sizeX, which stays 0 here.
        /// </summary>
        public int ArrangeControl()
        {
            int sizeX = 0;

            if (Istabpage)
                tabPage.SuspendLayout();
            else
                form.SuspendLayout();

            // The row offset and TabIndex use the element index n, not the count of controls
            // added, so skipped elements leave gaps. For example, if elements 0 and 2 are value
            // elements and 1 is not, rows land at Y 150 and 230 with TabIndex 10 and 12.
            for (int n = 0; n < msaOPData.GetMiddleServerInf.MiddleServerList.ArraySize; n++)
            {
                if (msaOPData.GetMiddleServerInf.MiddleServerList.MiddleServerControl[n].UsageType == (short)eMiddleServerElementUsageType.kMiddleServerElementUsageValue ||
                msaOPData.GetMiddleServerInf.MiddleServerList.MiddleServerControl[n].UsageType == (short)eMiddleServerElementUsageType.kMiddleServerElementUsageValueAndCustomValue)
                {
                    // ControlCreate picks the control class from the element's Type.
                    ControlBase cBase = ControlCreate(msaOPData.GetMiddleServerInf.MiddleServerList.MiddleServerControl[n]);
                    cBase.Location = new System.Drawing.Point(iniPointX, iniPointY + (intPointWith * n));
                    cBase.TabIndex = tabIndex + n;
                    if (Istabpage)
                    {
                        // A failure while adding to the tab page is only logged with message and
                        // stack trace, and the control is still appended to controlList.
                        try
                        {
                            tabPage.Controls.Add(cBase);
                        }
                        catch (Exception ne)
                        {
                            String errmsg = ne.Message + "\n" + ne.StackTrace;
                            DRADEVIO.OpenApiSDKv3.Inner.CLogWriter.WriteLog(errmsg);

                        }
                       
                    }
                    else
                    {
                        form.Controls.Add(cBase);
                    }

                    // controlList keeps element order of the value elements; GetCustomSetting
                    // fills its leading slots in this same order.
                    controlList.Add(cBase);
                }
            }

            // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
            if (Istabpage)
                tabPage.ResumeLayout(false);
            else
                form.ResumeLayout(false);

            return sizeX;
        }

        public int TabIndex
        {
            set { this.tabIndex = value; }
            get { return this.tabIndex; }
        }

        /// <summary>
        /// Controlを作成する
        /// </summary>
        /// <param name="controlValue"></param>
        /// <returns></returns>
        private ControlBase ControlCreate(cMiddleServerControl controlValue)
        {
            // Each control is given this CreateControl in its constructor; an unlisted Type leaves
            // the result null.
            ControlBase RetCon = null;

            switch (controlValue.Type)
            {
                case (short)eMiddleServerElementType.kMiddleServerElementString:
                    RetCon = new StringConntrol(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementNumeric:
                    RetCon = new NumericControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementToggle:
                    RetCon = new ToggleControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementDateAndTime:
                    RetCon = new DateAndTimeControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementText:
                    RetCon = new TextControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementStaticSelection:
                    RetCon = new StaticSelectionControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementStringSelection:
                    RetCon = new StringSelectionControl(controlValue, this);
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementSearchString:
                    RetCon = new SearchStringControl(controlValue, this);
                    break;

                default:
                    break;

            }
            return RetCon;
        }
        /// <summary>
        /// すべてクリア（追加されたコントローラー）
        /// </summary>
        public void AllClear()
        {
            // Controls are removed from the form and disposed, and the list is then emptied, so a
            // later ReDraw rebuilds them through ArrangeControl.
            form.SuspendLayout();

            for (int j = 0; j < controlList.Count; j++)
            {
                form.Controls.Remove((System.Windows.Forms.UserControl)controlList[j]);
                ((System.Windows.Forms.UserControl)controlList[j]).Dispose();
            }

            form.ResumeLayout(false);

            controlList.Clear();
        }
        /// <summary>
        /// 再描画
        /// </summary>
        public void ReDraw()
        {
            // With an empty list, everything is rebuilt; otherwise existing controls are placed by
            // list position, so the gaps that ArrangeControl leaves for skipped elements close up
            // here.
            if (controlList.Count == 0)
            {
                this.ArrangeControl();
            }
            else
            {
                form.SuspendLayout();
                for (int n = 0; n < controlList.Count; n++)
                {
                    ControlBase cBase = (ControlBase)controlList[n];

                    cBase.Location = new System.Drawing.Point(iniPointX, iniPointY + (intPointWith * n));
                    cBase.TabIndex = tabIndex + n;

                    form.Controls.Add(cBase);
                }
                form.ResumeLayout(false);
            }
        }
        /// <summary>
        /// webからの応答待ち状態
        /// </summary>
        /// <param name="enable"></param>
        public void SetAllControlEnable(bool enable)
        {

            // TabStop is switched along with the control's own enable state, so disabled controls
            // drop out of tab navigation.
            for (int n = 0; n < controlList.Count; n++)
            {
                ControlBase cBase = (ControlBase)controlList[n];
                cBase.TabStop = enable;
                cBase.SetControlEnable(enable);
            }
        }

        public cCustomSetting GetCustomSetting()
        {
            cCustomSetting customSetting = new cCustomSetting();
            try
            {
                // The value array is sized for every element, both those with controls and
                // custom-only ones.
                int arrayMax = msaOPData.GetMiddleServerInf.MiddleServerList.ArraySize;
                cControlValueList[] valueList = new cControlValueList[arrayMax];
                int c_controlIndex = 0;
                // This loop fills slots 0 to controlList.Count - 1 from the controls and leaves
                // c_controlIndex at controlList.Count, where the custom-only defaults begin. With
                // 3 elements, 2 controls and 1 custom-only element, slots 0 and 1 come from
                // controls and slot 2 is a default.
                for (c_controlIndex = 0; c_controlIndex < controlList.Count; c_controlIndex++)
                {
                    valueList[c_controlIndex] = ((ControlBase)controlList[c_controlIndex]).GetControlValueList();
                }

                for (int n = 0; n < arrayMax; n++)
                {
                    cMiddleServerControl controlValue = msaOPData.GetMiddleServerInf.MiddleServerList.MiddleServerControl[n];

                    if (controlValue.UsageType == (short)eMiddleServerElementUsageType.kMiddleServerElementCustomValue)
                    {
                        // Each custom-only default goes into the next free slot; the increment
                        // stops at arrayMax.
                        valueList[c_controlIndex] = GetDefaultControlValueList(controlValue);

                        if (c_controlIndex < arrayMax)
                            c_controlIndex++;
                    }

                }


                // If anything above throws, the exception is swallowed and the setting is returned
                // as far as it was built.
                customSetting.ValueListList.ArraySize = (short)arrayMax;
                customSetting.ValueListList.ValueList = valueList;
                customSetting.Id = this.screenID;
            }
            catch (System.Exception)
            {
             
            }
            return customSetting;
        }
        /// <summary>
        /// base controlのないInfoの設定値を取得
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private cControlValueList GetDefaultControlValueList(cMiddleServerControl ctrl)
        {
            cControlValueList valueList = new cControlValueList();

            // Each default is a one-value list carrying the element's Id.
            valueList.ArraySize = 1;
            valueList.Id = ctrl.Id;

            string[] value = new string[1];
            value[0] = GetDefaultValue(ctrl);
            valueList.Value = value;

            return valueList;
        }

        private string GetDefaultValue(cMiddleServerControl ctrl)
        {
            string retValue = "";

            #region switch
            // Converts the element's own value to a string by type: numbers by ToString, toggles
            // as "true" or "false", and unlisted types as "".
            switch (ctrl.Type)
            {

                case (short)eMiddleServerElementType.kMiddleServerElementString:
                    retValue = ctrl.StringControl.Value;
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementNumeric:
                    retValue = ctrl.NumericControl.Value.ToString();
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementToggle:
                    if (ctrl.ToggleControl.Value == true)
                        retValue = "true";
                    else
                        retValue = "false";
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementDateAndTime:
                    // Date parts use plain ToString with no padding, so the result looks like
                    // "Y,M,D,h,m,tzh,tzm" with single-digit fields as one character.
                    string year = ctrl.DateAndTimeControl.Value.Year.ToString();
                    string month = ctrl.DateAndTimeControl.Value.Month.ToString();
                    string day = ctrl.DateAndTimeControl.Value.Day.ToString();
                    string hour = ctrl.DateAndTimeControl.Value.Hour.ToString();
                    string minute = ctrl.DateAndTimeControl.Value.Minute.ToString();
                    string tzHour = ctrl.DateAndTimeControl.Value.TimeZone.Hour.ToString();
                    string tzMinute = ctrl.DateAndTimeControl.Value.TimeZone.Minute.ToString();

                    // A negative zone hour already carries its sign; the minute takes it too.
                    if (tzHour.IndexOf("-", 0) != -1)
                    {
                        // A zone hour of -9 with minute 30 yields "-9" and "-30"; a zone hour of 0
                        // never adds a sign to the minute.
                        tzMinute = "-" + tzMinute;
                    }

                    //  年,月,日,時,分,タイムゾーン時間,タイムゾーン分
                    retValue = year + "," + month + "," + day + "," + hour + "," + minute + "," + tzHour + "," + tzMinute;

                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementText:
                    retValue = ctrl.TextControl.Value;
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementStaticSelection:
                    retValue = ctrl.StaticSelectionControl.Value;
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementStringSelection:
                    retValue = ctrl.StringSelectionControl.Value;
                    break;

                case (short)eMiddleServerElementType.kMiddleServerElementSearchString:
                    retValue = ctrl.SearchStringControl.Value;
                    break;

                default:
                    break;
            };
            #endregion

            return retValue;
        }

        /// <summary>
        /// 入力エラーならfalse
        /// </summary>
        /// <returns></returns>
        public bool CheckValueEachControl()
        {
            // The check stops at the first control whose CheckValue returns false, records its
            // index, focuses it and returns false; it returns true when all controls pass or the
            // list is empty.
            for (short i = 0; i < controlList.Count; i++)
            {
                bool errCheck = ((ControlBase)controlList[i]).CheckValue();
                if (errCheck == false)
                {
                    errorIndex = i;
                    ((ControlBase)controlList[i]).SetFocusControl();
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// コントロールに値を設定する
        /// </summary>
        /// <param name="setting"></param>
        public void SetValueAllControl(cCustomSetting setting)
        {
            // Value lists are matched to controls by Id. A control gets SetValue once for each
            // entry with its Id, and entries that match no control are ignored.
            foreach (ControlBase control in controlList)
            {
                foreach (cControlValueList valList in setting.ValueListList.ValueList)
                {
                    if (valList.Id == control.ControlId)
                    {
                        control.SetValue(valList);
                    }
                }
            }
        }



        /// <summary>
        /// Focuses the control at errorIndex, which stays 0 until CheckValueEachControl records a
        /// failure.
        /// </summary>
        public void SetFocusErrorControl()
        {
            ((ControlBase)controlList[errorIndex]).SetFocusControl();
        }
    }
}
