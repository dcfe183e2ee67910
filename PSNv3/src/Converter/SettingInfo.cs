/*
 * Holds application settings in public, mutable fields; the constructor gives every field a
 * starting value.
 */
using System;
using System.Xml.Serialization;

namespace PSNv3.Converter
{
    #region Setting

    public class SettingInfo
    {
        public string appAddress;
        public bool appTopMost;
        public int appNotify;
        public int appPort;
        public bool appAutoAddress;
        public bool appBeep;
        public string appSoundFilePath;

        /// <summary>
        /// Defaults are: top-most and automatic address on, beep off, notify and port zero, and
        /// both strings set to empty rather than left null.
        /// </summary>
        public SettingInfo()
        {
            appAddress = "";
            appTopMost = true;
            appNotify = 0;
            appPort = 0;
            appAutoAddress = true;
            appBeep = false;
            appSoundFilePath = "";
        }
    }

    #endregion
}
