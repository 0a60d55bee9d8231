// Stands in for SQL Server's statement execution: the T-SQL the project's code and scripts send, run per
// connection on SQLite (one file per database), with #temp tables, variables, procedures and transactions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServer
{
    partial class Session
    {
        internal SqliteConnection Con;
        internal string Db, LoginDb;
        internal bool InTx, NoCount;
        internal int TranCount, RowCount, ErrorNo, Spid;
        internal readonly HashSet<string> TxTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, string[]> prepared = new Dictionary<int, string[]>();
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        [ThreadStatic] internal static Session Cur;
        Ctx top;

        // ---- database context
        internal void Use(string name, bool atLogin = false)
        {
            var d = srv.Database(name);
            if (d == null) throw atLogin ? new SqlError(4060, "Cannot open database \"" + name + "\" requested by the login. The login failed.", 11) : new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (!srv.HasAccess(Login, d.Name)) throw atLogin ? new SqlError(4060, "Cannot open database \"" + name + "\" requested by the login. The login failed.", 11) : new SqlError(916, "The server principal \"" + Login + "\" is not able to access the database \"" + d.Name + "\" under the current security context.", 14);
            // SQL Server accepts USE inside an open transaction. This stub instead throws error
            // 3902, a number SQL Server uses for a COMMIT that has no matching BEGIN.
            if (InTx) throw new SqlError(3902, "USE is not allowed inside a transaction here.");
            string old = Db;
            CloseDb(); Con = srv.Open(d.File); Db = d.Name; attached.Clear();
            if (atLogin) LoginDb = d.Name;
            DbChanged(Db, old ?? "");
        }

        internal void CloseDb() { if (Con != null) { try { Con.Dispose(); } catch { } Con = null; InTx = false; TranCount = 0; } }

        void Reset()
        {
            CloseDb(); NoCount = false; prepared.Clear();
            string old = Db; Db = null;
            try { Use(srv.Database(LoginDb) != null ? LoginDb : "master"); } catch (SqlError) { Use("master"); }
            EnvB(18, new byte[0], new byte[0]);
        }

        internal void Exec0(string sql) { using (var c = new SqliteCommand(sql, Con)) c.ExecuteNonQuery(); }

        // ---- entry points
        void Batch(string sql)
        {
            RunText(sql, new Ctx(), false);
            Done(0xFD, 0, 0, 0);
        }

        internal void RunText(string sql, Ctx c, bool inProc)
        {
            var prev = top; top = c; c.Proc = inProc; Cur = this;
            try { RunList(Engine.Parse(Engine.Lex(sql)), c); }
            finally { top = prev; }
        }

        void RunRpc(string name, List<KeyValuePair<string, object>> pars, List<bool> outs)
        {
            Cur = this;
            var c = new Ctx { Proc = true };
            int status = 0; string[] prep = null; int handle = 0;
            try {
                Func<int, object> P = k => k < pars.Count ? pars[k].Value : null;
                Action<int> bind = k => { for (; k < pars.Count; k++) c.V[pars[k].Key] = pars[k].Value; };
                switch (name.ToLowerInvariant()) {
                    case "#10": case "sp_executesql": bind(2); RunText(Convert.ToString(P(0)), c, true); break;
                    case "#11": case "#13":
                        handle = prepared.Count + 1; prepared[handle] = prep = new[] { Convert.ToString(P(1)), Convert.ToString(P(2)) };
                        if (name == "#13") { bind(3); RunText(prep[1], c, true); }
                        break;
                    case "#12": {
                        if (!prepared.TryGetValue(Convert.ToInt32(P(0)), out prep)) throw new SqlError(8179, "Could not find prepared statement with handle " + P(0) + ".");
                        bind(1); RunText(prep[1], c, true); prep = null; break;
                    }
                    case "#15": prepared.Remove(Convert.ToInt32(P(0))); break;
                    default: {
                        var args = pars.Select(p => new KeyValuePair<string, object>(p.Key, p.Value)).ToList();
                        status = CallProc(name, args, c, outs);
                        break;
                    }
                }
            } catch (Exception ex) when (!(ex is Attention)) {
                var e = ex as SqlError ?? new SqlError(50000, ex.Message); ErrAll(e);
                B(0x79); I32(status); Done(0xFE, 2, 0, 0); return;
            }
            B(0x79); I32(status);
            if (prep != null) ReturnValue(pars[0].Key, handle);
            else if (!name.StartsWith("#") && !name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                for (int k = 0; k < pars.Count; k++) if (outs[k]) ReturnValue(pars[k].Key, c.V.ContainsKey(pars[k].Key) ? c.V[pars[k].Key] : null);
            Done(0xFE, 0, 0, 0);
        }

        // ---- control flow
        void RunList(List<St> l, Ctx c) { foreach (var s in l) { if (AttnPending()) throw new Attention(); Run(s, c); if (c.Flow != 0) return; } }

        void Run(St s, Ctx c)
        {
            switch (s.Kind) {
                case "IF": if (Cond(s.X, c)) RunList(s.Body, c); else if (s.Else != null) RunList(s.Else, c); return;
                case "WHILE":
                    while (Cond(s.X, c)) { RunList(s.Body, c); if (c.Flow == 2) { c.Flow = 0; break; } if (c.Flow == 3) c.Flow = 0; if (c.Flow == 1) return; }
                    return;
                case "BLOCK": RunList(s.Body, c); return;
                case "TRY":
                    try { RunList(s.Body, c); } catch (SqlError e) { ErrorNo = e.Number; c.V["@@error_message"] = e.Message; if (s.Else != null) RunList(s.Else, c); }
                    return;
            }
            Simple(s.X, c);
        }

        bool Cond(List<T> x, Ctx c) { return Convert.ToInt64(Scalar("SELECT CASE WHEN " + Tr(x, c) + " THEN 1 ELSE 0 END", c)) == 1; }

        internal object Eval(List<T> x, Ctx c)
        {
            if (x.Count == 1 && x[0].K == 's') return x[0].S;
            if (x.Count == 1 && x[0].K == 'v' && !x[0].S.StartsWith("@@")) return c.V.ContainsKey(x[0].S) ? c.V[x[0].S] : null;
            var v = Scalar("SELECT " + Tr(x, c), c); return v is DBNull ? null : v;
        }

        // ---- running SQLite statements
        internal SqliteCommand Cmd(string sql, Ctx c)
        {
            var cmd = new SqliteCommand(sql, Con);
            foreach (var n in used) { object v; c.V.TryGetValue(n, out v); cmd.Parameters.AddWithValue(n.ToLowerInvariant(), Engine.Lite(v)); }
            used.Clear(); return cmd;
        }

        object Scalar(string sql, Ctx c) { using (var cmd = Cmd(sql, c)) return Lite(() => cmd.ExecuteScalar()); }

        int NonQuery(string sql, Ctx c) { using (var cmd = Cmd(sql, c)) return Lite(() => cmd.ExecuteNonQuery()); }

        static R Lite<R>(Func<R> f)
        {
            try { return f(); } catch (SqliteException e) { throw Translate(e.Message); }
        }

        static SqlError Translate(string m)
        {
            string s = m.Replace("\r", "").Split('\n').Last().Trim(); System.Text.RegularExpressions.Match x;
            if ((x = System.Text.RegularExpressions.Regex.Match(s, "no such table: (?:\\w+\\.)?(.*)")).Success) return new SqlError(208, "Invalid object name '" + x.Groups[1].Value + "'.");
            if ((x = System.Text.RegularExpressions.Regex.Match(s, "no such column: (.*)")).Success) return new SqlError(207, "Invalid column name '" + x.Groups[1].Value + "'.");
            if ((x = System.Text.RegularExpressions.Regex.Match(s, "(?:table|view|index) (.*) already exists")).Success) return new SqlError(2714, "There is already an object named '" + x.Groups[1].Value.Trim('[', ']', '"') + "' in the database.");
            if (s.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + s + ").", 14);
            if (s.Contains("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into column '" + s.Split('.').Last() + "'; column does not allow nulls.");
            if (s.Contains("no such function")) return new SqlError(195, "'" + s.Split(':').Last().Trim() + "' is not a recognized built-in function name.", 15);
            if (s.Contains("syntax error") || s.Contains("incomplete input")) return new SqlError(102, "Incorrect syntax: " + s, 15);
            if (s.Contains("locked") || s.Contains("busy")) return new SqlError(1222, "Lock request time out period exceeded.");
            return new SqlError(50000, s);
        }

        internal void SendTable(Col[] cols, List<object[]> rows, Ctx c)
        {
            SendColumns(cols); foreach (var r in rows) SendRow(cols, r);
            RowCount = rows.Count; DoneStmt(c, 0xC1, rows.Count);
        }

        internal void SendTable(string[] names, List<object[]> rows, Ctx c)
        {
            SendTable(names.Select((n, i) => Engine.Describe(n, rows, null, i)).ToArray(), rows, c);
        }

        internal void DoneStmt(Ctx c, int cmd, long count) { Done(c.Proc ? 0xFF : 0xFD, NoCount ? 1 : 0x11, cmd, count); }

        void Query(string sql, Ctx c)
        {
            using (var cmd = Cmd(sql, c)) {
                Col[] cols; var rows = new List<object[]>(); string[] decl;
                Lite(() => {
                    using (var r = cmd.ExecuteReader()) {
                        int n = r.FieldCount; decl = new string[n]; var names = new string[n];
                        for (int i = 0; i < n; i++) { names[i] = r.GetName(i); decl[i] = r.GetDataTypeName(i); }
                        while (r.Read()) { var row = new object[n]; for (int i = 0; i < n; i++) { try { row[i] = r.GetValue(i); } catch { row[i] = Convert.ToString(r.GetValue(i)); } } rows.Add(row); }
                        cols = names.Select((nm, i) => Engine.Describe(Clean(nm, decl[i], sql), rows, decl[i], i)).ToArray();
                        SendTable(cols, rows, c);
                    }
                    return 0;
                });
            }
        }

        // SQLite names an unaliased expression after its text; SQL Server leaves it unnamed
        static string Clean(string n, string decl, string sql)
        {
            return string.IsNullOrEmpty(decl) && (n.Contains(" ") || n.Contains("(")) && !sql.Contains("[" + n + "]") && !sql.Contains("'" + n + "'") ? "" : n;
        }

        List<object[]> Rows(string sql, Ctx c, out string[] names)
        {
            var rows = new List<object[]>(); string[] nm = null;
            using (var cmd = Cmd(sql, c))
                Lite(() => {
                    using (var r = cmd.ExecuteReader()) {
                        nm = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
                        while (r.Read()) { var row = new object[r.FieldCount]; for (int i = 0; i < row.Length; i++) { try { row[i] = r.GetValue(i); } catch { row[i] = null; } } rows.Add(row); }
                    }
                    return 0;
                });
            names = nm; return rows;
        }

        // ---- statements
        void Simple(List<T> x, Ctx c)
        {
            if (x.Count == 0) return;
            string k = x[0].U;
            switch (k) {
                case "SELECT": case "WITH": Select(x, c); return;
                case "INSERT": case "UPDATE": case "DELETE": case "TRUNCATE": Dml(x, c); return;
                case "CREATE": case "ALTER": case "DROP": Ddl(x, c); return;
                case "DECLARE": Declare(x, c); return;
                case "SET": Set(x, c); return;
                case "EXEC": case "EXECUTE": ExecStmt(x, c); return;
                case "USE": Use(x[1].S); return;
                case "BEGIN": TxBegin(); return;
                case "COMMIT": TxEnd(true); return;
                // In this stub, ROLLBACK always undoes the whole transaction, even when it names a
                // savepoint. SQL Server rolls back only to the named savepoint and keeps the
                // transaction open.
                case "ROLLBACK": if (InTx) TranCount = 1; TxEnd(false); return;
                // SAVE TRANSACTION sets no savepoint here, unlike SQL Server. GO is a client batch
                // separator that SQL Server itself rejects as incorrect syntax, but this stub
                // accepts and skips it.
                case "SAVE": case "GO": return;
                case "PRINT": Info(Convert.ToString(Eval(x.Skip(1).ToList(), c), Engine.Inv)); return;
                case "RETURN": if (x.Count > 1) c.Ret = Convert.ToInt32(Eval(x.Skip(1).ToList(), c)); c.Flow = 1; return;
                case "BREAK": c.Flow = 2; return;
                case "CONTINUE": c.Flow = 3; return;
                case "RAISERROR": case "THROW": {
                    var a = Args(x.Skip(1).ToList());
                    if (k == "THROW") throw new SqlError(Convert.ToInt32(Eval(a[0], c)), Convert.ToString(Eval(a[1], c)));
                    // SQL Server requires the severity and state arguments and fills %s and %d
                    // placeholders from the arguments that follow. This stub treats severity as
                    // optional with a default of 16, ignores state and any further arguments, and
                    // sends the message text unchanged.
                    string msg = Convert.ToString(Eval(a[0], c)); int sev = a.Count > 1 ? Convert.ToInt32(Eval(a[1], c)) : 16;
                    if (sev > 10) throw new SqlError(50000, msg, sev); Info(msg); return;
                }
                case "WAITFOR":
                    // This stub reads both WAITFOR DELAY and WAITFOR TIME as a wait measured from
                    // now, because it never looks at the keyword. SQL Server's WAITFOR TIME
                    // instead waits until that time of day.
                    for (var end = DateTime.Now + TimeSpan.Parse(Convert.ToString(Eval(x.Skip(2).ToList(), c)), Engine.Inv); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                        if (AttnPending()) throw new Attention();
                    return;
                case "GRANT": case "REVOKE": case "DENY": srv.Grant(this, x); return;
                case "BACKUP": case "RESTORE": srv.BackupRestore(this, x, c); return;
                case "DBCC":
                    // In this stub, only DBCC DBREINDEX does anything, by running SQLite's REINDEX
                    // on the named table. Every other DBCC command is accepted and produces no
                    // output, whereas SQL Server would run it and report its messages.
                    if (x.Count > 3 && x[1].Is("DBREINDEX")) NonQuery("REINDEX " + Engine.Quote(x[3].S), c);
                    return;
            }
            if (x[0].K != 'w' && x[0].K != 'q') throw new SqlError(102, "Incorrect syntax near '" + x[0].S + "'.", 15);
            var e = new List<T>(x); e.Insert(0, new T('w', "EXEC")); ExecStmt(e, c);   // a procedure call without EXEC
        }

        // splits "(a, b, c)" or "a, b, c" at top-level commas
        internal static List<List<T>> Args(List<T> x)
        {
            if (x.Count > 0 && x[0].O("(") && x.Last().O(")") && Match(x, 0) == x.Count - 1) x = x.GetRange(1, x.Count - 2);
            var r = new List<List<T>>(); var cur = new List<T>(); int d = 0;
            foreach (var t in x) {
                if (t.K == 'o' && t.O("(")) d++; else if (t.K == 'o' && t.O(")")) d--;
                if (d == 0 && t.K == 'o' && t.O(",")) { r.Add(cur); cur = new List<T>(); } else cur.Add(t);
            }
            if (cur.Count > 0) r.Add(cur);
            return r;
        }

        void Select(List<T> x, Ctx c)
        {
            int from = Find(x, 1, "FROM"), into = Find(x, 1, "INTO");
            int s = 1; if (x.Count > s && x[s].IsAny("DISTINCT", "ALL")) s++;
            if (x.Count > s + 1 && x[s].K == 'v' && x[s + 1].O("=")) {
                // SELECT @a = expr, @b = expr FROM ...
                var items = Args(x.GetRange(s, (from < 0 ? x.Count : from) - s));
                var q = new List<T>(x.GetRange(0, s));
                for (int i = 0; i < items.Count; i++) { if (i > 0) q.Add(new T('o', ",")); q.AddRange(items[i].Skip(2)); }
                if (from >= 0) q.AddRange(x.Skip(from));
                string[] names; var rows = Rows(Tr(q, c), c, out names);
                foreach (var r in rows) for (int i = 0; i < items.Count; i++) c.V[items[i][0].S] = r[i] is DBNull ? null : r[i];
                RowCount = rows.Count; return;
            }
            if (into > 0 && (from < 0 || into < from)) {
                T tbl = x[into + 1]; var q = new List<T>(x); q.RemoveRange(into, 2);
                // Names starting with ## also become per-connection SQLite temp tables. A global
                // temp table made by SELECT INTO is therefore not visible to other sessions, as it
                // would be in SQL Server.
                bool tmp = tbl.S.StartsWith("#");
                int n = NonQuery("CREATE " + (tmp ? "TEMP " : "") + "TABLE " + Engine.Quote(tbl.S) + " AS " + Tr(q, c), c);
                RowCount = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM " + Engine.Quote(tbl.S), c));
                DoneStmt(c, 0xC1, RowCount); return;
            }
            Query(Tr(x, c), c);
        }

        internal static int Find(List<T> x, int start, string w)
        {
            int d = 0;
            for (int i = start; i < x.Count; i++) {
                if (x[i].O("(")) d++; else if (x[i].O(")")) d--;
                else if (d == 0 && x[i].Is(w)) return i;
            }
            return -1;
        }

        void Dml(List<T> x, Ctx c)
        {
            x = new List<T>(x);
            if (x[0].Is("TRUNCATE")) { x.RemoveAt(1); x[0] = new T('w', "DELETE"); x.Insert(1, new T('w', "FROM")); }
            if (x[0].Is("INSERT") && !x[1].Is("INTO")) x.Insert(1, new T('w', "INTO"));
            if (x[0].Is("DELETE") && !x[1].Is("FROM")) x.Insert(1, new T('w', "FROM"));
            if (x[0].Is("UPDATE")) {
                // SET a.[col] = ... -> SET [col] = ...
                int set = Find(x, 1, "SET"), end = Find(x, set + 1, "FROM"); if (end < 0) end = Find(x, set + 1, "WHERE"); if (end < 0) end = x.Count;
                for (int i = end - 3; i > set; i--)
                    if ((x[i].K == 'w' || x[i].K == 'q') && x[i + 1].O(".") && (x[i + 2].K == 'w' || x[i + 2].K == 'q') && i + 3 < x.Count && (x[i + 3].O("=") || x[i + 3].O("+=")) && (x[i - 1].O(",") || i - 1 == set)) x.RemoveRange(i, 2);
                for (int i = set + 1; i < end - 1; i++)
                    if (x[i + 1].O("+=") || x[i + 1].O("-=")) { string op = x[i + 1].S.Substring(0, 1); x[i + 1] = new T('o', "="); x.InsertRange(i + 2, new[] { x[i], new T('o', op) }); }
            }
            int n = NonQuery(Tr(x, c), c);
            if (InTx) { int q = 1; if (x[q].Is("TOP")) q = x[q + 1].O("(") ? Match(x, q + 1) + 1 : q + 2; if (x[q].IsAny("INTO", "FROM")) q++; lock (TxTables) TxTables.Add(Name(ObjName(x, ref q))); }
            RowCount = n; DoneStmt(c, x[0].Is("INSERT") ? 0xC3 : x[0].Is("UPDATE") ? 0xC5 : 0xC4, n);
        }

        void Declare(List<T> x, Ctx c)
        {
            foreach (var a in Args(x.Skip(1).ToList())) {
                string v = a[0].S;
                if (a.Count > 1 && a[1].Is("TABLE")) {
                    c.Tables.Add(v); NonQuery("CREATE TEMP TABLE IF NOT EXISTS " + Engine.Quote(v) + " " + CreateTableBody(a.Skip(2).ToList(), c), c);
                    continue;
                }
                int eq = a.FindIndex(t => t.O("="));
                c.V[v] = eq > 0 ? Coerce(Eval(a.Skip(eq + 1).ToList(), c), a[a[1].Is("AS") ? 2 : 1].S) : null;
                c.V["%type" + v] = a[a[1].Is("AS") ? 2 : 1].S;
            }
        }

        static object Coerce(object v, string type)
        {
            if (v == null || v is DBNull || type == null) return v;
            string t = type.ToLowerInvariant();
            try {
                if (t.EndsWith("int")) return Convert.ToInt64(v is string ? decimal.Parse((string)v, Engine.Inv) : v);
                if (t == "bit") return v is string ? ((string)v == "1" || ((string)v).ToLower() == "true") : Convert.ToInt64(v) != 0;
                if (t.Contains("char") || t.Contains("text") || t == "sysname") return v is DateTime ? Engine.Lite(v) : Convert.ToString(v, Engine.Inv);
                if (t == "float" || t == "real") return Convert.ToDouble(v, Engine.Inv);
                if (t == "money" || t == "decimal" || t == "numeric") return Convert.ToDecimal(v, Engine.Inv);
                if (t.StartsWith("date")) return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, Engine.Inv), Engine.Inv);
            } catch (FormatException) { throw new SqlError(245, "Conversion failed when converting the value '" + v + "' to data type " + type + "."); }
            return v;
        }

        void Set(List<T> x, Ctx c)
        {
            if (x.Count > 2 && x[1].K == 'v') {
                string v = x[1].S, op = x[2].S; var e = x.Skip(3).ToList();
                if (op == "+=" || op == "-=") { e.InsertRange(0, new[] { x[1], new T('o', op.Substring(0, 1)), new T('o', "(") }); e.Add(new T('o', ")")); }
                object type; c.V.TryGetValue("%type" + v, out type);
                c.V[v] = Coerce(Eval(e, c), type as string); return;
            }
            if (x.Count > 2 && x[1].Is("NOCOUNT")) { NoCount = x[2].Is("ON"); return; }
            // other SET options (ANSI_NULLS, QUOTED_IDENTIFIER, IDENTITY_INSERT, TRANSACTION ISOLATION LEVEL, ...) need nothing here
        }

        // ---- EXEC
        void ExecStmt(List<T> x, Ctx c)
        {
            int i = 1; string retVar = null;
            if (x.Count > 2 && x[1].K == 'v' && x[2].O("=")) { retVar = x[1].S; i = 3; }
            if (x[i].O("(")) {   // EXEC ('dynamic sql')
                RunText(Convert.ToString(Eval(x.Skip(i).ToList(), c)), new Ctx(), c.Proc); return;
            }
            var name = new StringBuilder();
            while (i < x.Count && (x[i].K == 'w' || x[i].K == 'q' || x[i].O("."))) {
                if (x[i].O(".") || (i + 1 < x.Count && x[i + 1].O("."))) { i++; continue; }
                name.Append(x[i].S); i++;
            }
            var args = new List<KeyValuePair<string, object>>(); var outs = new List<bool>(); var outVars = new List<string>();
            foreach (var a in Args(x.Skip(i).ToList())) {
                var e = a; string pn = null;
                if (e.Count > 2 && e[0].K == 'v' && e[1].O("=")) { pn = e[0].S; e = e.Skip(2).ToList(); }
                bool isOut = e.Count > 1 && e.Last().IsAny("OUT", "OUTPUT"); if (isOut) e = e.Take(e.Count - 1).ToList();
                object val = e.Count == 1 && e[0].Is("DEFAULT") ? (object)Missing.Value : e.Count == 1 && e[0].Is("NULL") ? null : e.Count == 1 && e[0].K == 'w' ? e[0].S : Eval(e, c);
                args.Add(new KeyValuePair<string, object>(pn, val)); outs.Add(isOut); outVars.Add(isOut && e.Count == 1 && e[0].K == 'v' ? e[0].S : null);
            }
            var pc = new Ctx { Proc = true };
            int ret = CallProc(name.ToString(), args, pc, outs);
            for (int k = 0; k < args.Count; k++) if (outVars[k] != null) { object v; pc.V.TryGetValue(args[k].Key ?? "", out v); c.V[outVars[k]] = v; }
            if (retVar != null) c.V[retVar] = (long)ret;
        }

        internal class Missing { public static readonly Missing Value = new Missing(); }

        // runs a system or a stored procedure; named arguments carry their @name, positional ones null
        int CallProc(string name, List<KeyValuePair<string, object>> args, Ctx pc, List<bool> outs)
        {
            bool nc = NoCount;
            try { return CallProc2(name, args, pc); } finally { NoCount = nc; }
        }

        int CallProc2(string name, List<KeyValuePair<string, object>> args, Ctx pc)
        {
            string n = name.StartsWith("dbo", StringComparison.OrdinalIgnoreCase) && name.Length > 3 && !name.StartsWith("dbo_") ? name : name;
            if (n.StartsWith("master", StringComparison.OrdinalIgnoreCase) && n.Length > 6 && !srv.HasProc(this, n)) n = n.Substring(6);
            if (n.StartsWith("dbo", StringComparison.OrdinalIgnoreCase) && !srv.HasProc(this, n)) n = n.Substring(3);
            if (n.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) {
                for (int k = 2; k < args.Count; k++) pc.V[args[k].Key] = args[k].Value;
                RunText(Convert.ToString(args[0].Value), pc, true); return 0;
            }
            if (srv.SystemProc(this, n, args, pc)) return 0;
            var text = srv.ProcText(this, n);
            if (text == null) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            var t = Engine.Lex(text); int i = 0;
            while (i < t.Count && !t[i].IsAny("PROC", "PROCEDURE")) i++;
            i++; while (i + 1 < t.Count && t[i + 1].O(".")) i += 2; i++;
            int asAt = i; int d = 0;
            for (; asAt < t.Count; asAt++) { if (t[asAt].O("(")) d++; else if (t[asAt].O(")")) d--; else if (d == 0 && t[asAt].Is("AS")) break; }
            var ps = Args(t.GetRange(i, asAt - i).TakeWhile(z => !z.Is("WITH")).ToList());
            for (int k = 0; k < ps.Count; k++) {
                var p = ps[k]; string pn = p[0].S; int typeAt = p.Count > 1 && p[1].Is("AS") ? 2 : 1; string type = p.Count > typeAt ? p[typeAt].S : null;
                int eq = p.FindIndex(z => z.O("="));
                int ai = args.FindIndex(a => a.Key != null && a.Key.Equals(pn, StringComparison.OrdinalIgnoreCase));
                if (ai < 0 && k < args.Count && args[k].Key == null) ai = k;
                object v;
                if (ai >= 0 && !(args[ai].Value is Missing)) v = args[ai].Value;
                else if (eq > 0) v = Eval(p.Skip(eq + 1).TakeWhile(z => !z.IsAny("OUT", "OUTPUT", "READONLY")).ToList(), pc);
                else throw new SqlError(201, "Procedure or function '" + n + "' expects parameter '" + pn + "', which was not supplied.");
                pc.V[pn] = Coerce(v, type); pc.V["%type" + pn] = type;
                if (ai >= 0 && args[ai].Key == null) args[ai] = new KeyValuePair<string, object>(pn, args[ai].Value);
            }
            var prev = top; top = pc;
            try { RunList(Engine.Parse(t.Skip(asAt + 1).ToList()), pc); } finally { top = prev; }
            return pc.Ret;
        }
    }
}
