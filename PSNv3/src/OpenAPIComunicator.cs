/*
 * Drives one networked device through its own OpenApiSDKv3 object: it connects, logs in, lists
 * active jobs and job history, reserves job-trace events, and turns SDK callbacks into updates of
 * JobInfo objects that it hands to PutJobInfo or PutJobID. Jobs being watched sit in
 * monitoringJobList under lockObj. Every SDK call is bracketed by CheckLogin and CheckLogout,
 * which share a counted login, so nested calls log in only once. Devices matched by IsMirageM are
 * watched instead by polling threads that fill a PollingResource. The constructor must run first:
 * it picks listening ports, loads the XML lists and registers the callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRADEVIO.OpenApiSDKv3.Outer;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml;
using System.IO;
using System.Reflection;
using DRADEVIO.OpenApiSDKv3.Inner;
using System.Windows.Forms;
using System.Configuration;

namespace PSNv3
{
	/// <summary>
	/// Each instance serves the device in the DevInfo it was built with and owns its own SDK
	/// object, ports and monitoring list. The XML device lists and the port counters are static, so
	/// all instances in the process share them.
	/// </summary>
	public class OpenAPIComunicator : DevCommunicator
	{
		/// <summary>OpenAPI</summary>
		private OpenApiSDKv3 SDKv3;
		/// <summary>Event</summary>
		private EVENT_CALLBACK EvReg;
		/// <sumary>Job delegate registration by PCFax job</sumary>
		private JOBID_CALLBACK JobIDReg;
       
		/// <sumary>Job information list being monitored</sumary>
		private Hashtable monitoringJobList;
        ///<sumary>Job ID report registration timer object (PCFax job ID get is by  polling)</sumary>
        private System.Threading.Timer SetIdReportTimer;
		// This variable is for polling
        private bool JobIDReportTimerCreate = false;
        /// <summary>
        /// Period for the Job ID report timer, read from the JobIDReportPolling setting.
        /// System.Threading.Timer uses it in milliseconds for both the first delay and the repeat.
        /// </summary>
        private int SetJobIdReportInterval;

        // For Middle server
        private bool needUtherAuth = false;
		/// <summary>
		/// Raised only by SetAuthCapability, when the device reports a LOCAL, SERVER or ACCOUNT
		/// track type; nothing here lowers it, so it stays true for the life of the instance.
		/// needUtherAuth follows the same rule for the SJSYNC and SERVER auth types.
		/// </summary>
		private bool needAcountTrack = false;
		private eComAuthTrackType trackType;
		private string strtrackType;
		/// <summary>
		/// Auth and track types from the last successful connect. SetLoginType reads authType to
		/// choose the login mode when neither user auth nor account track applies.
		/// </summary>
		private eComAuthType authType;

        /// <summary>
        /// Number of entries requested per active job list call, from the ActiveJobNum setting. It
        /// is used both as the offset length and as the index end.
        /// </summary>
        private int activeJobInfoNum;
        /// <summary>
        /// History entries requested per call. NotifyEndStatus resets it on every call, to
        /// defaultHistoryJobInfoNum or twice that, so its current value depends on the last
        /// NotifyEndStatus call.
        /// </summary>
        private int historyJobInfoNum;
        private int defaultHistoryJobInfoNum;
        /// <summary>
        /// Trace lifetime sent with each job-trace reservation, parsed as a short from the
        /// JobTraceTimeOut setting.
        /// </summary>
        private short jobTraceTimeout;
        /// <summary>
        /// Protocol version agreed at connect time, 0 until then. It decides between the per-type
        /// job list calls and the single ALL call, and which send-mode field the job type mapping
        /// reads.
        /// </summary>
        private int MajorVer = 0;
        private int MinorVer = 0;

        // XMLPath
        private string XMLPath; 
        /// <summary>
        /// Full paths of the three XML files next to the executing assembly, built in
        /// SetDefineValue.
        /// </summary>
        private string XMLPPDevPath;
        private string XMLPPDevProductNamePath;

        //"KMPSNOAPIVER.xml Version Information"
		private readonly string _XMLFILWNAME = "KMPSNOAPIVER.xml";
        //"KMPSNPPDEV.xml PP devices"
        private readonly string _XMLPPDEVNAME = "KMPSNPPDEV.xml";
        //"PPProductName.xml PP device product names"
        private readonly string _XMLPPDEVPRODUCTNAME = "PPProductName.xml";

        /// <summary>
        /// Static lists that every new instance clears and refills from XML. They hold object ID
        /// fragments of polled devices, product-name fragments, and object ID fragments that cancel
        /// a product-name match.
        /// </summary>
        private static List<string> arIsMirageMDev = new List<string>();
        private static List<string> listPPDevProductName = new List<string>();
        private static List<string> listPPDevExcludeOID = new List<string>();

        /// <summary>
        /// Static counters that give each new instance its next candidate ports, so two instances
        /// in one process do not pick the same trace or Job ID port.
        /// </summary>
        private static int m_lJobTracePortTracker = 50000;
        private static int m_lJobIDPortTracker = 29000;

        /// <summary>
		/// Undefined character string
		/// </summary>
        private string UnknownString = "";

		/// <summary>
		/// PCFax job ID list
		/// </summary>
		private Queue pcFaxJobIDList = new Queue();

		/// <summary>
		/// String form of the track type. SetLoginType compares it with LOCAL as a second test next
		/// to the enum.
		/// </summary>
		private string strauthTrackType = "";
		/// <summary>
		/// Called by device connection status and poling function
		/// </summary>
		private string ModelName = "";

		/// <summary>
		/// Device connection flag
		/// </summary>
		private bool connected;

		/// <summary>
		/// Account track authentication type
		/// </summary>
		private eComAuthTrackType authTrackType;

		/// <summary>
		/// Polling thread running flag
		/// </summary>
		private bool processingPolling;

		/// <summary>
		/// Port for job trace events
		/// </summary>
		private int m_lJobTracePort;

		/// <summary>
		/// Port for job ID events
		/// </summary>
		private int m_lJobIDPort;

		/// <summary>
		/// Lock the monitoringJobList
		/// </summary>
		private Object lockObj = new Object();
		/// <summary>
		/// Pool of open API login calls
		/// </summary>
		private Queue loginPool = new Queue();
		/// <summary>
		/// Lock the loginPool
		/// </summary>
		private Object lockLogin = new Object();
		/// <summary>
		/// Jobs waiting for a polling watcher
		/// </summary>
		private Queue pollingPool = new Queue();
		/// <summary>
		/// JOBID_CALLBACK lock the usedJobList
		/// </summary>
		private Object jobIDCallBackSync = new Object();

        /// <summary>
        /// Job ID queue
        /// </summary>
        private Queue jobiDQueue = new Queue();

        /// <summary>
        /// Job history acquired by polling
        /// </summary>
        private cGetJobhistoryListOPData jobHistroyListPolling = new cGetJobhistoryListOPData();
        /// <summary>
        /// Active job list acquired by polling
        /// </summary>
        private cGetJobListOPData activeJobListPolling = new cGetJobListOPData();
        /// <summary>
        /// Lock the polling state
        /// </summary>
        private Object poolingLock = new Object();
        /// <summary>
        /// Polling result store
        /// </summary>
        private PollingResource pollingResource = new PollingResource();

        private int JobTracePort
        {
            get { return m_lJobTracePort; }
            set { m_lJobTracePort = value; }
        }

        private int JobIDPort
        {
            get { return m_lJobIDPort; }
            set { m_lJobIDPort = value; }
        }

		/// <summary>
		/// Order matters here. SetDefineValue runs before the XML loaders because it builds their
		/// file paths, and the SDK is created last, once the ports its callbacks report on are
		/// chosen. The instance also subscribes to the shared timeout manager, so every instance
		/// receives every timeout and TimeOutEvent filters by its own list.
		/// </summary>
		public OpenAPIComunicator(DevInfo info)
		{
			// Localized text that NotifyTimeoutStatus uses as the document name of a job that
			// never got one.
			UnknownString = Form1.rs.GetString("ID_Unknown");
			this.devInfo = info;
			this.devAddress = info.devAddress;
			// The Hashtable is keyed by JobInfo.ID; every read and write goes through lockObj.
			this.monitoringJobList = new Hashtable();
			this.SetDefineValue();
			TimeOutThreadManager.Instance.TimeOutEvent += new TimeOutThreadManager.ThreadEventHandler(this.TimeOutEvent);
            // Fills the static object ID list that IsMirageM reads when jobs start arriving.
            this.LoadIsMirageMDevs();

            // Assign new port nos. for each device(OaC instance)
            while (true)
            {
                // Post-increment: the field takes the current counter value and the counter moves
                // on. Trace from a fresh process: the first instance takes 50000 and the counter's
                // 50001 is bumped to 50002; the next instance takes 50002 and the counter goes
                // from 50003 to 50004. So 50001 and 50003 are never handed out. A busy port makes
                // the loop try the next one.
                m_lJobTracePort = m_lJobTracePortTracker++;
                // 50003 port no is in use by other function - block it
                // For artf359757
                if (m_lJobTracePortTracker == 50003 || m_lJobTracePortTracker == 50001)
                    m_lJobTracePortTracker = m_lJobTracePortTracker + 1;


                // Check if the port number is in use
                if (IsPortAvailable(m_lJobTracePort)) break;
            }

            // Same scheme for the Job ID port, counting up from 29000 with no ports skipped, until
            // a port appears in no current TCP connection and on no TCP or UDP listener.
            while (true)
            {
                m_lJobIDPort= m_lJobIDPortTracker++;

                // Check if the port number is in use
                if (IsPortAvailable(m_lJobIDPort)) break;
            }

            // Load Xml
            this.LoadPPDevs();

            SDKv3 = new OpenApiSDKv3();
			SDKInitialize();
		}
		#region 
		/// <summary>
		/// Calls the SDK's Initialize before attaching the callbacks, and keeps the delegate
		/// objects in fields for the life of this instance.
		/// </summary>
		private void SDKInitialize()
		{
			// OPENAPISDK_v.2.0 ,SDK Initialize is mandatory at first
			this.SDKv3.Initialize();
			this.EvReg = new EVENT_CALLBACK(this.EVENT_CALLBACK);
			this.SDKv3.EventCallback += this.EvReg;

			this.JobIDReg = new JOBID_CALLBACK(this.JOBID_CALLBACK);
			this.SDKv3.JobIDCallback += this.JobIDReg;
		}
		
		
        /// <summary>
        ///Add Port no here to check if is use by other Apps
        /// </summary>
        private bool IsPortAvailable(int port)
        {
            // Evaluate current system tcp connections. This is the same information provided
            // by the netstat command line application, just in .Net strongly-typed object
            // form.  We will look through the list, and if our port we would like to use
            // in our TcpClient is occupied, we will set isAvailable to false.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            // A port is busy if it is the local port of any active TCP connection or is held by
            // any active TCP or UDP listener. This is a snapshot: another process can still take
            // the port between this test and its use.
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();

            foreach (TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                if (tcpi.LocalEndPoint.Port == port)
                    return false;
            }

            // Are there any tcpListeners currently in use by services on the computer?
            IPEndPoint[] tcpListenerArray = ipGlobalProperties.GetActiveTcpListeners();
            foreach (IPEndPoint ep in tcpListenerArray)
            {
                if (ep.Port == port)
                {
                    return false;
                }
            }

            // Are there any udpListeners currently in use by services on the computer?
            IPEndPoint[] udpListenerArray = ipGlobalProperties.GetActiveUdpListeners();
            foreach (IPEndPoint ep in udpListenerArray)
            {
                if (ep.Port == port)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
		///Get IPAddress of this PSNV3 from Localhost Name
		/// </summary>
		private string GetIPAddress()
		{
			// Current Host Name	
			string hostName = "";

			// Resolves this host's own name and returns the first address that is not IPv6, as
			// text. It returns an empty string when the list is null or holds only IPv6 addresses.
			// The result goes with a listening port to the SDK's report registration calls.
			hostName = Dns.GetHostName();

			// Host Information List	
			IPHostEntry ipHostEntry = Dns.GetHostEntry(hostName);

			// Host IP Address List 	
			  IPAddress[] ipAddress = ipHostEntry.AddressList;

			if( ipAddress == null ){ return "";	                       //Process Interruption
			}
            //for Ipv6
            foreach (IPAddress ip in ipAddress)
            {
                // Order follows the resolver's address list, so on a host with several IPv4
                // addresses the first one listed is used.
                if (!IsV6Address(ip.ToString()))
                {
                    return ip.ToString();
                }
            }

            return "";

        }

        /// <summary>
        /// True only for text that parses as an IPv6 address. Unparsable text, IPv4 text and any
        /// exception all give false.
        /// </summary>
        public static bool IsV6Address(string source)
        {
            try
            {
                IPAddress ip = IPAddress.None;
                if (IPAddress.TryParse(source, out ip))
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }           
                else
                {
                    return false;
                }


            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region **Method Not Depending on Technical Standards**
        /// <summary>
        /// Connect to device
        /// </summary>
        public override int Connect()
		{
			// The connect request carries the device address, the timeout, the Open API login
			// credentials and the version list read from KMPSNOAPIVER.xml.
			cConnectionInf inputData;
			inputData = new cConnectionInf();
			SetConnectInputData(ref inputData);

			cConnectOPData outputData;
			outputData = new cConnectOPData();
			bool isReConnect = false;
			
			int status = CConstDefine.FALSE;
			int devStatus = 0;
			cLastOpenAPIError LastOpenAPIError = new cLastOpenAPIError();

			//Communication Parameter Setting(System information acquisition during login)
			for (int i = 0; i < 2; ++i)
			{
				// At most two attempts. devStatus 2, 3 or 5, or a password mismatch in the
				// last-error detail, stops retrying at once; any other failure waits 100 ms and
				// tries again.
				status = SDKv3.Connect(inputData, ref outputData, ref devStatus, isReConnect);
				
				// The model name is kept from any attempt that returns one, even a failed one,
				// because IsMirageM and the job list routing read it.
				if( !string.IsNullOrEmpty( outputData.ComInf.ModelName ) ){
					ModelName = outputData.ComInf.ModelName;
				}

				if (status == CConstDefine.FALSE)
				{
					// The last-error detail is read only for device statuses 10 and 15. For other
					// statuses LastOpenAPIError stays as newly constructed, and the mismatch tests
					// below do not match.
					if (devStatus == 10 || devStatus == 15)
					{
						SDKv3.Get_LastOpenAPIError(ref LastOpenAPIError);
					}

					if (devStatus == 3)
					{
						break;
					}
					if (devStatus == 5)
					{
						break;
					}
					if (devStatus == 2 || LastOpenAPIError.ErrorDetails == "OpenApiPasswordMismatch")
					{
						break;
					}
					Thread.Sleep(100);
				}
				else
				{
                    bool isSSL = outputData.ComInf.Ssl;
                    // Report listeners are registered on this instance's ports only after a
                    // successful connect, with SSL when the connection uses it. Job ID and job
                    // trace events then arrive on the ports chosen in the constructor.
                    SDKv3.DevRptNotifyJobId(m_lJobIDPort, isSSL, 180000, true);
                    SDKv3.DevRptNotifyJobTrace(m_lJobTracePort, isSSL, 180000, true);
                    break;

				}
			}
            
			// Result codes: 4 is kept for devStatus 4, for unlisted statuses, and for 10 or 15
			// without a password mismatch. 0 means connected. 2 means connected but the middle
			// server profile could not be read. The Form1 codes cover SSL/TLS unsupported, no user
			// auth, device lock and wrong password.
			int returnValue = 4;

			if (status == CConstDefine.FALSE)
			{

				switch (devStatus)
				{
					case 4:
						break;
					case 3:
						returnValue = Form1.CERR_CONNECT_SSLTLS_NOT_SUPPORTED;
						break;
					case 5:
						returnValue = Form1.CERR_CONNECT_NO_USER_AUTH;
						break;
					case 2:
						returnValue = Form1.CERR_CONNECT_LOCK;
						break;
					case 10:
						if (LastOpenAPIError.ErrorDetails == "OpenApiPasswordMismatch")
						{
							returnValue = Form1.CERR_CONNECT_PASSWORD;
						}
						break;
					case 15:
						if (LastOpenAPIError.ErrorDetails == "OpenApiPasswordMismatch")
						{
							returnValue = Form1.CERR_CONNECT_PASSWORD;
						}
						break;
					default:
						break;
				}
			}
			else
			{
				// Capability, version, server list and system object ID are copied first. The
				// version must be known before any job list call chooses its path.
				this.SetAuthCapability(outputData);
                this.SetUsedOpenApiVer(outputData);
                this.SetServerInfo(outputData);
				this.SetSysObjectInfo(outputData);
				returnValue = 0;
				connected = true;
				// External auth modes need the middle server profile. If three tries fail the
				// result becomes 2, while the connection stays open and connected stays true.
				if( outputData.GetAuthCapaInf.AuthType == eComAuthType.EXTAUTH || outputData.GetAuthCapaInf.AuthType == eComAuthType.EXTSYNC){
					bool ret;
					ret = GetMiddleServerSetting();
					if( !ret ) returnValue = 2;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// SetServerInfo
		/// </summary>
		/// <param name="outConnectData">Acquired device status</param>
		private void SetServerInfo(cConnectOPData outConnectData)
		{
			// Replaces the device's server list with the authentication servers reported at
			// connect, in device order. An ArraySize of 0 leaves the list empty.
			this.devInfo.serverList.Clear();
			for(int i = 0;i < outConnectData.GetAuthCapaInf.AuthenticationServerInfoList.ArraySize;i++){
				sServerInfo serverinf = new sServerInfo();
				serverinf.serverIndex = outConnectData.GetAuthCapaInf.AuthenticationServerInfoList.AuthenticationServerInfo[i].Index;
				serverinf.serverName = outConnectData.GetAuthCapaInf.AuthenticationServerInfoList.AuthenticationServerInfo[i].ServerName;
				devInfo.serverList.Add(serverinf);
			}
		}

		/// <summary>
		///Set Sysobject Id to devinfo instance
		/// </summary>
		/// <param name="outConnectData">Acquired device status</param>
		private void SetSysObjectInfo(cConnectOPData outConnectData)
		{
		    // Only the first connect version entry is used; with no entries, SysObjectId keeps its
		    // earlier value.
		    if (outConnectData.ComInf.ConnectVersionList.ArraySize > 0)
		        devInfo.SysObjectId = outConnectData.ComInf.ConnectVersionList.ConnectVersion[0].ProductID;
		}

		/// <summary>
		/// Log in
		/// </summary>
		public override int Login()
		{
			// The whole method holds one counted login, so the two fetch helpers below reuse it
			// through their own nested CheckLogin calls instead of logging in again. Model name
			// and MAC address change only when their fetch succeeds; otherwise the old values
			// stay.
			int statusCode = CheckLogin();
			//Get general device aquisition when the login is succeed

			if(statusCode == Form1.CERR_SUCCESS || statusCode == Form1.CERR_LOGIN_ALREADY){
				cGetDeviceGeneralOPData deviceGeneralOPData = new cGetDeviceGeneralOPData();
				if(GetGeneralDeviceInfo(ref deviceGeneralOPData)){
					devInfo.modelName = deviceGeneralOPData.GetGeneralInf.ProductName;
				}
				string macaddress = "";
				if(GetMacAddress(ref macaddress)){
					devInfo.macAddress = macaddress;
				}
			}
           
			CheckLogout();
			return statusCode;
		}

		/// <summary>
		/// Login to device
		/// </summary>
		/// <returns>
		/// Login result
		/// </returns>
		private int LoginDevice()
		{		
			//Reinforcement when direct connection not acquiring system info
			if (!connected)
			{
				// When not connected, Connect is attempted and its result is not checked; the SDK
				// Login below then reports any problem.
				Connect();				//Connect to device
			}

			int returnCode = 0;
			cLoginInf loginInf;
			loginInf = new cLoginInf();
			if (!SetLoginInfo(ref loginInf))
			{
				return Form1.CERR_LOGIN;						//Create login information failed
			}

			int devStatus = 0;
			cLoginOPData outLogin = new cLoginOPData();

			// Device status mapping: 3 and 5 mean not authenticated, 20 means a login already
			// exists, 10 with AuthAccessDenied means no rights on this device, and 7 means an
			// external server error. Status 10 with any other detail leaves returnCode at 0. Every
			// other status gives the generic CERR_LOGIN.
			if (!SDKv3.Login(loginInf, ref outLogin, ref devStatus))
			{
				//Preparation for settings error
				switch (devStatus)
				{
					case 5:
						returnCode = Form1.CERR_LOGIN_NOAUTHED;
						break;
					case 3:
						returnCode = Form1.CERR_LOGIN_NOAUTHED;
						break;
				    case 20:
						returnCode = Form1.CERR_LOGIN_ALREADY;	//Already logged in case
					    break;
					case 10:
						cLastOpenAPIError LastOpenAPIError;
						LastOpenAPIError = new cLastOpenAPIError();
						SDKv3.Get_LastOpenAPIError(ref LastOpenAPIError);
						if (LastOpenAPIError.ErrorDetails == "AuthAccessDenied")
						{
							returnCode = Form1.CERR_LOGIN_NOACCESS;		//Not having login privilege for target device
						}
						break;
					case 7:
						returnCode = Form1.CERR_LOGIN_NOSERVER;		//External server error
						break;
					default:
						returnCode = Form1.CERR_LOGIN;				//Error not specified
						break;
				}
			}
			else
			{
				returnCode = Form1.CERR_SUCCESS;					//Successfully logged in
			}
			return returnCode;
		}

		/// <summary>
		/// Log out
		/// </summary>
		/// <returns>
		/// Status code of the logout
		/// </returns>
		public override int Logout()
		{
			// Returns the SDK's device status from the logout, not a Form1 code; CheckLogout
			// passes it on to its caller.
			int devStaus = 0;
			SDKv3.Logout(ref devStaus);
			return devStaus;
		}

		/// <summary>
		/// Get device status
		/// </summary>
		/// <returns>
		/// Device status
		///</returns>
		public override int GetDeviceStatus()
		{
			// Returns 0 when the login or the SDK status call fails, otherwise the combined
			// printer and scanner code from JudgeDevStatus. The detail string that JudgeDevStatus
			// fills is not used here.
			int returnStatus = 0;
			int statusCode = 0;
			string statusDetail = "";
			cGetDeviceStatusOPData outDevStatInfo = new cGetDeviceStatusOPData();
            //Login API execution
            int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				//API acquisition status
				int status = SDKv3.Get_DeviceStatus(ref outDevStatInfo, ref statusCode);
				//
				if (status != CConstDefine.TRUE)
				{
					returnStatus = 0;
				}
				else
				{
					returnStatus = JudgeDevStatus(outDevStatInfo, ref statusDetail);
				}
			}

			CheckLogout();
			return returnStatus;
		}

		/// <summary>
		/// Disconnect from device
		/// </summary>
		public override void Disconnect()
		{
			// Teardown order: the listeners on this instance's ports are removed, the PCFax ID
			// history is cleared, and Job ID reporting is set to disabled for this host and port.
			// Only then is the connection dropped and connected cleared, so the next LoginDevice
			// reconnects.
			int statusCode = 0;

			// Delete monitoring event
			SDKv3.DeleteDevReptNotifyJobId(m_lJobIDPort);
			SDKv3.DeleteDevReptNotifyJobTrace(m_lJobTracePort);

			// Empty PCfax Job ID list
			pcFaxJobIDList.Clear();

			// Cancel PCFax monitoring events
			SDKv3.Set_JobID_Report(false, true, GetIPAddress(), m_lJobIDPort, ref statusCode);

			//Disconnect from device
			SDKv3.DisConnect(ref statusCode);
			connected = false;
        }
        #endregion
        #region Mirage M
        // NEW_MIRAGE_M_SUPPORT
        /// <summary>
        ///  Judge from the device lists loaded from XML
        /// </summary>
        public static bool IsMirageM(string sysObj, string modelName)
        {
            // A device counts as polled if its system object ID contains any fragment from
            // KMPSNPPDEV.xml. Otherwise the model name is checked against the product fragments.
            // The first fragment found gives true, unless the object ID contains an ExcludeOID
            // fragment, which gives false at once without trying later names. Example: with
            // product fragment "AB" and exclude fragment "1.2", model "AB 10" with object ID
            // "1.2.3" gives false. An empty fragment matches any string, because IndexOf of an
            // empty string returns 0.
            foreach (String sOID in arIsMirageMDev)
            {
                if (sysObj.IndexOf(sOID) >= 0)
                {
                    return true;
                }
            }
            // check for Product Name this checking is done to support new products added later
            // 5160 is not a M type but it has PP instance creation also 498x is M type supports ppr instance 
            foreach (String sModelName in listPPDevProductName)
            {
                if (modelName.IndexOf(sModelName) >= 0)
                {
                    foreach (String sExcludeOID in listPPDevExcludeOID)
                    {
                        if (sysObj.IndexOf(sExcludeOID) >= 0)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Event System
		/// <summary>
		/// Monitor Job Status
		/// </summary>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		/// <param name="full">
		/// Is search from job history
		/// </param>
		/// <returns>
		/// Is search from job list
		/// </returns>
		public override bool MonitorJobStatus(JobInfo jobInfo, bool full)
		{
            //Mirage M Job Monitor 
            if (IsMirageM(devInfo.SysObjectId, ModelName))
            {
                // Polled devices skip trace reservation. The job is listed, handed to a polling
                // watcher, and the method reports success at once.
                AddMonitoringJobInfo(jobInfo);

                PollingMonitorStart(jobInfo);
                return true;
            }

			int status = 0;

			// Login API execution
			int loginResult = CheckLogin();
			// This outer counted login keeps one session open across ReserveJobTrace and the
			// notify helpers, which each take and release nested logins.
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				// After a successful reservation the current status is read at once, because the
				// job may already be in error or finished before any trace event arrives. An error
				// or check-job status is reported; otherwise the history is searched for an end
				// record.
				status = ReserveJobTrace(ref jobInfo);
				if(status == Form1.CERR_JOB_ACTIVE){
					//If monitoring failed, try acquire from job history
					if(!NotifyErrorStatus(jobInfo))
						//History acquisition execution
						NotifyEndStatus(jobInfo);
				}else if(status == Form1.CERR_JOB_END){
					// A job the device no longer knows is looked up in history only during a full
					// check; otherwise nothing is reported for it.
					if(full)
						if( NotifyEndStatus(jobInfo) ){
						}
				}else if(status == Form1.CERR_JOB_DEV_LOCK){
					String strMes = Form1.rs.GetString("ID_M_DevLock");
					strMes = strMes.Replace("##DEVNAME",jobInfo.DevName);
					MessageBox.Show(strMes, Form1.rs.GetString("ID_MessageTitle"));

				}
			}else if(loginResult == CConstDefine.CERR_LOGIN_PASSWD_MISMATCH || loginResult == CConstDefine.CERR_LOGIN_COUNT_OUT){
				// A password mismatch or an exceeded login count marks the job aborted with
				// NoDevice, again only during a full check.
				if(full){
					NoConnectSet(jobInfo);
					PutJobInfo(jobInfo);
				}
			}
			CheckLogout();
			// True only when a trace reservation was made, so callers can tell whether trace
			// events will follow.
			if(status == Form1.CERR_JOB_ACTIVE){
				return true;
			}
			return false;
		}

		/// <summary>
		/// NoConnectSet
		/// </summary>
		/// <param name="jobinfo">
		/// NoConnectSet
		/// </param>
		private void NoConnectSet(JobInfo jobinfo)
		{
			// Shows the job as aborted and no longer uncompleted. EventTime uses the general "G"
			// format of the current culture: short date plus long time.
			jobinfo.JobStatus = eJobStatus.Abort;
			jobinfo.strJobStatus = eJobStatus.Abort.ToString();
			jobinfo.Display = true;
			jobinfo.EventTime = DateTime.Now.ToString("G");
			jobinfo.MessageID = "NoDevice";			//No device
			jobinfo.UncompFlag = false;
		}

		/// <summary>
		/// ReserveJobTrace
		/// </summary>
		/// <param name="jobInfo">
		/// ReserveJobTrace
		/// </param>
		/// <returns>
		/// ReserveJobTrace
		/// </returns>
		private int ReserveJobTrace(ref JobInfo jobInfo)
		{
			// Returns CERR_JOB_ACTIVE when the reservation succeeds, CERR_JOB_END when the device
			// does not know the job, and CERR_JOB_RESV when the device reports too many trace
			// requests. It returns 0 when login fails or every attempt fails.
			int status = 0;
	
			cTargetStatus joTrace;
			joTrace = new cTargetStatus();
			SetInputJobTraceData(ref joTrace, jobInfo);
				
			int statusCode = 0; 
			int count = 0;
			int reserveBusyCount = 0;				//Reserve busy
			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				// Every failed attempt increments count, busy or not, so at most four reservation
				// attempts are made. A device-lock failure also raises reserveBusyCount and waits
				// 10 s before the usual 100 ms pause.
				while (( count <= 3 ) && ( reserveBusyCount <= 6 ))        	//Maximum 3 reserve executions and maximum 6 busy timeouts
				{         
					CFault fault = new CFault(); // Container for Reserve_EventReport error info
					
					if(SDKv3.Reserve_EventReport(joTrace, GetIPAddress(), m_lJobTracePort, ref statusCode, ref fault) == CConstDefine.TRUE){
						// On success the job enters the monitoring list and a timeout thread keyed
						// by jobInfo.ID starts. TimeOutEvent later turns that thread's expiry into
						// an abort.
						AddMonitoringJobInfo(jobInfo);
						TimeOutThreadManager.Instance.StartNewTimeoutThread(jobInfo.ID);
						status = Form1.CERR_JOB_ACTIVE;
						break;
					}else{
						// Error details are read only for status codes 10 and 4; other codes
						// simply retry. The not-found detail is accepted from either the
						// last-error record or the fault returned by the call.
						if(statusCode == 10 || statusCode == 4){
							cLastOpenAPIError LastOpenAPIError;
							LastOpenAPIError = new cLastOpenAPIError();
							SDKv3.Get_LastOpenAPIError(ref LastOpenAPIError);
							if(LastOpenAPIError.ErrorDetails == "JobInfoNotFoundJobID" ||
                                fault.detail.Result.ErrorDetails == "JobInfoNotFoundJobID")
							{
								CLogWriter.WriteLog("Inside ReserveJobTrace before JobInfoNotFoundJobID ,JobID:" + jobInfo.JobID.ToString() + ",TraceStatus:" + jobInfo.JobStatus);
								status = Form1.CERR_JOB_END;
								break;	//Job doesn't exist
							}
							else if(LastOpenAPIError.ErrorDetails == "GeneralDuringDeviceLock"){
								reserveBusyCount++;
								//Stand by with busy timeout
								System.Threading.Thread.Sleep(10 * 1000);				
							}else if(LastOpenAPIError.ErrorDetails == "JobInfoTraceRequestOver"){
								status = Form1.CERR_JOB_RESV;
								break;								
							}
						}
						count++;
						//Stand by to retry
						System.Threading.Thread.Sleep(100);				
					}

				}
			}
			
			CheckLogout();
			return status;
		}

		/// <summary>
		/// Job Cancel
		/// </summary>
		/// <param name="jobID">
		/// Job ID
		/// </param>
		public override int JobDelete(long jobID)
		{
			// Deletes one job by its device job ID. Returns CMD_SUCCESS when the job is deleted,
			// CERR_JOB_EXIST_NON when the device reports no such job, and CMD_ERR for any other
			// failure or a failed login.
			int status = Form1.CMD_ERR;
			int statusCode = 0;
			cComDeleteFlg opJobDel;
			opJobDel = new cComDeleteFlg();
			opJobDel.DeleteAll = false;
			opJobDel.DeleteNo = jobID;

			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){

				// DeleteAll is false, so only the job named in DeleteNo is deleted.
				if(!SDKv3.Delete_Job(eDeleteFactor.SPECIFIED_JOB, opJobDel, ref statusCode)){
					cLastOpenAPIError LastOpenAPIError;
					LastOpenAPIError = new cLastOpenAPIError();
					SDKv3.Get_LastOpenAPIError(ref LastOpenAPIError);
					if (LastOpenAPIError.ErrorDetails == "JobOperationNotFoundJobID")
					{
						status = Form1.CERR_JOB_EXIST_NON;//job doesn't exist
					}
					else
					{
						status = Form1.CMD_ERR;
					}
				}else{
					status = Form1.CMD_SUCCESS;
				}

			}
            
			CheckLogout();
			return status;
		}
		#endregion
		#region(get job list)
		/// <summary>
		/// Acquire general device
		/// </summary>
		/// <param name="jobList">Job list</param>
		/// <returns>Acquisition result</returns>
		public override int GetJobList(ref ArrayList jobList)
		{
			// Appends converted entries to the caller's list without clearing it first. On failure
			// the list is left untouched and the error code is returned.
			int status = Form1.CMD_SUCCESS;

			// Create the first argument call API data
			cGetJobListOPData opdata = new cGetJobListOPData();

			// Acquire job list
			status = GetActiveJobListOffset(ref opdata);
			if(status == Form1.CMD_SUCCESS){
				for (int listCount = 0; listCount < opdata.JobList.ArraySize; listCount++)
				{
					JobInfo jbInfo = CreateJobInfoFromActiveJob(opdata.JobList.Job[listCount]);
					if(jbInfo != null)
						jobList.Add(jbInfo);
				}
			}
			return status;
		}

		/// <summary>
		/// SetJobIDReport
		/// </summary>
		/// <param name="enable">
		/// SetJobIDReport Enable
		/// </param>
		/// <param name="overWrite">
		/// SetJobIDReport OverWrte
		/// </param>
		/// <returns>
		/// SetJobIDReport
		/// </returns>
		public override int SetJobIDReport(bool enable, bool overWrite)
		{
			// Enables or disables Job ID reports to this host's address and the Job ID port, and
			// returns the SDK status code.
			int statusCode = 0;
			int loginResult = CheckLogin();

			SDKv3.Set_JobID_Report(enable, overWrite, GetIPAddress(), m_lJobIDPort, ref statusCode);

			// Disabling also stops and releases the re-registration timer.
			if (!enable && this.JobIDReportTimerCreate)
			{
				this.SetIdReportTimer.Dispose();
				JobIDReportTimerCreate = false;
			}

			// Timer life cycle: an enable with overwrite and no timer starts one. Each tick calls
			// back here with overWrite false, which refreshes the registration but never starts a
			// second timer.
			if (enable == true)
			{
				// First time(overWrite is false) dont set Timer It was set outside SetJobIDReport()
				if (overWrite == true && !JobIDReportTimerCreate)
				{
					this.SetJobIDReportTimer();
				}
			}


			CheckLogout();
			return statusCode;
		}

		#endregion

		#region Resume
		/// <summary>
		/// resume by left time on the way
		/// </summary>
		/// <param name="jobinfo">resume jod</param>
		public override void Resume(JobInfo jobinfo)
		{
			// An active job is monitored again as a full check; a job no longer active is searched
			// in history. If neither finds it, the job is dropped from JobInfoManager and
			// JobMonitor. The counted login spans both branches.
			bool result = false;

			//Login Success
			int statusCode = CheckLogin();
			if(statusCode == Form1.CERR_SUCCESS || statusCode == Form1.CERR_LOGIN_ALREADY)
			{
				if(CheckActiveJobExist(jobinfo))
				{
					result = true;
					this.MonitorJobStatus(jobinfo, true);
				}
				else
				{
					result = NotifyEndStatus(jobinfo);
				}
			}

			CheckLogout();

			//job does not exist though top monitor
			if(!result)
			{
				JobInfoManager.Instance.RemoveJobInfo(jobinfo.ID);
				JobMonitor.Instance.RemoveMonitorJob(jobinfo);
			}
		}

		/// <summary>
		/// Check Active Job Exist
		/// </summary>
		/// <param name="jobinfo">Object JobInfo</param>
		/// <returns>Job exist flag</returns>
		private bool CheckActiveJobExist(JobInfo jobinfo)
		{
			// Device jobs are matched on JobID, compared as strings. PC jobs are matched on
			// DriverJobID, the key they are traced by. If the job list cannot be fetched, the job
			// counts as not existing.
			bool result = false;
			cGetJobListOPData opdata = new cGetJobListOPData();
			bool pcJob = jobinfo.PcJob;

			//Acquire job list
			if(GetActiveJobListOffset(ref opdata) == Form1.CMD_SUCCESS)
			{
				for (int i = 0; i < opdata.JobList.ArraySize; i++)
				{
					if(!pcJob)
					{
						if(opdata.JobList.Job[i].JobID.ToString() == jobinfo.JobID.ToString())
						{
							result = true;
							break;
						}
					}
					else
					{
						if(opdata.JobList.Job[i].KindOfJob.JobDetail.DriverJobID == jobinfo.DriverJobID)
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}
        #endregion
        #region **Internal Methods**
		/// <summary>
		/// Fills the connect request from devAddress and devInfo. The 180000 timeout is the same
		/// value Connect uses for the report listeners.
		/// </summary>
		private void SetConnectInputData(ref cConnectionInf inConnectData)
		{
			inConnectData.IPAddress = devAddress;											//Device IP address
			inConnectData.ComInf.TimeOut = 180000;											//Communication timeout
			inConnectData.ComInf.UserName = devInfo.openApiLoginName;						//Open API communication user name
			inConnectData.ComInf.Password = devInfo.openApiLoginPassword;					//Open API communication user password
			SetUseOpenApiVer(ref inConnectData);											//Open API version  in use (Same as provided to test device of VP-SDK)
		}

		/// <summary>
		/// Set authentication power of device
		/// </summary>
		/// <param name="outConnectData">Acquired device status</param>
		private void SetAuthCapability(cConnectOPData outConnectData)
		{
			// Copies the device's authentication capability into devInfo and into fields. Only
			// EXTAUTH marks the middle server as enabled, while Connect fetches the middle server
			// profile for both EXTAUTH and EXTSYNC.
			this.devInfo.DevPublicEnable = outConnectData.GetAuthCapaInf.Public;
			if(outConnectData.GetAuthCapaInf.AuthType == eComAuthType.EXTAUTH){
				this.devInfo.EnableMidleServer = true;
			}else{
				this.devInfo.EnableMidleServer = false;
			}
			this.authType = outConnectData.GetAuthCapaInf.AuthType;
			this.trackType = outConnectData.GetAuthCapaInf.TrackType;
			this.strtrackType = outConnectData.GetAuthCapaInf.strTrackType;

			// These two flags are only ever raised here, so a later connect cannot lower them.
			// SetLoginType ORs them with the user's own settings.
			if(outConnectData.GetAuthCapaInf.AuthType == eComAuthType.SJSYNC || outConnectData.GetAuthCapaInf.AuthType == eComAuthType.SERVER){
				this.needUtherAuth = true;
			}
			if(outConnectData.GetAuthCapaInf.TrackType == eComAuthTrackType.LOCAL || outConnectData.GetAuthCapaInf.TrackType == eComAuthTrackType.SERVER ||
				outConnectData.GetAuthCapaInf.TrackType == eComAuthTrackType.ACCOUNT){
				this.needAcountTrack = true;
			}

			this.authTrackType = outConnectData.GetAuthCapaInf.TrackType;
			this.strauthTrackType = outConnectData.GetAuthCapaInf.strTrackType;
            this.authCapability = outConnectData.GetAuthCapaInf;
            this.devInfo.SimpleAuthenticationForApplication = 
                outConnectData.GetAuthCapaInf.SimpleAuthenticationForApplication;
            this.devInfo.strSimpleAuthenticationForApplication =
                outConnectData.GetAuthCapaInf.strSimpleAuthenticationForApplication;
		}

		/// <summary>
		/// Acquire middle server settings
		/// </summary>
		/// <returns>Result</returns>
		private bool GetMiddleServerSetting()
		{
			// Asks for the profile in Form1.lang up to three times, 100 ms apart. On success the
			// output is stored in devInfo.MiddleServerInfo and true is returned.
			bool Ret = false;

			cGetMiddleServerSettingIPData middleServerIn = new cGetMiddleServerSettingIPData();
			middleServerIn.Language = Form1.lang;
			cGetMiddleServerSettingOPData middleServerOut = new cGetMiddleServerSettingOPData();

			int Status = 0;
			int Count = 0;
			while(Count < 3){
				SDKv3.Get_MiddleServer_Setting(middleServerIn, ref middleServerOut, ref Status);
				if( Status == CConstDefine.TRUE ){
					Ret = true;
					devInfo.MiddleServerInfo = middleServerOut;
					break;
				}
				Count ++;
				System.Threading.Thread.Sleep(100);
			}
			return Ret;
		}

		/// <summary>
		/// SetUsedOpenApiVer
		/// </summary>
		/// <param name="outConnectData">
		/// SetUsedOpenApiVer
		/// </param>
		private void SetUsedOpenApiVer(cConnectOPData outConnectData)
		{
            // The first entry of the device's version list sets MajorVer and MinorVer, and the
            // major number is also copied to the inherited oapiMajorVer.
            if (outConnectData.ComInf.ConnectVersionList.ArraySize > 0)
            {
                MajorVer = outConnectData.ComInf.ConnectVersionList.ConnectVersion[0].ProtocolVersion.Major;
                MinorVer = outConnectData.ComInf.ConnectVersionList.ConnectVersion[0].ProtocolVersion.Minor;
            }
            else
            {
                // 2.0 is the fallback when the device sends no version entry, which puts
                // SetLoginType and GetSendJobType on their version-2 rules.
                MajorVer = 2;
                MinorVer = 0;
            }
            oapiMajorVer = MajorVer;
		}

		private void SetUseOpenApiVer(ref cConnectionInf inConnectData)
		{
			// If KMPSNOAPIVER.xml cannot be read, LoadConnectVersion swallows the error and this
			// new, empty list object is sent.
			cConnectVersionList ConnectVerList = new cConnectVersionList();
			LoadConnectVersion(ref ConnectVerList);
			inConnectData.ComInf.ConnectVersionList = ConnectVerList;
        }


        /// <summary>
        /// Prepare authentication information to be connected to
        /// </summary>
        /// <returns>
        /// Setting result of authentication information
        /// </returns>
        private bool SetLoginInfo(ref cLoginInf loginInfo)
		{
			// The login type is chosen first. User and department credentials are then always
			// copied, even when the chosen type disables them.
			SetLoginType(ref loginInfo);

			loginInfo.LoginAuthInf.User.UserName = devInfo.userName;
			loginInfo.LoginAuthInf.User.Password = devInfo.userPassword;
			loginInfo.LoginAuthInf.Track.Name = devInfo.departmentName;
			loginInfo.LoginAuthInf.Track.Password = devInfo.departmentPassword;

			loginInfo.CommonGUIFlg.UsingCommonGui = eComGUIUsing.DISABLE;
            // devInfo.authServerIndex is passed only for SERVER auth.
            if ((authType == eComAuthType.SERVER))
            {
				SetServerInfo(ref loginInfo);
			}

			// Custom settings go with the login whenever the middle server is enabled for the
			// device or the user chose middle server auth.
			if (devInfo.EnableMidleServer || devInfo.bAuthToMiddleServer)
			{
				loginInfo.CustomSetting = devInfo.customSetting;
			}
			//EnableMIB
			loginInfo.bAuthMiddleServer = devInfo.bAuthToMiddleServer;

            loginInfo.SimpleAuthenticationForApplication = devInfo.SimpleAuthenticationForApplication;
            loginInfo.strSimpleAuthenticationForApplication = devInfo.strSimpleAuthenticationForApplication;
			return true;
		}

		/// <summary>
		/// SetLoginType
		/// </summary>
		/// <param name="loginInfo">
		/// Login Information
		/// </param>
		private void SetLoginType(ref cLoginInf loginInfo)
		{
			// Let U be needUtherAuth or userAuthEnable, and T be needAcountTrack or
			// accountTrackEnable. U and T: All with a general user. U alone: Only, general. T
			// alone: below version 3, All with a public user; from version 3, Track with the user
			// disabled. Neither: Only, general for EXTAUTH and EXTSYNC, public otherwise. Example:
			// T alone at MajorVer 5 gives Track, a public user, user auth off.
			if( ( ( this.needUtherAuth || this.devInfo.userAuthEnable ) &&
				( this.needAcountTrack || this.devInfo.accountTrackEnable ) ) ){

				loginInfo.LoginType = eLoginType.All;
				loginInfo.LoginAuthInf.UserEnable = true;
				loginInfo.LoginAuthInf.TrackEnable = true;
				loginInfo.LoginAuthInf.User.UserType = eComUserType.GENERAL;

				// The LOCAL-track downgrade on version 2 is tested twice, on the enum and on its
				// string, so either form turns All into Only with tracking off.
				if(this.authTrackType == eComAuthTrackType.LOCAL && MajorVer == 2){
					//user auth connection is not allowed
					//Modified to support SJSYNC - existing check had strauthTrackType checkeing added -  
					loginInfo.LoginType = eLoginType.Only;
					loginInfo.LoginAuthInf.UserEnable = true;
					loginInfo.LoginAuthInf.TrackEnable = false;
				}
                //modified to support Sjsync ver2.0 Start
                if (this.strauthTrackType == eComAuthTrackType.LOCAL.ToString() && MajorVer == 2)
                {
                    //user auth connection is not allowed
                    //Modified to support SJSYNC
                    loginInfo.LoginType = eLoginType.Only;
                    loginInfo.LoginAuthInf.UserEnable = true;
                    loginInfo.LoginAuthInf.TrackEnable = false;
                }
                //modified to support Sjsync ver2.0 End
            }
			else if((this.needUtherAuth || this.devInfo.userAuthEnable) && !(this.needAcountTrack || this.devInfo.accountTrackEnable)){
				loginInfo.LoginType = eLoginType.Only;
				loginInfo.LoginAuthInf.UserEnable = true;
				loginInfo.LoginAuthInf.TrackEnable = false;
				loginInfo.LoginAuthInf.User.UserType = eComUserType.GENERAL;
			}
			else if(!(this.needUtherAuth || this.devInfo.userAuthEnable) && (this.needAcountTrack || this.devInfo.accountTrackEnable)){
				if ( MajorVer < 3 ){
					loginInfo.LoginType = eLoginType.All;
					loginInfo.LoginAuthInf.User.UserType = eComUserType.PUBLIC;
					loginInfo.LoginAuthInf.UserEnable = true;
					loginInfo.LoginAuthInf.TrackEnable = true;
				}else{
					loginInfo.LoginType = eLoginType.Track;
					loginInfo.LoginAuthInf.User.UserType = eComUserType.PUBLIC;
					loginInfo.LoginAuthInf.UserEnable = false;
					loginInfo.LoginAuthInf.TrackEnable = true;
				}
			}
			else if(authType == eComAuthType.EXTAUTH || authType == eComAuthType.EXTSYNC){
				loginInfo.LoginType = eLoginType.Only;
				loginInfo.LoginAuthInf.UserEnable = true;
				loginInfo.LoginAuthInf.TrackEnable = false;
				loginInfo.LoginAuthInf.User.UserType = eComUserType.GENERAL;
			}else{
				loginInfo.LoginType = eLoginType.Only;
				loginInfo.LoginAuthInf.UserEnable = true;
				loginInfo.LoginAuthInf.TrackEnable = false;
				loginInfo.LoginAuthInf.User.UserType = eComUserType.PUBLIC;
			}
			// Final override: a public user who did not enable user auth always logs in as PUBLIC,
			// whatever branch ran above.
			if(this.devInfo.isPublicUser && !this.devInfo.userAuthEnable){
				loginInfo.LoginAuthInf.User.UserType = eComUserType.PUBLIC;
			}
		}

		/// <summary>
		/// SetServerInfo
		/// </summary>
		/// <param name="loginInfo">
		/// Login Information
		/// </param>
		private void SetServerInfo(ref cLoginInf loginInfo)
		{
			loginInfo.LoginAuthInf.User.ServerIndex = this.devInfo.authServerIndex;
		}

		/// <summary>
		/// Judge device status
		/// </summary>
		/// <param name="dsop">Device status information</param>
		/// <returns>Device status</returns>
		private int JudgeDevStatus(cGetDeviceStatusOPData dsop, ref string statusDetail)
		{
			// Each side is mapped twice: first from the enum state, then from the string state. A
			// matching string replaces the enum result, and if neither matches the code stays 0.
			// Caution normally means offline, but paper empty for manual feed, by enum or by
			// string, counts as online.
			int returnValue = 0;
			int priCode = 0;
			int sCode = 0;
			switch (dsop.DeviceStatus.PrinterStatus.State)
			{
				case eDevicePrinterStatus.ATTENTION:
					priCode =  Form1.PSN_STATUS_WARMING;
					break;
				case eDevicePrinterStatus.CAUTION:
					priCode =  Form1.PSN_STATUS_OFF_LINE;
					if(dsop.DeviceStatus.PrinterStatus.Detail == eComDeviceStatusDetail.VIP_PaperEmptyForManualFeed)
					{
						priCode = Form1.PSN_STATUS_ON_LINE;
					}
					if(dsop.DeviceStatus.PrinterStatus.strDetail == "PaperEmptyManual" )
					{
						priCode = Form1.PSN_STATUS_ON_LINE;
					}
					break;
				case eDevicePrinterStatus.ERROR1:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.ERROR2:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.FATAL:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.NOT_READY:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.READY:
					priCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}
			switch(dsop.DeviceStatus.PrinterStatus.strState){
				case "Attention":
					priCode =  Form1.PSN_STATUS_WARMING;
					break;
				case "Caution":
					priCode =  Form1.PSN_STATUS_OFF_LINE;
					if(dsop.DeviceStatus.PrinterStatus.Detail == eComDeviceStatusDetail.VIP_PaperEmptyForManualFeed)
					{
						priCode = Form1.PSN_STATUS_ON_LINE;
					}
					if(dsop.DeviceStatus.PrinterStatus.strDetail == "PaperEmptyManual" )
					{
						priCode = Form1.PSN_STATUS_ON_LINE;
					}
					break;
				case "Error1":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Error2":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Fatal":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "NotReady":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Ready":
					priCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}

			switch (dsop.DeviceStatus.ScannerStatus.State)
			{
				case eDeviceScannerStatus.ATTENTION:
					sCode = Form1.PSN_STATUS_WARMING;
					break;
				case eDeviceScannerStatus.CAUTION:
					sCode = Form1.PSN_STATUS_OFF_LINE;				
					break;
				case eDeviceScannerStatus.ERROR1:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.ERROR2:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.FATAL:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.NOT_READY:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.READY:
					sCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}
			switch(dsop.DeviceStatus.ScannerStatus.strState){
				case "Attention":
					sCode = Form1.PSN_STATUS_WARMING;
					break;
				case "Caution":
					sCode = Form1.PSN_STATUS_OFF_LINE;				
					break;
				case "Error1":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Error2":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Fatal":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "NotReady":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Ready":
					sCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}

			// Software evaluation device status difference
			if (priCode > sCode)
            {
				// The larger numeric code wins and ties go to the scanner, so which state
				// dominates depends on the numeric order of the Form1 PSN_STATUS constants.
				returnValue = priCode;
				statusDetail = dsop.DeviceStatus.PrinterStatus.Detail.ToString();
				// The detail is the enum name, but when the enum holds -1 and a detail string is
				// present, the device's string is used instead.
				if(((int)dsop.DeviceStatus.PrinterStatus.Detail) == -1 &&
					!string.IsNullOrEmpty(dsop.DeviceStatus.PrinterStatus.strDetail)){
					statusDetail = dsop.DeviceStatus.PrinterStatus.strDetail;
				}
			}
			else
			{
				returnValue = sCode;
				statusDetail = dsop.DeviceStatus.ScannerStatus.Detail.ToString();
				if(((int)dsop.DeviceStatus.ScannerStatus.Detail) == -1 &&
					!string.IsNullOrEmpty(dsop.DeviceStatus.ScannerStatus.strDetail)){
					statusDetail = dsop.DeviceStatus.ScannerStatus.strDetail;
				}
			}
			
			return returnValue;
		}
		/// <summary>
		/// Judge device status(without identification of consumable goods)
		/// </summary>
		/// <param name="dsop">Device status information</param>
		/// <returns>Device status</returns>
		private int JudgeDevStatusDetaile(cGetDeviceStatusOPData dsop, ref string statusDetail)
		{
			// Same mapping as JudgeDevStatus but without the manual-feed paper-empty exception, so
			// Caution always maps to offline. GetDeviceErrorDetail uses it to fill in an error
			// detail.
			int returnValue = 0;
			int priCode = 0;
			int sCode = 0;

			switch (dsop.DeviceStatus.PrinterStatus.State)
			{
				case eDevicePrinterStatus.ATTENTION:
					priCode =  Form1.PSN_STATUS_WARMING;
					break;
				case eDevicePrinterStatus.CAUTION:
					priCode =  Form1.PSN_STATUS_OFF_LINE;
					break;
				case eDevicePrinterStatus.ERROR1:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.ERROR2:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.FATAL:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.NOT_READY:
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDevicePrinterStatus.READY:
					priCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}
            switch (dsop.DeviceStatus.PrinterStatus.strState)
            {
				case "Attention":
					priCode =  Form1.PSN_STATUS_WARMING;
					break;
				case "Caution":
					priCode =  Form1.PSN_STATUS_OFF_LINE;
					break;
				case "Error1":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Error2":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Fatal":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "NotReady":
					priCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Ready":
					priCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}

			switch (dsop.DeviceStatus.ScannerStatus.State)
			{
				case eDeviceScannerStatus.ATTENTION:
					sCode = Form1.PSN_STATUS_WARMING;
					break;
				case eDeviceScannerStatus.CAUTION:
					sCode = Form1.PSN_STATUS_OFF_LINE;				
					break;
				case eDeviceScannerStatus.ERROR1:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.ERROR2:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.FATAL:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.NOT_READY:
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case eDeviceScannerStatus.READY:
					sCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}
			switch(dsop.DeviceStatus.ScannerStatus.strState){
				case "Attention":
					sCode = Form1.PSN_STATUS_WARMING;
					break;
				case "Caution":
					sCode = Form1.PSN_STATUS_OFF_LINE;				
					break;
				case "Error1":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Error2":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Fatal":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "NotReady":
					sCode = Form1.PSN_STATUS_ERROR;
					break;
				case "Ready":
					sCode = Form1.PSN_STATUS_ON_LINE;
					break;
			}

			if (priCode > sCode)
			{
				returnValue = priCode;
				statusDetail = dsop.DeviceStatus.PrinterStatus.Detail.ToString();
				if(((int)dsop.DeviceStatus.PrinterStatus.Detail) == -1 &&
					!string.IsNullOrEmpty(dsop.DeviceStatus.PrinterStatus.strDetail)){
					statusDetail = dsop.DeviceStatus.PrinterStatus.strDetail;
				}
			}
			else
			{
				returnValue = sCode;
				statusDetail = dsop.DeviceStatus.ScannerStatus.Detail.ToString();
				if(((int)dsop.DeviceStatus.ScannerStatus.Detail) == -1 &&
					!string.IsNullOrEmpty(dsop.DeviceStatus.ScannerStatus.strDetail)){
					statusDetail = dsop.DeviceStatus.ScannerStatus.strDetail;
				}
			}
			
			return returnValue;
		}
        #region Get Active List
        /// <summary>
        /// Get active job list
        /// </summary>
        /// <param name="opData">
        /// Job information list
        /// </param>
        /// <returns>
        /// Acquisition result
        /// </returns>
        public int GetActiveJobListOffset(ref cGetJobListOPData opData)
		{
            // Non-polled devices at protocol major version 5 or later are listed one job type at a
            // time by GetActiveJobListOffset50; all others get a single ALL request.
            if (!IsMirageM(devInfo.SysObjectId, ModelName) && MajorVer >= 5 && MinorVer >= 0)
            {
                return GetActiveJobListOffset50(ref opData);
            }
			int status = Form1.CMD_ERR;
			int statusCode = 0;

			// The single ALL request asks for entries 1 through activeJobInfoNum by offset. The
			// index range and specified number are filled with matching values, though OFFSET is
			// the type chosen.
			cGetJobListIPData ipData = new cGetJobListIPData();
			ipData.JobType = eComJobType.ALL;
			ipData.ObtainCondition.Type = eComObtainType.OFFSET;
			ipData.ObtainCondition.OffsetRange.Start = 1;
            ipData.ObtainCondition.OffsetRange.Length = activeJobInfoNum;
			ipData.ObtainCondition.SpecifiedNo = 1;
			ipData.ObtainCondition.IndexRange.Start = 1;
            ipData.ObtainCondition.IndexRange.End = activeJobInfoNum;

			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				// Returns CMD_ERR when the login or the SDK call fails; opData then holds whatever
				// the SDK left in it.
				if(SDKv3.Get_Job_List(ipData, ref opData, ref statusCode) == CConstDefine.FALSE){
				    status = Form1.CMD_ERR;
				}else{
				    status = Form1.CMD_SUCCESS;
				}
			}

			CheckLogout();
			return status;
		}
        /// <summary>
        /// Get active job list by each job type
        /// </summary>
        /// <param name="opData"></param>
        /// <returns></returns>

        public int GetActiveJobListOffset50(ref cGetJobListOPData opData)
        {
            // Queries each of the ten job types separately with the same offset window and joins
            // the results in type order, keeping JobList and JobParaInf aligned index by index.
            // The window applies per type, so with ActiveJobNum 20 up to 200 jobs can come back.
            int status = Form1.CMD_ERR;
            int statusCode = 0;

            cGetJobListIPData ipData = new cGetJobListIPData();
            ipData.JobType = eComJobType.ALL;
            ipData.ObtainCondition.Type = eComObtainType.OFFSET;
            ipData.ObtainCondition.OffsetRange.Start = 1;
            ipData.ObtainCondition.OffsetRange.Length = activeJobInfoNum;
            ipData.ObtainCondition.SpecifiedNo = 1;
            ipData.ObtainCondition.IndexRange.Start = 1;
            ipData.ObtainCondition.IndexRange.End = activeJobInfoNum;

            int loginResult = CheckLogin();
            if ((loginResult == CConstDefine.CERR_SUCCESS) || (loginResult == CConstDefine.CERR_LOGIN_ALREADY))
            {
                ipData.JobType = eComJobType.ALL;

                // Job Type list to Scan all jobs
                eComJobType[] jobType =
                {
                    eComJobType.PRINT,
                    eComJobType.FAX_TRANSMIT,
                    eComJobType.FAX_RECEIVE,
                    eComJobType.SCAN_TO_ME,
                    eComJobType.COPY,
                    eComJobType.BOX,
                    eComJobType.DOCUMENTS,
                    eComJobType.SCAN_TO_HDD,
                    eComJobType.SEND,
                    eComJobType.iFAX
                };
                
                int count = jobType.GetLength(0);
                
                List<cJob> ActiveJobList = new List<cJob>();
                List<cJob> ActiveJobListPara = new List<cJob>();
                // A failed type is skipped. status becomes CMD_SUCCESS if any type answers, and
                // stays CMD_ERR if every type fails or the login fails.
                foreach (eComJobType type in jobType)
                {
                    cGetJobListOPData typeOpData = new cGetJobListOPData();
                    ipData.JobType = type;
                    if (SDKv3.Get_Job_List(ipData, ref typeOpData, ref statusCode) == CConstDefine.FALSE)
                    {
                        // A type the device does not list leaves the result of the others.
                    }
                    else
                    {
                        status = Form1.CMD_SUCCESS;

                        int index = 0;
                        foreach (cJob job in typeOpData.JobList.Job)
                        {
                            ActiveJobList.Add(typeOpData.JobList.Job[index]);
                            // Each job is paired with the parameter entry at the same index, so
                            // the device is relied on to return as many parameter entries as jobs
                            // for each type.
                            ActiveJobListPara.Add(typeOpData.JobParaInf.Job[index]);
                            index++;
                        }
                        
                    }
                }
                // NOTE:COPY Modified Start
                opData.JobList.Job = new cJob[ActiveJobList.Count];
                // The output arrays are rebuilt even when every type failed, which gives empty
                // arrays with ArraySize 0 after a successful login.
                opData.JobParaInf.Job = new cJob[ActiveJobListPara.Count];
                // A device that answered for any type has given its list, though it may be empty.
                short retLen = 0;
                foreach (cJob job in ActiveJobList)
                {
                    opData.JobList.Job[retLen] = ActiveJobList[retLen];
                    opData.JobParaInf.Job[retLen] = ActiveJobListPara[retLen];
                    status = Form1.CMD_SUCCESS;
                    retLen++;
                }
                // ArraySize is the short count of entries copied.
                opData.JobList.ArraySize = retLen;
                opData.JobParaInf.ArraySize = retLen;
                // NOTE:COPY Modified End
            }
         

            CheckLogout();
            return status;
        }
        #endregion

        
        /// <summary>
        /// Create job information from acquired job list
        /// </summary>
        /// <param name="aJob">
        /// Job information
        /// </param>
        /// <returns>
        /// Job information
        /// </returns>
        private JobInfo CreateJobInfoFromActiveJob(cJob aJob)
		{
			// Builds a fresh JobInfo from one active-list entry. The type comes from GetJobType
			// and GetJobTypeString, and a multi-destination flag overrides both forms with
			// MultiSend.
			JobInfo jbInfo = new JobInfo();
			jbInfo.JobID = aJob.JobID;

			DateTime nowTime = System.DateTime.Now;

			jbInfo.OriginalNum = aJob.JobNumber.DocumentNumber;
			jbInfo.CopyNum = aJob.JobNumber.CopyNumber;
			string direct = "";
			if(aJob.SendDestination.DirectAddress != null){
				direct = aJob.SendDestination.DirectAddress;
			}
			jbInfo.JobType = GetJobType(aJob.KindOfJob,jbInfo,direct,aJob.SendDestination.MultiDestination);
			jbInfo.strJobType = GetJobTypeString(aJob.KindOfJob,jbInfo,direct,aJob.SendDestination.MultiDestination);
			if(aJob.SendDestination.MultiDestination == true){
				jbInfo.JobType = eJobType.MultiSend;
				jbInfo.strJobType = eJobType.MultiSend.ToString();
			}
			// CreateTime is hour and minute without zero padding, so 9:05 becomes "9:5".
			jbInfo.CreateTime = aJob.JobTime.CreateTime.Hour.ToString() + ":" + aJob.JobTime.CreateTime.Minute.ToString();
			// LockPrint, PcFax and Print count as PC jobs, which makes trace reservations and
			// status queries use the driver job ID.
			if(jbInfo.JobType == eJobType.LockPrint || jbInfo.JobType == eJobType.PcFax || jbInfo.JobType == eJobType.Print){
				jbInfo.PcJob = true;
			}else{
				jbInfo.PcJob = false;
			}

			jbInfo.EventTime = nowTime.ToString("G");
			jbInfo.LockPrint = aJob.KindOfJob.JobDetail.LockJob;
			// Document names of locked PC prints are masked.
			if(jbInfo.PcJob && jbInfo.LockPrint){
				jbInfo.DocName = "********";
			}else{
				jbInfo.DocName = aJob.JobCommonMode.JobName;
			}

/////////////////
			if( aJob.KindOfJob.JobType == eComJobType.COPY || 
				(int)aJob.KindOfJob.JobType == 0 || aJob.KindOfJob.JobType == eComJobType.FAX_RECEIVE)
            {
				// For copy, FAX_RECEIVE and job type value 0, the destination is the output tray,
				// unless the sub send mode is BOX, where the send destination is used. The tray's
				// enum name is replaced by the device's string when the enum says Unidentified.
				if( aJob.KindOfJob.JobDetail.SubSendMode == eComSendMode.BOX)
                {
					if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
						aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
						aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
                    {
						jbInfo.Destination = aJob.SendDestination.TempInfo; 
					}
					else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT)
                    {
						jbInfo.Destination = aJob.SendDestination.DirectAddress;
					}
				}
				else
				{
					jbInfo.Destination = aJob.PaperOutput.ToString();
					if(!string.IsNullOrEmpty(aJob.strPaperOutput) && jbInfo.Destination == eComOutputTrayID.Unidentified.ToString()){
						jbInfo.Destination = aJob.strPaperOutput;
					}
				}
			}else//SEND
			{
				// Other types use the address-book text for numbered, group and private-group
				// addresses, and the direct address otherwise. Any other kind leaves Destination
				// unset here.
				if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
                {
					jbInfo.Destination = aJob.SendDestination.TempInfo; 
				}
				else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT)
				{
					jbInfo.Destination = aJob.SendDestination.DirectAddress;
				}
			}
			// Box saves and locked prints always take the send destination, overriding the tray
			// chosen above.
			if(jbInfo.JobType == eJobType.SaveInUserBox || jbInfo.JobType == eJobType.LockPrint)
			{
				if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
				{
					jbInfo.Destination = aJob.SendDestination.TempInfo; 
				}
				else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT)
				{
					jbInfo.Destination = aJob.SendDestination.DirectAddress;
				}
			}
			// Fallbacks apply in order: multi and universal sends show "-", a null or empty
			// destination shows "********", and the external memory marker is replaced by its
			// localized text.
			if(jbInfo.JobType == eJobType.UniversalSend || jbInfo.JobType == eJobType.MultiSend)
			{
				jbInfo.Destination = "-";
			}
			if(jbInfo.Destination == null || jbInfo.Destination == ""){
				jbInfo.Destination = "********";
			}
			if( jbInfo.Destination == "ext.memory" ){
				jbInfo.Destination = Form1.rs.GetString("ID_Destination_ExtMemory");
			}
///////////////////

			jbInfo.DevAddress = this.devInfo.devAddress;
			jbInfo.DevName = this.devInfo.devName;
			jbInfo.Display = true;
			jbInfo.DriverJobID = aJob.KindOfJob.JobDetail.DriverJobID;
			// WithPrint is only ever set to true, from either the enum or its string form.
			if(aJob.WithPrint.Enable == eComOnOffEnabled.ON || aJob.WithPrint.strEnable == eComOnOffEnabled.ON.ToString())
			{
				jbInfo.WithPrint = true;
			}
			return jbInfo;
		}

		/// <summary>
		/// Get job type
		/// </summary>
		/// <param name="kondJob">Job information</param>
		/// <param name="jobinfo">Job information</param>
		/// <returns>Job type</returns>
		private eJobType GetJobType(cKindOfJob kondJob, JobInfo jobinfo, string destination, bool multiDestination)
		{
			// Maps the device's job kind to a display type. For PRINT, a locked job takes
			// precedence over box, box over fax, and fax over plain print. FAX_TRANSMIT falls back
			// to Fax when the send mode gives Unknown; SEND and SCAN_TO_ME keep whatever
			// GetSendJobType returns. Kinds not listed, such as FAX_RECEIVE, give Unknown.
			eJobType returnJobtype = eJobType.Unknown;

			switch (kondJob.JobType)
			{
				case eComJobType.COPY:
					returnJobtype = eJobType.Copy;
					break;
				case eComJobType.PRINT:
					if ((kondJob.JobDetail.LockJob == true))
					{
						returnJobtype = eJobType.LockPrint;
					}
					else if (kondJob.JobDetail.SendMode == eComSendMode.BOX)
					{
						returnJobtype = eJobType.SaveInUserBox;
					}
					else if (kondJob.JobDetail.SendMode == eComSendMode.FAX || kondJob.JobDetail.SubSendMode == eComSendMode.FAX)
					{
						returnJobtype = eJobType.PcFax;
					}
					else
					{
						returnJobtype =  eJobType.Print;
					}
					break;
				case eComJobType.SEND:
					returnJobtype = GetSendJobType(kondJob, jobinfo, destination, multiDestination);
					break;
				case eComJobType.FAX_TRANSMIT:
					returnJobtype = GetSendJobType(kondJob, jobinfo, destination, multiDestination);
                    if (returnJobtype == eJobType.Unknown)
                    {
                        returnJobtype = eJobType.Fax;
                    }
					break;
				case eComJobType.SCAN_TO_ME:
					returnJobtype = GetSendJobType(kondJob, jobinfo, destination, multiDestination);
					break;
				case eComJobType.BOX:
					returnJobtype = eJobType.SaveInUserBox;
					if(kondJob.JobDetail.LockJob == true)
					{
						returnJobtype = eJobType.LockPrint;
					}
					break;
				default:
					returnJobtype = eJobType.Unknown;
					break;
			}
			return returnJobtype;
		}

		/// <summary>
		/// Get job status string
		/// </summary>
		/// <param name="kondJob">Job information</param>
		/// <param name="jobinfo">Job information</param>
		/// <returns>Job type string</returns>
		private string GetJobTypeString(cKindOfJob kondJob, JobInfo jobinfo, string destination, bool multiDestination)
		{
			// String twin of GetJobType, keyed on the device's own type string. An unrecognized
			// string is returned as is, not as Unknown.
			string returnJobtype = eJobType.Unknown.ToString();

			switch (kondJob.strJobType)
			{
				case "Copy":
					returnJobtype = eJobType.Copy.ToString();
					break;
				case "Print":
					if ((kondJob.JobDetail.LockJob == true))
					{
						returnJobtype = eJobType.LockPrint.ToString();
					}
					else if (kondJob.JobDetail.strSendMode == "Box")
					{
						returnJobtype = eJobType.SaveInUserBox.ToString();
					}
					else if (kondJob.JobDetail.strSendMode == "Fax" || kondJob.JobDetail.strSubSendMode == "Fax")
					{
						returnJobtype = eJobType.PcFax.ToString();
					}
					else
					{
						returnJobtype =  eJobType.Print.ToString();
					}
					break;
				case "Send":
					returnJobtype = GetSendJobTypeString(kondJob, jobinfo, destination, multiDestination);
					break;
				case "FaxSend":
					returnJobtype = GetSendJobTypeString(kondJob, jobinfo, destination, multiDestination);
					if(returnJobtype == "Unknown")
						returnJobtype = eJobType.Fax.ToString();
					break;
				case "Scan":
					returnJobtype = GetSendJobTypeString(kondJob, jobinfo, destination, multiDestination);
					break;
				case "Box":
					returnJobtype = eJobType.SaveInUserBox.ToString();
					if(kondJob.JobDetail.LockJob == true)
					{
						returnJobtype = eJobType.LockPrint.ToString();
					}
					break;
				default:
					returnJobtype = kondJob.strJobType;
					break;
			}
			return returnJobtype;
		}

		/// <summary>
		/// Get send job type
		/// </summary>
		/// <param name="kindJob">Job information</param>
		/// <param name="jobinfo">Job information</param>
		/// <returns>Job type</returns>
		private eJobType GetSendJobType(cKindOfJob kindJob, JobInfo jobinfo, string destination, bool multiDestination)
		{
			// Versions 2.x and 3.0 read SendMode. Other versions read SubSendMode for
			// single-destination jobs when it holds a value other than -1, else SendMode. Fax-like
			// modes give PcFax when the JobInfo is already Print or PcFax, so PC faxes keep that
			// class. UNDEFINED means a multi-destination send.
			eJobType sentTye = eJobType.Unknown;
			eComSendMode sendMode = eComSendMode.UNDEFINED;

			if(MajorVer == 3 && MinorVer == 0)
			{
				sendMode = kindJob.JobDetail.SendMode;
			}
			else if(MajorVer == 2)
			{
				sendMode = kindJob.JobDetail.SendMode;
			}
			else
			{
				if(!multiDestination)
				{
					if( (int)kindJob.JobDetail.SubSendMode != -1 )
					{
						sendMode = kindJob.JobDetail.SubSendMode;
					}
					else
					{
						sendMode = kindJob.JobDetail.SendMode;
					}
				}
				else
				{
					sendMode = kindJob.JobDetail.SendMode;
				}
			}

			switch (sendMode)
			{
				case eComSendMode.BOX:
					// The destination text decides between USB and HDD. Callers with no
					// destination pass "", which gives ScanToHDD.
					if (destination == "ext.memory")
					{
						sentTye = eJobType.ScanToUSB;
					}
					else
					{
						sentTye = eJobType.ScanToHDD;
					}
					break;
				case eComSendMode.EMAIL:
					sentTye = eJobType.ScanToEmail;
					break;
				case eComSendMode.FAX:
					if (jobinfo.JobType == eJobType.Print || jobinfo.JobType == eJobType.PcFax)
					{
						sentTye = eJobType.PcFax;
					}
					else
					{
						sentTye = eJobType.Fax;
					}
					break;
				case eComSendMode.FTP:
					sentTye = eJobType.ScanToFTP;
					break;
				case eComSendMode.SCAN_SERVER:
					sentTye = eJobType.SendToScanServer;
					break;
				case eComSendMode.IFAX:
					if (jobinfo.JobType == eJobType.Print || jobinfo.JobType == eJobType.PcFax)
					{
						sentTye = eJobType.PcFax;
					}
					else
					{
						sentTye = eJobType.iFax;
					}
					break;
				case eComSendMode.IPADDRESSFAX:
					if (jobinfo.JobType == eJobType.Print || jobinfo.JobType == eJobType.PcFax)
					{
						sentTye = eJobType.PcFax;
					}
					else
					{
						sentTye = eJobType.IpAddressFax;
					}
					break;
				case eComSendMode.SIPFAX:
					if (jobinfo.JobType == eJobType.Print || jobinfo.JobType == eJobType.PcFax)
					{
						sentTye = eJobType.PcFax;
					}
					else
					{
						sentTye = eJobType.SipFax;
					}
					break;
				case eComSendMode.SMB:
					sentTye = eJobType.ScanToSMB;
					break;
				case eComSendMode.UNIVERSALSEND:
					sentTye = eJobType.UniversalSend;
					break;
				case eComSendMode.UNDEFINED: //Identify the multi destination send
                    sentTye = eJobType.MultiSend;
                    break;
                case eComSendMode.WEBDAV:   
                    sentTye = eJobType.WebDAV;
                    break;
				default:
					sentTye = eJobType.Unknown;
					break;
			}
			// The multi-destination flag overrides any send mode.
			if (multiDestination)
			{
				sentTye = eJobType.MultiSend;
			}
			return sentTye;
		}

		/// <summary>
		/// Get send job type string
		/// </summary>
		/// <param name="kindJob">Job information</param>
		/// <param name="jobinfo">Job information</param>
		/// <returns>Job type string</returns>
		private string GetSendJobTypeString(cKindOfJob kindJob, JobInfo jobinfo, string destination, bool multiDestination)
		{
			// String form of GetSendJobType. "Unidentified" plays the role of -1 for the sub send
			// mode, and an unknown mode string is returned unchanged.
			string sentTye = "";
			string sendMode = "None";

			if(MajorVer == 3 && MinorVer == 0)
			{
				sendMode = kindJob.JobDetail.strSendMode;
			}
			else if(MajorVer == 2)
			{
				sendMode = kindJob.JobDetail.strSendMode;
			}
			else
			{
				if(!multiDestination)
				{
					if( kindJob.JobDetail.strSubSendMode != "Unidentified" )
					{
						sendMode = kindJob.JobDetail.strSubSendMode;
					}
					else
					{
						sendMode = kindJob.JobDetail.strSendMode;
					}
				}
				else
				{
					sendMode = kindJob.JobDetail.strSendMode;
				}
			}
			switch (sendMode)
			{
				case "Box":
					if (destination == "ext.memory")
					{
						sentTye = eJobType.ScanToUSB.ToString();
					}
					else
					{
						sentTye = eJobType.ScanToHDD.ToString();
					}
					break;
				case "Email":
					sentTye = eJobType.ScanToEmail.ToString();
					break;
				case "Fax":
					if (jobinfo.strJobType == "Print" || jobinfo.strJobType == "PcFax")
					{
						sentTye = eJobType.PcFax.ToString();
					}
					else
					{
						sentTye = eJobType.Fax.ToString();
					}
					break;
				case "Ftp":
					sentTye = eJobType.ScanToFTP.ToString();
					break;
				case "ScanServer":
					sentTye = eJobType.SendToScanServer.ToString();
					break;
				case "Ifax":
					if (jobinfo.strJobType == "Print" || jobinfo.strJobType == "PcFax")
					{
						sentTye = eJobType.PcFax.ToString();
					}
					else
					{
						sentTye = eJobType.iFax.ToString();
					}
					break;
				case "IPAddressFax":
					if (jobinfo.strJobType == "Print" || jobinfo.strJobType == "PcFax")
					{
						sentTye = eJobType.PcFax.ToString();
					}
					else
					{
						sentTye = eJobType.IpAddressFax.ToString();
					}
					break;
				case "SipFax":
					if (jobinfo.strJobType == "Print" || jobinfo.strJobType == "PcFax")
					{
						sentTye = eJobType.PcFax.ToString();
					}
					else
					{
						sentTye = eJobType.SipFax.ToString();
					}
					break;
				case "Smb":
					sentTye = eJobType.ScanToSMB.ToString();
					break;
				case "UniversalSend":
					sentTye = eJobType.UniversalSend.ToString();
					break;
				case "None":
					sentTye = eJobType.MultiSend.ToString();
					break;
                case "WebDav":
                    sentTye = eJobType.WebDAV.ToString();
                    break;
				default:
					sentTye = sendMode;
					break;
			}
			if (multiDestination)
			{
				sentTye = eJobType.MultiSend.ToString();
			}
			return sentTye;
		}

		
		/// <summary>
		/// Acquire job history
		/// </summary>
		/// <param name="opdata">Acquired job history</param>
		/// <returns>Acquisition result</returns>
        public int GetJobHistoryOffset(ref cGetJobhistoryListOPData opdata)
		{
            // Same routing as GetActiveJobListOffset: version 5 or later on a non-polled device
            // goes per type. The window is 1 to historyJobInfoNum, which NotifyEndStatus may have
            // doubled.
            if (!IsMirageM(devInfo.SysObjectId, ModelName) && MajorVer >= 5 && MinorVer >= 0)
            {
                return GetJobHistoryOffset50(ref opdata);
            }
			cGetJobhistoryListIPData ipData = new cGetJobhistoryListIPData();
			long start = 1;
			long length = historyJobInfoNum;
			ipData.JobType = eComJobType.ALL;
			ipData.ObtainCondition.Type = eComObtainType.OFFSET;
			ipData.ObtainCondition.OffsetRange.Start = start;
			ipData.ObtainCondition.OffsetRange.Length = length;
			ipData.ObtainCondition.SpecifiedNo = 1;
			ipData.ObtainCondition.IndexRange.Start = start;
			ipData.ObtainCondition.IndexRange.End = length;


			int statusCode = 0; 
			int status = Form1.CMD_ERR;

			// Login API execution
			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				if(SDKv3.Get_Job_historyList(ipData, ref opdata, ref statusCode) == CConstDefine.FALSE){
					status = Form1.CMD_ERR;
				}else{
					status = Form1.CMD_SUCCESS;
				}
			}

			CheckLogout();
			return status;
		}
        /// <summary>
        /// Acquire job history by each job type
        /// </summary>
        /// <param name="opdata">Acquired job history</param>
        /// <returns>Acquisition result</returns>
        public int GetJobHistoryOffset50(ref cGetJobhistoryListOPData opdata)
        {
            // Per-type history query, joined in type order with JobhistoryList and
            // JobhistoryParaInf aligned by index. status becomes CMD_SUCCESS if any type answers.
            // The window applies per type, so up to ten times historyJobInfoNum entries can come
            // back.
            int status = Form1.CMD_ERR;
            int statusCode = 0;

            cGetJobhistoryListIPData ipData = new cGetJobhistoryListIPData();
            long start = 1;
            long length = historyJobInfoNum;
            ipData.JobType = eComJobType.ALL;
            ipData.ObtainCondition.Type = eComObtainType.OFFSET;
            ipData.ObtainCondition.OffsetRange.Start = start;
            ipData.ObtainCondition.OffsetRange.Length = length;
            ipData.ObtainCondition.SpecifiedNo = 1;
            ipData.ObtainCondition.IndexRange.Start = start;
            ipData.ObtainCondition.IndexRange.End = length;

            // Login API execution
            int loginResult = CheckLogin();
            if ((loginResult == CConstDefine.CERR_SUCCESS) || (loginResult == CConstDefine.CERR_LOGIN_ALREADY))
            {
                // NOTE: COPY Jobs only are returned when the value for jobtype is set to eComJobType.ALL                
                // NOTE:COPY Modified Start
                eComJobType[] jobType =
                {
                    eComJobType.PRINT,
                    eComJobType.FAX_TRANSMIT,
                    eComJobType.FAX_RECEIVE,
                    eComJobType.SCAN_TO_ME,
                    eComJobType.COPY,
                    eComJobType.BOX,
                    eComJobType.DOCUMENTS,
                    eComJobType.SCAN_TO_HDD,
                    eComJobType.SEND,
                    eComJobType.iFAX
                };

                int count = jobType.GetLength(0);

                List<cJobHistory> HistoryJobList = new List<cJobHistory>();
                List<cJobHistory> HistoryJobListPara = new List<cJobHistory>();
                foreach (eComJobType type in jobType)
                {
                    cGetJobhistoryListOPData typeOpData = new cGetJobhistoryListOPData();
                    ipData.JobType = type;

                    if (SDKv3.Get_Job_historyList(ipData, ref typeOpData, ref statusCode) == CConstDefine.FALSE)
                    {
                        // A type the device does not list leaves the result of the others.
                    }
                    else
                    {
                        status = Form1.CMD_SUCCESS;
                        int index = 0;
                        foreach (cJobHistory history in typeOpData.JobhistoryList.JobHistory)
                        {
                            // As with the active list, a parameter entry at the same index is
                            // expected for every history entry.
                            HistoryJobList.Add(typeOpData.JobhistoryList.JobHistory[index]);
                            HistoryJobListPara.Add(typeOpData.JobhistoryParaInf.JobHistory[index]);
                            index++;
                        }
                    }
                }
                opdata.JobhistoryList.JobHistory = new cJobHistory[HistoryJobList.Count];
                opdata.JobhistoryParaInf.JobHistory = new cJobHistory[HistoryJobListPara.Count];
                // A device that answered for any type has given its history, though it may be empty.
                short retLen = 0;
                foreach (cJobHistory history in HistoryJobList)
                {
                    opdata.JobhistoryList.JobHistory[retLen] = HistoryJobList[retLen];
                    opdata.JobhistoryParaInf.JobHistory[retLen] = HistoryJobListPara[retLen];
                    status = Form1.CMD_SUCCESS;
                    retLen++;
                }
                opdata.JobhistoryList.ArraySize = retLen;
                opdata.JobhistoryParaInf.ArraySize = retLen;
                // NOTE:COPY Modified End
            }

            

            CheckLogout();
            return status;
        }


		/// <summary>
		/// Set the job trace reservation data
		/// </summary>
		/// <param name="EventTarget"></param>
		private void SetInputJobTraceData(ref cTargetStatus EventTarget, JobInfo jobInfo)
		{
			// Only the job trace part of the event target is enabled; device status, counters, job
			// status and parts reports stay off. PC jobs are traced by driver job ID with JobID 0,
			// others by JobID with a fixed placeholder driver ID, the same key choice GetJobStatus
			// makes.
			EventTarget.JobTrace.Enable = true;

			EventTarget.DeviceStatus.Enable = false;
			EventTarget.DeviceStatus.Type = eDeviceStatusType.STATUS;
			EventTarget.DeviceStatus.Interval = 1;

			EventTarget.CounterInfo.Enable = false;
			EventTarget.CounterInfo.Type = eCounterInfoType.MODEL;

			EventTarget.JobStatus.Enable = false;
			EventTarget.JobStatus.Type = eJobStatusType.ALL;

			EventTarget.PartsStatus.Adf = false;
			EventTarget.PartsStatus.FeedTray = false;
			EventTarget.PartsStatus.KeyDevice = false;
			EventTarget.PartsStatus.OutputTray = false;
			EventTarget.PartsStatus.Platen = false;

			EventTarget.DeviceStatus.Enable = false;
			EventTarget.JobTrace.Time = jobTraceTimeout;
			if(jobInfo.PcJob == false){
				EventTarget.JobTrace.JobID = jobInfo.JobID;
				EventTarget.JobTrace.Type = eJobTraceType.JOBID;
				EventTarget.JobTrace.DriverJobID = "DriverJOBID";
			}else{
				EventTarget.JobTrace.DriverJobID = jobInfo.DriverJobID;
				EventTarget.JobTrace.Type = eJobTraceType.DRIVERID;
				EventTarget.JobTrace.JobID = 0;
			}
		}

		/// <summary>
		/// Add new monitored job to the list
		/// </summary>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		private void AddMonitoringJobInfo(JobInfo jobInfo)
		{
			// Keyed by jobInfo.ID. An existing key leaves the stored object and its Monitoring
			// flag untouched, so adding twice does nothing more.
			lock (this.lockObj)
			{
				if (!this.monitoringJobList.ContainsKey(jobInfo.ID))
				{
					jobInfo.Monitoring = true;
					this.monitoringJobList.Add(jobInfo.ID, jobInfo);
				}
			}
		}	

		/// <summary>
		/// Remove listed job
		/// </summary>
		/// <param name="jobInfo">
		///Job Information
		/// </param>
		/// <returns>
		/// return true if removed false if not removed
		/// </returns>
		private bool RemoveMonitoringJobInfo(JobInfo jobInfo)
		{
			// Returns false when the key is absent, so callers may remove a job that has already
			// left the list.
			bool removed = false;
			lock (this.lockObj)
			{
				if (this.monitoringJobList.ContainsKey(jobInfo.ID))
				{
					this.monitoringJobList.Remove(jobInfo.ID);
					removed = true;
				}
			}

			return removed;
		}

		/// <summary>
		/// Get job information
		/// </summary>
		/// <param name="DriverJobID">
		/// DriverJobID
		/// </param>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		/// <returns>
		/// return true if get job information else return false
		/// </returns>
		private bool GetJobInfoFromList(string DriverJobID, ref JobInfo jobInfo)
		{
			// Linear scan by driver job ID under lockObj, returning the first match in Hashtable
			// order, which is unspecified. An empty ID matches any monitored job whose DriverJobID
			// is also empty.
			bool returnValue = false;
			lock (this.lockObj)
			{
				foreach (JobInfo job in monitoringJobList.Values)
				{
					if (job.DriverJobID == DriverJobID)
					{
						jobInfo = job;
						returnValue = true;
						break;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Get job information
		/// </summary>
		/// <param name="jobID">
		/// JobID
		/// </param>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		/// <returns>
		/// return true if get job information else return false
		/// </returns>
		private bool GetJobInfoFromList(long jobID, ref JobInfo jobInfo)
		{
			// Scan by device JobID. If two monitored entries share a JobID, the case
			// CheckJobIDExist detects, which one is returned is not defined.
			bool returnValue = false;
			lock (this.lockObj)
			{
				foreach (JobInfo job in monitoringJobList.Values)
				{
					if (job.JobID == jobID)
					{
						jobInfo = job;
						returnValue = true;
						break;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Get job information
		/// </summary>
		/// <param name="id">
		/// Job Information
		/// </param>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		/// <returns>
		/// return true if get job information else return false
		/// </returns>
		private bool GetJobInfoFromList(int id, ref JobInfo jobInfo)
		{
			// Direct lookup by the JobInfo.ID key. C# picks the overload from the argument's
			// compile-time type, so an int argument lands here rather than in the JobID scan.
			bool returnValue = false;
			lock (lockObj)
			{
				if (monitoringJobList.ContainsKey(id))
				{
					jobInfo = (JobInfo)monitoringJobList[id];
					returnValue = true;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Job error status notification
        /// </summary>
        /// <param name="jobInfo">
        /// Job Information
        /// </param>
        /// <return>
        /// Notification result
        /// </return>
        private bool NotifyErrorStatus(JobInfo jobInfo)
		{
			// Reads the job's status up to three times. Error or check-job: the job is marked
			// Alert, refreshed from the active list, reported, and true is returned. Any other
			// settled status: SetIniJobInfo refreshes display data and false is returned at once.
			// A failed read waits 500 ms and tries again; three failures also give false.
			bool result = false;
			cGetJobStatusOPData jobStatusData = new cGetJobStatusOPData();
			CLogWriter.WriteLog(": JobID:" + jobInfo.JobID.ToString() + "DriverID:" + jobInfo.DriverJobID);
            // for timing problem with trace and get job status
            // based on the job we are getting also limited the retry count to three
            for (int index = 0; index < 3; ++index)
            {
                if (GetJobStatus(jobInfo, ref jobStatusData))
                {
                     CLogWriter.WriteLog("NotifyErrorStatus GetJobStatus retruned TRUE: JobID:" + jobInfo.JobID.ToString() + "DriverID:" + jobInfo.DriverJobID);
                      if (jobStatusData.JobStatus.JobStatus.Status == eComJobStatus.ERROR || jobStatusData.JobStatus.JobStatus.Status == eComJobStatus.CHECK_JOB)
                      {
                          SetJobInfoDataERROR(jobInfo, jobStatusData);
                          // An Unidentified detail in either the parameter block or the status is
                          // replaced by a device-level error from GetDeviceErrorDetail, which
                          // takes its own nested login.
                          if (jobStatusData.JobStatusParaInf.JobStatus.JobDetail == eJobStatusDetail.Unidentified
                              || jobStatusData.JobStatus.JobStatus.JobDetail == eJobStatusDetail.Unidentified)
                          {
                              jobInfo.MessageID = GetDeviceErrorDetail();
                          }
                          PutJobInfo(jobInfo);
                          result = true;
                          break;
                      }
                      else if (jobStatusData.JobStatus.JobStatus.Status == eComJobStatus.Receiving)
                      {
                          CLogWriter.WriteLog("NotifyErrorStatus GetJobStatus retruned TRUE NO Receiving scanning: JobID:" + jobInfo.JobID.ToString() + "DriverID:" + jobInfo.DriverJobID);
                          // Receiving is treated as not settled yet: the status is read again
                          // after 500 ms, using up one of the three tries.
                          System.Threading.Thread.Sleep(500);
                          continue;
                      }
                      else
                      {
                          CLogWriter.WriteLog("NotifyErrorStatus GetJobStatus retruned TRUE NO errorPirnting scanning: JobID:" + jobInfo.JobID.ToString() + "DriverID:" + jobInfo.DriverJobID);
                          // A settled non-error state ends the loop with false, so
                          // MonitorJobStatus goes on to search the history.
                          SetIniJobInfo(jobInfo);
                          break;
                      }

                }
                else
                {
                    CLogWriter.WriteLog("NotifyErrorStatus GetJobStatus retruned FALSE: JobID:" + jobInfo.JobID.ToString() + "DriverID:" + jobInfo.DriverJobID);
                    System.Threading.Thread.Sleep(500);

                }
            }


			return result;
		}

        /// <summary>
        /// Job error status notification (Polling)
        /// </summary>
        /// <param name="jobInfo"></param>
        /// <returns></returns>
        private bool NotifyErrorStatusPolling(JobInfo jobInfo)
        {
            // Reads the job from the cached active list that PollingToDevice fills, without asking
            // the device. When found, the job is marked Alert only in error or check-job states,
            // but it is refreshed and reported on every call, so each watcher cycle reports a
            // still-active job again.
            bool result = false;

            cJob job = this.pollingResource.ReadListMirage(jobInfo, ref result);
            if (result)
            {
                if (job.JobStatus.Status == eComJobStatus.ERROR || job.JobStatus.Status == eComJobStatus.CHECK_JOB)
                {
                    jobInfo.JobStatus = eJobStatus.Alert;
                    jobInfo.strJobStatus = eJobStatus.Alert.ToString();
                }

                jobInfo.Display = true;
                SetJobInfoFromActivJobList(ref jobInfo, job);
                PutJobInfo(jobInfo);
            }

            return result;
        }

        /// <summary>
        /// End notification of job
        /// </summary>
        /// <param name="jobinfo">
        /// Job Information
        /// </param>
        /// <returns>
        /// Notification result
        /// </returns>
        private bool NotifyEndStatus(JobInfo jobInfo)
		{


			// historyJobInfoNum is reset on every call: a resumed job searches twice the
			// configured history, so a HistoryJobNum of 50 gives 100 entries.
			bool result = false;
			cGetJobhistoryListOPData history = new cGetJobhistoryListOPData();
            if (jobInfo.ResumeFlag == true)
            {
                historyJobInfoNum = defaultHistoryJobInfoNum * 2;
            }
            else
            {
                historyJobInfoNum = defaultHistoryJobInfoNum;
            }

			// In the job trace decided to fail temporarily can not acquire history
			for( int j = 0; j < 3; ++j)
			{
                // Up to three searches. A device job is matched by JobID, a job with JobID 0 by
                // driver job ID. A match fills in the end data, removes the job from monitoring,
                // reports it and ends its timeout thread. No match waits 500 ms and searches
                // again; a failed history call retries at once without waiting.
                bool resultHistory = false;

				if (GetJobHistoryOffset(ref history) != Form1.CMD_ERR)
				{
					for (int i = 0; i < history.JobhistoryList.ArraySize; ++i)
					{
						//JobIDWPrint Job
						if (jobInfo.JobID != 0)
						{
							if (history.JobhistoryList.JobHistory[i].JobID != jobInfo.JobID)
							{
								continue;
							}
							CLogWriter.WriteLog("Inside NotifyEndStatus before SetJobInfoDataEND JobID Matched ,JobID:" + jobInfo.JobID.ToString() + ",TraceStatus:" + jobInfo.JobStatus);
							SetJobInfoDataEND(jobInfo, history.JobhistoryList.JobHistory[i]);
							result = true;
                            resultHistory = true;
							break;
						}
						//DriverIDWrank Job
						else
						{
							if (history.JobhistoryList.JobHistory[i].KindOfJob.JobDetail.DriverJobID != jobInfo.DriverJobID)
							{
								continue;
							}
							CLogWriter.WriteLog("Inside NotifyEndStatus before SetJobInfoDataEND DriverID Matched ,JobID:" + jobInfo.JobID.ToString() + ",TraceStatus:" + jobInfo.JobStatus);
							SetJobInfoDataEND(jobInfo, history.JobhistoryList.JobHistory[i]);
							result = true;
                            resultHistory = true;
							break;
						}
					}
					// result and resultHistory are always set together, so a match both finishes
					// the job and ends the retry loop.
					if (result)
					{
						this.RemoveMonitoringJobInfo(jobInfo);	
						this.PutJobInfo(jobInfo);
						TimeOutThreadManager.Instance.EndThread(jobInfo.ID);
					}
                    if (resultHistory)
                    {
                        break;
                    }
                    CLogWriter.WriteLog("Inside NotifyEndStatus job not found in the history list so retry ,JobID:" + jobInfo.JobID.ToString() + ",TraceStatus:" + jobInfo.JobStatus);
                    System.Threading.Thread.Sleep(500);

				}
			}
			
			return result;
		}

        /// <summary>
        /// Polling twin of NotifyEndStatus: looks the job up in the cached history and, on a hit,
        /// finishes it the same way. True tells PollingWatcher to stop.
        /// </summary>
        private bool NotifyEndStatusPolling(JobInfo jobInfo)
        {
            bool result = false;

            cJobHistory history = this.pollingResource.ReadHistoryMirage(jobInfo, ref result);
            if (result)
            {
                SetJobInfoDataEND(jobInfo, history);
                this.RemoveMonitoringJobInfo(jobInfo);
                this.PutJobInfo(jobInfo);
                TimeOutThreadManager.Instance.EndThread(jobInfo.ID);
            }

            return result;
        }

		/// <summary>
		/// Acquire information when job error status
		/// </summary>
		/// <param name="jobinfo">Job information which is obtained before</param>
		/// <param name="opdata">Job state acquisition API data</param>
		private void SetJobInfoDataERROR(JobInfo jobinfo, cGetJobStatusOPData opdata)
		{
			// The message ID is the job detail's enum name, or the device's detail string when the
			// enum is -1.
			jobinfo.JobID = opdata.JobStatus.JobID;
			jobinfo.JobStatus = eJobStatus.Alert;
			jobinfo.strJobStatus = eJobStatus.Alert.ToString();
			jobinfo.MessageID = opdata.JobStatus.JobStatus.JobDetail.ToString();
			if(((int)opdata.JobStatus.JobStatus.JobDetail) == -1 &&
				!string.IsNullOrEmpty(opdata.JobStatus.JobStatus.strJobDetail )){
					jobinfo.MessageID = opdata.JobStatus.JobStatus.strJobDetail;
			}

			// The active list is fetched to refresh type, counts and destination. JobID is matched
			// when known, else the driver ID, and every matching entry is applied in list order.
			// Whatever the fetch result, the job is then marked uncompleted and displayed.
			cGetJobListOPData opData = new cGetJobListOPData();
			int status = GetActiveJobListOffset(ref opData);
			if(status == Form1.CMD_SUCCESS)
			{
				for (int i = 0; i < opData.JobList.ArraySize; i++)
				{
					if (jobinfo.JobID != 0)
					{
						if (jobinfo.JobID == opData.JobList.Job[i].JobID)
						{
							SetJobInfoFromActivJobList(ref jobinfo, opData.JobList.Job[i]);
						}
					}
					else
					{
						if( jobinfo.DriverJobID == opData.JobList.Job[i].KindOfJob.JobDetail.DriverJobID)
						{
							SetJobInfoFromActivJobList(ref jobinfo, opData.JobList.Job[i]);
						}
					}
				}

			}
			jobinfo.DevAddress = devInfo.devAddress;
			jobinfo.UncompFlag = true;
			jobinfo.Display = true;
		}

		/// <summary>
		/// Acquire information when end of job
		/// </summary>
		/// <param name="jobinfo">Job information which is obtained before</param>
		/// <param name="jHistory">Job history acquisition API data</param>
		private void SetJobInfoDataEND(JobInfo jobinfo, cJobHistory jHistory)
		{
            // A history destination that begins with a newline marks a multi-destination send.
            bool multiDestination = false;
			string Dest = jHistory.Destination;
			if((Dest != null) && (0 == Dest.IndexOf("\n", 0))){
                multiDestination = true;
			}

			jobinfo.JobID = jHistory.JobID;


			// A job already typed PcFax keeps that type; other jobs are reclassified from the
			// history record.
			if (jobinfo.JobType != eJobType.PcFax)
			{
				string direct = "";
				if(jHistory.Destination != null){
					direct = jHistory.Destination;
				}

				jobinfo.JobType = GetJobType(jHistory.KindOfJob, jobinfo,direct,multiDestination);
				jobinfo.strJobType = GetJobTypeString(jHistory.KindOfJob, jobinfo,direct,multiDestination);
			}
			if(multiDestination)
			{
				jobinfo.JobType = eJobType.MultiSend;
				jobinfo.strJobType = eJobType.MultiSend.ToString();
			}
            if (multiDestination)
            {
                jobinfo.JobType = eJobType.MultiSend;
                jobinfo.strJobType = eJobType.MultiSend.ToString();
            }
			

			// Locked PC jobs get a masked document name, as in CreateJobInfoFromActiveJob.
			jobinfo.LockPrint = jHistory.KindOfJob.JobDetail.LockJob;
			if(jobinfo.PcJob && jobinfo.LockPrint)
			{
				jobinfo.DocName = "********";
			}
			else
			{
				jobinfo.DocName = jHistory.JobCommonMode.JobName;
			}
			DateTime nowTime = System.DateTime.Now;

			jobinfo.EventTime = nowTime.ToString("G");
			jobinfo.DevAddress = devInfo.devAddress;
			jobinfo.UncompFlag = false;

			jobinfo.OriginalNum = jHistory.JobNumber.DocumentNumber;
			jobinfo.CopyNum = jHistory.JobNumber.CopyNumber;
			jobinfo.Display = true;

//////////////////////////
			if (jobinfo.JobType == eJobType.Copy || jobinfo.JobType == eJobType.Print)
			{
				// Copy and Print show the output tray, or the device's tray string when the enum
				// is -1. Locked prints show the tray unless either send mode is BOX, in which case
				// they show the history destination. Multi and universal sends show "-", and
				// everything else shows the history destination.
				jobinfo.Destination = jHistory.PaperOutput.ToString();
				if((int)jHistory.PaperOutput == -1 && 
					!string.IsNullOrEmpty(jHistory.strPaperOutput)  )
				{
					jobinfo.Destination = jHistory.strPaperOutput;
				}
			}
			else if(jobinfo.JobType == eJobType.LockPrint)
			{
				if(jHistory.KindOfJob.JobDetail.SendMode != eComSendMode.BOX && 
					jHistory.KindOfJob.JobDetail.SubSendMode !=eComSendMode.BOX)
				{
					jobinfo.Destination = jHistory.PaperOutput.ToString();
					if((int)jHistory.PaperOutput == -1 && 
						!string.IsNullOrEmpty(jHistory.strPaperOutput)  )
					{
						jobinfo.Destination = jHistory.strPaperOutput;
					}
				}
				else
				{
					jobinfo.Destination = jHistory.Destination;
				}
			}
			else if (jobinfo.JobType == eJobType.MultiSend || jobinfo.JobType == eJobType.UniversalSend)
			{
				jobinfo.Destination = "-";
			}
			else
			{
				jobinfo.Destination = jHistory.Destination;
			}
			if(jobinfo.JobType == eJobType.UniversalSend || jobinfo.JobType == eJobType.MultiSend)
			{
				jobinfo.Destination = "-";
			}
			if(jobinfo.Destination == "ext.memory"){
				jobinfo.Destination = Form1.rs.GetString("ID_Destination_ExtMemory");
			}
			if(jobinfo.Destination == null || jobinfo.Destination == ""){
				jobinfo.Destination = "********";
			}
//////////////////////

			jobinfo.Monitoring = false;

			// The result is the enum name, or the device's string when the enum is -1. End,
			// SendTo, AbnormalEnd and SendToScanServer complete the job. Delete completes it as a
			// box save when the cause is STORAGE_COMPLETED and aborts it otherwise. Both
			// user-cancel spellings abort. Any other result leaves JobStatus as it was, though
			// Monitoring is already cleared.
			string eComResult = jHistory.JobResult.Result.ToString();
			if((int)jHistory.JobResult.Result == -1 &&
				!string.IsNullOrEmpty(jHistory.JobResult.strResult)){
				eComResult = jHistory.JobResult.strResult ;
			}
			switch (eComResult){
				case "End":							//NML
				case "SendTo":						//Forward setting
					jobinfo.JobStatus = eJobStatus.Complete;
					jobinfo.strJobStatus = eJobStatus.Complete.ToString();
					SetMesID_End(jHistory, ref jobinfo);
					break;

				case "Delete":						//Delete setting
					CLogWriter.WriteLog("Inside SetJobInfoDataEND:eComJobResult.Delete before SetMesID_Delete ,JobID:" + jobinfo.JobID.ToString() + ",TraceStatus:" + jobinfo.JobStatus);

					if(jHistory.JobResult.DeleteCause == eJobDeleteCause.STORAGE_COMPLETED){
						jobinfo.JobStatus = eJobStatus.Complete;
						jobinfo.strJobStatus = eJobStatus.Complete.ToString();
						jobinfo.JobType = eJobType.SaveInUserBox;
						jobinfo.strJobType = eJobType.SaveInUserBox.ToString();
						SetMesID_End(jHistory, ref jobinfo);
					}else{
						jobinfo.JobStatus = eJobStatus.Abort;
						jobinfo.strJobStatus = eJobStatus.Abort.ToString();
						SetMesID_Delete(jHistory, ref jobinfo);
					}
					break;

				case "UserCanceled":					//User cancel
				case "User_Canceled":
					jobinfo.JobStatus = eJobStatus.Abort;
					jobinfo.strJobStatus = eJobStatus.Abort.ToString();
					SetMesID_Delete(jHistory, ref jobinfo);
					break;

				case "AbnormalEnd":					//Ends abnormally
					jobinfo.JobStatus = eJobStatus.Complete;
					jobinfo.strJobStatus = eJobStatus.Complete.ToString();
					SetMesID_End(jHistory, ref jobinfo);
					break;

				case "SendToScanServer":				//Forward setting
					jobinfo.JobStatus =  eJobStatus.Complete;
					jobinfo.strJobStatus = eJobStatus.Complete.ToString();
					SetMesID_End(jHistory, ref jobinfo);
					break;

				default:
					break;
			}
		}


		/// <summary>
		/// Set end description of job
		/// </summary>
		/// <param name="jHistory">
		/// Job history acquisition API data
		/// </param>
		/// <param name="jobinfo">
		/// Job Information
		/// </param>
		private void SetMesID_End(cJobHistory jHistory, ref JobInfo jobinfo)
		{
			// The forced-end cause is recorded for every completed job, as the enum name or, when
			// the enum is -1, the device's string. MessageID then follows the job type: copy,
			// print, fax, storage and send kinds each get their completion message, Unknown counts
			// as a print, and unlisted types keep their previous MessageID.
			jobinfo.ForceMessageID = jHistory.JobResult.ForceEndCause.ToString();
			if((int)jHistory.JobResult.ForceEndCause == -1 && !string.IsNullOrEmpty(jHistory.JobResult.strForceEndCause)){
				jobinfo.ForceMessageID = jHistory.JobResult.strForceEndCause;
			}
			switch (jobinfo.JobType)
			{
				case eJobType.Copy:
					jobinfo.MessageID = eCompJobMesID.CopyComplete.ToString();
					break;
				case eJobType.Fax:
					jobinfo.MessageID = eCompJobMesID.FaxComplete.ToString();
					break;
				case eJobType.iFax:
					jobinfo.MessageID = eCompJobMesID.FaxComplete.ToString();
					break;
				case eJobType.IpAddressFax:
					jobinfo.MessageID = eCompJobMesID.FaxComplete.ToString();
					break;
				case eJobType.LockPrint:
					if (jHistory.KindOfJob.JobDetail.SendMode == eComSendMode.BOX)
					{
						jobinfo.MessageID = eCompJobMesID.StrageComplete.ToString();
					}
					else
					{
						jobinfo.MessageID = eCompJobMesID.PrintComplete.ToString();
					}
					break;
				case eJobType.MultiSend:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				case eJobType.PcFax:
					jobinfo.MessageID = eCompJobMesID.FaxComplete.ToString();
					break;
				case eJobType.Print:
					jobinfo.MessageID = eCompJobMesID.PrintComplete.ToString();
					break;
				case eJobType.SaveInUserBox:
					jobinfo.MessageID = eCompJobMesID.StrageComplete.ToString();
					break;
				case eJobType.ScanToEmail:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				case eJobType.ScanToFTP:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				case eJobType.ScanToHDD:
					jobinfo.MessageID = eCompJobMesID.StrageComplete.ToString();
					break;
				case eJobType.ScanToSMB:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				case eJobType.SipFax:
					jobinfo.MessageID = eCompJobMesID.FaxComplete.ToString();
					break;
				case eJobType.UniversalSend:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				case eJobType.ScanToUSB:
					jobinfo.MessageID = eCompJobMesID.StrageComplete.ToString();
					break;
				case eJobType.Unknown:
					jobinfo.MessageID = eCompJobMesID.PrintComplete.ToString();
					break;
                //WebDAV
				case eJobType.WebDAV:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
                case eJobType.SendToScanServer:
					jobinfo.MessageID = eCompJobMesID.SendComplete.ToString();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Set stop description of job
		/// </summary>
		/// <param name="jHistory">
		/// Job History
		/// </param>
		/// <param name="jobinfo">
		/// Job Information
		/// </param>
		private void SetMesID_Delete(cJobHistory jHistory, ref JobInfo jobinfo)
		{
			// Works from the enum result only. Delete gives the delete cause, or its string when
			// the enum is -1, and User_Canceled gives that name. A result known only through its
			// string form leaves MessageID unchanged.
			if (jHistory.JobResult.Result == eComJobResult.Delete)
			{
				jobinfo.MessageID = jHistory.JobResult.DeleteCause.ToString();
				if((int)jHistory.JobResult.DeleteCause == -1 && !string.IsNullOrEmpty(jHistory.JobResult.strDeleteCause)){
					jobinfo.MessageID = jHistory.JobResult.strDeleteCause;
				}
			}
			else if (jHistory.JobResult.Result == eComJobResult.User_Canceled)
			{
				jobinfo.MessageID = eComJobResult.User_Canceled.ToString();
			}
		}


		/// <summary>
		/// Acquire job status
		/// </summary>
		/// <param name="jobInfo">
		/// Job Information
		/// </param>
		/// <param name="opdata">
		/// Job Status
		/// </param>
		/// <returns>
		/// API processing return value
		/// </returns>
		private bool GetJobStatus(JobInfo jobInfo, ref cGetJobStatusOPData opdata)
		{
			// Device jobs are queried by JobID, PC jobs by driver job ID. The result is whether
			// the SDK status code equals TRUE; when login fails the call is skipped and the code
			// keeps its initial 0.
			bool result = false;
			int statusCode = 0;

			//Job state acquisition API input data structure change
			cGetJobStatusIPData ipdata = new cGetJobStatusIPData();
			//Parameter setting
			if(jobInfo.PcJob == false)
			{
				ipdata.JobType = eComGetJobStatusType.JOBID;
				ipdata.JobID = jobInfo.JobID;
			}
			else
			{
				ipdata.JobType = eComGetJobStatusType.DRIVERID;
				ipdata.DriverJobID = jobInfo.DriverJobID;
			}

			//Log in API execution
			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				SDKv3.Get_Job_Status(ipdata, ref opdata, ref statusCode);
			}

			CheckLogout();

			if(statusCode == CConstDefine.TRUE)
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Return device error content
		/// </summary>
		/// <returns>Error detail</returns>
		private string GetDeviceErrorDetail()
		{
			// Starts from "JOB_ERROR". A successful device status read replaces it with the
			// winning printer or scanner detail, and a warming or offline overall state then turns
			// it into "Job_Error".
			string ErrDetail = "JOB_ERROR";
			int statusCode = 0;
			cGetDeviceStatusOPData deviceStatus = new cGetDeviceStatusOPData();
			//Login API execution
			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){

				//Error content acquisition
				if (SDKv3.Get_DeviceStatus(ref deviceStatus, ref statusCode) == CConstDefine.TRUE)
				{
					int returnStatus = JudgeDevStatusDetaile(deviceStatus, ref ErrDetail);

					// Return if:Not error 
					if((returnStatus == Form1.PSN_STATUS_WARMING )|| (returnStatus == Form1.PSN_STATUS_OFF_LINE  ))
					{
						ErrDetail = "Job_Error";
					}
				}
			}
			
			CheckLogout();
			return ErrDetail;
		}

		/// <summary>
		/// Create job information from acquired job list
		/// </summary>
		/// <param name="jobInfo">Job information</param>
		/// <param name="aJob">Job information</param>
		private void SetJobInfoFromActivJobList(ref JobInfo jobInfo, cJob aJob)
		{
			// Refreshes an existing JobInfo from an active-list entry and keeps a PcFax type.
			// Print and copy show the tray, except with a box sub send mode: address-book text, or
			// for a direct address the tray unless it is empty or Unidentified. Locked prints show
			// the tray unless sending to a box. SCAN_TO_ME jobs become WebDAV when their send mode
			// says so. Other jobs show the send destination.
			jobInfo.JobID = aJob.JobID;
			jobInfo.OriginalNum = aJob.JobNumber.DocumentNumber;
			jobInfo.CopyNum = aJob.JobNumber.CopyNumber;
			/////
			if (jobInfo.JobType != eJobType.PcFax)
			{
				string direct = "";
				if(aJob.SendDestination.DirectAddress != null){
					direct = aJob.SendDestination.DirectAddress;
				}
				jobInfo.JobType = GetJobType(aJob.KindOfJob, jobInfo,direct,aJob.SendDestination.MultiDestination);
				jobInfo.strJobType = GetJobTypeString(aJob.KindOfJob, jobInfo,direct,aJob.SendDestination.MultiDestination);
			}
			if(aJob.SendDestination.MultiDestination == true)
			{
				jobInfo.JobType = eJobType.MultiSend;
				jobInfo.strJobType = eJobType.MultiSend.ToString();
			}
			DateTime nowTime = System.DateTime.Now;

			jobInfo.EventTime = nowTime.ToString("G");
			jobInfo.LockPrint = aJob.KindOfJob.JobDetail.LockJob;
			if(jobInfo.PcJob && jobInfo.LockPrint)
			{
				jobInfo.DocName = "********";
			}
			else
			{
				jobInfo.DocName = aJob.JobCommonMode.JobName;
			}
//////
			if (jobInfo.JobType == eJobType.Print || jobInfo.JobType == eJobType.Copy)
			{
				if(aJob.KindOfJob.JobDetail.SubSendMode == eComSendMode.BOX){
					if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
						aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
						aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
					{
						jobInfo.Destination = aJob.SendDestination.TempInfo;
					}
					else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT){
						if(aJob.PaperOutput.ToString() == "" || aJob.PaperOutput.ToString() == "Unidentified")
						{
							jobInfo.Destination = aJob.SendDestination.DirectAddress;
						}
						else
						{
							jobInfo.Destination = aJob.PaperOutput.ToString();
						}
					}
				}else{
					jobInfo.Destination = aJob.PaperOutput.ToString();		// Acquire result of authentication
					if(!string.IsNullOrEmpty(aJob.strPaperOutput) && jobInfo.Destination == eComOutputTrayID.Unidentified.ToString()){
						jobInfo.Destination = aJob.strPaperOutput;
					}

				}
			}
			else if(jobInfo.JobType == eJobType.LockPrint)
			{
				if(aJob.KindOfJob.JobDetail.SendMode != eComSendMode.BOX && 
					aJob.KindOfJob.JobDetail.SubSendMode != eComSendMode.BOX)
				{
					jobInfo.Destination = aJob.PaperOutput.ToString();		// Acquire result of authentication
					if(!string.IsNullOrEmpty(aJob.strPaperOutput) && jobInfo.Destination == eComOutputTrayID.Unidentified.ToString()){
						jobInfo.Destination = aJob.strPaperOutput;
					}
				}
				else
				{
					jobInfo.Destination = aJob.SendDestination.DirectAddress;
				}
			}

			//Web DAV
			else if(aJob.KindOfJob.JobType == eComJobType.SCAN_TO_ME){
				//Send mode WebDAV distinguishes a WebDAV job
				if(aJob.KindOfJob.JobDetail.SendMode == eComSendMode.WEBDAV ){
					jobInfo.JobType = eJobType.WebDAV;
					jobInfo.strJobType = eJobType.WebDAV.ToString();
				}

				if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT){
					jobInfo.Destination = aJob.SendDestination.DirectAddress;
				}
			}

			else
			{
				if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
				{
					jobInfo.Destination = aJob.SendDestination.TempInfo;		//Address book acquisition TempInfo
				}
				else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT){
					jobInfo.Destination = aJob.SendDestination.DirectAddress;		//Address book acquisition DirectAddress
				}
			}

			/////
			if(jobInfo.JobType == eJobType.UniversalSend || jobInfo.JobType == eJobType.MultiSend)
			{
				jobInfo.Destination = "-";	//Always set to "-"
			}

			if(jobInfo.Destination == null || jobInfo.Destination == ""){
				jobInfo.Destination = "********";		//Unidentified when undefined
			}
			//Switch local language for mounted memory
			if(jobInfo.Destination == "ext.memory"){
				jobInfo.Destination = Form1.rs.GetString("ID_Destination_ExtMemory");
			}

			/////
		}

		/// <summary>
		/// Get destination
		/// </summary>
		/// <param name="jobtype">Job type</param>
		/// <param name="aJob">Job information</param>
		/// <returns>Job destination</returns>
		private string GetDestination(eJobType jobtype, cJob aJob)
		{
			// Destination text for an active job under a given display type, used on the trace
			// completion path. The rules match CreateJobInfoFromActiveJob, including the "-",
			// "********" and external memory fallbacks.
			string destination = "";

			if (aJob.KindOfJob.JobType == eComJobType.COPY || (int)aJob.KindOfJob.JobType == 0 || aJob.KindOfJob.JobType == eComJobType.FAX_RECEIVE )
			{
				destination = aJob.PaperOutput.ToString();					//Acquire authentication result

				if (!string.IsNullOrEmpty(aJob.strPaperOutput) && destination == eComOutputTrayID.Unidentified.ToString())
				{
					destination = aJob.strPaperOutput;
				}
			}
			else
			{
				if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
				{

					destination = aJob.SendDestination.TempInfo;				//Address book acquisition TempInfo
				}
				else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT)
				{
					destination = aJob.SendDestination.DirectAddress;			//Address book acquisition DirectAddress
				}			
			}
			if (jobtype == eJobType.SaveInUserBox || jobtype == eJobType.LockPrint)
			{
				if( aJob.SendDestination.Kind == eSendDestinationKind.ADDRESS_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.GROUP_NO ||
					aJob.SendDestination.Kind == eSendDestinationKind.PGROUP_NO)
				{
					destination = aJob.SendDestination.TempInfo;				//Address book acquisition
				}
				else if(aJob.SendDestination.Kind == eSendDestinationKind.DIRECT)
				{
					destination = aJob.SendDestination.DirectAddress;			//Address book acquisition
				}			
			}
			if(jobtype == eJobType.UniversalSend || jobtype == eJobType.MultiSend)
			{
				destination = "-";	//Always set to "-"
			}
			if(destination == null || destination == ""){
				destination = "********";		//Unidentified when undefined
			}
			//Switch local language for mounted memory
			if(destination == "ext.memory"){
				destination = Form1.rs.GetString("ID_Destination_ExtMemory");
			}
			return destination;		
		}

		/// <summary>
		/// Get destination by string
		/// </summary>
		/// <param name="sJobType">Job type</param>
		/// <param name="aJob">Object cJob</param>
		/// <returns>Job destination</returns>
		private string GetDestination(string sJobType, cJob aJob)
		{
			// String twin keyed on the device's type string, compared with eComJobType member
			// names. Unlike the enum version it treats PRINT like copy, and it reads the
			// destination kind from its string form.
			string destination = "";
			if( aJob.KindOfJob.strJobType ==  eComJobType.COPY.ToString() ||
				aJob.KindOfJob.strJobType ==  eComJobType.PRINT.ToString() ||
				aJob.KindOfJob.strJobType == eComJobType.FAX_RECEIVE.ToString() )
			{
				//Get the auth result
				destination = aJob.PaperOutput.ToString();
				//Exceptionally set description sentence if delegated
				if (!string.IsNullOrEmpty(aJob.strPaperOutput) && destination == eComOutputTrayID.Unidentified.ToString())
				{
					destination = aJob.strPaperOutput;
				}
			}else{
				if( aJob.SendDestination.strKind == eSendDestinationKind.ADDRESS_NO.ToString() ||
					aJob.SendDestination.strKind == eSendDestinationKind.GROUP_NO.ToString() ||
					aJob.SendDestination.strKind == eSendDestinationKind.PGROUP_NO.ToString() )
				{
					//Address book acquisition TempInfo
					destination = aJob.SendDestination.TempInfo;
				}else if( aJob.SendDestination.strKind == eSendDestinationKind.DIRECT.ToString())
				{
					//Address book acquisition DirectAddress
					destination = aJob.SendDestination.DirectAddress;
				}			
			}
			if( sJobType == eJobType.SaveInUserBox.ToString() || sJobType == eJobType.LockPrint.ToString()){
				if( aJob.SendDestination.strKind ==  eSendDestinationKind.ADDRESS_NO.ToString() ||
					aJob.SendDestination.strKind == eSendDestinationKind.GROUP_NO.ToString() ||
					aJob.SendDestination.strKind ==  eSendDestinationKind.PGROUP_NO.ToString() )
				{
					//Address book acquisition
					destination = aJob.SendDestination.TempInfo;
				}else if( aJob.SendDestination.strKind == eSendDestinationKind.DIRECT.ToString()){
					//Address book acquisition
					destination = aJob.SendDestination.DirectAddress;
				}
			}
			if(sJobType == eJobType.UniversalSend.ToString() || sJobType == eJobType.MultiSend.ToString())
			{
				//set always "-"
				destination = "-";
			}
			if(destination == null || destination == ""){
				destination = "********";		//Unidentified when undefined
			}
			//Switch local language for mounted memory
			if(destination == "ext.memory"){
				destination = Form1.rs.GetString("ID_Destination_ExtMemory");
			}
			return destination;
			
		}

		/// <summary>
		/// Identify if it is a job on device side
		/// </summary>
		/// <param name="jobStatus">
		/// Job Status
		/// </param>
		/// <returns>
		/// Is error
		/// </returns>
		private bool IsJobStatusError(cJobStatus jobStatus)
		{
			// True for every job detail except Unidentified, including values not listed in the
			// switch.
			bool result = true;

			switch (jobStatus.JobDetail)
			{

				case eJobStatusDetail.Unidentified:
					result = false;
					break;
				case eJobStatusDetail.ADFJeM:
					break;
				case eJobStatusDetail.COPYALARM:
					break;
				case eJobStatusDetail.COPYJAM:
					break;
				case eJobStatusDetail.MANDUPLEXJAM:
					break;
				case eJobStatusDetail.PAPERSHORTAGE:
					break;
				case eJobStatusDetail.PAPERSTUCK:
					break;
				case eJobStatusDetail.FAIL:
					break;
				case eJobStatusDetail.NETWORKERROR:
					break;
				case eJobStatusDetail.FILINGERROR:
					break;
				case eJobStatusDetail.FAXERROR:
					break;
				case eJobStatusDetail.USED:
					break;
				case eJobStatusDetail.STARTING:
					break;
				case eJobStatusDetail.NEXTEND:
					break;
				case eJobStatusDetail.REACTIVATE:
					break;
				case eJobStatusDetail.PROHIBITION:
					break;
				case eJobStatusDetail.USED_REACTIVATE:
					break;
				case eJobStatusDetail.USED_PROHIBITION:
					break;
				case eJobStatusDetail.REACTIVATE_PROHIBITION:
					break;
				case eJobStatusDetail.USED_REACTIVATE_PROHIBITION:
					break;
				case eJobStatusDetail.WAITPDFPRINT:
					break;
				case eJobStatusDetail.WAITPRINTSERVER:
					break;
				case eJobStatusDetail.WAITFILINGSERVER:
					break;
			}

			return result;
		}
        #endregion
        #region **Event for Synergic functionality handle**

		/// <summary>
		/// Event
		/// </summary>
		private int EVENT_CALLBACK(object sender, cEventArgs_Event arg)
		{
			// Acquisition of job trace
			//Judgment from event notification type
			switch (arg.StatusType)
			{
				//Job trace
				case eStatusType.JOB_TRACE:
					
					//Event acquisition job trace and to check type of information acquired
					cJobTrace jt = (cJobTrace)arg.EventStatus;

					// Identify CheckJob for acquiring monitoring job information
					JobInfo jobInfo = null;
					// Only job trace events are handled. The monitored job is looked up by the
					// trace's JobID first and then by driver job ID, which finds PC jobs reserved
					// by driver ID. The found object takes the trace's JobID before the result is
					// judged. Events for jobs not being monitored are dropped, and 0 is returned
					// for every event.
					bool isExist = false;
					//Check for existance with the JobID, retain Driver ID only for PCFax jobs
					isExist = this.GetJobInfoFromList(jt.JobID, ref jobInfo);
					if (!isExist)
						isExist = this.GetJobInfoFromList(jt.DriverJobID, ref jobInfo);

					CLogWriter.WriteLog("Inside OpenAPICommunicator after GetJobInfoFromList EVENT_CALLBACK,JobID:" + jt.JobID.ToString() + ", Driver ID:" + jt.DriverJobID + ",TraceStatus:" + jt.TraceStatus);

					if (isExist)
					{
						jobInfo.JobID = jt.JobID;
						CLogWriter.WriteLog("Inside OpenAPICommunicator before JudgeJobTraceResult EVENT_CALLBACK,JobID:" + jt.JobID.ToString() + ", Driver ID:" + jt.DriverJobID + ",TraceStatus:" + jt.TraceStatus);

						// JudgeJobTraceResult can hold this callback for many seconds through its
						// 3 s retries and the SDK calls it makes.
						JudgeJobTraceResult(jt, jobInfo);
					}
					// Others,Not handle here. POLLING mechanism handles
					break;

					//Other,No Processing

				default:
					break;

			}
			return 0;
		}

		/// <summary>
		/// JudgeJobTraceResult
		/// </summary>
		/// <param name="jt">Job trace data</param>
		/// <param name="jobInfo">Job information from list</param>
		private void JudgeJobTraceResult(cJobTrace jt, JobInfo jobInfo)
		{
			// Routes the trace status to its handler. Start triggers a history search, the same as
			// a finished job.
			switch (jt.TraceStatus)
			{
				case eTraceStatus.Completed:
					eJobType eJbType = eJobType.Unknown;
					string strJbType = string.Empty;
					string destination = "";
					bool job_matched  = true; //do while/til job_matched
					bool jobEndSucceed = false;
					int  retry = 0;
					// Completed loop: if the job is still in the active list, it is either a
					// duplicate entry or must be watched again; if not, its end record is
					// searched. A failure waits 3 s and retries. The exit test runs after each
					// attempt, so there are up to seven attempts and six 3 s waits, about 18 s,
					// before giving up.
					while(job_matched)
					{
						// Check the job no longer exists
						if(CheckJobExist(jobInfo.JobID, ref eJbType, jobInfo, ref destination) || CheckJobExist(jobInfo.JobID, ref strJbType, jobInfo, ref destination))
						{
							jobEndSucceed = true;
							// This method checks if any created PCFax job ID matches with dispatching job
							if(CheckJobIDExist(jobInfo))
							{
								// Another monitored entry carries the same JobID. This entry is
								// dropped along with its timer and its JobInfoManager record, and
								// the remaining entry takes over the document name and, for PC
								// faxes, the type and destination.
								RemoveMonitoringJobInfo(jobInfo);
								TimeOutThreadManager.Instance.EndThread( jobInfo.ID );
								JobInfoManager.Instance.RemoveJobInfo( jobInfo.ID );
								JobInfo tmpjobInfo = new JobInfo();
								if(this.GetJobInfoFromList(jobInfo.JobID, ref tmpjobInfo))
								{
									// PCFax job
									if(eJbType == eJobType.PcFax || strJbType == eJobType.PcFax.ToString())
									{
										tmpjobInfo.JobType = eJobType.PcFax;
										tmpjobInfo.strJobType = eJobType.PcFax.ToString();
										tmpjobInfo.Destination = destination;
										tmpjobInfo.PcJob = false;
									}
									tmpjobInfo.DocName = jobInfo.DocName;
									tmpjobInfo.Display = true;
								}
							}
							else
							{
								// Still active and the only entry: its timer ends and the job is
								// monitored again as a full check, which reserves a new trace and
								// starts a new timer. A PC fax is then traced by JobID, because
								// PcJob is cleared.
								TimeOutThreadManager.Instance.EndThread( jobInfo.ID );
								// PCFax job
								if(eJbType == eJobType.PcFax || strJbType == eJobType.PcFax.ToString())
								{
									jobInfo.JobType = eJobType.PcFax;
									jobInfo.strJobType = eJobType.PcFax.ToString();
									jobInfo.Destination = destination;
									jobInfo.PcJob = false;
								}
								this.MonitorJobStatus(jobInfo, true );
							}
						}
						else
						{
							CLogWriter.WriteLog("Inside JudgeJobTraceResult before NotifyEndStatus ,JobID:" + jt.JobID.ToString() + ", Driver ID:" + jt.DriverJobID + ",TraceStatus:" + jt.TraceStatus);
							//Job end
							jobEndSucceed = this.NotifyEndStatus(jobInfo);
						}
				        //Exit loop if retrial count reaches 5
				        if(retry >5)
				        {
					        return;
				        }
				        if(jobEndSucceed == false)
				        {
					        System.Threading.Thread.Sleep(3000);
					        retry++;
				        }
				        else
				        {
					        job_matched=false;
					        retry=0;
				        }
					}
					break;
				// Start is handled like an end: the history is searched and, if the job is found
				// there, it is finished.
				case eTraceStatus.Start:
					CLogWriter.WriteLog("Inside JudgeJobTraceResult,JobID:" + jt.JobID.ToString() + ",TraceStatus:" + jt.TraceStatus);

					//Job end
					this.NotifyEndStatus(jobInfo);
					break;

				case eTraceStatus.Error:
					this.NotifyErrorStatus(jobInfo);
					break;

				case eTraceStatus.CheckJob:
					this.NotifyErrorStatus(jobInfo);
					break;

				case eTraceStatus.Timeout:	//Job trace acquisition not possible in the prescribed time
					NotifyTimeoutStatus(jobInfo);
					break;
				case eTraceStatus.JobIDReceive://JobIDreceive
					// A trace keyed by driver ID marks a PC fax. It is retyped and PcJob is
					// cleared, so later lookups use its device JobID. SetIniJobInfo then fills the
					// job from the active list if it is not displayed yet.
					if (jt.TraceType == eComGetJobStatusType.DRIVERID || jt.DriverJobID.Length != 0)
					{
						// PCFax
						jobInfo.PcJob = false;
						jobInfo.JobType = eJobType.PcFax;
						jobInfo.strJobType = eJobType.PcFax.ToString();
					}
					//Job info setting
					SetIniJobInfo(jobInfo);
					break;
				case eTraceStatus.UIChange://Job list UIchange
					if (jt.TraceType == eComGetJobStatusType.DRIVERID || jt.DriverJobID.Length != 0)
					{
						// PCFax
						jobInfo.PcJob = false;
						jobInfo.JobType = eJobType.PcFax;
						jobInfo.strJobType = eJobType.PcFax.ToString();
					}
					//Job info setting
					SetIniJobInfo(jobInfo);
					break;
				case eTraceStatus.AddInformation:
					break;
				case eTraceStatus.Canceled://cancel
				case eTraceStatus.JobStart://Job start
				case eTraceStatus.LastScan://Complete scanning of last page of original
				case eTraceStatus.Suspend://Temporary stop button is pressed 
				case eTraceStatus.SuspendManual:
				case eTraceStatus.TouchInnerSensor://Direct touch on motor group interior sensor
				default:
					// Every other status only fills in display data, at most once, through
					// SetIniJobInfo.
					CLogWriter.WriteLog("Inside SetIniJobInfo before ,JobID:" + jobInfo.JobID.ToString() + ",DriverID:" + jobInfo.DriverJobID);
					//Job info setting
					SetIniJobInfo(jobInfo);
					break;
			}
		}

		/// <summary>
		/// Check if job is existing
		/// </summary>
		/// <param name="jobID">Job ID</param>
		/// <param name="jobtype">Job type</param>
		/// <returns>Job existence result</returns>
		private bool CheckJobExist(long jobID, ref eJobType jobtype, JobInfo jobinfo, ref string destination)
		{
			// True when the JobID is in the active list; type and destination are then computed
			// from that entry. An empty destination is passed to GetJobType, so a BOX send mode
			// maps to ScanToHDD here, never ScanToUSB.
			bool ret = false;
			cJob Job = new cJob();
			if( GetJobInfoFromActivejobList( jobID, ref Job ) ){
				jobtype = GetJobType(Job.KindOfJob, jobinfo,"",Job.SendDestination.MultiDestination);
				destination = GetDestination(jobtype, Job );
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Check if the job is existing
		/// </summary>
		/// <param name="jobID">Job ID</param>
		/// <param name="strJobType">Job type</param>
		/// <returns>Job existence result</returns>
		private bool CheckJobExist(long jobID, ref string strJobType, JobInfo jobinfo, ref string destination)
		{
			// String twin. JudgeJobTraceResult calls it only when the enum form finds nothing,
			// which costs a second job list fetch.
			bool ret = false;
			cJob Job = new cJob();
			if( GetJobInfoFromActivejobList( jobID, ref Job ) ){
				strJobType = GetJobTypeString(Job.KindOfJob, jobinfo,"",Job.SendDestination.MultiDestination);
				destination = GetDestination(strJobType, Job );
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Get job information data
		/// </summary>
		/// <param name="jobid">Job ID</param>
		/// <param name="job">Job information</param>
		/// <returns>Job acquisition result</returns>
		private bool GetJobInfoFromActivejobList(long jobid, ref cJob job)
		{
			// Any exception during the fetch or the scan is swallowed and reported as not found.
			bool result = false;
			try{
				//Acquire job list
				cGetJobListOPData opData = new cGetJobListOPData();
				int status = GetActiveJobListOffset(ref opData);
				if(status == Form1.CMD_SUCCESS)
				{
					for (int i = 0; i < opData.JobList.ArraySize; i++)
					{
						if(opData.JobList.Job[i].JobID == jobid)
						{
							job = opData.JobList.Job[i];
							result = true;
							break;
						}
					}
				}
			}catch{}
			return result;
		}

		/// <summary>
		/// Process the job trace, monitoring job timeout
		/// </summary>
		/// <param name="jobInfo">Job information</param>
		private void NotifyTimeoutStatus(JobInfo jobInfo)
		{
			// Finishes the job as aborted with MessageID Timeout, ends its timer, removes it from
			// monitoring and reports it. Jobs other than copies that have no document name show
			// the localized unknown text.
			jobInfo.EventTime = DateTime.Now.ToString("G");
			jobInfo.MessageID = eTraceStatus.Timeout.ToString();
			jobInfo.JobStatus = eJobStatus.Abort;
			jobInfo.strJobStatus = eJobStatus.Abort.ToString();
			jobInfo.Display = true;
			jobInfo.UncompFlag = false;
			jobInfo.Monitoring = false;
			if (jobInfo.DocName == "" && jobInfo.JobType != eJobType.Copy)
			{
				jobInfo.DocName = this.UnknownString;
			}
			TimeOutThreadManager.Instance.EndThread(jobInfo.ID);
			this.RemoveMonitoringJobInfo(jobInfo);
			this.PutJobInfo(jobInfo);
		}

		/// <summary>
		/// Job information setting
		/// </summary>
		/// <param name="jobinfo">Job information</param>
		private void SetIniJobInfo(JobInfo jobinfo)
		{
			// Acts only on jobs not yet displayed, so repeated trace events do not report a job
			// twice. Up to three passes refresh the job from the active list and mark it
			// displayed. A non-print job whose destination is still Unidentified is hidden again
			// and retried after 500 ms; if all three passes see that, the job is never reported.
			// Otherwise it is reported once, hidden when its type is Unknown, its JobID is 0, or a
			// non-copy job has no real name.
			CLogWriter.WriteLog("Inside SetIniJobInfo before display case ,JobID:" + jobinfo.JobID.ToString() + ",DriverID:" + jobinfo.DriverJobID);

			if (jobinfo.Display == false)
			{
				CLogWriter.WriteLog("Inside SetIniJobInfo inside display case ,JobID:" + jobinfo.JobID.ToString() + ",DriverID:" + jobinfo.DriverJobID);

				for (int i = 0; i < 3; i++)
				{
					cGetJobListOPData opData = new cGetJobListOPData();
					int status = GetActiveJobListOffset(ref opData);
					if(status == Form1.CMD_SUCCESS)
					{
						for (int j = 0; j < opData.JobList.ArraySize; j++)
						{
							if (jobinfo.JobID != 0)
							{
								if (jobinfo.JobID == opData.JobList.Job[j].JobID)
								{
									SetJobInfoFromActivJobList(ref jobinfo, opData.JobList.Job[j]);
									CLogWriter.WriteLog("Inside SetIniJobInfo inside display case ,JobID Matched:" + jobinfo.JobID.ToString() + ",DriverID:" + jobinfo.DriverJobID);
								}
							}
							else
							{
								if( jobinfo.DriverJobID == opData.JobList.Job[j].KindOfJob.JobDetail.DriverJobID)
								{
									SetJobInfoFromActivJobList(ref jobinfo, opData.JobList.Job[j]);
									CLogWriter.WriteLog("Inside SetIniJobInfo inside display case DriverID Matched,JobID :" + jobinfo.JobID.ToString() + ",DriverID:" + jobinfo.DriverJobID);
								}
							}
						}
					}
					jobinfo.UncompFlag = true;
					jobinfo.Display = true;
					// Print jobs skip this retry and are reported even with an Unidentified
					// destination.
					if(jobinfo.JobType != eJobType.Print && jobinfo.Destination == "Unidentified")
					{
						CLogWriter.WriteLog("Inside SetIniJobInfo jobinfo.Destination was Unidentified so retry,JobID Matched:" + jobinfo.JobID.ToString() + ",DriverID:" + jobinfo.DriverJobID);
						jobinfo.Display = false;
						System.Threading.Thread.Sleep(500);
					}
					else
					{
						// Hidden entries are still passed to PutJobInfo; only their Display flag
						// differs.
						if(jobinfo.JobType == eJobType.Unknown || jobinfo.JobID == 0){jobinfo.Display = false;}

						if(jobinfo.JobType != eJobType.Copy){
							if(jobinfo.DocName == "" || jobinfo.DocName == "Unknown"){jobinfo.Display = false;}
						}

						this.PutJobInfo(jobinfo);
						break;
					}
				}

			}
		}
		#endregion
		
		#region Event JOBID Hanling
        /// <summary>
        /// JOBIDCallback Delegate
        /// </summary>
        public int JOBID_CALLBACK(object sender, cEventArgs_JobID arg)
        {
            // Copy, send, fax transmit and scan reports become new JobInfo entries through
            // JobInfoManager and go to PutJobID when iFlag is set. A fax transmit whose ID was
            // first seen in a PRINT report is skipped, because CheckPCFax treats it as a PC fax.
            // Print reports are remembered in pcFaxJobIDList and become entries only when
            // IsDeviceJob accepts them. Other job types are ignored.
            if ((arg.JobIDStatus.KindOfJob.JobType == eComJobType.COPY) ||
                (arg.JobIDStatus.KindOfJob.JobType == eComJobType.SEND) ||
                (arg.JobIDStatus.KindOfJob.JobType == eComJobType.FAX_TRANSMIT) ||
                (arg.JobIDStatus.KindOfJob.JobType == eComJobType.SCAN_TO_ME))
            {
                //20100824 PBS_Redmine Bug#1214 PCFAX:IP Fax:Doesn't distinguish IP Fax and PC-FAX. 
                if ((arg.JobIDStatus.KindOfJob.JobType == eComJobType.FAX_TRANSMIT) && CheckPCFax(arg.JobIDStatus.JobID))
                {
                    return 0;
                }

                bool iFlag = false;
                JobInfo jobInfo = JobInfoManager.Instance.CreateJobInfo(this.devInfo, "", arg.JobIDStatus.JobID, ref iFlag);
                if (iFlag)
                {
                    PutJobID(jobInfo);
                }
            }
            else if (arg.JobIDStatus.KindOfJob.JobType == eComJobType.PRINT)
            {
                //alway add
                lock (this.pcFaxJobIDList.SyncRoot)
                {
                    // The ID history holds at most 20 IDs: the 21st pushes out the oldest. A fax
                    // transmit report must therefore arrive within the next 20 print reports to be
                    // recognized.
                    if (this.pcFaxJobIDList.Count < 20)
                    {
                        this.pcFaxJobIDList.Enqueue(arg.JobIDStatus.JobID);
                    }
                    else
                    {
                        this.pcFaxJobIDList.Dequeue();
                        this.pcFaxJobIDList.Enqueue(arg.JobIDStatus.JobID);
                    }
                }

                string driverjobid = "";
                if (IsDeviceJob(arg.JobIDStatus.JobID, ref driverjobid))
                {
                    bool iFlag = false;
                    JobInfo jobInfo = JobInfoManager.Instance.CreateJobInfo(this.devInfo, driverjobid, arg.JobIDStatus.JobID, ref iFlag);
                    if (iFlag)
                    {
                        PutJobID(jobInfo);
                    }
                }
            }
            return 0;
        }

		/// <summary>
		/// Judge whether the job was created on the device side
		/// </summary>
		private bool IsDeviceJob(long jobid, ref string driverjobid)
		{
			// Queries the job by JobID. driverjobid is filled whenever the query succeeds. False
			// when the login or the query fails.
			bool ret = false;
			int iStatus = 0;
			cGetJobStatusIPData inData = new cGetJobStatusIPData();

			inData.JobType = eComGetJobStatusType.JOBID;
			inData.JobID = jobid;

            cGetJobStatusOPData outData = new cGetJobStatusOPData();

            int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				SDKv3.Get_Job_Status( inData, ref outData, ref iStatus );

			}


            CheckLogout();

			if( iStatus == CConstDefine.TRUE ){
				driverjobid = outData.JobStatus.KindOfJob.JobDetail.DriverJobID;
				// A null or empty driver ID, or one JobMonitor does not track, makes the job a
				// device job.
				if( driverjobid == "" || driverjobid == null){
					ret = true;
				}else if( !JobMonitor.Instance.IsExistDriverJobID( driverjobid ) ){
					ret = true;
				}
				// Fax transmit jobs are never treated as device jobs here, whatever their driver
				// ID.
				if( outData.JobStatus.KindOfJob.JobType == eComJobType.FAX_TRANSMIT ){
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Reject Printed PCFAX JOBID
		/// </summary>
		/// <param name="jobid"></param>
		private bool CheckPCFax(long jobid)
		{
			// Membership test over the bounded print ID history, locked on the queue's SyncRoot,
			// which JOBID_CALLBACK also locks.
			bool ret = false;
			lock (this.pcFaxJobIDList.SyncRoot)
			{
				foreach(long lTmp in this.pcFaxJobIDList){
					if( lTmp == jobid){
						ret = true;
						break;
					}
				}
			}
			return ret;
		}
        #endregion
        #region **PCFAX**
		/// <summary>
		/// CheckJobIDExist
		/// </summary>
		/// <param name="jobinfo">
		/// Job Information
		/// </param>
		/// <returns>
		/// Job ID exists
		/// </returns>
        //This method checks if any created PCFax job ID matches with dispatching job
		private bool CheckJobIDExist(JobInfo jobinfo)
		{
			// True when another monitored entry, under a different ID key, carries the same device
			// JobID.
			bool ret = false;
			lock (this.lockObj)
			{
				foreach (JobInfo job in monitoringJobList.Values)
				{
					if (jobinfo.JobID == job.JobID && jobinfo.ID != job.ID)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}
        #endregion
        #region **Time OUT**
		/// <summary>
		/// Time out handling
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Time out event data</param>
		public void TimeOutEvent(object sender, TimeOutEventArgs e)
		{
			// The shared timeout manager raises this on every instance; only the instance whose
			// monitoring list holds e.id acts. PollingWatcher also calls it directly when its own
			// time runs out.
			JobInfo info = null;
			if (this.GetJobInfoFromList(e.id, ref info))
			{
				this.NotifyTimeoutStatus(info);
			}
		}

        /// <summary>
        /// Define a value for default
        /// Get value from App.config
        /// </summary>
		private void SetDefineValue()
		{
			//Acquire number of history and jobs to acquire defined 
            this.defaultHistoryJobInfoNum = int.Parse(ConfigurationManager.AppSettings["HistoryJobNum"], System.Globalization.CultureInfo.InvariantCulture);
            // Settings are parsed with the invariant culture. A missing or non-numeric key makes
            // Parse throw, and since this runs inside the constructor, the instance is not
            // created.
            this.historyJobInfoNum = this.defaultHistoryJobInfoNum;
            this.activeJobInfoNum = int.Parse(ConfigurationManager.AppSettings["ActiveJobNum"], System.Globalization.CultureInfo.InvariantCulture);
			//JobTraceTimeout
            this.jobTraceTimeout = short.Parse(ConfigurationManager.AppSettings["JobTraceTimeOut"], System.Globalization.CultureInfo.InvariantCulture);
			//
			this.SetJobIdReportInterval = int.Parse(ConfigurationManager.AppSettings["JobIDReportPolling"], System.Globalization.CultureInfo.InvariantCulture);

			// XML paths are built next to the executing assembly, not the working directory.
			XMLPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + this._XMLFILWNAME;
            XMLPPDevPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + this._XMLPPDEVNAME;
            XMLPPDevProductNamePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + this._XMLPPDEVPRODUCTNAME;
		}

        /// <summary>
        ///  KMPSNOAPIVER.xml for open api ver
        /// </summary>
        private void LoadConnectVersion(ref cConnectVersionList verList)
        {
            try
            {
                // With XmlResolver null, loading does not fetch external DTDs or entities. Any
                // failure, such as a missing file or attribute, is swallowed, and verList stays as
                // passed in, because it is assigned only after the whole file is read.
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(XMLPath);
                XmlNode docElem = document.DocumentElement;


                int count = docElem.ChildNodes.Count;

                // The array is sized by all child nodes, comments included, while ArraySize counts
                // only the entries read. Three children with one comment give a length-3 array,
                // ArraySize 2 and a null last slot.
                cConnectVersion[] ConnectVersions = new cConnectVersion[count];
                short i = 0;
                foreach (XmlNode node in docElem)
                {
                    if (node.NodeType != XmlNodeType.Comment)
                    {
                        cConnectVersion ConnectVersion = new cConnectVersion();
                        ConnectVersion.ProductID = node.Attributes["SysObjID"].Value.ToString();
                        ConnectVersion.ProtocolVersion.Major = short.Parse(node.Attributes["Major"].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        ConnectVersion.ProtocolVersion.Minor = short.Parse(node.Attributes["Minor"].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        ConnectVersions[i] = ConnectVersion;
                        i++;
                    }
                }
                verList.ConnectVersion = ConnectVersions;
                verList.ArraySize = i;

            }
            catch
            {


            }
        }


        /// <summary>
        ///  KMPSNPPDEV.xml for pp devices
        /// Load from xml the device property for IsMirageM
        /// </summary>
        private void LoadIsMirageMDevs()
        {
            //Get from XML which device is PP Device 
            try
            {
                // Cleared and refilled by every new instance. Because the list is static, a failed
                // load affects IsMirageM for all instances and keeps whatever entries were added
                // before the error.
                arIsMirageMDev.Clear();
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(XMLPPDevPath);
                XmlNode docElem = document.DocumentElement;
                foreach (XmlNode node in docElem)
                {
                    if (node.NodeType != XmlNodeType.Comment)
                    {
                        arIsMirageMDev.Add(node.Attributes["SysObjID"].Value.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// MEAP Info Acquisition
        /// Loading the ModelNames list in Xml into an ArrayList
        /// </summary>
        private void LoadPPDevs()
        {
            try
            {
                // Element children named ProductName fill the product list, and those named
                // ExcludeOID fill the exclusion list; other names and node kinds are skipped. Both
                // lists are static, rebuilt per instance, and keep partial contents on error.
                listPPDevProductName.Clear();
                listPPDevExcludeOID.Clear();
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(XMLPPDevProductNamePath);

                //Reading ModelNames into an ArrayList
                XmlNode docElem = document.DocumentElement;
                foreach (XmlNode node in docElem)
                {
                    if (node.NodeType != XmlNodeType.Comment)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            // If is ProductName node
                            if (node.Name.Equals("ProductName"))
                            {
                                listPPDevProductName.Add(node.InnerText.ToString());
                            }
                            // If is ExcludeOID node
                            else if (node.Name.Equals("ExcludeOID"))
                            {
                                listPPDevExcludeOID.Add(node.InnerText.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {               
            }
        }

        #endregion
        #region **Method to Open API execution**
		/// <summary>
		/// Access general device information
		/// </summary>
		/// <param name="generalDevInfo">Information of general device</param>
		/// <returns>Access result</returns>
		private bool GetGeneralDeviceInfo(ref cGetDeviceGeneralOPData generalDevInfo){
			// Up to three immediate tries with no pause; the caller's object is replaced only on
			// success.
			bool ret = false;
			cGetDeviceGeneralOPData opDeviceGeneral = new cGetDeviceGeneralOPData();
			int opStatus = 0;

			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				for( int count = 0; count < 3; count ++ ){
					SDKv3.Get_Device_General(ref opDeviceGeneral, ref opStatus);
					if( opStatus == CConstDefine.TRUE ){
						generalDevInfo = opDeviceGeneral;
						ret = true;
						break;
					}
				}
			}

			CheckLogout();
			return ret;
		}


		/// <summary>
		/// Access Mac Address
		/// </summary>
		/// <param name="macaddress">Mac address</param>
		/// <returns>Access result</returns>
		private bool GetMacAddress(ref string macaddress){
			// Same three-try pattern; the MAC address comes from the Ethernet part of the
			// interface settings.
			bool ret = false;
			int opStatus = 0;
			cGetInterfaceSettingOPData opGetInterfaceSetting = new cGetInterfaceSettingOPData();

			int loginResult = CheckLogin();
			if(loginResult == CConstDefine.CERR_SUCCESS || loginResult == CConstDefine.CERR_LOGIN_ALREADY){
				for( int count = 0; count < 3; count ++ ){
					SDKv3.Get_Interface_Setting( ref opGetInterfaceSetting, ref opStatus );
					if( opStatus == CConstDefine.TRUE ){
						macaddress = opGetInterfaceSetting.GetInterfaceInf.Ethernet.MacAddress;
						ret = true;
						break;
					}
				}
			}

			CheckLogout();
			return ret;
		}
		#endregion


        #region Open API call Management methodss
		/// <summary>
		/// Open API call Login
		/// </summary>
		/// <returns>Login result</returns>
        private int CheckLogin()
		{
            // Counted login: each call adds a token, and only the call that brings the count to 1
            // logs in, so nested and concurrent users share one session. Login runs inside the
            // lock, so concurrent callers wait for it, then get CERR_SUCCESS whatever it returned.
            // A token is added even when login fails, so every CheckLogin needs a matching
            // CheckLogout.
            int result = Form1.CERR_SUCCESS;
            lock(this.lockLogin)
            {
                Object obj = new Object();
                loginPool.Enqueue(obj);
                if( loginPool.Count == 1 ){
                    result = LoginDevice();
                }
            }
            return result;
		}

        /// <summary>
        /// Open API call Logout
        /// </summary>
        /// <returns>Logout result</returns>
        private int CheckLogout()
        {
            // Removes one token. The call that empties the pool logs out and returns the SDK's
            // logout status; the others return CERR_SUCCESS. A call on an empty pool does nothing.
            int result = Form1.CERR_SUCCESS;
            lock (this.lockLogin)
            {
                if (loginPool.Count > 0)
                {
                    loginPool.Dequeue();
                    if (loginPool.Count == 0)
                    {
                        result = Logout();
                    }
                }
            }
            return result;
        }

		/// <summary>
		///All Reserve Cancel
		/// </summary>
		public override void AllReserveCancel()
		{
			// Under lockObj, ends the timeout thread of every monitored job, asks JobMonitor to
			// cancel monitoring for this device name, and empties the list. PollingToDevice sees
			// the empty list and stops after its current cycle.
			lock (this.lockObj)
			{
				foreach (JobInfo job in this.monitoringJobList.Values)
				{
					TimeOutThreadManager.Instance.EndThread( job.ID );
				}
				JobMonitor.Instance.CancelMonitor(DeviceName);
				this.monitoringJobList.Clear();
			}
		}

        #endregion

        #region PCFax timer  Methods 

        /// <summary>
        /// timerset
        /// </summary>
       private void SetJobIDReportTimer()
        {
            // The first tick comes after one interval, then one every interval, on a thread-pool
            // thread.
            TimerCallback SetJobIdTimer = new TimerCallback(this.SetJobIDReportPolling);
            this.SetIdReportTimer = new System.Threading.Timer(SetJobIdTimer, null, this.SetJobIdReportInterval, this.SetJobIdReportInterval);
            this.JobIDReportTimerCreate = true;
        }

        /// <summary>
        /// set JobIDReport every interval
        /// </summary>
        /// <param name="state"> Timer state </param>
        private void SetJobIDReportPolling(object state)
        {
                       
            // Refreshes the registration without overwrite. This runs on the timer thread and
            // takes its own counted login inside SetJobIDReport.
            this.SetJobIDReport(true, false);
        }
        #endregion

        #region Added for Mirage M Device Support
        // NEW_MIRAGE_M_SUPPORT
        #region POLLING - Mirage M

        private void PollingMonitorStart(JobInfo jobinfo)
        {
            // Check starting additional Thread for polling
            lock (this.poolingLock)
            {
                // processingPolling, guarded by poolingLock, ensures only one PollingToDevice loop
                // runs per instance. The loop clears the flag itself when the monitoring list
                // empties.
                if (this.processingPolling == false)
                {
                    this.processingPolling = true;
                    Thread pollingThread = new Thread(new ThreadStart(this.PollingToDevice));
                    pollingThread.IsBackground = true;
                    pollingThread.Start();
                }
            }

            // Create a new Polling Thread
            lock (this.pollingPool.SyncRoot)
            {
                // Each job gets its own watcher thread. The pool is a first-in, first-out
                // hand-off: a watcher takes the oldest waiting job, not necessarily the one that
                // started it, and each queued job is taken by one watcher.
                this.pollingPool.Enqueue(jobinfo);
            }

            Thread pollingWatcher = new Thread(new ThreadStart(this.PollingWatcher));
            pollingWatcher.IsBackground = true;
            // Background threads do not keep the process alive at exit.
            pollingWatcher.Start();
        }

        private void PollingToDevice()
        {
            // MIBPolling is the pause in milliseconds between cycles. Each cycle fetches the
            // active list and the history into the shared polling objects and publishes them to
            // pollingResource, so watchers read cached data without calling the device. The first
            // fetch happens at once, and the loop stops after a cycle that finds the monitoring
            // list empty.
            int pollingInterval = int.Parse(System.Configuration.ConfigurationManager.AppSettings["MIBPolling"]);
            bool ContinuePolling = true;
            while (ContinuePolling)
            {
                this.GetActiveJobListOffset(ref this.activeJobListPolling);
                this.pollingResource.WriteList(this.activeJobListPolling);
                this.GetJobHistoryOffset(ref this.jobHistroyListPolling);
                this.pollingResource.WriteHistory(this.jobHistroyListPolling);

                // wait for next polling
                System.Threading.Thread.Sleep(pollingInterval);

                // check continue polling
                lock (this.poolingLock)
                {
                    if ((this.monitoringJobList.Count == 0))
                    {
                        ContinuePolling = false;
                        processingPolling = false;
                    }
                }
            }
        }

        private void PollingWatcher()
        {
            JobInfo jobinfo;
            // Pickup a job to be monitored
            lock (this.pollingPool.SyncRoot)
            {
                // job could be removed in monitoring at else thread
                if (this.pollingPool.Count <= 0)
                {
                    return;
                }

                // A watcher that finds no job waiting returns at once.
                jobinfo = (JobInfo)this.pollingPool.Dequeue();
            }

            // Timeout test: elapsed time is estimated as pollingCount times the interval. With
            // MIBPolling 5000 and JobMonitorTimeOut 60000, counts 0 to 12 pass (up to 60000), and
            // the check after the 13th sleep (65000) times out, about 65 s plus call time.
            int timeout = int.Parse(System.Configuration.ConfigurationManager.AppSettings["JobMonitorTimeOut"]);
            int pollingInterval = int.Parse(System.Configuration.ConfigurationManager.AppSettings["MIBPolling"]);
            int pollingCount = 0;
            
            while (true)
            {
                // notify job error by polling
                 this.NotifyErrorStatusPolling(jobinfo);

                // notify job end by polling
                if (this.NotifyEndStatusPolling( jobinfo ) )
                {
                    // An end record in the cached history finishes the job and ends this watcher.
                    return;
                }

                // if not reach to timeout, continue else end
                if (pollingCount * pollingInterval > timeout)
                {
                    TimeOutEventArgs e = new TimeOutEventArgs();
                    e.id = jobinfo.ID;
                    // The timeout goes through TimeOutEvent, which aborts the job only if it is
                    // still in this instance's monitoring list.
                    this.TimeOutEvent(this, e);
                    return;
                }

                // wait for next check
                System.Threading.Thread.Sleep(pollingInterval);
                pollingCount++;
            }
        }

        #endregion
        #endregion

        #region Middle Server Profile

        /// <summary>
        /// Middle Server Profile.
        /// </summary>
        /// <param name="opdata">GetMiddleServerSettings</param>
        public override bool GetMiddleServerSettings(ref cGetMiddleServerSettingOPData opdata)
        {
            // Reads the profile again with up to three tries; the data lands in
            // devInfo.MiddleServerInfo and the result says whether it was read.
            return this.GetMiddleServerSetting();
        }

        #endregion

        #region CSP Implementation

        /// <summary>
        /// Returns number of jobs to be monitored at any instance for jobtrace
        /// </summary>
        /// <returns>
        /// Returns number of jobs to be monitored at any instance for jobtrace
        /// </returns>
        public override int GetMonitoringJobNumber()
        {
            // For OpenAPI no max monitoring jobs per device. so return 1 as no max count for OAPI. CSP file will have no maxpackagecount defined for OAPI
            return 1;
        }

        public override int CheckLoginError()
        {
            // Login probe: one counted login and its release, returning the login code. When no
            // other operation holds the session, this logs in and straight back out.
            int result = CheckLogin();
            CheckLogout();

            return result;
        }

        #endregion // CSP Implementation
    }
}
