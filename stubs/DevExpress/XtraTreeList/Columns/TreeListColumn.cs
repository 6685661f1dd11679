// Stand-in for DevExpress: a column of a tree list: which field or value index it shows, its caption,
// width, position and editor.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Data;

namespace DevExpress.XtraTreeList.Columns
{
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class TreeListColumn : Component
    {
        string caption, fieldName = "";
        int width = 75, visibleIndex = -1;
        bool visible;

        public TreeListColumn() { }

        public TreeList TreeList { get; internal set; }
        public string Name { get; set; } = "";
        /// <summary>The position in the tree list's columns; setting it moves the column there.</summary>
        public int AbsoluteIndex
        {
            get => TreeList?.Columns.IndexOf(this) ?? -1;
            set { if (TreeList != null) TreeList.Columns.Move(this, value); }
        }
        public string FieldName { get => fieldName; set => fieldName = value ?? ""; }
        public string Caption { get => caption ?? fieldName; set { caption = value; TreeList?.Invalidate(); } }
        public string CustomizationCaption { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public StringAlignment ImageAlignment { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int MinWidth { get; set; } = 20;
        public SortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public object Tag { get; set; }
        public string ToolTip { get; set; }

        public int Width
        {
            get => width;
            set { width = value < MinWidth ? MinWidth : value; TreeList?.OnColumnWidthChanged(this); }
        }

        /// <summary>The position among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get => TreeList != null ? TreeList.GetVisibleIndex(this) : (visible ? visibleIndex : -1);
            set
            {
                visible = value >= 0;
                visibleIndex = value;
                TreeList?.SetVisibleIndex(this, value);
            }
        }

        public bool Visible
        {
            get => VisibleIndex >= 0;
            set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; }
        }

        internal int RequestedVisibleIndex => visible ? visibleIndex : -1;

        public void BestFit() => TreeList?.BestFitColumn(this);

        public override string ToString() => Caption;
    }
}
