/*
 * Drives legacy views and settings inside the running shell that TestShell hosts, doing UI work on
 * its thread through TestShell.Invoke. Each test gets a fresh practice. The constructor saves the
 * credential file and the INI, creates and opens the practice and sets a registered user; Dispose
 * closes the practice, hides the shell and writes the files back or deletes them. Tests open views
 * by clicking ribbon items and press keys and find windows through X11 and XTest. The last test
 * starts a second copy of the program to check that a registry value written on closing is read on
 * the next start.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;
using ValleRia;
using ValleRia.LegacyForms;
using Welnenix.Legacy;
using Welnenix.Platform;
using WelnenixCallback;
using Xunit;

namespace Welnenix.Tests
{
    /// <summary>Legacy views and forms opened from the ribbon, the scheduler's docks, hot keys and the ribbon's own settings.</summary>
    [Collection("Shell")]
    public class LegacyViewsTests : IDisposable
    {
        /// <summary>
        /// All member kinds, so reflection reaches the main form's private event handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static UltraToolbarsManager Ribbon => Global.InfragisticSpec.RibbonToolBar;

        // The credential file and the INI (recent practices) as they were, written back on Dispose.
        readonly string[] _files = { DataAccessLayer.DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", "Welnenix.ini") };
        /// <summary>
        /// One entry per path in _files; null marks a file that did not exist, which Dispose then
        /// deletes.
        /// </summary>
        readonly byte[][] _saved;

        public LegacyViewsTests()
        {
            // Read before the practice is created, so Dispose returns the files to how they were
            // before this test.
            _saved = _files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
            PracticeTests.CreateAndOpenPractice("Views " + Guid.NewGuid().ToString("N").Substring(0, 8));
            CallIntoLegacyWelnenix.RegisteredUser = "Legacy Views Tests";
        }

        public void Dispose()
        {
            // Closing and hiding run on the UI thread; the lambda returns 0 to fit Invoke's
            // value-returning form.
            TestShell.Invoke(() => { CallIntoLegacyWelnenix.ClosePractice(); TestShell.MainForm.Hide(); return 0; });
            CallIntoLegacyWelnenix.RegisteredUser = null;
            for (int i = 0; i < _files.Length; i++)
                if (_saved[i] != null) File.WriteAllBytes(_files[i], _saved[i]); else File.Delete(_files[i]);
        }

        static T Click<T>(string key) where T : Form
        {
            return TestShell.Invoke(() =>
            {
                // Children open before the click are set aside. Exactly one new child of type T
                // must appear, so a click that opens none, or opens another kind, fails.
                var before = TestShell.MainForm.MdiChildren;
                TestShell.RibbonItem(key).PerformClick();
                return TestShell.MainForm.MdiChildren.Except(before).OfType<T>().Single();
            });
        }

        /// <summary>The shell's window on screen, as a user has it; its start-up steps (Load, Shown) have run already or are left out.</summary>
        static void ShowShell()
        {
            var form = TestShell.MainForm;
            // Each pair names a Form event and its handler on WelnenixMainForm. A delegate made
            // for the same form and method compares equal to the subscribed one, so
            // RemoveEventHandler takes it off and Show runs neither.
            foreach (var e in new[] { "Load|WelnenixMainForm_Load", "Shown|WelnenixMainForm_Shown" }.Select(x => x.Split('|')))
                typeof(Form).GetEvent(e[0]).RemoveEventHandler(form, Delegate.CreateDelegate(typeof(EventHandler), form, typeof(WelnenixMainForm).GetMethod(e[1], Any)));
            TestShell.Invoke(() => { form.Show(); return 0; });
        }

        [Fact]
        public void RibbonViewKeyOpensItsLegacyViewAsMdiChild()
        {
            var view = Click<BaseLegacyFrm>("ProviderButton");
            TestShell.Invoke(() =>
            {
                Assert.Same(TestShell.MainForm, view.MdiParent);
                Assert.Equal("ID_PROVIDERS_DOCTORS", view.Text);
                Assert.IsType<ViewCtrl>(view.Controls[0]);
                return 0;
            });
            // The host closes its views with the practice.
            TestShell.Invoke(() => CallIntoLegacyWelnenix.ClosePractice());
            Assert.True(view.IsDisposed);
        }

        [Fact]
        public void NotesFormHandsItsPanelsToTheLegacySideAndAnswersCrossTabbing()
        {
            var notes = Click<PatientNotes>("PatientNotesButton");
            var panels = FormObjectCreator.GetPanelsInOrder(notes);
            Assert.True(FormObjectCreator.DoesFormSupportCrossTabbing(notes));
            // The panels the form reports and those the legacy side holds are the same set,
            // compared after sorting by name so their own order doesn't matter. The legacy side's
            // first panel is the form's last tab stop.
            Assert.Equal(panels.OrderBy(p => p.Name), WelnenixLegacyPatientNotes.Panels.OrderBy(p => p.Name));
            Assert.Same(WelnenixLegacyPatientNotes.Panels[0], FormObjectCreator.GetLastTabStop(notes));
            TestShell.Invoke(() =>
            {
                Assert.Same(TestShell.MainForm, notes.MdiParent);
                Assert.Equal(new Size(577, 411), notes.MinimumSize);
                Assert.IsType<ViewCtrl>(WelnenixLegacyPatientNotes.Panels[0].Controls[0]);
                return 0;
            });
        }

        [Fact]
        public void SchedulerCalendarToggleHidesAndShowsItsPaneAndSavesTheChoice()
        {
            // Visible on a control reads false while its form is hidden, so the shell must be on
            // screen for the dock's state to show.
            ShowShell();
            var scheduler = Click<ScheduleAppointmentsFrm>("ScheduleAppointmentsButton");
            Func<bool> calendarShown = () => TestShell.Invoke(() => Global.CalendarSpec.CalendarDockPanel.Parent.Visible);
            Assert.True(calendarShown());
            Assert.Equal("Scheduler Appointment Form", TestShell.Invoke(() => scheduler.Text));

            // Each click toggles the pane, the button's checked state and the saved setting
            // together: first off, then back on.
            TestShell.Invoke(() => { TestShell.RibbonItem("CalendarStateButton").PerformClick(); return 0; });
            Assert.False(calendarShown());
            Assert.False(((StateButtonTool)Ribbon.Tools["CalendarStateButton"]).Checked);
            Assert.False(CallIntoLegacyWelnenix.LoadCalendarDockSetting());

            TestShell.Invoke(() => { TestShell.RibbonItem("CalendarStateButton").PerformClick(); return 0; });
            Assert.True(calendarShown());
            Assert.True(CallIntoLegacyWelnenix.LoadCalendarDockSetting());

            // Closing the last scheduler hides its docks and leaves the saved choice.
            TestShell.Invoke(() => { scheduler.Close(); return 0; });
            Assert.False(calendarShown());
            Assert.True(CallIntoLegacyWelnenix.LoadCalendarDockSetting());
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int press, UIntPtr delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

        /// <summary>Keys pressed as a user presses them, with the pointer over the given screen point.</summary>
        static void PressKeys(Point at, params int[] keysyms)
        {
            // The pointer moves first. Keys go down in the given order and come up in reverse, so
            // the first key pressed is released last.
            IntPtr d = XOpenDisplay(null);
            try
            {
                XTestFakeMotionEvent(d, -1, at.X, at.Y, UIntPtr.Zero);
                foreach (int k in keysyms) XTestFakeKeyEvent(d, XKeysymToKeycode(d, (IntPtr)k), 1, UIntPtr.Zero);
                foreach (int k in Enumerable.Reverse(keysyms)) XTestFakeKeyEvent(d, XKeysymToKeycode(d, (IntPtr)k), 0, UIntPtr.Zero);
            }
            finally { XCloseDisplay(d); }
        }

        [Fact]
        public void HotKeyInALegacyViewRunsItsToolWhichTheLegacySideEnabled()
        {
            ShowShell();
            var view = Click<BaseLegacyFrm>("ProviderButton");
            var copy = Ribbon.Tools["CopyButton"];
            Assert.True(copy.SharedProps.Enabled);
            Assert.False(Ribbon.Tools["PasteButton"].SharedProps.Enabled);
            // A known text goes on the clipboard so that only the copy just made can give the
            // view's title.
            TestShell.Invoke(() => { Clipboard.SetText("nothing copied"); return 0; });

            // Presses Ctrl with 'c' over the middle of the view; the char 'c' converts to its
            // keysym.
            PressKeys(TestShell.Invoke(() => view.PointToScreen(new Point(view.ClientSize.Width / 2, view.ClientSize.Height / 2))), 0xffe3 /* Control_L */, 'c');
            string copied = null;
            // Polls the clipboard on the UI thread every 100 ms, for up to 10 seconds, until it
            // holds the view's title.
            for (var end = DateTime.Now.AddSeconds(10); copied != "ID_PROVIDERS_DOCTORS" && DateTime.Now < end; Thread.Sleep(100))
                copied = TestShell.Invoke(() => Clipboard.GetText());
            Assert.Equal("ID_PROVIDERS_DOCTORS", copied);

            TestShell.Invoke(() => { view.Close(); return 0; });
            Assert.False(copy.SharedProps.Enabled);
        }

        [Fact]
        public void QuickAccessToolbarSavedOnPracticeCloseIsLoadedOnTheNextOpen()
        {
            // The database name comes from the open practice's credentials, so the same practice
            // can be reopened after closing.
            string db = DataAccessLayer.DB.dbUser.UDL.DataBase;
            var qat = Ribbon.Ribbon.QuickAccessToolbar;
            Func<string[]> keys = () => TestShell.Invoke(() => qat.Tools.All.Cast<ToolBase>().Select(t => t.Key).ToArray());
            var defaults = keys();
            // The toolbar starts with 18 tools. The edits below drop one, add one at the end and
            // move the bar under the ribbon; closing the practice saves them and empties the bar.
            Assert.Equal(18, defaults.Length);
            TestShell.Invoke(() =>
            {
                qat.Tools.Remove(Ribbon.Tools["PatientListButton"]);
                qat.Tools.AddTool("CascadeWindowsButton");
                qat.Location = QuickAccessToolbarLocation.BelowRibbon;
                TestShell.RibbonItem("ClosePracticeAppMenuButton").PerformClick();
                return 0;
            });
            Assert.Empty(keys());
            var saved = defaults.Where(k => k != "PatientListButton").Concat(new[] { "CascadeWindowsButton" }).ToArray();

            // Reopening the same database loads the saved keys and location, and the reset item
            // then puts back the 18 defaults.
            Assert.True(TestShell.Invoke(() => CallIntoLegacyWelnenix.OpenPractice(db)));
            Assert.Equal(saved, keys());
            Assert.Equal(QuickAccessToolbarLocation.BelowRibbon, qat.Location);

            TestShell.Invoke(() => { TestShell.RibbonItem("ResetQuickAccessToolbar").PerformClick(); return 0; });
            Assert.Equal(defaults, keys());
        }

        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr w, out string name);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr w, bool propagate, IntPtr mask, ref ClientMessage e);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XGetWindowAttributes(IntPtr display, IntPtr w, byte[] attributes);
        /// <summary>
        /// Size pads the struct to the length of an X event on a 64-bit system, so XSendEvent can
        /// read a whole event from it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        struct ClientMessage { public int type; public IntPtr serial; public int sendEvent; public IntPtr display, window, messageType; public int format; public IntPtr l0, l1, l2, l3, l4; }

        /// <summary>Whether another program's main window is on screen (mapped); close asks it to close, as its title bar's close button does.</summary>
        static bool CloseOtherMainWindow(IntPtr own, bool close)
        {
            IntPtr d = XOpenDisplay(null);
            try
            {
                var attributes = new byte[256];
                // XQueryTree gives own's parent. That window is skipped, so this program's own
                // window is not taken for the other one.
                XQueryTree(d, own, out _, out IntPtr ownFrame, out _, out _);
                // The root's children are the top-level windows. The returned list is an array of
                // window ids, read one pointer at a time.
                XQueryTree(d, XDefaultRootWindow(d), out _, out _, out IntPtr list, out int n);
                // A match needs the program's title with this build's version and a viewable map
                // state.
                foreach (IntPtr w in Enumerable.Range(0, n).Select(k => Marshal.ReadIntPtr(list, k * IntPtr.Size)))
                    if (w != ownFrame && XFetchName(d, w, out string name) != 0 && name == "Welnenix " + AppConstants.APPLICATION_VERSION
                        && XGetWindowAttributes(d, w, attributes) != 0 && BitConverter.ToInt32(attributes, 92) == 2 /* map_state IsViewable */)
                    {
                        if (!close) return true;
                        // A WM_DELETE_WINDOW sent as a WM_PROTOCOLS client message is the standard
                        // close request; the flush sends it before the display is closed.
                        var e = new ClientMessage { type = 33, window = w, messageType = XInternAtom(d, "WM_PROTOCOLS", false), format = 32, l0 = XInternAtom(d, "WM_DELETE_WINDOW", false) };
                        XSendEvent(d, w, false, IntPtr.Zero, ref e);
                        XFlush(d);
                        return true;
                    }
                return false;
            }
            finally { XCloseDisplay(d); }
        }

        [Fact]
        public void MinimizedRibbonIsRestoredOnTheNextStart()
        {
            var form = TestShell.MainForm;
            // Keeps the user's current value, which finally puts back or deletes, since this test
            // writes it.
            object before = Registry.CurrentUser.CreateSubKey(AppConstants.REGISTRY_NAME).GetValue("RibbonMinimized");
            try
            {
                // This program closes with its ribbon minimized ...
                TestShell.Invoke(() =>
                {
                    Ribbon.Ribbon.IsMinimized = true;
                    // Calls the private closing handler directly, so the value is saved without
                    // closing the shell. The ribbon is un-minimized right after for the tests that
                    // follow.
                    typeof(WelnenixMainForm).GetMethod("WelnenixMainForm_FormClosing", Any).Invoke(form, new object[] { form, new FormClosingEventArgs(CloseReason.UserClosing, false) });
                    Ribbon.Ribbon.IsMinimized = false;
                    return 0;
                });
                // Flush writes the value to the store before the second program starts and reads
                // it.
                Registry.CurrentUser.CreateSubKey(AppConstants.REGISTRY_NAME).Flush();
                // ... the next one starts minimized and writes its ribbon's state again when it is closed. Mono keeps the
                // registry in files; this process has the key cached, so the other program's write is read from its file.
                string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "registry", "CurrentUser",
                    AppConstants.REGISTRY_NAME.Replace('\\', '/').ToLowerInvariant(), "values.xml");
                DateTime started = DateTime.UtcNow;
                // The second program runs from the folder holding the program's assembly and gets
                // the server and administrator login on its command line.
                var start = new ProcessStartInfo("mono", "Welnenix.exe /Server:" + SqlServerFixture.ServerName + " /Login:" + SqlServerFixture.SaUser + " /Password:" + SqlServerFixture.SaPassword)
                    { WorkingDirectory = Path.GetDirectoryName(new Uri(typeof(WelnenixMainForm).Assembly.CodeBase).LocalPath), UseShellExecute = false };
                using (var next = Process.Start(start))
                {
                    try
                    {
                        IntPtr own = TestShell.Invoke(() => form.Handle);
                        // Waits up to 60 seconds, checking every half second, for the other
                        // program's window to be viewable.
                        for (var end = DateTime.Now.AddSeconds(60); !CloseOtherMainWindow(own, false) && DateTime.Now < end; Thread.Sleep(500)) { }
                        Thread.Sleep(5000); // its start-up (Shown) runs after the window appears
                        Assert.True(CloseOtherMainWindow(own, true));
                        // Allows 30 seconds to exit; the finally kills the process if it is still
                        // running, so no second copy outlives the test.
                        Assert.True(next.WaitForExit(30000));
                    }
                    finally { if (!next.HasExited) next.Kill(); }
                }
                // This process wrote True before started was taken. A later write time therefore
                // shows the second program wrote the value, and True shows its ribbon was
                // minimized when it closed.
                Assert.True(File.GetLastWriteTimeUtc(store) > started);
                Assert.Matches("name=\"RibbonMinimized\"\\s+type=\"string\">True<", File.ReadAllText(store));
            }
            finally
            {
                var key = Registry.CurrentUser.CreateSubKey(AppConstants.REGISTRY_NAME);
                if (before == null) key.DeleteValue("RibbonMinimized", false); else key.SetValue("RibbonMinimized", before);
                key.Flush();
            }
        }
    }
}
