// Stand-in for the device maker's OpenAPI SDK: its log writer. See README.md.
using System;
using System.IO;

namespace DRADEVIO.OpenApiSDKv3.Inner
{
    /// <summary>
    /// Appends lines to OpenApiSDKv3.log beside the program.
    /// </summary>
    public static class CLogWriter
    {
        private static readonly object sync = new object();
        private static string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpenApiSDKv3.log");

        public static void LoadLogSettings()
        {
            logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpenApiSDKv3.log");
        }

        public static void WriteLog(string message)
        {
            lock (sync)
            {
                try
                {
                    File.AppendAllText(logPath, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
