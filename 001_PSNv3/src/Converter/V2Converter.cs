namespace PSNv3.Converter
{
    /// <summary>
    /// Reads what version 2 of the program left behind.
    /// </summary>
    public class V2Converter
    {
        public bool GetV2Data(ref stConvertData data)
        {
            return false;
        }
    }
}
