// Stand-in for System.Data.OleDb.OleDbTransaction: a transaction on the SQLite db.mdb.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Unlike the real class, this is not a DbTransaction, so it has no Connection or
    /// IsolationLevel.
    /// </summary>
    public class OleDbTransaction : IDisposable
    {
        internal readonly SqliteTransaction Sqlite;

        internal OleDbTransaction(SqliteTransaction transaction) { Sqlite = transaction; }

        public void Commit() { Sqlite.Commit(); }
        public void Rollback() { Sqlite.Rollback(); }
        public void Dispose() { Sqlite.Dispose(); }
    }
}
