using System;

namespace Welnenix.Platform
{
    /// <summary>
    /// Entry points that the UI assembly (ValleRia) registers so that lower layers and the legacy
    /// host can open its dialogs and modules without referencing it.
    /// </summary>
    public static class ValleRiaCallback
    {
        /// <summary>Opens a dialog by its CSharp_Dialogs name; returns the DialogResult name.</summary>
        public delegate string CreateNShowDialogHandler(string dialogName, ref object tag);

        public static CreateNShowDialogHandler CreateNShowDialog_Method;
        public static Action<int> LaunchAutoRemindForAppointment;
        public static Action<string> LaunchAutoRemindForPatient;
        public static Func<string, string, string[]> LaunchDralerexIcd10Lookup;

        /// <summary>Rebuilds the recent-practice menu; the host calls it after a practice list change.</summary>
        public static Action LoadRecentFileAppMenu;

        public static void AssignRibbonCallbacks(Action loadRecentFileAppMenu)
        {
            LoadRecentFileAppMenu = loadRecentFileAppMenu;
        }
    }
}
