// Stands in for the product's setup and for an installation of the legacy application, on the SQL Server stand-in:
//   tutorial <dataFolder> <saPassword>   puts "Welnenix Tutorial.dat" / "_log.ldf" into the instance's data folder: a
//                                        practice made by the program's New Practice steps, then detached.
//   legacy <dataFolder> <saPassword> <practice database>...   makes the legacy instance WELNENIX_SQL: those practices,
//                                        the legacy security login with the data layer's own password constant, the
//                                        master login "Welnenix User" (sysadmin, a new random password) and that
//                                        password in "Welnenix User Logins".[Login Password] for WelnenixLegacyCore.
// It serves the data folder itself on a free port of 127.0.0.1 while it works, so the folder's instance must not be
// running. Its data-layer calls act as the program does (SecureDAL), as the tests do: it holds the sa password.
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using static Welnenix.DataAccessLayer.DataType;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace WelnenixSetup
{
    public static class Setup
    {
        const string LOGINS_DATABASE = "Welnenix User Logins";

        static int Main(string[] args)
        {
            if (args.Length < 3 || (args[0] != "tutorial" && args[0] != "legacy") || (args[0] == "legacy") != (args.Length > 3))
            {
                Console.Error.WriteLine("usage: WelnenixSetup.exe tutorial <dataFolder> <saPassword> | legacy <dataFolder> <saPassword> <practice database>...");
                return 2;
            }
            typeof(SecureDAL).GetProperty("ForceInternal", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var server = new SqlServer.Server(args[1], args[2], port);
            server.Start();
            try
            {
                var sa = new SQLLoginCredential("127.0.0.1," + port, "sa", args[2]);
                if (args[0] == "tutorial" ? Tutorial(sa) : Legacy(sa, args.Skip(3).ToArray()))
                    return 0;
                Console.Error.WriteLine("WelnenixSetup " + args[0] + " failed");
                return 1;
            }
            finally
            {
                SqlConnection.ClearAllPools();
                server.Stop();
            }
        }

        /// <summary>The tutorial practice made and detached, leaving its files in the data folder.</summary>
        public static bool Tutorial(SQLLoginCredential sa)
        {
            string db = SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME;
            bool made = Practice(sa, db);
            // A database in use can't be detached.
            SqlConnection.ClearAllPools();
            return made && SQLDatabase.DatabaseDettach(sa, db);
        }

        /// <summary>The legacy instance's logins, login store and practices, on the instance of the sa credential.</summary>
        public static bool Legacy(SQLLoginCredential sa, string[] practices)
        {
            string security = Core.Hidden("WELNENIX_LEGACY_SECURITY_USER_NAME"), master = SQLWelnenixSpec.WELNENIX_LEGACY_MASTER_USER_NAME;
            if (!SQLSecurity.SQLServerLoginExists(sa, security) && !SQLSecurity.SQLServerLoginAdd(sa, security, Core.Hidden("WELNENIX_LEGACY_SECURITY_USER_PASSWORD")))
                return false;
            if (!SQLDatabase.DatabaseExists(sa, LOGINS_DATABASE))
            {
                var logins = sa.WithDatabaseName(LOGINS_DATABASE);
                string password = Guid.NewGuid().ToString("N");
                if (!SQLDatabase.DatabaseCreate(sa, LOGINS_DATABASE, "", false) || !SQLSecurity.DatabaseUserAdd(logins, security, security)
                    || !SQLSecurity.SQLServerLoginAdd(sa, master, password) || !SQLSecurity.SQLServerLoginRoleAdd(sa, master, SQLServerRole.sysadmin))
                    return false;
                var store = DB_Default.Create(logins);
                if (store.RunSQLCommandTextExecuteNonQuery("CREATE TABLE [Login Password] ([Login Name] nvarchar(128) NOT NULL PRIMARY KEY, [Password] nvarchar(128) NOT NULL)").Type == NQRetValEnum.FAILED
                    || store.RunSQLCommandTextExecuteNonQuery("INSERT INTO [Login Password] ([Login Name], [Password]) VALUES (@name, @password)", "name", master, "password", password).Type == NQRetValEnum.FAILED)
                    return false;
            }
            return practices.All(db => SQLDatabase.DatabaseExists(sa, db) || Practice(sa, db));
        }

        /// <summary>The database steps of New Practice (ModalNewPractice.CreatePractice), without the Practice List entry.</summary>
        static bool Practice(SQLLoginCredential sa, string db)
        {
            var dbc = sa.WithDatabaseName(db);
            return SQLWelnenixSpec.PracticeDatabaseCreate(sa, db, sa.Password) && SQLWelnenixSpec.ExecuteWelnenix_2010_DatabaseTableCreation_Script(dbc)
                && SQLWelnenixSpec.ExecuteWelnenix_2011_BuildViews_Script(dbc) && SQLWelnenixSpec.ExecuteConversion_2011_Update_Script(dbc, string.Empty, null);
        }
    }
}
