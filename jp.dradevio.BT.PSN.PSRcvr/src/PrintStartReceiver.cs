namespace jp.dradevio.BT.PSN.PSRcvr
{
	using System;
	using System.Configuration;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	/// <summary>
	/// The notice that a print job started: its printer and the driver's job id.
	/// </summary>
	public class PrintStartEventArgs : System.EventArgs
	{
		public string PrinterName;
		public string DriverJobID;
	}

	/// <summary>
	/// Receives the notices that the printer driver side sends at the start of each print job:
	/// one UDP datagram per notice on the loopback, "printer name TAB driver job id" in UTF-8, on
	/// the port that the program's App.config sets (PrintStartPort).
	/// </summary>
	public static class PrintStartReceiver
	{
		public delegate void PrintStartEventHandler(PrintStartEventArgs e);

		public static event PrintStartEventHandler PrintStart;

		/// <summary>
		/// Binds the port and starts the background listener; a port already in use throws.
		/// </summary>
		public static void StartReceiver()
		{
			int port = int.Parse(ConfigurationManager.AppSettings["PrintStartPort"], System.Globalization.CultureInfo.InvariantCulture);
			UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			Thread th = new Thread(new ParameterizedThreadStart(Receive));
			th.Name = "PrintStartReceiver";
			th.IsBackground = true;
			th.Start(client);
		}

		private static void Receive(object client)
		{
			IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
			while (true)
			{
				// A trailing line end (echo without -n) is not part of the job id; a datagram
				// without a tab is not a notice.
				string[] notice = Encoding.UTF8.GetString(((UdpClient)client).Receive(ref from)).TrimEnd('\r', '\n').Split('\t');
				PrintStartEventHandler handler = PrintStart;
				if (notice.Length != 2 || handler == null)
				{
					continue;
				}
				PrintStartEventArgs e = new PrintStartEventArgs();
				e.PrinterName = notice[0];
				e.DriverJobID = notice[1];
				try
				{
					handler(e);
				}
				catch (Exception)
				{
					// One notice that fails must not stop the notices after it.
				}
			}
		}
	}
}
