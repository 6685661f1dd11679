// Stand-in for DevExpress: the parts of a filter editor control: its filter control.
using DevExpress.XtraEditors;

namespace DevExpress.XtraFilterEditor
{
    public class FilterEditorViewInfo
    {
        public FilterEditorViewInfo(FilterControl ownerControl) { OwnerControl = ownerControl; }

        public FilterControl OwnerControl { get; }
    }
}
