// Stand-in for System.Data.OleDb.OleDbCommand: runs the command on the SQLite db.mdb, parameters bound by position
// as OLE DB binds them. Only the members the program calls are here.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
            CommandType = CommandType.Text;
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters { get { return parameters; } }

        public int ExecuteNonQuery()
        {
            if (Connection == null || Connection.Sqlite == null)
                throw new NotSupportedException("Only a database connection runs commands.");
            using (var cmd = new SqliteCommand(JetSql.ToSqlite(CommandText), Connection.Sqlite))
            {
                if (Transaction != null) cmd.Transaction = Transaction.Sqlite;
                foreach (OleDbParameter p in parameters.Items)
                {
                    var sp = new SqliteParameter();   // no name: bound to the ? marks in order
                    sp.Value = p.Value ?? DBNull.Value;
                    cmd.Parameters.Add(sp);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        public void Dispose() { }
    }
}
