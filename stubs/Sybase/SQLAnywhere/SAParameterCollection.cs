// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SAParameterCollection).
using System.Collections.Generic;

namespace iAnywhere.Data.SQLAnywhere
{
    /// <summary>A command's parameters, by name.</summary>
    public class SAParameterCollection
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public void Add(string parameterName, object value)
        {
            m_values[parameterName] = value;
        }
    }
}
