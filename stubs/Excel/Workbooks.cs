// Stand-in for Microsoft.Office.Interop.Excel.Workbooks: the open workbooks of an Application.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        readonly List<Workbook> open = new List<Workbook>();

        // A new workbook with one worksheet (the program only asks for xlWBATWorksheet).
        public Workbook Add(object Template)
        {
            // Template is ignored, unlike Excel.
            var wb = new Workbook();
            open.Add(wb);
            return wb;
        }

        internal void CloseAll()
        {
            foreach (Workbook wb in open) wb.Close();
            open.Clear();
        }
    }
}
