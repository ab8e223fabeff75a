// Stand-in for Microsoft.Office.Interop.Excel (Excel cannot run here): the template kinds of Workbooks.Add.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATChart = -4109,
        xlWBATExcel4IntlMacroSheet = 4,
        xlWBATExcel4MacroSheet = 3,
        xlWBATWorksheet = -4167
    }
}
