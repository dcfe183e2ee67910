// Stand-in for the device maker's OpenAPI SDK (records and enums), which can't be had here.
// Written from how the program uses each name; see README.md.
using System;

namespace DRADEVIO.OpenApiSDKv3.Outer.Struct
{
    public struct cAuthCapability
    {
        public eComAuthType AuthType;
        public eComAuthTrackType TrackType;
        public string strTrackType;
        public bool Public;
        public eComOnOffEnabled SimpleAuthenticationForApplication;
        public string strSimpleAuthenticationForApplication;
        public cAuthenticationServerInfoList AuthenticationServerInfoList;
    }

    public struct cAuthenticationServerInfo
    {
        public short Index;
        public string ServerName;
    }

    public struct cAuthenticationServerInfoList
    {
        public short ArraySize;
        public cAuthenticationServerInfo[] AuthenticationServerInfo;
    }

    public struct cComDeleteFlg
    {
        public bool DeleteAll;
        public long DeleteNo;
    }

    public struct cCommonGUIFlg
    {
        public eComGUIUsing UsingCommonGui;
    }

    public struct cConnectComInfIn
    {
        public int TimeOut;
        public string UserName;
        public string Password;
        public cConnectVersionList ConnectVersionList;
    }

    public struct cConnectComInfOut
    {
        public string ModelName;
        public bool Ssl;
        public cConnectVersionList ConnectVersionList;
    }

    public struct cConnectionInf
    {
        public string IPAddress;
        public cConnectComInfIn ComInf;
    }

    public struct cConnectOPData
    {
        public cConnectComInfOut ComInf;
        public cAuthCapability GetAuthCapaInf;
    }

    public struct cConnectVersion
    {
        public string ProductID;
        public cProtocolVersion ProtocolVersion;
    }

    public struct cConnectVersionList
    {
        public short ArraySize;
        public cConnectVersion[] ConnectVersion;
    }

    public struct cControlValueList
    {
        public string Id;
        public short ArraySize;
        public string[] Value;
    }

    public struct cControlValueListList
    {
        public short ArraySize;
        public cControlValueList[] ValueList;
    }

    public struct cCounterInfoTarget
    {
        public bool Enable;
        public eCounterInfoType Type;
    }

    public struct cCustomSetting
    {
        public string Id;
        public cControlValueListList ValueListList;
    }

    public struct cDateAndTime
    {
        public short Year;
        public short Month;
        public short Day;
        public short Hour;
        public short Minute;
        public cTimeZone TimeZone;
    }

    public struct cDateAndTimeControl
    {
        public short DisplayType;
        public short DefaultType;
        public cDateAndTime Value;
    }

    public struct cDeviceStatus
    {
        public cPrinterStatus PrinterStatus;
        public cScannerStatus ScannerStatus;
    }

    public struct cDeviceStatusTarget
    {
        public bool Enable;
        public eDeviceStatusType Type;
        public int Interval;
    }

    public struct cEthernet
    {
        public string MacAddress;
    }

    public class cEventArgs_Event : EventArgs
    {
        public eStatusType StatusType;
        public object EventStatus;
    }

    public class cEventArgs_JobID : EventArgs
    {
        public cJobIDStatus JobIDStatus;
    }

    public struct cGeneralInf
    {
        public string ProductName;
    }

    public struct cGetDeviceGeneralOPData
    {
        public cGeneralInf GetGeneralInf;
    }

    public struct cGetDeviceStatusOPData
    {
        public cDeviceStatus DeviceStatus;
    }

    public struct cGetInterfaceSettingOPData
    {
        public cInterfaceInf GetInterfaceInf;
    }

    public struct cGetJobhistoryListIPData
    {
        public eComJobType JobType;
        public cObtainCondition ObtainCondition;
    }

    public struct cGetJobhistoryListOPData
    {
        public cJobHistoryList JobhistoryList;
        public cJobHistoryList JobhistoryParaInf;
    }

