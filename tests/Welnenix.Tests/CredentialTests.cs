/*
 * Tests how the main form loads server credentials at start. Start parses a command line and runs
 * the form's private loading methods through reflection, and NewProcess first clears DALSettings'
 * cached default as a new process would have it. Run invokes an action on the UI thread while a
 * 100 ms timer records the caption of each newly visible window and answers it with the action
 * given for its form type, or closes it. An application-exit close of the main form is cancelled
 * and reported as exitRequested. The UDL and INI files are read at construction and written back,
 * or deleted, in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using ValleRia;
using ValleRia.Forms;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Welnenix.Platform;
using Xunit;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace Welnenix.Tests
{
    /// <summary>Server credentials as the main form loads them at start (command line, INI, ServerCredential.udl, the dialog).</summary>
    [Collection("Shell")]
    public class CredentialTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Files[0] is the credential UDL file that the tests compare and delete; the second entry
        /// is the INI file.
        /// </summary>
        static readonly string[] Files = { DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH,
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Welnenix", "Welnenix.ini") };
        /// <summary>
        /// Read before the test runs; a null entry marks a file that was absent, which Dispose then
        /// deletes.
        /// </summary>
        readonly byte[][] _saved = Files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
        readonly string[] _sa = { "/Server:" + SqlServerFixture.ServerName, "/Login:" + SqlServerFixture.SaUser, "/Password:" + SqlServerFixture.SaPassword };

        public CredentialTests() { SecureDAL.ForceInternal = true; }

        public void Dispose()
        {
            // An empty command line keeps this test's switches from reaching later tests.
            CMDline.Parse(new string[0]);
            for (int i = 0; i < Files.Length; i++)
                if (_saved[i] != null) File.WriteAllBytes(Files[i], _saved[i]);
                else if (File.Exists(Files[i])) File.Delete(Files[i]);
        }

        /// <summary>The program's state as a new process has it: no default credential loaded yet.</summary>
        static void NewProcess()
        {
            // Clearing both private static fields makes the next load read the credential again
            // instead of using the cached one.
            typeof(DALSettings).GetField("_defaultCredential", Any).SetValue(null, null);
            typeof(DALSettings).GetField("_IsValidDefaultCredential", Any).SetValue(null, false);
        }

        /// <summary>
        /// Runs the start's credential steps of the main form's Shown with this command line. Windows that open are
        /// answered by the action given for their type, others closed; returns their captions and whether the program asked to exit.
        /// </summary>
        static List<string> Start(string[] args, out bool exitRequested, params KeyValuePair<Type, Action<Form>>[] answers)
        {
            var form = TestShell.MainForm;
            CMDline.Parse(args);
            return Run(() =>
            {
                // Command-line and INI settings are loaded before the credentials that depend on
                // them.
                typeof(WelnenixMainForm).GetMethod("LoadGlobalCoreCmdNIniConfigSettings", Any).Invoke(form, null);
                typeof(WelnenixMainForm).GetMethod("LoadCredentials", Any).Invoke(form, null);
            }, out exitRequested, answers);
        }

        static List<string> Run(Action action, out bool exitRequested, params KeyValuePair<Type, Action<Form>>[] answers)
        {
            bool exit = false;
            var captions = TestShell.Invoke(() =>
            {
                // Forms already open count as seen, so only windows the action opens are answered.
                var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                var list = new List<string>();
                var opened = new List<Form>();
                // Cancelling keeps the shell's main form open for later tests; the cancelled
                // Application.Exit call is recorded instead.
                FormClosingEventHandler veto = (s, e) => { if (e.CloseReason == CloseReason.ApplicationExitCall) { exit = true; e.Cancel = true; } };
                TestShell.MainForm.FormClosing += veto;
                // A Windows Forms timer ticks on the UI thread, so it keeps firing in the message
                // loops of the modal dialogs the action opens.
                var timer = new Timer { Interval = 100 };
                var end = DateTime.Now.AddSeconds(60);
                timer.Tick += (s, e) =>
                {
                    if (DateTime.Now > end)   // a dialog that never closes fails the test instead of hanging it
                        foreach (Form f in opened.Where(f => f.Visible)) f.Close();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                    {
                        seen.Add(f);
                        opened.Add(f);
                        list.Add(f.Text);
                        // Answers are matched on the exact form type; a window with no matching
                        // answer is closed.
                        var answer = answers.FirstOrDefault(a => a.Key == f.GetType()).Value ?? (x => x.Close());
                        // Posted so that the tick returns before the answer opens further modal
                        // windows.
                        f.BeginInvoke((Action)(() => answer(f)));
                    }
                };
                timer.Start();
                try { action(); }
                finally { timer.Dispose(); TestShell.MainForm.FormClosing -= veto; }
                return list;
            });
            exitRequested = exit;
            return captions;
        }

        static KeyValuePair<Type, Action<Form>> On<T>(Action<Form> act) { return new KeyValuePair<Type, Action<Form>>(typeof(T), act); }
        static Control C(Form f, string name) { return f.Controls.Find(name, true).Single(); }
        static void Click(Form f, string name) { ((Button)C(f, name)).PerformClick(); }
        /// <summary>
        /// Reads the dialog's private errorProvider1 to get the validation text shown next to a
        /// control.
        /// </summary>
        static string Error(Form f, string control) { return ((ErrorProvider)f.GetType().GetField("errorProvider1", Any).GetValue(f)).GetError(C(f, control)); }

        static void AssertDefaultIsSa()
        {
            Assert.True(DALSettings.IsValidDefaultCredential);
            // The server is expected as this machine's host name, not as
            // SqlServerFixture.ServerName, both in memory and in the UDL file.
            Assert.Equal(new[] { Dns.GetHostName(), SqlServerFixture.SaUser, SqlServerFixture.SaPassword },
                new[] { DALSettings.DefaultCredential.ServerOrServerNInstance, DALSettings.DefaultCredential.User, DALSettings.DefaultCredential.Password });
            var saved = DALSettings.UDLFileCredentials;
            Assert.Equal(new[] { Dns.GetHostName(), SqlServerFixture.SaUser, SqlServerFixture.SaPassword }, new[] { saved.ServerOrServerNInstance, saved.User, saved.Password });
        }

        static bool LogsIn(string login, string password)
        {
            // True only when a query against sys.databases returns a value with this login.
            return DB_Default.Create(new DataType.SQLLoginCredential(SqlServerFixture.ServerName, login, password), 5)
                .RunSQLCommandTextExecuteScalar("SELECT [name] FROM sys.databases").Type == DataType.ESRetValEnum.VALUE_FETCHED;
        }

        [Fact]
        public void CommandLineSaStartPreparesSharedDatabaseAndSetsTheDefault()
        {
            NewProcess();
            bool exit;
            // An empty list means the start opened no window.
            Assert.Empty(Start(_sa, out exit));
            Assert.False(exit);

            AssertDefaultIsSa();
            Assert.Equal(SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME, DB.dbShared.UDL.DataBase);
            var sa = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
            Assert.True(SQLTable.TableExists(sa.WithDatabaseName(SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME), "Practice List"));
            // Each Welnenix SQL login must have a user in the shared database.
            foreach (string login in SQLWelnenixSpec.WelnenixSQLUserNames)
                Assert.True(SQLSecurity.DatabaseUserExists(sa.WithDatabaseName(SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME), login), login);
        }

        [Fact]
        public void WrongCommandLineCredentialsAreRefusedAndTheDefaultStays()
        {
            bool exit;
            Start(_sa, out exit);
            AssertDefaultIsSa();
            byte[] file = File.ReadAllBytes(Files[0]);

            // The wrong password brings up one error box, the default keeps sa and the UDL file
            // keeps the same bytes.
            var windows = Start(new[] { _sa[0], _sa[1], "/Password:wrong" }, out exit);
            Assert.Equal(new[] { "Invalid Credentials Passed In" }, windows);
            Assert.False(exit);
            AssertDefaultIsSa();
            Assert.Equal(file, File.ReadAllBytes(Files[0]));
        }

        [Fact]
        public void FirstStartDialogOkWritesTheFileThatTheNextStartReads()
        {
            // With both files deleted, the start behaves as the first start on this machine;
            // Dispose puts them back.
            foreach (string f in Files) File.Delete(f);
            NewProcess();
            string cancelText = null, emptyServerError = null;
            bool exit;
            var windows = Start(new string[0], out exit, On<ModalSQLDefaultCredentials>(f =>
            {
                cancelText = C(f, "btnCANCEL").Text;
                C(f, "cmbServerOrServerNInstance").Text = "";
                Click(f, "btnOK");
                // OK with an empty server sets this error and leaves the dialog open, so the later
                // steps fill in the same dialog.
                emptyServerError = Error(f, "cmbServerOrServerNInstance");
                C(f, "cmbServerOrServerNInstance").Text = SqlServerFixture.ServerName;
                C(f, "txtUsername").Text = SqlServerFixture.SaUser;
                C(f, "txtPassword").Text = SqlServerFixture.SaPassword;
                Click(f, "btnOK");
            }));
            Assert.Equal(new[] { "Specify Default SQL Credentials" }, windows);
            Assert.Equal("Exit Welnenix", cancelText);
            Assert.Equal("Invalid SQL Server Name", emptyServerError);
            Assert.False(exit);
            AssertDefaultIsSa();

            // The next start reads the file and asks nothing.
            NewProcess();
            // The UDL file written by the dialog supplies the credential, so no window opens.
            Assert.Empty(Start(new string[0], out exit));
            Assert.False(exit);
            AssertDefaultIsSa();

            // F7 shows the dialog with a valid credential too; its Cancel keeps the program and the default.
            windows = Run(() => LytecMainActions.ShowDefaultCredentialDialogIfNeeded(true), out exit,
                On<ModalSQLDefaultCredentials>(f => { cancelText = C(f, "btnCANCEL").Text; Click(f, "btnCANCEL"); }));
            Assert.Equal(new[] { "Specify Default SQL Credentials" }, windows);
            Assert.Equal("Cancel", cancelText);
            Assert.False(exit);
            AssertDefaultIsSa();

            // A server lock saved from the command line holds at the next start: F7 then asks nothing.
            Start(_sa.Concat(new[] { "/CannotChgeSrv", "/SaveCmdLineToIni" }).ToArray(), out exit);
            // A start with no arguments reads the server lock that the previous start saved to the
            // INI file.
            Start(new string[0], out exit);
            Assert.Empty(Run(() => LytecMainActions.ShowDefaultCredentialDialogIfNeeded(true), out exit));
        }

        [Fact]
        public void CancelOnFirstStartExits()
        {
            foreach (string f in Files) File.Delete(f);
            NewProcess();
            bool exit;
            // Cancel on the first start requests exit, and no default or UDL file is left behind.
            var windows = Start(new string[0], out exit, On<ModalSQLDefaultCredentials>(f => Click(f, "btnCANCEL")));
            Assert.Equal(new[] { "Specify Default SQL Credentials" }, windows);
            Assert.True(exit);
            Assert.False(DALSettings.IsDefaultCredentialSet);
            Assert.False(File.Exists(Files[0]));
        }

        [Fact]
        public void LoginsDialogChangesTheReportPasswordAfterSysAdminConfirmation()
        {
            bool exit;
            Start(_sa, out exit);
            var sa = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
            string db = "Logins " + Guid.NewGuid().ToString("N").Substring(0, 8), mismatch = null, newPassword = "N3w:Report";
            Assert.True(SQLWelnenixSpec.PracticeDatabaseCreate(sa, db, sa.Password));
            Assert.True(SQLWelnenixSpec.ExecuteWelnenix_2010_DatabaseTableCreation_Script(sa.WithDatabaseName(db)));
            // Set before opening the practice and cleared in finally, even when the test fails.
            CallIntoLegacyWelnenix.RegisteredUser = "Credential Tests";
            try
            {
                Assert.True(TestShell.Invoke(() => CallIntoLegacyWelnenix.OpenPractice(db)));
                var item = TestShell.Invoke(() => TestShell.RibbonItem("ServerLoginsButton"));
                var windows = Run(item.PerformClick, out exit,
                    On<ModalSQLManageLogins>(f =>
                    {
                        ((ComboBox)C(f, "cmbLogins")).SelectedItem = SQLWelnenixSpec.WELNENIX_REPORT_USER;
                        C(f, "txtNewPassword").Text = newPassword;
                        C(f, "txtPasswordConfirm").Text = "other";
                        Click(f, "btnSetPassword");
                        mismatch = Error(f, "txtPasswordConfirm");
                        C(f, "txtPasswordConfirm").Text = newPassword;
                        Click(f, "btnSetPassword");
                    }),
                    On<ModalConfirmSACredential>(f =>
                    {
                        // A login without SysAdmin rights is refused with the dialog's message; sa passes.
                        C(f, "txtUsername").Text = SQLWelnenixSpec.WELNENIX_REPORT_USER;
                        C(f, "txtPassword").Text = SqlServerFixture.SaPassword;
                        Click(f, "btnOK");
                        C(f, "txtUsername").Text = SqlServerFixture.SaUser;
                        Click(f, "btnOK");
                    }));
                // The SysAdmin check first fails for the report login and then passes for sa,
                // before the success message.
                Assert.Equal(new[] { "Manage Logins", "SQL SysAdmin Authorization", "SQL SysAdmin Authorization Failed", "Login Password Set Successfully" }, windows);
                Assert.Equal("Password and Password Confirmation must Match", mismatch);
                Assert.True(LogsIn(SQLWelnenixSpec.WELNENIX_REPORT_USER, newPassword));
                Assert.False(LogsIn(SQLWelnenixSpec.WELNENIX_REPORT_USER, SqlServerFixture.SaPassword));
            }
            finally
            {
                CallIntoLegacyWelnenix.RegisteredUser = null;
                TestShell.Invoke(() => CallIntoLegacyWelnenix.ClosePractice());
                // Runs even after a failure: sets the report login's password to the sa password
                // again.
                SQLSecurity.SQLServerLoginChangePassword(sa, SQLWelnenixSpec.WELNENIX_REPORT_USER, SqlServerFixture.SaPassword);
            }
        }
    }
}
