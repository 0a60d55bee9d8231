/*
 * Binds a provider transaction to a DbCon by setting the field that DbCon.NewCommand copies onto
 * each command, and unbinds it in End before committing or rolling back. A connection takes one
 * DbTran at a time. After End, later End or Dispose calls do nothing.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Welnenix.DataAccessLayer
{
    /// <summary>A transaction on a DbCon; statements of the connection run in it until End. Disposing without End(true) rolls back.</summary>
    public class DbTran : IDisposable
    {
        private readonly DbCon _con;
        private DbTransaction _tran;

        public DbTran(DbCon con) : this(con, IsolationLevel.ReadCommitted) { }

        public DbTran(DbCon con, IsolationLevel level)
        {
            // Checked before BeginTransaction, so a second DbTran on the same connection fails
            // without touching the database.
            if (con.Transaction != null)
                throw new InvalidOperationException("The connection already has an open transaction");
            _con = con;
            // Connection opens the connection if it is not open yet.
            _tran = con.Connection.BeginTransaction(level);
            con.Transaction = _tran;
        }

        public void End(bool commit)
        {
            if (_tran == null)
                return;
            DbTransaction t = _tran;
            // Unbound before Commit or Rollback, so even if that throws, later statements run
            // outside it and Dispose does nothing.
            _tran = null;
            _con.Transaction = null;
            if (commit)
                t.Commit();
            else
                t.Rollback();
            t.Dispose();
        }

        public void Dispose()
        {
            // Swallows only these two kinds of rollback error, so disposing in a finally block
            // does not replace an exception already in flight.
            try { End(false); }
            catch (DbException) { }
            catch (InvalidOperationException) { }
        }
    }
}
