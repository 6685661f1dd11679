// Stand-in for DevExpress: what the user may do with a grid column.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool FixedWidth { get; set; }

        public void Assign(OptionsColumn o)
        {
            AllowEdit = o.AllowEdit; ReadOnly = o.ReadOnly; AllowFocus = o.AllowFocus; AllowSort = o.AllowSort; AllowGroup = o.AllowGroup;
            AllowMerge = o.AllowMerge; AllowMove = o.AllowMove; AllowSize = o.AllowSize; AllowIncrementalSearch = o.AllowIncrementalSearch;
            AllowMoveToCustomizationForm = o.AllowMoveToCustomizationForm; ShowInCustomizationForm = o.ShowInCustomizationForm;
            ShowCaption = o.ShowCaption; FixedWidth = o.FixedWidth;
        }
    }
}
