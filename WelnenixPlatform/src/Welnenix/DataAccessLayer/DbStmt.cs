/*
 * Runs SQL on a DbCon through the private Run helper. Run creates the command, binds each
 * parameter with an "@" prefix, records the executing command for Cancel and, for Open, Exec and
 * ExecSp, saves the parameters it used and clears them. Open buffers every row of the first result
 * that has columns, so no reader stays open. Read, IsEof and the typed getters then work only on
 * that buffer and a row index. Insert and Update bind their own numbered parameters, leaving added
 * parameters and the buffered result untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Welnenix.DataAccessLayer
{
    /// <summary>
    /// A statement on a DbCon. Parameters are added by name without "@"; adding a name again
    /// replaces its value, and they are cleared after each execution (RebindPars brings back the
    /// last set). Open reads the whole result, lands on the first row, and the first Read after
    /// Open returns that same row.
    /// </summary>
    public class DbStmt : IDisposable
    {
        private readonly DbCon _con;
        private readonly bool _keepPars;
        /// <summary>
        /// Kept as an ordered list rather than a dictionary; AddPar keeps names unique without
        /// regard to case.
        /// </summary>
        private List<KeyValuePair<string, object>> _pars = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Copy of the parameters bound by the last Open, Exec or ExecSp, restored by RebindPars
        /// and ReOpen.
        /// </summary>
        private List<KeyValuePair<string, object>> _lastPars = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Column name to ordinal, case-insensitive; null whenever no result is buffered.
        /// </summary>
        private Dictionary<string, int> _cols;
        private List<object[]> _rows;
        private int _row;
        /// <summary>
        /// Makes the first Read after Open stay on row 0, so both "if (Open) do { } while (Read())"
        /// and "Open; while (Read())" visit every row once.
        /// </summary>
        private bool _firstReadPending;
        private string _lastOpenSql, _preparedSql;
        /// <summary>
        /// -1 leaves the provider's default timeout; 0 is passed through, which ADO.NET treats as
        /// no limit.
        /// </summary>
        private int _timeout = -1;
        /// <summary>
        /// Set only while a command executes; Cancel reads it from another thread.
        /// </summary>
        private DbCommand _running;

        internal DbStmt(DbCon con, bool keepPars)
        {
            _con = con;
            _keepPars = keepPars;
        }

        public void AddPar(string name, object value)
        {
            // Case-insensitive removal: AddPar("Id", 1) then AddPar("ID", 2) leaves one parameter,
            // "ID" = 2.
            _pars.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
            _pars.Add(new KeyValuePair<string, object>(name, value));
        }

        public void SetPar(string name, object value)
        {
            AddPar(name, value);
        }

        public void RebindPars()
        {
            // A copy, so later AddPar calls do not change the saved set.
            _pars = new List<KeyValuePair<string, object>>(_lastPars);
        }

        public void SetTimeout(int seconds)
        {
            _timeout = seconds;
        }

        public bool Open(string sql)
        {
            // Saved before running so ReOpen can repeat the query even when this attempt throws.
            _lastOpenSql = sql;
            Close();
            Run(sql, CommandType.Text, _pars, true, cmd =>
            {
                using (DbDataReader r = cmd.ExecuteReader())
                {
                    // Skips leading results that have no columns. If none has columns, _cols ends
                    // empty and no row is read.
                    while (r.FieldCount == 0 && r.NextResult()) { }
                    _cols = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < r.FieldCount; i++)
                        if (!_cols.ContainsKey(r.GetName(i)))
                            _cols[r.GetName(i)] = i;
                    var rows = new List<object[]>();
                    while (r.FieldCount > 0 && r.Read())
                    {
                        var values = new object[r.FieldCount];
                        r.GetValues(values);
                        rows.Add(values);
                    }
                    // Assigned only after every row is read, so a failing query leaves _rows null
                    // from Close and IsEof true.
                    _rows = rows;
                }
                return 0;
            });
            _row = 0;
            _firstReadPending = true;
            // True when at least one row came back.
            return !IsEof;
        }

        /// <summary>Runs the last Open again with the parameters it used.</summary>
        public bool ReOpen()
        {
            RebindPars();
            return Open(_lastOpenSql);
        }

        public bool Read()
        {
            if (_rows == null)
                return false;
            // With 3 rows: Reads 1 to 3 return true on rows 0, 1 and 2; the 4th moves _row to 3
            // and returns false; later Reads stay at 3.
            if (_firstReadPending)
                _firstReadPending = false;
            else if (_row < _rows.Count)
                _row++;
            return _row < _rows.Count;
        }

        public bool IsEof
        {
            get { return _rows == null || _row >= _rows.Count; }
        }

        public void Close()
        {
            _rows = null;
            _cols = null;
        }

        public int Exec(string sql)
        {
            Close();
            // Returns the provider's affected-row count.
            return Run(sql, CommandType.Text, _pars, true, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Runs a stored procedure with the added parameters.</summary>
        public int ExecSp(string procName)
        {
            Close();
            return Run(procName, CommandType.StoredProcedure, _pars, true, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Keeps the text for ReExec, which runs it with the current parameters and keeps them.</summary>
        public void Prepare(string sql)
        {
            _preparedSql = sql;
        }

        public int ReExec()
        {
            Close();
            // Does not consume parameters: _pars is kept for the next ReExec and _lastPars is left
            // as it was.
            return Run(_preparedSql, CommandType.Text, _pars, false, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Inserts one row from column/value pairs; a leading "*" on a column name is ignored.</summary>
        public int Insert(string table, params object[] nameValuePairs)
        {
            var cols = Pairs(nameValuePairs);
            // Insert("T", "*Id", 5, "Name", "x") gives "insert into [T] ([Id], [Name]) values
            // (@ins__0, @ins__1)".
            string sql = string.Format("insert into [{0}] ({1}) values ({2})", table,
                string.Join(", ", cols.Select(c => "[" + c.Key.TrimStart('*') + "]")),
                string.Join(", ", cols.Select((c, i) => "@ins__" + i)));
            // Binds its own list, so parameters added with AddPar are neither sent nor cleared.
            return Run(sql, CommandType.Text, cols.Select((c, i) => new KeyValuePair<string, object>("ins__" + i, c.Value)).ToList(), false, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Sets the columns without "*" on the rows whose "*" columns equal the given values.</summary>
        public int Update(string table, params object[] nameValuePairs)
        {
            var cols = Pairs(nameValuePairs);
            // Each pair keeps its index in the full list, so parameter numbers match the bound
            // list below.
            var set = cols.Select((c, i) => new { c, i }).Where(x => !x.c.Key.StartsWith("*")).ToList();
            var keys = cols.Select((c, i) => new { c, i }).Where(x => x.c.Key.StartsWith("*")).ToList();
            // Update("T", "*Id", 5, "Name", "x") gives "update [T] set [Name] = @upd__1 where [Id]
            // = @upd__0". Without any "*" column there is no where clause and every row is
            // updated.
            string sql = string.Format("update [{0}] set {1}{2}", table,
                string.Join(", ", set.Select(x => "[" + x.c.Key + "] = @upd__" + x.i)),
                keys.Count == 0 ? "" : " where " + string.Join(" and ", keys.Select(x => "[" + x.c.Key.Substring(1) + "] = @upd__" + x.i)));
            return Run(sql, CommandType.Text, cols.Select((c, i) => new KeyValuePair<string, object>("upd__" + i, c.Value)).ToList(), false, cmd => cmd.ExecuteNonQuery());
        }

        private static List<KeyValuePair<string, object>> Pairs(object[] nameValuePairs)
        {
            // An odd count throws. A name that is not a string throws InvalidCastException at the
            // cast below.
            if (nameValuePairs.Length % 2 != 0)
                throw new ArgumentException("Column names and values must come in pairs");
            var list = new List<KeyValuePair<string, object>>();
            for (int i = 0; i < nameValuePairs.Length; i += 2)
                list.Add(new KeyValuePair<string, object>((string)nameValuePairs[i], nameValuePairs[i + 1]));
            return list;
        }

        /// <summary>Cancels the command this statement is running (from another thread).</summary>
        public void Cancel()
        {
            // Copied to a local, so the field being reset to null between the check and the call
            // cannot cause a NullReferenceException.
            DbCommand cmd = _running;
            if (cmd != null)
                cmd.Cancel();
        }

        private T Run<T>(string sql, CommandType type, List<KeyValuePair<string, object>> pars, bool consumesPars, Func<DbCommand, T> body)
        {
            // NewCommand also opens the connection if needed, logs the text and attaches the
            // connection's current transaction.
            using (DbCommand cmd = _con.NewCommand(sql))
            {
                cmd.CommandType = type;
                if (_timeout >= 0)
                    cmd.CommandTimeout = _timeout;
                foreach (var p in pars)
                {
                    DbParameter dp = cmd.CreateParameter();
                    dp.ParameterName = "@" + p.Key;
                    // null becomes DBNull.Value, and a char is sent as a one-character string.
                    dp.Value = p.Value == null ? DBNull.Value : p.Value is char ? p.Value.ToString() : p.Value;
                    cmd.Parameters.Add(dp);
                }
                _running = cmd;
                try
                {
                    return body(cmd);
                }
                finally
                {
                    _running = null;
                    // Runs in finally, so even a failing execution saves its parameters and,
                    // without keepPars, clears them.
                    if (consumesPars)
                    {
                        _lastPars = new List<KeyValuePair<string, object>>(pars);
                        if (!_keepPars)
                            _pars.Clear();
                    }
                }
            }
        }

        private object Value(string col)
        {
            // Throws before any Open, after Close, and once Read has passed the last row. An
            // unknown column throws ArgumentException.
            if (IsEof)
                throw new InvalidOperationException(string.Format("DbStmt: no current row to read '{0}' from", col));
            int i;
            if (!_cols.TryGetValue(col, out i))
                throw new ArgumentException(string.Format("DbStmt: field '{0}' is not in the result", col));
            // Before the first Read, _row is 0, so getters read the first row right after Open.
            return _rows[_row][i];
        }

        public bool HasFld(string col)
        {
            // False when no result is buffered.
            return _cols != null && _cols.ContainsKey(col);
        }

        public bool IsNull(string col)
        {
            return Value(col) is DBNull;
        }

        /// <summary>Text of the field; "" for NULL, "1"/"0" for a bit.</summary>
        public string S(string col)
        {
            object v = Value(col);
            if (v is DBNull)
                return string.Empty;
            if (v is bool)
                return (bool)v ? "1" : "0";
            return v.ToString();
        }

        /// <summary>dflt when the field is NULL or not in the result.</summary>
        public string S(string col, string dflt)
        {
            // A missing column or no buffer gives dflt. A known column past the last row still
            // throws from IsNull.
            return !HasFld(col) || IsNull(col) ? dflt : S(col);
        }

        public int I(string col)
        {
            object v = Value(col);
            if (v is DBNull)
                return 0;
            // Trimmed, then int.Parse: " 42 " gives 42, and non-numeric text throws
            // FormatException.
            if (v is string)
                return int.Parse(((string)v).Trim());
            // Convert.ToInt32 rounds a floating value to the nearest even integer: 2.5 gives 2,
            // 3.5 gives 4.
            return Convert.ToInt32(v);
        }

        public int I(string col, int dflt)
        {
            return !HasFld(col) || IsNull(col) ? dflt : I(col);
        }

        public decimal D(string col)
        {
            object v = Value(col);
            // NULL reads as 0.
            return v is DBNull ? 0m : Convert.ToDecimal(v);
        }

        public double F(string col)
        {
            object v = Value(col);
            return v is DBNull ? 0.0 : Convert.ToDouble(v);
        }

        /// <summary>DateTime.MinValue for NULL.</summary>
        public DateTime T(string col)
        {
            object v = Value(col);
            return v is DBNull ? DateTime.MinValue : Convert.ToDateTime(v);
        }

        public DateTime T(string col, DateTime dflt)
        {
            return !HasFld(col) || IsNull(col) ? dflt : T(col);
        }

        /// <summary>The raw value; null for NULL.</summary>
        public object O(string col)
        {
            object v = Value(col);
            return v is DBNull ? null : v;
        }

        public void Dispose()
        {
            // Only drops the buffered result; commands are disposed inside Run.
            Close();
        }
    }
}
