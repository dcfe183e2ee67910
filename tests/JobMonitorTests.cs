using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>
    /// A print-start notice followed through JobMonitor and the device's communicator to the
    /// status notice, in the program as Form1 starts it.
    /// </summary>
    public class JobMonitorTests
    {
        private static Form1 program;

        /// <summary>
        /// A Form1 of these tests with its message loop (other tests' Form1 may have ended), and
        /// the managers that its Load creates.
        /// </summary>
        private static void StartProgram()
        {
            TestEnv.Init();
            if (program == null || program.IsDisposed || Form1.instance != program)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread ui = new Thread(delegate ()
                {
                    program = new Form1();
                    IntPtr handle = program.Handle;
                    ready.Set();
                    Application.Run();
                });
                ui.IsBackground = true;
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ready.WaitOne();
            }
            DevInfoManager.CreateDevInfoManager(Form1.instance);
            JobMonitor monitor = JobMonitor.Instance;
        }

        private static DevInfo Register(string name, string address, bool openApi)
        {
            DevInfo dev = new DevInfo();
            dev.devName = name;
            dev.prnName = name + " Printer";
            dev.devAddress = address;
            dev.isSupportedOpenAPI = openApi;
            new DevObjectFactory().Create(dev, openApi);
            DevInfoManager.Instance.AddRegisterdDevInfo(dev);
            return dev;
        }

        /// <summary>What the README's printf sends.</summary>
        private static void SendNotice(string printer, string driverJobID)
        {
            UdpClient client = new UdpClient();
            byte[] notice = Encoding.UTF8.GetBytes(printer + "\t" + driverJobID);
            client.Send(notice, notice.Length, new IPEndPoint(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["PrintStartPort"])));
            client.Close();
        }

        /// <summary>The open notice that shows the device, as its kind and its texts.</summary>
        private static KeyValuePair<Type, List<string>> WaitForNotice(string devName)
        {
            for (int i = 0; i < 150; i++)
            {
                IAsyncResult asked = Form1.instance.BeginInvoke((Func<KeyValuePair<Type, List<string>>>)delegate ()
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        List<string> texts = form.Controls.Cast<Control>().Select(c => c.Text).ToList();
                        if (form is JobStatusDlg && texts.Contains(devName))
                            return new KeyValuePair<Type, List<string>>(form.GetType(), texts);
                    }
                    return new KeyValuePair<Type, List<string>>(null, null);
                });
                if (!asked.AsyncWaitHandle.WaitOne(10000))
                    throw new TimeoutException("the UI thread does not answer");
                KeyValuePair<Type, List<string>> found = (KeyValuePair<Type, List<string>>)Form1.instance.EndInvoke(asked);
                if (found.Key != null)
                    return found;
                Thread.Sleep(200);
            }
            throw new TimeoutException("no notice for " + devName);
        }

        private const string OpenApiDevice = "<Device ModelName=\"Sim 53\" ProductID=\"1.3.6.1.4.1.32473.1.53\" Major=\"3\" Minor=\"0\" Ssl=\"false\" "
            + "Locked=\"false\" OpenApiUser=\"\" OpenApiPassword=\"\" AuthType=\"None\" TrackType=\"None\" Public=\"true\" SimpleAuthentication=\"Off\" "
            + "ProductName=\"Sim 53\" MacAddress=\"02:00:00:00:00:53\"><Printer State=\"Ready\" Detail=\"\" /><Scanner State=\"Ready\" Detail=\"\" />{0}</Device>";
        private const string OpenApiJob = "<Job JobID=\"5301\" DriverJobID=\"oapi-1\" Type=\"Print\" SendMode=\"\" DocName=\"Budget.xlsx\" Copies=\"1\" "
            + "Pages=\"2\" Tray=\"Tray1\" Destination=\"\" Locked=\"false\" {0} />";

        [Fact]
        public void OpenApiJobThatCompletesEndsInACompleteNotice()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.53.xml");
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(OpenApiJob, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />"));
            Register("JM-OpenAPI", "127.0.0.53", true);

            SendNotice("JM-OpenAPI Printer", "oapi-1");
            Thread.Sleep(500);
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs /><History>" + string.Format(OpenApiJob, "Result=\"End\" DeleteCause=\"\"") + "</History>"));

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-OpenAPI");
            Assert.Equal(typeof(JobStatusDlgComplete), notice.Key);
            Assert.Contains("Budget.xlsx", notice.Value);
            Assert.Contains(Form1.rs.GetString("PrintComplete"), notice.Value);
        }

        [Fact]
        public void DeviceReportedJobIsFollowedWhereMonitorDevJobIsOn()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.54.xml");
            string job = "<Job JobID=\"5401\" DriverJobID=\"\" Type=\"Copy\" SendMode=\"\" DocName=\"\" Copies=\"3\" Pages=\"1\" Tray=\"Tray1\" "
                + "Destination=\"\" Locked=\"false\" {0} />";
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(job, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />"));
            DevInfo dev = Register("JM-DevJob", "127.0.0.54", true);
            dev.monitorDevJob = true;

            dev.devComInstance.SetJobIDReport(true, true);
            Thread.Sleep(1500);
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs /><History>" + string.Format(job, "Result=\"End\" DeleteCause=\"\"") + "</History>"));

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-DevJob");
            Assert.Equal(typeof(JobStatusDlgComplete), notice.Key);
            Assert.Contains(Form1.rs.GetString("CopyComplete"), notice.Value);
        }

        private static void OnUIThread(MethodInvoker action)
        {
            Form1.instance.BeginInvoke(action);
        }

        private static void CloseNotices()
        {
            OnUIThread(delegate ()
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form is JobStatusDlg)
                        form.Close();
            });
        }

        [Fact]
        public void NoticesPageBackAndJobInformationShowsTheLatestAgain()
        {
            StartProgram();
            JobInfo[] jobs = new JobInfo[2];
            for (int i = 0; i < 2; i++)
            {
                jobs[i] = new JobInfo();
                jobs[i].ID = 90001 + i;
                jobs[i].DevName = "JM-Page-" + i;
                jobs[i].DevAddress = "127.0.0.6" + i;
                jobs[i].JobStatus = i == 0 ? eJobStatus.Complete : eJobStatus.Abort;
                jobs[i].MessageID = i == 0 ? "PrintComplete" : "UserCanceled";
                JobInfoTable.Instance.put(jobs[i]);
                WaitForNotice(jobs[i].DevName);
            }
            int pages = JobStatusDlgController.Instance.PageCount;
            Assert.Contains(pages + " / " + pages, WaitForNotice("JM-Page-1").Value);

            OnUIThread(delegate () { JobStatusDlgController.Instance.ShowPageBack(); });
            KeyValuePair<Type, List<string>> back = WaitForNotice("JM-Page-0");
            Assert.Equal(typeof(JobStatusDlgComplete), back.Key);
            Assert.Contains((pages - 1) + " / " + pages, back.Value);

            // Job Information, twice: each showing clears Viewing, or the next would wait for ever
            for (int i = 0; i < 2; i++)
            {
                CloseNotices();
                OnUIThread(delegate () { JobStatusDlgController.Instance.ShowJobStatusDlg(); });
                Assert.Equal(typeof(JobStatusDlgAbort), WaitForNotice("JM-Page-1").Key);
            }
            CloseNotices();
        }

        [Fact]
        public void SnmpJobThatAbortsEndsInAnAbortNotice()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.51.txt");
            File.WriteAllText(device, "ProductName=SNMP 51\nJob=7|20|23|snmp-7|||Quarterly.pdf|1|3\n");
            Register("JM-SNMP", "127.0.0.51", false);

            SendNotice("JM-SNMP Printer", "snmp-7");
            File.WriteAllText(device, "ProductName=SNMP 51\nJob=7|20|32|snmp-7|Job Deleted||Quarterly.pdf|1|3\n");

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-SNMP");
            Assert.Equal(typeof(JobStatusDlgAbort), notice.Key);
            Assert.Contains("Quarterly.pdf", notice.Value);
            Assert.Contains(Form1.rs.GetString("UserCanceled"), notice.Value);
        }

        [Fact]
        public void JobThatNeverAppearsEndsAsATimeout()
        {
            StartProgram();
            File.WriteAllText(Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.52.txt"), "ProductName=SNMP 52\n");
            string polling = ConfigurationManager.AppSettings["MIBPolling"];
            string passes = ConfigurationManager.AppSettings["MIBTimeout"];
            TestEnv.SetAppSetting("MIBPolling", "100");
            TestEnv.SetAppSetting("MIBTimeout", "2");
            try
            {
                Register("JM-Timeout", "127.0.0.52", false);
            }
            finally
            {
                TestEnv.SetAppSetting("MIBPolling", polling);
                TestEnv.SetAppSetting("MIBTimeout", passes);
            }

            SendNotice("JM-Timeout Printer", "never-1");

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-Timeout");
            Assert.Equal(typeof(JobStatusDlgAbort), notice.Key);
            Assert.Contains(Form1.rs.GetString("TimeOut", true), notice.Value);
        }
    }
}
