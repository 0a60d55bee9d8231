// Stands in for a Microsoft SQL Server instance on port 1433 of this machine: the master store (databases, logins with
// passwords, server role members), database users and procedures, the system procedures and server DDL the
// project uses, and BACKUP/RESTORE as file copies. A named instance has its own data folder and port, which the
// Browser tells clients. Usage: SqlServer.exe <dataFolder> <saPassword> [<instance> <dataFolder> <port>]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using KV = System.Collections.Generic.KeyValuePair<string, object>;

namespace SqlServer
{
    class DbInfo { public string Name, File, Log, DataName, LogName, Access = "MULTI_USER"; public int Id, Cmpt = 100; public byte[] Owner; public DateTime Created; }
    class LoginInfo { public string Name, Pwd, Type, DefaultDb; public int Id; public byte[] Sid; public bool Disabled; public DateTime Created; }

    public class Server
    {
        /// <summary>
        /// A fixed version string that SERVERPROPERTY, sp_server_info and VersionText report,
        /// whatever the host.
        /// </summary>
        public const string Version = "10.50.6000.34";
        public static readonly string VersionText = "Microsoft SQL Server 2008 R2 (SP3) - " + Version + " (stand-in on SQLite)";
        static readonly string[] FixedRoles = { "sysadmin", "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin" };
        static readonly string[] DbRoles = { "db_owner", "db_accessadmin", "db_securityadmin", "db_ddladmin", "", "db_backupoperator", "db_datareader", "db_datawriter", "db_denydatareader", "db_denydatawriter" };

        readonly string folder, instance; readonly int port;
        readonly object L = new object();
        readonly Dictionary<string, LoginInfo> logins = new Dictionary<string, LoginInfo>(StringComparer.OrdinalIgnoreCase);
        readonly List<string[]> members = new List<string[]>();   // role, login
        readonly Dictionary<string, DbInfo> dbs = new Dictionary<string, DbInfo>(StringComparer.OrdinalIgnoreCase);
        readonly List<Session> sessions = new List<Session>();
        TcpListener listener;

        static Server() { Functions.Register(); }

