namespace jp.dradevio.BT.PSN.PSRcvr
{
    /// <summary>
    /// The notice that a print job started: its printer and the driver's job id.
    /// </summary>
    public class PrintStartEventArgs : System.EventArgs
    {
        public string PrinterName;
        public string DriverJobID;
    }

    public static class PrintStartReceiver
    {
        public delegate void PrintStartEventHandler(PrintStartEventArgs e);

        public static event PrintStartEventHandler PrintStart;

        public static void StartReceiver()
        {
        }
    }
}
