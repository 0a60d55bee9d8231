/*
 * Runs the data-access layer against a live SQL Server named by SqlServerFixture, logged in as its
 * administrator. Most tests make their own database under a random name through NewDatabase. They
 * then work in it through DbCon and DbStmt or through DB_Default, and check returned counts, rows,
 * error numbers and transaction outcome. The Database collection keeps these tests from running in
 * parallel with each other.
 */
using System;
using Welnenix.DataAccessLayer;
using Xunit;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace Welnenix.Tests
{
    [Collection("Database")]
    public class DatabaseTests
    {
        private readonly DataType.SQLLoginCredential _sa;

        public DatabaseTests()
        {
            // xUnit builds a new instance for each test, so the flag and the credential are set
            // before every one.
            SecureDAL.ForceInternal = true;
            _sa = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
        }

        private static DbCon Connect(string db)
        {
            return new DbCon("System.Data.SqlClient", string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}",
                SqlServerFixture.ServerName, db, SqlServerFixture.SaUser, SqlServerFixture.SaPassword));
        }

        private string NewDatabase()
        {
            // Eight hex digits of a fresh GUID keep names from colliding between runs. The space
            // means every statement must bracket the name.
            string name = "Clinic " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(SQLDatabase.DatabaseCreate(_sa, name, "", false));
            return name;
        }

        [Fact]
        public void ConnectionCheckNeedsRightPasswordAndSysadmin()
        {
            Assert.True(SQLGeneral.SQLServerCheckConnectionNCredential(_sa, 5));
            Assert.False(SQLGeneral.SQLServerCheckConnectionNCredential(new DataType.SQLLoginCredential(SqlServerFixture.ServerName, "sa", "wrong1"), 5));

            Assert.True(SQLSecurity.SQLServerLoginAdd(_sa, "clerk", "Clerk1pw"));
            var clerk = new DataType.SQLLoginCredential(SqlServerFixture.ServerName, "clerk", "Clerk1pw");
            // The clerk login can connect and read sys.databases, yet the check still fails, so
            // passing it takes more than a working login.
            Assert.Equal(DataType.ESRetValEnum.VALUE_FETCHED, DB_Default.Create(clerk).RunSQLCommandTextExecuteScalar("SELECT [name] FROM sys.databases").Type);
            Assert.False(SQLGeneral.SQLServerCheckConnectionNCredential(clerk, 5));
        }

        [Fact]
        public void DatabaseExistsOnceCreated()
        {
            string name = "Practice " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.False(SQLDatabase.DatabaseExists(_sa, name));
            Assert.True(SQLDatabase.DatabaseCreate(_sa, name, "", false));
            Assert.True(SQLDatabase.DatabaseExists(_sa, name));
        }

        [Fact]
        public void CreateOverLeftoverFilesAttachesThem()
        {
            string name = NewDatabase();
            using (DbCon con = Connect(name))
            using (DbStmt s = con.NewStmt())
            {
                s.Exec("CREATE TABLE [Kept]([Val] varchar(10))");
                s.Insert("Kept", "Val", "still here");
            }
            // Pooled connections to the database stay open after Dispose; clearing them lets the
            // detach go through.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            string path;
            Assert.True(SQLGeneral.SQLServerDefaultPath(_sa, name, out path));
            Assert.True(SQLDatabase.DatabaseDettach(_sa, name));
            Assert.False(SQLDatabase.DatabaseExists(_sa, name));

            // A plain CREATE DATABASE placing data and log files, named after the database, in the
            // default folder fails while the detached files are there. The result carries both
            // error numbers.
            DataType.NQRetVal failed = DB_Default.Create(_sa).RunSQLCommandTextExecuteNonQuery(
                string.Format("CREATE DATABASE [{0}] ON (NAME = [{0}_dat], FILENAME = '{1}\\{0}.dat') LOG ON (NAME = [{0}_log], FILENAME = '{1}\\{0}_log.ldf')", name, path));
            Assert.Equal(DataType.NQRetValEnum.FAILED, failed.Type);
            Assert.Contains(5170, failed.GetAllErrorNumbers);
            Assert.Contains(1802, failed.GetAllErrorNumbers);

            // With its last argument true, DatabaseCreate over the same folder succeeds, and the
            // row written before the detach reads back.
            Assert.True(SQLDatabase.DatabaseCreate(_sa, name, path, true));
            using (DbCon con = Connect(name))
            using (DbStmt s = con.OpenStmt("SELECT [Val] FROM [Kept]"))
                Assert.Equal("still here", s.S("Val"));
        }

        [Fact]
        public void FailingStatementErrorNumberReachesResult()
        {
            string name = NewDatabase();
            // Creating a database that already exists fails, and the server's error number is
            // among the result's numbers. A query for a missing table in the new database does the
            // same through a DataSet.
            DataType.NQRetVal nq = DB_Default.Create(_sa).RunSQLCommandTextExecuteNonQuery("CREATE DATABASE [" + name + "]");
            Assert.Equal(DataType.NQRetValEnum.FAILED, nq.Type);
            Assert.Contains(1801, nq.GetAllErrorNumbers);

            var inDb = new DataType.SQLLoginWithDBCredential(SqlServerFixture.ServerName, name, SqlServerFixture.SaUser, SqlServerFixture.SaPassword);
            Assert.Contains(208, DB_Default.Create(inDb).RunSQLTextFillDataSet("SELECT * FROM [No Such Table]").GetAllErrorNumbers);
        }

        [Fact]
        public void StatementsWithParameters()
        {
            string name = NewDatabase();
            using (DbCon con = Connect(name))
            using (DbStmt s = con.NewStmt())
            {
                // CREATE TABLE affects no rows, so Exec returns -1. Insert takes the table, then
                // column and value pairs, and returns the rows written.
                Assert.Equal(-1, s.Exec("CREATE TABLE [Font Setting]([ID] int IDENTITY(1,1) PRIMARY KEY, [Report Section] varchar(30) NOT NULL, [Size] int NULL, [Changed] datetime NULL)"));
                Assert.Equal(1, s.Insert("Font Setting", "Report Section", "Title", "Size", 140, "Changed", new DateTime(2021, 3, 4, 5, 6, 7)));
                Assert.Equal(1, s.Insert("Font Setting", "Report Section", "Detail", "Size", 90, "Changed", DBNull.Value));
                // The column marked with '*' picks the row. The Detail row gets Size 100 although
                // the value was given as 'detail'.
                Assert.Equal(1, s.Update("Font Setting", "Size", 100, "*Report Section", "detail"));

                s.AddPar("min", 95);
                // @min is 95, so both rows match, Title (140) before Detail (100). After Open, the
                // first Read stays on the first row and each later Read moves on, giving two true
                // calls, then false.
                Assert.True(s.Open("SELECT TOP 5 [ID], [Report Section], [Size], [Changed] FROM [dbo].[Font Setting] WHERE [Size] >= @min ORDER BY [Size] DESC"));
                Assert.True(s.Read());
                Assert.Equal("Title", s.S("Report Section"));
                Assert.Equal(140, s.I("Size"));
                Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), s.T("Changed"));
                Assert.True(s.Read());
                // Detail was the second insert, so its identity is 2. Its Changed was written as
                // DBNull.Value and reads back as null.
                Assert.Equal(2, s.I("ID"));
                Assert.Equal(100, s.I("Size"));
                Assert.True(s.IsNull("Changed"));
                Assert.False(s.Read());

                s.AddPar("sec", "TITLE");
                // 'TITLE' matches 'Title' and removes that row; a separate connection then finds
                // one row left.
                Assert.Equal(1, s.Exec("DELETE FROM [Font Setting] WHERE [Report Section] = @sec"));
                Assert.Equal(1, DB_Default.Create(new DataType.SQLLoginWithDBCredential(SqlServerFixture.ServerName, name, SqlServerFixture.SaUser, SqlServerFixture.SaPassword))
                    .RunSQLTextFillDataSet("SELECT [ID] FROM [Font Setting]").GetRows.Count);
            }
        }

        [Fact]
        public void TransactionNotEndedRollsBack()
        {
            string name = NewDatabase();
            using (DbCon con = Connect(name))
            using (DbStmt s = con.NewStmt())
            {
                s.Exec("CREATE TABLE [ObjectStorage]([Id] int IDENTITY(1,1) PRIMARY KEY, [Name] varchar(50))");
                // A DbTran disposed without End(true) undoes its insert. The statement was made
                // before either transaction, yet its inserts run inside them.
                using (new DbTran(con))
                    s.Insert("ObjectStorage", "Name", "dropped");
                using (var tr = new DbTran(con))
                {
                    s.Insert("ObjectStorage", "Name", "kept");
                    tr.End(true);
                }
                // S reads the row that Open positions on, the first Read stays there and the
                // second finds no more, so exactly one row, 'kept', survived.
                Assert.True(s.Open("SELECT [Name] FROM [ObjectStorage]"));
                Assert.Equal("kept", s.S("Name"));
                Assert.True(s.Read());
                Assert.False(s.Read());
            }
        }
    }
}
