using System.Windows.Forms;

namespace PSNv3
{
    public class UserAuth_MiddleServerDlg : Form
    {
        public UserAuth_MiddleServerDlg(DevInfo devInfo)
        {
        }
    }
}
