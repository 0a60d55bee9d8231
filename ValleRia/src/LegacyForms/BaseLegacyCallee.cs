using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace ValleRia.LegacyForms
{
    #region FORMS FACTORY BASE

    /// <summary>
    /// This public static function is the class nothing more nothing less.  This class was created specifically to have the ability to
    /// call into the MFCAppAdapter class even though a circular reference and to allow the traditional state.
    /// </summary>
    public class BaseLegacyCallee
    {
        private static Welnenix.Legacy.MfcAppAdapter _mfcAppAdapter;

        /// <summary>
        /// Stores the adapter and registers its methods as the legacy callbacks. The lambdas read
        /// the static field at call time, so a later call retargets every handler.
        /// </summary>
        public static void AssignAll(Welnenix.Legacy.MfcAppAdapter mfcAdapter)
        {
            _mfcAppAdapter = mfcAdapter;

            // The two arguments are passed to AttachWndToPanel in reverse order.
            WelnenixCallback.BaseMfcAppAdapter.AssignMfcPanelAttachHandler((p1, p2) => _mfcAppAdapter.AttachWndToPanel(p2, p1));

            WelnenixCallback.BaseMfcAppAdapter.AssignMfcPanelDialogAttachHandler((p1, p2, p3, p4) => _mfcAppAdapter.AttachViewAndLaunchOfDialogInsideOfPanel(p1, p2, p3, p4));

            WelnenixCallback.BaseMfcAppAdapter.AssignMfcPanelViewAttachHandler((p1, p2) => _mfcAppAdapter.CreateViewInsideOfPanel((Welnenix.Legacy.MfcCommand) p1, p2));

            WelnenixCallback.BaseMfcAppAdapter.AssignMfcDialogOrViewLaunchAttachHandler(
                p1 =>
                {
                    _mfcAppAdapter.LaunchDialogOrView((Welnenix.Legacy.MfcCommand) p1);
                    // Reports true whatever the launch did.
                    return true;
                });

            WelnenixCallback.BaseMfcAppAdapter.AssignMfcPanelDialogDirectAttachHandler((p1, p2, p3) => _mfcAppAdapter.LaunchDialogInsideOfPanel(p1, p2, p3));
        }
    }

    #endregion
}
