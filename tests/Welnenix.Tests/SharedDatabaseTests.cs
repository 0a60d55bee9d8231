using System;
using System.Linq;
using Welnenix.DataAccessLayer;
using Xunit;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace Welnenix.Tests
{
    /// <summary>The embedded SQL scripts, run by SQLWelnenixSpec on the SQL Server stand-in.</summary>
    [Collection("Database")]
    public class SharedDatabaseTests
    {
        /// <summary>
        /// Built again for each test, since xUnit makes a new instance of the class per test.
        /// </summary>
        private readonly DataType.SQLLoginCredential _sa;

        public SharedDatabaseTests()
        {
            // Static and shared with every other test, set here as the Setup tool sets it through
            // reflection, so data-layer calls take the same path there and here.
            SecureDAL.ForceInternal = true;
            _sa = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
        }

        /// <summary>
        /// Reads the version stored for one script name, a dotted string such as "18.008.001", so
        /// it is compared as text.
        /// </summary>
        private static string ScriptVersion(DB_Default db, string script)
        {
            return db.RunSQLCommandTextExecuteScalar("SELECT [Script Version] FROM [dbo].[SQLScriptVersioning] WHERE [Script Name] = @n", "n", script).Value;
        }

        [Fact]
        public void InstanceCheckPreparesSharedDatabaseAndLoginsThenFindsItUpToDate()
        {
            Assert.True(SQLWelnenixSpec.CheckSQLInstanceForWelnenixUse(_sa));

            var shared = _sa.WithDatabaseName(SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME);
            // The table or login name is the assertion message, so a failure says which one is
            // missing.
            foreach (string table in new[] { "Practice List", "Logged In User", "SQLScriptVersioning" })
                Assert.True(SQLTable.TableExists(shared, table), table);
            foreach (string login in SQLWelnenixSpec.WelnenixSQLUserNames)
            {
                Assert.True(SQLSecurity.SQLServerLoginExists(_sa, login), login);
                Assert.True(SQLSecurity.DatabaseUserExists(shared, login), login);
            }
            var db = DB_Default.Create(shared);
            // Fresh instance check: the Practice List script is recorded at version 18.008.001.
            Assert.Equal("18.008.001", ScriptVersion(db, "Practice List"));

            // The Report login gets the sa password and reads the practice list.
            var report = new DataType.SQLLoginWithDBCredential(SqlServerFixture.ServerName, SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME, SQLWelnenixSpec.WELNENIX_REPORT_USER, SqlServerFixture.SaPassword);
            Assert.NotEqual(DataType.DSRetValEnum.FAILED, DB_Default.Create(report).RunSQLTextFillDataSet("SELECT [Practice Name], [Last Opened Date], [Database Name] FROM [dbo].[Practice List]").Type);

            // A second start finds the tables up to date and keeps their rows.
            string dbName = "Kept " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A random database name keeps this row apart from any other row in Practice List, so
            // the lookup below finds only this one.
            Assert.NotEqual(DataType.NQRetValEnum.FAILED, db.RunSQLCommandTextExecuteNonQuery(
                "INSERT INTO [dbo].[Practice List] ([Practice Name], [Last Opened Date], [Database Name]) VALUES (@p, GETDATE(), @d)", "p", "Kept Practice", "d", dbName).Type);
            // The second run must report success and must not rebuild the tables; the inserted row
            // surviving, with its practice name, shows that.
            Assert.True(SQLWelnenixSpec.CheckSQLInstanceForWelnenixUse(_sa));
            Assert.Equal("18.008.001", ScriptVersion(db, "Logged In User"));
            Assert.Equal("Kept Practice", WelnenixSpecPracticeName(db, dbName));
        }

        private static string WelnenixSpecPracticeName(DB_Default db, string dbName)
        {
            return db.RunSQLCommandTextExecuteScalar("SELECT [Practice Name] FROM [dbo].[Practice List] WHERE [Database Name] = @d", "d", dbName).Value;
        }

        [Fact]
        public void NewPracticeDatabaseHasTheTablesTheProgramReads()
        {
            // The steps of ModalNewPractice.CreatePractice.
            string name = "Practice " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A random name, so the new database never collides with one already on the shared
            // server.
            Assert.True(SQLWelnenixSpec.PracticeDatabaseCreate(_sa, name, _sa.Password));
            var practice = _sa.WithDatabaseName(name);
            Assert.True(SQLWelnenixSpec.ExecuteWelnenix_2010_DatabaseTableCreation_Script(practice));
            Assert.True(SQLWelnenixSpec.ExecuteWelnenix_2011_BuildViews_Script(practice));
            Assert.True(SQLWelnenixSpec.ExecuteConversion_2011_Update_Script(practice, string.Empty, null));
            Assert.True(SQLWelnenixSpec.Perform_WelnenixUser_DB_WorkArroundScripts(practice));

            Assert.True(WelnenixSpec.IsValidPracticeDBQuickCheck(_sa, name));
            Assert.Equal("18.021", DB_Default.Create(practice).RunSQLCommandTextExecuteScalar("SELECT [Version] FROM [NDCWelnenix Version] WHERE [Version] = '18.021'").Value);

            // The WELNENIX_USER connection settings are process-wide; the old value is saved here
            // and put back in finally, so later tests get it back even when an assertion fails.
            UDL before = DB.GetUDL(DB_Database.WELNENIX_USER);
            DB.SetUDL(DB_Database.WELNENIX_USER, new UDL { ServerOrServerNInstance = SqlServerFixture.ServerName, DataBase = name, Username = SqlServerFixture.SaUser, Password = SqlServerFixture.SaPassword });
            try
            {
                Assert.Equal(8, WelnenixCon.S_FldLen("Diagnosis", "Code"));
                Assert.Empty(PelvoNor.Insurance.EnumAll());
                Assert.True(PelvoNor.ObjectStorage.Save("ARTool2.OptionModel", "LastFilter", "u1", "u1", "{}"));
                Assert.Equal("{}", PelvoNor.ObjectStorage.Load("ARTool2.OptionModel", "LastFilter", "u1"));
                Assert.True(ValleRia.BusinessLogic.RemittanceList.InsertNewItemIntoRemittanceList("12.50", "2024-01-02", "1", "", "", "CONF1", "CC", "VISA", "SALE", "", "", ""));
                // The list comes back as semicolon-separated text, starting with row id 1 and the
                // amount and date inserted above.
                Assert.StartsWith("1;12.50;2024-01-02;", ValleRia.BusinessLogic.RemittanceList.RetrieveRemittanceList());
                using (var con = new WelnenixCon())
                using (DbStmt s = con.NewStmt())
                {
                    s.AddPar("user", "u1");
                    s.ExecSp("sp_PatientAging");
                    Assert.False(s.Open("select * from PendingPatient order by [Assigned Provider], [Last Name], [First Name], [Middle Name], ApptDate, IntakeDate"));
                    // A diagnosis with no ICD-9 code or description is inserted.
                    new PelvoNor.Diagnosis("A00", "Cholera", null, null, "A00.9", "Cholera, unspecified", 0).Insert(con, false);
                    // Looked up by the ICD-10 code with no ICD-9 code, this finds the diagnosis
                    // inserted just above.
                    Assert.Equal("A00", PelvoNor.Diagnosis.FindFirstByICD(con, null, "A00.9").Code);
                }
            }
            finally
            {
                DB.SetUDL(DB_Database.WELNENIX_USER, before);
            }
        }
    }
}
