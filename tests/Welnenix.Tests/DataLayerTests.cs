/*
 * Checks the data-access layer without a database server. The encrypted credential file is
 * written, read back, and refused when altered or plain. The name and password validators accept
 * and refuse given inputs. Commands sent to a host that can't be reached come back as failed
 * results. The credential tests share one file at the program's default path, and
 * WithCredentialFile keeps its former bytes and puts them back after each test.
 */
using System;
using System.IO;
using System.Text;
using Welnenix.DataAccessLayer;
using Welnenix.Platform;
using Xunit;

namespace Welnenix.Tests
{
    public class DataLayerTests
    {
        /// <summary>Runs body with ServerCredential.udl saved away and restored afterwards, as the program (internal caller).</summary>
        private static void WithCredentialFile(Action<string> body)
        {
            // The flag is static and is not reset here, so it stays set for later tests in the
            // same process.
            SecureDAL.ForceInternal = true;
            string path = DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH;
            // null records that no file existed, so the finally block deletes what the test wrote
            // instead of restoring bytes.
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try { body(path); }
            finally
            {
                // Runs even when an assertion inside body throws, so a failing test still leaves
                // the file as it found it.
                if (saved != null) File.WriteAllBytes(path, saved);
                else if (File.Exists(path)) File.Delete(path);
            }
        }

        [Fact]
        public void CredentialFileWrittenEncryptedAndReadBack()
        {
            WithCredentialFile(path =>
            {
                var udl = new UDL { ServerOrServerNInstance = @"MYHOST\SQLEXPRESS", Username = "sa", Password = "p@ss word!" };
                Assert.True(UDL.UDLWriteOutToToFile(path, udl));

                // The file is read as UTF-16 text. Neither the password nor the connection-string
                // keyword shows in it, and each of its three non-empty lines decrypts on its own,
                // the first giving the header.
                string raw = File.ReadAllText(path, Encoding.Unicode);
                Assert.DoesNotContain("p@ss", raw);
                Assert.DoesNotContain("Data Source", raw);
                string[] lines = raw.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(3, lines.Length);
                Assert.Equal("[oledb]", Encryption.DecryptText(lines[0]));

                UDL back = UDL.UDLReadInFromFile(path);
                Assert.Equal(@"MYHOST\SQLEXPRESS", back.ServerOrServerNInstance);
                Assert.Equal("sa", back.Username);
                Assert.Equal("p@ss word!", back.Password);
                // UDLFileCredentials reads the same default path, so it sees the file just
                // written. Instance is the part after the backslash: MYHOST\SQLEXPRESS gives
                // SQLEXPRESS.
                var cred = DALSettings.UDLFileCredentials;
                Assert.Equal("p@ss word!", cred.Password);
                Assert.Equal("SQLEXPRESS", cred.Instance);
            });
        }

        [Fact]
        public void AlteredOrPlainCredentialFileReadsAsNotSet()
        {
            WithCredentialFile(path =>
            {
                Assert.True(UDL.UDLWriteOutToToFile(path, new UDL { ServerOrServerNInstance = "MYHOST", Username = "sa", Password = "secret" }));
                string[] lines = File.ReadAllLines(path, Encoding.Unicode);
                char[] c = lines[2].ToCharArray();
                // Swaps one character of the third line: an 'A' becomes 'B' and anything else
                // becomes 'A', so the line always changes. A file with one altered character reads
                // as null rather than throwing.
                c[30] = c[30] == 'A' ? 'B' : 'A';
                lines[2] = new string(c);
                File.WriteAllLines(path, lines, Encoding.Unicode);
                Assert.Null(UDL.UDLReadInFromFile(path));

                // A plain, unencrypted file in the usual layout is refused the same way, so only
                // the encrypted form is read.
                File.WriteAllText(path, "[oledb]\r\nProvider=SQLOLEDB.1;Data Source=MYHOST;User ID=sa;Password=secret;\r\n", Encoding.Unicode);
                Assert.Null(UDL.UDLReadInFromFile(path));
            });
        }

