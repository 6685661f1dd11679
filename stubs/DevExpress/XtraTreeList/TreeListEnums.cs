// Stand-in for DevExpress: the enumerations of the tree list.
namespace DevExpress.XtraTreeList
{
    public enum HitInfoType
    {
        None, Empty, Cell, Button, Column, ColumnEdge, ColumnPanel, Row, RowIndicator, RowIndent, StateImage,
        SelectImage, NodeCheckBox, RowPreview, PreviewLine, ImageCell, RowFooter, SummaryFooter, HScrollBar, VScrollBar
    }

    public enum LineStyle { None, Percent50, Dark, Solid, Light, Wide, Large }

    public enum ScrollVisibility { Never, Always, Auto }

    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public enum NodeChangeTypeEnum { Add, Remove, Expanded, Collapsed, CheckedState, Tag, ImageIndex, SelectImageIndex, StateImageIndex, ParentNode, HasChildren, User1, User2, User3 }

    public enum TreeListDragNodesMode { Standard, Advanced }

    public enum TreeListState { Regular, Editing, NodePressed, NodeDragging, ColumnPressed, ColumnDragging, ColumnSizing, Design }
}
