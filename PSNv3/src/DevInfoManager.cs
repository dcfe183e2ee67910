/*
 * Keeps a registry of devices, a Hashtable of DevInfo keyed by devName, and a list of printers
 * that may become devices, and stores the registry in an XML file. CreateDevInfoManager builds the
 * single instance: the constructor reads appSettings and runs Initialize, which picks the XML
 * path, fills the printer list and loads the file. Printers come from winspool, kept only when
 * their driver has a dependent DLL matching a SupportDLL pattern with a high enough build number,
 * plus the PSDP printers that PsnDpHandler reports. SetDataToXML rewrites the file from the
 * Hashtable, and the SetXxx readers read back the elements that the CreateXxxXml writers produce.
 * Passwords are stored DES-encrypted as Base64 under _KEY.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using jp.dradevio.BT.PSN.PSRcvr;

namespace PSNv3
{
	/// <summary>
	/// This class manages device information.
	/// </summary>
	public class DevInfoManager
	{
		/// <summary>
		/// Flag values for EnumPrinters; GetPrinterName passes only PRINTER_ENUM_LOCAL, adding
		/// PRINTER_ENUM_CONNECTIONS on NT.
		/// </summary>
		private const int PRINTER_ENUM_DEFAULT = 0x00000001;
		private const int PRINTER_ENUM_LOCAL = 0x00000002;
		private const int PRINTER_ENUM_CONNECTIONS = 0x00000004;
		private const int PRINTER_ENUM_FAVORITE = 0x00000004;
		private const int PRINTER_ENUM_NAME = 0x00000008;
		private const int PRINTER_ENUM_REMOTE = 0x00000010;
		private const int PRINTER_ENUM_SHARED = 0x00000020;
		private const int PRINTER_ENUM_NETWORK = 0x00000040;
		
		/// <summary>
		/// Joined to a folder by SetFilePath; CheckFileExist also uses this name for the template
		/// copy that sits next to the executing assembly.
		/// </summary>
		private readonly string _FILENAME = "TorbeRixDEV.xml";
		
		/// <summary>
		/// Element names shared by the XML writers and readers; a name changed on one side stops
		/// the other side finding the element.
		/// </summary>
		private const string _DEVICEINFO_TAG = "DeviceInformation";
		private const string _MIDDLESERVERINFO_TAG = "MiddleServerInfo";
		private const string _SCREENINFO_TAG = "ScreenInfo";
		private const string _MSAUTHINFO_TAG = "AuthenticationInfo";
		private const string _CONTROL_TAG = "Control";
		private const string _STRINGCONTROL_TAG = "StringInputControl";
		private const string _NUMERICCONTROL_TAG = "NumericControl";
		private const string _STRINGSELECTION_TAG = "StringSelectionControl";
		private const string _TOGGLECONTROL_TAG = "ToggleControl";
		private const string _DATEANDTIME_TAG = "DateAndTimeControl";
		private const string _VALUE_TAG = "Value";
		private const string _TEXT_TAG = "TextControl";
		private const string _SELECTION_TAG = "SelectionControl";
		private const string _MULTISELECTION_TAG = "MultiSelectionControl";
		private const string _SEARCHSTRING_TAG = "SearchStringControl";
		private const string _SELECTIONLIST_TAG = "SelectionList";
		private const string _SELECTIONDATA_TAG = "SelectionData";
        private const string _CUSTOMSETTINGINFO_TAG = "CustomSettingInfo";
        private const string _VALUELISTLIST_TAG = "ValueListList";
        private const string _CONTROLVALUELIST_TAG = "ControlValueList";

		/// <summary>
		/// Attribute names; each value is read back under the same constant it was written with, so
		/// a renamed constant leaves older files unreadable for that value.
		/// </summary>
		private const string _DEVINFO_TAG = "DevInfo";
		private const string _YEAR_ATTRIBUTE = "Year";
		private const string _MONTH_ATTRIBUTE = "Month";
		private const string _DAY_ATTRIBUTE = "Day";
		private const string _HOUR_ATTRIBUTE = "Hour";
		private const string _MINUTE_ATTRIBUTE = "Minute";
		private const string _TIMEZONE_HOUR_ATTRIBUTE = "TimeZoneHour";
		private const string _TIMEZONE_MINUTE_ATTRIBUTE = "TimeZoneMinute";
		private const string _ID_ATTRIBUTE = "id";
		private const string _MESSAGE_ATTRIBUTE = "message";
		private const string _TYPE_ATTRIBUTE = "type";
		private const string _TITLE_ATTRIBUTE = "title";
		private const string _CUSTUMNAME_ATTRIBUTE = "customName";
		private const string _EDITTYPE_ATTRIBUTE = "editType";
		private const string _VALUE_ATTRIBUTE = "value";
		private const string _MAX_ATTRIBUTE = "max";
		private const string _MIN_ATTRIBUTE = "min";
		private const string _KEYBORD_ATTRIBUTE = "keybordType";
		private const string _DISPLAYTYPE_ATTRIBUTE = "displayType";
		private const string _DEFAULTTYPE_ATTRIBUTE = "defaultType";
		private const string _TRUENAME_ATTRIBUTE = "trueButtunName";
		private const string _FALSNAME_ATTRIBUTE = "falseButtunName";
		private const string _NAME_ATTRIBUTE = "name";
		private const string _ARRAYSIZE_ATTRIBUTE = "arraySize";
		
		/// <summary>
		/// Attributes of the DevInfo element, written by CreateDevInfoXml and looked up by name in
		/// SetDevInfo, so their order in the file does not matter.
		/// </summary>
		private const string _DEVNAME_ATTRIBUTE = "DevName";
		private const string _PRNNAME_ATTRIBUTE = "PrnName";
		private const string _ADDRESS_ATTRIBUTE = "Address";
		private const string _MONITORDEVICEJOB_ATTRIBUTE = "MonitorDevJob";
		private const string _MANUALREGISTER_ATTRIBUTE = "ManualRegister";
		private const string _MODELNAME_ATTRIBUTE = "ModelName";
		private const string _USERAUTH_ATTRIBUTE = "UserAuth";
		private const string _USERNAME_ATTRIBUTE = "UserName";
		private const string _USERPASS_ATTRIBUTE = "UserPass";
		private const string _DEPARTNAME_ATTRIBUTE = "DepartName";
		private const string _DEPARTPASS_ATTRIBUTE = "DepartPass";
		private const string _ACCOUNTTRACKE_ATTRIBUTE = "AccountTrack";
		private const string _PUBLIC_ATTRIBUTE = "Public";
		private const string _PSDP_ATTRIBUTE = "PSDP";
		private const string _OAPIUSER_ATTRIBUTE = "OpenApiUser";
		private const string _OAPIPASS_ATTRIBUTE = "OpenApiPass";
		private const string _OAPILOGGIN_ATTRIBUTE = "OpenAPILogin";
		private const string _SUPPORTDEVJOB_ATTRIBUTE = "SupportDevJob";
		private const string _SUPPORTDELJOB_ATTRIBUTE = "SupportJobDell";
		private const string _SUPPORTOAPI_ATTRIBUTE = "SupportOpenAPI";
		private const string _MACADDRESS_ATTRIBUTE = "MacAddress";
		private const string _SAVEDATA_ATTRIBUTE = "SaveData";
		private const string _AUTHSERVERINDEX_ATTRIBUTE = "AuthServerIndex";
		private const string _COMMENT_ATTRIBUTE = "Comment";
        private const string _ENABLEMSERVER_ATTRIBUTE = "EnableMidleServer";
        private const string _DEVPUBLIC_ATTRIBUTE = "DevPublicEnable";
        private const string _USAGETYPE_ATTRIBUTE = "usageType";
        private const string _MEANINGTYPE_ATTRIBUTE = "MeaningType";

        /// <summary>
        /// Passphrase for EncryptString and DecryptString on the stored passwords; text encrypted
        /// under another passphrase does not decrypt to the same value.
        /// </summary>
        private const string _KEY =	"YOUR_ENCRYPTION_KEY";

		/// <summary>
		/// The numbers match the short cMiddleServerControl.Type values switched on in
		/// CreateControlInfoXml; the file holds the member name from ToString, which SetControlInfo
		/// maps back to the number.
		/// </summary>
		public  enum CtrlType
		{
			String = 1,
			Numeric = 2,
			Toggle = 3,
			DateAndTime = 4,
			Text = 5,
			StaticSelection = 6,
			StaticMultipleSelection = 7,
			DynamicSelection = 8,
			StringSelection = 9,
			SearchString = 10
		}

        /// <summary>
        /// meaning type of cs
        /// </summary>
        public enum EnMeaningType
        {
            /// <summary>
            /// Numbering starts at 1 and later members count up from it, so UserName is 2 and
            /// GroupNo is 7.
            /// </summary>
            Other = 1,
            UserName,
            UserPassword,
            Project,
            ProjectPassword,
            ServerName,
            GroupNo
        }
        
		/// <summary>
		/// Field order and types must follow the native PRINTER_INFO_2 layout, because
		/// PtrToStructure copies fields by position and AddPrinterName steps through the buffer by
		/// this struct's size; CharSet.Auto matches the EnumPrinters import.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
		public struct PRINTER_INFO_2
		{
			[MarshalAs(UnmanagedType.LPTStr)]	public string pServerName;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pPrinterName;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pShareName;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pPortName;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pDriverName;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pComment;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pLocation;
			public IntPtr pDevMode;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pSepFile;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pPrintProcessor;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pDatatype;
			[MarshalAs(UnmanagedType.LPTStr)]	public string pParameters;
			public IntPtr pSecurityDescriptor;
			public uint Attributes;
			public uint Priority;
			public uint DefaultPriority;
			public uint StartTime;
			public uint UntilTime;
			public uint Status;
			public uint cJobs;
			public uint AveragePPM;
		}

		[ StructLayout( LayoutKind.Sequential , CharSet = CharSet.Auto )]
		public struct DRIVER_INFO_3 {
			public uint cVersion;
			public IntPtr pName;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pEnvironment;
			public IntPtr pDriverPath;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pDataFile;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pConfigFile;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pHelpFile;
			public IntPtr pDependentFiles;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pMonitorName;
			[ MarshalAs ( UnmanagedType.LPTStr ) ] public string pDefaultDataType;
		}

		#region dll import
		/// <summary>
		/// Called twice in GetPrinterName: once with no buffer and zero size to learn pcbNeeded,
		/// then with a buffer of that size to receive the records.
		/// </summary>
		[DllImport("winspool.drv",CharSet=CharSet.Auto,SetLastError=true)]
		static extern bool EnumPrinters(  
			Int32 Flags,
			string Name,
			Int32 Level,
			IntPtr pPrinterEnum,
			Int32 dbBuf,
			out Int32 pcbNeeded,
			out Int32 pcReturned);

		/// <summary>
		/// Bound to the ANSI entry point explicitly, so the strings in the returned buffer are
		/// single-byte and CheckDriver decodes them as ANSI.
		/// </summary>
		[DllImport("winspool.drv",EntryPoint="EnumPrinterDriversA",CharSet=CharSet.Ansi,SetLastError=true)]
		static extern bool EnumPrinterDrivers(
			string pName,
			string pEnvironment,
			uint	Level,
			IntPtr	pDriverInfo,
			uint		cbBuf,
			out	uint	pcbNeeded,
			out	uint	pcReturned
		);
		#endregion

		/// <summary>
		/// get application product version
		/// </summary>
		public string ProductVersion
		{
			// Read once from appSettings in the constructor and never changed.
			get{ return productVersion; }
		}

		/// <summary>
		/// The form given to CreateDevInfoManager.
		/// </summary>
		private Form1 f1;

		/// <summary>
		/// All five settings come from appSettings and are null for a missing key; supportDLL is
		/// read for every dependent file of every driver and dllVersion for each file that matches
		/// a pattern, so both are needed once a printer scan finds such a file.
		/// </summary>
		private readonly string productVersion;
		private readonly string supportDLL;
		private readonly string dllVersion;
		private readonly string PSDPPath;
		private readonly string PSDPGenePath;
		/// <summary>
		/// Set by SetFilePath before the first load; LoadXMLData and SetDataToXML both read and
		/// write this one path.
		/// </summary>
		private string XMLPath;
		public JobMonitor jobMonitor;
		/// <summary>
		/// Keyed by devName; GetRegDevInfoList hands out this very table, so changes made by
		/// callers show up here and in the next SetDataToXML.
		/// </summary>
		private Hashtable RegisteredDevInfoList;
		/// <summary>
		/// Holds PrnInfo objects; RefleshPrnInfoList clears and rebuilds it, and
		/// GetUnRegisteredPrnInfo filters it.
		/// </summary>
		private ArrayList SupportedPrnInfoList;

		/// <summary>
		/// Private and empty, so an instance can only be made through CreateDevInfoManager.
		/// </summary>
		private DevInfoManager(){}

		/// <summary>
		/// Settings must be read before Initialize, since the printer scan in it uses supportDLL,
		/// dllVersion, PSDPPath and PSDPGenePath.
		/// </summary>
		private DevInfoManager( Form1 form )
		{
			this.f1 = form;
			this.productVersion = ConfigurationManager.AppSettings[ "ProductVersion" ];
			this.PSDPPath = ConfigurationManager.AppSettings[ "PSDPPath" ];
			this.PSDPGenePath = ConfigurationManager.AppSettings[ "PSDPGenePath" ];
			this.dllVersion = ConfigurationManager.AppSettings[ "DllVersion" ];
			this.supportDLL = ConfigurationManager.AppSettings[ "SupportDLL" ];
			Initialize();
		}

		/// <summary>
		/// volatile so that the unlocked null check in CreateDevInfoManager sees a fully built
		/// instance published by another thread.
		/// </summary>
		private static volatile DevInfoManager instance;
		private static object syncRoot = new Object();
		/// <summary>
		/// Serializes SetDataToXML only; reads and changes of the Hashtable do not take this lock.
		/// </summary>
		private static object writeLock = new Object();

		/// <summary>
		/// Double-checked locking: only the first call builds the instance and later calls, even
		/// with another form, do nothing. If the constructor throws, for example because the XML
		/// file cannot be loaded, instance stays null and a later call tries again.
		/// </summary>
		public static void CreateDevInfoManager( Form1 form )
		{
			if( instance == null )
			{
				lock( syncRoot )
				{
					if( instance == null )
					{
						instance = new DevInfoManager( form );
					}
				}
			}
		}
		/// <summary>
		/// get instance of DevInfoManager
		/// </summary>
		public static DevInfoManager Instance
		{
			// Null until CreateDevInfoManager has succeeded.
			get{ return instance; }
		}
		/// <summary>
		/// Initialize instance of DevInfoManager
		/// </summary>
		private void Initialize()
		{
			// set xml file path
			SetFilePath();
			// create instance
			RegisteredDevInfoList = new Hashtable();
			SupportedPrnInfoList = new ArrayList();
			// reflash printer information
			RefleshPrnInfoList();
			// load device information from xml file
			LoadXMLData();
		}
		/// <summary>
		/// reflash printer information
		/// 
		/// create2008.07.14
		/// </summary>
		public void RefleshPrnInfoList()
		{
			// The same variable is reused for the PSDP results after the spooler results have been
			// copied out.
			ArrayList infoList = null;
			ArrayList infoList2 = null;

			// clear old list
			SupportedPrnInfoList.Clear();
			// get printer information that handling by standard OS functions.
			GetPrinterName( out infoList );
			// add printer information from standard OS functions.
			foreach( object obj in infoList )
			{
				SupportedPrnInfoList.Add( obj );
			}
            // The PSDP lookups run only on NT, the same condition SetFilePath uses to choose the
            // per-user folder.
            if( Environment.OSVersion.Platform == System.PlatformID.Win32NT )
            {
                // get printer information that registered PSDP printer.
                infoList = new ArrayList();
                GetPrinterForPSDP( ref infoList );
                // add printer information that registered PSDP printer.
                foreach( object obj in infoList )
                {
                    SupportedPrnInfoList.Add( obj );
                }

                // get printer information that registered PSDP printer for Gene2.
                infoList2 = new ArrayList();
                GetPrinterForPSDPGene( ref infoList2 );
                // add printer information that registered PSDP printer for Gene2.
                foreach( object obj in infoList2 )
                {
                    SupportedPrnInfoList.Add( obj );
                }
            }
		}

		/// <summary>
		/// get printer information that handling by standard OS functions.
		/// </summary>
		/// <returns></returns>
		private int GetPrinterName( out ArrayList plist )
		{
			plist = new ArrayList();
			bool flag = false;
			int	flags = 0;
			int	level = 0;
			int	needByte = 0;
			int	printerNum = 0;
			IntPtr info = System.IntPtr.Zero;
			flags = PRINTER_ENUM_LOCAL;
			if( System.Environment.OSVersion.Platform == System.PlatformID.Win32NT )
			{
				// On NT, printers reached through network connections are listed along with local
				// ones.
				flags = PRINTER_ENUM_CONNECTIONS|PRINTER_ENUM_LOCAL;
			}
			level = 2;
			flag = EnumPrinters(flags,"",level,info,0,out needByte,out printerNum);
			// A needed size of zero means there is nothing to list, so no buffer is allocated.
			if( needByte !=  0)
			{
				try
				{
					int bufByte = needByte;
					info = Marshal.AllocHGlobal( needByte);
					// The records sit one after another at the start of the buffer and their
					// strings point into the same buffer, so AddPrinterName must finish before the
					// finally frees it.
					flag = EnumPrinters(flags,"",level,info,bufByte,out needByte, out printerNum);
					if( flag )
						AddPrinterName( info, ref plist, printerNum );
				}
				finally
				{
					if(info != System.IntPtr.Zero)
						Marshal.FreeHGlobal(info);
				}
			}
			return 0;
		}

		/// <summary>
		/// this is subfunction of GetPrinterName
		/// </summary>
		/// <param name="pinfo"></param>
		/// <param name="add"></param>
		/// <param name="num"></param>
		/// <returns></returns>
		private int AddPrinterName( IntPtr pinfo , ref ArrayList add , int num )
		{
			// 名前登録せよ
			PRINTER_INFO_2 p2;
			PrnInfo prninfo;
			ArrayList driverList = new ArrayList();
			GetDriverName( ref driverList );
			for( int i=0; i<num; i++ )
			{
				p2 = (PRINTER_INFO_2)Marshal.PtrToStructure( pinfo,typeof(PRINTER_INFO_2) );
				// driverList holds each name once, since CheckDriver checks Contains before
				// adding, so a printer is added at most once.
				foreach( string s in driverList )
				{
					if( p2.pDriverName == s )
					{
						prninfo = new PrnInfo();
						prninfo.isPSDPPrinter = false;
						prninfo.prnName = p2.pPrinterName;
						bool returnFlag = false;
						prninfo.prnAddress = this.PortNameCheck( p2.pPortName, ref returnFlag );
						if( returnFlag == true )
						{
							add.Add( prninfo );	// add list
						}
					}
				}
				// Steps to the next record by the managed size of the struct; ToInt64 keeps the
				// pointer arithmetic correct on 64-bit processes.
				pinfo = new IntPtr( pinfo.ToInt64()+ Marshal.SizeOf(typeof(PRINTER_INFO_2)) );
			}

			return 0;
		}

		/// <summary>
		/// get suportted printer driver names
		/// </summary>
		/// <param name="driverList"></param>
		private void GetDriverName( ref ArrayList driverList )
		{
			uint bufByte = 0;
			uint queryDriverNum = 0;
			EnumPrinterDrivers( null, null, 3, IntPtr.Zero, 0, out bufByte, out queryDriverNum );
			if ( bufByte > 0 )
			{
				IntPtr buffPtr = IntPtr.Zero;
				try
				{
					buffPtr = Marshal.AllocHGlobal( (int)bufByte );
					uint needByte = 0;
					uint driverNum = 0;
					EnumPrinterDrivers( null, null, 3, buffPtr, bufByte, out needByte, out driverNum );
					// driverNum from the second call is the number of DRIVER_INFO_3 records at the
					// start of the buffer.
					CheckDriver( buffPtr, driverNum, ref driverList );
				}
				finally
				{
					if ( buffPtr != IntPtr.Zero )
					{
						Marshal.FreeHGlobal( buffPtr );
					}
				}
			}
		}

		/// <summary>
		/// check the dependent files of each driver
		/// </summary>
		/// <param name="pDriverInfo"></param>
		/// <param name="driverNum"></param>
		/// <param name="driverList"></param>
		private void CheckDriver( IntPtr pDriverInfo, uint driverNum, ref ArrayList driverList )
		{
			// Each record is copied into the array, but only the current element is used within
			// the same pass.
			DRIVER_INFO_3[] DriverInfo = new DRIVER_INFO_3[(int)driverNum];
			string check;
			IntPtr pDependentFile = IntPtr.Zero;
			for ( int i=0; i<driverNum; i++ )
			{
				DriverInfo[i] = new DRIVER_INFO_3();
				DriverInfo[i] = (DRIVER_INFO_3)Marshal.PtrToStructure( pDriverInfo, typeof(DRIVER_INFO_3) );
				pDependentFile = DriverInfo[i].pDependentFiles;
				if ( pDependentFile != IntPtr.Zero )
				{
					// Walks the multi-string: for "a.dll\0b.dll\0\0" it reads "a.dll" (length 5),
					// moves 6 bytes on to "b.dll", moves 6 more, reads an empty string and stops.
					do
					{
						check = Marshal.PtrToStringAnsi( pDependentFile );
						int len = check.Length;
                        // An empty string marks the end of the list, so the pointer is only moved
                        // for non-empty entries.
                        if (len != 0)
                        {
                            if (CheckDllName(check))
                            {
                                // The driver path is passed along so that a dependent file given
                                // without a folder can be found next to the driver.
                                string driverPath = Marshal.PtrToStringAnsi(DriverInfo[i].pDriverPath);
                                if (CheckDllVersion(check, driverPath))
                                {
                                    string name = Marshal.PtrToStringAnsi(DriverInfo[i].pName);
                                    if (!driverList.Contains(name))
                                    {
                                        driverList.Add(name);
                                    }
                                }
                            }
                            // Length plus one skips the text and its terminating zero byte of the
                            // ANSI string.
                            pDependentFile = (IntPtr)((long)pDependentFile + len + 1);
                        }
					}while ( check.Length != 0 );
				}
				// Moves to the next DRIVER_INFO_3 record in the buffer.
				pDriverInfo = new IntPtr( pDriverInfo.ToInt64()+ Marshal.SizeOf(typeof(DRIVER_INFO_3)) );
			}
		}

		/// <summary>
		/// Takes the part after the last backslash as the file name and tests it against every
		/// comma-separated entry of supportDLL. Each entry is split at its first star into prefix
		/// and suffix, both compared ignoring case. For entry "xy*.dll" and "C:\d\XYZ1.DLL": file
		/// name "XYZ1.DLL", prefix "xy", suffix ".dll", 2+4 is at most 8, "XY" and ".DLL" match, so
		/// the result is true.
		/// </summary>
		private bool CheckDllName( string dllPath )
		{
			string supportedName = supportDLL;
			bool flag = false;
			string temp = "\\";
			char[] parse = temp.ToCharArray();
			string[] pathParts = dllPath.Split( parse ); 
			int len = pathParts.Length;
			string fileName = pathParts[len-1];

			int offset = 0;
			int currentOffset = 0;
			ArrayList list = new ArrayList();
			string name = null;
			// Splits supportDLL on commas by hand: for "p*,q*" the first pass finds the comma at 2
			// and takes "p*", the next starts at 3, finds none, uses length 5, takes "q*" and
			// stops. Spaces around entries are kept.
			while( true )
			{
				currentOffset = supportedName.IndexOf( ",", offset );
				if( currentOffset == -1 )
				{
					currentOffset = supportedName.Length;
				}
				name = supportedName.Substring( offset, currentOffset-offset );
				list.Add( name );
				if( currentOffset == supportedName.Length )
				{
					break;
				}
				offset = currentOffset+1;
			}

			int starPos;
			string prefix;
			string suffix;
			// Every entry is tested with no early exit; any match sets the result to true.
			foreach( string s in list )
			{
				// *Item
				starPos = s.IndexOf( "*" );
				len = s.Length;
				prefix = s.Substring( 0, starPos );
				suffix = s.Substring( starPos+1, s.Length - (starPos+1) );
				// A file name shorter than the pattern's two ends cannot match it.
				if( fileName.Length >= prefix.Length + suffix.Length &&
					string.Compare( prefix, fileName.Substring( 0, starPos ), true ) == 0 &&
					string.Compare( suffix, fileName.Substring( fileName.Length - suffix.Length, suffix.Length ), true ) == 0 )
				{
					flag = true;
				}
			}

			return flag;
		}

		private bool CheckDllVersion( string dllPath, string path )
		{
			string version = dllVersion;

			int num;
			// A bare file name is joined to the driver's folder, keeping the trailing backslash
			// that LastIndexOf found.
			if( dllPath.IndexOf("\\") == -1 )
			{
				num = path.LastIndexOf("\\");
				if( num != -1 )
				{
					dllPath = path.Substring(0,num+1) + dllPath;
				}
			}

			bool flag = false;
			FileVersionInfo info = FileVersionInfo.GetVersionInfo( dllPath );
			string dString = info.FileBuildPart.ToString();
			int dVer = Int32.Parse( version );
			int fVer = Int32.Parse( dString );
			if( fVer >= dVer )
			{
				flag = true;
			}

			return flag;
		}

		/// <summary>
		/// Returns the address part of a port name and sets flag to say whether the printer should
		/// be listed. LPT, COM, USB and FILE: ports give false and the name is returned unchanged.
		/// "IP_" ports have the prefix removed and are cut at the first character other than hex
		/// digits, '.' or ':'; for example "IP_12.34_x" gives "12.34". Any other name is returned
		/// only if it consists of those characters, otherwise as empty, and flag is true either
		/// way.
		/// </summary>
		public string PortNameCheck( string portName, ref bool flag )
		{
			try
			{
				// IndexOf with a count of 3 throws for names shorter than three characters; the
				// catch then returns the name unchanged without touching flag, so the caller's
				// false value stands.
				if( portName.IndexOf( "LPT", 0, 3 ) == 0 )
				{
					flag = false;
				}
				else if( portName.IndexOf( "COM", 0, 3 ) == 0 )
				{
					flag = false;
				}
				else if( portName.IndexOf( "USB", 0, 3 ) == 0 )
				{
					flag = false;
				}
				else if( portName.Length > 4 && portName.IndexOf( "FILE:", 0, 5 ) == 0 )
				{
					flag = false;
				}
				else if( portName.IndexOf( "IP_",0 ) == 0 )
				{
					portName = portName.Remove( 0, 3 );
					portName = this.PortNameDetailCheck( portName );
					flag = true;
				}
				else
				{
					//IPアドレスのチェック(ipv6暫定対応)
					if(this.PortNameDetaileCheck2( portName ) == false)
					{
						// Such a port still sets flag to true, so the printer is listed with an
						// empty address.
						portName = "";
					}

					flag = true;
				}
			}
			catch( Exception )
            {}
			return portName;	// return only address
		}

		/// <summary>
		/// Returns the leading run of hex digits, dots and colons: the whole string if every
		/// character is allowed, an empty string if the first one is not.
		/// </summary>
		private string PortNameDetailCheck( string str )
		{
			string s = str;
			for( int i=0; i<str.Length; i++ )
			{
				if ( !( str[i].ToString() == "0" ||
					str[i].ToString() == "1" ||
					str[i].ToString() == "2" ||
					str[i].ToString() == "3" ||
					str[i].ToString() == "4" ||
					str[i].ToString() == "5" ||
					str[i].ToString() == "6" ||
					str[i].ToString() == "7" ||
					str[i].ToString() == "8" ||
					str[i].ToString() == "9" ||
					str[i].ToString() == "A" ||
					str[i].ToString() == "B" ||
					str[i].ToString() == "C" ||
					str[i].ToString() == "D" ||
					str[i].ToString() == "E" ||
					str[i].ToString() == "F" ||
					// for IPV6
					str[i].ToString() == "a" ||
					str[i].ToString() == "b" ||
					str[i].ToString() == "c" ||
					str[i].ToString() == "d" ||
					str[i].ToString() == "e" ||
					str[i].ToString() == "f" ||
					str[i].ToString() == "." ||
					// for IPV6
					str[i].ToString() == ":" ) )
				{
					s = str.Remove( i, str.Length-i );
					break;
				}
			}
			return s;
		}
	
		/// <summary>
		/// portNameチェック
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private bool PortNameDetaileCheck2( string str )
		{
			for( int i=0; i<str.Length; i++ )
			{
				if ( !( str[i].ToString() == "0" ||
					str[i].ToString() == "1" ||
					str[i].ToString() == "2" ||
					str[i].ToString() == "3" ||
					str[i].ToString() == "4" ||
					str[i].ToString() == "5" ||
					str[i].ToString() == "6" ||
					str[i].ToString() == "7" ||
					str[i].ToString() == "8" ||
					str[i].ToString() == "9" ||
					str[i].ToString() == "A" ||
					str[i].ToString() == "B" ||
					str[i].ToString() == "C" ||
					str[i].ToString() == "D" ||
					str[i].ToString() == "E" ||
					str[i].ToString() == "F" ||
					// for IPV6
					str[i].ToString() == "a" ||
					str[i].ToString() == "b" ||
					str[i].ToString() == "c" ||
					str[i].ToString() == "d" ||
					str[i].ToString() == "e" ||
					str[i].ToString() == "f" ||
					str[i].ToString() == "." ||
					// for IPV6
					str[i].ToString() == ":" ) )
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// マイレッジストでPSDPとしてインストールされているプリンタを取得
		/// 
		/// modify 2008.08.07
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private bool GetPrinterForPSDP( ref ArrayList list )
		{
			bool finishFlag = false;		// flag
			string UIReqUserName = System.Environment.UserName;	// userName	
			string _dirPath = System.Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData ) + PSDPPath;
			// get information of PSDP printer
			DpPrinterInfo[] dpPrinters = PsnDpHandler.GetDpPrinters( _dirPath, UIReqUserName, true );
			// for storing
			for(int i = 0; i < dpPrinters.Length; i++)
			{
				PrnInfo prnInfo = new PrnInfo();
				prnInfo.prnAddress = dpPrinters[i].printeraddress;
				prnInfo.prnName = dpPrinters[i].devicename;
				prnInfo.isPSDPPrinter = true;
				list.Add( prnInfo );
				finishFlag = true;
			}
			return finishFlag;
		}

        /// <summary>
        /// マイレッジストでPSDPとしてインストールされているプリンタを取得[Gene2用]
        /// 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool GetPrinterForPSDPGene(ref ArrayList list)
        {
            bool finishFlag = false;        // flag
            string UIReqUserName = System.Environment.UserName;     // userName	
            string _dirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + PSDPGenePath;
            // check directory
            if (Directory.Exists(_dirPath))
            {
                // use
                string[] dirs = Directory.GetDirectories(_dirPath);
                foreach (string devName in dirs)
                {
                    // get information of PSDP printer
                    DpPrinterInfo[] dpPrinters = PsnDpHandler.GetDpPrinters(devName, UIReqUserName, true);
                    // for storing
                    for (int i = 0; i < dpPrinters.Length; i++)
                    {
                        PrnInfo prnInfo = new PrnInfo();
                        prnInfo.prnAddress = dpPrinters[i].printeraddress;
                        prnInfo.prnName = dpPrinters[i].devicename;
                        prnInfo.isPSDPPrinter = true;
                        list.Add(prnInfo);
                        finishFlag = true;
                    }
                }
            }
            return finishFlag;
        }
		
		/// <summary>
		/// load device information from pre-prepared XML file
		/// </summary>
		public void LoadXMLData()
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, no external DTDs or entities are fetched while loading.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load( XMLPath );
		
			try
			{
				// A file in the older layout is loaded entirely by CheckAndConvertOldVerXML, which
				// returns true so this loop does not run.
				if( CheckAndConvertOldVerXML(ref xmlDoc) )
				{
					return;
				}
				
				XmlNode root = xmlDoc.DocumentElement;
				// Each root child is expected to be a DeviceInformation element holding DevInfo,
				// CustomSettingInfo and MiddleServerInfo children in any order.
				foreach( XmlNode node in root )
				{
					// An entry that cannot be read is skipped, and the other devices still load.
					try
					{
						DevInfo info = new DevInfo();
						XmlNodeList child = node.ChildNodes;
						for( int i=0; i<child.Count; i++ )
						{
							// set devinfo
							if( child[i].Name == _DEVINFO_TAG )
							{
								// false selects the current layout, so EnableMidleServer and
								// DevPublicEnable are read as well.
								SetDevInfo( child[i], ref info, false );
							}
							// set customsettinginfo
							else if( child[i].Name == _CUSTOMSETTINGINFO_TAG )
							{
								DRADEVIO.OpenApiSDKv3.Outer.Struct.cCustomSetting cs = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cCustomSetting();
								SetCustomSettingInfo( child[i], ref cs);
								info.customSetting = cs;
							}
							// set middlserverinfo
							else if( child[i].Name == _MIDDLESERVERINFO_TAG )
							{
								GetMiddleServerSettingInfoXml( ref xmlDoc, child[i], info );
							}
						}
						// The indexer replaces any earlier entry with the same devName, so when a
						// name appears twice in the file the later entry wins.
						RegisteredDevInfoList[info.devName] = info;
					}
					catch
					{
					}
				}	
			}
			catch
			{
				return;
			}
		}

		/// <summary>
		/// write the device information to XML file
		/// </summary>
		public void SetDataToXML()
		{
			try
			{
				lock( writeLock )
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load( XMLPath );
            
					XmlNode root = xmlDoc.DocumentElement;
					root.RemoveAll();
            
					foreach( DevInfo info in RegisteredDevInfoList.Values )
					{
						XmlElement eType1 = xmlDoc.CreateElement( _DEVICEINFO_TAG );
						root.AppendChild( eType1 );
						CreateDevInfoXml( ref xmlDoc, eType1, info );
						// Custom settings and middle server data are written only for devices with
						// EnableMidleServer set, so for other devices they are not kept across a
						// save.
						if( info.EnableMidleServer )
						{
							CreateCustomSettingInfoXml( ref xmlDoc, eType1, info.customSetting, info.permitSaveAuthInfo );
							CreateMiddleServerInfoXml( ref xmlDoc, eType1, info.MiddleServerInfo.GetMiddleServerInf );
						}
					}
					xmlDoc.Save( XMLPath );
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// set XML file path
		/// </summary>
		private void SetFilePath()
		{
			if( System.Environment.OSVersion.Platform == System.PlatformID.Win32NT )
			{
				string path = GetUserPath();
				XMLPath = path + @"\" + _FILENAME;
				CheckFileExist();
			}
			else
			{
				string path = GetMyPath();
				XMLPath = path + @"\" + _FILENAME;
			}
		}

		/// <summary>
		/// Folder of the executing assembly's file, where the template XML is expected.
		/// </summary>
		private string GetMyPath()
		{
			string path = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
			return path;
		}

		private string GetUserPath()
		{
			string path = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
			path += @"\" + Form1._COMPANYNAME + @"\" + Form1._PRODUCTNAME;
			return path;
		}

		/// <summary>
		/// An existing user file is never overwritten. If it is missing, the folder is created and
		/// the template copied; File.Copy throws when the template itself is missing, which stops
		/// construction.
		/// </summary>
		private void CheckFileExist()
		{
			if( !File.Exists( XMLPath ) )
			{
				//no xml file → copy from application path
				if( !Directory.Exists( GetUserPath() ) )
				{
					Directory.CreateDirectory( GetUserPath() );
				}
				File.Copy( GetMyPath()+ @"\" + _FILENAME, XMLPath );
			}
		}
		
		/// <summary>
		/// add the device information to the Registerd Device List
		/// </summary>
		/// <param name="devInfo"></param>
		/// <returns></returns>
		public bool AddRegisterdDevInfo( DevInfo devInfo )
		{
			bool flag = false;
			if( !( RegisteredDevInfoList.ContainsKey( devInfo.devName ) ) )
			{
				RegisteredDevInfoList.Add( devInfo.devName, devInfo );
				flag = true;
			}
			return flag;
		}

		/// <summary>
		/// Reservations are cancelled and the connection closed before the entry is dropped; an
		/// unknown name does nothing. The change reaches the file only on the next SetDataToXML.
		/// </summary>
		public void RemoveRegisterdDevInfo( string devName )
		{
			DevInfo info = GetRegDevInfoFromDevName( devName );
			if( info != null )
			{
				info.devComInstance.AllReserveCancel();
				info.devComInstance.Disconnect();
			}
			if( RegisteredDevInfoList.ContainsKey( devName ) )
			{
				RegisteredDevInfoList.Remove( devName );
			}
		}
		
		/// <summary>
		/// Copies the user-editable settings onto the registered object in place, so every holder
		/// of that object sees them; name, printer, model, MAC address and the support flags are
		/// left as they were. An unregistered name is added as the given object instead.
		/// </summary>
		public void SetDevInfoToOriginal( DevInfo devinfo )
		{
			DevInfo oldInfo = GetRegDevInfoFromDevName( devinfo.devName );
			if ( oldInfo != null )
			{
				oldInfo.devAddress = devinfo.devAddress;
				oldInfo.comment = devinfo.comment;
				oldInfo.userAuthEnable = devinfo.userAuthEnable;
				oldInfo.authServerIndex = devinfo.authServerIndex;
				oldInfo.authServerName = devinfo.authServerName;
				oldInfo.authType = devinfo.authType;
				oldInfo.isPublicUser = devinfo.isPublicUser;
				oldInfo.userName = devinfo.userName;
				oldInfo.userPassword = devinfo.userPassword;
				oldInfo.accountTrackEnable = devinfo.accountTrackEnable;
				oldInfo.departmentName = devinfo.departmentName;
				oldInfo.departmentPassword = devinfo.departmentPassword;
				oldInfo.monitorDevJob = devinfo.monitorDevJob;
				oldInfo.openApiAuthEnable = devinfo.openApiAuthEnable;
				oldInfo.openApiLoginName = devinfo.openApiLoginName;
				oldInfo.openApiLoginPassword = devinfo.openApiLoginPassword;
				oldInfo.permitSaveAuthInfo = devinfo.permitSaveAuthInfo;
				oldInfo.customSetting = devinfo.customSetting;
				oldInfo.EnableMidleServer = devinfo.EnableMidleServer;
				oldInfo.MiddleServerInfo = devinfo.MiddleServerInfo;
				oldInfo.DevPublicEnable = devinfo.DevPublicEnable;
				oldInfo.SimpleAuthenticationForApplication = devinfo.SimpleAuthenticationForApplication;
				oldInfo.strSimpleAuthenticationForApplication = devinfo.strSimpleAuthenticationForApplication;
			}
			else
			{
				AddRegisterdDevInfo( devinfo );
			}
		}

		/// <summary>
		/// Works against the live registry.
		/// </summary>
		public ArrayList GetUnRegisteredPrnInfo()
		{
			return GetUnRegisteredPrnInfo( RegisteredDevInfoList );
		}

		/// <summary>
		/// the supported printers that no device of the list holds
		/// </summary>
		public ArrayList GetUnRegisteredPrnInfo( Hashtable regDevList )
		{
			ArrayList unRegDevInfoList = new ArrayList();
			bool registeredPrnFlag;
			foreach( PrnInfo prnInfo in SupportedPrnInfoList )
			{
				registeredPrnFlag = false;
				foreach( DevInfo devInfo in regDevList.Values )
				{
					if( devInfo.prnName == prnInfo.prnName )
					{
						registeredPrnFlag = true;
					}
				}
				if( registeredPrnFlag == false )
				{
					unRegDevInfoList.Add(prnInfo);
				}
			}
			return unRegDevInfoList;
		}

		/// <summary>
		/// get device information from printer name
		/// </summary>
		/// <param name="prnName"></param>
		/// <returns></returns>
		public DevInfo GetRegDevInfoFromPrnName( string prnName )
		{
			DevInfo info = null;
			foreach( DevInfo dev in RegisteredDevInfoList.Values )
			{
				if( dev.prnName == prnName || dev.devName == prnName )
				{
					info = dev;
					break;
				}
			}
			return info;
		}

		/// <summary>
		/// Null for an unknown name; a null devName makes ContainsKey throw ArgumentNullException.
		/// </summary>
		public DevInfo GetRegDevInfoFromDevName( string devName )
		{
			DevInfo info = null;
			if( RegisteredDevInfoList.ContainsKey( devName ) )
			{
				info = (DevInfo)RegisteredDevInfoList[devName];
			}
			return info;
		}
		
		/// <summary>
		/// get device information from IP address
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public DevInfo GetRegDevInfoFromAddress( string address )
		{
			DevInfo info = null;
			foreach( DevInfo dev in RegisteredDevInfoList.Values )
			{
				if( dev.devAddress == address )
				{
					info = dev;
					break;
				}
			}
			return info;
		}
		
		/// <summary>
		/// Same test as GetRegDevInfoFromAddress, returning only whether a match exists.
		/// </summary>
		public bool CheckRegistedFromAddress( string address )
		{
			bool flag = false;
			foreach( DevInfo dev in RegisteredDevInfoList.Values )
			{
				if( dev.devAddress == address )
				{
					flag = true;
					break;
				}
			}
			return flag;
		}
		
		/// <summary>
		/// Builds a new table of DevInfo.DeepCopy results keyed by each copy's devName; how far
		/// each copy goes is decided by DeepCopy. Changes to the copies reach the registry only
		/// through calls such as SetDevInfoToOriginal.
		/// </summary>
		public Hashtable DeepCopyRegDevList()
		{
			Hashtable dst = new Hashtable();
			
			DevInfo di;
			foreach( DevInfo dev in RegisteredDevInfoList.Values )
			{
				di = dev.DeepCopy();
				dst.Add( di.devName, di );
			}
			
			return dst;
		}
		
		/// <summary>
		/// The live table, not a copy.
		/// </summary>
		public Hashtable GetRegDevInfoList()
		{
			return RegisteredDevInfoList;
		}
		
		/// <summary>
		/// Appends to the caller's list without clearing it, and the base device itself is included
		/// because it matches its own address and user name. Nothing is added when devname is
		/// unknown.
		/// </summary>
		public void GetDevInfoListSameAddressAndUserName( string devname, ref ArrayList list )
		{
			DevInfo baseInfo = GetRegDevInfoFromDevName( devname );
			if ( baseInfo == null )
				return;
			
			foreach ( DevInfo dev in RegisteredDevInfoList.Values )
			{
				if ( dev.devAddress == baseInfo.devAddress && dev.userName == baseInfo.userName )
				{
					list.Add( dev );
				}
			}
		}
	
        /// <summary>
        /// The key's UTF-8 bytes are fitted to the 8-byte DES key and IV by ResizeBytesArray, so
        /// key and IV are the same bytes. With the provider's default CBC mode and PKCS7 padding, 5
        /// bytes of text become one 8-byte block, which is 12 Base64 characters. An empty string
        /// still produces one full padding block, so the result is never empty.
        /// </summary>
        public string EncryptString(string str, string key)
        {
            byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bKey = System.Text.Encoding.UTF8.GetBytes(key);
            des.Key = ResizeBytesArray(bKey, des.Key.Length);
            des.IV = ResizeBytesArray(bKey, des.IV.Length);

            MemoryStream ms = new MemoryStream();
            ICryptoTransform encStream = des.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, encStream, CryptoStreamMode.Write);
            cs.Write(strBytes, 0, strBytes.Length);
            cs.FlushFinalBlock();
            byte[] encrypted = ms.ToArray();
            cs.Close();
            ms.Close();
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Reverses EncryptString with the same key and IV derivation. Invalid Base64 throws
        /// FormatException, and a different key or altered text can throw or produce other text;
        /// SetDevInfo catches these.
        /// </summary>
        public string DecryptString(string str, string key)
        {
            //未入力項目は暗号化しないため、復号化も行わない。
            if (str.Length == 0)
            {
                return str;
            }
            
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bKey = System.Text.Encoding.UTF8.GetBytes(key);
            des.Key = ResizeBytesArray(bKey, des.Key.Length);
            des.IV = ResizeBytesArray(bKey, des.IV.Length);

            //Base64でデコードし、バイト配列に変換する
            byte[] enBytes = Convert.FromBase64String(str);
            //メモリストリームに変換する
            MemoryStream ms = new MemoryStream(enBytes);
            //復号化オブジェクトを取得する
            ICryptoTransform encStream = des.CreateDecryptor();
            //暗号ストリームを取得する
            CryptoStream cs = new CryptoStream(ms, encStream, CryptoStreamMode.Read);
            // UTF-8 matches the encoding EncryptString used for the plain text.
            StreamReader reader = new StreamReader(cs, System.Text.Encoding.UTF8);
            string strtemp = reader.ReadToEnd();
            reader.Close();
            cs.Close();
            ms.Close();
            return strtemp;
        }

		/// <summary>
		/// Fits a byte array to newSize. Shorter input is copied to the front and the rest left
		/// zero; longer input is folded in with XOR, wrapping around. With 10 bytes and size 8,
		/// bytes 0 to 7 fill the slots, then bytes 8 and 9 are XORed into slots 0 and 1.
		/// </summary>
		private byte[] ResizeBytesArray( byte[] bytes, int newSize )
		{
			byte[] newBytes = new byte[newSize];
			if ( bytes.Length <= newSize )
			{
				for ( int i=0; i<bytes.Length; i++ )
					newBytes[i] = bytes[i];
			}
			else
			{
				int j=0;
				for ( int i=0; i<bytes.Length; i++ )
				{
					newBytes[j++] ^= bytes[i];
					if ( j >= newBytes.Length )
						j = 0;
				}
			}
			return newBytes;
		}

		/// <summary>
		/// Writes one DevInfo element with every attribute SetDevInfo reads, so a load finds each
		/// name. When permitSaveAuthInfo is false the credentials are written blank, the flags as
		/// False, Public as True and the server index as 0, so no credentials are stored; when
		/// true, the three passwords are encrypted with _KEY.
		/// </summary>
		private void CreateDevInfoXml( ref XmlDocument doc, XmlElement elem, DevInfo devinfo )
		{
			bool flg = false;	// temp
			bool flgT = true;	// temp
			XmlElement elm = doc.CreateElement( _DEVINFO_TAG );
			XmlNode nodeTmp = elem.AppendChild( elm );
			CreateAttribute( ref doc, ref nodeTmp, _DEVNAME_ATTRIBUTE, devinfo.devName );
			CreateAttribute( ref doc, ref nodeTmp, _PRNNAME_ATTRIBUTE, devinfo.prnName );
			CreateAttribute( ref doc, ref nodeTmp, _ADDRESS_ATTRIBUTE, devinfo.devAddress );
			CreateAttribute( ref doc, ref nodeTmp, _MONITORDEVICEJOB_ATTRIBUTE, devinfo.monitorDevJob.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _MANUALREGISTER_ATTRIBUTE, devinfo.isManualRegisteredDev.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _MODELNAME_ATTRIBUTE, devinfo.modelName );
			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _USERAUTH_ATTRIBUTE, devinfo.userAuthEnable.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _USERAUTH_ATTRIBUTE, flg.ToString() );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _USERNAME_ATTRIBUTE, devinfo.userName );
			else
				CreateAttribute( ref doc, ref nodeTmp, _USERNAME_ATTRIBUTE, "" );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _USERPASS_ATTRIBUTE, EncryptString( devinfo.userPassword, _KEY ) );
			else
				CreateAttribute( ref doc, ref nodeTmp, _USERPASS_ATTRIBUTE, "" );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _DEPARTNAME_ATTRIBUTE, devinfo.departmentName );
			else
				CreateAttribute( ref doc, ref nodeTmp, _DEPARTNAME_ATTRIBUTE, "" );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _DEPARTPASS_ATTRIBUTE, EncryptString( devinfo.departmentPassword,	_KEY ) );
			else
				CreateAttribute( ref doc, ref nodeTmp, _DEPARTPASS_ATTRIBUTE, "" );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _ACCOUNTTRACKE_ATTRIBUTE, devinfo.accountTrackEnable.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _ACCOUNTTRACKE_ATTRIBUTE, flg.ToString() );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _PUBLIC_ATTRIBUTE, devinfo.isPublicUser.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _PUBLIC_ATTRIBUTE, flgT.ToString() );

			// PSDP, the support flags, MAC address, the save permission itself, comment and the
			// last two flags are written whatever permitSaveAuthInfo says.
			CreateAttribute( ref doc, ref nodeTmp, _PSDP_ATTRIBUTE, devinfo.forPSDPDev.ToString() );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _OAPIUSER_ATTRIBUTE, devinfo.openApiLoginName.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _OAPIUSER_ATTRIBUTE, "" );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _OAPIPASS_ATTRIBUTE, EncryptString( devinfo.openApiLoginPassword,	_KEY ) );			
			else
				CreateAttribute( ref doc, ref nodeTmp, _OAPIPASS_ATTRIBUTE, "" );			

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _OAPILOGGIN_ATTRIBUTE, devinfo.openApiAuthEnable.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _OAPILOGGIN_ATTRIBUTE, flg.ToString() );

			CreateAttribute( ref doc, ref nodeTmp, _SUPPORTDEVJOB_ATTRIBUTE, devinfo.isSupporedtDevJobMonitor.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _SUPPORTDELJOB_ATTRIBUTE, devinfo.isSupportedJobDelete.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _SUPPORTOAPI_ATTRIBUTE, devinfo.isSupportedOpenAPI.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _MACADDRESS_ATTRIBUTE, devinfo.macAddress );
			CreateAttribute( ref doc, ref nodeTmp, _SAVEDATA_ATTRIBUTE, devinfo.permitSaveAuthInfo.ToString() );

			if( devinfo.permitSaveAuthInfo )
				CreateAttribute( ref doc, ref nodeTmp, _AUTHSERVERINDEX_ATTRIBUTE, devinfo.authServerIndex.ToString() );
			else
				CreateAttribute( ref doc, ref nodeTmp, _AUTHSERVERINDEX_ATTRIBUTE, "0" );

			CreateAttribute( ref doc, ref nodeTmp, _COMMENT_ATTRIBUTE, devinfo.comment );
			CreateAttribute( ref doc, ref nodeTmp, _ENABLEMSERVER_ATTRIBUTE, devinfo.EnableMidleServer.ToString() );
			CreateAttribute( ref doc, ref nodeTmp, _DEVPUBLIC_ATTRIBUTE, devinfo.DevPublicEnable.ToString() );
		}
		
		/// <summary>
		/// Writes ValueListList with its arraySize, then a ControlValueList per entry with its own
		/// arraySize, id and one Value element per value. Without permitSave the Value elements are
		/// still created but left empty, so the counts survive a reload while the values come back
		/// as empty strings.
		/// </summary>
		private void CreateCustomSettingInfoXml( ref XmlDocument doc, XmlElement elem, DRADEVIO.OpenApiSDKv3.Outer.Struct.cCustomSetting cs, bool permitSave )
		{
			XmlElement elm = doc.CreateElement( _CUSTOMSETTINGINFO_TAG );
			XmlNode nodeTmp = elem.AppendChild( elm );
			CreateAttribute( ref doc, ref nodeTmp, _ID_ATTRIBUTE, cs.Id );
			
			XmlElement elmV = doc.CreateElement( _VALUELISTLIST_TAG );
			XmlNode nodeTmpV = elm.AppendChild( elmV );
			CreateAttribute( ref doc, ref nodeTmpV, _ARRAYSIZE_ATTRIBUTE, cs.ValueListList.ArraySize.ToString() );
			for( int i = 0; i < cs.ValueListList.ArraySize; i++ )
			{
                XmlElement elmVSub = doc.CreateElement(_CONTROLVALUELIST_TAG);
                XmlNode nodeTmpVSub = elmV.AppendChild(elmVSub);
				CreateAttribute( ref doc, ref nodeTmpVSub, _ARRAYSIZE_ATTRIBUTE, cs.ValueListList.ValueList[i].ArraySize.ToString() );
				CreateAttribute( ref doc, ref nodeTmpVSub, _ID_ATTRIBUTE, cs.ValueListList.ValueList[i].Id );
				for( int j = 0; j < cs.ValueListList.ValueList[i].ArraySize; j++ )
				{
					XmlElement elmVSub2 = doc.CreateElement( _VALUE_TAG );
					elmVSub.AppendChild( elmVSub2 );
					if( permitSave ){ elmVSub2.InnerText = cs.ValueListList.ValueList[i].Value[j]; }
				}
			}
		}

		/// <summary>
		/// The ScreenInfo element is written before the Control elements, and the Control elements
		/// follow MiddleServerControl order; GetMiddleServerSettingInfoXml fills its array in
		/// document order.
		/// </summary>
		private void CreateMiddleServerInfoXml( ref XmlDocument doc, XmlElement elem, DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerInf middleServerInf )
		{
			XmlElement elm = doc.CreateElement( _MIDDLESERVERINFO_TAG );
			XmlNode nodeTmp = elem.AppendChild( elm );
			CreateAttribute( ref doc, ref nodeTmp, _ARRAYSIZE_ATTRIBUTE, middleServerInf.MiddleServerList.ArraySize.ToString() );

			//set ScreenInfo
			this.CreateScreenInfoXml( ref doc , elm , middleServerInf );

			//set ControlInfo
			for( int i = 0; i < middleServerInf.MiddleServerList.ArraySize; i++ )
			{
                this.CreateControlInfoXml(ref doc, elm, middleServerInf.MiddleServerList.MiddleServerControl[i]);
			}
		}

		/// <summary>
		/// save the ScreenInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="middleServerEle"></param>
		/// <param name="middleServerInf"></param>
		private void CreateScreenInfoXml( ref XmlDocument doc , XmlElement middleServerEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerInf middleServerInf )
		{
			XmlElement elm = doc.CreateElement( _SCREENINFO_TAG );
			XmlNode nodeTmp = middleServerEle.AppendChild( elm );
			this.CreateAttribute( ref doc , ref nodeTmp , _ID_ATTRIBUTE , middleServerInf.ScreenInf.Id);
			this.CreateAttribute( ref doc , ref nodeTmp , _MESSAGE_ATTRIBUTE , middleServerInf.ScreenInf.Message);
			this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , middleServerInf.ScreenInf.Type.ToString() );
			
			//save the AuthenticationInfo
			this.CreateAuthInfoXml( ref doc , ref elm, middleServerInf.ScreenInf.Authentication );
		}

		/// <summary>
		/// save the value of attribute
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		/// <param name="name"></param>
		/// <param name="val"></param>
		private void CreateAttribute( ref XmlDocument doc, ref XmlNode node, string name, string val ) 
		{
			XmlAttribute attr = doc.CreateAttribute( name );
			attr.Value = val;
			node.Attributes.Append( attr );
		}

		/// <summary>
		/// save the value of AuthenticationInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="ScreenInfoElm"></param>
		/// <param name="authInfo"></param>
		private void CreateAuthInfoXml(ref XmlDocument doc , ref XmlElement ScreenInfoElm , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerAuthentication authInfo)
		{
			// add elements
			XmlElement elm = doc.CreateElement( _MSAUTHINFO_TAG );
			XmlNode nodeTmp = ScreenInfoElm.AppendChild( elm );
			this.CreateAttribute( ref doc , ref nodeTmp , _TITLE_ATTRIBUTE , authInfo.Title );
		}
	
		/// <summary>
		/// save the ContorlInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="middleServerEle"></param>
		/// <param name="contInfo"></param>
		private void CreateControlInfoXml(ref XmlDocument doc , XmlElement middleServerEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _CONTROL_TAG );
			XmlNode nodeTmp = middleServerEle.AppendChild( elm );
			this.CreateAttribute( ref doc , ref nodeTmp , _CUSTUMNAME_ATTRIBUTE , contInfo.CustomName );
			this.CreateAttribute( ref doc , ref nodeTmp , _MESSAGE_ATTRIBUTE , contInfo.Message );
			this.CreateAttribute( ref doc , ref nodeTmp , _ID_ATTRIBUTE , contInfo.Id );
			this.CreateAttribute( ref doc , ref nodeTmp , _EDITTYPE_ATTRIBUTE , contInfo.EditType.ToString() );
			// Placeholder type: a matching case below overwrites it through Append's replace rule,
			// and types without a case keep "String".
			this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.String.ToString() );
            this.CreateAttribute(ref doc, ref nodeTmp, _USAGETYPE_ATTRIBUTE, contInfo.UsageType.ToString());
            this.CreateAttribute(ref doc, ref nodeTmp, _MEANINGTYPE_ATTRIBUTE, contInfo.MeaningType.ToString());

			// contInfo.Type is compared with the CtrlType numbers. StaticMultipleSelection,
			// DynamicSelection and unlisted values write no child element.
			switch( contInfo.Type ) 
			{
				// set String type
				case (short)CtrlType.String:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.String.ToString() );
					this.CreateStringTypeXml( ref doc , elm , contInfo );
					break;
					
				// set Numeric type
				case (short)CtrlType.Numeric:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.Numeric.ToString() );
					this.CreateNumericTypeXml( ref doc , elm , contInfo );
					break;
				
				// set DateAndTime type
				case (short)CtrlType.DateAndTime:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.DateAndTime.ToString() );
					this.CreateDateAndTimeTypeXml( ref doc , elm , contInfo );
					break;
					
				// set Text type
				case (short)CtrlType.Text:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.Text.ToString() );
					this.CreateTextTypeXml( ref doc , elm , contInfo );
					break;

				// set StaticSelection type
				case (short)CtrlType.StaticSelection:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.StaticSelection.ToString() );
					this.CreateStaticSelectionTypeXml( ref doc , elm , contInfo );
					break;
					
				// set Toggle type
				case (short)CtrlType.Toggle:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.Toggle.ToString() );
					this.CreateToggleTypeXml( ref doc , elm , contInfo );
					break;
					
				// set SearchString type
				case (short)CtrlType.SearchString:
					this.CreateAttribute( ref doc , ref nodeTmp , _TYPE_ATTRIBUTE , CtrlType.SearchString.ToString() );
					this.CreateSearchStringTypeXml( ref doc , elm , contInfo );
					break;

				// set StringSelection type
				case (short)CtrlType.StringSelection:
				this.CreateAttribute(ref doc, ref nodeTmp, _TYPE_ATTRIBUTE, CtrlType.StringSelection.ToString());
				this.CreateStringSelectionTypeXml(ref doc, elm, contInfo);
				break;

				case (short)CtrlType.StaticMultipleSelection:	
				case (short)CtrlType.DynamicSelection:	
				break;
			}
		}

		/// <summary>
		/// save the StringTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateStringTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			// add elements
			XmlElement elm = doc.CreateElement( _STRINGCONTROL_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.StringControl.Value);
			this.CreateAttribute( ref doc , ref nodeTmp , _DISPLAYTYPE_ATTRIBUTE , contInfo.StringControl.DisplayType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _KEYBORD_ATTRIBUTE , contInfo.StringControl.KeyBoardType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MIN_ATTRIBUTE , contInfo.StringControl.Min.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MAX_ATTRIBUTE , contInfo.StringControl.Max.ToString() );
		}

		/// <summary>
		/// save the SearchStringTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateSearchStringTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			// add elements
			XmlElement elm = doc.CreateElement( _SEARCHSTRING_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.SearchStringControl.Value);
			this.CreateAttribute( ref doc , ref nodeTmp , _KEYBORD_ATTRIBUTE , contInfo.SearchStringControl.KeyBoardType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MIN_ATTRIBUTE , contInfo.SearchStringControl.Min.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MAX_ATTRIBUTE , contInfo.SearchStringControl.Max.ToString() );
		}

		/// <summary>
		/// save the StringSelectionType
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateStringSelectionTypeXml( ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _STRINGSELECTION_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.StringSelectionControl.Value);
			this.CreateAttribute( ref doc , ref nodeTmp , _KEYBORD_ATTRIBUTE , contInfo.StringSelectionControl.KeyBoardType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MIN_ATTRIBUTE , contInfo.StringSelectionControl.Min.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MAX_ATTRIBUTE , contInfo.StringSelectionControl.Max.ToString() );
		}

		/// <summary>
		/// save the NumericTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateNumericTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _NUMERICCONTROL_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.NumericControl.Value.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _DISPLAYTYPE_ATTRIBUTE , contInfo.NumericControl.DisplayType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MIN_ATTRIBUTE , contInfo.NumericControl.Min.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _MAX_ATTRIBUTE , contInfo.NumericControl.Max.ToString() );
		}

		/// <summary>
		/// save the ToggleTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateToggleTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _TOGGLECONTROL_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.ToggleControl.Value.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _TRUENAME_ATTRIBUTE , contInfo.ToggleControl.TrueButtonName );
			this.CreateAttribute( ref doc , ref nodeTmp , _FALSNAME_ATTRIBUTE , contInfo.ToggleControl.FalseButtonName );
		}

		/// <summary>
		/// save the DateAndTimeTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateDateAndTimeTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _DATEANDTIME_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _DISPLAYTYPE_ATTRIBUTE , contInfo.DateAndTimeControl.DisplayType.ToString() );
			this.CreateAttribute( ref doc , ref nodeTmp , _DEFAULTTYPE_ATTRIBUTE , contInfo.DateAndTimeControl.DefaultType.ToString() );
		}

		/// <summary>
		/// save the TextTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateTextTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			XmlElement elm = doc.CreateElement( _TEXT_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );

			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.TextControl.Value );
		}

		/// <summary>
		/// save the SelectionTypeInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="controlEle"></param>
		/// <param name="contInfo"></param>
		private void CreateStaticSelectionTypeXml(ref XmlDocument doc , XmlElement controlEle , DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl contInfo )
		{
			// add elements
			XmlElement elm = doc.CreateElement( _SELECTION_TAG );
			XmlNode nodeTmp = controlEle.AppendChild( elm );
			this.CreateAttribute( ref doc , ref nodeTmp , _VALUE_ATTRIBUTE , contInfo.StaticSelectionControl.Value);

			XmlElement elmS = doc.CreateElement( _SELECTIONLIST_TAG );
			XmlNode nodeTmpS = elm.AppendChild( elmS );
			this.CreateAttribute( ref doc , ref nodeTmpS , _ARRAYSIZE_ATTRIBUTE , contInfo.StaticSelectionControl.SelectionList.ArraySize.ToString() );
			for( int i = 0; i < contInfo.StaticSelectionControl.SelectionList.ArraySize; i++ )
			{
				XmlElement elmSelect = doc.CreateElement( _SELECTIONDATA_TAG );
				XmlNode nodeTmpSelect = elmS.AppendChild( elmSelect );
				this.CreateAttribute( ref doc , ref nodeTmpSelect , _ID_ATTRIBUTE , contInfo.StaticSelectionControl.SelectionList.Selection[i].Id );
				this.CreateAttribute( ref doc , ref nodeTmpSelect , _NAME_ATTRIBUTE , contInfo.StaticSelectionControl.SelectionList.Selection[i].Name );
			}
		}

		/// <summary>
		/// get the elememt of MiddleServerInfo
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		/// <param name="devinfo"></param>
		private void GetMiddleServerSettingInfoXml( ref XmlDocument doc, XmlNode node ,DevInfo devinfo )
		{
			short size = short.Parse( node.Attributes[ _ARRAYSIZE_ATTRIBUTE ].Value );
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl[] middleServerControl = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl[(int)size];
			devinfo.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.ArraySize = size;
			devinfo.MiddleServerInfo.GetMiddleServerInf.MiddleServerList.MiddleServerControl = middleServerControl;
			
			short getCount = 0;
			if( node.HasChildNodes )
			{	
				node = node.FirstChild;
				while( node != null )
				{
					//set ScreenInfo
					if( node.Name == _SCREENINFO_TAG)
					{
						this.SetScreenInfo( node , ref devinfo );
					}
					
					//set ControlInfo
					if( node.Name == _CONTROL_TAG )
					{
						this.SetControlInfo( node , ref middleServerControl[(int)getCount] );
						getCount++;
					}			
					node = node.NextSibling;
				}
			}
		}
			
		/// <summary>
		/// get the ScreenInfo
		/// </summary>
		/// <param name="node"></param>
		/// <param name="devinfo"></param>
		private void SetScreenInfo( XmlNode node , ref DevInfo devinfo )
		{
			//set value of element
			devinfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Id = node.Attributes[_ID_ATTRIBUTE].Value;
			//get attributes
			devinfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Message = node.Attributes[_MESSAGE_ATTRIBUTE].Value;
			devinfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Type = short.Parse( node.Attributes[ _TYPE_ATTRIBUTE ].Value );

			//get AuthenticationInfo
			if( node.HasChildNodes )
			{
				XmlNode tmpNode = node.FirstChild;
				devinfo.MiddleServerInfo.GetMiddleServerInf.ScreenInf.Authentication.Title = tmpNode.Attributes[_TITLE_ATTRIBUTE].Value;
			}
		}

		/// <summary>
		/// get the number of elements
		/// </summary>
		/// <param name="node"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		private int GetElementNum( XmlNode node, string name )
		{
			int num = 0;
			if( node.HasChildNodes )
			{	
				node = node.FirstChild;
				while( node != null )
				{
					if( node.Name == name )
					{
						num++;
					}
					node = node.NextSibling;
				}
			}
			return num;
		}
		
		/// <summary>
		/// get the ControlInfo
		/// </summary>
		/// <param name="node"></param>
		/// <param name="cont"></param>
		private void  SetControlInfo( XmlNode node ,ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl cont )
		{
			//get attributes
			cont.CustomName = node.Attributes[_CUSTUMNAME_ATTRIBUTE].Value;
			cont.Message = node.Attributes[_MESSAGE_ATTRIBUTE].Value;
			cont.Id = node.Attributes[_ID_ATTRIBUTE].Value;
			cont.EditType = short.Parse( node.Attributes[ _EDITTYPE_ATTRIBUTE ].Value) ;
            cont.UsageType = short.Parse(node.Attributes[_USAGETYPE_ATTRIBUTE].Value);
            cont.MeaningType = short.Parse(node.Attributes[_MEANINGTYPE_ATTRIBUTE].Value);

			//set control information
			switch( node.Attributes[ _TYPE_ATTRIBUTE ].Value )
			{
				// set String type
				case "String":
					cont.Type = (short)CtrlType.String;
					this.SetStringControlInfo( node , ref cont );
					break;

				// set Numeric type
				case "Numeric":
					cont.Type = (short)CtrlType.Numeric;
					this.SetNumericControlInfo( node , ref cont );
					break;

				// set DateandTime type
				case "DateAndTime":
					cont.Type = (short)CtrlType.DateAndTime;
					this.SetDateAndTimeControlInfo( node , ref cont );
					break;

				// set Selection type
				case "StaticSelection":
					cont.Type = (short)CtrlType.StaticSelection;
					this.SetStaticSelectionControlInfo( node , ref cont );
					break;

				// set Text type
				case "Text":
					cont.Type = (short)CtrlType.Text;
					this.SetTextControlInfo( node , ref cont );
					break;

				// set Toggle type
				case "Toggle":
					cont.Type = (short)CtrlType.Toggle;
					this.SetToggleControlInfo( node , ref cont );
					break;

				// set SearchString type
				case "SearchString":
					cont.Type = (short)CtrlType.SearchString;
					this.SetSearchStringControlInfo( node , ref cont );
					break;

                // set StringSelection type
                case "StringSelection":
                    cont.Type = (short)CtrlType.StringSelection;
                    this.SetStringSelectionControlInfo( node , ref cont );
					break;

            }
		}

		/// <summary>
		/// Gives the same numbers as CtrlType for matching names; "StaticMultiSelection" and
		/// "LayerString" differ from the CtrlType member names, so those members' ToString text
		/// maps to 0, as does any unknown name.
		/// </summary>
		private byte ConvertControlTypeToByte( string s )
		{
			byte ret = 0;
			switch( s )
			{
				case "String"		:	ret = 1;	break;
				case "Numeric"		:	ret = 2;	break;
				case "Toggle"		:	ret = 3;	break;
				case "DateAndTime"	:	ret = 4;	break;
				case "Text"			:	ret = 5;	break;
				case "StaticSelection"	:	ret = 6;	break;
				case "StaticMultiSelection"	:	ret = 7;	break;
				case "DynamicSelection"		:	ret = 8;	break;
				case "LayerString"	: ret = 9; break;
				case "SearchString" : ret = 10; break;
			}
			return ret;
		}

		/// <summary>
		/// set the StringControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetStringControlInfo( XmlNode node, ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			XmlNode childNode = node.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringInputControl strCon = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringInputControl();

				strCon.Value = childNode.Attributes[  _VALUE_ATTRIBUTE  ].Value ;
				strCon.DisplayType = short.Parse( childNode.Attributes[ _DISPLAYTYPE_ATTRIBUTE ].Value );
				strCon.KeyBoardType = short.Parse( childNode.Attributes[ _KEYBORD_ATTRIBUTE ].Value );
				strCon.Min = short.Parse( childNode.Attributes[ _MIN_ATTRIBUTE ].Value );
				strCon.Max = short.Parse( childNode.Attributes[ _MAX_ATTRIBUTE ].Value );
			ctrlInf.StringControl = strCon;		
		}

		/// <summary>
		/// set the TextControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetTextControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			XmlNode childNode = node.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cTextControl text = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cTextControl();

				text.Value = childNode.Attributes[ _VALUE_ATTRIBUTE ].Value;

			ctrlInf.TextControl = text;
		}

		/// <summary>
		/// set the SearchStringControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetSearchStringControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			XmlNode childNode = node.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringControl searchS = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringControl();

				searchS.Value = childNode.Attributes[ _VALUE_ATTRIBUTE ].Value;
				searchS.KeyBoardType = short.Parse( childNode.Attributes[ _KEYBORD_ATTRIBUTE ].Value );
				searchS.Min = short.Parse( childNode.Attributes[ _MIN_ATTRIBUTE ].Value );
				searchS.Max = short.Parse( childNode.Attributes[ _MAX_ATTRIBUTE ].Value );
				
			ctrlInf.SearchStringControl = searchS;
		}

		/// <summary>
		/// set the NumericControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetNumericControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			XmlNode childNode = node.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cNumericControl numCon = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cNumericControl();

				numCon.Value = long.Parse( childNode.Attributes[ _VALUE_ATTRIBUTE ].Value );
				numCon.DisplayType = short.Parse( childNode.Attributes[ _DISPLAYTYPE_ATTRIBUTE ].Value );
				numCon.Min = long.Parse( childNode.Attributes[ _MIN_ATTRIBUTE ].Value );
				numCon.Max = long.Parse( childNode.Attributes[ _MAX_ATTRIBUTE ].Value );

			ctrlInf.NumericControl = numCon;	
		}

		/// <summary>
		/// set the ToggleControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetToggleControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			XmlNode childNode = node.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cToggleControl toggle = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cToggleControl();

				toggle.Value = bool.Parse( childNode.Attributes[ _VALUE_ATTRIBUTE ].Value );
				toggle.TrueButtonName = childNode.Attributes[ _TRUENAME_ATTRIBUTE ].Value;
				toggle.FalseButtonName = childNode.Attributes[ _FALSNAME_ATTRIBUTE ].Value;

			ctrlInf.ToggleControl = toggle;
		}
			
		/// <summary>
		/// set the DateAndTimeControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetDateAndTimeControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			// Reading is delegated to SetDateAndTimeInfo, and the filled struct is stored
			// afterwards.
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cDateAndTimeControl dt = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cDateAndTimeControl();

			this.SetDateAndTimeInfo( node , ref dt );

			ctrlInf.DateAndTimeControl = dt;
		}

		private void SetDateAndTimeInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cDateAndTimeControl ctrl )
		{
			// Reads the two type fields from the first child, matching CreateDateAndTimeTypeXml.
			XmlNode childNode = node.FirstChild;
			ctrl.DisplayType = short.Parse( childNode.Attributes[ _DISPLAYTYPE_ATTRIBUTE ].Value );
            ctrl.DefaultType = short.Parse(childNode.Attributes[_DEFAULTTYPE_ATTRIBUTE].Value);
		}

		/// <summary>
		/// sets the StaticSelectionControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetStaticSelectionControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionControl selection = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionControl();

			selection.Value = node.FirstChild.Attributes[ _VALUE_ATTRIBUTE ].Value;

			XmlNode childNode = node.FirstChild.FirstChild;
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionList list = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionList();

			list.ArraySize = short.Parse( childNode.Attributes[ _ARRAYSIZE_ATTRIBUTE ].Value );
			DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionData[] data = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStaticSelectionData[(int)list.ArraySize];
			for( int i = 0; i < list.ArraySize; i++ )
			{
				data[i].Id = childNode.ChildNodes[i].Attributes[ _ID_ATTRIBUTE ].Value;
				data[i].Name = childNode.ChildNodes[i].Attributes[ _NAME_ATTRIBUTE ].Value;
			}
			list.Selection = data;
			selection.SelectionList = list;

			ctrlInf.StaticSelectionControl = selection;
		}

        /// <summary>
		/// sets the StringSelectionControl information
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ctrlInf"></param>
		private void SetStringSelectionControlInfo( XmlNode node , ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cMiddleServerControl ctrlInf )
		{
            DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringSelectionControl stringsel = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cStringSelectionControl();

            stringsel.Value = node.FirstChild.Attributes[_VALUE_ATTRIBUTE].Value;
            stringsel.KeyBoardType = short.Parse(node.FirstChild.Attributes[_KEYBORD_ATTRIBUTE].Value);
            stringsel.Min = short.Parse(node.FirstChild.Attributes[_MIN_ATTRIBUTE].Value);
            stringsel.Max = short.Parse(node.FirstChild.Attributes[_MAX_ATTRIBUTE].Value);

			ctrlInf.StringSelectionControl = stringsel;
		}

		/// <summary>
		/// sets the XMLCustomInfo 
		/// </summary>
		/// <param name="node"></param>
		/// <param name="customInf"></param>
        private void SetCustomSettingInfo(XmlNode node, ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cCustomSetting customInf)
        {
            if (node.HasChildNodes)
            {
                customInf.Id = node.Attributes[_ID_ATTRIBUTE].Value;
                node = node.FirstChild;
                while (node != null)
                {
                    //set ValueListList
                    if (node.Name == _VALUELISTLIST_TAG)
                    {
                        XmlNodeList xnl = node.ChildNodes;
                        customInf.ValueListList.ArraySize = (short)xnl.Count;
                        DRADEVIO.OpenApiSDKv3.Outer.Struct.cControlValueList[] list = new DRADEVIO.OpenApiSDKv3.Outer.Struct.cControlValueList[(int)customInf.ValueListList.ArraySize];
                        this.SetValueListInfo(node, ref list);
                        customInf.ValueListList.ValueList = list;
                    }
                    node = node.NextSibling;
                }
            }
        }

		/// <summary>
		/// Each inner array is sized from its arraySize attribute and filled from the Value
		/// children by index. More Value children than arraySize throw; fewer leave null entries.
		/// An empty Value element reads as an empty string.
		/// </summary>
		private void SetValueListInfo( XmlNode node, ref DRADEVIO.OpenApiSDKv3.Outer.Struct.cControlValueList[] list )
		{
			if( node.HasChildNodes )
			{
				XmlNodeList nodeSub = node.ChildNodes;
				for( int i = 0; i < nodeSub.Count; i++ )
				{
					list[i].ArraySize = short.Parse( nodeSub[i].Attributes[ _ARRAYSIZE_ATTRIBUTE ].Value );
					list[i].Id = nodeSub[i].Attributes[ _ID_ATTRIBUTE ].Value;

					string[] str = new string[(int)list[i].ArraySize];
					XmlNodeList nodeSub2 = nodeSub[i].ChildNodes;
					for( int j = 0; j < nodeSub2.Count; j++ )
					{
						str[j] = nodeSub2[j].InnerText;
					}
					list[i].Value = str;
				}
			}
		}
		
		/// <summary>
		/// set the DevInfo
		/// </summary>
		/// <param name="child"></param>
		/// <param name="devInfo"></param>
		/// <param name="old"></param>
		public void SetDevInfo( XmlNode child, ref DevInfo devInfo, bool old )
		{
			// get attributes
			try{
			devInfo.devName = child.Attributes[ _DEVNAME_ATTRIBUTE ].Value.ToString();
			devInfo.prnName = child.Attributes[ _PRNNAME_ATTRIBUTE ].Value.ToString();
			devInfo.devAddress = child.Attributes[ _ADDRESS_ATTRIBUTE ].Value.ToString();
			devInfo.monitorDevJob = bool.Parse( child.Attributes[ _MONITORDEVICEJOB_ATTRIBUTE ].Value.ToString() );
			devInfo.isManualRegisteredDev = bool.Parse( child.Attributes[ _MANUALREGISTER_ATTRIBUTE ].Value.ToString() );
			devInfo.modelName = child.Attributes[ _MODELNAME_ATTRIBUTE ].Value.ToString();
			devInfo.userAuthEnable = bool.Parse( child.Attributes[ _USERAUTH_ATTRIBUTE ].Value.ToString() );
			// User name and password are read only when user authentication is on; the department
			// and OpenAPI credentials are always read and decrypted.
			if( devInfo.userAuthEnable )
			{
				devInfo.userName = child.Attributes[ _USERNAME_ATTRIBUTE ].Value.ToString();
				// An empty stored value is returned as empty by DecryptString, which matches what
				// CreateDevInfoXml writes when saving is not permitted.
				devInfo.userPassword = DecryptString( child.Attributes[ _USERPASS_ATTRIBUTE ].Value.ToString(), _KEY );
			}
				devInfo.departmentName = child.Attributes[ _DEPARTNAME_ATTRIBUTE ].Value.ToString();
				devInfo.departmentPassword = DecryptString( child.Attributes[ _DEPARTPASS_ATTRIBUTE ].Value.ToString(), _KEY );
			devInfo.accountTrackEnable = bool.Parse( child.Attributes[ _ACCOUNTTRACKE_ATTRIBUTE ].Value.ToString() );
			devInfo.isPublicUser = bool.Parse( child.Attributes[ _PUBLIC_ATTRIBUTE ].Value.ToString() );
			devInfo.forPSDPDev = bool.Parse( child.Attributes[ _PSDP_ATTRIBUTE ].Value.ToString() );
				devInfo.openApiLoginName = child.Attributes[ _OAPIUSER_ATTRIBUTE ].Value.ToString();
				devInfo.openApiLoginPassword = DecryptString( child.Attributes[ _OAPIPASS_ATTRIBUTE ].Value.ToString(), _KEY );
			devInfo.openApiAuthEnable = bool.Parse( child.Attributes[ _OAPILOGGIN_ATTRIBUTE ].Value.ToString() );
			devInfo.isSupporedtDevJobMonitor = bool.Parse( child.Attributes[ _SUPPORTDEVJOB_ATTRIBUTE ].Value.ToString() );
			devInfo.isSupportedJobDelete = bool.Parse( child.Attributes[ _SUPPORTDELJOB_ATTRIBUTE ].Value.ToString() );
			devInfo.isSupportedOpenAPI = bool.Parse( child.Attributes[ _SUPPORTOAPI_ATTRIBUTE ].Value.ToString() );
			devInfo.macAddress = child.Attributes[ _MACADDRESS_ATTRIBUTE ].Value.ToString();
			devInfo.permitSaveAuthInfo = bool.Parse( child.Attributes[ _SAVEDATA_ATTRIBUTE ].Value.ToString() );
				devInfo.authServerIndex = short.Parse( child.Attributes[ _AUTHSERVERINDEX_ATTRIBUTE ].Value.ToString() );
			devInfo.comment = child.Attributes[ _COMMENT_ATTRIBUTE ].Value.ToString();
            
			if( !old )
			{
				devInfo.EnableMidleServer = bool.Parse( child.Attributes[ _ENABLEMSERVER_ATTRIBUTE ].Value.ToString() );
				devInfo.DevPublicEnable = bool.Parse( child.Attributes[ _DEVPUBLIC_ATTRIBUTE ].Value.ToString() );
			}
			}catch{}

		}

		/// <summary>
		/// check the XML file
		/// </summary>
		/// <param name="doc"></param>
		bool CheckAndConvertOldVerXML( ref XmlDocument doc )
		{
			bool flag = true;
			
			// get root element
			XmlNode root = doc.DocumentElement;
			if( root.FirstChild == null ||
				root.FirstChild.Name == _DEVICEINFO_TAG )
			{
				flag = false;
			}

			//this is old-ver xml
			if( flag )
			{
				DevInfo info;
				foreach( XmlNode node in root )
				{
					info = new DevInfo();
					SetDevInfo( node, ref info, true );
					// As in LoadXMLData, the indexer lets a later duplicate devName replace an
					// earlier one.
					RegisteredDevInfoList[ info.devName ] = info;
				}
			}

			return flag;
		}
	}
}
