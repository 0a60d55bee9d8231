/*
 * Runs an MSLServiceHost in the test process and reaches it over the pipe by this machine's name,
 * through both API and the MSLServiceApiCom class. The service's config file is read as key/value
 * pairs. These are lines holding "=" that do not start with "#". The COM test expects the pairs
 * joined by char 11 after "OK". The menu test expects one ribbon item per pair, with
 * "MSLServiceDlg.<key>" as its key and the value as its caption. The menu test changes the
 * credential UDL file, the practice UDL and the registered user, and its finally block puts each
 * one back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using FhirHose;
using MSLService;
using MSLServiceApi;
using ValleRia;
using ValleRia.Ribbons;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Xunit;

namespace Welnenix.Tests
{
    [Collection("Shell")]
    public class MSLServiceTests
    {
        // Mono maps the pipe to a local socket and refuses any server name but "." or this machine's name.
        static readonly string Server = Environment.MachineName;

        [Fact]
        public void RunningServiceIsAvailableAndAnswersUnknownMethodWithErr()
        {
            // The host is disposed when the block ends, even if an assertion throws.
            using (var svc = new MSLServiceHost())
            {
                svc.Start();
                Assert.True(API.IsServiceAvailable(Server));

                // A method name with no handler comes back as an ERR reply; no exception is
                // thrown.
                FhMessage resp = API.Call(Server, FhMessage.MakeRequest("NO.SUCH.METHOD"), null);

                Assert.Equal("ERR", resp.Type);
                Assert.Equal("UNKNOWN", resp.ErrCode);
                Assert.Equal("Unknown request 'NO.SUCH.METHOD'", resp.ErrMessage);
            }
        }

        [Fact]
        public void ComClassAnswersOkWithTheArgumentsJoinedByChar11AndErrorForAnUnknownMethod()
        {
            // Each kept line is split on every "=", and each part is trimmed and flattened into
            // one sequence. For example, "A = b" adds "A" and "b".
            var pairs = File.ReadAllLines(MSLServiceHost.ConfigPath).Where(l => l.Contains("=") && !l.StartsWith("#"))
                .SelectMany(l => l.Split('=').Select(p => p.Trim()));
            var com = new MSLServiceApiCom.MSLServiceApi();
            using (var svc = new MSLServiceHost())
            {
                svc.Start();
                Assert.True(com.IsServiceAvailable(Server));
                Assert.Equal(string.Join("\u000B", new[] { "OK" }.Concat(pairs)), com.Call(Server, "GET.CONFIG.UIS", ""));
                // In the COM form an error starts with "ERROR" rather than "ERR", followed by the
                // code and the message, all separated by char 11.
                Assert.Equal("ERROR\u000BUNKNOWN\u000BUnknown request 'NO.SUCH.METHOD'", com.Call(Server, "NO.SUCH.METHOD", "a\u000Bb"));
            }
        }

        [Fact]
        public void StoppedServiceIsNotAvailable()
        {
            var svc = new MSLServiceHost();
            svc.Start();
            // Availability is only checked after Stop, so the test shows that Stop ends the
            // listening.
            svc.Stop();

            Assert.False(API.IsServiceAvailable(Server));
        }

        [Fact]
        public void InterfaceMenuListsTheServicesDialogsOpensOneAndHidesWithTheServiceStopped()
        {
            var expected = File.ReadAllLines(MSLServiceHost.ConfigPath).Where(l => l.Contains("=") && !l.StartsWith("#"))
                .Select(l => l.Split('=')).Select(kv => "MSLServiceDlg." + kv[0].Trim() + "|" + kv[1].Trim()).ToList();
            // An empty config would leave expected[0] below out of range.
            Assert.NotEmpty(expected);
            // Reading Handle on the UI thread creates the main form's window before any ribbon
            // tools are read.
            TestShell.Invoke(() => TestShell.MainForm.Handle);
            var menu = (PopupMenuTool)Global.InfragisticSpec.RibbonToolBar.Tools["InterfaceConfigMenu"];
            // The server as the main form saves it: 127.0.0.1 given at start is kept as this machine's host name.
            SecureDAL.ForceInternal = true;
            string path = DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH, host = Dns.GetHostName();
            // The file's bytes are kept so the finally block can write them back; a file that did
            // not exist is deleted there instead.
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            UDL practice = DB.GetUDL(DB_Database.WELNENIX_USER);
            try
            {
                Assert.True(UDL.UDLWriteOutToToFile(path, new UDL { ServerOrServerNInstance = host, Username = "sa", Password = "x" }));
                // The dialog's label must later show this server and the "Msl Practice" database.
                DB.SetUDL(DB_Database.WELNENIX_USER, new UDL { ServerOrServerNInstance = host, DataBase = "Msl Practice", Username = "sa", Password = "x" });
                CallIntoLegacyWelnenix.RegisteredUser = "MSL Tester";
                var shown = new List<string>();
                using (var svc = new MSLServiceHost())
                {
                    svc.Start();
                    TestShell.Invoke(() => { RibbonMain.SetupInterfaceMenu(); return 0; });
                    Assert.Equal(expected, menu.Tools.All.Cast<ToolBase>().Select(t => t.Key + "|" + t.SharedProps.Caption).ToList());
                    Assert.True(menu.SharedProps.Visible);

                    // As with a practice open: its item clicked in the shown menu opens the service's dialog.
                    TestShell.Invoke(() =>
                    {
                        RibbonTools.SetTabsVisible();
                        // This snapshot lets the timer handle only the forms that the click opens.
                        var before = Application.OpenForms.Cast<Form>().ToList();
                        // The click does not return while the dialog's modal loop runs. Each 200
                        // ms tick runs inside that loop, records every new form and closes it,
                        // which lets the click return.
                        var timer = new Timer { Interval = 200 };
                        timer.Tick += (s, e) =>
                        {
                            foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToList())
                            {
                                shown.Add(f.Text + ": " + string.Join(" ", f.Controls.OfType<Label>().Select(l => l.Text)));
                                f.Close();
                            }
                        };
                        timer.Start();
                        try { TestShell.RibbonItem(menu.Tools.All.Cast<ToolBase>().First().Key).PerformClick(); }
                        finally { timer.Dispose(); }
                        return 0;
                    });
                }
                // The offset 14 is the length of "MSLServiceDlg.", so "MSLServiceDlg.X|Y" gives
                // "X".
                string first = expected[0].Substring(14, expected[0].IndexOf('|') - 14);
                // Exactly one dialog must have opened. Its title is the key, and its labels read
                // the server and database from the UDL set above.
                Assert.Equal(new[] { first + ": Server: " + host + "\r\nDatabase: Msl Practice" }, shown);

                // The host is disposed by now, so rebuilding the menu must hide it.
                TestShell.Invoke(() => { RibbonMain.SetupInterfaceMenu(); return 0; });
                Assert.False(menu.SharedProps.Visible);
            }
            finally
            {
                CallIntoLegacyWelnenix.RegisteredUser = null;
                DB.SetUDL(DB_Database.WELNENIX_USER, practice);
                // Tabs are hidden again and the InterfaceConfigMenu button is shown again,
                // whatever the test left behind.
                TestShell.Invoke(() => { RibbonTools.SetTabsInvisible(); RibbonTools.ShowRibbonButton("InterfaceConfigMenu", true); return 0; });
                if (saved != null) File.WriteAllBytes(path, saved);
                else if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
