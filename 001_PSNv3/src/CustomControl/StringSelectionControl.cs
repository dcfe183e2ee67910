using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class StringSelectionControl : ControlBase
    {
        public StringSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
        {
        }
    }
}
