using System;
using System.IO;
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
            }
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
