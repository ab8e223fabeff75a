// Part of the System.Data.OleDb stand-in: turns the Jet SQL the program writes into SQLite SQL.
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    static class JetSql
    {
        static readonly Regex DeleteStar = new Regex(@"^\s*delete\s+\*\s+from\b", RegexOptions.IgnoreCase);
        static readonly Regex DbPrefix = new Regex(@"\b(from|join|into|update)(\s+)db\.(?=[\w\[])", RegexOptions.IgnoreCase);

        // "Delete * from X" -> "delete from X"; "from db.X" -> "from X" (Jet takes db. as the file db.mdb itself).
        public static string ToSqlite(string sql)
        {
            sql = DeleteStar.Replace(sql, "delete from");
            return DbPrefix.Replace(sql, "$1$2");
        }
    }
}
