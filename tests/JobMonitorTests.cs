/*
 * Drives the running program end to end on the test thread: each test starts Form1 and its
 * managers, writes a device file into a fresh device folder, registers a device at that address,
 * sends a UDP print-start notice and then rewrites the device file to move the job on. The result
 * is found by WaitForNotice, which pumps the message loop while it polls, so the program's own
 * handlers run on this thread between its sleeps. The test asserts on the kind of JobStatusDlg
 * that names the device and on its texts. Devices added through Register are recorded and taken
 * out again in Dispose, which also closes open notices before disposing Form1.
 */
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
    public class JobMonitorTests : IDisposable
    {
        /// <summary>
        /// Set by StartProgram and disposed in Dispose, so each test calls StartProgram before
        /// anything else.
        /// </summary>
        private Form1 program;
        /// <summary>
        /// Names of the devices Register added, so that Dispose can take each one out of
        /// DevInfoManager again.
        /// </summary>
        private List<string> registered = new List<string>();

        /// <summary>
        /// Form1, on this thread, which pumps its messages while it waits (as other tests do: a
        /// second message loop would take the X events of their windows), and the managers that
        /// its Load creates.
        /// </summary>
        private void StartProgram()
        {
            TestEnv.Init();
            program = new Form1();
            // Reading Handle creates the window handle now, without showing the form, so messages
            // can be delivered to it on this thread.
            IntPtr handle = program.Handle;
            // Done by hand because Form1 is never shown, so its Load event does not run.
            DevInfoManager.CreateDevInfoManager(program);
            // Reading Instance makes the singleton exist before any notice is sent; the local
            // itself is not used.
            JobMonitor monitor = JobMonitor.Instance;
        }

        /// <summary>Unregisters the devices, which later tests would save, and ends Form1.</summary>
        public void Dispose()
        {
            foreach (string name in registered)
                DevInfoManager.Instance.RemoveRegisterdDevInfo(name);
            // Notices are forms of their own, so disposing Form1 does not close them, and one left
            // open could be matched by a later test's WaitForNotice when device names repeat.
            CloseNotices();
            program.Dispose();
        }

        private static void CloseNotices()
        {
            // The forms are copied with ToList first because closing one removes it from
            // Application.OpenForms, which would break the enumeration.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                if (form is JobStatusDlg)
                    form.Close();
        }

        /// <summary>A registered device, connected unless the program's start has not reached it yet.</summary>
        private DevInfo Register(string name, string address, bool openApi, bool connected = true)
        {
            DevInfo dev = new DevInfo();
            dev.devName = name;
            dev.prnName = name + " Printer";
            dev.devAddress = address;
            dev.isSupportedOpenAPI = openApi;
            // When connected is false the device has no communicator yet; the test that passes
            // false creates one later with the same factory.
            if (connected)
                new DevObjectFactory().Create(dev, openApi);
            DevInfoManager.Instance.AddRegisterdDevInfo(dev);
            // Recorded only after AddRegisterdDevInfo succeeds, so Dispose removes only what was
            // added.
            registered.Add(name);
            return dev;
        }

        /// <summary>What the README's printf sends.</summary>
        private static void SendNotice(string printer, string driverJobID)
        {
            UdpClient client = new UdpClient();
            // The notice is the printer name and the driver's job ID joined by one tab, in UTF-8,
            // e.g. "JM-SNMP Printer" then a tab then "snmp-7".
            byte[] notice = Encoding.UTF8.GetBytes(printer + "\t" + driverJobID);
            // Sent to loopback on the port read from the PrintStartPort setting; int.Parse throws
            // if that setting is missing or not a number.
            client.Send(notice, notice.Length, new IPEndPoint(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["PrintStartPort"])));
            client.Close();
        }

        /// <summary>The open notice that shows the device, as its kind and its texts.</summary>
        private static KeyValuePair<Type, List<string>> WaitForNotice(string devName)
        {
            // Up to 300 passes of about 100 ms each, so roughly 30 seconds before the
            // TimeoutException.
            for (int i = 0; i < 300; i++)
            {
                // DoEvents lets the program's queued messages, such as those that open a notice,
                // run on this thread before the forms are looked at.
                Application.DoEvents();
                foreach (Form form in Application.OpenForms)
                {
                    // Only the form's direct child controls are read, not controls nested inside
                    // containers.
                    List<string> texts = form.Controls.Cast<Control>().Select(c => c.Text).ToList();
                    // The device name must equal the whole text of one control, not just be part
                    // of it.
                    if (form is JobStatusDlg && texts.Contains(devName))
                        return new KeyValuePair<Type, List<string>>(form.GetType(), texts);
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no notice for " + devName);
        }

        /// <summary>
        /// Device file template: {1} takes the product ID and {0} the Jobs and History elements, so
        /// one template serves both the printing state and the finished state.
        /// </summary>
        private const string OpenApiDevice = "<Device ModelName=\"Sim 53\" ProductID=\"{1}\" Major=\"3\" Minor=\"0\" Ssl=\"false\" "
            + "Locked=\"false\" OpenApiUser=\"\" OpenApiPassword=\"\" AuthType=\"None\" TrackType=\"None\" Public=\"true\" SimpleAuthentication=\"Off\" "
            + "ProductName=\"Sim 53\" MacAddress=\"02:00:00:00:00:53\"><Printer State=\"Ready\" Detail=\"\" /><Scanner State=\"Ready\" Detail=\"\" />{0}</Device>";
        /// <summary>
        /// Job template with JobID 5301 and driver job ID oapi-1; {0} takes either the live Status
        /// attributes or the Result attributes of a history entry.
        /// </summary>
        private const string OpenApiJob = "<Job JobID=\"5301\" DriverJobID=\"oapi-1\" Type=\"Print\" SendMode=\"\" DocName=\"Budget.xlsx\" Copies=\"1\" "
            + "Pages=\"2\" Tray=\"Tray1\" Destination=\"\" Locked=\"false\" {0} />";

        /// <summary>Traced by events, or polled for a device that KMPSNPPDEV.xml lists.</summary>
        [Theory]
        [InlineData("1.3.6.1.4.1.32473.1.53")]
        [InlineData("1.3.6.1.4.1.32473.2.1")]
        public void OpenApiJobThatCompletesEndsInACompleteNotice(string productID)
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.53.xml");
            // First state: the job is printing and the history is empty.
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(OpenApiJob, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />", productID));
            Register("JM-" + productID, "127.0.0.53", true);

            // The printer name is the device name plus " Printer", as Register sets prnName, so
            // the notice can be matched to this device.
            SendNotice("JM-" + productID + " Printer", "oapi-1");
            // Gives the program time to pick the job up while it is still listed as printing,
            // before it moves to the history.
            Thread.Sleep(500);
            // The job leaves Jobs for History with Result End, which is expected to end in a
            // complete notice.
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs /><History>" + string.Format(OpenApiJob, "Result=\"End\" DeleteCause=\"\"") + "</History>", productID));

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-" + productID);
            Assert.Equal(typeof(JobStatusDlgComplete), notice.Key);
            Assert.Contains("Budget.xlsx", notice.Value);
            // The expected text is read from the program's resources, so the assertion does not
            // depend on the display language.
            Assert.Contains(Form1.rs.GetString("PrintComplete"), notice.Value);
        }

        /// <summary>
        /// A print that starts while Form1's start still connects the devices, before it reaches
        /// this one, is followed once they are connected (InitialDevConnect, then ResumeStart).
        /// </summary>
        [Fact]
        public void JobPrintedWhileTheDevicesConnectIsFollowedOnceTheyAre()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.56.xml");
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(OpenApiJob, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />", "1.3.6.1.4.1.32473.1.56"));
            // A unique name keeps this device apart from any other with the same address.
            string name = "JM-Start-" + Guid.NewGuid().ToString("N");
            // Registered without a communicator, like a device the program's start has not reached
            // yet.
            DevInfo dev = Register(name, "127.0.0.56", true, false);

            SendNotice(name + " Printer", "oapi-1");
            // The notice arrives while the device cannot be queried; the longer wait lets the
            // monitor receive it in that state.
            Thread.Sleep(1000);
            // Gives the device its communicator, as the start does once it reaches the device.
            new DevObjectFactory().Create(dev, true);
            // Comes after Create, so the device has a communicator by the time the monitor
            // resumes.
            JobMonitor.Instance.ResumeStart();
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs /><History>" + string.Format(OpenApiJob, "Result=\"End\" DeleteCause=\"\"") + "</History>", "1.3.6.1.4.1.32473.1.56"));

            KeyValuePair<Type, List<string>> notice = WaitForNotice(name);
            Assert.Equal(typeof(JobStatusDlgComplete), notice.Key);
            Assert.Contains("Budget.xlsx", notice.Value);
        }

        [Fact]
        public void OpenApiJobCancelledFromTheProgramEndsInACanceledNotice()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.55.xml");
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(OpenApiJob, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />", "1.3.6.1.4.1.32473.1.55"));
            // The device is kept so the test can call its communicator directly.
            DevInfo dev = Register("JM-Cancel", "127.0.0.55", true);

            SendNotice("JM-Cancel Printer", "oapi-1");
            Thread.Sleep(500);
            // what Job List's Cancel Job does once Yes is clicked
            Assert.Equal(Form1.CMD_SUCCESS, dev.devComInstance.JobDelete(5301));

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-Cancel");
            // The device file is never moved to History here, so the abort notice comes from the
            // delete the program made.
            Assert.Equal(typeof(JobStatusDlgAbort), notice.Key);
            Assert.Contains(Form1.rs.GetString("User_Canceled"), notice.Value);
        }

        [Fact]
        public void DeviceReportedJobIsFollowedWhereMonitorDevJobIsOn()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.54.xml");
            // A copy job with no driver job ID and no document name, so no print-start notice
            // could name it; it can only be found through the device's own reporting.
            string job = "<Job JobID=\"5401\" DriverJobID=\"\" Type=\"Copy\" SendMode=\"\" DocName=\"\" Copies=\"3\" Pages=\"1\" Tray=\"Tray1\" "
                + "Destination=\"\" Locked=\"false\" {0} />";
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs>" + string.Format(job, "Status=\"Printing\" Detail=\"\"") + "</Jobs><History />", "1.3.6.1.4.1.32473.1.54"));
            DevInfo dev = Register("JM-DevJob", "127.0.0.54", true);
            // Set after Register; the test relies on this flag for the monitor to follow jobs that
            // no print-start notice announced.
            dev.monitorDevJob = true;

            dev.devComInstance.SetJobIDReport(true, true);
            // A longer wait so the reported job is picked up while it is still printing.
            Thread.Sleep(1500);
            File.WriteAllText(device, string.Format(OpenApiDevice, "<Jobs /><History>" + string.Format(job, "Result=\"End\" DeleteCause=\"\"") + "</History>", "1.3.6.1.4.1.32473.1.54"));

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-DevJob");
            Assert.Equal(typeof(JobStatusDlgComplete), notice.Key);
            // A copy job is expected to end with the CopyComplete text rather than PrintComplete.
            Assert.Contains(Form1.rs.GetString("CopyComplete"), notice.Value);
            // Reporting is turned back off for later tests; this line is reached only when the
            // assertions above pass.
            dev.devComInstance.SetJobIDReport(false, false);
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
                // The first is complete and the second aborted, so the notice type shows which
                // page is on screen.
                jobs[i].JobStatus = i == 0 ? eJobStatus.Complete : eJobStatus.Abort;
                jobs[i].MessageID = i == 0 ? "PrintComplete" : "UserCanceled";
                // Putting a job into JobInfoTable is enough to raise its notice; no device file or
                // UDP notice is involved.
                JobInfoTable.Instance.put(jobs[i]);
                // Each notice is waited for before the next put, so they are added in order.
                WaitForNotice(jobs[i].DevName);
            }
            // The page count is read rather than assumed to be two, and the newest notice, the
            // abort, must show as the last page, e.g. "5 / 5" when there are 5 pages.
            int pages = JobStatusDlgController.Instance.PageCount;
            Assert.Contains(pages + " / " + pages, WaitForNotice("JM-Page-1").Value);

            JobStatusDlgController.Instance.ShowPageBack();
            KeyValuePair<Type, List<string>> back = WaitForNotice("JM-Page-0");
            Assert.Equal(typeof(JobStatusDlgComplete), back.Key);
            // One page back shows the complete notice as the page before the last, e.g. "4 / 5".
            Assert.Contains((pages - 1) + " / " + pages, back.Value);

            // Job Information: showing clears Viewing, or the next click would wait for ever
            CloseNotices();
            JobStatusDlgController.Instance.ShowJobStatusDlg();
            // With every notice closed, ShowJobStatusDlg shows the newest one, the abort, again.
            Assert.Equal(typeof(JobStatusDlgAbort), WaitForNotice("JM-Page-1").Key);
            Assert.False(JobStatusDlgController.Viewing);
        }

        [Fact]
        public void SnmpJobThatAbortsEndsInAnAbortNotice()
        {
            StartProgram();
            string device = Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.51.txt");
            // An SNMP device is described by a text file: a ProductName line and pipe-separated
            // Job lines whose fourth field is the driver job ID the notice sends and whose seventh
            // is the document name.
            File.WriteAllText(device, "ProductName=SNMP 51\nJob=7|20|23|snmp-7|||Quarterly.pdf|1|3\n");
            Register("JM-SNMP", "127.0.0.51", false);

            SendNotice("JM-SNMP Printer", "snmp-7");
            // The second write changes the third field and fills the fifth with "Job Deleted",
            // which the test expects to end as an abort with the user-canceled text.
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
            // The device file has no Job line, so the job the notice names never appears.
            File.WriteAllText(Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.52.txt"), "ProductName=SNMP 52\n");
            string polling = ConfigurationManager.AppSettings["MIBPolling"];
            // Both values are kept so that the finally block can restore them for later tests.
            string passes = ConfigurationManager.AppSettings["MIBTimeout"];
            TestEnv.SetAppSetting("MIBPolling", "100");
            // Polling of 100 with a timeout of 2 keeps the timeout inside WaitForNotice's 30
            // seconds; since the values are restored right after Register, the test relies on them
            // being read when the device is created.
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

            // "never-1" matches no job in the device file.
            SendNotice("JM-Timeout Printer", "never-1");

            KeyValuePair<Type, List<string>> notice = WaitForNotice("JM-Timeout");
            Assert.Equal(typeof(JobStatusDlgAbort), notice.Key);
            Assert.Contains(Form1.rs.GetString("TimeOut", true), notice.Value);
        }
    }
}
