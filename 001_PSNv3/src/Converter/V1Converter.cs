namespace PSNv3.Converter
{
    /// <summary>
    /// Reads what version 1 of the program left behind.
    /// </summary>
    public class V1Converter
    {
        public bool GetV1Data(ref stConvertData data)
        {
            return false;
        }
    }
}
