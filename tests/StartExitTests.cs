/*
 * Runs Form1 the way Main does. Start registers only the given devices, saves them to
 * TorbeRixDEV.xml and loads them back, copies each device's sample file into a new device folder,
 * empties ini.txt and ex.txt, and shows the form. Until pumps the message loop every 100 ms for up
 * to 60 s, so the connecting thread and the login dialog can make progress on the UI thread.
 * Started reads the private menuEnable flag by reflection to tell when every device has been
 * tried.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>
    /// The program's start (Form1_Load and the connecting thread) and its Exit menu item, run on a
    /// shown Form1 as Main runs them.
    /// </summary>
    public class StartExitTests
    {
        [Fact]
        public void RegisteredDevicesAreConnectedAndLoggedInAtStart()
        {
            DevInfo plain = Device("Plain", "127.0.0.11");
            DevInfo auth = Device("Auth", "127.0.0.12");
            // Saved credentials for a named user with a wrong password, so the device's login
            // fails and the dialog opens.
            auth.permitSaveAuthInfo = true;
            auth.userAuthEnable = true;
            auth.isPublicUser = false;
            auth.userName = "user1";
            auth.userPassword = "wrong";
            Form1 form = Start(plain, auth);

            // The saved password is refused: the login dialog asks for the user, and Cancel ends
            // that device's login.
            Form dlg = null;
            Until(() => (dlg = OpenDialog()) != null);
            // The DialogResult is set through Invoke, on the dialog's own thread, which closes the
            // modal dialog.
            dlg.Invoke((MethodInvoker)delegate { dlg.DialogResult = DialogResult.Cancel; });
            Until(() => Started(form));

            Hashtable devices = DevInfoManager.Instance.GetRegDevInfoList();
            plain = (DevInfo)devices["Plain"];
            Assert.IsType<OpenAPIComunicator>(plain.devComInstance);
            // Only a login reads the device's MAC address.
            Assert.NotEqual("", plain.macAddress);
            // Auth's login was cancelled, so its MAC address stays empty.
            Assert.Equal("", ((DevInfo)devices["Auth"]).macAddress);
            form.Dispose();
        }

        [Fact]
        public void ExitSavesSettingsDevicesAndJobs()
        {
            DevInfo snmp = Device("Snmp", "127.0.0.21");
            // A device without OpenAPI gets the .txt sample copied in Start instead of the .xml
            // one.
            snmp.isSupportedOpenAPI = false;
            Form1 form = Start(snmp);
            Until(() => Started(form));
            string[] files = { "TorbeRixCONFIG.xml", "TorbeRixDEV.xml", "TorbeRixH.xml" };
            // The three files are backdated, so a newer write time after Exit proves that Exit
            // rewrote each of them.
            DateTime old = new DateTime(2000, 1, 1);
            foreach (string file in files)
                File.SetLastWriteTimeUtc(Path.Combine(TestEnv.ProgramDir, file), old);
            try
            {
                ((MenuItem)Field(form, "mItem_Exit")).PerformClick();

                Assert.True(form.IsDisposed);
                foreach (string file in files)
                    Assert.True(File.GetLastWriteTimeUtc(Path.Combine(TestEnv.ProgramDir, file)) > old, file);
                // files[1] is TorbeRixDEV.xml, which must still hold the registered device.
                Assert.Contains("DevName=\"Snmp\"", File.ReadAllText(Path.Combine(TestEnv.ProgramDir, files[1])));
            }
            finally
            {
                // AppExit is static, so it is reset even when an assert fails, to keep it from
                // affecting later tests in the same process.
                Form1.AppExit = false;
            }
        }

        [Fact]
        public void InstallLanguageIsEnglishWhenTheProductKeyHasNoLanguage()
        {
            // An empty product key with no language value is created and closed at once.
            Registry.LocalMachine.CreateSubKey(@"Software\" + Form1._COMPANYNAME + @"\" + Form1._REGPRODUCTNAME).Close();
            try
            {
                Assert.Equal("en", Form1.GetInstallLanguage());
            }
            finally
            {
                // The whole company key tree is removed, including the product key.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\" + Form1._COMPANYNAME);
            }
        }

        [Fact]
        public void LogClosedThenReopenedTwiceWritesOn()
        {
            LogTEST log = LogTEST.Instance;
            // The test passes if closing the log and then creating it twice lets WriteText and
            // CloseText run without throwing.
            log.CloseText();
            log.CreateLog();
            log.CreateLog();
            log.WriteText("reopened");
            log.CloseText();
        }

        /// <summary>
        /// Registers the devices in TorbeRixDEV.xml alone, with the sample device files, and shows
        /// Form1 past its first start.
        /// </summary>
        private static Form1 Start(params DevInfo[] registered)
        {
            string dir = TestEnv.NewDeviceDir();
            // The device manager's list is cleared next, so only the devices given here are
            // registered.
            DevInfoManager.CreateDevInfoManager(null);
            Hashtable devices = DevInfoManager.Instance.GetRegDevInfoList();
            devices.Clear();
            foreach (DevInfo dev in registered)
            {
                // The sample file is named after the address, with .xml for OpenAPI devices and
                // .txt for the rest.
                string file = dev.devAddress + (dev.isSupportedOpenAPI ? ".xml" : ".txt");
                File.Copy(Path.Combine(TestEnv.ProgramDir, "devices", file), Path.Combine(dir, file));
                DevInfoManager.Instance.AddRegisterdDevInfo(dev);
            }
            // The list is saved, cleared and loaded again, so the form sees the devices as they
            // were read back from XML.
            DevInfoManager.Instance.SetDataToXML();
            devices.Clear();
            DevInfoManager.Instance.LoadXMLData();

            // ini.txt and ex.txt are emptied before Form1 is created.
            File.WriteAllText(Path.Combine(TestEnv.ProgramDir, "ini.txt"), "");
            File.WriteAllText(Path.Combine(TestEnv.ProgramDir, "ex.txt"), "");
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        private static DevInfo Device(string name, string address)
        {
            DevInfo dev = new DevInfo();
            dev.devName = name;
            dev.prnName = name + " PCL";
            dev.devAddress = address;
            dev.isSupportedOpenAPI = true;
            return dev;
        }

        private static object Field(Form1 form, string name)
        {
            // An unknown field name makes GetField return null, so GetValue then throws
            // NullReferenceException.
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Every device has been tried once the tray menu is enabled.</summary>
        private static bool Started(Form1 form)
        {
            return (bool)Field(form, "menuEnable");
        }

        private static Form OpenDialog()
        {
            foreach (Form f in Application.OpenForms)
            {
                // Only a visible UserAuthDlg counts.
                if (f is UserAuthDlg && f.Visible)
                    return f;
            }
            return null;
        }

        private static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                // After 60 s the wait fails the test with "timed out".
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }
    }
}
