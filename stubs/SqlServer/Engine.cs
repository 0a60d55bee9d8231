// Stands in for SQL Server's T-SQL engine: reads T-SQL batches, runs their control flow and hands each
// statement, translated to SQLite, to Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    class T
    {
        public char K; public string S;   // K: w word, q quoted name, s string, n number, v variable, o operator
        public T(char k, string s) { K = k; S = s; }
        public bool Is(string w) { return K == 'w' && string.Equals(S, w, StringComparison.OrdinalIgnoreCase); }
        public bool IsAny(params string[] w) { return K == 'w' && w.Any(x => string.Equals(S, x, StringComparison.OrdinalIgnoreCase)); }
        public bool O(string s) { return K == 'o' && S == s; }
        public string U { get { return K == 'w' ? S.ToUpperInvariant() : S; } }
        public override string ToString()
        {
            switch (K) {
                case 'q': return "[" + S.Replace("]", "]]") + "]";
                case 's': return "'" + S.Replace("'", "''") + "'";
                default: return S;
            }
        }
    }

    class St { public string Kind; public List<T> X; public List<St> Body, Else; }

    class Ctx
    {
        public Dictionary<string, object> V = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> Tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool Proc; public int Ret, Flow; // Flow: 1 return, 2 break, 3 continue
    }

    static class Engine
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static List<T> Lex(string s)
        {
            var r = new List<T>(); int i = 0, n = s.Length;
            while (i < n) {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') {
                    int d = 0;
                    do { if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { d++; i += 2; } else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { d--; i += 2; } else i++; } while (d > 0 && i < n);
                    continue;
                }
                // The N prefix is dropped, so N'abc' and 'abc' give the same string token, where
                // SQL Server types the first as nvarchar and the second as varchar.
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"') {
                    char e = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                    // A string or quoted name with no closing quote runs to the end of the batch
                    // and is still kept as a token, where SQL Server rejects the batch with an
                    // unclosed quotation mark error.
                    while (i < n) { if (s[i] == e) { if (i + 1 < n && s[i + 1] == e) { sb.Append(e); i += 2; continue; } break; } sb.Append(s[i++]); }
                    i++; r.Add(new T(c == '\'' ? 's' : 'q', sb.ToString())); continue;
                }
                int st = i;
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X')) {
                    i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
                    r.Add(new T('n', "X'" + s.Substring(st + 2, i - st - 2) + "'")); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))) {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+')) { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    r.Add(new T('n', s.Substring(st, i - st))); continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#' || c == '@') {
                    i++; while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '@' || s[i] == '$')) i++;
                    string w = s.Substring(st, i - st);
                    r.Add(new T(c == '@' ? 'v' : 'w', w)); continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "::" || two == "+=" || two == "-=" || two == "||") { r.Add(new T('o', two)); i += 2; continue; }
                r.Add(new T('o', c.ToString())); i++;
            }
            return r;
        }

        // ---- splitting a batch into statements
        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","INSERT","UPDATE","DELETE","CREATE","ALTER","DROP","IF","ELSE","BEGIN","END","DECLARE","SET","EXEC","EXECUTE","USE",
            "GRANT","REVOKE","DENY","PRINT","RETURN","WHILE","BACKUP","RESTORE","DBCC","COMMIT","ROLLBACK","SAVE","TRUNCATE","RAISERROR",
            "BREAK","CONTINUE","WAITFOR","THROW","GO" };

        public static List<St> Parse(List<T> t)
        {
            int i = 0; var l = new List<St>();
            while (true) { while (i < t.Count && t[i].O(";")) i++; if (i >= t.Count) break; l.Add(Stmt(t, ref i)); }
            return l;
        }

        static St Stmt(List<T> t, ref int i)
        {
            while (i < t.Count && t[i].O(";")) i++;
            if (i >= t.Count) return new St { Kind = "BLOCK", Body = new List<St>() };
            T a = t[i]; T b = i + 1 < t.Count ? t[i + 1] : new T('o', "");
            if (a.Is("IF") || a.Is("WHILE")) {
                i++; var s = new St { Kind = a.U, X = Simple(t, ref i, "IF") };
                s.Body = new List<St> { Stmt(t, ref i) };
                int j = i; while (j < t.Count && t[j].O(";")) j++;
                if (a.Is("IF") && j < t.Count && t[j].Is("ELSE")) { i = j + 1; s.Else = new List<St> { Stmt(t, ref i) }; }
                return s;
            }
            if (a.Is("BEGIN") && !b.IsAny("TRAN", "TRANSACTION", "DISTRIBUTED")) {
                bool tr = b.Is("TRY"); i += tr ? 2 : 1;
                var s = new St { Kind = tr ? "TRY" : "BLOCK", Body = Block(t, ref i) };
                if (tr) {
                    if (i < t.Count && t[i].Is("TRY")) i++;
                    while (i < t.Count && t[i].O(";")) i++;
                    if (i + 1 < t.Count && t[i].Is("BEGIN") && t[i + 1].Is("CATCH")) { i += 2; s.Else = Block(t, ref i); if (i < t.Count && t[i].Is("CATCH")) i++; }
                }
                return s;
            }
            if ((a.Is("CREATE") || a.Is("ALTER")) && NextWord(t, i + 1).IsAny("PROC", "PROCEDURE", "VIEW", "TRIGGER", "FUNCTION")) {
                var s = new St { Kind = a.U, X = t.GetRange(i, t.Count - i) }; i = t.Count; return s;
            }
            string k = a.K == 'w' ? a.U : "";
            return new St { Kind = k, X = Simple(t, ref i, k) };
        }

        static T NextWord(List<T> t, int i)
        {
            if (i < t.Count && t[i].Is("OR") && i + 1 < t.Count && t[i + 1].Is("ALTER")) i += 2;
            return i < t.Count ? t[i] : new T('o', "");
        }

        static List<St> Block(List<T> t, ref int i)
        {
            var l = new List<St>();
            while (true) {
                while (i < t.Count && t[i].O(";")) i++;
                if (i >= t.Count) return l;
                if (t[i].Is("END")) { i++; return l; }
                l.Add(Stmt(t, ref i));
            }
        }

        /// <summary>
        /// Statements are split without a grammar: one ends at a semicolon or at the next word from
        /// Starts outside parentheses and CASE...END, unless a case below keeps it. For example, in
        /// INSERT t SELECT 1 SELECT 2 the first SELECT stays in the INSERT and the second starts a
        /// new statement.
        /// </summary>
        static List<T> Simple(List<T> t, ref int i, string kind)
        {
            int st = i, depth = 0, cs = 0; bool first = kind != "IF", sel = kind == "SELECT", set = false, grant = kind == "GRANT" || kind == "REVOKE" || kind == "DENY", to = false;
            if (first) i++;
            for (; i < t.Count; i++) {
                T x = t[i]; string p = i > st ? t[i - 1].U : "";
                if (x.O("(")) depth++;
                else if (x.O(")")) depth--;
                else if (x.Is("CASE")) cs++;
                else if (x.Is("END") && cs > 0) { cs--; continue; }
                if (depth != 0 || cs != 0) continue;
                if (x.O(";")) { i++; break; }
                if (grant && x.IsAny("TO", "FROM")) to = true;
                if (x.K != 'w' || !Starts.Contains(x.S)) continue;
                if (grant && !to) continue;
                string u = x.U;
                if (u == "SELECT" && (p == "UNION" || p == "ALL" || p == "EXCEPT" || p == "INTERSECT" || p == "FOR" || (kind == "INSERT" && !sel))) { sel = true; continue; }
                if (u == "SET" && ((kind == "UPDATE" && !set) || kind == "ALTER" || p == "DELETE" || p == "UPDATE")) { set = true; continue; }
                if ((u == "DELETE" || u == "UPDATE" || u == "INSERT") && (p == "ON" || p == "," || p == "FOR" || p == "OF")) continue;
                if ((u == "EXEC" || u == "EXECUTE") && kind == "INSERT" && !sel) { sel = true; continue; }
                if (u == "IF" && (p == "TABLE" || p == "VIEW" || p == "PROCEDURE" || p == "PROC" || p == "INDEX" || p == "FUNCTION" || p == "TRIGGER" || p == "DATABASE" || p == "LOGIN" || p == "USER" || p == "SCHEMA" || p == "ROLE")) continue;
                if (u == "ROLLBACK" && p == "WITH") continue;
                break;
            }
            return t.GetRange(st, i - st).Where(x => !x.O(";") || x.K != 'o').ToList();
        }

        // ---- result typing
        static readonly Regex DateRx = new Regex(@"^\d{4}-\d\d-\d\d( \d\d:\d\d(:\d\d(\.\d+)?)?)?$");

        public static Col Describe(string name, List<object[]> rows, string decl, int i)
        {
            var c = new Col { Name = name ?? "" };
            string d = (decl ?? "").ToLowerInvariant().Trim(), b = d.Split('(')[0].Trim();
            switch (b) {
                case "int": case "integer": c.T = 'i'; c.Len = 4; break;
                case "bigint": c.T = 'i'; c.Len = 8; break;
                case "smallint": c.T = 'i'; c.Len = 2; break;
                case "tinyint": c.T = 'i'; c.Len = 1; break;
                case "bit": c.T = 'b'; break;
                case "float": case "double": case "real": c.T = 'f'; break;
                case "money": case "smallmoney": c.T = 'm'; break;
                case "decimal": case "numeric":
                    // Precision is always 38 and only the scale is read from the declaration, so
                    // decimal(10,2) gives precision 38 and scale 2, where SQL Server reports 10
                    // and 2.
                    c.T = 'n'; c.Prec = 38; var m = Regex.Match(d, @"\(\s*\d+\s*,\s*(\d+)\s*\)"); c.Scale = m.Success ? int.Parse(m.Groups[1].Value) : 0; break;
                case "datetime": case "smalldatetime": case "date": case "datetime2": c.T = 'd'; break;
                case "uniqueidentifier": c.T = 'g'; break;
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": case "blob": c.T = 'x'; break;
                case "": break;
                default: c.T = 's'; break;
            }
            // A column with no declared type, such as an expression, is typed from its values
            // rather than known as in SQL Server: all nulls give text, and integers whose largest
            // magnitude passes int.MaxValue give 8 bytes.
            if (c.T == 0) {
                bool any = false, allInt = true, allNum = true, allDate = true, allBin = true, allBool = true; long max = 0;
                foreach (var r in rows) {
                    object v = r[i]; if (v == null || v is DBNull) continue; any = true;
                    bool isInt = v is long || v is int || v is short || v is byte;
                    if (isInt) { long l = Convert.ToInt64(v); max = Math.Max(max, Math.Abs(l)); }
                    allInt &= isInt; allNum &= isInt || v is double || v is float || v is decimal;
                    allDate &= v is DateTime || (v is string && DateRx.IsMatch((string)v));
                    allBin &= v is byte[]; allBool &= v is bool;
                }
                if (!any) { c.T = 's'; }
                else if (allBool) c.T = 'b';
                else if (allInt) { c.T = 'i'; c.Len = max > int.MaxValue ? 8 : 4; }
                else if (allNum) c.T = 'f';
                else if (allBin) c.T = 'x';
                else if (allDate) c.T = 'd';
                else c.T = 's';
            }
            // convert the values to the column's type; a value that does not fit turns the column into text
            for (int pass = 0; pass < 2; pass++) {
                bool ok = true;
                foreach (var r in rows) {
                    object v = r[i]; if (v == null || v is DBNull) { r[i] = DBNull.Value; continue; }
                    try { r[i] = To(c, v); } catch { ok = false; break; }
                }
                if (ok) break;
                // A value that fails to convert, such as 12.5 in an integer column, turns the
                // whole column into text on the second pass instead of raising a conversion error
                // as SQL Server does.
                c.T = 's'; c.Len = 0;
            }
            if (c.T == 's' || c.T == 'x') {
                int lim = c.T == 's' ? 4000 : 8000;
                // Text and binary lengths come from the data, not from the declared length that
                // SQL Server reports: 8000, or 0xFFFF once any value passes 4000 characters or
                // 8000 bytes.
                c.Len = rows.Any(r => r[i] is string && ((string)r[i]).Length > lim || r[i] is byte[] && ((byte[])r[i]).Length > lim) ? 0xFFFF : 8000;
            }
            return c;
        }

        static object To(Col c, object v)
        {
            switch (c.T) {
                case 'i': {
                    long l = v is string ? long.Parse((string)v, Inv) : v is bool ? ((bool)v ? 1 : 0) : Convert.ToInt64(v, Inv);
                    if (Convert.ToDecimal(v is string ? decimal.Parse((string)v, Inv) : v is bool ? l : Convert.ToDecimal(v, Inv)) != l) throw new FormatException();
                    // An integer outside the declared size widens the column instead of
                    // overflowing as in SQL Server: tinyint 300 becomes 4 bytes, and int
                    // 3000000000 becomes 8.
                    if (c.Len < 8 && (l > int.MaxValue || l < int.MinValue)) c.Len = 8;
                    if (c.Len == 2 && (l > short.MaxValue || l < short.MinValue)) c.Len = 4;
                    if (c.Len == 1 && (l > 255 || l < 0)) c.Len = 4;
                    return l;
                }
                // Only "1" and "true" in any case read as true; any other string, such as "yes",
                // gives false, where SQL Server raises a conversion error.
                case 'b': return v is bool ? v : v is string ? ((string)v == "1" || ((string)v).Equals("true", StringComparison.OrdinalIgnoreCase)) : (object)(Convert.ToInt64(v, Inv) != 0);
                case 'f': return Convert.ToDouble(v, Inv);
                case 'm': case 'n': return Convert.ToDecimal(v, Inv);
                case 'd': return v is DateTime ? v : DateTime.Parse(Convert.ToString(v, Inv), Inv);
                case 'g': return v is Guid ? v : v is byte[] ? new Guid((byte[])v) : new Guid(v.ToString());
                case 'x': return v is byte[] ? v : Encoding.UTF8.GetBytes(Convert.ToString(v, Inv));
                default:
                    if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
                    if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
                    if (v is bool) return (bool)v ? "1" : "0";
                    return Convert.ToString(v, Inv);
            }
        }

        // a value as SQLite stores it
        public static object Lite(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Guid) return ((Guid)v).ToString().ToUpperInvariant();
            if (v is decimal || v is float) return Convert.ToDouble(v);
            if (v is int || v is short || v is byte) return Convert.ToInt64(v);
            return v;
        }

        public static string Quote(string s) { return "[" + s.Replace("]", "]]") + "]"; }
        public static string Lit(object v)
        {
            v = Lite(v);
            if (v is DBNull) return "NULL";
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is byte[]) return "X'" + BitConverter.ToString((byte[])v).Replace("-", "") + "'";
            return Convert.ToString(v, Inv);
        }
    }
}
