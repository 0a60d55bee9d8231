using System;
using System.Data.SqlClient;
using System.IO;
using Xunit;

// The program's state is static (credentials, open practice, main form), so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welnenix.Tests
{
    /// <summary>Tests in [Collection("Database")] or [Collection("Shell")] share one SQL Server stand-in on 127.0.0.1:1433
    /// with a fresh data folder, started by the first collection that needs it and stopped after the last.</summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<SqlServerFixture> { }

    /// <summary>Tests that show windows share the main form; it is built first, so that its thread is the first UI
    /// thread of the process, which Mono's WinForms hands asynchronous continuations to.</summary>
    [CollectionDefinition("Shell")]
    public class ShellCollection : ICollectionFixture<SqlServerFixture>, ICollectionFixture<ShellFixture> { }

    public class ShellFixture
    {
        public ShellFixture() { TestShell.Invoke(() => TestShell.MainForm.Handle); }
    }

    public class SqlServerFixture : IDisposable
    {
        public const string ServerName = "127.0.0.1", SaUser = "sa", SaPassword = "StandIn1sa";
        private static readonly object s_Lock = new object();
        private static int s_Users;
        private static SqlServer.Server s_Server;
        private static string s_DataFolder;

        public string DataFolder { get { return s_DataFolder; } }

        public SqlServerFixture()
        {
            lock (s_Lock)
            {
                if (s_Users == 0)
                {
                    s_DataFolder = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
                    s_Server = new SqlServer.Server(s_DataFolder, SaPassword);
                    s_Server.Start();
                }
                s_Users++;
            }
        }

        public void Dispose()
        {
            lock (s_Lock)
            {
                if (--s_Users > 0)
                    return;
                SqlConnection.ClearAllPools();
                s_Server.Stop();
                try { Directory.Delete(s_DataFolder, true); } catch (IOException) { }
            }
        }
    }
}
