/*
 * Checks that the unregistered printer list keeps only printers whose driver is supported and
 * whose name is not registered. PSN_PRINTERS_FILE is pointed at a printers file in a temp folder,
 * where Printer lines give a name, a port and a driver, and Driver lines give a driver's files.
 * The manager then refreshes its list and the test reads it back.
 */
using System;
using System.Collections;
using System.IO;
using PSNv3;
using Xunit;

namespace PSNv3.Tests
{
    /// <summary>DevInfoManager's printer list over the print spooler stand-in (PSN_PRINTERS_FILE).</summary>
    public class PrinterListTests
    {
        [Fact]
        public void UnregisteredPrintersAreThoseOfSupportedDriversNotRegistered()
        {
            TestEnv.Init();
            string dir = Path.Combine(Path.GetTempPath(), "psn-printers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // An empty DLL placed beside the printers file; the supported driver lists it among
            // its files.
            File.WriteAllText(Path.Combine(dir, "KMPSNT4.DLL"), "");
            // T4.H is shorter than either end of SupportDLL's pattern
            File.WriteAllText(Path.Combine(dir, "printers.txt"),
                "Printer=T4 Supported|IP_127.0.0.41|T4 Driver\n" +
                "Printer=T4 Registered|IP_127.0.0.42|T4 Driver\n" +
                "Printer=T4 Other|IP_127.0.0.43|T4 Other Driver\n" +
                "Driver=T4 Driver|T4DRV.DLL|T4DRV.INI,KMPSNT4.DLL\n" +
                "Driver=T4 Other Driver|T4OTHER.DLL|UNIDRV.DLL,T4.H\n");
            // Set for the whole process, so the variable stays set for later tests in the same
            // process.
            Environment.SetEnvironmentVariable("PSN_PRINTERS_FILE", Path.Combine(dir, "printers.txt"));
            string devFile = Path.Combine(TestEnv.ProgramDir, "TorbeRixDEV.xml");
            if (!File.Exists(devFile))
            {
                File.WriteAllText(devFile, "<DeviceList />");
            }
            DevInfoManager.CreateDevInfoManager(new Form1());
            DevInfoManager manager = DevInfoManager.Instance;
            DevInfo registered = new DevInfo();
            registered.devName = "T4 Registered";
            registered.prnName = "T4 Registered";
            manager.AddRegisterdDevInfo(registered);
            try
            {
                manager.RefleshPrnInfoList();
                ArrayList printers = manager.GetUnRegisteredPrnInfo();
                // Of the three printers, Other has the unsupported driver and Registered is
                // already registered, which leaves only Supported.
                Assert.Single(printers);
                Assert.Equal("T4 Supported", ((PrnInfo)printers[0]).prnName);
                // The address is the port with its IP_ prefix removed.
                Assert.Equal("127.0.0.41", ((PrnInfo)printers[0]).prnAddress);
            }
            finally
            {
                // Taken out of the manager directly; nothing was saved here.
                manager.GetRegDevInfoList().Remove("T4 Registered");
            }
        }
    }
}
