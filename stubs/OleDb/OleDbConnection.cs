// Stand-in for System.Data.OleDb.OleDbConnection (Jet/ACE OLE DB providers), which Mono does not implement.
// A db.mdb connection string opens the SQLite file of that name (Mono.Data.Sqlite); an Excel connection string
// (Extended Properties=Excel ...) reads the workbook with ExcelDataReader (see OleDbDataAdapter, ExcelSheetReader).
// Only the members the program calls are here.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;   // null for an Excel workbook
        internal readonly string ExcelPath;          // null for a database
        bool excelOpen;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            var cs = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object v;
            string source = cs.TryGetValue("Data Source", out v) ? Convert.ToString(v) : "";
            source = source.Replace('\\', '/');
            string ext = cs.TryGetValue("Extended Properties", out v) ? Convert.ToString(v) : "";
            if (ext.TrimStart().StartsWith("Excel", StringComparison.OrdinalIgnoreCase))
            {
                ExcelPath = source;
                return;
            }
            var sb = new SqliteConnectionStringBuilder();
            sb.DataSource = FindDatabase(source);
            sb["FailIfMissing"] = "True";
            Sqlite = new SqliteConnection(sb.ConnectionString);
        }

        public string ConnectionString { get; private set; }

        // The program names db.mdb both by the working directory and by the program folder; both mean one file:
        // the one in the working directory if there is one, else the one named, else the one beside the program.
        static string FindDatabase(string path)
        {
            string name = Path.GetFileName(path);
            string[] candidates = {
                Path.Combine(Directory.GetCurrentDirectory(), name),
                path,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) };
            foreach (string c in candidates)
                if (File.Exists(c)) return Path.GetFullPath(c);
            return path;
        }

        public void Open()
        {
            if (Sqlite != null) { Sqlite.Open(); return; }
            if (excelOpen) throw new InvalidOperationException("The connection is already open.");
            if (!File.Exists(ExcelPath)) throw new InvalidOperationException("Could not find file '" + ExcelPath + "'.");
            excelOpen = true;
        }

        public void Close()
        {
            if (Sqlite != null) Sqlite.Close();
            excelOpen = false;
        }

        public OleDbTransaction BeginTransaction()
        {
            if (Sqlite == null) throw new NotSupportedException("Transactions need a database connection.");
            return new OleDbTransaction(Sqlite.BeginTransaction());
        }

        public void Dispose()
        {
            if (Sqlite != null) Sqlite.Dispose();
            excelOpen = false;
        }
    }
}
