/*
 * Holds the record of one job and the enums that classify it. JobInfo is a plain field bag with
 * each string field preset to empty and the status preset to Other, so readers such as the job
 * list can show those fields without null checks.
 */
namespace PSNv3
{
    /// <summary>
    /// One print, copy, fax or send job as the program follows it from its start to its end.
    /// </summary>
    public class JobInfo
    {
        /// <summary>
        /// JobListDlg sorts its rows by this value and looks it up, as a string, among the unended
        /// jobs, so it must be unique among the listed jobs.
        /// </summary>
        public int ID;
        /// <summary>
        /// The device's own job number, passed to JobDelete when the user cancels a job from the
        /// job list.
        /// </summary>
        public long JobID;
        public string DriverJobID = "";
        public eJobStatus JobStatus = eJobStatus.Other;
        public string strJobStatus = "";
        public eJobType JobType;
        public string strJobType = "";
        public string DocName = "";
        public string Comment = "";
        public string Destination = "";
        public string DevAddress = "";
        public string DevName = "";
        public string PrnName = "";
        public string EventTime = "";
        public string CreateTime = "";
        public string MessageID = "";
        public string ForceMessageID = "";
        public string AlertDetaile = "";
        public int CopyNum;
        public int OriginalNum;
        public int StatusDetail;
        public bool Display;
        public bool LockPrint;
        public bool ManualMonitoring;
        public bool Monitoring;
        public bool PcJob;
        public bool UncompFlag;
        public bool WithPrint;
        public bool ResumeFlag;
    }

    /// <summary>
    /// The job list takes texts from resources only for Complete and Abort; Alert and Other appear
    /// as their enum names.
    /// </summary>
    public enum eJobStatus
    {
        Complete = 0,
        Alert = 1,
        Abort = 2,
        Other = 3,
    }
    public enum eJobType
    {
        Unknown = 0,
        Print = 1,
        Copy = 2,
        Fax = 3,
        PcFax = 4,
        LockPrint = 5,
        SaveInUserBox = 6,
        ScanToUSB = 7,
        ScanToHDD = 8,
        ScanToEmail = 9,
        ScanToFTP = 10,
        ScanToSMB = 11,
        SendToScanServer = 12,
        iFax = 13,
        IpAddressFax = 14,
        SipFax = 15,
        UniversalSend = 16,
        MultiSend = 17,
        WebDAV = 18,
    }
    public enum eJobListType
    {
        All = 0,
        End = 1,
        UnEnd = 2,
    }
    public enum eCompJobMesID
    {
        PrintComplete = 0,
        CopyComplete = 1,
        FaxComplete = 2,
        SendComplete = 3,
        StrageComplete = 4,
    }
}
