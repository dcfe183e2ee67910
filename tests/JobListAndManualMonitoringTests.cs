using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>The job list and manual monitoring dialogs, over the OpenAPI device stand-in.</summary>
    public class JobListAndManualMonitoringTests : IDisposable
    {
        private Form1 program;
        private DevInfo dev;

        /// <summary>
        /// A sample device in a fresh device folder, registered as the program does, under a new
        /// name (the job file beside the program keeps the jobs of earlier runs); Form1 on this
        /// thread, pumped while the tests wait, takes the notices as in the program.
        /// </summary>
        private DevInfo RegisterSample(string address, out string file, Func<string, string> edit = null)
        {
            file = Path.Combine(TestEnv.NewDeviceDir(), address + ".xml");
            File.Copy(Path.Combine(TestEnv.ProgramDir, "devices", address + ".xml"), file);
            if (edit != null)
                File.WriteAllText(file, edit(File.ReadAllText(file)));
            program = new Form1();
            IntPtr handle = program.Handle;
            DevInfoManager.CreateDevInfoManager(program);
            JobMonitor monitor = JobMonitor.Instance;
            dev = new DevInfo();
            dev.devName = "Dev-" + Guid.NewGuid().ToString("N");
            dev.devAddress = address;
            dev.prnName = dev.devName;
            new DevObjectFactory().Create(dev);
            DevInfoManager.Instance.AddRegisterdDevInfo(dev);
            return dev;
        }

        /// <summary>Unregisters the device (which ends its jobs) and closes the notices and Form1.</summary>
        public void Dispose()
        {
            DevInfoManager.Instance.RemoveRegisterdDevInfo(dev.devName);
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                if (form is JobStatusDlg)
                    form.Close();
            program.Dispose();
        }

        private static JobInfo[] Jobs(eJobListType type, string devName)
        {
            lock (JobInfoManager.SyncRoot)
                return JobInfoManager.Instance.GetJobList(type).Values.Cast<JobInfo>().Where(j => j.DevName == devName).ToArray();
        }

        /// <summary>The device ends its active job: it moves to the head of the history.</summary>
        private static void EndDeviceJob(string file, long jobID)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement job = (XmlElement)doc.SelectSingleNode("//Jobs/Job[@JobID='" + jobID + "']");
            job.SetAttribute("Result", "End");
            doc.SelectSingleNode("//History").PrependChild(job);
            doc.Save(file);
        }

        /// <summary>A print-start notice, as the driver side sends it.</summary>
        private static void SendNotice(string printer, string driverJobID)
        {
            UdpClient client = new UdpClient();
            byte[] notice = Encoding.UTF8.GetBytes(printer + "\t" + driverJobID);
            client.Send(notice, notice.Length, new IPEndPoint(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["PrintStartPort"])));
            client.Close();
        }

        private static string[] Statuses(ListView list, string devName)
        {
            return list.Items.Cast<ListViewItem>().Where(i => i.Text == devName).Select(i => i.SubItems[3].Text).ToArray();
        }

        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        [Fact]
        public void ManualMonitoringFollowsAChosenJobOnceToItsEnd()
        {
            string file;
            DevInfo dev = RegisterSample("127.0.0.11", out file);
            ManualMonitoringDlg dlg = new ManualMonitoringDlg();
            dlg.Show();
            ((ComboBox)dlg.Controls["combo_DevName"]).SelectedItem = dev.devName;
            ListView list = (ListView)dlg.Controls["lv_jobList"];
            Button monitor = (Button)dlg.Controls["btn_Monitor"];
            Assert.Equal("1102", list.Items[0].Text);
            Assert.Equal("", list.Items[0].SubItems[4].Text);

            list.Items[0].Selected = true;
            monitor.PerformClick();
            // the list is read again and marks the job followed; choosing it again adds nothing
            Assert.Equal(Form1.rs.GetString("ID_JobList_Monitoring"), list.Items[0].SubItems[4].Text);
            list.Items[0].Selected = true;
            Assert.True(monitor.Enabled);
            monitor.PerformClick();
            dlg.Close();
            JobInfo job = Assert.Single(Jobs(eJobListType.All, dev.devName));
            Assert.Equal(1102, job.JobID);
            Assert.True(job.ManualMonitoring);
            Assert.False(job.PcJob);

            EndDeviceJob(file, 1102);
            // the notice ends the job in JobInfoManager, then JobMonitor stops following it
            Assert.True(WaitFor(() => !JobMonitor.Instance.CheckJobMonitor(job)));
            Assert.Same(job, Assert.Single(Jobs(eJobListType.End, dev.devName)));
            Assert.Equal(eJobStatus.Complete, job.JobStatus);
        }

        /// <summary>
        /// An OpenAPI 5 device is asked for its jobs type by type; with no active job it gives an
        /// empty list, which Manual Monitoring must not take for a failure.
        /// </summary>
        [Fact]
        public void Version5DeviceWithNoActiveJobGivesAnEmptyJobList()
        {
            string file;
            DevInfo dev = RegisterSample("127.0.0.11", out file,
                text => Regex.Replace(text.Replace("Major=\"3\"", "Major=\"5\""), "<Jobs>.*</Jobs>", "<Jobs />", RegexOptions.Singleline));
            ArrayList jobList = new ArrayList();
            Assert.Equal(Form1.CERR_SUCCESS, dev.devComInstance.GetJobList(ref jobList));
            Assert.Empty(jobList);
        }

        [Fact]
        public void JobListShowsNoticedJobsAndClearsOnlyTheEndedOnes()
        {
            string file;
            DevInfo dev = RegisterSample("127.0.0.11", out file);
            File.WriteAllText(file, File.ReadAllText(file).Replace("<Jobs>", "<Jobs>"
                + "<Job JobID=\"1201\" DriverJobID=\"drv-1\" Type=\"Print\" DocName=\"a.pdf\" Copies=\"1\" Pages=\"1\" Status=\"Printing\" />"
                + "<Job JobID=\"1202\" DriverJobID=\"drv-2\" Type=\"Print\" DocName=\"b.pdf\" Copies=\"1\" Pages=\"1\" Status=\"Printing\" />"));
            SendNotice(dev.prnName, "drv-1");
            SendNotice(dev.prnName, "drv-2");
            Assert.True(WaitFor(() => Jobs(eJobListType.UnEnd, dev.devName).Length == 2));

            JobListDlg dlg = new JobListDlg(JobMonitor.Instance);
            dlg.Show();
            ListView list = (ListView)dlg.Controls["lv_jobList"];
            string monitoring = Form1.rs.GetString("ID_JobList_Monitoring");
            Assert.Equal(new[] { monitoring, monitoring }, Statuses(list, dev.devName));

            // JobMonitor's receiver refreshes the open list when the first job ends
            EndDeviceJob(file, 1201);
            Assert.True(WaitFor(() => Statuses(list, dev.devName).Contains(Form1.rs.GetString("ID_JobList_Complete"))));
            ((Button)dlg.Controls["btn_Clear"]).PerformClick();
            Assert.Equal(new[] { monitoring }, Statuses(list, dev.devName));
            dlg.Close();
            Assert.Empty(Jobs(eJobListType.End, dev.devName));
            Assert.Equal("drv-2", Assert.Single(Jobs(eJobListType.All, dev.devName)).DriverJobID);
        }
    }
}
