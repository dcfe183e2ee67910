using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class TextControl : ControlBase
    {
        public TextControl(cMiddleServerControl controlValue, CreateControl cont)
        {
        }
    }
}
