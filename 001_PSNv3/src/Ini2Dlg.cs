using System.Windows.Forms;

namespace PSNv3
{
    public class Ini2Dlg : Form
    {
        public Ini2Dlg()
        {
        }
    }
}
