using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using PSNv3;
using PSNv3.CustomControl;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>
    /// Issue 6: the middle-server screen becomes controls in UserAuth_MiddleServerDlg, and its OK
    /// hands the values entered to devInfo.customSetting.
    /// </summary>
    public class MiddleServerAuthTests
    {
        static cMiddleServerControl Element(short type, short usage, short edit, string id)
        {
            cMiddleServerControl c = new cMiddleServerControl();
            c.Type = type;
            c.UsageType = usage;
            c.EditType = edit;
            c.Id = id;
            c.CustomName = id;
            return c;
        }

        /// <summary>User (must), PIN (hidden), room (1-99), site (a list), a custom value only, and a
        /// date that the device fills.</summary>
        static DevInfo ScreenDevice()
        {
            short value = (short)eMiddleServerElementUsageType.kMiddleServerElementUsageValue;
            short must = (short)eMiddleServerElementEditType.kMiddleServerEditTypeMust;
            short rw = (short)eMiddleServerElementEditType.kMiddleServerEditTypeRW;
            cMiddleServerControl[] list = new cMiddleServerControl[6];
            list[0] = Element((short)eMiddleServerElementType.kMiddleServerElementString, value, must, "user");
            list[1] = Element((short)eMiddleServerElementType.kMiddleServerElementString, value, rw, "pin");
            list[1].StringControl.DisplayType = (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeHidden;
            list[1].StringControl.Max = 8;
            list[2] = Element((short)eMiddleServerElementType.kMiddleServerElementNumeric, value, rw, "room");
            list[2].NumericControl.Min = 1;
            list[2].NumericControl.Max = 99;
            list[2].NumericControl.Value = 5;
            list[3] = Element((short)eMiddleServerElementType.kMiddleServerElementStaticSelection, value, rw, "site");
            list[3].StaticSelectionControl.Value = "b";
            list[3].StaticSelectionControl.SelectionList.ArraySize = 2;
            list[3].StaticSelectionControl.SelectionList.Selection = new cStaticSelectionData[2];
            list[3].StaticSelectionControl.SelectionList.Selection[0].Id = "a";
            list[3].StaticSelectionControl.SelectionList.Selection[0].Name = "Site A";
            list[3].StaticSelectionControl.SelectionList.Selection[1].Id = "b";
            list[3].StaticSelectionControl.SelectionList.Selection[1].Name = "Site B";
            list[4] = Element((short)eMiddleServerElementType.kMiddleServerElementText,
                (short)eMiddleServerElementUsageType.kMiddleServerElementCustomValue, rw, "app");
            list[4].TextControl.Value = "psn";
            list[5] = Element((short)eMiddleServerElementType.kMiddleServerElementDateAndTime, value, rw, "until");
            list[5].DateAndTimeControl.DisplayType = (short)eMiddleServerElementDisplayType.kMiddleServerDisplayTypeDate_and_Time;
            list[5].DateAndTimeControl.Value.Year = 2024;
            list[5].DateAndTimeControl.Value.Month = 5;
            list[5].DateAndTimeControl.Value.Day = 6;
            list[5].DateAndTimeControl.Value.Hour = 7;
            list[5].DateAndTimeControl.Value.Minute = 8;

            DevInfo dev = new DevInfo();
            dev.devName = "MS-Dev";
            dev.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Id = "login-screen";
            dev.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.ArraySize = 6;
            dev.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.MiddleServerControl = list;
            return dev;
        }

        static List<ControlBase> ShownControls(Form dlg)
        {
            dlg.Show();
            Application.DoEvents();
            List<ControlBase> controls = new List<ControlBase>();
            foreach (Control c in dlg.Controls)
            {
                if (c is ControlBase)
                    controls.Add((ControlBase)c);
            }
            return controls;
        }

        static void Type(ControlBase control, string text)
        {
            foreach (Control c in control.Controls)
            {
                if (c is TextBox)
                    c.Text = text;
            }
        }

        static Dictionary<string, string> Values(cCustomSetting setting)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (cControlValueList v in setting.ValueListList.ValueList)
            {
                if (v.Id != null)
                    values[v.Id] = v.Value[0];
            }
            return values;
        }

        /// <summary>Presses OK, closing any message box that it raises; returns how many it closed.</summary>
        static int PressOk(Form dlg)
        {
            int closed = 0;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in EnumForms())
                {
                    if (f != dlg && f.Modal)
                    {
                        f.Close();
                        closed++;
                    }
                }
            };
            timer.Start();
            ((Button)dlg.Controls.Find("btn_OK", false)[0]).PerformClick();
            timer.Stop();
            return closed;
        }

        static List<Form> EnumForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
                forms.Add(f);
            return forms;
        }

        [Fact]
        public void ScreenBecomesOneControlPerValueElementAndOkReturnsTheValuesWithTheirIds()
        {
            TestEnv.Init();
            DevInfo dev = ScreenDevice();
            using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(dev))
            {
                List<ControlBase> controls = ShownControls(dlg);
                Assert.Equal(5, controls.Count);
                Assert.Equal(new[] { "user", "pin", "room", "site", "until" }, controls.ConvertAll(c => c.ControlId).ToArray());

                Type(controls[0], "alice");
                Type(controls[1], "1234");
                Type(controls[2], "42");
                Assert.Equal(0, PressOk(dlg));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }

            Assert.Equal("login-screen", dev.customSetting.Id);
            Dictionary<string, string> values = Values(dev.customSetting);
            Assert.Equal("alice", values["user"]);
            Assert.Equal("1234", values["pin"]);
            Assert.Equal("42", values["room"]);
            Assert.Equal("b", values["site"]);
            Assert.Equal("psn", values["app"]);
            Assert.Equal("2024,5,6,7,8,,", values["until"]);

            // Shown again (after a failed login), the dialog offers the values entered before.
            using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(dev))
            {
                List<ControlBase> controls = ShownControls(dlg);
                Assert.Equal("alice", controls[0].GetControlValueList().Value[0]);
            }
        }

        [Fact]
        public void EmptyMustEnterOrOutOfRangeValueStopsOk()
        {
            TestEnv.Init();
            DevInfo dev = ScreenDevice();
            using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(dev))
            {
                List<ControlBase> controls = ShownControls(dlg);
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);

                Type(controls[0], "alice");
                Type(controls[2], "100");
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                Type(controls[1], "123456789");
                Type(controls[2], "99");
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Null(dev.customSetting.ValueListList.ValueList);
        }
    }
}