    public struct cGetJobListIPData
    {
        public eComJobType JobType;
        public cObtainCondition ObtainCondition;
    }

    public struct cGetJobListOPData
    {
        public cJobList JobList;
        public cJobList JobParaInf;
    }

    public struct cGetJobStatusIPData
    {
        public eComGetJobStatusType JobType;
        public long JobID;
        public string DriverJobID;
    }

    public struct cGetJobStatusOPData
    {
        public cJobStatusInfo JobStatus;
        public cJobStatusInfo JobStatusParaInf;
    }

    public struct cGetMiddleServerSettingIPData
    {
        public eComPanelLanguage Language;
    }

    public struct cGetMiddleServerSettingOPData
    {
        public cMiddleServerInf GetMiddleServerInf;
    }

    public struct cIndexRange
    {
        public long Start;
        public long End;
    }

    public struct cInterfaceInf
    {
        public cEthernet Ethernet;
    }

    public struct cJob
    {
        public long JobID;
        public cJobNumber JobNumber;
        public cSendDestination SendDestination;
        public cKindOfJob KindOfJob;
        public cJobTime JobTime;
        public cJobCommonMode JobCommonMode;
        public eComOutputTrayID PaperOutput;
        public string strPaperOutput;
        public cWithPrint WithPrint;
        public cJobStatus JobStatus;
    }

    public struct cJobCommonMode
    {
        public string JobName;
    }

    public struct cJobDetail
    {
        public string DriverJobID;
        public eComSendMode SendMode;
        public string strSendMode;
        public eComSendMode SubSendMode;
        public string strSubSendMode;
        public bool LockJob;
    }

    public struct cJobHistory
    {
        public long JobID;
        public cKindOfJob KindOfJob;
        public eComOutputTrayID PaperOutput;
        public string strPaperOutput;
        public string Destination;
        public cJobCommonMode JobCommonMode;
        public cJobNumber JobNumber;
        public cJobResult JobResult;
    }

    public struct cJobHistoryList
    {
        public short ArraySize;
        public cJobHistory[] JobHistory;
    }

    public struct cJobIDStatus
    {
        public cKindOfJob KindOfJob;
        public long JobID;
    }

    public struct cJobList
    {
        public short ArraySize;
        public cJob[] Job;
    }

    public struct cJobNumber
    {
        public int DocumentNumber;
        public int CopyNumber;
    }

    public struct cJobResult
    {
        public eComJobResult Result;
        public string strResult;
        public eJobDeleteCause DeleteCause;
        public string strDeleteCause;
        public eJobForceEndCause ForceEndCause;
        public string strForceEndCause;
    }

    public struct cJobStatus
    {
        public eComJobStatus Status;
        public eJobStatusDetail JobDetail;
        public string strJobDetail;
    }

    public struct cJobStatusInfo
    {
        public long JobID;
        public cJobStatus JobStatus;
        public cKindOfJob KindOfJob;
    }

    public struct cJobStatusTarget
    {
        public bool Enable;
        public eJobStatusType Type;
    }

    public struct cJobTime
    {
        public cTimeOfDay CreateTime;
    }

    public struct cJobTrace
    {
        public long JobID;
        public string DriverJobID;
        public eTraceStatus TraceStatus;
        public eComGetJobStatusType TraceType;
    }

    public struct cJobTraceTarget
    {
        public bool Enable;
        public short Time;
        public long JobID;
        public eJobTraceType Type;
        public string DriverJobID;
    }

    public struct cKindOfJob
    {
        public eComJobType JobType;
        public string strJobType;
        public cJobDetail JobDetail;
    }

    public struct cLastOpenAPIError
    {
        public string ErrorDetails;
    }

    public struct cLoginAuthInf
    {
        public cLoginUser User;
        public cLoginTrack Track;
        public bool UserEnable;
        public bool TrackEnable;
    }

