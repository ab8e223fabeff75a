// Stand-in for System.Data.OleDb.OleDbParameter (name and value; OLE DB binds by position).
namespace System.Data.OleDb
{
    public class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }
}
