/*
 * Drives the practice tools through the test shell on a freshly created practice, then checks the
 * rows and files they leave behind. Each test seeds rows with Exec, starts a ribbon item or legacy
 * request through Tool or Ui, and lets scripted steps act on the modal windows that open, matched
 * in order by type name or caption. Row reads a single result row back as one pipe-joined string,
 * so assertions compare plain text. The constructor opens a uniquely named practice, and Dispose
 * closes its MDI children and then the practice.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValleRia.Forms;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Welnenix.Platform;
using Xunit;
using Step = System.Tuple<string, System.Action<System.Windows.Forms.Form>>;

namespace Welnenix.Tests
{
    /// <summary>The practice tools of the ribbon (ICD code set, pending patients, e-mail export) and the intake viewer, on a new practice.</summary>
    [Collection("Shell")]
    public class PracticeToolsTests : IDisposable
    {
        public PracticeToolsTests()
        {
            CallIntoLegacyWelnenix.RegisteredUser = "Practice Tools Tests";
            // Eight hex digits of a new GUID give each test instance its own practice name.
            PracticeTests.CreateAndOpenPractice("Tools " + Guid.NewGuid().ToString("N").Substring(0, 8));
        }

        public void Dispose()
        {
            // Child windows are closed before the practice they read from; the lambda returns
            // ClosePractice's result because Invoke is used with a function here.
            TestShell.Invoke(() => { foreach (Form f in TestShell.MainForm.MdiChildren) f.Close(); return CallIntoLegacyWelnenix.ClosePractice(); });
            CallIntoLegacyWelnenix.RegisteredUser = null;
        }

        /// <summary>Runs the action on the UI thread; each step then runs once, in order, on the top window when its type or caption matches.</summary>
        static void Ui(Action action, params Step[] steps)
        {
            // Both locals are captured by the timer callback and read again after Invoke returns,
            // which carries step failures and progress back to the calling thread.
            Exception error = null;
            int next = 0;
            TestShell.Invoke(() =>
            {
                // A WinForms timer keeps ticking while the action is blocked in a modal dialog,
                // because ShowDialog runs its own message loop on this thread.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // The top window is the last open form that is both visible and modal, so a
                    // modeless window never satisfies a step.
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    // A tick does nothing when every step has run, when no modal window is up, or
                    // when the top window's type name and caption both differ from the step's key.
                    // A window that appears out of order is therefore left waiting rather than
                    // handled by the wrong step.
                    if (next == steps.Length || top == null || (top.GetType().Name != steps[next].Item1 && top.Text != steps[next].Item1)) return;
                    // next advances before the step runs, so ticks that fire while the step is
                    // still running cannot start it a second time.
                    var step = steps[next++].Item2;
                    // BeginInvoke lets the tick return before the step runs. A failing step keeps
                    // only the first exception and closes its window, so the modal loop ends and
                    // the action can return.
                    top.BeginInvoke((Action)(() => { try { step(top); } catch (Exception ex) { error = error ?? ex; top.Close(); } }));
                };
                timer.Start();
                try { action(); }
                finally { timer.Dispose(); }
                return 0;
            });
            if (error != null) throw new InvalidOperationException("step failed", error);
            // Fewer matched steps than given means some expected window never became the top modal
            // window.
            Assert.Equal(steps.Length, next);
        }

        static void Tool(string key, params Step[] steps) { Ui(() => TestShell.RibbonItem(key).PerformClick(), steps); }
        /// <summary>
        /// The search is recursive, and Single throws when no control or more than one control has
        /// the name.
        /// </summary>
        static T C<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }
        /// <summary>
        /// The flattening is depth-first, with each parent listed before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }
        /// <summary>
        /// Matching is by Name or by Text with the &amp; mnemonic markers removed, so "&amp;Save"
        /// matches "Save"; the first match in All's order is pressed.
        /// </summary>
        static void Press(Form f, string button) { All(f).OfType<Button>().First(b => b.Name == button || b.Text.Replace("&", "") == button).PerformClick(); }
        /// <summary>
        /// The protected OnXxx(EventArgs) handler, such as OnClick or OnLoad, is found and invoked
        /// by reflection, whether or not the control is on screen.
        /// </summary>
        static object Raise(Control c, string on) { return c.GetType().GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(EventArgs) }, null).Invoke(c, new object[] { EventArgs.Empty }); }
        static Step Box(string caption, string button) { return new Step(caption, f => Press(f, button)); }

        static void Exec(string sql, params object[] pars)
        {
            using (var con = new WelnenixCon())
            using (var s = con.NewStmt())
            {
                // pars alternates parameter name and value, so ("d", date) binds @d.
                for (int i = 0; i < pars.Length; i += 2) s.AddPar((string)pars[i], pars[i + 1]);
                s.Exec(sql);
            }
        }

        /// <summary>
        /// Only the first row is read, and null is returned when there is none. Null columns become
        /// empty, DateTime columns become yyyy-MM-dd and other values use ToString, giving text
        /// such as "BCBS|ICD-9|".
        /// </summary>
        static string Row(string sql, params string[] cols)
        {
            using (var con = new WelnenixCon())
            using (var s = con.OpenStmt(sql))
                return s.Read() ? string.Join("|", cols.Select(c => s.IsNull(c) ? "" : s.O(c) is DateTime ? s.T(c).ToString("yyyy-MM-dd") : s.O(c).ToString())) : null;
        }

        static string Ins(string code) { return Row("select * from Insurance where Code='" + code + "'", "Code", "DiagnosisCodeSet", "DiagnosisCodeSetOverrideDate"); }

        [Fact]
        public void SetIcdGivesTheCheckedInsurancesTheCodeSetAndDateAndRefusesAnEmptySelection()
        {
            // Two insurances start with no code set, and the third starts on ICD-10 with an
            // override date, so each kind of change can be seen.
            Exec("insert into Insurance (Code,Name,Type) values ('AET','Aetna',1),('MCR','Medicare',0)");
            Exec("insert into Insurance (Code,Name,Type,DiagnosisCodeSet,DiagnosisCodeSetOverrideDate) values ('BCBS','Blue Cross',2,'ICD-10',@d)", "d", new DateTime(2015, 10, 1));
            string[] listed = null;
            Action<Form, string[], string> update = (f, codes, codeSet) =>
            {
                var list = C<ListView>(f, "InsListCtl");
                foreach (ListViewItem i in list.Items) i.Checked = codes.Contains(i.Text);
                C<ComboBox>(f, "CodeSetCtl").SelectedItem = codeSet;
                C<DateTimePicker>(f, "OvrDtCtl").Value = new DateTime(2016, 1, 1);
                Press(f, "UpdateBtnCtl");
            };
            Tool("SetICDButton",
                new Step("ModalToolsSetICD", f =>
                {
                    // Column 3 holds each insurance's code set before any update; the assertion
                    // below expects the rows in code order.
                    listed = C<ListView>(f, "InsListCtl").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[3].Text).ToArray();
                    update(f, new[] { "AET", "MCR" }, "ICD-10");
                    // ICD-9 keeps no effective date, though the date option is still chosen.
                    update(f, new[] { "BCBS" }, "ICD-9");
                    // No box is checked here, and the Apply Update box handled by the next step
                    // answers this update; the assertions show that the earlier values stay.
                    update(f, new string[0], "ICD-10");
                }),
                Box("Apply Update", "OK"),
                new Step("ModalToolsSetICD", f => Press(f, "CloseBtnCtl")));
            // Insurances with no code set show an empty column, which leaves a trailing space
            // after the code.
            Assert.Equal(new[] { "AET ", "BCBS ICD-10", "MCR " }, listed);
            Assert.Equal("AET|ICD-10|2016-01-01", Ins("AET"));
            Assert.Equal("MCR|ICD-10|2016-01-01", Ins("MCR"));
            // Switching to ICD-9 clears the stored date, replacing the one the row was seeded
            // with.
            Assert.Equal("BCBS|ICD-9|", Ins("BCBS"));
        }

        [Fact]
        public void PendingPatientIsListedLockedForEditShownBesideThePatientDialogAndDeleted()
        {
            // The first row fills the employer, guarantor and insurance columns that the info page
            // renders; the second has only a chart number.
            Exec("insert into PendingPatient ([Assigned Provider],[Last Name],[First Name],[Date of Birth],Employer,[EMP City],[EMP State],[Guar Last Name],[Guar First Name],[INS1 Name],[INS1 Last Name]) " +
                "values ('DR1','Carter','Cody','01/02/1980','Acme Corp','Springfield','IL','Carter','Carla','Aetna','Carter')");
            Exec("insert into PendingPatient ([Assigned Provider],[Last Name],[First Name],[Chart Number]) values ('DR1','Baker','Ann','BAKAN000')");
            // Single fails if more than one pending-patients list is open.
            Func<PendingPatients> list = () => TestShell.MainForm.MdiChildren.OfType<PendingPatients>().Single();
            Func<string[]> names = () => TestShell.Invoke(() => C<ListView>(list(), "ListCtl").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
            // Each item's Selected is set to whether its name matches, so exactly one row ends up
            // selected. Count only forces the lazy Select to run.
            Action<string> select = name => TestShell.Invoke(() => C<ListView>(list(), "ListCtl").Items.Cast<ListViewItem>().Count(i => (i.Selected = i.SubItems[1].Text == name)));

            Tool("PendingPatientsListButton");
            // The test shell's main form is never shown: its MDI child is loaded, and its buttons clicked, as the shell loads the main form.
            TestShell.Invoke(() => C<ListView>(list(), "ListCtl").Handle == IntPtr.Zero ? null : Raise(list(), "OnLoad"));
            // The list shows the rows sorted by last name.
            Assert.Equal(new[] { "Baker", "Carter" }, names());

            select("Carter");
            Ui(() => Raise(C<Button>(list(), "EditCtl"), "OnClick"));
            // Opening a row for edit sets its RecordLocked column to 1.
            Assert.Equal("1", Row("select RecordLocked from PendingPatient where [Last Name]='Carter'", "RecordLocked"));
            var info = PendingPatientInfo.Inst;
            Assert.NotNull(info);
            // The legacy Patients dialog opens with the panel at its right edge.
            Assert.Equal(info.Left, TestShell.Invoke(() => TestShell.MainForm.MdiChildren.Single(f => f.Text == "Patients").Right));
            // Mono's WebBrowser has no engine and drops the text; the page is built again as Setup built it.
            string page;
            using (var con = new WelnenixCon())
            using (var s = con.NewStmt(true))
            {
                s.AddPar("recId", Row("select RecId from PendingPatient where [Last Name]='Carter'", "RecId"));
                Assert.True(s.Open("select * from PendingPatient where RecId = @recId"));
                // GenerateInfoDoc is called directly on a statement positioned on the locked row,
                // returning the page markup as a string.
                page = (string)typeof(PendingPatientInfo).GetMethod("GenerateInfoDoc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { s, "" });
            }
            // Each fragment checks one column: the heading, the employer in bold, city and state
            // joined by a comma, the guarantor's first name, and the primary insurance row.
            foreach (string part in new[] { "<h1>Additional New Patient Information</h1>", "<b>Acme Corp</b>", "Springfield, IL", "<b>Carla</b>", "<td>Primary&nbsp;Insurance</td><td><b>Aetna</b>" })
                Assert.Contains(part, page);
            TestShell.Invoke(() => { info.Close(); return 0; });

            // The edited row stays locked (the legacy Patients dialog unlocks it): deleting it is refused.
            select("Carter");
            // The locked row's delete needs two windows, a confirmation answered Yes followed by
            // the Record Locked notice.
            Ui(() => Raise(C<Button>(list(), "DeleteCtl"), "OnClick"), Box("Confirm Delete", "Yes"), Box("Record Locked", "OK"));
            select("Baker");
            // The unlocked row is deleted after a single confirmation.
            Ui(() => Raise(C<Button>(list(), "DeleteCtl"), "OnClick"), Box("Confirm Delete", "Yes"));
            Assert.Equal(new[] { "Carter" }, names());
            Assert.Null(Row("select RecId from PendingPatient where [Last Name]='Baker'", "RecId"));

            // Closing the practice closes every list, not only the one opened last.
            Tool("PendingPatientsListButton");
            // A second list is opened before the close, so closing the practice must remove both
            // lists.
            TestShell.Invoke(() => CallIntoLegacyWelnenix.ClosePractice());
            Assert.Empty(TestShell.Invoke(() => TestShell.MainForm.MdiChildren.OfType<PendingPatients>().ToArray()));
        }

        [Fact]
        public void IntakeViewerAskedForByTheLegacySideLoadsThatPatientsIntakeDocuments()
        {
            var day = new DateTime(2026, 4, 1, 10, 0, 0);
            // Each document is stored as Latin-1 bytes of its HTML and is tagged INTAKE in the
            // Dimensions column.
            Action<string, string, int, DateTime, string> image = (chart, name, size, date, html) =>
                Exec("insert into [Patient Image] ([Chart Number],Name,[Image Date],[Image Size],Dimensions,Image) values (@c,@n,@d,@s,'INTAKE',@i)",
                    "c", chart, "n", name, "d", date, "s", size, "i", System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            image("BAKAN000", "Consent", 120, day, "<p>Consent of Ann</p>");
            image("BAKAN000", "Intake form", 0, day, "<p>Intake of Ann</p>");
            // A document for another chart, dated a day later, must not appear in this patient's
            // list.
            image("SMIJO000", "Intake form", 0, day.AddDays(1), "<p>Intake of John</p>");
            string[] items = null;
            int[] shown = null;
            // tag carries the chart number into the legacy dialog request, passed by ref.
            object tag = "BAKAN000";
            Ui(() => ValleRiaCallback.CreateNShowDialog_Method("PATIENT_INTAKE_VIEWER", ref tag), new Step("PatientIntakeViewer", f =>
            {
                var list = C<ListBox>(f, "ListCtl");
                items = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                // The array reads the index the dialog opened with, then records the value of the
                // assignment that selects the second item.
                shown = new[] { list.SelectedIndex, (list.SelectedIndex = 1) };
                f.Close();
            }));
            // Only this chart's two documents are listed; the date uses the current culture's
            // general short format.
            Assert.Equal(new[] { "Intake form " + day.ToString("g"), "    Consent" }, items);
            Assert.Equal(new[] { 0, 1 }, shown);
        }

        [Fact]
        public void EmailExportWritesThePatientsAndGuarantorsAddressesToTheChosenFile()
        {
            // One patient has no address and must be left out, and one last name contains a comma.
            Exec("insert into Patient ([Chart Number],[Last Name],[First Name],[Home Email],[Work Email]) values " +
                "('BAKAN000','Baker','Ann','ann@home.test',''),('SMIJO000','Smith, Jr.','John','','john@work.test'),('NOMAI000','Nomail','Nina','','')");
            // The second guarantor repeats a patient's name and home address, and the expected
            // file lists that person only once.
            Exec("insert into Guarantor (Code,[Last Name],[First Name],[Home Email]) values ('G1','Baker','Bob','bob@home.test'),('G2','Baker','Ann','ann@home.test')");
            // The file name has no extension, and the export writes it with .csv appended.
            string dir = Path.Combine(Path.GetTempPath(), "emails-" + Guid.NewGuid().ToString("N")), file = Path.Combine(dir, "addresses");
            Directory.CreateDirectory(dir);
            try
            {
                // The save step types the path into the first editable combo box, which is the
                // file-name field, then presses Save.
                Tool("EmailAddressesExportButton",
                    new Step("Save a comma-separated values File", f => { All(f).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file; Press(f, "Save"); }),
                    Box("Export Completed", "OK"));
                // Rows are ordered by last and then first name. The comma inside a name becomes a
                // space, which leaves two spaces, and guarantors leave the work email empty.
                Assert.Equal(new[] { "Last Name,First Name,Home Email,Work Email", "Baker,Ann,ann@home.test,", "Baker,Bob,bob@home.test,", "Smith  Jr.,John,,john@work.test" },
                    File.ReadAllLines(file + ".csv"));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
