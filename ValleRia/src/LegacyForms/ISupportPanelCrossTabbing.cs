/*
 * Lets a form supply its panels in tab order plus one panel acting as the tab stop.
 */
using System.Windows.Forms;

namespace ValleRia.LegacyForms
{
    interface ISupportPanelCrossTabbing
    {
        Panel[] GetPanelsInOrder();

        Panel GetTabStop();
    }
}
