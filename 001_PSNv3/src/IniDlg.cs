using System.Windows.Forms;

namespace PSNv3
{
    public class IniDlg : Form
    {
        public IniDlg()
        {
        }
    }
}
