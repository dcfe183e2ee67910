/*
 * Declares fixed-layout value types for passing connection settings, device job entries, a product
 * name and printer/scanner status to and from native code through P/Invoke marshalling. Pack = 1
 * removes padding, so each field follows the previous one byte for byte, and the declaration order
 * must match the native layout exactly.
 */
using System;
using System.Runtime.InteropServices;
namespace PSNv3
{
    #region BDCV4.0構造体定義

    #region BDC STRUCT



    /// <summary>
    /// Strings marshal as ANSI, the default for C# structs, into inline buffers of SizeConst bytes.
    /// ByValTStr keeps room for the terminator, so Host holds at most 63 characters. The total size
    /// is 4+4+64+4+256+64+64 = 460 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BDCCOMM
    {
        public UInt32 Ver;                                  //通信内部用バージョン
        public UInt32 ProtocolType;                         //通信プロトコル
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Host;                             //ホスト名
        public UInt32 Port;                                 //ポート番号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string OpenAPIServiceURL;                    //OpenAPIサービスURL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string UserName;                         //認証ユーザー
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Password;                         //認証ユーザ-パスワード

    }

    /// <summary>
    /// One job of the device's job list (BdcGetDevJobHistoryList); same layout rules as BDCCOMM.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct BDCDEVJOBINFO
    {
        public UInt32 JobIndex;
        public UInt32 Type;
        public UInt32 JobStatus;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string DriverJobID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string StatusDetails;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Destination;
        /// <summary>
        /// Unlike the ByValTStr fields, Name is copied as a raw 256-byte array with no character
        /// conversion or terminator handling. The whole record is 12+64+64+256+256+8 = 660 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Name;
        public UInt32 DocCopyNumbers;
        public UInt32 DocPageNumbers;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct BDCDEVNAME
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ProductName;
    }

    /// <summary>
    /// Two 32-bit codes and no strings, 8 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BDCDEVSTATUS
    {
        public UInt32 PrinterStatus;
        public UInt32 ScannerStatus;
    }

 

    #endregion



    #endregion
}
