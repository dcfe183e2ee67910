/*
 * Holds a printer's name, its address and a PSDP flag.
 */
namespace PSNv3
{
    public class PrnInfo
    {
        public string prnName;
        public string prnAddress;
        public bool isPSDPPrinter;
    }
}
