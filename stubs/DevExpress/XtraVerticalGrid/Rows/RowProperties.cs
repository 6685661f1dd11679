// Stand-in for DevExpress: the settings of a vertical grid row: caption, field and editor.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        string caption;

        public string FieldName { get; set; } = "";
        public string Caption { get => caption ?? FieldName; set => caption = value; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public object Value { get; set; }
        public string ToolTip { get; set; }
    }
}
