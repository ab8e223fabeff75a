// Stand-in for Microsoft.Office.Interop.Excel.Application (Excel cannot run here): workbooks are built in memory
// with ClosedXML and saved as real .xlsx files. Only the members the program calls are here.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        readonly Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks { get { return workbooks; } }

        public void Quit() { workbooks.CloseAll(); }
    }
}
