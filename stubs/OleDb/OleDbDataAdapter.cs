// Stand-in for System.Data.OleDb.OleDbDataAdapter: fills from and updates the SQLite db.mdb; on an Excel connection
// it fills the sheet named in "select * from [NAME$]" (ExcelSheetReader). Only the members the program calls are here.
using System;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter : IDisposable
    {
        internal readonly SqliteDataAdapter Sqlite;   // null on an Excel connection
        readonly OleDbConnection connection;
        readonly string selectText;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            connection = selectConnection;
            selectText = selectCommandText;
            if (selectConnection.Sqlite != null)
                Sqlite = new SqliteDataAdapter(JetSql.ToSqlite(selectCommandText), selectConnection.Sqlite);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            if (Sqlite != null) return Sqlite.Fill(dataSet, srcTable);
            DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
            return FillExcel(table);
        }

        public int Fill(DataTable dataTable)
        {
            return Sqlite != null ? Sqlite.Fill(dataTable) : FillExcel(dataTable);
        }

        // Writes the table's added, changed and deleted rows back (commands from an OleDbCommandBuilder),
        // all in one transaction.
        public int Update(DataTable dataTable)
        {
            if (Sqlite == null) throw new NotSupportedException("An Excel workbook is read only here.");
            SqliteConnection conn = connection.Sqlite;
            bool opened = conn.State != ConnectionState.Open;
            if (opened) conn.Open();
            try
            {
                using (SqliteTransaction tx = conn.BeginTransaction())
                {
                    int n = Sqlite.Update(dataTable);
                    tx.Commit();
                    return n;
                }
            }
            finally
            {
                if (opened) conn.Close();
            }
        }

        int FillExcel(DataTable table)
        {
            Match m = Regex.Match(selectText, @"\bfrom\s+\[([^\]]+)\]", RegexOptions.IgnoreCase);
            if (!m.Success) throw new InvalidOperationException("Syntax error in FROM clause: " + selectText);
            return ExcelSheetReader.Fill(connection.ExcelPath, m.Groups[1].Value, table);
        }

        public void Dispose()
        {
            if (Sqlite != null) Sqlite.Dispose();
        }
    }
}
