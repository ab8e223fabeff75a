// Stand-in for Microsoft.Office.Interop.Excel.Workbook: a ClosedXML workbook; SaveCopyAs writes it as .xlsx
// (as Excel writes the workbook's own format whatever the file name's extension).
using System;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        readonly XLWorkbook book = new XLWorkbook();
        readonly Sheets worksheets;

        internal Workbook()
        {
            worksheets = new Sheets(book);
            book.Worksheets.Add("Sheet1");
        }

        public Sheets Worksheets { get { return worksheets; } }
        public bool Saved { get; set; }

        public void SaveCopyAs(object Filename)
        {
            string path = Convert.ToString(Filename);
            using (var stream = new MemoryStream())
            {
                book.SaveAs(stream);
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        internal void Close() { book.Dispose(); }
    }
}
