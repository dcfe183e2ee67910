using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class StringConntrol : ControlBase
    {
        public StringConntrol(cMiddleServerControl controlValue, CreateControl cont)
        {
        }
    }
}
