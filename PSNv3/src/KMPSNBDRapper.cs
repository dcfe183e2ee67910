namespace PSNv3
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	public class KMPSNBDRapper
	{
		/// <summary>
		/// Wrapper over the native device library. Every call builds an SNMP connection to port 161
		/// with community "public".
		/// </summary>
		[DllImport("KMPSNBD.DLL", CharSet=CharSet.Ansi)]
		private static extern int BdcGetDevJobHistoryList(ref BDCCOMM com, ref UInt32 num, ref UInt32 ver, IntPtr info);
		
		[DllImport("KMPSNBD.DLL", CharSet=CharSet.Ansi)]
		private static extern int BdcGetDevName(ref BDCCOMM com, ref UInt32 ver, ref BDCDEVNAME info);
		
		[DllImport("KMPSNBD.DLL", CharSet=CharSet.Ansi)]
		private static extern int BdcGetDevStatus(ref BDCCOMM com, ref UInt32 ver, ref BDCDEVSTATUS status);

		private const uint BDCSTATUS_FUNC_OTHER		= 1;	// [P] 1: その他のサブシステム
		private const uint BDCSTATUS_FUNC_UNKNOWN	= 2;	// [P] 異常, レベルが不明
		private const uint BDCSTATUS_FUNC_FATAL		= 3;	// [P] 異常, 一時オフライン (修理要)
		private const uint BDCSTATUS_FUNC_ERROR		= 4;	// [P] 異常, オフライン
		private const uint BDCSTATUS_FUNC_WARNING	= 5;	// [P] 異常, 要注意, WARNING
		private const uint BDCSTATUS_FUNC_CAUTION	= 6;	// [P] 異常, 要注意, CAUTION
		private const uint BDCSTATUS_FUNC_NOTREADY	= 7;	// [P] 正常, システムが使用禁止
		private const uint BDCSTATUS_FUNC_BUSY		= 8;	// [P] 正常, 作業中, 通常の使用は可能
		private const uint BDCSTATUS_FUNC_READY		= 9;	// [P] 正常, 順調, その他すてべて
		private const uint BDCSTATUS_FUNC_PROCESSING= 10;	// [P] 正常, 作業中, 画像処理中
		private const uint BDCSTATUS_FUNC_PRINTING	= 11;	// [P] 正常, 作業中, プリント中
		private const uint BDCSTATUS_FUNC_SCANNING	= 12;	// [P] 正常, 作業中, スキャン中
		private const uint BDCSTATUS_FUNC_COPYING	= 13;	// [P] 正常, 作業中, コピー中
		private const uint BDCSTATUS_FUNC_RECEIVING	= 14;	// [P] 正常, 作業中, 受信中
		private const uint BDCSTATUS_FUNC_SENDING	= 15;	// [P] 正常, 作業中, 送信中
		private const uint BDCSTATUS_FUNC_PAUSE		= 16;	// [P] 正常, 作業中, 一時中止中

		/// <summary>
		/// Gets the print job list.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <param name="jobList">The job list.</param>
		/// <returns></returns>
		public static bool GetJobInfoList(string address, ref ArrayList jobList)
		{
			// Returns true on success and on timeout. On timeout jobList is set to null, so
			// callers must check it before use.
			bool rtVal = false;

		 	BDCCOMM comm = new BDCCOMM();
			comm.Host = address;
			comm.OpenAPIServiceURL = "";
			comm.Password = "public";
			comm.Port = 161;
			comm.UserName = "";
			comm.Ver = 1;
			comm.ProtocolType = 1;//PROTOCOL_TYPE_SNMP

			IntPtr infoPtr = IntPtr.Zero;
			UInt32 number = 0;
			UInt32 ver = 1;
			int errorCode = 0;

			//リトライ処理
			bool timeout = false;
			// Up to three tries, 100 ms apart. A -1 result is treated as a timeout, and only when
			// the last try gives -1 does timeout stay set.
			for(int i = 0; i<3; i++){
				// With a null buffer, the non-negative return value is used as the number of
				// entries to allocate for.
				errorCode = KMPSNBDRapper.BdcGetDevJobHistoryList(ref comm, ref number, ref ver, infoPtr);
				if (errorCode != -1 ){
					timeout = false;
					break;
				}else{
					System.Threading.Thread.Sleep(100);
					timeout = true;
				}
			}
			if(timeout){
				rtVal = true;//BDC_TIMEOUTの場合は、trueを返却する
				jobList = null;
			}else{
				try
				{
					// Sized as entry size times that count. The second call fills the buffer, and
					// number gives how many entries to read.
					infoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BDCDEVJOBINFO)) * errorCode);
					errorCode = KMPSNBDRapper.BdcGetDevJobHistoryList(ref comm, ref number, ref ver, infoPtr);
					// A failed second call, or entries that cannot be read, give false.
					if (errorCode >= 0)
					{
						GetBdcJobInfo(infoPtr, number, ref jobList);
						rtVal = true;
					}
				}
				catch (Exception)
				{
	
				}
				finally
				{
					// Freed in every case, including when reading the entries throws.
					Marshal.FreeHGlobal(infoPtr);
				}
			}
			return rtVal;
		}
		
		/// <summary>
		/// Marshal list of job enumerations from the native code
		/// </summary>
		/// <param name="jbinfo">IntPtr of the memory to propagate BDCDEVJOBINFO struct in</param>
		/// <param name="num">Number of BDCDEVJOBINFO.</param>
		/// <param name="list">A list to return the job enumeration to </param>
		private static void GetBdcJobInfo(IntPtr jbinfo, UInt32 num, ref ArrayList list){
		    for (int i = 0; i < num; i++){
				// Walks the native array one BDCDEVJOBINFO at a time, advancing the pointer by the
				// marshalled struct size.
				BDCDEVJOBINFO info = (BDCDEVJOBINFO)Marshal.PtrToStructure(jbinfo, typeof(BDCDEVJOBINFO));
				list.Add(info);
				jbinfo = new IntPtr(jbinfo.ToInt64() + Marshal.SizeOf(typeof(BDCDEVJOBINFO)));
			}
		}

		/// <summary>
		/// デバイスの存在有無。
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public static bool IsDevceExist(string address)
		{
			// Once any try returns -1, the result stays false. Here the three tries run with no
			// pause between them.
			bool ret = true;

		 	BDCCOMM comm = new BDCCOMM();
			comm.Host = address;
			comm.OpenAPIServiceURL = "";
			comm.Password = "public";
			comm.Port = 161;
			comm.UserName = "";
			comm.Ver = 1;
			comm.ProtocolType = 1;//PROTOCOL_TYPE_SNMP

			IntPtr infoPtr = IntPtr.Zero;
			UInt32 number = 0;
			UInt32 ver = 1;
			int errorCode = 0;

			//リトライ処理
			for(int i = 0; i<3; i++)
			{
				errorCode = KMPSNBDRapper.BdcGetDevJobHistoryList(ref comm, ref number, ref ver, infoPtr);
				if (errorCode != -1)
				{
					break;
				}
				else
				{
					ret = false;
				}
			}

			return ret;
		}

		public static string GetDevName(string host)
		{
			BDCCOMM comm = new BDCCOMM();
			comm.Host = host;
			comm.OpenAPIServiceURL = "";
			comm.Password = "public";
			comm.Port = 161;
			comm.UserName = "";
			comm.Ver = 1;
			comm.ProtocolType = 1;

			UInt32 ver = 1;
			BDCDEVNAME outDevNameInfo = new BDCDEVNAME();

			BdcGetDevName(ref comm, ref ver, ref outDevNameInfo);

			return outDevNameInfo.ProductName;
		}

		/// <summary>
		/// Returns one DevStatus as an int that combines the printer and scanner states.
		/// </summary>
		public static int GetDevStatus(string host)
		{
			BDCCOMM comm = new BDCCOMM();
			comm.Host = host;
			comm.OpenAPIServiceURL = "";
			comm.Password = "public";
			comm.Port = 161;
			comm.UserName = "";
			comm.Ver = 1;
			comm.ProtocolType = 1;//PROTOCOL_TYPE_SNMP

			UInt32 ver = 1;

			BDCDEVSTATUS outDevStatus = new BDCDEVSTATUS();

			BdcGetDevStatus( ref comm, ref ver, ref outDevStatus );

			return CompareStatus(outDevStatus);
		}
		
		//アラートハンドラの場合と同じ比較をおこなっているため、注意
		private static int CompareStatus(BDCDEVSTATUS status){
			// Codes not listed below leave the status at NoConnect. OTHER, NOTREADY and all busy
			// states count as Ready.
			DevStatus printerStatus = DevStatus.NoConnect;
			DevStatus scannerStatus;

			switch (status.PrinterStatus)
			{
				case BDCSTATUS_FUNC_OTHER:		printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_UNKNOWN:	printerStatus = DevStatus.Unknown;		break;
				case BDCSTATUS_FUNC_FATAL:		printerStatus = DevStatus.Error;		break;
				case BDCSTATUS_FUNC_ERROR:		printerStatus = DevStatus.Error;		break;
				case BDCSTATUS_FUNC_WARNING:	printerStatus = DevStatus.Caution;		break;
				case BDCSTATUS_FUNC_CAUTION:	printerStatus = DevStatus.Caution;		break;
				case BDCSTATUS_FUNC_NOTREADY:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_BUSY:		printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_READY:		printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PROCESSING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PRINTING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_SCANNING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_COPYING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_RECEIVING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_SENDING:	printerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PAUSE:		printerStatus = DevStatus.Ready;		break;
			}

			scannerStatus = DevStatus.NoConnect;

			switch (status.ScannerStatus)
			{
				case BDCSTATUS_FUNC_OTHER:		scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_UNKNOWN:	scannerStatus = DevStatus.Unknown;		break;
				case BDCSTATUS_FUNC_FATAL:		scannerStatus = DevStatus.Error;		break;
				case BDCSTATUS_FUNC_ERROR:		scannerStatus = DevStatus.Error;		break;
				case BDCSTATUS_FUNC_WARNING:	scannerStatus = DevStatus.Caution;		break;
				case BDCSTATUS_FUNC_CAUTION:	scannerStatus = DevStatus.Caution;		break;
				case BDCSTATUS_FUNC_NOTREADY:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_BUSY:		scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_READY:		scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PROCESSING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PRINTING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_SCANNING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_COPYING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_RECEIVING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_SENDING:	scannerStatus = DevStatus.Ready;		break;
				case BDCSTATUS_FUNC_PAUSE:		scannerStatus = DevStatus.Ready;		break;
			}

			// The larger enum value wins, so the declaration order of DevStatus decides which of
			// printer or scanner is reported.
			if (printerStatus > scannerStatus)
			{
				return (int)printerStatus;
			}
			
			return (int)scannerStatus;

		}//method
	}//class
}
