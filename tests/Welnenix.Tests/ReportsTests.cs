/*
 * Runs report requests as a user would on an open practice seeded with three patients, reading
 * report definitions from a temporary legacy settings file that each test rewrites. Run sends a
 * request on the UI thread, closes and records the caption of every other window that appears, and
 * then asserts that no progress window remains. Results are read from the ReportsView MDI
 * children, through their bound grid and their parameter text box. The constructor sets the
 * viewer's global UI parameters when the static flag shows they are not yet set, and Dispose
 * closes report windows and the practice, then deletes the settings file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValleRia;
using ValleRia.Forms;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using WelnenixCallback;
using Xunit;
using ZendaVel;

namespace Welnenix.Tests
{
    /// <summary>Reports as a user asks for them (ribbon key or legacy request) on an open practice: options, progress, viewer.</summary>
    [Collection("Shell")]
    public class ReportsTests : IDisposable
    {
        readonly string _settings = Path.GetTempFileName();

        public ReportsTests()
        {
            var form = TestShell.MainForm;
            // The main form hands the report window its parent, icon and skin once, at Shown, which TestShell leaves out.
            if (!(bool)typeof(ReportsView).GetField("s_GlobalUI_ParametersSet", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                TestShell.Invoke(() => { ReportsView.SetReportsView_Global_UI_Parameters(Global.MainForm, Global.MainForm.Icon, Skinning.skinFramework); return 0; });
            // The settings file starts as an empty JSON object, so no report is defined until a
            // test writes one.
            File.WriteAllText(_settings, "{}");
            LegacySettings.FilePath = _settings;
            CallIntoLegacyWelnenix.RegisteredUser = "Reports Tests";
            PracticeTests.CreateAndOpenPractice("Reports " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // The three patients are the rows that each report's SQL filters or counts.
            foreach (var p in new[] { "ADA0001,Adams", "BRO0001,Brown", "CHO0001,Chow" })
                DB.dbUser.RunSQLCommandTextExecuteNonQuery("INSERT INTO [Patient] ([Chart Number], [Last Name]) VALUES (@c, @n)", "c", p.Split(',')[0], "n", p.Split(',')[1]);
        }

        public void Dispose()
        {
            // A report that failed leaves its window unshown; it is closed with the practice.
            TestShell.Invoke(() => { TestShell.MainForm.MdiChildren.OfType<ReportsView>().ToList().ForEach(f => f.Close()); return CallIntoLegacyWelnenix.ClosePractice(); });
            CallIntoLegacyWelnenix.RegisteredUser = null;
            LegacySettings.FilePath = null;
            File.Delete(_settings);
        }

        /// <summary>Runs the request on the UI thread; message boxes that open are closed, their captions returned.</summary>
        static List<string> Run(Func<bool> request)
        {
            return TestShell.Invoke(() =>
            {
                // The snapshot of already-open forms means only windows opened by this request are
                // reported.
                var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                var boxes = new List<string>();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Progress and viewer windows are skipped; any other newly visible window,
                    // such as a message box, is recorded.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f) && !(f is ModalShowProgress) && !(f is ReportsView)).ToList())
                    {
                        seen.Add(f);
                        boxes.Add(f.Text);
                        // The form goes into seen before its deferred close, so later ticks do not
                        // record it a second time.
                        f.BeginInvoke((Action)f.Close);
                    }
                };
                timer.Start();
                try { request(); }
                finally { timer.Dispose(); }
                // The progress window must already be gone once the request returns.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ModalShowProgress);
                return boxes;
            });
        }

        static bool Click(string key) { TestShell.RibbonItem(key).PerformClick(); return true; }

        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

        [Fact]
        public void RibbonReportShowsTheRowsOfItsSqlWithItsTitleAndParameters()
        {
            // The settings key names the report type. The SQL drops one patient and sorts by last
            // name, and the parameters use the Text and Number prefixes.
            File.WriteAllText(_settings, @"{ ""Report.CR_LIST_OF_PATIENTS"": { ""SQL"": ""SELECT [Chart Number], [Last Name] FROM [Patient] WHERE [Last Name] <> 'Brown' ORDER BY [Last Name]"",
                ""Title"": ""List of Patients"", ""Practice"": ""Sunrise Clinic"", ""Parameters"": { ""{?Sort}"": ""Text:Last Name"", ""Copies"": ""Number:2"" } } }");
            Assert.Empty(Run(() => Click("PatientsReportButton")));

            var view = TestShell.Invoke(() => TestShell.MainForm.MdiChildren.OfType<ReportsView>().Single(v => v.Text == "List of Patients"));
            var rows = TestShell.Invoke(() => (DataTable)All(view).OfType<DataGridView>().Single().DataSource);
            Assert.Equal(new[] { "ADA0001 Adams", "CHO0001 Chow" }, rows.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
            var lines = TestShell.Invoke(() => All(view).OfType<TextBox>().Single().Lines);
            // The registration name comes from RegisteredUser, and the parameter lines show
            // "{?Sort}" as Sort with the type prefixes removed.
            foreach (var line in new[] { "_UAC_PracticeName: Sunrise Clinic", "_UAC_RegistrationName: Reports Tests", "_UAC_ReportTitle: List of Patients", "Sort: Last Name", "Copies: 2" })
                Assert.Contains(line, lines);
        }

        [Fact]
        public void ReportWithoutRowsShowsNothingToPrint()
        {
            File.WriteAllText(_settings, @"{ ""Report.CR_LIST_OF_HOLD_CODES"": { ""SQL"": ""SELECT [Chart Number] FROM [Patient] WHERE [Hold Code] = 'ZZ'"" } }");
            // No row matches the hold code, so the only window is the Nothing to print box and no
            // viewer stays open.
            Assert.Equal(new[] { "Nothing to print" }, Run(() => Click("HoldCodesReportButton")));
            Assert.Empty(TestShell.Invoke(() => TestShell.MainForm.MdiChildren.OfType<ReportsView>().ToList()));
        }

        [Fact]
        public void ReportsWhoseLayoutIsLoadedByFileNameOpenTheViewer()
        {
            // Practice analysis (a legacy request) and an aging report (the ribbon) find their embedded layouts by the file name given.
            File.WriteAllText(_settings, @"{ ""Report.CR_PRACTICE_ANALYSIS"": { ""SQL"": ""SELECT [Chart Number] FROM [Patient]"", ""Title"": ""Practice Analysis"", ""FileName"": ""PracticeAnalysis.rpt"" },
                ""Report.CR_AR_TOTALS_AGING_REPORT"": { ""SQL"": ""SELECT [Last Name] FROM [Patient]"", ""Title"": ""AR Totals Aging"", ""FileName"": ""ARTotalsAging.rpt"" } }");
            bool shown = false;
            // The legacy callback is asked for the report by its numeric type and reports whether
            // it showed the report.
            Assert.Empty(Run(() => shown = WelnenixLegacyAllRemainingCallbacks.ShowCrystalReport((int)CrystalReportType.CR_PRACTICE_ANALYSIS, null)));
            Assert.True(shown);
            Assert.Empty(Run(() => Click("ARTotalsAgingReportButton")));

            var views = TestShell.Invoke(() => TestShell.MainForm.MdiChildren.OfType<ReportsView>().ToDictionary(v => v.Text));
            Assert.Equal(new[] { "AR Totals Aging", "Practice Analysis" }, views.Keys.OrderBy(k => k));
            foreach (var view in views.Values)
                Assert.Equal(3, TestShell.Invoke(() => All(view).OfType<DataGridView>().Single().RowCount));
            // The aging layouts take the report title as a parameter.
            Assert.Contains("_UAC_ReportTitle: AR Totals Aging", TestShell.Invoke(() => All(views["AR Totals Aging"]).OfType<TextBox>().Single().Lines));
        }
    }
}
