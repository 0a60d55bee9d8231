// Stands in for SQL Server's built-in functions that SQLite lacks (GETDATE, LEN, CHARINDEX, DATEADD, DATEDIFF,
// DATEPART, CONVERT/CAST, NEWID, SERVERPROPERTY, SUSER_SNAME, ...), registered with Mono.Data.Sqlite.
using System;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServer
{
    static class Functions
    {
        public static void Register()
        {
            foreach (var t in typeof(Functions).GetNestedTypes(System.Reflection.BindingFlags.NonPublic).Where(t => t.IsSubclassOf(typeof(SqliteFunction))))
                SqliteFunction.RegisterFunction(t);
        }

        static readonly System.Globalization.CultureInfo Inv = Engine.Inv;
        static string Fmt(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv); }
        static bool Null(object[] a) { return a.Any(x => x == null || x is DBNull); }

        internal static DateTime D(object v)
        {
            if (v is DateTime) return (DateTime)v;
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
            string s = Convert.ToString(v, Inv).Trim();
            if (s.Length == 8 && s.All(char.IsDigit)) return DateTime.ParseExact(s, "yyyyMMdd", Inv);
            return DateTime.Parse(s, Inv);
        }

        static string Part(object p)
        {
            switch (Convert.ToString(p).ToLowerInvariant()) {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
            }
            throw new ArgumentException("invalid date part " + p);
        }

        static long DatePart(string p, DateTime d)
        {
            switch (p) {
                case "year": return d.Year; case "quarter": return (d.Month - 1) / 3 + 1; case "month": return d.Month;
                // Week and weekday always count from Sunday here, whereas SQL Server follows the
                // session's SET DATEFIRST setting.
                case "dayofyear": return d.DayOfYear; case "day": return d.Day; case "week": return Inv.Calendar.GetWeekOfYear(d, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                case "weekday": return (int)d.DayOfWeek + 1; case "hour": return d.Hour; case "minute": return d.Minute; case "second": return d.Second;
                default: return d.Millisecond;
            }
        }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction { public override object Invoke(object[] a) { return Fmt(DateTime.Now); } }
                [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        class NewId : SqliteFunction { public override object Invoke(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); } }

        [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Len : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)Convert.ToString(a[0], Inv).TrimEnd(' ').Length; } }
                [SqliteFunction(Name = "charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
        class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null; string s = Convert.ToString(a[1], Inv); int st = a.Length > 2 ? Math.Max(1, Convert.ToInt32(a[2])) - 1 : 0;
                return st > s.Length ? 0L : (long)(s.IndexOf(Convert.ToString(a[0], Inv), st, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }
        /// <summary>
        /// A negative length gives an empty string here, where SQL Server's LEFT raises an invalid
        /// length error.
        /// </summary>
        [SqliteFunction(Name = "tleft", Arguments = 2, FuncType = FunctionType.Scalar)]
        class Left : SqliteFunction { public override object Invoke(object[] a) { if (Null(a)) return null; var s = Convert.ToString(a[0], Inv); return s.Substring(0, Math.Min(s.Length, Math.Max(0, Convert.ToInt32(a[1])))); } }
        /// <summary>
        /// A negative length gives an empty string here, where SQL Server's RIGHT raises an invalid
        /// length error.
        /// </summary>
        [SqliteFunction(Name = "tright", Arguments = 2, FuncType = FunctionType.Scalar)]
        class Right : SqliteFunction { public override object Invoke(object[] a) { if (Null(a)) return null; var s = Convert.ToString(a[0], Inv); int n = Math.Min(s.Length, Math.Max(0, Convert.ToInt32(a[1]))); return s.Substring(s.Length - n); } }
                /// <summary>
                /// FLOOR always returns a bigint here, whereas SQL Server returns the argument's
                /// own type, such as float for a float argument.
                /// </summary>
                [SqliteFunction(Name = "floor", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Floor : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)Math.Floor(Convert.ToDouble(a[0])); } }

        [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Year : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)D(a[0]).Year; } }
        [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Month : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)D(a[0]).Month; } }
        [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
        class Day : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)(long)D(a[0]).Day; } }
        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null; var d = D(a[2]); var n = Convert.ToDouble(a[1]); int i = (int)n;
                switch (Part(a[0])) {
                    case "year": d = d.AddYears(i); break; case "quarter": d = d.AddMonths(3 * i); break; case "month": d = d.AddMonths(i); break;
                    case "week": d = d.AddDays(7 * i); break; case "hour": d = d.AddHours(i); break; case "minute": d = d.AddMinutes(i); break;
                    case "second": d = d.AddSeconds(i); break; case "millisecond": d = d.AddMilliseconds(i); break; default: d = d.AddDays(i); break;
                }
                return Fmt(d);
            }
        }
        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (Null(a)) return null; DateTime x = D(a[1]), y = D(a[2]);
                switch (Part(a[0])) {
                    case "year": return (long)(y.Year - x.Year);
                    case "quarter": return (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3);
                    case "month": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                    case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7);
                    case "hour": return (long)(new DateTime(y.Year, y.Month, y.Day, y.Hour, 0, 0) - new DateTime(x.Year, x.Month, x.Day, x.Hour, 0, 0)).TotalHours;
                    case "minute": return (long)(y.AddSeconds(-y.Second).AddMilliseconds(-y.Millisecond) - x.AddSeconds(-x.Second).AddMilliseconds(-x.Millisecond)).TotalMinutes;
                    case "second": return (long)(y.AddMilliseconds(-y.Millisecond) - x.AddMilliseconds(-x.Millisecond)).TotalSeconds;
                    case "millisecond": return (long)(y - x).TotalMilliseconds;
                    default: return (long)(y.Date - x.Date).Days;
                }
            }
        }
        [SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        class DatePartF : SqliteFunction { public override object Invoke(object[] a) { return Null(a) ? null : (object)DatePart(Part(a[0]), D(a[1])); } }
                // tconvert('type', value[, style]) carries CONVERT(type, value, style) and CAST(value AS type)
        [SqliteFunction(Name = "tconvert", Arguments = -1, FuncType = FunctionType.Scalar)]
        class TConvert : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = a[1]; if (v == null || v is DBNull) return null;
                string type = Convert.ToString(a[0]).ToLowerInvariant(), b = type.Split('(')[0];
                int style = a.Length > 2 && !(a[2] is DBNull) ? Convert.ToInt32(a[2]) : -1;
                var m = System.Text.RegularExpressions.Regex.Match(type, @"\((\d+)"); int size = m.Success ? int.Parse(m.Groups[1].Value) : b.Contains("char") ? 30 : -1;
                try {
                    switch (b) {
                        case "int": case "bigint": case "smallint": case "tinyint":
                            // A string such as '1.9' is truncated to 1 here, where SQL Server's
                            // CAST('1.9' AS int) fails with a conversion error.
                            return v is string ? (long)decimal.Truncate(decimal.Parse(((string)v).Trim(), Inv)) : v is double ? (long)Math.Truncate((double)v) : Convert.ToInt64(v);
                        // Any string other than '0' or 'false' becomes 1 here, whereas SQL Server
                        // accepts 'true' and 'false' but fails on other non-numeric text.
                        case "bit": return v is string ? (((string)v).Trim() == "0" || ((string)v).Trim().ToLower() == "false" ? 0L : 1L) : Convert.ToDouble(v) != 0 ? 1L : 0L;
                        case "float": case "real": case "money": case "smallmoney": return Convert.ToDouble(v is string ? ((string)v).Trim() : v, Inv);
                        case "decimal": case "numeric": {
                            var sc = System.Text.RegularExpressions.Regex.Match(type, @",\s*(\d+)"); double d = Convert.ToDouble(v is string ? ((string)v).Trim() : v, Inv);
                            return Math.Round(d, sc.Success ? int.Parse(sc.Groups[1].Value) : 0, MidpointRounding.AwayFromZero);
                        }
                        case "datetime": case "smalldatetime": case "datetime2": return Fmt(D(v));
                        case "date": return Fmt(D(v).Date);
                        case "uniqueidentifier": return new Guid(Convert.ToString(v)).ToString().ToUpperInvariant();
                        case "varbinary": case "binary": case "image": return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(Convert.ToString(v, Inv));
                    }
                    string s = v is byte[] ? System.Text.Encoding.UTF8.GetString((byte[])v) : v is double ? ((double)v).ToString("0.############", Inv) : Convert.ToString(v, Inv);
                    if (style >= 0 && v is string && System.Text.RegularExpressions.Regex.IsMatch(s, @"^\d{4}-\d\d-\d\d")) s = Style(D(s), style);
                    if (size > 0 && s.Length > size) s = s.Substring(0, size);
                    if (size > 0 && (b == "char" || b == "nchar")) s = s.PadRight(size);
                    return s;
                } catch (FormatException) { throw new SqliteException("Conversion failed when converting the value '" + v + "' to data type " + b + "."); }
            }

            static string Style(DateTime d, int st)
            {
                switch (st % 100) {
                    case 1: return d.ToString(st >= 100 ? "MM/dd/yyyy" : "MM/dd/yy", Inv);
                    case 3: return d.ToString(st >= 100 ? "dd/MM/yyyy" : "dd/MM/yy", Inv);
                    case 8: return d.ToString("HH:mm:ss", Inv);
                    case 10: return d.ToString(st >= 100 ? "MM-dd-yyyy" : "MM-dd-yy", Inv);
                    case 11: return d.ToString(st >= 100 ? "yyyy/MM/dd" : "yy/MM/dd", Inv);
                    case 12: return d.ToString(st >= 100 ? "yyyyMMdd" : "yyMMdd", Inv);
                    case 20: return d.ToString("yyyy-MM-dd HH:mm:ss", Inv);
                    case 21: return Fmt(d);
                    case 23: return d.ToString("yyyy-MM-dd", Inv);
                    default: return d.ToString("MMM d yyyy h:mmtt", Inv);
                }
            }
        }

        /// <summary>
        /// Returns fixed values for a few property names rather than facts about an installed
        /// server; unknown names give NULL, as in SQL Server.
        /// </summary>
        [SqliteFunction(Name = "serverproperty", Arguments = 1, FuncType = FunctionType.Scalar)]
        class ServerProperty : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                switch (Convert.ToString(a[0]).ToLowerInvariant()) {
                    case "productversion": return Server.Version;
                    case "productlevel": return "SP3";
                    case "edition": return "Express Edition";
                    case "engineedition": return 4L;
                    case "machinename": case "servername": return Environment.MachineName;
                    case "collation": return "SQL_Latin1_General_CP1_CI_AS";
                    case "isintegratedsecurityonly": case "isclustered": case "issingleuser": return 0L;
                }
                return null;
            }
        }
        /// <summary>
        /// Exactly one argument is required here, unlike SQL Server, where SUSER_SNAME() with no
        /// argument returns the current login name.
        /// </summary>
        [SqliteFunction(Name = "suser_sname", Arguments = 1, FuncType = FunctionType.Scalar)]
        class SuserSname : SqliteFunction { public override object Invoke(object[] a) { return a[0] is byte[] ? Session.Cur.Srv.LoginBySid((byte[])a[0]) : null; } }
        [SqliteFunction(Name = "suser_sid", Arguments = -1, FuncType = FunctionType.Scalar)]
        class SuserSid : SqliteFunction { public override object Invoke(object[] a) { return Session.Cur.Srv.SidOf(a.Length > 0 && a[0] is string ? (string)a[0] : Session.Cur.Login); } }
    }
}