    public struct cLoginInf
    {
        public eLoginType LoginType;
        public cLoginAuthInf LoginAuthInf;
        public cCommonGUIFlg CommonGUIFlg;
        public cCustomSetting CustomSetting;
        public bool bAuthMiddleServer;
        public eComOnOffEnabled SimpleAuthenticationForApplication;
        public string strSimpleAuthenticationForApplication;
    }

    public struct cLoginOPData
    {
    }

    public struct cLoginTrack
    {
        public string Name;
        public string Password;
    }

    public struct cLoginUser
    {
        public string UserName;
        public string Password;
        public eComUserType UserType;
        public short ServerIndex;
    }

    public struct cMiddleServerAuthentication
    {
        public string Title;
    }

    public struct cMiddleServerControl
    {
        public short Type;
        public short UsageType;
        public short MeaningType;
        public short EditType;
        public string Id;
        public string CustomName;
        public string Message;
        public cStringInputControl StringControl;
        public cNumericControl NumericControl;
        public cToggleControl ToggleControl;
        public cDateAndTimeControl DateAndTimeControl;
        public cTextControl TextControl;
        public cStaticSelectionControl StaticSelectionControl;
        public cStringSelectionControl StringSelectionControl;
        public cStringControl SearchStringControl;
    }

    public struct cMiddleServerInf
    {
        public cMiddleServerList MiddleServerList;
        public cScreenInf ScreenInf;
    }

    public struct cMiddleServerList
    {
        public short ArraySize;
        public cMiddleServerControl[] MiddleServerControl;
    }

    public struct cNumericControl
    {
        public long Value;
        public short DisplayType;
        public long Min;
        public long Max;
    }

    public struct cObtainCondition
    {
        public eComObtainType Type;
        public cRange OffsetRange;
        public long SpecifiedNo;
        public cIndexRange IndexRange;
    }

    public struct cPartsStatusTarget
    {
        public bool Adf;
        public bool FeedTray;
        public bool KeyDevice;
        public bool OutputTray;
        public bool Platen;
    }

    public struct cPrinterStatus
    {
        public eDevicePrinterStatus State;
        public string strState;
        public eComDeviceStatusDetail Detail;
        public string strDetail;
    }

    public struct cProtocolVersion
    {
        public short Major;
        public short Minor;
    }

    public struct cRange
    {
        public long Start;
        public long Length;
    }

    public struct cScannerStatus
    {
        public eDeviceScannerStatus State;
        public string strState;
        public eComDeviceStatusDetail Detail;
        public string strDetail;
    }

    public struct cScreenInf
    {
        public string Id;
        public string Message;
        public short Type;
        public cMiddleServerAuthentication Authentication;
    }

    public struct cSendDestination
    {
        public string DirectAddress;
        public bool MultiDestination;
        public eSendDestinationKind Kind;
        public string strKind;
        public string TempInfo;
    }

    public struct cStaticSelectionControl
    {
        public string Value;
        public cStaticSelectionList SelectionList;
    }

    public struct cStaticSelectionData
    {
        public string Id;
        public string Name;
    }

    public struct cStaticSelectionList
    {
        public short ArraySize;
        public cStaticSelectionData[] Selection;
    }

    public struct cStringControl
    {
        public string Value;
        public short KeyBoardType;
        public short Min;
        public short Max;
    }

    public struct cStringInputControl
    {
        public string Value;
        public short DisplayType;
        public short KeyBoardType;
        public short Min;
        public short Max;
    }

    public struct cStringSelectionControl
    {
        public string Value;
        public short KeyBoardType;
        public short Min;
        public short Max;
    }

    public struct cTargetStatus
    {
        public cJobTraceTarget JobTrace;
        public cDeviceStatusTarget DeviceStatus;
        public cCounterInfoTarget CounterInfo;
        public cJobStatusTarget JobStatus;
        public cPartsStatusTarget PartsStatus;
    }

    public struct cTextControl
    {
        public string Value;
    }

    public struct cTimeOfDay
    {
        public short Hour;
        public short Minute;
    }

