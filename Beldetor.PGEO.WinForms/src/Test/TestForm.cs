using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Test
{
    /// <summary>Developer test window; the toolbar button that opens it is always hidden.</summary>
    public class TestForm : Form
    {
    }
}
