using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>DevStatusDlg over the registered devices' communicators and the device stand-ins.</summary>
    public class DeviceStatusTests
    {
        /// <summary>
        /// Creates the device's communicator through DevObjectFactory before registering it, with
        /// the flag choosing OpenAPI or not.
        /// </summary>
        private static void Register(string name, string address, bool openApi)
        {
            DevInfo info = new DevInfo();
            info.devName = name;
            info.devAddress = address;
            info.isSupportedOpenAPI = openApi;
            new DevObjectFactory().Create(info, openApi);
            DevInfoManager.Instance.AddRegisterdDevInfo(info);
        }

        [Fact]
        public void ListShowsReadyAndErrorOfOpenApiAndSnmpDevices()
        {
            string dir = TestEnv.NewDeviceDir();
            File.WriteAllText(Path.Combine(dir, "127.0.0.51.txt"), "PrinterStatus=9\nScannerStatus=9\n");
            File.WriteAllText(Path.Combine(dir, "127.0.0.52.txt"), "PrinterStatus=4\nScannerStatus=9\n");
            string sample = File.ReadAllText(Path.Combine(TestEnv.ProgramDir, "devices", "127.0.0.11.xml"));
            File.WriteAllText(Path.Combine(dir, "127.0.0.53.xml"), sample);
            // The error device is the sample with its Printer element's State changed from Ready
            // to Error1.
            File.WriteAllText(Path.Combine(dir, "127.0.0.54.xml"), sample.Replace("<Printer State=\"Ready\"", "<Printer State=\"Error1\""));
            string devFile = Path.Combine(TestEnv.ProgramDir, "TorbeRixDEV.xml");
            // An empty device list file is written only if none exists, before the manager is
            // created.
            if (!File.Exists(devFile))
            {
                File.WriteAllText(devFile, "<DeviceList />");
            }
            DevInfoManager.CreateDevInfoManager(new Form1());
            // the dialog lists every registered device: these alone
            DevInfoManager.Instance.GetRegDevInfoList().Clear();
            string[] names = { "DS SNMP Ready", "DS SNMP Error", "DS OpenAPI Ready", "DS OpenAPI Error" };
            Register(names[0], "127.0.0.51", false);
            Register(names[1], "127.0.0.52", false);
            Register(names[2], "127.0.0.53", true);
            Register(names[3], "127.0.0.54", true);
            DevStatusDlg dlg = new DevStatusDlg();
            try
            {
                dlg.Show();
                ListView list = (ListView)dlg.Controls["lv_devList"];
                // the first poll runs on its own thread and fills the list through Invoke
                for (int i = 0; i < 100 && Status(list, names[0]) == Form1.rs.GetString("ID_DevStatus_Connecting"); i++)
                {
                    // The loop runs at most 100 rounds of 50 ms, about five seconds, pumping
                    // messages so that the poll's Invoke calls can run.
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(Form1.rs.GetString("ID_DevStatus_Ready"), Status(list, names[0]));
                Assert.Equal(Form1.rs.GetString("ID_DevStatus_Error"), Status(list, names[1]));
                Assert.Equal(Form1.rs.GetString("ID_DevStatus_Ready"), Status(list, names[2]));
                Assert.Equal(Form1.rs.GetString("ID_DevStatus_Error"), Status(list, names[3]));
            }
            finally
            {
                dlg.Close();
                foreach (string name in names)
                {
                    DevInfoManager.Instance.RemoveRegisterdDevInfo(name);
                }
            }
        }

        private static string Status(ListView list, string name)
        {
            foreach (ListViewItem item in list.Items)
            {
                if (item.Text == name)
                {
                    return item.SubItems[1].Text;
                }
            }
            // Returns null when no row has the name, which also ends the wait loop because null
            // differs from the Connecting text.
            return null;
        }
    }
}
