// Stand-in for Microsoft.Office.Interop.Excel.Worksheet over a ClosedXML worksheet.
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        readonly IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet) { this.sheet = sheet; }

        public string Name
        {
            get { return sheet.Name; }
            set { sheet.Name = value; }
        }

        // All cells of the sheet: Cells[row, column] (1-based).
        public Range Cells { get { return new Range(sheet, null); } }

        // All columns of the sheet.
        public Range Columns { get { return new Range(sheet, null); } }
    }
}
