/*
 * Drives the Apply Patient Payment window through its ribbon button and calls the host's callbacks
 * directly. Each test points LegacySettings at its own temporary JSON file. Dispose closes the
 * payment windows and the practice, clears the registered user and deletes that file. The
 * remittance test writes account settings after one window is already open, adds two remittances,
 * refreshes, then marks one as processed. It checks both the stored list and the window's
 * ListView. The poll test runs BillFlashPooling on the UI thread while the test thread completes
 * tokens.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CrossProduct.BillFlash;
using ValleRia;
using ValleRia.BusinessLogic;
using ValleRia.LegacyForms;
using Welnenix.Legacy;
using WelnenixCallback;
using Xunit;

namespace Welnenix.Tests
{
    /// <summary>Apply Patient Payment with its ePay remittance strip, and the BillFlash token poll, on the shell's main form.</summary>
    [Collection("Shell")]
    public class PaymentTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own settings file.
        /// </summary>
        readonly string _settings = Path.GetTempFileName();

        /// <summary>
        /// The file starts as "{}", so nothing is configured until a test writes the BillFlash
        /// entry.
        /// </summary>
        public PaymentTests() { LegacySettings.FilePath = _settings; File.WriteAllText(_settings, "{}"); }

        public void Dispose()
        {
            TestShell.Invoke(() => { foreach (var f in TestShell.MainForm.MdiChildren.OfType<ApplyPatientPaymentFrm>()) f.Close(); return CallIntoLegacyWelnenix.ClosePractice(); });
            CallIntoLegacyWelnenix.RegisteredUser = null;
            LegacySettings.FilePath = null;
            File.Delete(_settings);
        }

        static ApplyPatientPaymentFrm OpenPayment()
        {
            return TestShell.Invoke(() =>
            {
                var before = TestShell.MainForm.MdiChildren;
                TestShell.RibbonItem("ApplyPatientPaymentButton").PerformClick();
                // Single fails unless the click opened exactly one new payment window.
                return TestShell.MainForm.MdiChildren.Except(before).OfType<ApplyPatientPaymentFrm>().Single();
            });
        }

        /// <summary>
        /// The ListView is searched for in the whole control tree; each entry's Text is returned.
        /// </summary>
        static string[] Listed(Form f) { return TestShell.Invoke(() => ((ListView)f.Controls.Find("listBoxRemittanceList", true).Single()).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()); }

        [Fact]
        public void FetchedItemsAreStoredAndListedAndAProcessedOneLeavesTheList()
        {
            PracticeTests.CreateAndOpenPractice("Payment " + Guid.NewGuid().ToString("N").Substring(0, 6));
            CallIntoLegacyWelnenix.RegisteredUser = "Payment Tests";
            // A payment window opened before the practice's ePay credentials were set has no strip; it must not stop the callbacks.
            var plain = OpenPayment();
            Assert.Empty(plain.Controls.Find("listBoxRemittanceList", true));
            // These settings name the account that both remittances below use.
            File.WriteAllText(_settings, "{ \"BillFlash\": [\"ACCT-7\", \"user\", \"pw\"] }");
            Global.BillFlashSpec.BFlash.AddRemittance("ACCT-7", "25.00", "2024-03-01", "C100", "memo", "", "CONF-1", "CreditCard", "Visa", "Payment", "1111", "", "");
            Global.BillFlashSpec.BFlash.AddRemittance("ACCT-7", "40.50", "2024-03-02", "C200", "", "", "CONF-2", "ACH", "", "Payment", "", "2222", "1002");
            var pay = OpenPayment();
            // The handle is read on the UI thread and passed to both callbacks.
            IntPtr hDialog = TestShell.Invoke(() => pay.GetDialogHandle());

            // The host's payment dialog asks for new ePay items as "Fetch new ePay items" does (the shell is not on screen here).
            TestShell.Invoke(() => { WelnenixLegacyAllRemainingCallbacks.BillFlashRefresh(hDialog); return 0; });
            // The stored list holds one '|'-separated entry per remittance.
            Assert.Equal(2, RemittanceList.RetrieveRemittanceList().Split('|').Length);
            // Each entry joins the fourth and second AddRemittance arguments with '-', so "C100"
            // and "25.00" give "C100-25.00".
            Assert.Equal(new[] { "C100-25.00", "C200-40.50" }, Listed(pay));

            // "CONF-1" is the seventh argument of the first remittance, so only that entry must go
            // from the window and from storage.
            TestShell.Invoke(() => { WelnenixLegacyAllRemainingCallbacks.BillFlashRemitHasBeenProcessed("CONF-1", hDialog); return 0; });
            Assert.Equal(new[] { "C200-40.50" }, Listed(pay));
            Assert.DoesNotContain("CONF-1", RemittanceList.RetrieveRemittanceList());
        }

        /// <summary>Polls as the host does (on the UI thread, under the progress dialog) while the test completes a token.</summary>
        static ePayTokenResult Poll(string token, params string[] completes)
        {
            ePayTokenResult result = null;
            var done = new ManualResetEvent(false);
            // BeginInvoke queues the poll without blocking, so this thread stays free to complete
            // tokens.
            TestShell.MainForm.BeginInvoke((Action)(() => { result = WelnenixLegacyAllRemainingCallbacks.BillFlashPooling(token); done.Set(); }));
            // This waits up to 50 × 100 ms for the progress dialog, so tokens complete while the
            // poll is already waiting.
            for (int i = 0; i < 50 && !TestShell.Invoke(() => Application.OpenForms.Cast<Form>().Any(f => f.Text.StartsWith("Polling BillFlash"))); i++) Thread.Sleep(100);
            foreach (var completed in completes) Global.BillFlashSpec.BFlash.CompleteToken(completed);
            Assert.True(done.WaitOne(15000), "the poll did not end");
            return result;
        }

        [Fact]
        public void APollReturnsTheResultOfItsTokenAndKeepsWaitingWhenAnotherTokenCompletes()
        {
            Assert.Equal("T1", Poll("T1", "T1").token);
            // T3 completes first; the poll for T2 must ignore it and return only once T2
            // completes.
            Assert.Equal("T2", Poll("T2", "T3", "T2").token);
        }
    }
}
