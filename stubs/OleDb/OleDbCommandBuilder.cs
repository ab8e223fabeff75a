// Stand-in for System.Data.OleDb.OleDbCommandBuilder: gives the adapter the INSERT, UPDATE and DELETE commands
// for its SELECT (SQLite's command builder; UPDATE and DELETE need the table's primary key).
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommandBuilder
    {
        readonly SqliteCommandBuilder sqlite;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            sqlite = new SqliteCommandBuilder(adapter.Sqlite);
        }
    }
}
