// Stand-in for DevExpress: the common part of the appointment and resource storages: a data source
// with member mappings, read into objects by RefreshData (or at once when AutoReload is on).
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public abstract class PersistentStorage
    {
        object dataSource;
        public CustomFieldMappingCollection CustomFieldMappings { get; } = new CustomFieldMappingCollection();
        public bool AutoReload { get; set; } = true;
        public object DataSource { get => dataSource; set { dataSource = value; if (AutoReload) Reload(); } }

        internal abstract void Reload();

        /// <summary>Reads the rows of the data source; for each hands a getter of a mapped member's value.</summary>
        protected void ReadRows(Action<Func<string, object>, Action<CustomFieldCollection>> add)
        {
            if (dataSource == null) return;
            IList list = ListBindingHelper.GetList(dataSource) as IList;
            if (list == null) return;
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list);
            foreach (object row in list)
            {
                Func<string, object> get = m =>
                {
                    if (string.IsNullOrEmpty(m)) return null;
                    PropertyDescriptor pd = props.Find(m, true);
                    object v = pd == null ? null : pd.GetValue(row);
                    return v is DBNull ? null : v;
                };
                add(get, fields => { foreach (CustomFieldMapping cm in CustomFieldMappings) fields[cm.Name] = get(cm.Member); });
            }
        }
    }
}
