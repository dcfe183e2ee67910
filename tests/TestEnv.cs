using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using PSNv3;

namespace PSNv3.Tests
{
    /// <summary>
    /// What Form1.Main sets up before the program's code runs: the string table, and a folder of
    /// simulated devices for the stand-ins (PSN_DEVICE_DIR).
    /// </summary>
    public static class TestEnv
    {
        public static readonly string ProgramDir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);

        public static void Init()
        {
            if (Form1.rs == null)
            {
                Form1.rm = new ResourceManager("PSNv3.Resources.PSNv3StringTable", typeof(Form1).Assembly);
                Form1.rs = Form1.rm.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
                // A free print-start port of this run's own, so that test runs side by side and a
                // running program don't share one.
                UdpClient free = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                SetAppSetting("PrintStartPort", ((IPEndPoint)free.Client.LocalEndPoint).Port.ToString());
                free.Close();
            }
        }

        /// <summary>
        /// Changes an App.config value for the code that reads it from now on. Mono hands out a
        /// new read-only copy of appSettings on each read, made from the configuration it loaded.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            object system = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
            Configuration config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system, null);
            config.AppSettings.Settings[key].Value = value;
        }

        /// <summary>A new empty device folder that the stand-ins read from now on.</summary>
        public static string NewDeviceDir()
        {
            Init();
            string dir = Path.Combine(Path.GetTempPath(), "psn-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PSN_DEVICE_DIR", dir);
            return dir;
        }
    }
}
