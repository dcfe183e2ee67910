using System.Windows.Forms;
using DRADEVIO.OpenApiSDKv3.Outer.Struct;

namespace PSNv3.CustomControl
{
    public class DateAndTimeDlg : Form
    {
        public DateAndTimeDlg(cDateAndTimeControl control, DateAndTimeControl owner)
        {
        }
    }
}
