// Stand-in for DevExpress: the filter editor control around a filter control, bound to a grid as its source.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;

namespace DevExpress.XtraFilterEditor
{
    public class FilterEditorControl : BaseControl
    {
        readonly FilterControl filter = new FilterControl { Dock = DockStyle.Fill };

        public FilterEditorControl()
        {
            Controls.Add(filter);
            FilterViewInfo = new FilterEditorViewInfo(filter);
            filter.FilterChanged += (s, e) => FilterChanged?.Invoke(this, e);
        }

        public FilterEditorViewInfo FilterViewInfo { get; }
        public object SourceControl { get => filter.SourceControl; set => filter.SourceControl = value; }
        public string FilterString { get => filter.FilterString; set => filter.FilterString = value; }
        public CriteriaOperator FilterCriteria { get => filter.FilterCriteria; set => filter.FilterCriteria = value; }
        public bool IsFilterCriteriaValid => filter.IsFilterCriteriaValid;
        /// <summary>
        /// ViewMode, the two icon flags and the appearance colors below are only stored and never
        /// reach the inner filter control, unlike DevExpress, where they change what the editor
        /// shows.
        /// </summary>
        public FilterEditorViewMode ViewMode { get; set; }
        public bool ShowGroupCommandsIcon { get; set; }
        public bool ShowOperandTypeIcon { get; set; }
        public Color AppearanceEmptyValueColor { get; set; }
        public Color AppearanceFieldNameColor { get; set; }
        public Color AppearanceGroupOperatorColor { get; set; }
        public Color AppearanceOperatorColor { get; set; }
        public Color AppearanceValueColor { get; set; }

        public event EventHandler FilterChanged;
    }
}