    public struct cTimeZone
    {
        public short Hour;
        public short Minute;
    }

    public struct cToggleControl
    {
        public bool Value;
        public string TrueButtonName;
        public string FalseButtonName;
    }

    public struct cWithPrint
    {
        public eComOnOffEnabled Enable;
        public string strEnable;
    }

    public enum eComAuthTrackType
    {
        None = 0,
        Off = 0,
        LOCAL = 1,
        LOCALA = 3,
        SERVER = 2,
        ACCOUNT = 3,
        Account = 3,
    }

    public enum eComAuthType
    {
        eCOM_AUTH_NONE = 0,
        None = 0,
        Off = 0,
        EXTAUTH = 3,
        EXTSYNC = 4,
        SJSYNC = 5,
        SERVER = 2,
        LDAP = 2,
        Inner = 1,
        Internal = 2,
        EnhancedIntegration = 1,
        UserAuthMFP = 1,
        UserAuthExternal = 2,
    }

    public enum eComDeviceStatusDetail
    {
        Unidentified = -1,
        VIP_PaperEmptyForManualFeed = 0,
    }

    public enum eComGetJobStatusType
    {
        JOBID = 0,
        DRIVERID = 1,
    }

    public enum eComGUIUsing
    {
        DISABLE = 0,
    }

    public enum eComJobResult
    {
        Unidentified = -1,
        Delete = 0,
        User_Canceled = 1,
    }

    public enum eComJobStatus
    {
        Unidentified = -1,
        ERROR = 0,
        CHECK_JOB = 1,
        Receiving = 2,
    }

    public enum eComJobType
    {
        JTID_Unknown = -100,
        JTID_Prt = -99,
        JTID_PSprt = -98,
        PRINT = 0,
        ALL = 100,
        COPY = 101,
        FAX_TRANSMIT = 102,
        FAX_RECEIVE = 103,
        SCAN_TO_ME = 104,
        BOX = 105,
        DOCUMENTS = 106,
        SCAN_TO_HDD = 107,
        SEND = 108,
        iFAX = 109,
    }

    public enum eComObtainType
    {
        OFFSET = 0,
    }

    public enum eComOnOffEnabled
    {
        Off = 0,
        On = 1,
        ON = 1,
        Enabled = 1,
        Disabled = 0,
        Enable = 1,
        Disable = 0,
    }

    public enum eComOutputTrayID
    {
        Unidentified = -1,
        OTID_Unknown = 0,
    }

    public enum eComPanelLanguage
    {
        eCOM_PANEL_LANG_ENGLISH = 0,
        eCOM_PANEL_LANG_JAPANESE = 1,
        eCOM_PANEL_LANG_FRENCH = 2,
        eCOM_PANEL_LANG_SPANISH = 3,
        eCOM_PANEL_LANG_ITALIANO = 4,
        eCOM_PANEL_LANG_GERMAN = 5,
        eCOM_PANEL_LANG_S_CHINESE = 6,
        eCOM_PANEL_LANG_T_CHINESE = 7,
        eCOM_PANEL_LANG_KOREAN = 8,
    }

    public enum eComSendMode
    {
        Unidentified = -1,
        UNDEFINED = 0,
        SMID_Send = 100,
        BOX = 101,
        EMAIL = 102,
        FAX = 103,
        FTP = 104,
        SCAN_SERVER = 105,
        IFAX = 106,
        IPADDRESSFAX = 107,
        SIPFAX = 108,
        SMB = 109,
        UNIVERSALSEND = 110,
        WEBDAV = 111,
    }

    public enum eComUserType
    {
        GENERAL = 0,
        PUBLIC = 1,
    }

    public enum eCounterInfoType
    {
        MODEL = 0,
    }

    public enum eDeleteFactor
    {
        SPECIFIED_JOB = 0,
    }

    public enum eDevicePrinterStatus
    {
        Unidentified = -1,
        ATTENTION = 0,
        CAUTION = 1,
        ERROR1 = 2,
        ERROR2 = 3,
        FATAL = 4,
        NOT_READY = 5,
        READY = 6,
    }

