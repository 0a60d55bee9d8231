using System;
using System.Data;
using System.Data.Common;

namespace Welnenix.DataAccessLayer
{
    /// <summary>
    /// One database connection through the ADO.NET provider named by its invariant name; opened
    /// on first use. Statements made from it run inside its open DbTran, if any.
    /// </summary>
    public class DbCon : IDisposable
    {
        private readonly DbConnection _con;
        private Action<string> _logger;
        internal DbTransaction Transaction;

        public DbCon(string providerInvariantName, string connectionString)
        {
            _con = DbProviderFactories.GetFactory(providerInvariantName).CreateConnection();
            _con.ConnectionString = connectionString;
        }

        /// <summary>Receives the text of every statement run on this connection.</summary>
        public void SetLogger(Action<string> logger)
        {
            _logger = logger;
        }

        public DbStmt NewStmt()
        {
            return new DbStmt(this, false);
        }

        /// <summary>With keepPars the parameters stay bound after each execution instead of being cleared.</summary>
        public DbStmt NewStmt(bool keepPars)
        {
            return new DbStmt(this, keepPars);
        }

        /// <summary>A new statement already opened on the query (see DbStmt.Open).</summary>
        public DbStmt OpenStmt(string sql)
        {
            DbStmt s = NewStmt();
            s.Open(sql);
            return s;
        }

        internal DbConnection Connection
        {
            get
            {
                if (_con.State != ConnectionState.Open)
                    _con.Open();
                return _con;
            }
        }

        internal DbCommand NewCommand(string sql)
        {
            DbCommand cmd = Connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = Transaction;
            if (_logger != null)
                _logger(sql);
            return cmd;
        }

        public void Dispose()
        {
            if (Transaction != null)
            {
                try { Transaction.Rollback(); } catch (Exception) { }
                Transaction = null;
            }
            _con.Dispose();
        }
    }
}
