/*
 * Holds four display and sound settings in one shared instance, stored as attributes on the root
 * element of an XML file. The first read of Instance builds the object, which picks the file
 * location and then reads the attributes into fields. Properties change only the fields, so
 * SetDataToXML must be called to persist them. On Windows NT the file lives under the roaming
 * application-data folder and is seeded from a copy beside the executable.
 */
using System;
using System.Xml;
using System.IO;

namespace PSNv3
{
    public class AppConfig
    {
        /// <summary>
        /// volatile so the outer null check in Instance sees a fully constructed object published
        /// by another thread.
        /// </summary>
        private static volatile AppConfig instance;
        private static object syncRoot = new Object();
        private readonly object lockObject = new object();
        private string filepath = "";
        private readonly string _FILENAME = "TorbeRixCONFIG.xml";
        private bool topMost = true;
        public bool TopMost
        {
            get { return topMost; }
            set { topMost = value; }
        }
        private bool popup = true;
        public bool Popup
        {
            get { return popup; }
            set { popup = value; }
        }
        private bool beep;
        public bool Beep 
        {
            get { return beep; }
            set { beep = value; }
        }
        private string soundFilePath = "";
        public string SoundFilePath
        { 
            get { return soundFilePath; }
            set { soundFilePath = value; }
        }
        
        /// <summary>
        /// Order matters: LoadXMLData reads filepath, so SetFilePath must run first.
        /// </summary>
        private AppConfig()
        {
            SetFilePath();
            LoadXMLData();
        }
        public static AppConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // Checked again inside the lock so two threads that both saw null create
                        // only one instance.
                        if (instance == null)
                            instance = new AppConfig();
                    }
                }

                return instance;
            }
        }
        private void SetFilePath()
        {
            string mydoc;
            // On other platforms the file is read in place next to the assembly, with no seeding.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                mydoc = GetUserPath();
                filepath = mydoc + "\\" + _FILENAME;
                CheckFileExist();
                return;
            }
            string mypath = GetMyPath();
            filepath = mypath + "\\" + _FILENAME;
        }
        private string GetMyPath()
        {
            string mypath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return mypath;
        }
        private string GetUserPath()
        {
            string mydoc = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            mydoc = mydoc + @"\" + Form1._COMPANYNAME + @"\" + Form1._PRODUCTNAME;
            return mydoc;
        }
        private void CheckFileExist()
        {
            if (!File.Exists(filepath))
            {
                if (!Directory.Exists(GetUserPath()))
                {
                    Directory.CreateDirectory(GetUserPath());
                }
                // Runs only when the user copy is absent; if the source beside the assembly is
                // missing, File.Copy throws out of the constructor.
                File.Copy(GetMyPath()+ "\\" + _FILENAME, filepath);
            }
        }
        private void LoadXMLData()
        {
            XmlDocument doc;
            try
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filepath);
                XmlNode root = doc.DocumentElement;
                // A missing attribute or non-boolean text stops the parse; fields already set keep
                // the loaded values, later ones keep their defaults.
                topMost = Boolean.Parse(root.Attributes["TopMost"].Value.ToString());
                popup = Boolean.Parse(root.Attributes["Popup"].Value.ToString());
                beep = Boolean.Parse(root.Attributes["Beep"].Value.ToString());
                soundFilePath = root.Attributes["SoundFilePath"].Value.ToString();
            }
            catch
            {
            }
        }
        public void SetDataToXML()
        {
            try
            {
                XmlDocument doc;
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filepath);
                XmlNode root = doc.DocumentElement;
                // Each attribute must already exist; a missing one throws, the catch swallows it
                // and nothing is saved. bool.ToString writes "True" or "False", which
                // Boolean.Parse reads back.
                root.Attributes["TopMost"].Value = topMost.ToString();
                root.Attributes["Popup"].Value = popup.ToString();
                root.Attributes["Beep"].Value = beep.ToString();
                root.Attributes["SoundFilePath"].Value = soundFilePath;
                doc.Save(filepath);
            }
            catch
            {
            }
        }
    }

}
