// Stand-in for DevExpress: the named appearances of a view; enumerating gives each of them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseAppearanceCollection : IEnumerable<AppearanceObject>
    {
        public AppearanceObject GetAppearance(string name) =>
            GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(this, null) as AppearanceObject;

        public void Assign(BaseAppearanceCollection other)
        {
            foreach (PropertyInfo p in Properties) (p.GetValue(this, null) as AppearanceObject)?.Assign(other.GetAppearance(p.Name));
        }

        IEnumerable<PropertyInfo> Properties => GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.PropertyType == typeof(AppearanceObject));

        public IEnumerator<AppearanceObject> GetEnumerator() => Properties.Select(p => (AppearanceObject)p.GetValue(this, null)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
