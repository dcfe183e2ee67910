/*
 * Checks job creation, status bookkeeping and storage in TorbeRixH.xml. The first test creates a
 * job through the singleton and sees a repeat request report no creation. It then finds the job
 * unended after Alert and ended after Complete, and finds it saved with its printer name. The
 * second test plants an unreadable copy of a stored job at the head of the file and builds a new
 * manager through its non-public constructor. It checks that the real job still loads, then
 * restores the file and removes the job.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    public class JobInfoManagerTests
    {
        [Fact]
        public void CreatedJobIsSavedAndEndsOnlyOnCompleteOrAbort()
        {
            DevInfo dev = new DevInfo();
            dev.devName = "JIM-Dev";
            dev.devAddress = "127.0.0.1";
            dev.prnName = "JIM-Printer";
            bool created = false;
            JobInfo job = JobInfoManager.Instance.CreateJobInfo(dev, "jim-1", ref created);
            Assert.True(created);
            // A second request with the same device and driver job ID reports that nothing was
            // created.
            JobInfoManager.Instance.CreateJobInfo(dev, "jim-1", ref created);
            Assert.False(created);

            job.JobStatus = eJobStatus.Alert;
            JobInfoManager.Instance.NotifyJobStatusChange(job);
            Assert.True(JobInfoManager.Instance.GetJobList(eJobListType.UnEnd).ContainsKey(job.ID.ToString()));
            job.JobStatus = eJobStatus.Complete;
            JobInfoManager.Instance.NotifyJobStatusChange(job);
            Assert.True(JobInfoManager.Instance.GetJobList(eJobListType.End).ContainsKey(job.ID.ToString()));

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Path.GetDirectoryName(typeof(JobInfoManager).Assembly.Location), "TorbeRixH.xml"));
            XmlNode saved = doc.SelectSingleNode("//JobInfo[@DriverJobID='jim-1']");
            Assert.NotNull(saved);
            Assert.Equal("JIM-Printer", saved.Attributes["PrnName"].Value);
        }

        [Fact]
        public void StoredJobThatCannotBeReadIsSkippedAndTheOthersLoad()
        {
            DevInfo dev = new DevInfo();
            dev.devName = "JIM-Dev";
            bool created = false;
            JobInfo job = JobInfoManager.Instance.CreateJobInfo(dev, "jim-2", ref created);
            string file = Path.Combine(TestEnv.ProgramDir, "TorbeRixH.xml");
            string saved = File.ReadAllText(file);
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                // CloneNode(false) copies the element with its attributes but no children. Setting
                // ID to 0 and removing CopyNum makes the copy unreadable, and prepending it places
                // it before the good entry.
                XmlElement bad = (XmlElement)doc.SelectSingleNode("//JobInfo[@DriverJobID='jim-2']").CloneNode(false);
                bad.SetAttribute("ID", "0");
                bad.RemoveAttribute("CopyNum");
                doc.DocumentElement.PrependChild(bad);
                doc.Save(file);

                // what the program's start loads
                JobInfoManager loaded = (JobInfoManager)Activator.CreateInstance(typeof(JobInfoManager), true);
                Assert.True(loaded.GetJobList(eJobListType.All).ContainsKey(job.ID.ToString()));
            }
            finally
            {
                File.WriteAllText(file, saved);
                JobInfoManager.Instance.RemoveJobInfo(job.ID);
            }
        }
    }
}
