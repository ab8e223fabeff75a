// Stand-in for Microsoft.Office.Interop.Excel.Sheets: a workbook's worksheets, by 1-based number or by name.
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets
    {
        readonly XLWorkbook book;

        internal Sheets(XLWorkbook book) { this.book = book; }

        public object this[object Index]
        {
            get
            {
                IXLWorksheet ws = Index is string ? book.Worksheet((string)Index) : book.Worksheet(Convert.ToInt32(Index));
                return new Worksheet(ws);
            }
        }
    }
}
