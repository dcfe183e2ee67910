using System.Collections;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3
{
    /// <summary>
    /// What the forms and the monitor ask of a device, whichever way the program talks to it.
    /// </summary>
    public interface IDeviceCommunicator
    {
        string DevAddress { get; }
        cAuthCapability AuthCapability { get; }
        int OAPIMajorVersion { get; }
        int Connect();
        int Login();
        void Disconnect();
        int GetDeviceStatus();
        int CheckLoginError();
        bool MonitorJobStatus(JobInfo jobInfo, bool full);
        void Resume(JobInfo jobInfo);
        int JobDelete(long jobID);
        int GetJobList(ref ArrayList jobList);
        int SetJobIDReport(bool enable, bool overWrite);
        void AllReserveCancel();
    }

    /// <summary>
    /// Status of a device as the status dialog shows it. The order matters: the larger value is
    /// the worse status (KMPSNBDRapper), and Ready to Error equal Form1.PSN_STATUS_*.
    /// </summary>
    public enum DevStatus
    {
        NoConnect = 0,
        Ready = 1,
        Attention = 2,
        Caution = 3,
        Error = 4,
        Unknown = 5,
        Checking = 6,
    }

    /// <summary>
    /// Results of connecting and logging in, as Form1.LoginDevice takes them; equal to the
    /// Form1.CERR_* codes that Login() returns.
    /// </summary>
    public enum eConnResult
    {
        _ConnectError = 0,
        _NoError = 1,
        _ApiLoginError = 2,
        _ConnDelay = 3,
        _DestinationOptimization = 4,
        _AccountLock = 5,
    }

    public enum eAuthType
    {
        None = 0,
    }

    public struct sServerInfo
    {
        public short serverIndex;
        public string serverName;
    }
}
