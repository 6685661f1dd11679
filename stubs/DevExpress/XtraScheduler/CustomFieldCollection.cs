// Stand-in for DevExpress: the named extra values an appointment or resource carries.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class CustomFieldCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name]
        {
            get { object v; return values.TryGetValue(name, out v) ? v : null; }
            set { values[name] = value; }
        }
        public int Count => values.Count;
    }
}
