/*
 * Loads data into DataTables through OleDb. One method reads a worksheet from an Excel workbook,
 * picking the Jet provider for .xls and ACE for .xlsx. It returns null on any failure. The other
 * two methods open db.mdb in the application's startup folder via GreatConn and fill a table from
 * a caller's SQL.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;


namespace UsbApp
{
    class ClassDataRecord
    {
        /// <summary>
        /// 读取 旧excel格式数据
        /// </summary>
        public static DataTable GetExcelTableByOleDB(string strExcelPath, string tableName)
        {
            try
            {
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                string strExtension = System.IO.Path.GetExtension(strExcelPath);
                string fileName = System.IO.Path.GetFileName(strExcelPath);

                OleDbConnection OleConn = null;
                switch (strExtension)
                {
                    case ".xls":
                        // HDR=NO returns the sheet's first row as data, which the loop below then
                        // promotes to column names.
                        OleConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strExcelPath + ";Extended Properties=\"Excel 8.0;HDR=NO;IMEX=1;\"");
                        break;
                    case ".xlsx":
                        OleConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strExcelPath + ";Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1;\"");
                        break;
                }
                // The switch is case-sensitive, so any other extension, including ".XLS", ends
                // here with null.
                if (OleConn == null)
                {
                    return null;
                }
                // A "]" would close the bracketed identifier in the SQL built below, so such names
                // are refused.
                if (tableName != null && tableName.Contains("]"))
                {
                    return null;
                }
                OleConn.Open();
                String sql = "select * from [" + tableName + "]";

                OleDbCommand OleDbComm = new OleDbCommand(sql, OleConn);
                OleDbDataAdapter OleDap = new OleDbDataAdapter(sql, OleConn);
                try
                {
                    OleDap.Fill(ds, tableName);
                }
                finally
                {
                    // Closing in finally releases the file even when Fill throws; the outer catch
                    // then turns that into null.
                    OleConn.Close();
                }
                dt = ds.Tables[tableName];

                // For example, a first row of "Name", "Age", and so on becomes the first nine
                // column names, and that row is then removed. A sheet with fewer than nine
                // columns, or with no rows, throws here and yields null.
                for (int i = 0; i < 9; i++)
                {
                    dt.Columns[i].ColumnName = dt.Rows[0][i].ToString();
                }
                dt.Rows.RemoveAt(0);
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 取得连接
        /// </summary>
        /// <returns>与数据库的连接</returns>
        public static OleDbConnection GreatConn()
        {
            // The connection is returned unopened, and the caller must open and dispose it.
            string sconn = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Application.StartupPath + "/db.mdb;";
            OleDbConnection conn = new OleDbConnection(sconn);
            return conn;
        }

        public static DataTable GetTabel(string strsql, string tab_name)
        {
            // The using block disposes the connection even if Fill throws, but exceptions are not
            // caught and reach the caller.
            using (OleDbConnection conn = GreatConn())
            {
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(strsql, conn);
                DataTable dt = new DataTable(tab_name);
                da.Fill(dt);
                return dt;
            }
        }
    }
}