    public enum eDeviceScannerStatus
    {
        Unidentified = -1,
        ATTENTION = 0,
        CAUTION = 1,
        ERROR1 = 2,
        ERROR2 = 3,
        FATAL = 4,
        NOT_READY = 5,
        READY = 6,
    }

    public enum eDeviceStatusType
    {
        STATUS = 0,
    }

    public enum eJobDeleteCause
    {
        Unidentified = -1,
        STORAGE_COMPLETED = 0,
    }

    public enum eJobForceEndCause
    {
        Unidentified = -1,
    }

    public enum eJobStatusDetail
    {
        Unidentified = -1,
        ADFJeM = 0,
        COPYALARM = 1,
        COPYJAM = 2,
        MANDUPLEXJAM = 3,
        PAPERSHORTAGE = 4,
        PAPERSTUCK = 5,
        FAIL = 6,
        NETWORKERROR = 7,
        FILINGERROR = 8,
        FAXERROR = 9,
        USED = 10,
        STARTING = 11,
        NEXTEND = 12,
        REACTIVATE = 13,
        PROHIBITION = 14,
        USED_REACTIVATE = 15,
        USED_PROHIBITION = 16,
        REACTIVATE_PROHIBITION = 17,
        USED_REACTIVATE_PROHIBITION = 18,
        WAITPDFPRINT = 19,
        WAITPRINTSERVER = 20,
        WAITFILINGSERVER = 21,
    }

    public enum eJobStatusType
    {
        ALL = 0,
    }

    public enum eJobTraceType
    {
        JOBID = 0,
        DRIVERID = 1,
    }

    public enum eLoginType
    {
        All = 0,
        Only = 1,
        Track = 2,
    }

    public enum eMiddleServerElementDefaultType
    {
        kMiddleServerDeviceDefault = 0,
    }

    public enum eMiddleServerElementDisplayType
    {
        kMiddleServerDisplayTypeNON = 0,
        kMiddleServerDisplayTypeHidden = 1,
        kMiddleServerDisplayTypeDate_and_Time = 2,
        kMiddleServerDisplayTypeDate = 3,
        kMiddleServerDisplayTypeTime = 4,
        kMiddleServerDisplayTypeDate_and_Time_and_timeZone = 5,
    }

    public enum eMiddleServerElementEditType
    {
        kMiddleServerEditTypeRW = 0,
        kMiddleServerEditTypeNONE = 1,
        kMiddleServerEditTypeMust = 2,
        kMiddleServerEditTypeRO = 3,
    }

    public enum eMiddleServerElementType
    {
        kMiddleServerElementString = 1,
        kMiddleServerElementNumeric = 2,
        kMiddleServerElementToggle = 3,
        kMiddleServerElementDateAndTime = 4,
        kMiddleServerElementText = 5,
        kMiddleServerElementStaticSelection = 6,
        kMiddleServerElementStringSelection = 9,
        kMiddleServerElementSearchString = 10,
    }

    public enum eMiddleServerElementUsageType
    {
        kMiddleServerElementUsageValue = 0,
        kMiddleServerElementUsageValueAndCustomValue = 1,
        kMiddleServerElementCustomValue = 2,
    }

    public enum eSendDestinationKind
    {
        ADDRESS_NO = 0,
        GROUP_NO = 1,
        PGROUP_NO = 2,
        DIRECT = 3,
    }

    public enum eStatusType
    {
        JOB_TRACE = 0,
    }

    public enum eTraceStatus
    {
        Completed = 0,
        Start = 1,
        Error = 2,
        CheckJob = 3,
        Timeout = 4,
        JobIDReceive = 5,
        UIChange = 6,
        AddInformation = 7,
        Canceled = 8,
        JobStart = 9,
        LastScan = 10,
        Suspend = 11,
        SuspendManual = 12,
        TouchInnerSensor = 13,
    }

}
