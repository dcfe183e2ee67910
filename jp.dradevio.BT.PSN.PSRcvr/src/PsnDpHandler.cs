/*
 * Lists the DP printers registered in a data folder by calling the native BdcGetDpPrinter export
 * once per entry and collecting the results as DpPrinterInfo values. GetDpPrinters starts at index
 * zero and passes each returned index into the next call. It stops when that index is zero or
 * negative. The user name and shared flag are sent in on every call and read back afterwards, so
 * both are reset before each call.
 */
namespace jp.dradevio.BT.PSN.PSRcvr
{
	using System;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Collections;
	
	
	public class PsnDpHandler
	{
		//Dll Definition
		[System.Runtime.InteropServices.DllImportAttribute("KMPSNDP.DLL", EntryPoint = "BdcGetDpPrinter",CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		protected static extern int BdcGetDpPrinter(
			// index
			int index,
			// device name
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder devicename,
			// printer address
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] System.Text.StringBuilder printeraddress,
			// product name
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder productname,
			// username
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder username,
			// shared
			ref bool shared,
			// data folder
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string dirpath
		);
		
		
		/************************************************
		 ・機能
		 	取得したDPプリンタの情報を返す
		 
		 ・引数
		 	dir			string	[in]	DPプリンタ保存ディレクトリ情報
		 	username	string	[in]	ログインユーザ情報
		 	bshared		bool	[in]	「共用プリンタ」or「専用プリンタ」の情報
		 
		 ・ 戻り値
		 	登録されているDPプリンタList
		************************************************/
		public static DpPrinterInfo[] GetDpPrinters(string dir ,string username, bool bshared)
		{
			ArrayList arrayList = new ArrayList();
			
			//Values to Get from Dll
			
			StringBuilder sbDeviceName = new StringBuilder(260);
			// The printer address is marshalled as an ANSI string, while the other three text
			// fields are wide strings.
			StringBuilder sbPrinterAddress = new StringBuilder(260);
			StringBuilder sbProductName = new StringBuilder(260);
			StringBuilder sbUserName = new StringBuilder(260);
			
			bool shared;
			
			// The first call uses index 0. After that, the value returned by each call becomes the
			// index for the next one.
			int retIndex = 0;
			
			while( true )
			{
				//Refresh
				shared = bshared;
				// The user name buffer is rewritten on every pass because the native call may
				// overwrite it. This way each call starts from the caller's user name, not from
				// the previous printer's.
				sbUserName.Remove( 0, sbUserName.Length );
				sbUserName.Insert(0, username);
				
		    	try
		    	{

                    retIndex = BdcGetDpPrinter(retIndex, sbDeviceName, sbPrinterAddress, sbProductName, sbUserName, ref shared, dir);
		    		// A result of zero or below ends the loop, and that call's buffers are not
		    		// recorded. For example, returns of 1, 2 and then 0 produce two entries.
		    		if (retIndex <= 0)
		    		{
		    			break;
		    		}
		    	}
		    	catch(Exception)
		    	{
					// If the native call throws, the printers collected so far are returned
					// instead of the error.
					return( DpPrinterInfo[] )arrayList.ToArray( typeof( DpPrinterInfo ) );
		    	}
		    	
		    	DpPrinterInfo Info = new DpPrinterInfo();
		    	
		    	//Set Values
				Info.devicename = sbDeviceName.ToString();
				Info.printeraddress = sbPrinterAddress.ToString();
				Info.productname = sbProductName.ToString();
				Info.username = sbUserName.ToString();
				Info.shared = shared;
				arrayList.Add( Info ); 
			}
			
			// The result is an empty array when the first call already returns zero or below.
			return( DpPrinterInfo[] )arrayList.ToArray( typeof( DpPrinterInfo ) );
		}
	}
}