        public Server(string dataFolder, string saPassword, int port = 1433, string instance = null)
        {
            folder = Path.GetFullPath(dataFolder); this.port = port; this.instance = instance;
            Directory.CreateDirectory(folder);
            string master = Path.Combine(folder, "master.mdf");
            bool fresh = !File.Exists(master);
            if (fresh) {
                int id = 3; foreach (var r in FixedRoles) logins[r] = new LoginInfo { Name = r, Type = "R", Id = id, Sid = new[] { (byte)id++ }, Created = DateTime.Now };
                logins["sa"] = new LoginInfo { Name = "sa", Type = "S", Id = 1, Sid = new byte[] { 1 }, DefaultDb = "master", Created = DateTime.Now };
                members.Add(new[] { "sysadmin", "sa" });
                InitDb(master, "master", "mastlog", new byte[] { 1 });
                using (var c = Open(master))
                    Run(c, "CREATE TABLE __logins(name, pwd, type, dflt, id, sid, disabled, created); CREATE TABLE __srvrolemembers(role, member); CREATE TABLE __dbs(name, file, log, dataname, logname, id, cmpt, owner, created, access)");
                dbs["master"] = new DbInfo { Name = "master", File = master, Log = Path.Combine(folder, "mastlog.ldf"), DataName = "master", LogName = "mastlog", Id = 1, Owner = new byte[] { 1 }, Created = DateTime.Now };
                int n = 2;
                foreach (var s in new[] { "tempdb", "model", "msdb" }) {
                    string f = Path.Combine(folder, s + ".mdf"); InitDb(f, s, s + "log", new byte[] { 1 });
                    dbs[s] = new DbInfo { Name = s, File = f, Log = Path.Combine(folder, s + "log.ldf"), DataName = s, LogName = s + "log", Id = n++, Owner = new byte[] { 1 }, Created = DateTime.Now };
                    File.WriteAllBytes(dbs[s].Log, new byte[0]);
                }
                File.WriteAllBytes(dbs["master"].Log, new byte[0]);
            } else Load();
            logins["sa"].Pwd = saPassword;
            Save();
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Any, port);   // all addresses, as SQL Server: the program swaps 127.0.0.1 for the host name
            int on = 1; try { setsockopt((int)listener.Server.Handle, 1, 2, ref on, 4); } catch (Exception) { }   // SO_REUSEADDR alone: Mono's ReuseAddress also sets SO_REUSEPORT
            listener.Start();
            new Thread(() => {
                while (true) {
                    TcpClient c; try { c = listener.AcceptTcpClient(); } catch { return; }
                    c.NoDelay = true; c.LingerState = new LingerOption(true, 0);   // no TIME_WAIT on the port after Stop
                    var s = new Session(this, c);
                    lock (L) sessions.Add(s);
                    new Thread(() => { s.Run(); lock (L) sessions.Remove(s); }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            if (instance != null) Browser.Add(instance, port);
        }

        [System.Runtime.InteropServices.DllImport("libc")] static extern int setsockopt(int fd, int level, int name, ref int value, int len);

        public void Stop()
        {
            if (instance != null) Browser.Remove(instance);
            try { listener.Stop(); } catch { }
            Session[] all; lock (L) all = sessions.ToArray();
            foreach (var s in all) s.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2 || args.Length % 3 != 2) { Console.Error.WriteLine("usage: SqlServer.exe <dataFolder> <saPassword> [<instance> <dataFolder> <port>]..."); Environment.Exit(2); }
            new Server(args[0], args[1]).Start();
            Console.WriteLine("SQL Server stand-in listening on port 1433, data in " + Path.GetFullPath(args[0]));
            for (int i = 2; i < args.Length; i += 3) {
                new Server(args[i + 1], args[1], int.Parse(args[i + 2]), args[i]).Start();
                Console.WriteLine("SQL Server stand-in instance " + args[i] + " listening on port " + args[i + 2] + ", data in " + Path.GetFullPath(args[i + 1]));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        // ---- storage helpers
        internal SqliteConnection Open(string file)
        {
            var c = new SqliteConnection("Data Source=" + file + ";BinaryGUID=False"); c.Open();
            Run(c, "PRAGMA busy_timeout = 15000"); return c;
        }

        static void Run(SqliteConnection c, string sql, params object[] p)
        {
            using (var cmd = new SqliteCommand(sql, c)) { for (int i = 0; i < p.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Engine.Lite(p[i])); cmd.ExecuteNonQuery(); }
        }

        static List<object[]> Q(SqliteConnection c, string sql, params object[] p)
        {
            var l = new List<object[]>();
            using (var cmd = new SqliteCommand(sql, c)) {
                for (int i = 0; i < p.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Engine.Lite(p[i]));
                using (var r = cmd.ExecuteReader()) while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); l.Add(row.Select(v => v is DBNull ? null : v).ToArray()); }
            }
            return l;
        }

        void InitDb(string file, string name, string logName, byte[] owner)
        {
            using (var c = Open(file)) {
                Run(c, "CREATE TABLE IF NOT EXISTS __principals(name TEXT PRIMARY KEY COLLATE NOCASE, id INT, type TEXT, login TEXT COLLATE NOCASE, schema TEXT);" +
                       "CREATE TABLE IF NOT EXISTS __rolemembers(role TEXT COLLATE NOCASE, member TEXT COLLATE NOCASE);" +
                       "CREATE TABLE IF NOT EXISTS __schemas(name TEXT PRIMARY KEY COLLATE NOCASE, id INT, owner TEXT);" +
                       "CREATE TABLE IF NOT EXISTS __perms(grantee TEXT, perm TEXT, obj TEXT, state TEXT);" +
                       "CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT, text TEXT);" +
                       "CREATE TABLE IF NOT EXISTS __meta(k TEXT PRIMARY KEY, v)");
                Run(c, "INSERT OR REPLACE INTO __meta VALUES ('dataname', @p0), ('logname', @p1)", name, logName);
                Run(c, "INSERT OR IGNORE INTO __principals VALUES ('public', 0, 'R', NULL, NULL), ('dbo', 1, 'S', @p0, 'dbo'), ('guest', 2, 'S', NULL, 'guest'), ('INFORMATION_SCHEMA', 3, 'S', NULL, NULL), ('sys', 4, 'S', NULL, NULL)", LoginBySid(owner));
                for (int i = 0; i < DbRoles.Length; i++) if (DbRoles[i] != "") Run(c, "INSERT OR IGNORE INTO __principals VALUES (@p0, @p1, 'R', NULL, NULL)", DbRoles[i], 16384 + i);
                Run(c, "INSERT OR IGNORE INTO __schemas VALUES ('dbo', 1, 'dbo'), ('guest', 2, 'guest'), ('INFORMATION_SCHEMA', 3, 'INFORMATION_SCHEMA'), ('sys', 4, 'sys')");
            }
        }

        void Load()
        {
            using (var c = Open(Path.Combine(folder, "master.mdf"))) {
                foreach (var r in Q(c, "SELECT name, pwd, type, dflt, id, sid, disabled, created FROM __logins"))
                    logins[(string)r[0]] = new LoginInfo { Name = (string)r[0], Pwd = (string)r[1], Type = (string)r[2], DefaultDb = (string)r[3], Id = Convert.ToInt32(r[4]), Sid = (byte[])r[5], Disabled = Convert.ToInt64(r[6]) != 0, Created = DateTime.Parse((string)r[7]) };
                foreach (var r in Q(c, "SELECT role, member FROM __srvrolemembers")) members.Add(new[] { (string)r[0], (string)r[1] });
                foreach (var r in Q(c, "SELECT name, file, log, dataname, logname, id, cmpt, owner, created, access FROM __dbs"))
                    dbs[(string)r[0]] = new DbInfo { Name = (string)r[0], File = (string)r[1], Log = (string)r[2], DataName = (string)r[3], LogName = (string)r[4], Id = Convert.ToInt32(r[5]), Cmpt = Convert.ToInt32(r[6]), Owner = (byte[])r[7], Created = DateTime.Parse((string)r[8]), Access = (string)r[9] };
            }
        }

        void Save()
        {
            lock (L)
                using (var c = Open(dbs["master"].File))
                using (var tx = c.BeginTransaction()) {
                    Run(c, "DELETE FROM __logins; DELETE FROM __srvrolemembers; DELETE FROM __dbs");
                    foreach (var l in logins.Values) Run(c, "INSERT INTO __logins VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)", l.Name, l.Pwd, l.Type, l.DefaultDb, l.Id, l.Sid, l.Disabled, l.Created);
                    foreach (var m in members) Run(c, "INSERT INTO __srvrolemembers VALUES (@p0,@p1)", m[0], m[1]);
                    foreach (var d in dbs.Values) Run(c, "INSERT INTO __dbs VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9)", d.Name, d.File, d.Log, d.DataName, d.LogName, d.Id, d.Cmpt, d.Owner, d.Created, d.Access);
                    tx.Commit();
                }
        }

        static string Host(string p) { return p.Replace('\\', '/'); }
        static string Show(string p) { return p.Replace('/', '\\'); }

        // ---- lookups used by sessions
        internal DbInfo Database(string name) { DbInfo d; lock (L) return name != null && dbs.TryGetValue(name, out d) ? d : null; }
        internal string DbName(int id) { lock (L) return dbs.Values.Where(d => d.Id == id).Select(d => d.Name).FirstOrDefault(); }
        internal bool InRole(string login, string role) { lock (L) return members.Any(m => m[0].Equals(role, StringComparison.OrdinalIgnoreCase) && m[1].Equals(login, StringComparison.OrdinalIgnoreCase)); }
        internal string LoginBySid(byte[] sid) { lock (L) return sid == null ? null : logins.Values.Where(l => l.Sid.SequenceEqual(sid)).Select(l => l.Name).FirstOrDefault(); }
        internal byte[] SidOf(string login) { LoginInfo l; lock (L) return login != null && logins.TryGetValue(login, out l) ? l.Sid : null; }

        internal string CheckLogin(string user, string pwd)
        {
            LoginInfo l; lock (L) logins.TryGetValue(user, out l);
            if (l == null || l.Type != "S" || l.Pwd != pwd) throw new SqlError(18456, "Login failed for user '" + user + "'.", 14);
            if (l.Disabled) throw new SqlError(18470, "Login failed for user '" + user + "'. Reason: The account is disabled.", 14);
            // A login whose default database is missing falls back to master here, whereas SQL
            // Server fails such a login with error 4064 unless the client names another database.
            return Database(l.DefaultDb) != null ? l.DefaultDb : "master";
        }

        internal bool HasAccess(string login, string db)
        {
            var d = Database(db); if (d == null) return false;
            if (InRole(login, "sysadmin") || d.Name == "master" || d.Name == "tempdb" || login.Equals(LoginBySid(d.Owner), StringComparison.OrdinalIgnoreCase)) return true;
            using (var c = Open(d.File)) return Q(c, "SELECT 1 FROM __principals WHERE login = @p0 OR name = 'guest' AND EXISTS (SELECT 1 FROM __perms WHERE grantee = 'guest' AND perm = 'CONNECT')", login).Count > 0;
        }

        internal string UserName(Session s)
        {
            if (InRole(s.Login, "sysadmin")) return "dbo";
            return Q(s.Con, "SELECT name FROM __principals WHERE login = @p0", s.Login).Select(r => (string)r[0]).FirstOrDefault() ?? "guest";
        }

        /// <summary>
        /// Object ids come from a hash of the lower-cased name, masked to 30 bits and offset by
        /// 1000, so they run from 1000 to 1073742823 and equal names get equal ids in every
        /// database; SQL Server assigns ids that do not depend on the name.
        /// </summary>
        static int Hash(string s)
        {
            uint h = 2166136261; foreach (char ch in s.ToLowerInvariant()) { h ^= ch; h *= 16777619; }
            return (int)(h & 0x3FFFFFFF) + 1000;
        }

        // objects of the session's database: tables (U), views (V), procedures (P), functions (FN), triggers (TR)
        List<object[]> Objects(SqliteConnection c)
        {
            var l = Q(c, "SELECT name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE '\\_\\_%' ESCAPE '\\' AND name NOT LIKE 'sqlite%' ORDER BY name");
            l.AddRange(Q(c, "SELECT name, type FROM __procs ORDER BY name"));
            return l;
        }

        internal int? ObjectId(Session s, string name, string type)
        {
            if (name == null) return null;
            string n = name.Split('.').Last().Trim('[', ']');
            if (n.StartsWith("#")) return Q(s.Con, "SELECT 1 FROM sqlite_temp_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", n).Count > 0 ? Hash(n) : (int?)null;
            var parts = name.Split('.'); var db = parts.Length >= 3 ? parts[0].Trim('[', ']') : s.Db;
            Func<SqliteConnection, int?> f = c => Objects(c).Any(o => ((string)o[0]).Equals(n, StringComparison.OrdinalIgnoreCase) && (type == null || type.Trim().Equals((string)o[1], StringComparison.OrdinalIgnoreCase))) ? Hash(n) : (int?)null;
            if (db.Equals(s.Db, StringComparison.OrdinalIgnoreCase)) return f(s.Con);
            var d = Database(db); if (d == null) return null;
            using (var c = Open(d.File)) return f(c);
        }

        // ---- procedures kept in the database
        internal void SaveProc(Session s, string verb, string name, string type, bool ifEx, string text)
        {
            bool exists = Q(s.Con, "SELECT 1 FROM __procs WHERE name = @p0", name).Count > 0;
            string kind = type == "P" ? "procedure" : type == "FN" ? "function" : "trigger";
            if (verb == "DROP") {
                if (!exists && !ifEx) throw new SqlError(3701, "Cannot drop the " + kind + " '" + name + "', because it does not exist or you do not have permission.", 11);
                Run(s.Con, "DELETE FROM __procs WHERE name = @p0", name); return;
            }
            if (verb == "CREATE" && (exists || ObjectId(s, name, null) != null)) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
            if (verb == "ALTER" && !exists) throw new SqlError(208, "Invalid object name '" + name + "'.");
            Run(s.Con, "INSERT OR REPLACE INTO __procs VALUES (@p0, @p1, @p2)", name, type, text);
        }

        internal string ProcText(Session s, string name)
        {
            var r = Q(s.Con, "SELECT text FROM __procs WHERE name = @p0 AND type = 'P'", name.Split('.').Last());
            return r.Count > 0 ? (string)r[0][0] : null;
        }
        internal bool HasProc(Session s, string name) { return ProcText(s, name) != null; }

        // ---- system procedures
        static object A(List<KV> a, int pos, string name)
        {
            foreach (var kv in a) if (kv.Key != null && kv.Key.TrimStart('@').Equals(name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return pos < a.Count && a[pos].Key == null ? a[pos].Value : null;
        }
        static string S(List<KV> a, int pos, string name) { var v = A(a, pos, name); return v == null ? null : Convert.ToString(v, Engine.Inv); }

        internal bool SystemProc(Session s, string name, List<KV> a, Ctx c)
        {
            switch (name.ToLowerInvariant()) {
                case "sp_helpdb": {
                    string n = S(a, 0, "dbname"); DbInfo[] list; lock (L) list = dbs.Values.OrderBy(d => d.Name).ToArray();
                    if (n != null) { var d = Database(n); if (d == null) throw new SqlError(15010, "The database '" + n + "' does not exist. Supply a valid database name. To see available databases, use sys.databases."); list = new[] { d }; }
                    s.SendTable(new[] { "name", "db_size", "owner", "dbid", "created", "status", "compatibility_level" },
                        list.Select(d => new object[] { d.Name, string.Format(Engine.Inv, "{0,13:0.00} MB", Size(d.File) / 1048576.0), LoginBySid(d.Owner), (short)d.Id, d.Created.ToString("MMM dd yyyy", Engine.Inv), "Status=ONLINE, Updateability=READ_WRITE, UserAccess=" + d.Access, (byte)d.Cmpt }).ToList(), c);
                    if (n != null) s.SendTable(new[] { "name", "fileid", "filename", "filegroup", "size", "maxsize", "growth", "usage" },
                        new List<object[]> { new object[] { list[0].DataName, (short)1, Show(list[0].File), "PRIMARY", Size(list[0].File) / 1024 + " KB", "Unlimited", "1024 KB", "data only" },
                                             new object[] { list[0].LogName, (short)2, Show(list[0].Log), null, Size(list[0].Log) / 1024 + " KB", "2147483648 KB", "10%", "log only" } }, c);
                    return true;
                }
                case "sp_attach_db": {
                    string n = S(a, 0, "dbname"); var files = Enumerable.Range(1, 16).Select(k => S(a, k, "filename" + k)).Where(f => f != null).ToList();
                    Attach(n, files.Select(Host).ToList()); return true;
                }
                case "sp_detach_db": {
                    string n = S(a, 0, "dbname"); if (n == "master" || Database(n) == null) throw new SqlError(15010, "The database '" + n + "' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
                    lock (L) dbs.Remove(n); Save(); return true;
                }
                case "sp_dbcmptlevel": {
                    var d = Database(S(a, 0, "dbname")); if (d == null) throw new SqlError(15010, "The database '" + S(a, 0, "dbname") + "' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
                    var lv = A(a, 1, "new_cmptlevel");
                    if (lv == null) { s.Info("The current compatibility level is " + d.Cmpt + "."); return true; }
                    int v = Convert.ToInt32(lv); if (v != 80 && v != 90 && v != 100) throw new SqlError(15048, "Valid values of the database compatibility level are 80, 90, or 100.");
                    d.Cmpt = v; Save(); return true;
                }
                case "sp_addsrvrolemember": case "sp_dropsrvrolemember": {
                    string l = S(a, 0, "loginame"), r = S(a, 1, "rolename");
                    if (!FixedRoles.Contains(r)) throw new SqlError(15412, "'" + r + "' is not a known fixed role.");
                    if (SidOf(l) == null) throw new SqlError(15007, "'" + l + "' is not a valid login or you do not have permission.");
                    lock (L) { members.RemoveAll(m => m[0] == r && m[1].Equals(l, StringComparison.OrdinalIgnoreCase)); if (name.ToLower().Contains("add")) members.Add(new[] { r, logins[l].Name }); }
                    Save(); return true;
                }
                case "sp_addrolemember": case "sp_droprolemember": {
                    string r = S(a, 0, "rolename"), m = S(a, 1, "membername");
                    if (Q(s.Con, "SELECT 1 FROM __principals WHERE name = @p0 AND type = 'R'", r).Count == 0) throw new SqlError(15014, "The role '" + r + "' does not exist in the current database.");
                    if (Q(s.Con, "SELECT 1 FROM __principals WHERE name = @p0", m).Count == 0) throw new SqlError(15410, "User or role '" + m + "' does not exist in this database.");
                    Run(s.Con, "DELETE FROM __rolemembers WHERE role = @p0 AND member = @p1", r, m);
                    if (name.ToLower().Contains("add")) Run(s.Con, "INSERT INTO __rolemembers VALUES (@p0, @p1)", r, m);
                    return true;
                }
                case "sp_changedbowner": {
                    string l = S(a, 0, "loginame"); var sid = SidOf(l);
                    if (sid == null) throw new SqlError(15007, "'" + l + "' is not a valid login or you do not have permission.");
                    if (Q(s.Con, "SELECT 1 FROM __principals WHERE login = @p0 AND name <> 'dbo'", l).Count > 0) throw new SqlError(15110, "The proposed new database owner is already a user or aliased in the database.");
                    Database(s.Db).Owner = sid; Run(s.Con, "UPDATE __principals SET login = @p0 WHERE name = 'dbo'", l); Save(); return true;
                }
                case "sp_change_users_login": {
                    string act = S(a, 0, "Action") ?? "", u = S(a, 1, "UserNamePattern"), l = S(a, 2, "LoginName");
                    if (act.Equals("Report", StringComparison.OrdinalIgnoreCase)) {
                        // UserSID is always an empty binary here, whereas SQL Server reports each
                        // orphaned user's SID.
                        s.SendTable(new[] { "UserName", "UserSID" }, Q(s.Con, "SELECT name, login FROM __principals WHERE type = 'S' AND id > 4 AND login IS NOT NULL").Where(r => SidOf((string)r[1]) == null).Select(r => new object[] { r[0], new byte[0] }).ToList(), c);
                        return true;
                    }
                    if (act.Equals("Auto_Fix", StringComparison.OrdinalIgnoreCase)) l = l ?? u;
                    if (Q(s.Con, "SELECT 1 FROM __principals WHERE name = @p0 AND type = 'S' AND id > 4", u).Count == 0) throw new SqlError(15291, "Terminating this procedure. The User name '" + u + "' is absent or invalid.");
                    if (SidOf(l) == null) throw new SqlError(15291, "Terminating this procedure. The Login name '" + l + "' is absent or invalid.");
                    Run(s.Con, "UPDATE __principals SET login = @p0 WHERE name = @p1", logins[l].Name, u); return true;
                }
                case "sp_server_info": {
                    // Only three attributes are listed, whereas SQL Server's sp_server_info
                    // returns many more.
                    var rows = new List<object[]> { new object[] { 1, "DBMS_NAME", "Microsoft SQL Server" }, new object[] { 2, "DBMS_VER", VersionText }, new object[] { 500, "SYS_SPROC_VERSION", Version } };
                    var id = A(a, 0, "attribute_id");
                    s.SendTable(new[] { "attribute_id", "attribute_name", "attribute_value" }, rows.Where(r => id == null || Convert.ToInt32(id) == (int)r[0]).ToList(), c); return true;
                }
                case "sp_rename": {
                    string o = S(a, 0, "objname"), n = S(a, 1, "newname"), t = S(a, 2, "objtype");
                    var p = o.Split('.').Select(z => z.Trim('[', ']')).Where(z => !z.Equals("dbo", StringComparison.OrdinalIgnoreCase)).ToArray();
                    if (p.Length == 2 || "COLUMN".Equals(t, StringComparison.OrdinalIgnoreCase)) Run(s.Con, "ALTER TABLE " + Engine.Quote(p[0]) + " RENAME COLUMN " + Engine.Quote(p[1]) + " TO " + Engine.Quote(n));
                    else if (ObjectId(s, p[0], "U") != null) Run(s.Con, "ALTER TABLE " + Engine.Quote(p[0]) + " RENAME TO " + Engine.Quote(n));
                    else if (Q(s.Con, "SELECT 1 FROM __procs WHERE name = @p0", p[0]).Count > 0) Run(s.Con, "UPDATE __procs SET name = @p1 WHERE name = @p0", p[0], n);
                    else throw new SqlError(15248, "Either the parameter @objname is ambiguous or the claimed @objtype (" + t + ") is wrong.", 11);
                    s.Info("Caution: Changing any part of an object name could break scripts and stored procedures."); return true;
                }
            }
            return false;
        }

        static long Size(string f) { return f != null && File.Exists(f) ? new FileInfo(f).Length : 0; }

        void Attach(string n, List<string> files)
        {
            if (Database(n) != null) throw new SqlError(1801, "Database '" + n + "' already exists. Choose a different database name.");
            if (files.Count == 0) throw new SqlError(1828, "The logical file name is missing.");
            foreach (var f in files) if (!File.Exists(f)) throw new SqlError(5120, "Unable to open the physical file \"" + Show(f) + "\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
            var data = files[0]; string dn = n, ln = n + "_log";
            try {
                using (var c = Open(data)) foreach (var r in Q(c, "SELECT k, v FROM __meta")) { if ((string)r[0] == "dataname") dn = (string)r[1]; if ((string)r[0] == "logname") ln = (string)r[1]; }
            } catch (SqliteException) { throw new SqlError(5172, "The header for file '" + Show(data) + "' is not a valid database file header."); }
            Register(new DbInfo { Name = n, File = data, Log = files.Count > 1 ? files[1] : Path.ChangeExtension(data, null) + "_log.ldf", DataName = dn, LogName = ln, Owner = SidOf(Session.Cur.Login), Created = DateTime.Now });
        }

        void Register(DbInfo d)
        {
            lock (L) { d.Id = dbs.Count == 0 ? 1 : dbs.Values.Max(x => x.Id) + 1; dbs[d.Name] = d; }
            Save();
        }

        // ---- server DDL
        static Dictionary<string, T> Opts(List<T> x)
        {
            var d = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            foreach (var a in Session.Args(x)) if (a.Count >= 3 && a[1].O("=")) d[a[0].S] = a[2]; else if (a.Count > 0) d[a[0].S] = a.Count > 1 ? a[1] : null;
            return d;
        }

        internal void ServerDdl(Session s, string verb, string what, List<T> x, int i, bool ifEx, Ctx c)
        {
            string name = i - 1 < x.Count && i < x.Count ? x[i].S : null; int w = x.FindIndex(z => z.Is("WITH"));
            var opts = w > 0 ? Opts(x.Skip(w + 1).ToList()) : new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            switch (what) {
                case "DATABASE": {
                    if (verb == "DROP") {
                        foreach (var a in Session.Args(x.Skip(i).ToList())) {
                            var d = Database(a[0].S);
                            if (d == null) { if (ifEx) continue; throw new SqlError(3701, "Cannot drop the database '" + a[0].S + "', because it does not exist or you do not have permission.", 11); }
                            if (d.Id <= 4) throw new SqlError(3708, "Cannot drop the database '" + d.Name + "' because it is a system database.");
                            // Only the calling session's own database counts as in use here; SQL
                            // Server also refuses while any other connection uses the database.
                            if (d.Name.Equals(s.Db, StringComparison.OrdinalIgnoreCase)) throw new SqlError(3702, "Cannot drop database \"" + d.Name + "\" because it is currently in use.");
                            lock (L) dbs.Remove(d.Name); Save();
                            SqliteConnection.ClearAllPools(); File.Delete(d.File); if (d.Log != null) File.Delete(d.Log);
                        }
                        return;
                    }
                    if (verb == "CREATE") { CreateDatabase(s, name, x); return; }
                    var db = Database(name); if (db == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
                    int set = x.FindIndex(z => z.Is("SET")), mod = x.FindIndex(z => z.Is("MODIFY"));
                    if (set > 0) {
                        var o = Opts(x.Skip(set + 1).TakeWhile(z => !z.Is("WITH")).ToList());
                        if (o.ContainsKey("COMPATIBILITY_LEVEL")) db.Cmpt = int.Parse(o["COMPATIBILITY_LEVEL"].S);
                        foreach (var k in new[] { "SINGLE_USER", "MULTI_USER", "RESTRICTED_USER" }) if (o.ContainsKey(k)) db.Access = k;
                    } else if (mod > 0 && x[mod + 1].Is("NAME")) {
                        string nn = x[mod + 3].S; lock (L) { dbs.Remove(db.Name); db.Name = nn; dbs[nn] = db; }
                    }
                    Save(); return;
                }
                case "LOGIN": {
                    LoginInfo l; lock (L) logins.TryGetValue(name, out l);
                    if (verb == "CREATE") {
                        if (l != null) throw new SqlError(15025, "The server principal '" + name + "' already exists.");
                        bool win = x.Any(z => z.Is("WINDOWS"));
                        // A Windows login gets a random SID here, as a SQL login does, whereas SQL
                        // Server takes a Windows login's SID from the Windows account; options
                        // other than PASSWORD and DEFAULT_DATABASE are not read.
                        lock (L) logins[name] = new LoginInfo { Name = name, Type = win ? "U" : "S", Pwd = opts.ContainsKey("PASSWORD") ? opts["PASSWORD"].S : null, DefaultDb = opts.ContainsKey("DEFAULT_DATABASE") ? opts["DEFAULT_DATABASE"].S : "master", Id = logins.Values.Max(z => z.Id) < 256 ? 256 : logins.Values.Max(z => z.Id) + 1, Sid = Guid.NewGuid().ToByteArray(), Created = DateTime.Now };
                        Save(); return;
                    }
                    if (l == null || l.Type == "R") { if (verb == "DROP" && ifEx) return; throw new SqlError(15151, "Cannot " + verb.ToLower() + " the login '" + name + "', because it does not exist or you do not have permission."); }
                    if (verb == "DROP") {
                        if (l.Name == "sa") throw new SqlError(15151, "Cannot drop the login 'sa', because it does not exist or you do not have permission.");
                        lock (L) { if (dbs.Values.Any(d => d.Owner.SequenceEqual(l.Sid))) throw new SqlError(15174, "Login '" + name + "' owns one or more database(s). Change the owner of the database(s) before dropping the login."); logins.Remove(name); members.RemoveAll(m => m[1].Equals(name, StringComparison.OrdinalIgnoreCase)); }
                        Save(); return;
                    }
                    if (opts.ContainsKey("OLD_PASSWORD") && opts["OLD_PASSWORD"].S != l.Pwd) throw new SqlError(15151, "Cannot alter the login '" + name + "', because it does not exist or you do not have permission.");
                    if (opts.ContainsKey("PASSWORD")) l.Pwd = opts["PASSWORD"].S;
                    if (opts.ContainsKey("DEFAULT_DATABASE")) l.DefaultDb = opts["DEFAULT_DATABASE"].S;
                    if (opts.ContainsKey("NAME")) lock (L) { logins.Remove(l.Name); foreach (var m in members) if (m[1] == l.Name) m[1] = opts["NAME"].S; l.Name = opts["NAME"].S; logins[l.Name] = l; }
                    if (x.Count > i + 1 && x[i + 1].Is("ENABLE")) l.Disabled = false;
                    if (x.Count > i + 1 && x[i + 1].Is("DISABLE")) l.Disabled = true;
                    Save(); return;
                }
                case "USER": case "ROLE": {
                    bool exists = Q(s.Con, "SELECT 1 FROM __principals WHERE name = @p0", name).Count > 0;
                    if (verb == "DROP") {
                        if (!exists) { if (ifEx) return; throw new SqlError(15151, "Cannot drop the " + what.ToLower() + " '" + name + "', because it does not exist or you do not have permission."); }
                        if (Q(s.Con, "SELECT 1 FROM __schemas WHERE owner = @p0", name).Count > 0) throw new SqlError(15138, "The database principal owns a schema in the database, and cannot be dropped.");
                        Run(s.Con, "DELETE FROM __principals WHERE name = @p0; DELETE FROM __rolemembers WHERE member = @p0 OR role = @p0", name); return;
                    }
                    int fl = x.FindIndex(z => z.Is("LOGIN"));
                    string login = what == "ROLE" ? null : fl > 0 && fl + 1 < x.Count && x[fl - 1].IsAny("FOR", "FROM") ? x[fl + 1].S : x.Any(z => z.Is("WITHOUT")) ? null : name;
                    if (verb == "ALTER") {
                        if (!exists) throw new SqlError(15151, "Cannot alter the user '" + name + "', because it does not exist or you do not have permission.");
                        if (opts.ContainsKey("LOGIN")) Run(s.Con, "UPDATE __principals SET login = @p0 WHERE name = @p1", opts["LOGIN"].S, name);
                        if (opts.ContainsKey("DEFAULT_SCHEMA")) Run(s.Con, "UPDATE __principals SET schema = @p0 WHERE name = @p1", opts["DEFAULT_SCHEMA"].S, name);
                        return;
                    }
                    if (exists) throw new SqlError(15023, "User, group, or role '" + name + "' already exists in the current database.");
                    if (login != null && SidOf(login) == null) throw new SqlError(15007, "'" + login + "' is not a valid login or you do not have permission.");
                    if (login != null && Q(s.Con, "SELECT 1 FROM __principals WHERE login = @p0", login).Count > 0) throw new SqlError(15063, "The login already has an account under a different user name.");
                    Run(s.Con, "INSERT INTO __principals VALUES (@p0, (SELECT max(id) + 1 FROM __principals WHERE id < 16384), @p1, @p2, @p3)", name, what == "ROLE" ? "R" : "S", login, opts.ContainsKey("DEFAULT_SCHEMA") ? opts["DEFAULT_SCHEMA"].S : what == "ROLE" ? null : "dbo");
                    return;
                }
                case "SCHEMA": {
                    bool exists = Q(s.Con, "SELECT 1 FROM __schemas WHERE name = @p0", name).Count > 0;
                    if (verb == "DROP") { if (!exists) { if (ifEx) return; throw new SqlError(15151, "Cannot drop the schema '" + name + "', because it does not exist or you do not have permission."); } Run(s.Con, "DELETE FROM __schemas WHERE name = @p0", name); return; }
                    if (exists) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
                    int au = x.FindIndex(z => z.Is("AUTHORIZATION"));
                    Run(s.Con, "INSERT INTO __schemas VALUES (@p0, (SELECT max(id) + 1 FROM __schemas), @p1)", name, au > 0 ? x[au + 1].S : "dbo");
                    return;
                }
                case "AUTHORIZATION": {   // ALTER AUTHORIZATION ON DATABASE::[db] TO [login]
                    int to = x.FindIndex(z => z.Is("TO")); string l = x[to + 1].S;
                    if (x[i + 1].Is("DATABASE")) {
                        var d = Database(x[to - 1].S); if (d == null) throw new SqlError(911, "Database '" + x[to - 1].S + "' does not exist. Make sure that the name is entered correctly.");
                        var sid = SidOf(l); if (sid == null) throw new SqlError(15151, "Cannot find the principal '" + l + "', because it does not exist or you do not have permission.");
                        d.Owner = sid; Save();
                        using (var cn = Open(d.File)) Run(cn, "UPDATE __principals SET login = @p0 WHERE name = 'dbo'", logins[l].Name);
                    }
                    return;
                }
            }
            throw new SqlError(343, "Unknown object type '" + what + "' used in a CREATE, DROP, or ALTER statement.", 15);
        }

        void CreateDatabase(Session s, string name, List<T> x)
        {
            if (Database(name) != null) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
            var files = new List<string[]>();   // logical name, path
            for (int k = 0; k < x.Count; k++)
                if (x[k].O("(") && k > 0 && x[k - 1].IsAny("ON", ",")) {
                    var o = Opts(x.GetRange(k, Session.Match(x, k) - k + 1));
                    files.Add(new[] { o.ContainsKey("NAME") ? o["NAME"].S : null, o.ContainsKey("FILENAME") ? Host(o["FILENAME"].S) : null });
                }
            string data = files.Count > 0 && files[0][1] != null ? files[0][1] : Path.Combine(folder, name + ".mdf");
            string log = files.Count > 1 && files[1][1] != null ? files[1][1] : Path.Combine(Path.GetDirectoryName(data), name + "_log.ldf");
            bool attach = x.Any(z => z.Is("FOR")) && x.Any(z => z.Is("ATTACH"));
            if (attach) { Attach(name, new List<string> { data, log }); return; }
            foreach (var f in new[] { data, log }) {
                var e = !Directory.Exists(Path.GetDirectoryName(f)) ? new SqlError(5123, "CREATE FILE encountered operating system error 3(The system cannot find the path specified.) while attempting to open or create the physical file '" + Show(f) + "'.")
                      : File.Exists(f) ? new SqlError(5170, "Cannot create file '" + Show(f) + "' because it already exists. Change the file path or the file name, and retry the operation.") : null;
                if (e != null) { e.Data["also"] = new SqlError(1802, "CREATE DATABASE failed. Some file names listed could not be created. Check related errors."); throw e; }
            }
            var owner = SidOf(s.Login);
            InitDb(data, files.Count > 0 && files[0][0] != null ? files[0][0] : name, files.Count > 1 && files[1][0] != null ? files[1][0] : name + "_log", owner);
            File.WriteAllBytes(log, new byte[0]);
            Register(new DbInfo { Name = name, File = data, Log = log, DataName = files.Count > 0 && files[0][0] != null ? files[0][0] : name, LogName = files.Count > 1 && files[1][0] != null ? files[1][0] : name + "_log", Owner = owner, Created = DateTime.Now });
        }

        internal void Grant(Session s, List<T> x)
        {
            int to = x.FindIndex(z => z.IsAny("TO", "FROM")), on = x.FindIndex(z => z.Is("ON"));
            if (to < 0) throw new SqlError(102, "Incorrect syntax near '" + x.Last().S + "'.", 15);
            string obj = on > 0 ? string.Join("", x.Skip(on + 1).Take(to - on - 1).Select(z => z.S)) : null;
            var perms = Session.Args(x.Skip(1).Take((on > 0 ? on : to) - 1).ToList()).Select(p => string.Join(" ", p.Select(z => z.S.ToUpperInvariant())));
            foreach (var g in Session.Args(x.Skip(to + 1).TakeWhile(z => !z.Is("WITH") && !z.Is("CASCADE")).ToList())) {
                if (Q(s.Con, "SELECT 1 FROM __principals WHERE name = @p0", g[0].S).Count == 0) throw new SqlError(15151, "Cannot find the user '" + g[0].S + "', because it does not exist or you do not have permission.");
                foreach (var p in perms) {
                    Run(s.Con, "DELETE FROM __perms WHERE grantee = @p0 AND perm = @p1 AND ifnull(obj, '') = ifnull(@p2, '')", g[0].S, p, obj);
                    if (!x[0].Is("REVOKE")) Run(s.Con, "INSERT INTO __perms VALUES (@p0, @p1, @p2, @p3)", g[0].S, p, obj, x[0].S.ToUpperInvariant());
                }
            }
        }

        // BACKUP DATABASE [d] TO DISK = 'f' ... / RESTORE FILELISTONLY FROM DISK = 'f' / RESTORE DATABASE [d] FROM DISK = 'f' WITH MOVE 'l' TO 'p', REPLACE
        internal void BackupRestore(Session s, List<T> x, Ctx c)
        {
            int disk = x.FindIndex(z => z.Is("DISK")); string file = Host(x[disk + 2].S);
            var moves = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int k = 0; k + 3 < x.Count; k++) if (x[k].Is("MOVE")) moves[x[k + 1].S] = Host(x[k + 3].S);
            if (x[0].Is("BACKUP")) {
                var d = Database(x[2].S); if (d == null) throw new SqlError(911, "Database '" + x[2].S + "' does not exist. Make sure that the name is entered correctly.");
                if (!Directory.Exists(Path.GetDirectoryName(file))) throw new SqlError(3201, "Cannot open backup device '" + Show(file) + "'. Operating system error 3(The system cannot find the path specified.).");
                // An existing backup file is replaced here, whereas SQL Server by default appends
                // a new backup set to it unless WITH INIT or FORMAT is given.
                if (File.Exists(file)) File.Delete(file);
                // The backup is a plain SQLite copy made by VACUUM INTO, not SQL Server's backup
                // format.
                using (var cn = Open(d.File)) Run(cn, "VACUUM INTO @p0", file);
                s.Info("BACKUP DATABASE successfully processed."); return;
            }
            if (!File.Exists(file)) { var e = new SqlError(3201, "Cannot open backup device '" + Show(file) + "'. Operating system error 2(The system cannot find the file specified.)."); e.Data["also"] = new SqlError(3013, "RESTORE is terminating abnormally."); throw e; }
            string dn = null, ln = null;
            using (var cn = Open(file)) foreach (var r in Q(cn, "SELECT k, v FROM __meta")) { if ((string)r[0] == "dataname") dn = (string)r[1]; if ((string)r[0] == "logname") ln = (string)r[1]; }
            if (x[1].Is("FILELISTONLY")) {
                // Returns seven columns, fewer than SQL Server's RESTORE FILELISTONLY result set.
                s.SendTable(new[] { "LogicalName", "PhysicalName", "Type", "FileGroupName", "Size", "MaxSize", "FileId" },
                    new List<object[]> { new object[] { dn, Show(file), "D", "PRIMARY", Size(file), 35184372080640L, 1L }, new object[] { ln, Show(Path.ChangeExtension(file, null) + "_log.ldf"), "L", null, 0L, 2199023255552L, 2L } }, c);
                return;
            }
            string name = x[2].S; var old = Database(name);
            if (old != null && !x.Any(z => z.Is("REPLACE"))) throw new SqlError(3159, "The tail of the log for the database \"" + name + "\" has not been backed up. Use BACKUP LOG WITH NORECOVERY to back up the log if it contains work you do not want to lose, or use the WITH REPLACE or WITH STOPAT clause of the RESTORE statement to just overwrite the contents of the log.");
            // As with DROP DATABASE, only the calling session's database counts as in use here,
            // whereas SQL Server also refuses while other connections use it.
            if (old != null && old.Name.Equals(s.Db, StringComparison.OrdinalIgnoreCase)) throw new SqlError(3101, "Exclusive access could not be obtained because the database is in use.");
            string data = moves.ContainsKey(dn ?? "") ? moves[dn] : old != null ? old.File : Path.Combine(folder, name + ".mdf");
            string log = moves.ContainsKey(ln ?? "") ? moves[ln] : old != null ? old.Log : Path.Combine(folder, name + "_log.ldf");
            SqliteConnection.ClearAllPools();
            File.Copy(file, data, true); File.WriteAllBytes(log, new byte[0]);
            if (old != null) { old.File = data; old.Log = log; Save(); }
            else Register(new DbInfo { Name = name, File = data, Log = log, DataName = dn, LogName = ln, Owner = SidOf(s.Login), Created = DateTime.Now });
            s.Info("RESTORE DATABASE successfully processed.");
        }

        // ---- catalog rows (columns as in Session.CatalogCols)
        internal List<object[]> Catalog(Session s, string view, string dbName)
        {
            var r = new List<object[]>();
            DbInfo[] ds; LoginInfo[] ls; string[][] ms;
            lock (L) { ds = dbs.Values.OrderBy(d => d.Id).ToArray(); ls = logins.Values.OrderBy(l => l.Id).ToArray(); ms = members.ToArray(); }
            Func<string, string> desc = t => t == "R" ? "SERVER_ROLE" : t == "U" ? "WINDOWS_LOGIN" : "SQL_LOGIN";
            switch (view) {
                case "sys.databases": return ds.Select(d => new object[] { d.Name, d.Id, d.Owner, d.Created, d.Cmpt, "SQL_Latin1_General_CP1_CI_AS", d.Access, "ONLINE" }).ToList();
                case "sysdatabases": return ds.Select(d => new object[] { d.Name, d.Id, d.Owner, d.Created, d.Cmpt, Show(d.File) }).ToList();
                case "sys.server_principals": return ls.Select(l => new object[] { l.Name, l.Id, l.Sid, l.Type, desc(l.Type), l.Disabled, l.Created, l.DefaultDb }).ToList();
                case "sys.sql_logins": return ls.Where(l => l.Type == "S").Select(l => new object[] { l.Name, l.Id, l.Sid, l.Type, desc(l.Type), l.Disabled, l.Created, l.DefaultDb, false, false }).ToList();
                case "sys.dm_tran_locks": {
                    Session[] all; lock (L) all = sessions.ToArray();
                    foreach (var x in all.Where(z => z.Db != null)) {
                        var d = Database(x.Db); if (d == null) continue;
                        r.Add(new object[] { x.Spid, d.Id, 0, "DATABASE", "S" });
                        lock (x.TxTables) r.AddRange(x.TxTables.Select(t => new object[] { x.Spid, d.Id, (long)Hash(t), "OBJECT", "IX" }));
                    }
                    return r;
                }
                case "sys.server_role_members": return ms.Where(m => logins.ContainsKey(m[0]) && logins.ContainsKey(m[1])).Select(m => new object[] { logins[m[0]].Id, logins[m[1]].Id }).ToList();
            }
            var db = Database(dbName); if (db == null) throw new SqlError(208, "Invalid object name '" + view + "'.");
            if (view == "sysfiles")
                return new List<object[]> { new object[] { 1, 1, Size(db.File) / 8192, -1, 10, 2, db.DataName, Show(db.File) }, new object[] { 2, 0, Size(db.Log) / 8192, -1, 10, 0x42, db.LogName, Show(db.Log) } };
            bool own = db.Name.Equals(s.Db, StringComparison.OrdinalIgnoreCase);
            var c = own ? s.Con : Open(db.File);
            try {
                var pr = Q(c, "SELECT name, id, type, login, schema FROM __principals ORDER BY id");
                Func<string, object> pid = n => pr.Where(p => ((string)p[0]).Equals(n, StringComparison.OrdinalIgnoreCase)).Select(p => p[1]).FirstOrDefault();
                var objs = Objects(c);
                Func<string, string> odesc = t => t == "U" ? "USER_TABLE" : t == "V" ? "VIEW" : t == "P" ? "SQL_STORED_PROCEDURE" : t == "FN" ? "SQL_SCALAR_FUNCTION" : "SQL_TRIGGER";
                Func<string, IEnumerable<object[]>> objRows = t => objs.Where(o => t == null || (string)o[1] == t).Select(o => new object[] { o[0], Hash((string)o[0]), 1, 0, o[1], odesc((string)o[1]), false });
                Func<IEnumerable<object[]>> cols = () => objs.Where(o => (string)o[1] == "U" || (string)o[1] == "V").SelectMany(o => Q(c, "SELECT cid, name, type, \"notnull\", dflt_value, pk FROM pragma_table_info(@p0)", o[0]).Select(p => new[] { o[0], o[1] }.Concat(p).ToArray()));
                switch (view) {
                    case "sys.database_principals": return pr.Select(p => new object[] { p[0], p[1], p[2], (string)p[2] == "R" ? "DATABASE_ROLE" : "SQL_USER", p[4], SidOf((string)p[3]), Convert.ToInt32(p[1]) >= 16384 }).ToList();
                    case "sys.objects": return objRows(null).ToList();
                    case "sys.tables": return objRows("U").ToList();
                    case "sys.views": return objRows("V").ToList();
                    case "sys.procedures": return objRows("P").ToList();
                    case "sys.triggers": return objRows("TR").ToList();
                    case "sysobjects": return objs.Select(o => new object[] { o[0], Hash((string)o[0]), o[1], 1, o[1], 0 }).ToList();
                    case "information_schema.tables": return objs.Where(o => (string)o[1] == "U" || (string)o[1] == "V").Select(o => new object[] { db.Name, "dbo", o[0], (string)o[1] == "U" ? "BASE TABLE" : "VIEW" }).ToList();
                    case "sys.indexes": return Q(c, "SELECT tbl_name, name, sql FROM sqlite_master WHERE type = 'index' AND tbl_name NOT LIKE '\\_\\_%' ESCAPE '\\'").Select((x, k) => new object[] { Hash((string)x[0]), ((string)x[1]).Substring(((string)x[1]).IndexOf('.') + 1), k + 2, x[2] == null || ((string)x[2]).Contains("UNIQUE"), x[2] == null }).ToList();
                }
                var cl = cols().ToList();
                Func<object, string> bt = t => ((string)t ?? "").Split('(')[0].Trim().ToLowerInvariant() == "integer" ? "int" : ((string)t ?? "").Split('(')[0].Trim().ToLowerInvariant();
                Func<object, int?> len = t => { var m = System.Text.RegularExpressions.Regex.Match((string)t ?? "", @"\((-?\d+)"); return m.Success && ((string)t).ToLower().Contains("char") || m.Success && ((string)t).ToLower().Contains("binary") ? int.Parse(m.Groups[1].Value) : ((string)t ?? "").ToLower().Contains("text") ? 2147483647 : (int?)null; };
                switch (view) {
                    case "information_schema.columns": return cl.Select(p => new object[] { db.Name, "dbo", p[0], p[3], Convert.ToInt32(p[2]) + 1, p[6], Convert.ToInt64(p[5]) == 0 ? "YES" : "NO", bt(p[4]), len(p[4]), null, null }).ToList();
                }
            } finally { if (!own) c.Dispose(); }
            throw new SqlError(208, "Invalid object name '" + view + "'.");
        }
    }
}
