using System.Windows.Forms;

namespace PSNv3
{
    public class SettingDlg : Form
    {
        public SettingDlg()
        {
        }

        public void AddRegDevInfo(DevInfo devInfo)
        {
        }

        public void RefleshTreeNode()
        {
        }

        public void RefleshDevListView()
        {
        }
    }
}
