/*
 * Enrols a new practice for AutoRemind through its dialog and checks what the enrolment stores and
 * what a later launch opens. OpenNewPractice builds a practice database and selects it.
 * ModalDriver answers the enroll dialog, first with an empty password and then with a full one.
 * The test then checks the EDI Receiver row and the addresses FakeBrowser recorded. The
 * constructor installs FakeBrowser and runs FrmCreator's static constructor before the test body.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ValleRia.Forms;
using ValleRia.Modules.AutoRemind;
using Welnenix.DataAccessLayer;
using Welnenix.Platform;
using Xunit;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace Welnenix.Tests
{
    [Collection("Shell")]
    public class AutoRemindTests
    {
        public AutoRemindTests()
        {
            FakeBrowser.Install();
            // RunClassConstructor makes the runtime run FrmCreator's static constructor now; it
            // runs at most once per process.
            RuntimeHelpers.RunClassConstructor(typeof(FrmCreator).TypeHandle);
        }

        /// <summary>
        /// A new practice database made as the New Practice dialog makes it, selected as the user database. DB.SetUDL, not
        /// DALSettings.DefaultCredential, whose setter swaps 127.0.0.1 for the host name (under Mono here not this machine's loopback).
        /// </summary>
        static void OpenNewPractice()
        {
            SecureDAL.ForceInternal = true;
            var credential = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
            // Eight hex digits of a new Guid keep each run's database name distinct.
            string db = "AutoRemind " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The steps run in order: database, tables, views, update script. Each one is
            // asserted, so a failure stops the test before the UDL is set.
            Assert.True(SQLWelnenixSpec.PracticeDatabaseCreate(credential, db, credential.Password));
            var dbCredential = credential.WithDatabaseName(db);
            Assert.True(SQLWelnenixSpec.ExecuteWelnenix_2010_DatabaseTableCreation_Script(dbCredential));
            Assert.True(SQLWelnenixSpec.ExecuteWelnenix_2011_BuildViews_Script(dbCredential));
            Assert.True(SQLWelnenixSpec.ExecuteConversion_2011_Update_Script(dbCredential, string.Empty, null));
            var udl = new UDL();
            udl.Parse(string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}", SqlServerFixture.ServerName, db, SqlServerFixture.SaUser, SqlServerFixture.SaPassword));
            DB.SetUDL(DB_Database.WELNENIX_USER, udl);
        }

        [Fact]
        public void EnrollingStoresTheRowAndTheNextLaunchOpensTheAddressWithItsCredentials()
        {
            OpenNewPractice();
            bool refused = false;
            ModalDriver.Run("EnrollDlgView", f =>
            {
                // An empty password is refused: the error box is closed and the dialog stays open.
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                // The click on OK blocks inside the error box's modal loop. This timer still ticks
                // on the UI thread there, closes every box captioned "Error" and records the
                // refusal.
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x != f && x.Text == "Error").ToList()) { refused = true; box.Close(); }
                };
                closer.Start();
                f.Controls.Find("UserIdCtl", true).Single().Text = "clinic7";
                ModalDriver.Click(f, "OkButton");
                // Disposed once the refusal is handled, so that it cannot close boxes the second
                // click shows.
                closer.Dispose();
                Assert.True(f.Visible);
                f.Controls.Find("PasswordCtl", true).Single().Text = "s3cret";
                ModalDriver.Click(f, "OkButton");
            }, () => { AutoRemindModel.Launch(); return 0; });
            Assert.True(refused);

            using (var con = new WelnenixCon())
            using (var s = con.NewStmt())
            {
                Assert.True(s.Open("select [Name], [Submitter ID 1], [Submit Password 1], [URL] from [EDI Receiver] where [Code] = 'AUTOREMND'"));
                Assert.Equal(new[] { "AutoRemind", "clinic7", "s3cret", AutoRemindModel.EdiReceiverUrl },
                    new[] { s.S("Name"), s.S("Submitter ID 1"), s.S("Submit Password 1"), s.S("URL") });
            }

            // A stored enrolment must skip the dialog; the handler throws if the dialog shows
            // again.
            ModalDriver.Run("EnrollDlgView", f => { throw new InvalidOperationException("enroll dialog shown again"); },
                () => { ValleRiaCallback.LaunchAutoRemindForPatient("CH0001 "); return 0; });
            string url = AutoRemindModel.EdiReceiverUrl + "/#/?system=dralerex&username=clinic7&password=s3cret&remotepatientid=";
            // Two addresses: the enrolment launch with an empty patient id, then the patient
            // launch with the chart number, its trailing space gone.
            Assert.Equal(new[] { url + "&remoteappointmentid=", url + "CH0001&remoteappointmentid=" },
                FakeBrowser.Opened(AutoRemindModel.EdiReceiverUrl, 2));
        }
    }
}
