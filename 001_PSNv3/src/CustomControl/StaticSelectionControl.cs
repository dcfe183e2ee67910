using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class StaticSelectionControl : ControlBase
    {
        public StaticSelectionControl(cMiddleServerControl controlValue, CreateControl cont)
        {
        }
    }
}
