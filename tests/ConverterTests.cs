/*
 * Checks that a first conversion merges settings and printers left by the two earlier versions
 * into the current ones. The test empties the registered device table and writes the old files
 * under the program folder: a version 1 config and printer list, and a version 2 serialized
 * SettingInfo and printer list. It then runs Converter.Convert once and reads the results from
 * AppConfig and the same device table. The finally block deletes both folders and saves an empty
 * device list and default settings, because these files are shared with other tests.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using PSNv3;
using PSNv3.Converter;
using Xunit;

namespace PSNv3.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void FirstStartTakesOverWhatEarlierVersionsLeft()
        {
            TestEnv.Init();
            DevInfoManager.CreateDevInfoManager(null);
            Hashtable devices = DevInfoManager.Instance.GetRegDevInfoList();
            devices.Clear();
            stConvertData none = new stConvertData();
            // Both readers run before either folder exists, so each must report that no earlier
            // data was found.
            Assert.False(new V1Converter().GetV1Data(ref none));
            Assert.False(new V2Converter().GetV2Data(ref none));

            string v1 = Path.Combine(TestEnv.ProgramDir, "PSNv1");
            string v2 = Path.Combine(TestEnv.ProgramDir, "PSNv2");
            Directory.CreateDirectory(v1);
            Directory.CreateDirectory(v2);
            try
            {
                File.WriteAllText(Path.Combine(v1, "TorbeRixCONFIG.xml"), "<Config TopMost=\"False\" Popup=\"True\" />");
                // Version 1 lists MFP and Old, and version 2 below lists MFP and New, so the merge
                // must yield three names.
                File.WriteAllText(Path.Combine(v1, "TorbeRixDEV.xml"), "<Printers>" + Printer("MFP", "127.0.0.11") + Printer("Old", "127.0.0.31") + "</Printers>");
                SettingInfo setting = new SettingInfo();
                setting.appNotify = 1;
                setting.appBeep = true;
                setting.appSoundFilePath = "done.wav";
                using (FileStream fs = File.Create(Path.Combine(v2, "Setting.xml")))
                {
                    new XmlSerializer(typeof(SettingInfo)).Serialize(fs, setting);
                }
                File.WriteAllText(Path.Combine(v2, "TorbeRixDEV.xml"), "<Printers>" + Printer("MFP", "127.0.0.99") + Printer("New", "127.0.0.32") + "</Printers>");

                new PSNv3.Converter.Converter().Convert();

                // Version 2's settings win; a name in both versions keeps version 1's printer.
                Assert.True(AppConfig.Instance.TopMost);
                Assert.False(AppConfig.Instance.Popup);
                Assert.True(AppConfig.Instance.Beep);
                Assert.Equal("done.wav", AppConfig.Instance.SoundFilePath);
                Assert.Equal(3, devices.Count);
                Assert.Equal("127.0.0.11", ((DevInfo)devices["MFP"]).devAddress);
                Assert.Equal("127.0.0.32", ((DevInfo)devices["New"]).devAddress);
            }
            finally
            {
                Directory.Delete(v1, true);
                Directory.Delete(v2, true);
                devices.Clear();
                DevInfoManager.Instance.SetDataToXML();
                AppConfig.Instance.Popup = true;
                AppConfig.Instance.Beep = false;
                AppConfig.Instance.SoundFilePath = "";
                AppConfig.Instance.SetDataToXML();
            }
        }

        private static string Printer(string name, string address)
        {
            return "<Printer DevName=\"" + name + "\" PrnName=\"" + name + " PCL\" Address=\"" + address + "\" />";
        }
    }
}
