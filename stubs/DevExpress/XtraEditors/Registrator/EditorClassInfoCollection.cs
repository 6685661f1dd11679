// Stand-in for DevExpress: the registered editor kinds.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Registrator
{
    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        public EditorClassInfo this[string name] { get { foreach (var i in this) if (i.Name == name) return i; return null; } }
    }
}
