// Stand-in for DevExpress: the rows of a vertical grid or the child rows of a row.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class VGridRows : Collection<BaseRow>
    {
        readonly BaseRow parent;

        public VGridRows() { }
        internal VGridRows(BaseRow parent) { this.parent = parent; }

        public BaseRow this[string name] => this.FirstOrDefault(r => r.Name == name || r.Properties.FieldName == name);

        public void AddRange(BaseRow[] rows)
        {
            foreach (var r in rows) Add(r);
        }

        protected override void InsertItem(int index, BaseRow row)
        {
            base.InsertItem(index, row);
            row.ParentRow = parent;
        }
    }
}
