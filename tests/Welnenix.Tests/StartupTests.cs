/*
 * Builds the application's main form once, on its own STA thread with a message loop, and checks
 * its startup against the ribbon definitions held as XML resources. Other code reaches the form
 * through Invoke, which runs work on that thread; RunClosingNewWindows runs an action there while
 * a timer closes each window it opens and collects the captions. The tests check the ribbon's tabs
 * and tools, a ribbon click with no registered user, and that a painting exception reaches the
 * program's thread-exception handler and is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using ValleRia;
using Welnenix.Legacy;
using Welnenix.Platform;
using Xunit;

namespace Welnenix.Tests
{
    /// <summary>
    /// The shell's main form, built once per test run as Program.Main builds it (command line parsed,
    /// then the form and its Load), on its own UI thread with a message loop. Shown, which asks for
    /// server credentials, is left out.
    /// </summary>
    public static class TestShell
    {
        /// <summary>
        /// Lazy runs Start at most once, on first access, and concurrent first callers wait for the
        /// same result; a failure is cached, so every later access rethrows it.
        /// </summary>
        static readonly Lazy<WelnenixMainForm> s_Form = new Lazy<WelnenixMainForm>(Start);

        public static WelnenixMainForm MainForm { get { return s_Form.Value; } }

        /// <summary>
        /// Control.Invoke runs f synchronously on the form's thread and returns its result as
        /// object, hence the cast back to T.
        /// </summary>
        public static T Invoke<T>(Func<T> f) { return (T)MainForm.Invoke(f); }

        static WelnenixMainForm Start()
        {
            WelnenixMainForm form = null;
            Exception error = null;
            // The caller blocks on this until the thread has either built the form or caught an
            // error, so form and error are read only after they are set.
            var ready = new ManualResetEvent(false);
            var t = new Thread(() =>
            {
                try
                {
                    // Set up in the order Program.Main uses, before the form is constructed.
                    Presenter.ViewFactory = new ViewFactory();
                    Global.CommandLineParams = new string[0];
                    CMDline.Parse(Global.CommandLineParams);
                    form = new WelnenixMainForm();
                    // OnLoad is protected, so reflection raises Load without showing the form;
                    // showing it would also raise Shown.
                    typeof(Form).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                }
                catch (Exception e) { error = e; }
                // Signalled before Application.Run, because Run blocks for the rest of the
                // thread's life; after a failure no loop starts and the thread ends.
                ready.Set();
                // Run without a form keeps the loop alive however many windows close, which Invoke
                // needs to deliver its calls.
                if (error == null) Application.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            // A background thread never keeps the test process alive after the tests end.
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
            if (error != null) throw new InvalidOperationException("The main form could not be built", error);
            return form;
        }

        /// <summary>Runs the action on the UI thread; every window opened meanwhile is closed and its caption returned.</summary>
        public static List<string> RunClosingNewWindows(Action action)
        {
            // The timer is created on the UI thread, so its Tick fires there while the action
            // pumps messages; for example, if the action shows a modal box, within about 200 ms
            // the tick records its caption and closes it, and the action returns.
            return Invoke(() =>
            {
                var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                var captions = new List<string>();
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the new forms first, because Close changes OpenForms while it
                    // would be enumerated.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList())
                    {
                        captions.Add(f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                // Stopping in finally means a timer left over from a failed action cannot close
                // windows of later tests.
                try { action(); }
                finally { timer.Stop(); timer.Dispose(); }
                return captions;
            });
        }

        /// <summary>The ribbon's drawn item for a tool key, as a user would click it.</summary>
        public static ToolStripItem RibbonItem(string key)
        {
            // Disabled items are skipped, so a disabled tool gives null as if it had no item.
            return Items(MainForm).FirstOrDefault(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == key && i.Enabled);
        }

        /// <summary>
        /// Walks the control tree depth first and yields the items of every ToolStrip found.
        /// </summary>
        static IEnumerable<ToolStripItem> Items(Control c)
        {
            var strip = c as ToolStrip;
            if (strip != null)
                foreach (var i in Flatten(strip.Items.Cast<ToolStripItem>())) yield return i;
            foreach (Control child in c.Controls)
                foreach (var i in Items(child)) yield return i;
        }

        /// <summary>
        /// Recurses into drop-downs, so menu entries nested under a drop-down button are found too.
        /// </summary>
        static IEnumerable<ToolStripItem> Flatten(IEnumerable<ToolStripItem> items)
        {
            foreach (var i in items)
            {
                yield return i;
                var dd = i as ToolStripDropDownItem;
                if (dd != null)
                    foreach (var j in Flatten(dd.DropDownItems.Cast<ToolStripItem>())) yield return j;
            }
        }
    }

    [Collection("Shell")]
    public class StartupTests
    {
        static string ResourceXml(string name)
        {
            return new ResourceManager("ValleRia.Properties.Resources", typeof(Global).Assembly).GetString(name);
        }

        static DataSet ReadXml(string xml)
        {
            var ds = new DataSet();
            ds.ReadXml(new StringReader(xml));
            return ds;
        }

        [Fact]
        public void MainFormHasTheRibbonTabsAndToolsOfTheXml()
        {
            var form = TestShell.MainForm;
            var manager = Global.InfragisticSpec.RibbonToolBar;
            Assert.Same(form, Global.MainForm);

            // Assert.Equal on lists compares order, so the ribbon's tabs must follow the first
            // table's rows in the same order.
            var tabs = ReadXml(ResourceXml("Tabs")).Tables[0].Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToList();
            var ribbonTabs = TestShell.Invoke(() => manager.Ribbon.Tabs.Cast<RibbonTab>().Select(t => t.Key).ToList());
            Assert.Equal(tabs, ribbonTabs);

            var built = new HashSet<string>(TestShell.Invoke(() => manager.Tools.All.Cast<ToolBase>().Select(t => t.Key).ToList()));
            // Rows with no name are skipped; each other row's id must be among the built tool
            // keys.
            foreach (string table in new[] { "Tools", "ListMenus", "ListSubMenus", "AppMenus" })
                foreach (DataTable t in ReadXml(ResourceXml(table)).Tables)
                    foreach (DataRow r in t.Rows.Cast<DataRow>().Where(r => !r.IsNull("name")))
                        Assert.True(built.Contains(r["id"].ToString()), table + " tool missing from the ribbon: " + r["id"]);

            // The scheduler's docks exist from the start.
            Assert.NotNull(Global.CalendarSpec.CalendarDockPanel);
            Assert.NotNull(Global.CalendarSpec.AppointmentDetailsDockPanel);
        }

        [Fact]
        public void RibbonClickWithoutRegisteredUserOnlyShowsNotRegistered()
        {
            var form = TestShell.MainForm;
            // This is static state shared with every later test in the run.
            CallIntoLegacyWelnenix.RegisteredUser = null;
            // The MDI child count is compared after the click, showing that no practice window
            // opened.
            int children = TestShell.Invoke(() => form.MdiChildren.Length);

            // "Open Practice" of the application menu works with no practice open; registered, it opens the practice list.
            var item = TestShell.Invoke(() => TestShell.RibbonItem("OpenPracticeAppMenuButton"));
            Assert.NotNull(item);
            var windows = TestShell.RunClosingNewWindows(item.PerformClick);

            Assert.Single(windows);
            Assert.Contains("Not Registered", windows[0]);
            Assert.Equal(children, TestShell.Invoke(() => form.MdiChildren.Length));
        }

        [Fact]
        public void UiThreadExceptionReachesProgramsHandlerAndIsLogged()
        {
            TestShell.Invoke(() => TestShell.MainForm.Handle);
            string log = Path.Combine(Path.GetTempPath(), "StartupTests_" + Guid.NewGuid().ToString("N") + ".log");
            Logging.AddGlobalLoggerConfiguration("Welnenix", new Logging_Configuration { LogFileNameNPath = log, maxFileSizeInMB = 5, numOfBackupLogFiles = 5 });
            // Binds the program's private handler by reflection; it is pushed for this test only
            // and popped in finally.
            var handler = (GlobalExceptionHandler.ThdExcHandler)Delegate.CreateDelegate(typeof(GlobalExceptionHandler.ThdExcHandler),
                typeof(Program).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
            GlobalExceptionHandler.PushThdExcHandler(handler);
            string message = "paint failed " + Guid.NewGuid().ToString("N");
            bool exitRequested = false;
            // The handler ends the application; the first open form vetoes that, so the test run goes on.
            FormClosingEventHandler veto = (s, e) => { if (e.CloseReason == CloseReason.ApplicationExitCall) { exitRequested = true; e.Cancel = true; } };
            Form broken = null;
            try
            {
                var windows = TestShell.RunClosingNewWindows(() =>
                {
                    foreach (Form f in Application.OpenForms) f.FormClosing += veto;
                    broken = new Form();
                    bool thrown = false;
                    // Only the first paint throws, so repaints while the error window is up do not
                    // raise again.
                    broken.Paint += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException(message); } };
                    broken.FormClosing += veto;
                    broken.Show();
                    // DoEvents pumps messages so the form paints and the exception is routed; the
                    // loop ends when the veto records the exit request, or after 20 seconds, so a
                    // failure does not hang the run.
                    for (var end = DateTime.Now.AddSeconds(20); !exitRequested && DateTime.Now < end; Thread.Sleep(20))
                        Application.DoEvents();
                });
                Assert.True(exitRequested);
                Assert.Contains("Fatal Error", windows);
                string text = File.ReadAllText(log);
                Assert.Contains("[FATAL] Thread Exception Occured: " + message, text);
            }
            finally
            {
                GlobalExceptionHandler.PopThdExcHandler(handler);
                // Unhooked on the UI thread; Invoke takes a Func, hence the dummy return.
                TestShell.Invoke(() =>
                {
                    foreach (Form f in Application.OpenForms) f.FormClosing -= veto;
                    if (broken != null) broken.Dispose();
                    return 0;
                });
                File.Delete(log);
            }
        }
    }
}
