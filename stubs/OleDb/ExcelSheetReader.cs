// Part of the System.Data.OleDb stand-in: what the Jet/ACE Excel driver gives for "select * from [NAME$]" with
// HDR=NO;IMEX=1: every row of the sheet, the header row too, in columns F1..Fn, every cell as text (an empty cell
// as DBNull), fully blank rows left out. The file's kind (.xls or .xlsx) is taken from its content (ExcelDataReader).
using System;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace System.Data.OleDb
{
    static class ExcelSheetReader
    {
        public static int Fill(string path, string tableName, DataTable table)
        {
            string sheet = tableName.EndsWith("$") ? tableName.Substring(0, tableName.Length - 1) : tableName;
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    if (string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase))
                        return ReadSheet(reader, table);
                } while (reader.NextResult());
            }
            throw new InvalidOperationException("The Microsoft Jet database engine could not find the object '"
                + tableName + "'. Make sure the object exists and that you spell its name and the path name correctly.");
        }

        static int ReadSheet(IExcelDataReader reader, DataTable table)
        {
            int rows = 0;
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                bool blank = true;
                for (int i = 0; i < values.Length; i++)
                {
                    object v = reader.GetValue(i);
                    string s = v == null ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);
                    values[i] = s.Length == 0 ? (object)DBNull.Value : s;
                    if (s.Trim().Length > 0) blank = false;
                }
                if (blank) continue;
                while (table.Columns.Count < values.Length)
                    table.Columns.Add("F" + (table.Columns.Count + 1), typeof(string));
                table.Rows.Add(values);
                rows++;
            }
            table.AcceptChanges();
            return rows;
        }
    }
}
