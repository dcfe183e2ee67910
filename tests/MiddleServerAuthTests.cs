/*
 * Tests the middle-server login dialog against the sample device file, copied into a fresh device
 * folder with one extra control. ConnectedDevice connects an OpenAPIComunicator to that device.
 * Each test opens UserAuth_MiddleServerDlg on the device, collects the ControlBase controls it
 * shows, types into their text boxes and presses OK while a timer closes any modal message box.
 * The values that OK stores are read back as a map from control Id to first value, and the first
 * test also saves and reloads the device list to see those values offered again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using PSNv3;
using PSNv3.CustomControl;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>
    /// The middle-server screen of the sample device becomes controls in UserAuth_MiddleServerDlg,
    /// and its OK hands the values entered to devInfo.customSetting, which the login sends.
    /// </summary>
    public class MiddleServerAuthTests
    {
        /// <summary>
        /// The sample middle-server device, with a hidden element of a zone west of UTC, connected
        /// through the program's communicator.
        /// </summary>
        static DevInfo ConnectedDevice()
        {
            string dir = TestEnv.NewDeviceDir();
            // The zone control has TimeZoneHour -5 and TimeZoneMinute 30, which the first test
            // expects stored as -5,-30: the minutes take the sign of the hour.
            string zone = "<Control customName=\"Zone\" message=\"\" id=\"zone\" editType=\"0\" type=\"DateAndTime\" usageType=\"2\" MeaningType=\"1\">"
                + "<DateAndTimeControl displayType=\"3\" defaultType=\"0\" Year=\"2026\" Month=\"12\" Day=\"16\" Hour=\"9\" Minute=\"30\" TimeZoneHour=\"-5\" TimeZoneMinute=\"30\" /></Control>";
            // arraySize goes from 7 to 8 because one control is appended to MiddleServerInfo,
            // keeping the count in step with the elements.
            File.WriteAllText(Path.Combine(dir, "127.0.0.13.xml"), File.ReadAllText(Path.Combine(TestEnv.ProgramDir, "devices", "127.0.0.13.xml"))
                .Replace("arraySize=\"7\"", "arraySize=\"8\"").Replace("</MiddleServerInfo>", zone + "</MiddleServerInfo>"));
            DevInfo dev = new DevInfo();
            dev.devName = "MS-Dev";
            dev.devAddress = "127.0.0.13";
            dev.devComInstance = new OpenAPIComunicator(dev);
            // Connect returns 0 on success, and the sample device must report that the middle
            // server is enabled.
            Assert.Equal(0, dev.devComInstance.Connect());
            Assert.True(dev.EnableMidleServer);
            return dev;
        }

        static List<ControlBase> ShownControls(Form dlg)
        {
            dlg.Show();
            // DoEvents lets the messages queued by Show run before the controls are read.
            Application.DoEvents();
            List<ControlBase> controls = new List<ControlBase>();
            // Only direct children that are ControlBase are kept, in the order of the dialog's
            // Controls collection, which the tests index by position.
            foreach (Control c in dlg.Controls)
            {
                if (c is ControlBase)
                    controls.Add((ControlBase)c);
            }
            return controls;
        }

        static void Type(ControlBase control, string text)
        {
            // Sets every TextBox directly inside the control; a control without one is left
            // unchanged.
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
                // Entries with no Id are skipped, only the first element of each Value array is
                // kept, and ValueList must not be null when this is called.
                if (v.Id != null)
                    values[v.Id] = v.Value[0];
            }
            return values;
        }

        /// <summary>Presses OK, closing any message box that it raises; returns how many it closed.</summary>
        static int PressOk(Form dlg)
        {
            int closed = 0;
            // A WinForms timer, so its ticks run on this thread inside the modal loop that a
            // message box opens during PerformClick.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in EnumForms())
                {
                    // Any modal form other than the dialog counts as a message box raised by OK.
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
        public void ScreenBecomesOneControlPerValueElementAndOkLogsInWithTheValuesEntered()
        {
            DevInfo dev = ConnectedDevice();
            // Before the dialog has filled in the custom setting, login is expected to fail.
            Assert.NotEqual(Form1.CERR_SUCCESS, dev.devComInstance.Login());
            using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(dev))
            {
                List<ControlBase> controls = ShownControls(dlg);
                // One control per value element of the sample screen, in order; the added zone
                // control is hidden and gets none.
                Assert.Equal(new[] { "user", "password", "project", "color", "copies", "note", "until" },
                    controls.ConvertAll(c => c.ControlId).ToArray());

                // The indexes follow the order above: user, password and copies.
                Type(controls[0], "dave");
                Type(controls[1], "dave1");
                Type(controls[4], "3");
                Assert.Equal(0, PressOk(dlg));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }

            Assert.Equal("login", dev.customSetting.Id);
            Dictionary<string, string> values = Values(dev.customSetting);
            Assert.Equal("dave", values["user"]);
            Assert.Equal("dave1", values["password"]);
            // Fields that were not typed keep the screen's defaults: project p1, color false, and
            // until as today's year, month and day followed by four empty fields.
            Assert.Equal("p1", values["project"]);
            Assert.Equal("false", values["color"]);
            Assert.Equal("3", values["copies"]);
            Assert.Equal(DateTime.Now.ToString("yyyy,M,d") + ",,,,", values["until"]);
            // The hidden zone is sent with its defaults, the minutes negated to match the negative
            // hour.
            Assert.Equal("2026,12,16,9,30,-5,-30", values["zone"]);
            Assert.Equal(Form1.CERR_SUCCESS, dev.devComInstance.Login());

            // Saved and loaded again, the values are offered the next time the dialog shows.
            string devFile = Path.Combine(TestEnv.ProgramDir, "TorbeRixDEV.xml");
            // An empty device list is written if the file is missing, before the manager is
            // created over it.
            if (!File.Exists(devFile))
            {
                File.WriteAllText(devFile, "<DeviceList />");
            }
            DevInfoManager.CreateDevInfoManager(new Form1());
            DevInfoManager manager = DevInfoManager.Instance;
            // The test sets permitSaveAuthInfo before saving and expects the entered values back
            // after loading.
            dev.permitSaveAuthInfo = true;
            manager.AddRegisterdDevInfo(dev);
            try
            {
                manager.SetDataToXML();
                manager.LoadXMLData();
                DevInfo loaded = manager.GetRegDevInfoFromDevName("MS-Dev");
                // Loading gives a new DevInfo, so the equal values must come from the file, not
                // from the same object.
                Assert.NotSame(dev, loaded);
                Assert.Equal(values, Values(loaded.customSetting));
                using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(loaded))
                {
                    List<ControlBase> controls = ShownControls(dlg);
                    Assert.Equal("dave", controls[0].GetControlValueList().Value[0]);
                }
            }
            finally
            {
                // Removed and saved again so that later tests do not find the device in the saved
                // file.
                manager.GetRegDevInfoList().Remove("MS-Dev");
                manager.SetDataToXML();
            }
        }

        [Fact]
        public void EmptyMustEnterOrOutOfRangeValueStopsOk()
        {
            DevInfo dev = ConnectedDevice();
            using (UserAuth_MiddleServerDlg dlg = new UserAuth_MiddleServerDlg(dev))
            {
                List<ControlBase> controls = ShownControls(dlg);
                // With the must-enter fields empty, OK raises one message and the dialog does not
                // end with OK.
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);

                Type(controls[0], "dave");
                // Copies of 100 is refused; in the third attempt copies is 99, so the refusal
                // there comes from the 33-character password.
                Type(controls[4], "100");
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                Type(controls[1], new string('x', 33));
                Type(controls[4], "99");
                Assert.Equal(1, PressOk(dlg));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
            }
            // Refused attempts leave customSetting with no values.
            Assert.Null(dev.customSetting.ValueListList.ValueList);
        }
    }
}
