using System.Windows.Forms;

namespace PSNv3
{
    public class About : Form
    {
        public About()
        {
        }
    }
}
