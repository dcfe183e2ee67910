/*
 * Tests KMPSNBDRapper's status and job-list calls against device files written into a fresh folder
 * from TestEnv.NewDeviceDir, with one file named after the host address. Each test writes
 * key=value lines for the host before it calls. The retry test instead writes the file from a
 * second thread while GetJobInfoList is already running.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>KMPSNBDRapper over the SNMP device stand-in (a device file per host).</summary>
    public class SnmpDeviceTests
    {
        /// <summary>
        /// Each call makes a new empty device folder, so a file left by an earlier test is never
        /// read.
        /// </summary>
        private static void WriteDevice(string text)
        {
            File.WriteAllText(Path.Combine(TestEnv.NewDeviceDir(), "127.0.0.41.txt"), text);
        }

        /// <summary>
        /// For 9 and 4 the test expects Error, and for 5 and 11 it expects Caution.
        /// </summary>
        [Theory]
        [InlineData(9, 4, DevStatus.Error)]
        [InlineData(5, 11, DevStatus.Caution)]
        public void DevStatusIsTheWorseOfPrinterAndScanner(int printer, int scanner, DevStatus expected)
        {
            WriteDevice("PrinterStatus=" + printer + "\nScannerStatus=" + scanner + "\n");
            Assert.Equal((int)expected, KMPSNBDRapper.GetDevStatus("127.0.0.41"));
        }

        [Fact]
        public void JobListGivesTheDeviceJobs()
        {
            // Each Job line has nine pipe-separated fields. For the second job, 2, 22 and 23
            // become JobIndex, Type and JobStatus; 1002, 2300000, Tray 1 and Plan become
            // DriverJobID, StatusDetails, Destination and Name; 2 and 9 become DocCopyNumbers and
            // DocPageNumbers.
            WriteDevice("Job=1|20|30|1001|||Report|1|4\nJob=2|22|23|1002|2300000|Tray 1|Plan|2|9\n");
            ArrayList jobs = new ArrayList();
            Assert.True(KMPSNBDRapper.GetJobInfoList("127.0.0.41", ref jobs));
            Assert.Equal(2, jobs.Count);
            BDCDEVJOBINFO job = (BDCDEVJOBINFO)jobs[1];
            Assert.Equal(new uint[] { 2, 22, 23, 2, 9 }, new uint[] { job.JobIndex, job.Type, job.JobStatus, job.DocCopyNumbers, job.DocPageNumbers });
            Assert.Equal(new[] { "1002", "2300000", "Tray 1", "Plan" },
                new[] { job.DriverJobID, job.StatusDetails, job.Destination, Encoding.UTF8.GetString(job.Name).TrimEnd('\0') });
        }

        [Fact]
        public void DeviceThatAnswersOnARetryGivesItsJobList()
        {
            string dir = TestEnv.NewDeviceDir();
            KMPSNBDRapper.GetDevStatus("127.0.0.41");
            // the first try finds no device; the next, 100 ms on, finds it
            Thread answer = new Thread(() =>
            {
                // The 50 ms wait puts the file in place after the first try and before the retry.
                Thread.Sleep(50);
                File.WriteAllText(Path.Combine(dir, "127.0.0.41.txt"), "Job=1|20|30|1001|||Report|1|4\n");
            });
            answer.Start();
            ArrayList jobs = new ArrayList();
            Assert.True(KMPSNBDRapper.GetJobInfoList("127.0.0.41", ref jobs));
            // The writer thread is joined before the count is checked.
            answer.Join();
            Assert.Single(jobs);
        }

        [Fact]
        public void HostWithNoDeviceGivesNoJobListAndNoConnect()
        {
            TestEnv.NewDeviceDir();
            ArrayList jobs = new ArrayList();
            // no answer counts as a timeout: true, with no list
            Assert.True(KMPSNBDRapper.GetJobInfoList("127.0.0.41", ref jobs));
            // On a timeout, GetJobInfoList sets the list to null through ref, so a caller must
            // check for null even when it returns true.
            Assert.Null(jobs);
            Assert.Equal((int)DevStatus.NoConnect, KMPSNBDRapper.GetDevStatus("127.0.0.41"));
        }
    }
}
