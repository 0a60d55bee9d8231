using System;
using System.IO;
using System.Linq;
using System.Net;
using Infragistics.Win.UltraWinToolbars;
using FhirHose;
using MSLService;
using MSLServiceApi;
using ValleRia;
using ValleRia.Ribbons;
using Welnenix.DataAccessLayer;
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
            using (var svc = new MSLServiceHost())
            {
                svc.Start();
                Assert.True(API.IsServiceAvailable(Server));

                FhMessage resp = API.Call(Server, FhMessage.MakeRequest("NO.SUCH.METHOD"), null);

                Assert.Equal("ERR", resp.Type);
                Assert.Equal("UNKNOWN", resp.ErrCode);
                Assert.Equal("Unknown request 'NO.SUCH.METHOD'", resp.ErrMessage);
            }
        }

        [Fact]
        public void StoppedServiceIsNotAvailable()
        {
            var svc = new MSLServiceHost();
            svc.Start();
            svc.Stop();

            Assert.False(API.IsServiceAvailable(Server));
        }

        [Fact]
        public void InterfaceMenuHoldsTheConfiguredDialogsAndHidesWithTheServiceStopped()
        {
            var expected = File.ReadAllLines(MSLServiceHost.ConfigPath).Where(l => l.Contains("=") && !l.StartsWith("#"))
                .Select(l => l.Split('=')).Select(kv => "MSLServiceDlg." + kv[0].Trim() + "|" + kv[1].Trim()).ToList();
            Assert.NotEmpty(expected);
            TestShell.Invoke(() => TestShell.MainForm.Handle);
            var menu = (PopupMenuTool)Global.InfragisticSpec.RibbonToolBar.Tools["InterfaceConfigMenu"];
            // The server the main form saved: 127.0.0.1 given at start becomes this machine's host name.
            SecureDAL.ForceInternal = true;
            string path = DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH;
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                Assert.True(UDL.UDLWriteOutToToFile(path, new UDL { ServerOrServerNInstance = Dns.GetHostName(), Username = "sa", Password = "x" }));
                using (var svc = new MSLServiceHost())
                {
                    svc.Start();
                    TestShell.Invoke(() => { RibbonMain.SetupInterfaceMenu(); return 0; });
                }
                Assert.Equal(expected, menu.Tools.All.Cast<ToolBase>().Select(t => t.Key + "|" + t.SharedProps.Caption).ToList());
                Assert.True(menu.SharedProps.Visible);

                TestShell.Invoke(() => { RibbonMain.SetupInterfaceMenu(); return 0; });
                Assert.False(menu.SharedProps.Visible);
            }
            finally
            {
                TestShell.Invoke(() => { RibbonTools.ShowRibbonButton("InterfaceConfigMenu", true); return 0; });
                if (saved != null) File.WriteAllBytes(path, saved);
                else if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
