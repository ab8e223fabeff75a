// Stand-in for Microsoft.Office.Interop.Excel.Range: a cell or the whole sheet. A string put in a cell that starts
// with ' is text without the ' (Excel's text mark); a string that is a number written plainly ("10", "1.5") becomes
// that number; any other string stays text as it is, so "0000001" or "1.00" read back unchanged.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        readonly IXLWorksheet sheet;
        readonly IXLCell cell;   // null: the whole sheet

        internal Range(IXLWorksheet sheet, IXLCell cell)
        {
            this.sheet = sheet;
            this.cell = cell;
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(sheet, Cell(RowIndex, ColumnIndex)); }
            set { Put(Cell(RowIndex, ColumnIndex), value); }
        }

        public Range EntireColumn { get { return this; } }

        public object AutoFit()
        {
            sheet.Columns().AdjustToContents();
            return true;
        }

        IXLCell Cell(object row, object column)
        {
            return sheet.Cell(Convert.ToInt32(row), Convert.ToInt32(column));
        }

        static void Put(IXLCell c, object value)
        {
            if (value is Range) value = ((Range)value).cell.Value;
            string s = value as string;
            double d;
            if (value == null)
                c.Clear(XLClearOptions.Contents);
            else if (s == null)
                c.Value = value;
            else if (s.StartsWith("'"))
                c.SetValue(s.Substring(1)).SetDataType(XLDataType.Text);
            else if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d)
                     && d.ToString(CultureInfo.CurrentCulture) == s)
                c.SetValue(d);
            else
                c.SetValue(s).SetDataType(XLDataType.Text);
        }
    }
}
