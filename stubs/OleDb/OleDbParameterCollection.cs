// Stand-in for System.Data.OleDb.OleDbParameterCollection: the parameters of an OleDbCommand, in order.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> Items = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            var p = new OleDbParameter(parameterName, value);
            Items.Add(p);
            return p;
        }

        /// <summary>
        /// This stub adds null items without complaint, unlike the real collection, which throws.
        /// </summary>
        public void AddRange(OleDbParameter[] values)
        {
            Items.AddRange(values);
        }
    }
}
