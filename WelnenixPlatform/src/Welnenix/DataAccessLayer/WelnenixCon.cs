/*
 * Wraps a SQL Server connection that can log each SQL statement, and looks up the maximum
 * character length of table columns. All three length lookups share one static cache, guarded by
 * locking the dictionary itself. On a miss, the static three-argument FldLen queries
 * information_schema.columns through the caller's statement and caches the result. The instance
 * overload passes a statement on this connection, while S_FldLen opens and disposes a connection
 * built from the default connection string.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using Welnenix.Platform;

namespace Welnenix.DataAccessLayer
{
    public class WelnenixCon : DbCon
    {
        /// <summary>
        /// Static table called by Welnenix.Client application to get field length
        /// Separated with '|' by table name and field name.
        /// Table name and field name are changed to all lower-case
        /// Example FldLenDict["PurchaseOrders|Note"]
        /// </summary>
        static Dictionary<string, int> FldLenDict = new Dictionary<string, int>();

        public WelnenixCon()
            : base("System.Data.SqlClient", DB.dbUser.ConStr)
        {
            // The logger is attached only at construction, so changing the flag later leaves
            // existing connections as they were.
            if (Logging.EnableSupportLogging)
            {
                this.SetLogger(sql => WelnenixLogging.Log_SupportDebug("SQL: " + sql));
            }
        }

        public WelnenixCon(string conStr)
            : base("System.Data.SqlClient", conStr)
        {
            if (Logging.EnableSupportLogging)
            {
                this.SetLogger(sql => WelnenixLogging.Log_SupportDebug("SQL: " + sql));
            }
        }

        public static int FldLen(string tableName, string fieldName, DbStmt s)
        {
            string key = tableName + "|" + fieldName;
            // Lowercasing makes "Orders|Note" and "orders|note" share one cache entry.
            key = key.ToLower();
            lock (FldLenDict) {
                if (FldLenDict.ContainsKey(key)) {
                    return FldLenDict[key];
                }
            }


            s.AddPar("table", tableName);
            s.AddPar("col", fieldName);
            // When Open returns false because no row matches, the method throws an exception
            // naming the field and table.
            if (!s.Open("select CHARACTER_MAXIMUM_LENGTH len from information_schema.columns where table_name = @table and column_name = @col")) {
                throw new Exception(string.Format("SqlStmt:FldLen - field '{0}' in table '{1}' does not exist", fieldName, tableName));
            }
            int len = s.I("len");
            s.Close();

            // The check and the store take the lock separately, so two threads that miss at once
            // may both query, and the later write replaces the earlier one.
            lock (FldLenDict) {
                FldLenDict[key] = len;
            }
            return len;
        }

        public int FldLen(string tableName, string fieldName)
        {
            lock (FldLenDict) {
                string key = tableName + "|" + fieldName;
                key = key.ToLower();
                if (FldLenDict.ContainsKey(key)) {
                    return FldLenDict[key];
                }
            }

            return FldLen(tableName, fieldName, NewStmt());
        }


        /// <summary>
        /// use a new connection if length is not already in the table
        /// </summary>
        public static int S_FldLen(string tableName, string fieldName)
        {
            lock (FldLenDict) {
                string key = tableName + "|" + fieldName;
                key = key.ToLower();
                if (FldLenDict.ContainsKey(key)) {
                    return FldLenDict[key];
                }
            }

            // The using block disposes this temporary connection once the length has been
            // returned.
            using (var s = new WelnenixCon())
            {
                return FldLen(tableName, fieldName, s.NewStmt());
            }
        }
    }
}
