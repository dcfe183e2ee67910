using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace PSNv3.Converter
{
    /// <summary>
    /// Reads what version 2 of the program left behind: its settings, a SettingInfo written by an
    /// XmlSerializer, and its printers in the old attribute form. Where each file lies is an
    /// App.config setting (V2SettingFile, V2DevFile).
    /// </summary>
    public class V2Converter
    {
        public bool GetV2Data(ref stConvertData data)
        {
            string settingPath = V1Converter.GetFilePath("V2SettingFile");
            string devPath = V1Converter.GetFilePath("V2DevFile");

            // Neither file: version 2 never ran here.
            if (!File.Exists(settingPath) && !File.Exists(devPath))
                return false;

            SettingInfo info = new SettingInfo();
            data.PrnList = new Hashtable();
            try
            {
                if (File.Exists(settingPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingInfo));
                    using (FileStream fs = new FileStream(settingPath, FileMode.Open, FileAccess.Read))
                    {
                        info = (SettingInfo)serializer.Deserialize(fs);
                    }
                }
                if (File.Exists(devPath))
                {
                    V1Converter.ReadPrinters(devPath, data.PrnList);
                }
            }
            catch
            {
            }

            data.topmost = info.appTopMost;
            // Notification 0, the default, is the pop-up.
            data.popup = (info.appNotify == 0);
            data.beep = info.appBeep;
            data.soundFilePath = info.appSoundFilePath;
            return true;
        }
    }
}
