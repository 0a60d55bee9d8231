/*
 * Runs one SQL statement or stored procedure per call against SQL Server. Each call opens a fresh
 * connection from the stored connection string. Name/value pairs are turned into @-prefixed
 * parameters. Failures are reported inside the returned result objects instead of being thrown.
 * Scalar, NonQuery and Fill each pass Run a body that builds the success result and a factory that
 * builds the FAILED result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Welnenix.DataAccessLayer
{
    /// <summary>
    /// Runs single SQL commands on SQL Server. Parameters come as name/value pairs, names without
    /// "@". Errors are not thrown: the result comes back with Type FAILED and nError, ErrorMsg and
    /// Errors set.
    /// </summary>
    public class DB_Default
    {
        private readonly string _conStr;

        /// <summary>
        /// This applies to every command run through this instance; it is 30 seconds unless Create
        /// sets it.
        /// </summary>
        public int Timeout_Command { get; set; }

        protected DB_Default(string connectionString)
        {
            _conStr = connectionString;
            Timeout_Command = 30;
        }

        public static DB_Default Create(DataType.SQLLoginCredential credential)
        {
            return Create(credential, 15);
        }

        /// <summary>timeout: connect timeout and command timeout in seconds.</summary>
        public static DB_Default Create(DataType.SQLLoginCredential credential, int timeout)
        {
            // The database name is set only for a credential that carries one and is not empty;
            // otherwise the server's default database for the login applies.
            var b = new SqlConnectionStringBuilder();
            b.DataSource = credential.ServerOrServerNInstance;
            var withDb = credential as DataType.SQLLoginWithDBCredential;
            if (withDb != null && !string.IsNullOrEmpty(withDb.Database))
                b.InitialCatalog = withDb.Database;
            // Null user or password become empty strings, so the builder always receives a value.
            b.UserID = credential.User ?? string.Empty;
            b.Password = credential.Password ?? string.Empty;
            b.ConnectTimeout = timeout;
            // The same timeout is used for both connecting and each command, so Create(cred, 60)
            // waits up to 60 seconds for each.
            return new DB_Default(b.ConnectionString) { Timeout_Command = timeout };
        }

        public DataType.ESRetVal RunSQLCommandTextExecuteScalar(string sql, params object[] nameValuePairs)
        {
            return Scalar(sql, CommandType.Text, Pars(nameValuePairs));
        }

        public DataType.ESRetVal RunSQLCommandTextExecuteScalar_SP(string procName, params object[] nameValuePairs)
        {
            return Scalar(procName, CommandType.StoredProcedure, Pars(nameValuePairs));
        }

        public DataType.NQRetVal RunSQLCommandTextExecuteNonQuery(string sql, params object[] nameValuePairs)
        {
            return NonQuery(sql, CommandType.Text, Pars(nameValuePairs));
        }

        public DataType.NQRetVal RunSQLCommandTextExecuteNonQuery(string sql, SqlParameter[] parameters)
        {
            return NonQuery(sql, CommandType.Text, parameters);
        }

        public DataType.NQRetVal RunSQLCommandTextExecuteNonQuery_SP(string procName, params object[] nameValuePairs)
        {
            return NonQuery(procName, CommandType.StoredProcedure, Pars(nameValuePairs));
        }

        public DataType.DSRetVal RunSQLTextFillDataSet(string sql, params object[] nameValuePairs)
        {
            return Fill(sql, CommandType.Text, Pars(nameValuePairs));
        }

        public DataType.DSRetVal RunSQLTextFillDataSet_SP(string procName, params object[] nameValuePairs)
        {
            return Fill(procName, CommandType.StoredProcedure, Pars(nameValuePairs));
        }

        /// <summary>
        /// Pars runs before Run's try block, so an odd pair count, or a name that is not a string,
        /// escapes to the caller as an exception rather than a FAILED result.
        /// </summary>
        private static SqlParameter[] Pars(object[] nameValuePairs)
        {
            if (nameValuePairs == null)
                return new SqlParameter[0];
            if (nameValuePairs.Length % 2 != 0)
                throw new ArgumentException("Parameter names and values must come in pairs");
            var list = new List<SqlParameter>();
            for (int i = 0; i < nameValuePairs.Length; i += 2)
                list.Add(new SqlParameter("@" + ((string)nameValuePairs[i]).TrimStart('@'), nameValuePairs[i + 1] ?? DBNull.Value));
            return list.ToArray();
        }

        private DataType.ESRetVal Scalar(string sql, CommandType type, SqlParameter[] pars)
        {
            return Run(sql, type, pars, cmd =>
            {
                object v = cmd.ExecuteScalar();
                // Both null (no rows) and DBNull (a NULL in the first cell) count as not fetched,
                // with an empty string as the value. Any other value is returned through ToString,
                // so a count of 0 comes back as "0" and VALUE_FETCHED.
                bool got = v != null && !(v is DBNull);
                return new DataType.ESRetVal(got ? DataType.ESRetValEnum.VALUE_FETCHED : DataType.ESRetValEnum.VALUE_NOTFETCHED,
                    got ? v.ToString() : string.Empty, 0, string.Empty, null);
            }, (n, msg, errs) => new DataType.ESRetVal(DataType.ESRetValEnum.FAILED, string.Empty, n, msg, errs));
        }

        private DataType.NQRetVal NonQuery(string sql, CommandType type, SqlParameter[] pars)
        {
            return Run(sql, type, pars, cmd =>
            {
                int n = cmd.ExecuteNonQuery();
                // ExecuteNonQuery returns -1 when no row count is reported, which falls through to
                // NO_ROWS_AFFECTED here. Two or more rows give MULTIPLE_ROWS_AFFECTED.
                var t = n > 1 ? DataType.NQRetValEnum.MULTIPLE_ROWS_AFFECTED : n == 1 ? DataType.NQRetValEnum.ONE_ROW_AFFECTED : DataType.NQRetValEnum.NO_ROWS_AFFECTED;
                return new DataType.NQRetVal(t, n, 0, string.Empty, null);
            }, (n, msg, errs) => new DataType.NQRetVal(DataType.NQRetValEnum.FAILED, int.MinValue, n, msg, errs));
        }

        private DataType.DSRetVal Fill(string sql, CommandType type, SqlParameter[] pars)
        {
            return Run(sql, type, pars, cmd =>
            {
                var ds = new DataSet();
                using (var da = new SqlDataAdapter(cmd))
                    da.Fill(ds);
                // Only the first result table is checked: a batch whose first table is empty
                // reports VALUE_NOTFETCHED even if later tables have rows.
                bool got = ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
                return new DataType.DSRetVal(got ? DataType.DSRetValEnum.VALUE_FETCHED : DataType.DSRetValEnum.VALUE_NOTFETCHED, ds, 0, string.Empty, null);
            }, (n, msg, errs) => new DataType.DSRetVal(DataType.DSRetValEnum.FAILED, null, n, msg, errs));
        }

        private T Run<T>(string sql, CommandType type, SqlParameter[] pars, Func<SqlCommand, T> body, Func<int, string, SqlErrorCollection, T> failed)
        {
            try
            {
                using (var con = new SqlConnection(_conStr))
                using (var cmd = new SqlCommand(sql, con))
                {
                    // Parameters are attached before the connection opens; the using blocks close
                    // the connection whether the body returns or throws.
                    cmd.CommandType = type;
                    cmd.CommandTimeout = Timeout_Command;
                    foreach (SqlParameter p in pars)
                        cmd.Parameters.Add(p);
                    con.Open();
                    try
                    {
                        return body(cmd);
                    }
                    finally
                    {
                        // Clearing detaches the SqlParameter objects, because a parameter can
                        // belong to only one command's collection. This lets a caller's
                        // SqlParameter array be reused in a later call.
                        cmd.Parameters.Clear();
                    }
                }
            }
            catch (SqlException e)
            {
                // SQL Server errors keep their error number, message and full error list.
                return failed(e.Number, e.Message, e.Errors);
            }
            catch (Exception e)
            {
                // Any other failure, such as a bad connection string, is reported with number -1
                // and an empty error list.
                return failed(-1, e.Message, EmptyErrors());
            }
        }

        /// <summary>An empty SqlErrorCollection (it has no public constructor) for failures that are not SQL errors.</summary>
        private static SqlErrorCollection EmptyErrors()
        {
            // SqlErrorCollection has only a non-public constructor, so it is created through
            // reflection with nonPublic set to true.
            return (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
        }
    }
}
