using System.Collections;

namespace PSNv3.Converter
{
    /// <summary>
    /// The preferences and printers that an earlier version left behind.
    /// </summary>
    public struct stConvertData
    {
        public bool beep;
        public bool popup;
        public bool topmost;
        public string soundFilePath;
        public Hashtable PrnList;
    }
}
