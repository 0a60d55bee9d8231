/*
 * Holds the shell's process-wide state in static members. InitGlobals copies the main form, MDI
 * client, legacy adapter and window handle into Global, and hands the toolbar manager, dock
 * manager and dock panels to the spec objects. The spec objects are created when the class
 * initializes, so they exist before InitGlobals but their properties stay null until it runs.
 * GlobalSettings decides which databases may be listed, and MainFormSpec builds the window title
 * from Global.MainForm and the current user database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Welnenix.Platform;

namespace ValleRia
{
    /// <summary>
    /// Application-wide state of the shell. Every member reads null/false until InitGlobals runs,
    /// because the main form's WndProc can ask before that.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Publicly settable and not assigned by InitGlobals.
        /// </summary>
        public static string[] CommandLineParams { get; set; }
        public static bool DetailedLoggingForSupportIsEnabled { get; set; }

        /// <summary>
        /// The private setters mean only InitGlobals assigns these four.
        /// </summary>
        public static Form MainForm { get; private set; }
        public static MdiClient MDIClient { get; private set; }
        public static MfcAppAdapter MFCAdapter { get; private set; }
        public static IntPtr LegacyMainFormWnd { get; private set; }
        /// <summary>
        /// Settable from anywhere; InitGlobals leaves it alone.
        /// </summary>
        public static LegacyFiber.LegacyMessageHook MessagingHook { get; set; }

        /// <summary>
        /// Static readonly instances, so references to them never change; only the properties
        /// inside them are filled later.
        /// </summary>
        public static readonly GlobalSettings Settings = new GlobalSettings();
        public static readonly Main.MainFormSpec MainFormSpec = new Main.MainFormSpec();
        public static readonly Main.InfragisticSpec InfragisticSpec = new Main.InfragisticSpec();
        public static readonly Main.BillFlashSpec BillFlashSpec = new Main.BillFlashSpec();
        public static readonly ValleRia.RibbonSpec.RibbonHotKeys RibbonSpec = new ValleRia.RibbonSpec.RibbonHotKeys();
        public static readonly ValleRia.CalendarSpec.CalendarDocks CalendarSpec = new ValleRia.CalendarSpec.CalendarDocks();

        /// <summary>
        /// Each call overwrites every value, and nothing here checks for null.
        /// </summary>
        public static void InitGlobals(Form wndMainForm, MdiClient mdiClient, MfcAppAdapter mfcAdapter, IntPtr legacyMainFrmHandle,
            UltraToolbarsManager ultraToolbarsManager, UltraDockManager ultraDockManager, Panel CalendarDockWindow, Panel AppointmentDetailsDockWindow)
        {
            MainForm = wndMainForm;
            MDIClient = mdiClient;
            MFCAdapter = mfcAdapter;
            LegacyMainFormWnd = legacyMainFrmHandle;
            InfragisticSpec.RibbonToolBar = ultraToolbarsManager;
            InfragisticSpec.DockManager = ultraDockManager;
            CalendarSpec.CalendarDockPanel = CalendarDockWindow;
            CalendarSpec.AppointmentDetailsDockPanel = AppointmentDetailsDockWindow;
        }
    }

    public class GlobalSettings
    {
        public bool AllowCommandLineOverwrite { get; set; }
        public bool NoServerChange { get; set; }
        public string DefaultPracticeDB { get; set; }
        /// <summary>Database names (separated by ',' or ';') the user may see; empty means all.</summary>
        public string OnlyShowDatabases { get; set; }

        /// <summary>
        /// Both null and "" count as unfiltered.
        /// </summary>
        public bool IsDBFilteredView { get { return !string.IsNullOrEmpty(OnlyShowDatabases); } }

        public bool IsDatabaseAllowed(string DatabaseName)
        {
            if (!IsDBFilteredView) return true;
            // Entries are trimmed but DatabaseName is not; for example, "Main; Test,," gives
            // "Main" and "Test", so "test" matches and " test" does not.
            return OnlyShowDatabases.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(db => string.Equals(db.Trim(), DatabaseName, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace ValleRia.Main
{
    public class MainFormSpec
    {
        /// <summary>Title is the product and version, plus the open practice's name unless closed.</summary>
        public void RefreshTitle(bool bPracticeClosed)
        {
            Form main = Global.MainForm;
            // Returns when called before InitGlobals has set the form.
            if (main == null) return;
            string title = "Welnenix " + AppConstants.APPLICATION_VERSION;
            // The practice list is read only for an open practice with a user database set; an
            // empty name falls back to the database name.
            if (!bPracticeClosed && DALSettings.IsUserDatabaseSet)
            {
                string db = DB.dbUser.UDL.DataBase;
                string name = WelnenixSpec.GetPracticeNameFromPracticeList(db);
                title += " - " + (string.IsNullOrEmpty(name) ? db : name);
            }
            // Off the UI thread the title is set through Invoke, which blocks until the form's
            // thread has applied it.
            if (main.InvokeRequired) main.Invoke((MethodInvoker)delegate { main.Text = title; });
            else main.Text = title;
        }
    }

    public class InfragisticSpec
    {
        public UltraToolbarsManager RibbonToolBar { get; set; }
        public UltraDockManager DockManager { get; set; }
    }

    public class BillFlashSpec
    {
        public readonly CrossProduct.BillFlash.BillFlash BFlash = new CrossProduct.BillFlash.BillFlash();
    }
}

namespace ValleRia.RibbonSpec
{
    public class RibbonHotKeys
    {
        /// <summary>Shortcuts of the ribbon and application-menu tools, so the key hook leaves them to the shell.</summary>
        public readonly List<Shortcut> HotKeys = new List<Shortcut>();
    }
}

namespace ValleRia.CalendarSpec
{
    public class CalendarDocks
    {
        public Panel CalendarDockPanel { get; set; }
        public Panel AppointmentDetailsDockPanel { get; set; }
    }
}
