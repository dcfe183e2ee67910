/*
 * Runs the settings dialog and its registration wizard on the test thread. RunWizard starts a
 * WinForms timer and clicks Add; while Add's modal wizard runs, each tick finds the visible wizard
 * pane and either applies the next expected step or clicks Cancel, recording the pane types it
 * sees. The device files for one address are copied into a fresh device folder. Results are
 * checked in DevInfoManager and in the saved device XML read by SavedDevice, and the tests expect
 * changes made in SettingDlg to reach the manager only on OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using PSNv3;
using PSNv3.Wizard;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>
    /// The settings dialog and its registration wizard, driven through their buttons: a timer
    /// answers each pane as it shows, as a user would.
    /// </summary>
    public class SettingWizardTests
    {
        /// <summary>
        /// One answer to a pane: fill in its fields and press one of its buttons.
        /// </summary>
        private delegate void PaneStep(Form pane);

        private static DevInfoManager Manager()
        {
            TestEnv.Init();
            DevInfoManager.CreateDevInfoManager(new Form1());
            return DevInfoManager.Instance;
        }

        /// <summary>A device folder with only the sample device at this address.</summary>
        private static void DeviceDir(string address)
        {
            string dir = TestEnv.NewDeviceDir();
            // Copies every file named after the address with any extension, e.g. 127.0.0.21.xml;
            // "none" matches no file and leaves the folder empty.
            foreach (string file in Directory.GetFiles(Path.Combine(TestEnv.ProgramDir, "devices"), address + ".*"))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
        }

        private static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        private static void SetText(Form form, string textBox, string text)
        {
            // Find searches nested controls too, and indexing throws if no control has that name.
            form.Controls.Find(textBox, true)[0].Text = text;
        }

        /// <summary>
        /// Clicks Add on the dialog and answers the panes in turn (ConnectPane closes itself);
        /// an unexpected pane, or any pane after 30 s, is cancelled. Returns the types of the panes
        /// seen.
        /// </summary>
        private static List<Type> RunWizard(SettingDlg dlg, params object[] steps)
        {
            List<Type> seen = new List<Type>();
            int next = 0;
            // One deadline for the whole wizard, set when RunWizard starts.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Skips forms that are not wizard panes or are hidden, and skips ConnectPane
                    // until the deadline because it closes itself; after the deadline it is
                    // cancelled like any other pane.
                    if (!(form is WizardBase) || !form.Visible || (form is ConnectPane && DateTime.Now < deadline))
                    {
                        continue;
                    }
                    seen.Add(form.GetType());
                    // steps alternates a pane type and its PaneStep, so next moves on by two; a
                    // step is applied only when the pane is the type expected next.
                    if (next < steps.Length && form.GetType() == (Type)steps[next] && DateTime.Now < deadline)
                    {
                        ((PaneStep)steps[next + 1])(form);
                        next += 2;
                    }
                    else
                    {
                        // A pane that is out of order, or any pane after the deadline or after the
                        // last step, is cancelled.
                        Click(form, "btn_Cancel");
                    }
                    // Only one pane is handled per tick, so the pane that replaces it is seen on a
                    // later tick.
                    return;
                }
            };
            timer.Start();
            // PerformClick on Add returns only when the wizard has closed, so the timer does all
            // the pane handling in the meantime.
            Click(dlg, "btn_Add");
            timer.Stop();
            return seen;
        }

        /// <summary>
        /// Shared step that only presses Next.
        /// </summary>
        private static PaneStep Next = delegate (Form pane) { Click(pane, "btn_Next"); };

        private static PaneStep Address(string address)
        {
            return delegate (Form pane) { SetText(pane, "tb_Address", address); Click(pane, "btn_Next"); };
        }

        private static XmlNode SavedDevice(string devName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(TestEnv.ProgramDir, "TorbeRixDEV.xml"));
            // Returns null when no saved DevInfo has this DevName.
            return doc.SelectSingleNode("//DevInfo[@DevName='" + devName + "']");
        }

        [Theory]
        [InlineData("127.0.0.11", true)]
        [InlineData("127.0.0.21", false)]
        public void WizardRegistersAndOkSavesTheDevice(string address, bool openApi)
        {
            DevInfoManager manager = Manager();
            DeviceDir(address);
            string name = "Wizard " + address;
            SettingDlg dlg = new SettingDlg();
            dlg.Show();
            try
            {
                // Five panes in order, the last being CompletePane, which the test then expects to
                // be the final pane seen.
                List<Type> seen = RunWizard(dlg,
                    typeof(PrnSelectPane), Next,
                    typeof(SpecifyAddressPane), Address(address),
                    typeof(SpecifyDevNamePane), (PaneStep)delegate (Form pane) { SetText(pane, "tb_DevName", name); Click(pane, "btn_Next"); },
                    typeof(ConfirmationPane), Next,
                    typeof(CompletePane), Next);
                Assert.Equal(typeof(CompletePane), seen[seen.Count - 1]);
                // Registered in the dialog's list only, until OK.
                Assert.Null(manager.GetRegDevInfoFromDevName(name));
                Click(dlg, "btn_OK");

                DevInfo info = manager.GetRegDevInfoFromDevName(name);
                Assert.Equal(address, info.devAddress);
                Assert.Equal(openApi, info.isSupportedOpenAPI);
                Assert.Equal(openApi.ToString(), SavedDevice(name).Attributes["SupportOpenAPI"].Value);
            }
            finally
            {
                // Removed and saved so the device does not stay in the file for later tests.
                manager.RemoveRegisterdDevInfo(name);
                manager.SetDataToXML();
                dlg.Dispose();
            }
        }

        [Fact]
        public void NameOfADeviceAddedInTheSameSettingsIsRefused()
        {
            Manager();
            DeviceDir("127.0.0.21");
            SettingDlg dlg = new SettingDlg();
            dlg.Show();
            try
            {
                // The same name is given in both runs below.
                PaneStep name = delegate (Form pane) { SetText(pane, "tb_DevName", "Dup 21"); Click(pane, "btn_Next"); };
                // The first run adds Dup 21 to the dialog's list without saving it.
                RunWizard(dlg, typeof(PrnSelectPane), Next, typeof(SpecifyAddressPane), Address("127.0.0.21"),
                    typeof(SpecifyDevNamePane), name, typeof(ConfirmationPane), Next, typeof(CompletePane), Next);
                // the message that refuses the name is closed by a timer of its own
                bool refused = false;
                Timer message = new Timer();
                message.Interval = 100;
                message.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                        if (form.GetType().DeclaringType == typeof(MessageBox))
                        {
                            refused = true;
                            form.Close();
                            return;
                        }
                };
                message.Start();
                // The second run ends its steps at the name pane: the refused name keeps the
                // wizard on SpecifyDevNamePane, where the timer then cancels it because no step
                // remains.
                List<Type> seen = RunWizard(dlg, typeof(PrnSelectPane), Next, typeof(SpecifyAddressPane), Address("127.0.0.21"),
                    typeof(SpecifyDevNamePane), name);
                message.Stop();
                Assert.True(refused);
                Assert.Equal(typeof(SpecifyDevNamePane), seen[seen.Count - 1]);
            }
            finally
            {
                dlg.Dispose();
            }
        }

        [Fact]
        public void AddressWhereNoDeviceAnswersEndsAtErrorPane()
        {
            DevInfoManager manager = Manager();
            // "none" copies no file, so no device answers at the address.
            DeviceDir("none");
            SettingDlg dlg = new SettingDlg();
            dlg.Show();
            try
            {
                List<Type> seen = RunWizard(dlg,
                    typeof(PrnSelectPane), Next,
                    typeof(SpecifyAddressPane), Address("127.0.0.99"),
                    typeof(ErrorPane), (PaneStep)delegate (Form pane) { Click(pane, "btn_Back"); },
                    typeof(SpecifyAddressPane), (PaneStep)delegate (Form pane) { Click(pane, "btn_Cancel"); });
                // Back leaves the error for the address again.
                Assert.Equal(new Type[] { typeof(PrnSelectPane), typeof(SpecifyAddressPane), typeof(ErrorPane), typeof(SpecifyAddressPane) }, seen);
                // Nothing is registered for the address that did not answer.
                Assert.Null(manager.GetRegDevInfoFromAddress("127.0.0.99"));
            }
            finally
            {
                dlg.Dispose();
            }
        }

        [Fact]
        public void RemovedDeviceIsDroppedFromTheSavedFileOnOk()
        {
            DevInfoManager manager = Manager();
            DeviceDir("127.0.0.21");
            DevInfo info = new DevInfo();
            info.devName = "Removed 21";
            info.devAddress = "127.0.0.21";
            new DevObjectFactory().Create(info);
            manager.AddRegisterdDevInfo(info);
            // Saved first so the test can see the device leave the file.
            manager.SetDataToXML();
            Assert.NotNull(SavedDevice("Removed 21"));

            SettingDlg dlg = new SettingDlg();
            dlg.Show();
            ListView list = (ListView)dlg.Controls.Find("lv_DevList", true)[0];
            foreach (ListViewItem item in list.Items)
            {
                // Selects only the device to remove and clears every other selection.
                item.Selected = item.Text == "Removed 21";
            }
            Click(dlg, "btn_Remove");
            // Remove changes only the dialog's list; the manager keeps the device until OK.
            Assert.NotNull(manager.GetRegDevInfoFromDevName("Removed 21"));
            Click(dlg, "btn_OK");

            Assert.Null(manager.GetRegDevInfoFromDevName("Removed 21"));
            Assert.Null(SavedDevice("Removed 21"));
        }

        [Fact]
        public void WorkingCopyKeepsTheMiddleServerFlagAndACustomSettingOfItsOwn()
        {
            DevInfoManager manager = Manager();
            DevInfo info = new DevInfo();
            info.devName = "Copied MS";
            info.bAuthToMiddleServer = true;
            cControlValueList user = new cControlValueList();
            user.Id = "user";
            user.ArraySize = 1;
            user.Value = new[] { "dave" };
            info.customSetting.ValueListList.ArraySize = 1;
            info.customSetting.ValueListList.ValueList = new[] { user };
            manager.AddRegisterdDevInfo(info);
            try
            {
                SettingDlg dlg = new SettingDlg();
                // RegDevList holds the dialog's working copies of the registered devices, keyed by
                // device name.
                DevInfo copy = (DevInfo)dlg.RegDevList["Copied MS"];
                dlg.Dispose();
                Assert.True(copy.bAuthToMiddleServer);
                copy.customSetting.ValueListList.ValueList[0].Value[0] = "erin";
                // Changing the copy's value leaves the original unchanged, so the copy's custom
                // setting is separate down to the value array.
                Assert.Equal("dave", info.customSetting.ValueListList.ValueList[0].Value[0]);
            }
            finally
            {
                // Taken out of the manager's list directly, without saving, since this test never
                // wrote the file.
                manager.GetRegDevInfoList().Remove("Copied MS");
            }
        }
    }
}