        /// <summary>
        /// A host alone passes, as does a host and instance split by one backslash. A trailing or
        /// second backslash and a comma with a port fail. An 18-letter instance passes and 19
        /// letters fail. '$' passes in an instance but '.' does not, though a host may hold '.' and
        /// '-'. The empty string fails.
        /// </summary>
        [Theory]
        [InlineData("MYHOST", true)]
        [InlineData(@"MYHOST\SQLEXPRESS", true)]
        [InlineData("my-host.local", true)]
        [InlineData(@"MYHOST\", false)]
        [InlineData(@"A\B\C", false)]
        [InlineData("MYHOST,1433", false)]
        [InlineData(@"MYHOST\ABCDEFGHIJKLMNOPQR", true)]
        [InlineData(@"MYHOST\ABCDEFGHIJKLMNOPQRS", false)]
        [InlineData(@"MYHOST\MSSQL$X", true)]
        [InlineData(@"MYHOST\MS.SQL", false)]
        [InlineData("", false)]
        public void ServerAndInstanceNames(string name, bool valid)
        {
            Assert.Equal(valid, DataTypeValidation.IsValidServerOrServerNInstanceName(name));
        }

        [Fact]
        public void DatabaseAndLoginNames()
        {
            Assert.True(DataTypeValidation.IsValidDatabaseName("Welnenix SharedData"));
            // 127 characters pass and 128 fail; a space is allowed but a tab is not. The
            // default-database check is case-sensitive.
            Assert.True(DataTypeValidation.IsValidDatabaseName(new string('d', 127)));
            Assert.False(DataTypeValidation.IsValidDatabaseName(new string('d', 128)));
            Assert.False(DataTypeValidation.IsValidDatabaseName(""));
            Assert.False(DataTypeValidation.IsValidDatabaseName("Clinic\t1"));
            Assert.True(DataTypeValidation.IsSQLDefaultDatabase("master"));
            Assert.False(DataTypeValidation.IsSQLDefaultDatabase("Master"));
            Assert.False(DataTypeValidation.IsSQLDefaultDatabase("1"));

            // ':' and '@' pass in a password while ';' and '=' are refused, as are '.' in a user
            // name and an empty name.
            Assert.True(DataTypeValidation.IsValidUserCredential("Report", "p@ss:w"));
            Assert.False(DataTypeValidation.IsValidUserName("a.b"));
            Assert.False(DataTypeValidation.IsValidUserName(""));
            Assert.False(DataTypeValidation.IsValidPassword("a;b"));
            Assert.False(DataTypeValidation.IsValidPassword("a=b"));
        }

        [Fact]
        public void FailedCommandComesBackAsResultWithErrors()
        {
            SecureDAL.ForceInternal = true;
            // Hosts under .invalid never resolve, so each of the three calls fails at connect and
            // must hand back a FAILED result instead of throwing.
            var db = DB_Default.Create(new DataType.SQLLoginCredential("nohost.invalid", "sa", "secret"), 2);

            DataType.ESRetVal es = db.RunSQLCommandTextExecuteScalar("SELECT 1");
            DataType.NQRetVal nq = db.RunSQLCommandTextExecuteNonQuery_SP("sp_detach_db", "dbname", "x");
            DataType.DSRetVal ds = db.RunSQLTextFillDataSet("SELECT [name] FROM sys.databases");

            Assert.Equal(DataType.ESRetValEnum.FAILED, es.Type);
            Assert.Equal(DataType.NQRetValEnum.FAILED, nq.Type);
            Assert.Equal(DataType.DSRetValEnum.FAILED, ds.Type);
            Assert.NotEmpty(es.ErrorMsg);
            Assert.NotNull(nq.GetAllErrorNumbers);
            Assert.False(nq.IsValidValue);
            Assert.Null(ds.GetRows);
        }
    }
}
