using System.Drawing;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    public static class MsgBox
    {
        /// <summary>The application's message box; the standard box cannot carry the application icon, so icon is not shown.</summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon boxIcon, Icon icon)
        {
            return owner == null ? MessageBox.Show(text, caption, buttons, boxIcon) : MessageBox.Show(owner, text, caption, buttons, boxIcon);
        }
    }
}
