using System.Collections;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3
{
    /// <summary>
    /// Base of the OpenAPI and SNMP communicators: holds the device and hands the jobs they
    /// report to the monitor's queues.
    /// </summary>
    public abstract class DevCommunicator : IDeviceCommunicator
    {
        protected DevInfo devInfo;
        protected string devAddress;
        protected cAuthCapability authCapability;
        protected int oapiMajorVer;

        public string DeviceName
        {
            get { return devInfo.devName; }
        }

        public string DevAddress
        {
            get { return devAddress; }
        }

        public cAuthCapability AuthCapability
        {
            get { return authCapability; }
        }

        public int OAPIMajorVersion
        {
            get { return oapiMajorVer; }
        }

        /// <summary>
        /// A job whose status changed, for JobMonitor.JobInfoReciever.
        /// </summary>
        public void PutJobInfo(JobInfo jobInfo)
        {
            JobInfoTable.Instance.put(jobInfo);
        }

        /// <summary>
        /// A job that the device reported by itself, for JobMonitor.JobIdReciever.
        /// </summary>
        public void PutJobID(JobInfo jobInfo)
        {
            JobIdTable.Instance.put(jobInfo);
        }

        public abstract int Connect();
        public abstract int Login();
        public abstract int Logout();
        public abstract int GetDeviceStatus();
        public abstract void Disconnect();
        public abstract bool MonitorJobStatus(JobInfo jobInfo, bool full);
        public abstract int JobDelete(long jobID);
        public abstract int GetJobList(ref ArrayList jobList);
        public abstract int SetJobIDReport(bool enable, bool overWrite);
        public abstract void Resume(JobInfo jobInfo);
        public abstract void AllReserveCancel();
        public abstract bool GetMiddleServerSettings(ref cGetMiddleServerSettingOPData data);
        public abstract int GetMonitoringJobNumber();

        public virtual int CheckLoginError()
        {
            return Form1.CERR_SUCCESS;
        }
    }
}
