using System.Linq;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    public static class MDIHelper
    {
        /// <summary>The MdiClient control of an MDI parent form; null when it has none.</summary>
        public static MdiClient GetMDIClientObj(Form form)
        {
            return form.Controls.OfType<MdiClient>().FirstOrDefault();
        }

        public static void HandleChildWindowsLayout(Form form, MdiLayout layout)
        {
            form.LayoutMdi(layout);
        }

        public static void CloseAllChildWindows(Form form)
        {
            foreach (Form child in form.MdiChildren)
                child.Close();
        }
    }
}
