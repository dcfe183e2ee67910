/*
 * Holds one DP printer's details as PsnDpHandler reads them back.
 */
namespace jp.dradevio.BT.PSN.PSRcvr
{
	//Dp Printer Info
	public struct DpPrinterInfo
	{
		public string devicename;
		public string printeraddress;
		public string productname;
		public string username;
		public bool shared;
	}
}
