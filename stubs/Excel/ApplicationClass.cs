// Stand-in for Microsoft.Office.Interop.Excel.ApplicationClass (the creatable Excel application).
namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass : Application
    {
    }
}
