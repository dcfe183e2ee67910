// Stand-in for the device maker's OpenAPI SDK: the client of one device. The device is a file
// (DeviceFile.cs), read again on every call; a watcher thread raises the job events. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using DRADEVIO.OpenApiSDKv3.Inner;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace DRADEVIO.OpenApiSDKv3.Outer
{
    public class OpenApiSDKv3
    {
        // Device codes given in the last ref int on failure (on success it is CConstDefine.TRUE).
        /// <summary>Connect: the device is locked.</summary>
        private const int CODE_LOCKED = 2;
        /// <summary>Connect: the device's SSL/TLS is not supported.</summary>
        private const int CODE_SSL_NOT_SUPPORTED = 3;
        /// <summary>Login: the account is not accepted.</summary>
        private const int CODE_ACCOUNT_REFUSED = 3;
        /// <summary>No device answers at the address, or not connected.</summary>
        private const int CODE_NO_ANSWER = 4;
        /// <summary>Connect: an OpenAPI login was given to a device without OpenAPI user authentication.</summary>
        private const int CODE_NO_USER_AUTH = 5;
        /// <summary>Login: the user is not accepted.</summary>
        private const int CODE_USER_REFUSED = 5;
        /// <summary>Login: the authentication server does not answer.</summary>
        private const int CODE_SERVER_ERROR = 7;
        /// <summary>The call failed; Get_LastOpenAPIError tells why.</summary>
        private const int CODE_FAULT = 10;
        /// <summary>Login: already logged in.</summary>
        private const int CODE_LOGIN_ALREADY = 20;

        /// <summary>Control edit type that must be entered, and meaning types of user name and password.</summary>
        private const string EDIT_MUST = "2";
        private const string MEANING_USERNAME = "2";
        private const string MEANING_PASSWORD = "3";

        public event EVENT_CALLBACK EventCallback;
        public event JOBID_CALLBACK JobIDCallback;

        /// <summary>
        /// A job whose end the device is asked to report.
        /// </summary>
        private class Trace
        {
            public long JobID;
            public string DriverJobID;
            public bool ByDriverJobID;
            public bool Error;
            public bool Done;
        }

        private readonly object sync = new object();
        /// <summary>The device's address, from the last successful Connect until DisConnect.</summary>
        private string address;
        private bool loggedIn;
        private string lastError = "";
        private bool jobIdListener;
        private bool jobTraceListener;
        private bool jobIdReport;
        private readonly List<Trace> traces = new List<Trace>();
        private readonly List<long> reportedJobIds = new List<long>();

        /// <summary>
        /// Starts the watcher that raises the job events (about once a second).
        /// </summary>
        public void Initialize()
        {
            Thread watcher = new Thread(this.Watch);
            watcher.IsBackground = true;
            watcher.Start();
        }

        public int Connect(cConnectionInf connection, ref cConnectOPData output, ref int devStatus, bool reConnect)
        {
            lastError = "";
            XmlElement device = DeviceFile.Load(connection.IPAddress);
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            string ssl = DeviceFile.Text(device, "Ssl");
            string user = DeviceFile.Text(device, "OpenApiUser");
            if (DeviceFile.Flag(device, "Locked"))
            {
                return Fail(CODE_LOCKED, "", ref devStatus);
            }
            if (ssl == "unsupported")
            {
                return Fail(CODE_SSL_NOT_SUPPORTED, "", ref devStatus);
            }
            if (user == "" && !string.IsNullOrEmpty(connection.ComInf.UserName))
            {
                return Fail(CODE_NO_USER_AUTH, "", ref devStatus);
            }
            if (user != "" && (connection.ComInf.UserName != user || connection.ComInf.Password != DeviceFile.Text(device, "OpenApiPassword")))
            {
                return Fail(CODE_FAULT, "OpenApiPasswordMismatch", ref devStatus);
            }
            output.ComInf.ModelName = DeviceFile.Text(device, "ModelName");
            output.ComInf.Ssl = ssl == "true";
            output.ComInf.ConnectVersionList = Version(device, connection.ComInf.ConnectVersionList);
            output.GetAuthCapaInf = DeviceFile.AuthCapability(device);
            lock (sync)
            {
                address = connection.IPAddress;
                loggedIn = false;
            }
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The device's product id, with the highest version asked for its product (an asked
        /// product id is a prefix of the device's) that the device has; with none, its own.
        /// </summary>
        private static cConnectVersionList Version(XmlElement device, cConnectVersionList asked)
        {
            cConnectVersion answer = new cConnectVersion();
            answer.ProductID = DeviceFile.Text(device, "ProductID");
            answer.ProtocolVersion.Major = (short)DeviceFile.Number(device, "Major");
            answer.ProtocolVersion.Minor = (short)DeviceFile.Number(device, "Minor");
            int own = answer.ProtocolVersion.Major * 100 + answer.ProtocolVersion.Minor;
            int best = -1;
            for (int i = 0; i < asked.ArraySize; i++)
            {
                cConnectVersion v = asked.ConnectVersion[i];
                int version = v.ProtocolVersion.Major * 100 + v.ProtocolVersion.Minor;
                if (!string.IsNullOrEmpty(v.ProductID) && answer.ProductID.StartsWith(v.ProductID) && version <= own && version > best)
                {
                    best = version;
                    answer.ProtocolVersion = v.ProtocolVersion;
                }
            }
            cConnectVersionList list = new cConnectVersionList();
            list.ArraySize = 1;
            list.ConnectVersion = new cConnectVersion[] { answer };
            return list;
        }

        public int Get_LastOpenAPIError(ref cLastOpenAPIError error)
        {
            error.ErrorDetails = lastError;
            return CConstDefine.TRUE;
        }

        public int DevRptNotifyJobId(int port, bool ssl, int timeOut, bool start)
        {
            jobIdListener = true;
            return CConstDefine.TRUE;
        }

        public int DevRptNotifyJobTrace(int port, bool ssl, int timeOut, bool start)
        {
            jobTraceListener = true;
            return CConstDefine.TRUE;
        }

        public int DeleteDevReptNotifyJobId(int port)
        {
            jobIdListener = false;
            return CConstDefine.TRUE;
        }

        public int DeleteDevReptNotifyJobTrace(int port)
        {
            jobTraceListener = false;
            return CConstDefine.TRUE;
        }

        public bool Login(cLoginInf login, ref cLoginOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            int code = device == null ? CODE_NO_ANSWER : loggedIn ? CODE_LOGIN_ALREADY : Authenticate(device, login);
            if (code != CConstDefine.TRUE)
            {
                Fail(code, code == CODE_FAULT ? "AuthAccessDenied" : "", ref devStatus);
                return false;
            }
            loggedIn = true;
            devStatus = CConstDefine.TRUE;
            return true;
        }

        /// <summary>
        /// Checks the login against the device's users and accounts: the user unless only the
        /// account is asked, the account unless only the user is. A middle-server device takes the
        /// user from the screen's values, all of its must-enter controls filled.
        /// </summary>
        private static int Authenticate(XmlElement device, cLoginInf login)
        {
            eComAuthType authType = DeviceFile.Word(DeviceFile.Text(device, "AuthType"), eComAuthType.None);
            bool middleServer = authType == eComAuthType.EXTAUTH || authType == eComAuthType.EXTSYNC;
            bool simple = DeviceFile.Word(DeviceFile.Text(device, "SimpleAuthentication"), eComOnOffEnabled.Off) == eComOnOffEnabled.On;
            string name = login.LoginAuthInf.User.UserName;
            string password = login.LoginAuthInf.User.Password;
            if (middleServer)
            {
                foreach (XmlElement control in device.SelectNodes("MiddleServerInfo/Control"))
                {
                    string value = Given(login.CustomSetting, DeviceFile.Text(control, "id"));
                    if (value == "" && DeviceFile.Text(control, "editType") == EDIT_MUST)
                    {
                        return CODE_USER_REFUSED;
                    }
                    if (DeviceFile.Text(control, "MeaningType") == MEANING_USERNAME)
                    {
                        name = value;
                    }
                    if (DeviceFile.Text(control, "MeaningType") == MEANING_PASSWORD)
                    {
                        password = value;
                    }
                }
            }
            if (login.LoginType != eLoginType.Track && authType != eComAuthType.None)
            {
                if (login.LoginAuthInf.User.UserType == eComUserType.PUBLIC && !middleServer)
                {
                    if (!DeviceFile.Flag(device, "Public"))
                    {
                        return CODE_USER_REFUSED;
                    }
                }
                else
                {
                    foreach (XmlElement server in device.SelectNodes("Server"))
                    {
                        if (authType == eComAuthType.SERVER && DeviceFile.Number(server, "Index") == login.LoginAuthInf.User.ServerIndex && DeviceFile.Flag(server, "Down"))
                        {
                            return CODE_SERVER_ERROR;
                        }
                    }
                    XmlElement user = Find(device, "User", name, simple ? null : password);
                    if (user == null)
                    {
                        return CODE_USER_REFUSED;
                    }
                    if (DeviceFile.Flag(user, "Denied"))
                    {
                        return CODE_FAULT;
                    }
                }
            }
            if (login.LoginType != eLoginType.Only && DeviceFile.Word(DeviceFile.Text(device, "TrackType"), eComAuthTrackType.None) != eComAuthTrackType.None)
            {
                if (Find(device, "Account", login.LoginAuthInf.Track.Name, login.LoginAuthInf.Track.Password) == null)
                {
                    return CODE_ACCOUNT_REFUSED;
                }
            }
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The User or Account element with the name and password (any password when null).
        /// </summary>
        private static XmlElement Find(XmlElement device, string tag, string name, string password)
        {
            foreach (XmlElement e in device.SelectNodes(tag))
            {
                if (DeviceFile.Text(e, "Name") == (name ?? "") && (password == null || DeviceFile.Text(e, "Password") == password))
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The first value given for a screen control.
        /// </summary>
        private static string Given(cCustomSetting setting, string id)
        {
            cControlValueList[] lists = setting.ValueListList.ValueList ?? new cControlValueList[0];
            for (int i = 0; i < setting.ValueListList.ArraySize && i < lists.Length; i++)
            {
                if (lists[i].Id == id && lists[i].ArraySize > 0 && lists[i].Value != null)
                {
                    return lists[i].Value[0] ?? "";
                }
            }
            return "";
        }

        public int Logout(ref int devStatus)
        {
            loggedIn = false;
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        public int DisConnect(ref int devStatus)
        {
            lock (sync)
            {
                address = null;
                loggedIn = false;
                traces.Clear();
            }
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        public int Set_JobID_Report(bool enable, bool overWrite, string ipAddress, int port, ref int devStatus)
        {
            if (Device() == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            jobIdReport = enable;
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        public int Get_DeviceStatus(ref cGetDeviceStatusOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            output.DeviceStatus.PrinterStatus = DeviceFile.Printer(device.SelectSingleNode("Printer"));
            output.DeviceStatus.ScannerStatus = DeviceFile.Scanner(device.SelectSingleNode("Scanner"));
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// Traces an active or ended job, by JobID or by DriverJobID.
        /// </summary>
        public int Reserve_EventReport(cTargetStatus target, string ipAddress, int port, ref int devStatus, ref CFault fault)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            Trace trace = new Trace();
            trace.ByDriverJobID = target.JobTrace.Type == eJobTraceType.DRIVERID;
            trace.JobID = target.JobTrace.JobID;
            trace.DriverJobID = target.JobTrace.DriverJobID;
            if (DeviceFile.FindJob(device, "Jobs", trace.ByDriverJobID, trace.JobID, trace.DriverJobID) == null &&
                DeviceFile.FindJob(device, "History", trace.ByDriverJobID, trace.JobID, trace.DriverJobID) == null)
            {
                fault.detail.Result.ErrorDetails = "JobInfoNotFoundJobID";
                return Fail(CODE_FAULT, "JobInfoNotFoundJobID", ref devStatus);
            }
            lock (sync)
            {
                traces.Add(trace);
            }
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// Cancels an active job: it goes to the head of the history, UserCanceled.
        /// </summary>
        public bool Delete_Job(eDeleteFactor factor, cComDeleteFlg deleteFlag, ref int devStatus)
        {
            lock (DeviceFile.Sync)
            {
                XmlElement device = Device();
                if (device == null)
                {
                    Fail(CODE_NO_ANSWER, "", ref devStatus);
                    return false;
                }
                XmlElement job = DeviceFile.FindJob(device, "Jobs", false, deleteFlag.DeleteNo, null);
                if (job == null)
                {
                    Fail(CODE_FAULT, "JobOperationNotFoundJobID", ref devStatus);
                    return false;
                }
                XmlElement history = device["History"] ?? (XmlElement)device.AppendChild(device.OwnerDocument.CreateElement("History"));
                job.SetAttribute("Result", "UserCanceled");
                history.PrependChild(job);
                DeviceFile.Save(device, address);
            }
            devStatus = CConstDefine.TRUE;
            return true;
        }

        public int Get_MiddleServer_Setting(cGetMiddleServerSettingIPData input, ref cGetMiddleServerSettingOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            output.GetMiddleServerInf = DeviceFile.MiddleServer(device);
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The active jobs of the type (ALL: every job), in the asked range (from 1).
        /// </summary>
        public int Get_Job_List(cGetJobListIPData input, ref cGetJobListOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            List<cJob> jobs = new List<cJob>();
            foreach (XmlElement e in device.SelectNodes("Jobs/Job"))
            {
                cJob job = DeviceFile.Job(e);
                if (input.JobType == eComJobType.ALL || job.KindOfJob.JobType == input.JobType)
                {
                    jobs.Add(job);
                }
            }
            cJob[] range = jobs.Skip((int)input.ObtainCondition.OffsetRange.Start - 1).Take((int)input.ObtainCondition.OffsetRange.Length).ToArray();
            output.JobList.ArraySize = (short)range.Length;
            output.JobList.Job = range;
            output.JobParaInf.ArraySize = (short)range.Length;
            output.JobParaInf.Job = (cJob[])range.Clone();
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The ended jobs of the type (ALL: every job), newest first, in the asked range (from 1).
        /// </summary>
        public int Get_Job_historyList(cGetJobhistoryListIPData input, ref cGetJobhistoryListOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            List<cJobHistory> jobs = new List<cJobHistory>();
            foreach (XmlElement e in device.SelectNodes("History/Job"))
            {
                cJobHistory job = DeviceFile.History(e);
                if (input.JobType == eComJobType.ALL || job.KindOfJob.JobType == input.JobType)
                {
                    jobs.Add(job);
                }
            }
            cJobHistory[] range = jobs.Skip((int)input.ObtainCondition.OffsetRange.Start - 1).Take((int)input.ObtainCondition.OffsetRange.Length).ToArray();
            output.JobhistoryList.ArraySize = (short)range.Length;
            output.JobhistoryList.JobHistory = range;
            output.JobhistoryParaInf.ArraySize = (short)range.Length;
            output.JobhistoryParaInf.JobHistory = (cJobHistory[])range.Clone();
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The status of an active job, by JobID or by DriverJobID.
        /// </summary>
        public int Get_Job_Status(cGetJobStatusIPData input, ref cGetJobStatusOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            XmlElement job = DeviceFile.FindJob(device, "Jobs", input.JobType == eComGetJobStatusType.DRIVERID, input.JobID, input.DriverJobID);
            if (job == null)
            {
                return Fail(CODE_FAULT, "JobInfoNotFoundJobID", ref devStatus);
            }
            output.JobStatus.JobID = DeviceFile.Number(job, "JobID");
            output.JobStatus.JobStatus = DeviceFile.Status(job);
            output.JobStatus.KindOfJob = DeviceFile.Kind(job);
            output.JobStatusParaInf = output.JobStatus;
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        public int Get_Device_General(ref cGetDeviceGeneralOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            output.GetGeneralInf.ProductName = DeviceFile.Text(device, "ProductName");
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        public int Get_Interface_Setting(ref cGetInterfaceSettingOPData output, ref int devStatus)
        {
            XmlElement device = Device();
            if (device == null)
            {
                return Fail(CODE_NO_ANSWER, "", ref devStatus);
            }
            output.GetInterfaceInf.Ethernet.MacAddress = DeviceFile.Text(device, "MacAddress");
            devStatus = CConstDefine.TRUE;
            return CConstDefine.TRUE;
        }

        /// <summary>
        /// The connected device as its file is now; null when not connected or no device answers.
        /// </summary>
        private XmlElement Device()
        {
            lastError = "";
            return DeviceFile.Load(address);
        }

        private int Fail(int code, string error, ref int devStatus)
        {
            devStatus = code;
            lastError = error;
            return CConstDefine.FALSE;
        }

        private void Watch()
        {
            while (true)
            {
                Thread.Sleep(1000);
                try
                {
                    WatchOnce();
                }
                catch (Exception ex)
                {
                    CLogWriter.WriteLog("OpenApiSDKv3 watcher: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// While the trace listener is on: Error (CheckJob) when a traced job's status turns to an
        /// error, Completed when it has left the active jobs for the history. While the job ID
        /// listener and Set_JobID_Report are on: each active job not reported before.
        /// </summary>
        private void WatchOnce()
        {
            List<cJobTrace> events = new List<cJobTrace>();
            List<cJobIDStatus> jobIds = new List<cJobIDStatus>();
            lock (sync)
            {
                bool tracing = jobTraceListener && traces.Count > 0;
                bool reporting = jobIdListener && jobIdReport;
                XmlElement device = tracing || reporting ? DeviceFile.Load(address) : null;
                if (device == null)
                {
                    return;
                }
                if (tracing)
                {
                    foreach (Trace trace in traces)
                    {
                        XmlElement job = DeviceFile.FindJob(device, "Jobs", trace.ByDriverJobID, trace.JobID, trace.DriverJobID);
                        if (job != null)
                        {
                            eComJobStatus status = DeviceFile.Status(job).Status;
                            bool error = status == eComJobStatus.ERROR || status == eComJobStatus.CHECK_JOB;
                            if (error && !trace.Error)
                            {
                                events.Add(TraceEvent(job, trace, status == eComJobStatus.CHECK_JOB ? eTraceStatus.CheckJob : eTraceStatus.Error));
                            }
                            trace.Error = error;
                            continue;
                        }
                        job = DeviceFile.FindJob(device, "History", trace.ByDriverJobID, trace.JobID, trace.DriverJobID);
                        if (job != null)
                        {
                            events.Add(TraceEvent(job, trace, eTraceStatus.Completed));
                            trace.Done = true;
                        }
                    }
                    traces.RemoveAll(t => t.Done);
                }
                if (reporting)
                {
                    foreach (XmlElement e in device.SelectNodes("Jobs/Job"))
                    {
                        cJobIDStatus jobId = new cJobIDStatus();
                        jobId.JobID = DeviceFile.Number(e, "JobID");
                        jobId.KindOfJob = DeviceFile.Kind(e);
                        if (!reportedJobIds.Contains(jobId.JobID))
                        {
                            reportedJobIds.Add(jobId.JobID);
                            jobIds.Add(jobId);
                        }
                    }
                }
            }
            foreach (cJobTrace trace in events)
            {
                EVENT_CALLBACK callback = EventCallback;
                if (callback != null)
                {
                    cEventArgs_Event args = new cEventArgs_Event();
                    args.StatusType = eStatusType.JOB_TRACE;
                    args.EventStatus = trace;
                    callback(this, args);
                }
            }
            foreach (cJobIDStatus jobId in jobIds)
            {
                JOBID_CALLBACK callback = JobIDCallback;
                if (callback != null)
                {
                    cEventArgs_JobID args = new cEventArgs_JobID();
                    args.JobIDStatus = jobId;
                    callback(this, args);
                }
            }
        }

        private static cJobTrace TraceEvent(XmlElement job, Trace trace, eTraceStatus status)
        {
            cJobTrace jt = new cJobTrace();
            jt.JobID = DeviceFile.Number(job, "JobID");
            jt.DriverJobID = DeviceFile.Text(job, "DriverJobID");
            jt.TraceStatus = status;
            jt.TraceType = trace.ByDriverJobID ? eComGetJobStatusType.DRIVERID : eComGetJobStatusType.JOBID;
            return jt;
        }
    }
}
