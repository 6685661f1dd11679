// Stand-in for DevExpress: the arguments of the tree list's events.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }

    public class BeforeFocusNodeEventArgs : FocusedNodeChangedEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(oldNode, node) { }
        public bool CanFocus { get; set; } = true;
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node) { PrevState = prevState; State = state; }
        public CheckState PrevState { get; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
        public bool ChangedByUser { get; internal set; }
    }

    public class CustomDrawEventArgs : EventArgs
    {
        internal CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) { Cache = cache; Bounds = bounds; Appearance = appearance; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
        /// <summary>Paints the default look of the part when a handler draws its own over it.</summary>
        public ObjectPainter Painter { get; } = new ObjectPainter();
        public ObjectInfoArgs ObjectArgs => new StyleObjectInfoArgs(Cache, Bounds, Appearance);
    }

    public class CustomDrawNodeCellEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, string text, bool focused)
            : base(cache, bounds, appearance) { Node = node; Column = column; CellText = text; Focused = focused; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public string CellText { get; set; }
        public object CellValue => Node.GetValue(Column);
        public bool Focused { get; }
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo EditViewInfo =>
            new DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo(Column.ColumnEdit ?? new RepositoryItemTextEdit()) { EditValue = CellValue, Bounds = Bounds };
    }

    public class CustomDrawNodeIndentEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeIndentEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; }
        public bool IsNodeIndent => true;
    }

    public class CustomDrawNodeCheckBoxEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeCheckBoxEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class CustomDrawNodeButtonEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; }
        public bool Expanded => Node.Expanded;
    }

    public class CustomDrawNodeIndicatorEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeIndicatorEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; }
        public bool IsNodeIndicator => Node != null;
        public int ImageIndex { get; set; } = -1;
    }

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node, int imageIndex) : base(node) { NodeImageIndex = imageIndex; }
        public int NodeImageIndex { get; set; }
    }

    public class GetSelectImageEventArgs : GetStateImageEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node, int imageIndex, bool focusedNode) : base(node, imageIndex) { FocusedNode = focusedNode; }
        public bool FocusedNode { get; }
    }

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem item) : base(node) { Column = column; RepositoryItem = item; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, TreeListColumn column, object value1, object value2, SortOrder order)
        { Node1 = node1; Node2 = node2; Column = column; NodeValue1 = value1; NodeValue2 = value2; SortOrder = order; }
        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public TreeListColumn Column { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public SortOrder SortOrder { get; }
        public int Result { get; set; }
    }

    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node) : base(node) { }
        public bool Handled { get; set; }
    }

    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        public BeforeDragNodeEventArgs(TreeListNode node) : base(node) { }
        public bool CanDrag { get; set; } = true;
    }

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node) { ChangeType = changeType; }
        public NodeChangeTypeEnum ChangeType { get; }
    }

    public class NodeClickEventArgs : NodeEventArgs
    {
        public NodeClickEventArgs(TreeListNode node, Point point) : base(node) { Point = point; }
        public Point Point { get; }
    }

    public class GetCustomSummaryValueEventArgs : EventArgs
    {
        public TreeListColumn Column { get; internal set; }
        public TreeListNodes Nodes { get; internal set; }
        public bool IsSummaryFooter { get; internal set; }
        public object CustomValue { get; set; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu, Point point) { Menu = menu; Point = point; }
        public DevExpress.Utils.Menu.DXPopupMenu Menu { get; set; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public class ColumnChangedEventArgs : EventArgs
    {
        public ColumnChangedEventArgs(TreeListColumn column) { Column = column; }
        public TreeListColumn Column { get; }
    }

    public class CalcNodeHeightEventArgs : NodeEventArgs
    {
        public CalcNodeHeightEventArgs(TreeListNode node, int height) : base(node) { NodeHeight = height; }
        public int NodeHeight { get; set; }
    }
}
