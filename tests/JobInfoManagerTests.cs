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
    }
}
