// Stands in for SQL Server's T-SQL dialect and catalog views: rewrites the T-SQL the project uses into SQLite
// (N'..', TOP n, #temp tables, dbo., hints, functions, string '+', IDENTITY, ...) and fills the catalog views
// (sys.*, INFORMATION_SCHEMA.*, sysdatabases, sysfiles, ...) from what the server stores.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServer
{
    partial class Session
    {
        internal HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> Hints = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "NOLOCK", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "READUNCOMMITTED", "READCOMMITTED", "SERIALIZABLE", "XLOCK", "INDEX", "NOEXPAND", "REPEATABLEREAD", "FASTFIRSTROW" };
        internal static readonly HashSet<string> BareCatalogs = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "sysdatabases", "sysfiles", "sysobjects" };

        internal static int Match(List<T> t, int k)
        {
            for (int d = 0; k < t.Count; k++) { if (t[k].K == 'o' && t[k].O("(")) d++; else if (t[k].K == 'o' && t[k].O(")") && --d == 0) return k; }
            return t.Count - 1;
        }

        static int MatchEnd(List<T> t, int k)
        {
            for (int d = 0; k < t.Count; k++) { if (t[k].Is("CASE")) d++; else if (t[k].Is("END") && --d == 0) return k; }
            return t.Count - 1;
        }

        static string Name(string s) { var p = s.Split('.'); return p.Last().Trim('[', ']'); }

        internal string Tr(List<T> src, Ctx c)
        {
            used.Clear();
            src = new List<T>(src); var t = new List<T>(); var cats = new List<string[]>();
            Func<string, string, T> cat = (view, db) => { cats.Add(new[] { view.ToLowerInvariant(), db ?? Db }); return new T('q', "~" + view.ToLowerInvariant() + "@" + (db ?? Db)); };
            for (int i = 0; i < src.Count; i++) {
                T x = src[i], nx = i + 1 < src.Count ? src[i + 1] : new T('o', ""), pv = i > 0 ? src[i - 1] : new T('o', "");
                if ((x.K == 'w' || x.K == 'q') && nx.O(".") && !pv.O(".") && !x.S.StartsWith("#")) {
                    var p = new List<string> { x.S }; int j = i + 1;
                    while (j < src.Count && src[j].O(".")) {
                        if (j + 1 < src.Count && (src[j + 1].K == 'w' || src[j + 1].K == 'q')) { p.Add(src[j + 1].S); j += 2; }
                        else if (j + 1 < src.Count && src[j + 1].O(".")) { p.Add(""); j++; }
                        else break;
                    }
                    int n = p.Count; Func<int, bool> dbo = k => p[k] == "" || p[k].Equals("dbo", StringComparison.OrdinalIgnoreCase);
                    Func<int, bool> sysSch = k => p[k].Equals("sys", StringComparison.OrdinalIgnoreCase) || p[k].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase);
                    if (n >= 2 && sysSch(n - 2)) t.Add(cat(p[n - 2] + "." + p[n - 1], n >= 3 ? p[0] : null));
                    else if (n == 3 && BareCatalogs.Contains(p[2])) t.Add(cat(p[2], p[0]));
                    else if (n == 2 && dbo(0) && BareCatalogs.Contains(p[1])) t.Add(cat(p[1], null));
                    else if (n == 2 && dbo(0)) t.Add(new T('q', p[1]));
                    else if (n >= 3 && dbo(1)) {
                        if (!p[0].Equals(Db, StringComparison.OrdinalIgnoreCase)) { t.Add(new T('q', Attach(p[0]))); t.Add(new T('o', ".")); }
                        t.Add(new T('q', p[2])); for (int k = 3; k < n; k++) { t.Add(new T('o', ".")); t.Add(new T('q', p[k])); }
                    }
                    else if (n == 3 && dbo(0)) { t.Add(new T('q', p[1])); t.Add(new T('o', ".")); t.Add(new T('q', p[2])); }
                    else { t.Add(x); continue; }
                    i = j - 1; continue;
                }
                if (x.K == 'q' && x.S.StartsWith("#") || x.K == 'w' && x.S.StartsWith("#")) { t.Add(new T('q', x.S)); continue; }
                if ((x.K == 'w' || x.K == 'q') && BareCatalogs.Contains(x.S) && !nx.O("(") && !pv.O(".")) { t.Add(cat(x.S, null)); continue; }
                if (x.K == 'v') {
                    switch (x.S.ToUpperInvariant()) {
                        case "@@ROWCOUNT": t.Add(new T('n', RowCount.ToString())); continue;
                        // Maps to SQLite's last_insert_rowid(), so this stub gives the same value
                        // as SCOPE_IDENTITY(). SQL Server's @@IDENTITY also counts identity values
                        // made by triggers in other scopes.
                        case "@@IDENTITY": t.Add(new T('w', "last_insert_rowid()")); continue;
                        case "@@ERROR": t.Add(new T('n', ErrorNo.ToString())); continue;
                        case "@@TRANCOUNT": t.Add(new T('n', TranCount.ToString())); continue;
                        case "@@VERSION": t.Add(new T('s', Server.VersionText)); continue;
                        case "@@SERVERNAME": t.Add(new T('s', Environment.MachineName)); continue;
                        case "@@SPID": t.Add(new T('n', Spid.ToString())); continue;
                        // Always -1 in this stub, unlike SQL Server, where @@FETCH_STATUS is 0
                        // after a successful FETCH and -1 or -2 only when a fetch fails or misses
                        // a row.
                        case "@@FETCH_STATUS": t.Add(new T('n', "-1")); continue;
                    }
                    if (c.Tables.Contains(x.S)) { t.Add(new T('q', x.S)); continue; }
                    used.Add(x.S); t.Add(new T('v', x.S.ToLowerInvariant())); continue;
                }
                // Table hints such as (NOLOCK) are dropped with no effect on locking or isolation,
                // unlike SQL Server, which applies them.
                if (x.K == 'o' && x.O("(") && Hints.Contains(nx.S) && i + 2 < src.Count && src[i + 2].O(")") && pv.K != 'w') { i += 2; continue; }
                if (x.K != 'w') { t.Add(x); continue; }
                string u = x.U; bool call = nx.O("(");
                if (call) {
                    int close = Match(src, i + 1);
                    var args = Args(src.GetRange(i + 1, close - i));
                    Func<int, string> lit = k => args.Count > k && args[k].Count == 1 && args[k][0].K == 's' ? args[k][0].S : args.Count > k && args[k].Count == 1 && args[k][0].K == 'v' && c.V.ContainsKey(args[k][0].S) ? Convert.ToString(c.V[args[k][0].S]) : null;
                    switch (u) {
                        case "ISNULL": t.Add(new T('w', "ifnull")); continue;
                        case "LEFT": t.Add(new T('w', "tleft")); continue;
                        case "RIGHT": t.Add(new T('w', "tright")); continue;
                        case "DATEADD": case "DATEDIFF": case "DATEPART": case "DATENAME":
                            t.Add(x); t.Add(nx); t.Add(new T('s', src[i + 2].S.ToLowerInvariant())); i += 2; continue;
                        case "CONVERT": {
                            int comma = i + 2; while (comma < close && !src[comma].O(",")) comma++;
                            var type = string.Join("", src.GetRange(i + 2, comma - i - 2).Select(z => z.S));
                            src.RemoveRange(i, comma - i); src.InsertRange(i, new[] { new T('w', "tconvert"), new T('o', "("), new T('s', type) });
                            i--; continue;
                        }
                        case "CAST": {
                            int asAt = close; for (int k = close - 1, d = 0; k > i; k--) { if (src[k].O(")")) d++; else if (src[k].O("(")) d--; else if (d == 0 && src[k].Is("AS")) { asAt = k; break; } }
                            var type = string.Join("", src.GetRange(asAt + 1, close - asAt - 1).Select(z => z.S));
                            var expr = src.GetRange(i + 2, asAt - i - 2);
                            src.RemoveRange(i, close - i + 1);
                            var rep = new List<T> { new T('w', "tconvert"), new T('o', "("), new T('s', type), new T('o', ",") }; rep.AddRange(expr); rep.Add(new T('o', ")"));
                            src.InsertRange(i, rep); i--; continue;
                        }
                        case "OBJECT_ID": { var id = srv.ObjectId(this, lit(0), lit(1)); t.Add(new T('n', id == null ? "NULL" : id.ToString())); i = close; continue; }
                        case "DB_NAME": t.Add(new T('s', lit(0) == null && args.Count > 0 ? srv.DbName(Convert.ToInt32(args[0][0].S)) : Db)); i = close; continue;
                        case "DB_ID": { var d = srv.Database(lit(0) ?? Db); t.Add(new T('n', d == null ? "NULL" : d.Id.ToString())); i = close; continue; }
                        case "SUSER_SNAME": case "SUSER_NAME": if (args.Count == 0) { t.Add(new T('s', Login)); i = close; continue; } break;
                        case "USER_NAME": case "CURRENT_USER": t.Add(new T('s', srv.UserName(this))); i = close; continue;
                        // SQLite's last_insert_rowid() gives 0 when this connection has inserted
                        // nothing, unlike SCOPE_IDENTITY(), which gives NULL when the scope made
                        // no identity value.
                        case "SCOPE_IDENTITY": t.Add(new T('w', "last_insert_rowid()")); i = close; continue;
                        case "IDENT_CURRENT": t.Add(new T('w', "(SELECT seq FROM sqlite_sequence WHERE name = " + Engine.Lit(Name(lit(0) ?? "")) + ")")); i = close; continue;
                        case "IS_SRVROLEMEMBER": t.Add(new T('n', srv.InRole(lit(1) ?? Login, lit(0)) ? "1" : "0")); i = close; continue;
                        case "HAS_DBACCESS": t.Add(new T('n', srv.HasAccess(Login, lit(0)) ? "1" : "0")); i = close; continue;
                    }
                }
                switch (u) {
                    case "CURRENT_TIMESTAMP": t.Add(new T('w', "getdate()")); continue;
                    case "SYSTEM_USER": t.Add(new T('s', Login)); continue;
                    // Only case sensitivity is kept from the collation name: _CS or _BIN gives
                    // BINARY and anything else gives NOCASE. Accent, kana and width sensitivity in
                    // SQL Server collations are ignored.
                    case "COLLATE": t.Add(x); t.Add(new T('w', src[i + 1].S.Contains("_CS") || src[i + 1].S.EndsWith("_BIN") ? "BINARY" : "NOCASE")); i++; continue;
                    case "WITH":
                        if (nx.O("(") && i + 2 < src.Count && Hints.Contains(src[i + 2].S)) { i = Match(src, i + 1); continue; }
                        break;
                }
                t.Add(x);
            }
            Top(t);
            Cat(t, 0, t.Count, false);
            Ci(t);
            foreach (var k in cats) Materialize(k[0], k[1]);
            return string.Join(" ", t);
        }

        // SELECT TOP n ... -> SELECT ... LIMIT n
        static void Top(List<T> t)
        {
            for (int i = 1; i < t.Count; i++) {
                if (!t[i].Is("TOP") || !t[i - 1].IsAny("SELECT", "DISTINCT", "ALL", "DELETE", "UPDATE")) continue;
                int e = t[i + 1].O("(") ? Match(t, i + 1) : i + 1;
                var n = t.GetRange(i + 1, e - i); int cut = e - i + 1; bool pct = e + 1 < t.Count && t[e + 1].Is("PERCENT");
                if (pct) cut++;
                if (e + 2 < t.Count && t[e + 1 + (pct ? 1 : 0)].Is("WITH") && t[e + 2 + (pct ? 1 : 0)].Is("TIES")) cut += 2;
                t.RemoveRange(i, cut);
                // TOP n PERCENT, WITH TIES and TOP in DELETE or UPDATE are removed with no LIMIT
                // added. Those statements then return or change every matching row, unlike SQL
                // Server, which stops at the requested count or percentage.
                if (pct || !t[i - 1].IsAny("SELECT", "DISTINCT", "ALL")) continue;
                int k = i, d = 0;
                for (; k < t.Count; k++) {
                    if (t[k].O("(")) d++; else if (t[k].O(")") && --d < 0) break;
                    else if (d == 0 && t[k].IsAny("UNION", "EXCEPT", "INTERSECT")) break;
                }
                var lim = new List<T> { new T('w', "LIMIT") }; lim.AddRange(n); t.InsertRange(k, lim);
            }
        }

        // SQL Server compares text case-insensitively; a column keeps NOCASE from its definition, an expression gets it here
        static void Ci(List<T> t)
        {
            bool upd = t.Count > 0 && t[0].Is("UPDATE"), inSet = false; int d = 0;
            for (int i = 1; i < t.Count; i++) {
                T x = t[i];
                if (x.O("(")) d++; else if (x.O(")")) d--;
                if (upd && d == 0 && x.IsAny("SET", "FROM", "WHERE")) inSet = x.Is("SET");
                if (x.K != 'o' || !CmpOps.Contains(x.S) || i < 2 || inSet && d == 0 && (t[i - 2].O(",") || t[i - 2].Is("SET"))) continue;
                // SQLite's NOCASE folds only ASCII letters, so comparisons of accented or other
                // non-ASCII text stay case-sensitive here. SQL Server's default case-insensitive
                // collations fold those letters too.
                t.InsertRange(i, new[] { new T('w', "COLLATE"), new T('w', "NOCASE") }); i += 2;
            }
        }
        static readonly HashSet<string> CmpOps = new HashSet<string> { "=", "<>", "!=", "<", ">", "<=", ">=" };

        static readonly HashSet<string> CatKw = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "AND", "OR", "NOT", "WHEN", "THEN", "ELSE", "END", "SELECT", "FROM", "WHERE", "AS", "ON", "SET", "BY", "HAVING", "IN", "LIKE", "IS", "BETWEEN", "JOIN", "INNER", "OUTER", "CROSS", "VALUES", "ORDER", "GROUP", "UNION", "INTO", "LIMIT", "DISTINCT", "ESCAPE", "INSERT", "UPDATE", "DELETE", "EXISTS", "ASC", "DESC", "CASE" };
        static readonly HashSet<string> CatDelim = new HashSet<string> { ",", "=", "<>", "!=", "<", ">", "<=", ">=", ";" };
        static readonly HashSet<string> StrFn = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "ltrim", "rtrim", "upper", "lower", "substring", "substr", "tleft", "tright", "replace", "char", "space", "replicate", "str", "trim", "reverse", "stuff", "datename", "suser_sname" };
        static readonly HashSet<string> NumFn = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "datediff", "datepart", "dateadd", "len", "length", "charindex", "count", "sum", "avg", "abs", "round", "year", "month", "day", "datalength", "isnumeric", "patindex", "floor", "ceiling", "exists", "in" };

        // string '+' -> '||' where the operands of a '+' chain include a string
        static bool Cat(List<T> t, int a, int b, bool inCase)
        {
            var plus = new List<int>(); bool segStr = false, any = false, whenSeg = false;
            Action close = () => { if (segStr && plus.Count > 0) foreach (var p in plus) t[p] = new T('o', "||"); if (!whenSeg) any |= segStr; plus.Clear(); segStr = false; };
            for (int k = a; k < b; k++) {
                T x = t[k];
                if (x.K == 'o' && x.O("(")) {
                    int m = Match(t, k); bool s = Cat(t, k + 1, m, false);
                    if (k > a && t[k - 1].K == 'w') {
                        string f = t[k - 1].S;
                        if (f.Equals("tconvert", StringComparison.OrdinalIgnoreCase)) s = k + 1 < m && t[k + 1].K == 's' && (t[k + 1].S.ToLower().Contains("char") || t[k + 1].S.ToLower().Contains("text"));
                        else if (StrFn.Contains(f)) s = true; else if (NumFn.Contains(f)) s = false;
                    }
                    segStr |= s; k = m; continue;
                }
                if (x.Is("CASE")) { int m = MatchEnd(t, k); segStr |= Cat(t, k + 1, m, true); k = m; continue; }
                if (x.K == 'o' && x.S == "+") { plus.Add(k); continue; }
                if (x.K == 's') { segStr = true; continue; }
                if (x.K == 'o' && CatDelim.Contains(x.S) || x.K == 'w' && CatKw.Contains(x.S)) { close(); if (inCase) whenSeg = x.Is("WHEN") ? true : x.IsAny("THEN", "ELSE") ? false : whenSeg; }
            }
            close(); return any;
        }

        // a database named in a three-part name, attached to this connection
        string Attach(string db)
        {
            var d = srv.Database(db);
            if (d == null) throw new SqlError(208, "Invalid object name '" + db + "'.");
            string alias = "db_" + d.Name;
            if (attached.Add(alias)) Exec0("ATTACH DATABASE " + Engine.Lit(d.File) + " AS " + Engine.Quote(alias));
            return alias;
        }

        // ---- DDL
        void Ddl(List<T> x, Ctx c)
        {
            string verb = x[0].U; int i = 1;
            if (x[i].Is("OR") && x[i + 1].Is("ALTER")) { i += 2; verb = "CREATE OR ALTER"; }
            bool unique = false;
            while (x[i].IsAny("UNIQUE", "CLUSTERED", "NONCLUSTERED")) { unique |= x[i].Is("UNIQUE"); i++; }
            string what = x[i].U; i++;
            bool ifEx = x.Count > i + 1 && x[i].Is("IF") && x[i + 1].Is("EXISTS"); if (ifEx) i += 2;
            switch (what) {
                case "TABLE": {
                    if (verb == "DROP") {
                        foreach (var a in Args(x.Skip(i).ToList())) {
                            int q = 0; string dn = ObjName(a, ref q);
                            if (!ifEx && srv.ObjectId(this, dn, "U") == null) throw new SqlError(3701, "Cannot drop the table '" + dn + "', because it does not exist or you do not have permission.", 11);
                            NonQuery("DROP TABLE IF EXISTS " + Engine.Quote(dn), c);
                        }
                        return;
                    }
                    string name = ObjName(x, ref i);
                    if (verb == "CREATE") {
                        if (srv.ObjectId(this, name, null) != null) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
                        NonQuery("CREATE " + (name.StartsWith("#") ? "TEMP " : "") + "TABLE " + Engine.Quote(name) + " " + CreateTableBody(x.Skip(i).ToList(), c), c);
                        return;
                    }
                    AlterTable(name, x.Skip(i).ToList(), c); return;
                }
                case "VIEW": {
                    string name = ObjName(x, ref i);
                    bool exists = srv.ObjectId(this, name, "V") != null;
                    if (verb == "DROP") { if (!exists && !ifEx) throw new SqlError(3701, "Cannot drop the view '" + name + "', because it does not exist or you do not have permission.", 11); NonQuery("DROP VIEW IF EXISTS " + Engine.Quote(name), c); return; }
                    if (verb == "CREATE" && exists) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
                    if (verb == "ALTER" && !exists) throw new SqlError(208, "Invalid object name '" + name + "'.");
                    int asAt = x.FindIndex(i, z => z.Is("AS"));
                    NonQuery("DROP VIEW IF EXISTS " + Engine.Quote(name), c);
                    NonQuery("CREATE VIEW " + Engine.Quote(name) + " AS " + Tr(x.Skip(asAt + 1).ToList(), c), c);
                    return;
                }
                case "PROC": case "PROCEDURE": case "FUNCTION": case "TRIGGER": {
                    string name = ObjName(x, ref i), type = what == "FUNCTION" ? "FN" : what == "TRIGGER" ? "TR" : "P";
                    srv.SaveProc(this, verb, name, type, ifEx, verb == "DROP" ? null : "CREATE PROCEDURE " + string.Join(" ", x.Skip(verb == "CREATE OR ALTER" ? 4 : 2)));
                    return;
                }
                case "INDEX": {
                    if (verb == "DROP") {
                        foreach (var a in Args(x.Skip(i).ToList())) {
                            int q = 0; string ix = ObjName(a, ref q), tb = q + 1 < a.Count && a[q].Is("ON") ? Name(a[q + 1].S) : null;
                            if (tb == null) { var parts = string.Join("", a.Select(z => z.S)).Split('.'); tb = parts.Length > 1 ? parts[parts.Length - 2] : ""; ix = parts.Last(); }
                            NonQuery("DROP INDEX " + (ifEx ? "IF EXISTS " : "") + Engine.Quote(tb + "." + ix), c);
                        }
                        return;
                    }
                    if (verb != "CREATE") return;
                    string name = ObjName(x, ref i); i++; string tbl = ObjName(x, ref i);
                    int cl = Match(x, i);
                    NonQuery("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Engine.Quote(tbl + "." + name) + " ON " + Engine.Quote(tbl) + " " + string.Join(" ", x.GetRange(i, cl - i + 1)), c);
                    return;
                }
                // These statements do nothing in this stub, unlike SQL Server, which creates or
                // drops the statistics, synonym or type.
                case "STATISTICS": case "SYNONYM": case "TYPE": return;
            }
            srv.ServerDdl(this, verb, what, x, i, ifEx, c);
        }

        internal static string ObjName(List<T> x, ref int i)
        {
            string n = x[i].S; i++;
            while (i + 1 < x.Count && x[i].O(".") ) { i++; if (x[i].O(".")) continue; n = x[i].S; i++; }
            return n;
        }

        static readonly HashSet<string> ColKw = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "NOT", "NULL", "CONSTRAINT", "PRIMARY", "UNIQUE", "CHECK", "REFERENCES", "IDENTITY", "COLLATE", "ROWGUIDCOL", "FOREIGN", "SPARSE", "DEFAULT" };

        string CreateTableBody(List<T> x, Ctx c)
        {
            var els = Args(x.GetRange(0, Match(x, 0) + 1));
            Func<List<T>, bool> isCons = e => e[0].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX");
            string ident = els.Where(e => !isCons(e) && e.Any(z => z.Is("IDENTITY"))).Select(e => e[0].S).FirstOrDefault();
            var o = new List<string>();
            foreach (var e in els) {
                if (!isCons(e)) { o.Add(ColumnDef(e, c, e[0].S == ident)); continue; }
                int k = e[0].Is("CONSTRAINT") ? 2 : 0;
                if (!e[k].IsAny("PRIMARY", "UNIQUE")) continue;   // foreign keys and checks are not enforced
                int p = e.FindIndex(k, z => z.O("("));
                var cols = Args(e.GetRange(p, Match(e, p) - p + 1)).Select(a => a[0].S).ToList();
                if (ident != null && e[k].Is("PRIMARY") && cols.Count == 1 && cols[0].Equals(ident, StringComparison.OrdinalIgnoreCase)) continue;
                o.Add((e[k].Is("PRIMARY") && ident == null ? "PRIMARY KEY" : "UNIQUE") + " (" + string.Join(", ", cols.Select(Engine.Quote)) + ")");
            }
            return "(" + string.Join(", ", o) + ")";
        }

        string ColumnDef(List<T> e, Ctx c, bool ident)
        {
            var sb = new StringBuilder(Engine.Quote(e[0].S)); int k = 1;
            if (k < e.Count && e[k].Is("AS")) return sb.ToString();   // computed column: kept as a plain column
            string type = k < e.Count ? e[k].S : ""; k++;
            if (k < e.Count && e[k].O("(")) { int m = Match(e, k); type += "(" + string.Join(",", e.GetRange(k + 1, m - k - 1).Where(z => !z.O(",")).Select(z => z.Is("max") ? "-1" : z.S)) + ")"; k = m + 1; }
            // The IDENTITY seed and increment are skipped, so IDENTITY(100,5) still numbers rows
            // 1, 2, 3 through AUTOINCREMENT. SQL Server would give 100, 105, 110.
            if (ident) return sb + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL";
            string lt = type.ToLowerInvariant(); bool text = lt.Contains("char") || lt.Contains("text") || lt == "sysname";
            // The column becomes a plain varbinary(8) that nothing fills, unlike SQL Server, which
            // sets a new rowversion value on every insert and update.
            if (lt == "timestamp" || lt == "rowversion") type = "varbinary(8)";
            sb.Append(" " + type); bool coll = false;
            while (k < e.Count) {
                T z = e[k];
                if (z.Is("NOT") && k + 1 < e.Count && e[k + 1].Is("NULL")) { sb.Append(" NOT NULL"); k += 2; }
                else if (z.Is("NOT") && k + 1 < e.Count && e[k + 1].Is("FOR")) k += 3;
                else if (z.Is("CONSTRAINT")) k += 2;
                else if (z.Is("PRIMARY")) { sb.Append(" PRIMARY KEY"); k += 2; while (k < e.Count && e[k].IsAny("CLUSTERED", "NONCLUSTERED", "ASC", "DESC")) k++; }
                else if (z.Is("UNIQUE")) { sb.Append(" UNIQUE"); k++; while (k < e.Count && e[k].IsAny("CLUSTERED", "NONCLUSTERED")) k++; }
                else if (z.Is("COLLATE")) { coll = true; sb.Append(e[k + 1].S.Contains("_CS") || e[k + 1].S.EndsWith("_BIN") ? " COLLATE BINARY" : " COLLATE NOCASE"); k += 2; }
                else if (z.Is("DEFAULT")) {
                    int s = ++k;
                    if (k < e.Count && e[k].Is("NULL")) k++;
                    else { int d = 0; for (; k < e.Count; k++) { if (e[k].O("(")) d++; else if (e[k].O(")")) d--; else if (d == 0 && e[k].K == 'w' && ColKw.Contains(e[k].S)) break; } }
                    sb.Append(" DEFAULT (" + Tr(e.GetRange(s, k - s), c) + ")");
                }
                else if (z.O("(")) k = Match(e, k) + 1;
                else k++;
            }
            if (text && !coll) sb.Append(" COLLATE NOCASE");
            return sb.ToString();
        }

        void AlterTable(string name, List<T> x, Ctx c)
        {
            if (srv.ObjectId(this, name, "U") == null) throw new SqlError(4902, "Cannot find the object \"" + name + "\" because it does not exist or you do not have permissions.");
            if (x.Count == 0) return;
            if (x[0].Is("ADD")) {
                foreach (var e in Args(x.Skip(x.Count > 1 && x[1].Is("COLUMN") ? 2 : 1).ToList())) {
                    if (e[0].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "DEFAULT")) continue;
                    string def = ColumnDef(e, c, false);
                    try { NonQuery("ALTER TABLE " + Engine.Quote(name) + " ADD COLUMN " + def, c); }
                    catch (SqlError) { NonQuery("ALTER TABLE " + Engine.Quote(name) + " ADD COLUMN " + System.Text.RegularExpressions.Regex.Replace(def, @" DEFAULT \(.*\)| NOT NULL", ""), c); }
                }
            } else if (x[0].Is("DROP") && x.Count > 1 && x[1].Is("COLUMN")) {
                foreach (var e in Args(x.Skip(2).ToList())) NonQuery("ALTER TABLE " + Engine.Quote(name) + " DROP COLUMN " + Engine.Quote(e.Last().S), c);
            }
            // ALTER COLUMN, constraints, CHECK/NOCHECK and ENABLE/DISABLE TRIGGER change nothing SQLite keeps
        }

        // ---- catalog views, filled from the stored data into per-connection temp tables
        internal static readonly Dictionary<string, string> CatalogCols = new Dictionary<string, string> {
            { "sys.databases", "name nvarchar(128), database_id int, owner_sid varbinary(85), create_date datetime, compatibility_level tinyint, collation_name nvarchar(128), user_access_desc nvarchar(60), state_desc nvarchar(60)" },
            { "sysdatabases", "name nvarchar(128), dbid smallint, sid varbinary(85), crdate datetime, cmptlevel tinyint, filename nvarchar(260)" },
            { "sys.server_principals", "name nvarchar(128), principal_id int, sid varbinary(85), type char(1), type_desc nvarchar(60), is_disabled bit, create_date datetime, default_database_name nvarchar(128)" },
            { "sys.sql_logins", "name nvarchar(128), principal_id int, sid varbinary(85), type char(1), type_desc nvarchar(60), is_disabled bit, create_date datetime, default_database_name nvarchar(128), is_policy_checked bit, is_expiration_checked bit" },
            { "sys.server_role_members", "role_principal_id int, member_principal_id int" },
            { "sys.database_principals", "name nvarchar(128), principal_id int, type char(1), type_desc nvarchar(60), default_schema_name nvarchar(128), sid varbinary(85), is_fixed_role bit" },
            { "sys.objects", "name nvarchar(128), object_id int, schema_id int, parent_object_id int, type char(2), type_desc nvarchar(60), is_ms_shipped bit" },
            { "sys.tables", "" }, { "sys.views", "" }, { "sys.procedures", "" }, { "sys.triggers", "" },
            { "sysobjects", "name nvarchar(128), id int, xtype char(2), uid smallint, type char(2), parent_obj int" },
            { "sys.indexes", "object_id int, name nvarchar(128), index_id int, is_unique bit, is_primary_key bit" },
            { "information_schema.tables", "TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128), TABLE_TYPE varchar(10)" },
            { "information_schema.columns", "TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128), COLUMN_NAME nvarchar(128), ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar(4000), IS_NULLABLE varchar(3), DATA_TYPE nvarchar(128), CHARACTER_MAXIMUM_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_SCALE int" },
            { "sysfiles", "fileid smallint, groupid smallint, size int, maxsize int, growth int, status int, name nvarchar(128), filename nvarchar(260)" },
            { "sys.dm_tran_locks", "request_session_id int, resource_database_id int, resource_associated_entity_id bigint, resource_type nvarchar(60), request_mode nvarchar(60)" },
        };

        void Materialize(string view, string db)
        {
            // Each catalog view has only the columns listed in CatalogCols, and sys.tables,
            // sys.views, sys.procedures and sys.triggers reuse the sys.objects columns. SQL
            // Server's views have many more columns, so a query naming any other column fails
            // here.
            string cols; if (!CatalogCols.TryGetValue(view, out cols)) throw new SqlError(208, "Invalid object name '" + view + "'.");
            if (cols == "") cols = CatalogCols["sys.objects"];
            string tn = Engine.Quote("~" + view + "@" + db);
            var rows = srv.Catalog(this, view, db);
            Exec0("CREATE TEMP TABLE IF NOT EXISTS " + tn + " (" + cols + ")");
            Exec0("DELETE FROM " + tn);
            int n = cols.Split(',').Length;
            using (var cmd = new SqliteCommand("INSERT INTO " + tn + " VALUES (" + string.Join(",", Enumerable.Range(0, n).Select(k => "@p" + k)) + ")", Con))
                foreach (var r in rows) {
                    cmd.Parameters.Clear();
                    for (int k = 0; k < n; k++) cmd.Parameters.AddWithValue("@p" + k, Engine.Lite(k < r.Length ? r[k] : null));
                    cmd.ExecuteNonQuery();
                }
        }
    }
}
