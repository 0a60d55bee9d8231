/*
 * Drives the practice UI on the shell's main form against SqlServerFixture's server: the
 * application menu, the practice list, the New Practice dialog and the legacy migration. Drive
 * clicks a ribbon item and answers each window in turn as it comes to the top. The constructor
 * snapshots the credential file and Welnenix.ini, sets the default credential and sets a
 * registered user; Dispose closes the practice and restores the files. CreateAndOpenPractice is
 * also used by other tests in the collection, so it takes its own snapshot when no instance holds
 * one. Assertions check the list, the recent entries in the INI, the databases on the server and
 * the window's title, tabs and toolbar.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using ValleRia;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Welnenix.Platform;
using Xunit;
using static Welnenix.DataAccessLayer.SQLServerSpec;
using Step = System.Tuple<string, System.Action<System.Windows.Forms.Form>>;

namespace Welnenix.Tests
{
    /// <summary>Practices through the ribbon's application menu and the practice list, on the shell's main form.</summary>
    [Collection("Shell")]
    public class PracticeTests : IDisposable
    {
        /// <summary>
        /// The order here matches _bytes in SavedFiles.
        /// </summary>
        static readonly string[] Files = { DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH,
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", "Welnenix.ini") };
        /// <summary>
        /// This is set by the constructor and cleared by Dispose, so a null means no test instance
        /// holds a snapshot.
        /// </summary>
        static SavedFiles s_Saved;
        static readonly DataType.SQLLoginCredential Sa = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);

        /// <summary>The credential file and the INI as they were, written back on Dispose.</summary>
        sealed class SavedFiles : IDisposable
        {
            /// <summary>
            /// A null entry marks a file that did not exist, so Dispose deletes it rather than
            /// writing it.
            /// </summary>
            readonly byte[][] _bytes = Files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
            public void Dispose()
            {
                for (int i = 0; i < Files.Length; i++)
                    if (_bytes[i] != null) File.WriteAllBytes(Files[i], _bytes[i]);
                    else if (File.Exists(Files[i])) File.Delete(Files[i]);
            }
        }

        /// <summary>
        /// The snapshot is taken before UseStandInServer can rewrite the credential file.
        /// </summary>
        public PracticeTests() { s_Saved = new SavedFiles(); UseStandInServer(); CallIntoLegacyWelnenix.RegisteredUser = "Practice Tests"; }

        public void Dispose()
        {
            TestShell.Invoke(() => CallIntoLegacyWelnenix.ClosePractice());
            CallIntoLegacyWelnenix.RegisteredUser = null;
            s_Saved.Dispose();
            s_Saved = null;
        }

        /// <summary>The SQL stand-in as the default server, set as the credentials dialog sets it (127.0.0.1 becomes the host name).</summary>
        static void UseStandInServer()
        {
            SecureDAL.ForceInternal = true;
            var current = DALSettings.IsDefaultCredentialSet ? DALSettings.DefaultCredential : null;
            // The credential is rewritten only when it is unset, names another host or has another
            // password. Saving Sa stores the host name, so a second call changes nothing.
            if (current == null || current.ServerOrServerNInstance != Dns.GetHostName() || current.Password != SqlServerFixture.SaPassword)
                DALSettings.DefaultCredential = Sa;
            Assert.True(DALSettings.IsValidDefaultCredential);
        }

        /// <summary>
        /// Creates a practice as a user does (application menu, New Practice, Create) and opens it; returns its database name.
        /// For any test in the "Shell" collection; the credential file and the INI are left as they were.
        /// </summary>
        public static string CreateAndOpenPractice(string practiceName)
        {
            // A null in using is allowed and disposes nothing, so the files are restored here only
            // when this call took the snapshot.
            using (s_Saved == null ? new SavedFiles() : null)
            {
                // The registered user is set, and later cleared, only when the caller has not set
                // one.
                bool own = string.IsNullOrEmpty(CallIntoLegacyWelnenix.RegisteredUser);
                UseStandInServer();
                if (own) CallIntoLegacyWelnenix.RegisteredUser = "Practice Tests";
                string db = null;
                try
                {
                    // The database name is read after the practice name is typed, so it is the
                    // name the dialog proposes.
                    Drive("NewPracticeAppMenuButton", new Step("ModalNewPractice", f => { C(f, "txtPracticeName").Text = practiceName; db = C(f, "txtDatabaseName").Text; Click(f, "btnOK"); }));
                }
                finally { if (own) CallIntoLegacyWelnenix.RegisteredUser = null; }
                // The open practice's UDL naming the new database shows that it opened.
                Assert.Equal(db, DB.dbUser.UDL.DataBase);
                return db;
            }
        }

        static void Drive(string tool, params Step[] steps) { Drive(() => TestShell.RibbonItem(tool).PerformClick(), steps); }

        /// <summary>Runs the action (a ribbon click) on the UI thread; each step then runs once, in order, on the top window when its type or caption matches.</summary>
        static void Drive(Action action, params Step[] steps)
        {
            Exception error = null;
            int next = 0;
            Form last = null;
            TestShell.Invoke(() =>
            {
                // The click's modal windows run their own message loops, and the timer ticks
                // inside them.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // A window the last step closed must be gone, not merely hidden while its modal loop ends.
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (next == steps.Length || top == null || (last != null && !last.Visible && last.IsHandleCreated && !last.IsDisposed)
                        || (top.GetType().Name != steps[next].Item1 && top.Text != steps[next].Item1)) return;
                    var step = steps[next++].Item2;
                    last = top;
                    // BeginInvoke lets the tick return before the step's clicks open nested modal
                    // loops. A failing step keeps only the first error and closes its window, so
                    // the click can return.
                    top.BeginInvoke((Action)(() => { try { step(top); } catch (Exception ex) { error = error ?? ex; top.Close(); } }));
                };
                timer.Start();
                try { action(); }
                finally { timer.Dispose(); }
                return 0;
            });
            if (error != null) throw new InvalidOperationException("step failed", error);
            // A window that never appeared leaves next short of the number of steps.
            Assert.Equal(steps.Length, next);
        }

        static Control C(Form f, string name) { return f.Controls.Find(name, true).Single(); }
        /// <summary>
        /// Matching by Text as well lets message box buttons be clicked by "Yes" or "OK".
        /// </summary>
        static void Click(Form f, string name) { f.Controls.OfType<Button>().Single(b => b.Name == name || b.Text == name).PerformClick(); }
        static string Error(Form f, string control)
        {
            // This reads the form's private errorProvider1 field. GetError gives "" for a control
            // with no error.
            return ((ErrorProvider)f.GetType().GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).GetError(C(f, control));
        }

        static bool ListShows(Form f, string db) { return Rows(f).Any(r => (string)r.Cells["Database Name"].Value == db); }
        /// <summary>
        /// Setting CurrentCell selects the row that the next button click acts on.
        /// </summary>
        static void Select(Form f, string db) { var r = Rows(f).Single(x => (string)x.Cells["Database Name"].Value == db); r.DataGridView.CurrentCell = r.Cells[0]; }
        static DataGridViewRow[] Rows(Form f) { return ((DataGridView)C(f, "dataGridViewPracticeDBs")).Rows.Cast<DataGridViewRow>().ToArray(); }

        /// <summary>The main window's title, whether every ribbon tab shows, and the quick access toolbar's tool count.</summary>
        static Tuple<string, bool, int> Shell()
        {
            var ribbon = Global.InfragisticSpec.RibbonToolBar.Ribbon;
            return TestShell.Invoke(() => Tuple.Create(TestShell.MainForm.Text, ribbon.Tabs.Cast<RibbonTab>().All(t => t.Visible), ribbon.QuickAccessToolbar.Tools.Count));
        }

        /// <summary>
        /// For example, "Clinic 1" gives "Welnenix &lt;version&gt; - Clinic 1", and null leaves the
        /// suffix off.
        /// </summary>
        static string Title(string practice) { return "Welnenix " + AppConstants.APPLICATION_VERSION + (practice == null ? "" : " - " + practice); }

        [Fact]
        public void PracticeCreatedInTheListOpensWithTabsAndTitleAndReopensFromTheRecentMenu()
        {
            string name = "Clinic " + Guid.NewGuid().ToString("N").Substring(0, 8), db = null;
            bool listed = false;
            // The list opens first, New Practice opens over it, and the list is back on top after
            // the practice is created.
            Drive("OpenPracticeAppMenuButton",
                new Step("ModalShowPracticeList", f => Click(f, "btnNewPractice")),
                new Step("ModalNewPractice", f => { C(f, "txtPracticeName").Text = name; db = C(f, "txtDatabaseName").Text; Click(f, "btnOK"); }),
                new Step("ModalShowPracticeList", f => { listed = ListShows(f, db); Select(f, db); Click(f, "btnOpenPractice"); }));
            Assert.True(listed);
            Assert.Equal(name, WelnenixSpec.GetPracticeNameFromPracticeList(db));
            Assert.True(SQLDatabase.DatabaseExists(Sa, db));

            var open = Shell();
            Assert.Equal(Tuple.Create(Title(name), true), Tuple.Create(open.Item1, open.Item2));
            Assert.True(open.Item3 > 0);

            Drive("ClosePracticeAppMenuButton");
            // Once the practice is closed, the title has no practice name, the tabs are hidden and
            // the quick access toolbar is empty.
            Assert.Equal(Tuple.Create(Title(null), false, 0), Shell());
            Assert.Equal(db, INIFile.GetRecentPracticeEntries(null).First().DatabaseName);

            // Recent items are keyed "RecentFile^<database>^".
            Drive("RecentFile^" + db + "^");
            Assert.Equal(Title(name), Shell().Item1);
            Assert.Equal(db, DB.dbUser.UDL.DataBase);
        }

        [Fact]
        public void DeleteTakesThePracticeOffTheListAndRecentMenuAndARecentPracticeGoneFromTheServerIsDropped()
        {
            string kept = CreateAndOpenPractice("Kept " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // The second practice is opened last, so "kept" is not the open practice when it is
            // deleted.
            string gone = CreateAndOpenPractice("Gone " + Guid.NewGuid().ToString("N").Substring(0, 8));
            bool before = false, after = true;
            Drive("OpenPracticeAppMenuButton",
                new Step("ModalShowPracticeList", f => { before = ListShows(f, kept); Select(f, kept); Click(f, "btnDelete"); }),
                new Step("Delete Practice Name from Practice List", f => Click(f, "Yes")),
                new Step("ModalShowPracticeList", f => { after = ListShows(f, kept); Click(f, "btnClose"); }));
            Assert.True(before);
            Assert.False(after);
            Assert.Equal("", WelnenixSpec.GetPracticeNameFromPracticeList(kept));
            // Deleting removes only the list entry; the database stays on the server.
            Assert.True(SQLDatabase.DatabaseExists(Sa, kept));
            Assert.Null(TestShell.Invoke(() => TestShell.RibbonItem("RecentFile^" + kept + "^")));

            Drive("ClosePracticeAppMenuButton");
            // The database is dropped on the server directly, so its recent item opens nothing and
            // the entry must go.
            Assert.True(SQLDatabase.DatabaseDelete(Sa, gone));
            Drive("RecentFile^" + gone + "^");
            Assert.Equal(Title(null), Shell().Item1);
            Assert.DoesNotContain(gone, INIFile.GetRecentPracticeEntries(null).Select(e => e.DatabaseName));
            Assert.Null(TestShell.Invoke(() => TestShell.RibbonItem("RecentFile^" + gone + "^")));
        }

        [Fact]
        public void EmptyExistingOrListedNamesAreRefused()
        {
            string existing = CreateAndOpenPractice("Existing " + Guid.NewGuid().ToString("N").Substring(0, 8));
            string listedOnly = "Listed " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // This adds a list entry without creating a database.
            Assert.True(CallIntoLegacyWelnenix.PracticeAddUpdatePracticeList("Listed", listedOnly));
            var errors = new[] { "", existing, listedOnly }.Select(name =>
            {
                string practiceError = null, dbError = null;
                bool open = false;
                Drive("NewPracticeAppMenuButton",
                    new Step("ModalNewPractice", f => { C(f, "txtPracticeName").Text = name; Click(f, "btnOK"); }),
                    new Step("ModalNewPractice", f => { open = f.Visible; practiceError = Error(f, "txtPracticeName"); dbError = Error(f, "txtDatabaseName"); Click(f, "btnCancel"); }));
                Assert.True(open);
                return practiceError + "|" + dbError;
            }).ToList();
            // Each entry is "practice error|database error". An empty name fails both; the other
            // two fail only the database field.
            Assert.Equal(new[] { "Enter a Practice Name|Invalid Database Name", "|A Database with this Name already exists on the SQL Server",
                "|This Database is already in the Practice List" }, errors);
            Assert.False(SQLDatabase.DatabaseExists(Sa, listedOnly));
        }

        [Fact]
        public void MigrateLegacyDatabasesCopiesAPracticeFromTheLegacyInstanceAndBrowseOffersIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "legacy-" + Guid.NewGuid().ToString("N"));
            string db = "Old " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A second SQL instance on port 1435, under the legacy instance name, keeps its files
            // in a temporary folder.
            var legacy = new SqlServer.Server(folder, SqlServerFixture.SaPassword, 1435, SQLWelnenixSpec.WELNENIX_LEGACY_INSTANCE_NAME);
            legacy.Start();
            try
            {
                Assert.True(WelnenixSetup.Setup.Legacy(new DataType.SQLLoginCredential("127.0.0.1,1435", SqlServerFixture.SaUser, SqlServerFixture.SaPassword), new[] { db }));
                // The check of a new server for the shared database may have looked for the legacy instance already;
                // SqlClient keeps that failure for its connection string for some seconds.
                SqlConnection.ClearAllPools();
                string[] found = null, offered = null;
                Drive("MigrateLegacyDatabasesMenuButton",
                    new Step("ModalConfirmSACredential", f => { C(f, "txtPassword").Text = SqlServerFixture.SaPassword; Click(f, "btnOK"); }),
                    new Step("ModalDALLegacyDBMove", f => { found = ((CheckedListBox)C(f, "lstDatabases")).CheckedItems.Cast<string>().ToArray(); Click(f, "btnMove"); }),
                    new Step("Database Migration Succeeded", f => Click(f, "OK")));
                Drive("OpenPracticeAppMenuButton",
                    new Step("ModalShowPracticeList", f => Click(f, "btnBrowse")),
                    new Step("ModalBrowsePractice", f => { offered = ((ListBox)C(f, "lstDatabases")).Items.Cast<string>().ToArray(); Click(f, "btnCancel"); }),
                    new Step("ModalShowPracticeList", f => Click(f, "btnClose")));
                // The move dialog comes up with the new legacy database checked.
                Assert.Equal(new[] { db }, found);
                Assert.Contains(db, offered);
            }
            finally
            {
                SqlConnection.ClearAllPools();
                legacy.Stop();
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void AddTutorialsAttachesTheTutorialFromTheDataFolderListsItAndOpensIt()
        {
            const string tutorial = SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME;
            Assert.True(WelnenixSetup.Setup.Tutorial(Sa));
            bool listed = false;
            Drive("OpenPracticeAppMenuButton",
                new Step("ModalShowPracticeList", f => { Click(f, "btnAddTutorials"); listed = ListShows(f, tutorial); Select(f, tutorial); Click(f, "btnOpenPractice"); }));
            Assert.True(listed);
            Assert.Equal(Title(tutorial), Shell().Item1);
        }

        [Fact]
        public void LegacyMoveDialogRefusesNoneAndHandsBackTheCheckedDatabases()
        {
            string[] picked = null;
            // Drive is given a direct call rather than a ribbon click. Select None followed by
            // Move raises "No Database Selected", and OK returns to the dialog.
            Drive(() => picked = DALDialogs.DialogLetUserSelectDatabases(new[] { "Old A", "Old B", "Old C" }),
                new Step("ModalDALLegacyDBMove", f => { Click(f, "btnSelectNone"); Click(f, "btnMove"); }),
                new Step("No Database Selected", f => Click(f, "OK")),
                new Step("ModalDALLegacyDBMove", f =>
                {
                    var list = (CheckedListBox)C(f, "lstDatabases");
                    list.SetItemChecked(0, true);
                    list.SetItemChecked(2, true);
                    Click(f, "btnMove");
                }));
            // Checked items come back in list order, skipping the unchecked "Old B".
            Assert.Equal(new[] { "Old A", "Old C" }, picked);
        }
    }
}
