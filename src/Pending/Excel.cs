// TEMPORARY placeholder so that main compiles: delete this file when stubs/Excel lands.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }
    public class Range { public object this[object r, object c] { get { return null; } set { } } public Range EntireColumn { get { return this; } } public object AutoFit() { return null; } }
    public class Worksheet { public string Name; public Range Cells = new Range(); public Range Columns = new Range(); }
    public class Sheets { public object this[object i] { get { return new Worksheet(); } } }
    public class Workbook { public Sheets Worksheets = new Sheets(); public bool Saved; public void SaveCopyAs(object f) { } }
    public class Workbooks { public Workbook Add(object t) { return new Workbook(); } }
    public class Application { public Workbooks Workbooks = new Workbooks(); public void Quit() { } }
    public class ApplicationClass : Application { }
}
