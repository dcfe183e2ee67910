using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

namespace PSNv3.Converter
{
    /// <summary>
    /// Reads what version 1 of the program left behind: its settings, a root element with
    /// TopMost and Popup attributes, and its printers, one element each in the old attribute
    /// form. Where each file lies is an App.config setting (V1ConfigFile, V1DevFile), relative to
    /// the program's folder.
    /// </summary>
    public class V1Converter
    {
        public bool GetV1Data(ref stConvertData data)
        {
            string configPath = GetFilePath("V1ConfigFile");
            string devPath = GetFilePath("V1DevFile");

            // Neither file: version 1 never ran here.
            if (!File.Exists(configPath) && !File.Exists(devPath))
                return false;

            data.topmost = true;
            data.popup = true;
            data.PrnList = new Hashtable();
            try
            {
                if (File.Exists(configPath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(configPath);
                    XmlNode root = doc.DocumentElement;
                    data.topmost = Boolean.Parse(root.Attributes["TopMost"].Value);
                    data.popup = Boolean.Parse(root.Attributes["Popup"].Value);
                }
                if (File.Exists(devPath))
                {
                    ReadPrinters(devPath, data.PrnList);
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// The path that an App.config setting names, taken from the program's folder when it is
        /// relative.
        /// </summary>
        internal static string GetFilePath(string key)
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(path, ConfigurationManager.AppSettings[key]);
        }

        /// <summary>
        /// Each child of the root is one printer in the old attribute form; they are keyed by
        /// device name.
        /// </summary>
        internal static void ReadPrinters(string path, Hashtable prnList)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            foreach (XmlNode node in doc.DocumentElement)
            {
                DevInfo info = new DevInfo();
                DevInfoManager.Instance.SetDevInfo(node, ref info, true);
                prnList[info.devName] = info;
            }
        }
    }
}
