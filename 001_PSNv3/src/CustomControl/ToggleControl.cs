using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class ToggleControl : ControlBase
    {
        public ToggleControl(cMiddleServerControl controlValue, CreateControl cont)
        {
        }
    }
}
