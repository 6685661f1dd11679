// Stand-in for DevExpress: the delegates of the tree list's events.
namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public delegate void CustomDrawNodeIndentEventHandler(object sender, CustomDrawNodeIndentEventArgs e);
    public delegate void CustomDrawNodeCheckBoxEventHandler(object sender, CustomDrawNodeCheckBoxEventArgs e);
    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);
    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
    public delegate void NodeClickEventHandler(object sender, NodeClickEventArgs e);
    public delegate void GetCustomSummaryValueEventHandler(object sender, GetCustomSummaryValueEventArgs e);
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
    public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);
}
