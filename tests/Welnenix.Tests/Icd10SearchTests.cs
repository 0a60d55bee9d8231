/*
 * Drives the ICD-10 lookup dialog end to end. A local lookup server serves a small code list, and
 * ModalDriver runs the modal dialog on its own thread and acts on it once shown. FakeBrowser puts
 * a script named xdg-open first on PATH that logs each address the dialog opens. The search test
 * follows the logged address, picks a code on the server's page and presses OK, expecting that
 * code back from the launch call; the cancel test expects null.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Icd10Lookup;
using ValleRia;
using ValleRia.Forms;
using Welnenix.Platform;
using Xunit;

namespace Welnenix.Tests
{
    /// <summary>Runs a modal flow on its own UI thread; onView gets the first open form of the view type, on that thread.</summary>
    public static class ModalDriver
    {
        public static T Run<T>(string viewTypeName, Action<Form> onView, Func<T> flow)
        {
            T result = default(T);
            Exception error = null;
            // The flow runs on a new STA thread, which Windows Forms dialogs need. The modal
            // dialog's message loop fires the timer, which looks every 200 ms for a visible form
            // of the named type.
            var t = new Thread(() =>
            {
                if (Presenter.ViewFactory == null) Presenter.ViewFactory = new ViewFactory();
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == viewTypeName && x.Visible);
                    if (f == null) return;
                    timer.Stop();
                    // The timer stops before onView runs, so it acts once. If onView throws,
                    // closing the form lets the modal flow return, and the error is rethrown on
                    // the caller's thread.
                    try { onView(f); } catch (Exception ex) { error = ex; f.Close(); }
                };
                timer.Start();
                try { result = flow(); } catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Join waits up to 60 seconds, so a dialog left open fails the test rather than
            // hanging it.
            Assert.True(t.Join(60000), "the dialog did not close");
            if (error != null) throw new InvalidOperationException("UI flow failed", error);
            return result;
        }

        /// <summary>
        /// Searches all nested controls and needs exactly one match of that name.
        /// </summary>
        public static void Click(Form f, string button) { ((Button)f.Controls.Find(button, true).Single()).PerformClick(); }
    }

    /// <summary>Under Mono on Linux the views open addresses through xdg-open; this one, first on PATH, records them.</summary>
    public static class FakeBrowser
    {
        static readonly Lazy<string> s_Log = new Lazy<string>(() =>
        {
            string bin = Path.Combine(Path.GetTempPath(), "fakebrowser-" + Guid.NewGuid().ToString("N")), log = Path.Combine(bin, "opened.txt");
            Directory.CreateDirectory(bin);
            // The script appends its first argument to the log, one line per call. chmod makes it
            // executable, and the changed PATH reaches processes this one starts afterwards.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf '%s\\n' \"$1\" >> '" + log + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + Path.Combine(bin, "xdg-open") + "'").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            return log;
        });

        public static void Install() { var _ = s_Log.Value; }

        /// <summary>The addresses opened so far that start with prefix, waiting up to 10 s for count of them.</summary>
        public static string[] Opened(string prefix, int count)
        {
            string[] lines = new string[0];
            // Polls 100 times, sleeping 100 ms after each try. If fewer than count lines appear,
            // what was found is returned anyway.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                if ((lines = File.Exists(s_Log.Value) ? File.ReadAllLines(s_Log.Value).Where(l => l.StartsWith(prefix)).ToArray() : lines).Length >= count) break;
            return lines;
        }
    }

    [Collection("Shell")]
    public class Icd10SearchTests : IDisposable
    {
        // The port of draleRexIcd10LookupUrl in App.config.
        readonly Icd10LookupServer _server;
        readonly string _codes = Path.GetTempFileName();

        public Icd10SearchTests()
        {
            File.WriteAllLines(_codes, new[] { "I10\tEssential (primary) hypertension", "R51\tHeadache" });
            // The server reads the two tab-separated code lines just written.
            _server = new Icd10LookupServer(5100, _codes);
            _server.Start();
            // Runs FrmCreator's static constructor now, before any dialog is opened.
            RuntimeHelpers.RunClassConstructor(typeof(FrmCreator).TypeHandle);
            FakeBrowser.Install();
        }

        public void Dispose() { _server.Dispose(); File.Delete(_codes); }

        [Fact]
        public void SearchReturnsTheCodeSelectedOnThePage()
        {
            string[] result = ModalDriver.Run("MainDlgView", f =>
            {
                var link = f.Controls.Find("BrowserLinkCtl", true).Single();
                // Control.OnClick is protected, so it is called through reflection to raise the
                // link's click as a user's would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
                Assert.StartsWith(_server.BaseUrl + "/?k=", link.Text);
                string url = FakeBrowser.Opened(link.Text, 1).Single();
                using (var web = new WebClient())
                {
                    // The page holds a link for R51. Its href is HTML-encoded, so it is decoded
                    // before being requested, and the reply confirms the server took the choice.
                    var href = Regex.Match(web.DownloadString(url), "href=\"(/select[^\"]*code=R51)\"");
                    Assert.True(href.Success);
                    Assert.Contains("Selected: R51 Headache", web.DownloadString(_server.BaseUrl + WebUtility.HtmlDecode(href.Groups[1].Value)));
                }
                ModalDriver.Click(f, "OkButton");
            }, () => ValleRiaCallback.LaunchDralerexIcd10Lookup("", "I10"));
            // The code chosen on the page, not the I10 passed in, comes back from the launch call
            // as code and description.
            Assert.Equal(new[] { "R51", "Headache" }, result);
        }

        [Fact]
        public void CancelledSearchReturnsNothing()
        {
            bool shown = false;
            string[] result = ModalDriver.Run("MainDlgView", f => { shown = true; ModalDriver.Click(f, "CancelButton"); },
                () => ValleRiaCallback.LaunchDralerexIcd10Lookup("401.9", ""));
            Assert.True(shown);
            Assert.Null(result);
        }
    }
}
