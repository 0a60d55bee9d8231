/*
 * Drives the A/R management window end to end against one practice database per test class.
 * ARPractice builds the practice, seeds billings dated relative to today, and reopens it in Use
 * when another test has switched practices. Presenter calls and context-menu handlers start on the
 * UI thread through Begin, so the test thread stays free to answer the modal dialogs they open
 * with Answer, which polls through Until every 100 ms. Results are checked in the presenter's
 * result lists and in rows read straight from SQL Server by Rows. Each test points LegacySettings
 * at its own temporary file holding "{}"; the assignment test rewrites it to supply the
 * assign-agent values.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ValleRia.Modules.ARTool2;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Xunit;

namespace Welnenix.Tests
{
    /// <summary>
    /// A practice with known billings, made once through the New Practice dialog: provider P1 has billing 1 (IN1, 100 charged 10 days ago, 30 paid) and
    /// billing 2 (IN2, 200, 45 days ago); P2 has billing 3 (IN1, 50, 100 days ago) and billing 4 (patient owes 80, 200 days ago).
    /// </summary>
    public class ARPractice : IDisposable
    {
        /// <summary>
        /// Static so that the static Exec and Rows can reach it; it holds the database of the most
        /// recently built fixture, which Use compares with the open practice.
        /// </summary>
        static string s_Db;

        public ARPractice()
        {
            // Six hex digits of a new Guid keep each fixture's database name distinct, e.g. "AR
            // Tracking 3f9a1c".
            s_Db = PracticeTests.CreateAndOpenPractice("AR Tracking " + Guid.NewGuid().ToString("N").Substring(0, 6));
            // Billing 1 nets 100 - 30 = 70 through its INSP sub item with Extended -30. Billing 4
            // has Insurance Responsible 0 and no Billing Insurance row, so the patient owes it. At
            // 10, 45, 100 and 200 days the billings fall into the buckets 0-30, 31-60, 91-120 and
            // > 120.
            Exec("insert into [Provider]([Code],[Last Name],[First Name]) values('P1','Adams','Ann'),('P2','Baker','Bob')",
                "insert into [Insurance]([Code],[Name]) values('IN1','Acme Health'),('IN2','Best Care')",
                "insert into [Patient]([Chart Number],[Last Name],[First Name]) values('CH1','Smith','John'),('CH2','Jones','Mary')",
                "insert into [Transaction Code]([Code],[Type]) values('OV',1),('INSP',2)",
                "insert into [Collection Status]([Code],[Description]) values('COLL','In collections')",
                "insert into [Billing Header]([Billing],[Chart],[Provider],[Insurance Responsible]) values(1,'CH1','P1',1),(2,'CH2','P1',1),(3,'CH1','P2',1),(4,'CH2','P2',0)",
                "insert into [Billing Insurance]([Billing],[Priority],[Insurance]) values(1,1,'IN1'),(2,1,'IN2'),(3,1,'IN1')",
                "insert into [Billing Detail]([Billing],[Item],[Sub Item],[Transaction Code],[Service Date 1],[Charge],[Extended]) values" +
                "(1,1,0,'OV',@d10,100,100),(1,1,1,'INSP',@d10,0,-30),(2,1,0,'OV',@d45,200,200),(3,1,0,'OV',@d100,50,50),(4,1,0,'OV',@d200,80,80)");
        }

        /// <summary>Opens the practice again if another test closed it.</summary>
        public void Use()
        {
            // Reopens when no practice is open or when another class's practice is open; the
            // assert stops the test if the open fails.
            if (!CallIntoLegacyWelnenix.IsPracticeOpened() || DB.dbUser.UDL.DataBase != s_Db)
                Assert.True(TestShell.Invoke(() => CallIntoLegacyWelnenix.OpenPractice(s_Db)));
        }

        /// <summary>
        /// xUnit disposes a class fixture once, after every test of the class has run.
        /// </summary>
        public void Dispose() { TestShell.Invoke(() => CallIntoLegacyWelnenix.ClosePractice()); }

        public static void Exec(params string[] sql)
        {
            using (var con = new WelnenixCon())
            using (var s = con.NewStmt())
                foreach (string q in sql)
                {
                    // The four date parameters are added before each statement, so any statement
                    // in the list can use @d10, @d45, @d100 or @d200 whether it needs them or not.
                    foreach (int d in new[] { 10, 45, 100, 200 }) s.AddPar("d" + d, DateTime.Today.AddDays(-d));
                    s.Exec(q);
                }
        }

        public static List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            // Reads as sa over its own SqlConnection rather than through the program's connection
            // classes.
            using (var con = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}", SqlServerFixture.ServerName, s_Db, SqlServerFixture.SaUser, SqlServerFixture.SaPassword)))
            using (var cmd = new SqlCommand(sql, con))
            {
                con.Open();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        var v = new object[r.FieldCount];
                        r.GetValues(v);
                        // Values become comparable strings: DBNull becomes null and dates become
                        // yyyy-MM-dd. Other values go through ToString, so a decimal keeps its
                        // column scale, as the expected "50.0000" shows.
                        rows.Add(v.Select(x => x is DBNull ? null : x is DateTime ? ((DateTime)x).ToString("yyyy-MM-dd") : x.ToString()).ToArray());
                    }
            }
            return rows;
        }
    }

    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, so this class never overlaps
    /// other users of the shared shell.
    /// </summary>
    [Collection("Shell")]
    public class ARToolTests : IClassFixture<ARPractice>, IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own settings file.
        /// </summary>
        readonly string _settings = Path.GetTempFileName();

        public ARToolTests(ARPractice practice)
        {
            // Mono's WinForms context posts await continuations through one control made on the first UI thread of the process;
            // when another test's dialog thread came first they would never run: a control of the shell's thread takes them.
            var post = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            // The control is replaced only when it belongs to another thread. post is null when
            // the runtime has no such field, and then nothing changes. The lambda returns 0
            // because TestShell.Invoke takes a Func.
            Ui(() => { var c = post?.GetValue(null) as Control; if (c != null && c.InvokeRequired) { c = new Control(); c.CreateControl(); post.SetValue(null, c); } return 0; });
            practice.Use();
            LegacySettings.FilePath = _settings;
            // "{}" means no dialog answers are stored, so values written by an earlier test do not
            // carry over.
            File.WriteAllText(_settings, "{}");
        }

        public void Dispose()
        {
            // A failed step may leave a dialog open: close it first, then the window.
            Ui(() => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); return 0; });
            // MainView windows are closed only after the modal dialogs, which would otherwise
            // stand in their way.
            Ui(() => { foreach (var f in Application.OpenForms.OfType<MainView>().ToList()) f.Close(); return 0; });
            LegacySettings.FilePath = null;
            File.Delete(_settings);
        }

        static T Ui<T>(Func<T> f) { return TestShell.Invoke(f); }

        /// <summary>Fails after 30 s, naming the windows then open.</summary>
        static void Until(Func<bool> done)
        {
            // Polls at most 300 times at 100 ms, which is 30 s. done is checked once more in the
            // assert, so a condition met during the last sleep still passes. The message joins
            // each open form's caption and its non-empty control texts with " | ".
            for (int i = 0; i < 300 && !done(); i++) Thread.Sleep(100);
            Assert.True(done(), "timed out; open: " + Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.Text
                + (f.Controls.Count == 0 ? "" : ": " + string.Join(", ", f.Controls.Cast<Control>().Select(c => c.Text).Where(t => t != "")))))));
        }

        /// <summary>Starts f on the UI thread without waiting, so that the test can answer the modal dialogs it opens.</summary>
        static Task<bool> Begin(Func<Task<bool>> f)
        {
            var tcs = new TaskCompletionSource<Task<bool>>();
            // f runs on the UI thread. An exception f throws before returning its task faults tcs,
            // so the test sees it instead of the UI thread.
            TestShell.MainForm.BeginInvoke((Action)(() => { try { tcs.SetResult(f()); } catch (Exception e) { tcs.SetException(e); } }));
            // Unwrap gives the inner task, which completes only when f's asynchronous work has
            // finished.
            return tcs.Task.Unwrap();
        }

        /// <summary>
        /// Result rethrows a faulted task's exception, wrapped in an AggregateException.
        /// </summary>
        static bool Done(Task<bool> t) { Until(() => t.IsCompleted); return t.Result; }

        /// <summary>Waits for a window that matches and works it on the UI thread.</summary>
        static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            Form f = null;
            // match runs on the UI thread and sees only visible forms; the lambda assigns the form
            // it finds to f for act.
            Until(() => (f = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x)))) != null);
            // act runs inside a blocking Invoke. A click that opens another modal dialog would
            // keep Invoke from returning, which is why such clicks are posted with f.BeginInvoke
            // inside act.
            Ui(() => { act(f); return 0; });
        }

        static void Click(Form f, string text)
        {
            Func<Control, IEnumerable<Control>> all = null;
            // Declared null first so that the lambda can call itself. It lists every descendant
            // control, each followed by its own children.
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            // A button matches by Name or by Text with the mnemonic marks removed ("&Save" matches
            // "Save"). First throws when no button matches.
            all(f).OfType<Button>().First(b => b.Name == text || b.Text.Replace("&", "") == text).PerformClick();
        }

        static void ConfirmOk() { Answer(f => f.Text == "CONFIRM", f => Click(f, "OK")); }

        /// <summary>
        /// The view shows the wait cursor while it loads, so idle means the cursor is off.
        /// </summary>
        static bool Idle(MainPresenter p) { return Ui(() => !((Form)p.View).UseWaitCursor); }

        /// <summary>Opens the window from the ribbon and waits for the aging.</summary>
        static MainPresenter Launch()
        {
            CallIntoLegacyWelnenix.RegisteredUser = "A/R Tests";
            // RegisteredUser is set only around the ribbon click and is cleared even when the
            // click throws.
            try { Ui(() => { TestShell.RibbonItem("ARManagement2Button").PerformClick(); return 0; }); }
            finally { CallIntoLegacyWelnenix.RegisteredUser = null; }
            MainPresenter p = null;
            // Ready once a MainView with a presenter is open, the first group's values are loaded
            // (or the billing list's values when there are no groups), and the view is idle.
            Until(() => (p = Ui(() => Application.OpenForms.OfType<MainView>().FirstOrDefault()?.Presenter)) != null
                && Ui(() => (p.ResultGroups.Count > 0 ? p.ResultGroups[0] : p.BillingResults).Values) != null && Idle(p));
            return p;
        }

        static void Drill(MainPresenter p, int group, int row)
        {
            // Begin keeps the UI thread free while the drill-down is awaited; Idle then waits for
            // the next level to finish loading.
            Assert.True(Done(Begin(async () => { await p.OnGroupActivatedAsync(group, row); return true; })));
            Until(() => Idle(p));
        }

        static int RowOf(ResultList r, string key) { return Ui(() => r.FindKey(key)); }

        static object[] Row(ResultList r, string key) { return Ui(() => r.Values[r.FindKey(key)].ToArray()); }

        /// <summary>Runs a context-menu entry of the list for its rows, as a right-click does.</summary>
        static Task<bool> Menu(MainPresenter p, ResultList r, int[] rows, string label)
        {
            return Begin(() =>
            {
                // The first row counts as the clicked row and all rows as the selection; the first
                // entry whose label begins with label is used.
                var ent = p.GetContextMenuItems(r, rows[0], rows).First(e => e.Label.StartsWith(label));
                return ent.Handler(r, rows[0], rows, ent.CoveredBillings);
            });
        }

        [Fact]
        public void TheAgingTotalsEachProviderByBucket()
        {
            var p = Launch();
            var providers = p.ResultGroups[0];
            Assert.IsType<ProviderResultList>(providers);
            // Name, code, the five buckets, balance, billings, assigned, unassigned.
            Assert.Equal(new object[] { "Adams, Ann", "P1", 70m, 200m, 0m, 0m, 0m, 270m, 2m, 0m, 2m, "P1" }, Row(providers, "P1"));
            // Only billing 3 counts for P2: 50 at 100 days lands in 91-120. Billing 4, owed by the
            // patient, is not in this aging.
            Assert.Equal(new object[] { "Baker, Bob", "P2", 0m, 0m, 0m, 50m, 0m, 50m, 1m, 0m, 1m, "P2" }, Row(providers, "P2"));
            // The totals row sums the buckets (70, 200, 0, 50, 0) and the balance, 320, and leaves
            // the count columns empty.
            Assert.Equal(new object[] { "Totals:", null, 70m, 200m, 0m, 50m, 0m, 320m, null, null, null }, Ui(() => providers.Values.Last().ToArray()));
            Assert.Equal(new[] { "0-30", "31-60", "61-90", "91-120", "> 120" }, providers.FieldDefs.Skip(2).Take(5).Select(f => f.Heading));
            // A click on the Balance heading sorts by it; the totals stay last.
            Ui(() => { providers.Sort(7); return 0; });
            // Ascending by balance puts P2 (50) before P1 (270); the totals row, with no code,
            // stays last.
            Assert.Equal(new object[] { "P2", "P1", null }, Ui(() => providers.Values.Select(r => r[1]).ToArray()));
        }

        [Fact]
        public void ADrillDownNarrowsEachLevelToTheChosenRow()
        {
            var p = Launch();
            Drill(p, 0, RowOf(p.ResultGroups[0], "P1"));
            var insurances = p.ResultGroups[1];
            Assert.Equal(new[] { "IN1", "IN2" }, Ui(() => insurances.Values.Take(2).Select(r => r[1]).ToArray()));
            Assert.Equal(70m, Row(insurances, "IN1")[7]);  // IN1 also owes billing 3, of P2
            Drill(p, 1, RowOf(insurances, "IN1"));
            // Take(Count - 1) drops the totals row. CH1 is left because billing 1 is the only one
            // with P1 as provider and IN1 as insurance.
            Assert.Equal(new object[] { "CH1" }, Ui(() => p.ResultGroups[2].Values.Take(p.ResultGroups[2].Values.Count - 1).Select(r => r[1]).ToArray()));
            Drill(p, 2, 0);
            // The billing list holds billing 1 alone after drilling into CH1's row.
            Assert.Equal(new object[] { 1 }, Ui(() => p.BillingResults.Values.Take(p.BillingResults.Values.Count - 1).Select(r => r[p.BillingResults.BillingNoFieldIx]).ToArray()));
            // Open Billing reaches the legacy stand-in, which opens its view.
            Assert.True(Done(Menu(p, p.BillingResults, new[] { 0 }, "Open Billing")));
            Form view = null;
            // The view opened from the menu is found by its caption, which gives the chart and
            // billing number.
            Until(() => (view = Ui(() => TestShell.MainForm.MdiChildren.FirstOrDefault(f => f.Text == "Charges and Payments CH1 / 1"))) != null);
            Ui(() => { view.Close(); return 0; });
            // Started without awaiting; the following wait watches DetailResults instead.
            Ui(() => { p.OnBillingsSelectedAsync(new[] { 0 }); return 0; });
            Until(() => Ui(() => p.DetailResults.Values) != null && Idle(p));
            // The detail lines come in sub-item order: the OV charge, then the INSP payment.
            Assert.Equal(new[] { "OV", "INSP" }, Ui(() => p.DetailResults.Values.Select(r => (string)r[2]).ToArray()));
        }

        [Fact]
        public void AFilterSavedAsANameIsSharedAndTheLastFilterIsRestored()
        {
            try
            {
                var p = Launch();
                // Posted so that the filter dialog's modal loop does not block the test thread
                // that has to answer it.
                TestShell.MainForm.BeginInvoke((Action)p.OnSelectFiltersAsync);
                Answer(f => f is FilterDlgView, f =>
                {
                    ((RadioButton)f.Controls.Find("PatientAgingCtl", true)[0]).Checked = true;
                    // Posted because Save As opens a second modal dialog, which would keep
                    // Answer's Invoke from returning.
                    f.BeginInvoke((Action)(() => Click(f, "SaveAsCtl")));
                });
                Answer(f => f is SaveFilterDlgView, f => { f.Controls.Find("NameCtl", true)[0].Text = "Patients"; Click(f, "OkButton"); });
                // OK is pressed only once the saved name shows in the combo box.
                Answer(f => f is FilterDlgView && ((ComboBox)f.Controls.Find("SavedFiltersCtl", true)[0]).Items.Contains("Patients"), f => Click(f, "OkButton"));
                // A ResponsibleResultList in the second group shows that the patient aging took
                // effect.
                Until(() => Ui(() => p.ResultGroups[1] is ResponsibleResultList && p.ResultGroups[0].Values != null) && Idle(p));
                Ui(() => { ((Form)p.View).Close(); return 0; });

                p = Launch();
                Assert.Contains("Filter: Patients", p.FilterText);
                Assert.IsType<ResponsibleResultList>(p.ResultGroups[1]);
                // Under the patient aging P2 shows billing 4, 80 at 200 days in > 120, and no
                // longer shows billing 3.
                Assert.Equal(new object[] { "Baker, Bob", "P2", 0m, 0m, 0m, 0m, 80m, 80m, 1m, 0m, 1m, "P2" }, Row(p.ResultGroups[0], "P2"));
                // Begun before ConfirmOk so that the handler's confirmation box is there to
                // answer.
                var queued = Menu(p, p.ResultGroups[0], new[] { RowOf(p.ResultGroups[0], "P2") }, "Add Patients to Statement");
                ConfirmOk();
                Assert.True(Done(queued));
                // One queue row for CH2, the patient on billing 4, with letter type "0" and an
                // empty Added By.
                Assert.Equal(new[] { new object[] { "CH2", "0", "" } }, ARPractice.Rows("select [Chart], [Letter Type], [Added By] from [Collection Letter Queue]"));

                TestShell.MainForm.BeginInvoke((Action)p.OnSelectFiltersAsync);
                Answer(f => f is FilterDlgView, f => f.BeginInvoke((Action)(() => Click(f, "DeleteCtl"))));
                Answer(f => f.Text == "Delete Filter", f => Click(f, "OK"));
                // Cancel is pressed only once the deleted name has left the combo box.
                Answer(f => f is FilterDlgView && ((ComboBox)f.Controls.Find("SavedFiltersCtl", true)[0]).Items.Count == 0, f => Click(f, "CancelButton"));
                Assert.Empty(ARPractice.Rows("select [Name] from [ObjectStorage] where [Class] = 'ARTool2.OptionModel' and [Name] like 'custom:%'"));
            }
            finally
            {
                // Clears every stored option model, even when the test failed, so that the
                // restored last filter cannot change later launches.
                ARPractice.Exec("delete from [ObjectStorage] where [Class] = 'ARTool2.OptionModel'");
            }
        }

        [Fact]
        public void AssigningWritesTheAssignmentAndTaskAndAReassignClosesThem()
        {
            var p = Launch();
            var providers = p.ResultGroups[0];
            int[] p2 = { RowOf(providers, "P2") };
            // No answer from the assign-agent dialog: cancelled, nothing written.
            Assert.True(Done(Menu(p, providers, p2, "Assign Agent")));
            Assert.Empty(ARPractice.Rows("select * from [Collection Assignmnt]"));

            // The dialog reads its answers from the settings file; JSON.NET-style single quotes
            // are accepted here.
            File.WriteAllText(_settings, "{ 'AssignAgent': { 'User': 'AGT1', 'Task': 'CALL', 'DueDate': '2030-01-15' } }");
            Assert.True(Done(Menu(p, providers, p2, "Assign Agent")));
            Until(() => Idle(p));
            // Column 9 is the assigned count; it rises to 1 once the billing is assigned.
            Assert.Equal(1m, Row(providers, "P2")[9]);
            // The assignment covers billing 3, P2's only billing in this aging: chart CH1,
            // insurance IN1, amount 50. It is still open, since Date Completed is null.
            Assert.Equal(new[] { new object[] { "1", "3", "AGT1", "CH1", "IN1", "16", "I", "50.0000", null } },
                ARPractice.Rows("select [Collection Asgnmt ID], [Billing], [User Assigned], [Chart], [Responsible Party - Insurance], [Responsible Is], [Balance Type], [Amount], [Date Completed] from [Collection Assignmnt]"));
            // A worklist task for the same billing, with the code and due date given in the
            // settings file.
            Assert.Equal(new[] { new object[] { "1", "3", "CALL", "2030-01-15", null } },
                ARPractice.Rows("select [Work Task ID], [Billing], [Task Code], [Date Due], [Date Completed] from [Worklist Task]"));

            File.WriteAllText(_settings, "{ 'AssignAgent': { 'User': 'AGT2', 'Task': 'FAX' } }");
            Assert.True(Done(Menu(p, providers, p2, "Change Agent")));
            Until(() => Idle(p));
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Changing the agent completes assignment 1 today, naming AGT2 as reassigned, and
            // opens assignment 2 for AGT2.
            Assert.Equal(new[] { new object[] { "1", "AGT1", today, "3", "AGT2" }, new object[] { "2", "AGT2", null, "0", "" } },
                ARPractice.Rows("select [Collection Asgnmt ID], [User Assigned], [Date Completed], [Complete Reason], [User Reassigned] from [Collection Assignmnt] order by 1"));
            // The first task is closed today and a FAX task is opened for the new agent.
            Assert.Equal(new[] { new object[] { "1", "CALL", today }, new object[] { "2", "FAX", null } },
                ARPractice.Rows("select [Work Task ID], [Task Code], [Date Completed] from [Worklist Task] order by 1"));

            var removed = Menu(p, providers, p2, "Remove Task");
            ConfirmOk();
            Assert.True(Done(removed));
            Until(() => Idle(p));
            Assert.Empty(ARPractice.Rows("select * from [Collection Assignmnt] where [Date Completed] is null"));
            Assert.Empty(ARPractice.Rows("select * from [Worklist Task] where [Date Completed] is null"));
            // With no assignment left open, P2's assigned count falls back to 0.
            Assert.Equal(0m, Row(providers, "P2")[9]);
        }

        [Fact]
        public void AStatusChangeAndARebillChangeTheBillingRows()
        {
            var p = Launch();
            var providers = p.ResultGroups[0];
            int[] p1 = { RowOf(providers, "P1") };
            var changed = Menu(p, providers, p1, "Change Billing A/R Status");
            // Typed in lower case; the rows below hold "COLL".
            Answer(f => f is ChangeCollectionStatusDlgView, f => { f.Controls.Find("StatusCtl", true)[0].Text = "coll"; Click(f, "OkButton"); });
            Assert.True(Done(changed));
            changed = Menu(p, providers, p1, "Change Patient A/R Status");
            Answer(f => f is ChangeCollectionStatusDlgView, f => { f.Controls.Find("StatusCtl", true)[0].Text = "COLL"; Click(f, "OkButton"); });
            Assert.True(Done(changed));
            var rebilled = Menu(p, providers, p1, "Rebill Insurance");
            ConfirmOk();
            Assert.True(Done(rebilled));
            // Only P1's billings 1 and 2 take the status and the rebill flag; P2's billings 3 and
            // 4 keep "" and 0.
            Assert.Equal(new[] { new object[] { "1", "COLL", "1" }, new object[] { "2", "COLL", "1" }, new object[] { "3", "", "0" }, new object[] { "4", "", "0" } },
                ARPractice.Rows("select [Billing], [Collection Status], [Bill Insurance] from [Billing Header] order by 1"));
            // Both patients change, because P1's billings belong to CH1 and CH2.
            Assert.Equal(new[] { new object[] { "CH1", "COLL" }, new object[] { "CH2", "COLL" } },
                ARPractice.Rows("select [Chart Number], [Collection Status] from [Patient] order by 1"));
            // Sets the rows back to "" and 0, because the other tests of this class share the
            // fixture's database.
            ARPractice.Exec("update [Billing Header] set [Collection Status] = '', [Bill Insurance] = 0", "update [Patient] set [Collection Status] = ''");
        }

        [Fact]
        public void TheExportHoldsTheRowsOfTheList()
        {
            var p = Launch();
            // A new Guid in the name gives each run its own file in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), "artool-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                // Posted so that the modal save dialog does not block the test thread that answers
                // it.
                TestShell.MainForm.BeginInvoke((Action)(() => p.OnGroupExport(0)));
                Answer(f => f.Text == "Export Results", f =>
                {
                    f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;  // the file name box
                    Click(f, "Save");
                });
                // Waits for the file to exist and for the view to finish writing.
                Until(() => File.Exists(file) && Idle(p));
                // Text is quoted, amounts have two decimals and counts are plain numbers. The
                // totals row's empty cells stay as empty fields. Eleven columns are written, while
                // the list's rows hold twelve values.
                Assert.Equal(new[]
                {
                    "\"Provider\",\"Code\",\"0-30\",\"31-60\",\"61-90\",\"91-120\",\"> 120\",\"Balance\",\"Billings\",\"Assigned\",\"Unassigned\"",
                    "\"Adams, Ann\",\"P1\",70.00,200.00,0.00,0.00,0.00,270.00,2,0,2",
                    "\"Baker, Bob\",\"P2\",0.00,0.00,0.00,50.00,0.00,50.00,1,0,1",
                    "\"Totals:\",\"\",70.00,200.00,0.00,50.00,0.00,320.00,,,",
                }, File.ReadAllLines(file));
            }
            finally { File.Delete(file); }
        }
    }
}
