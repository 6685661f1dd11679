// Stand-in for DevExpress: the settings enums of the tab control.
namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum TabOrientation { Default, Horizontal, Vertical }
    public enum ClosePageButtonShowMode { Default, InAllTabPageHeaders, InActiveTabPageHeader, InTabControlHeader, InAllTabPagesAndTabControlHeader, InActiveTabPageAndTabControlHeader, InActiveTabPageHeaderAndOnMouseHover }
    public enum TabMiddleClickFiringMode { Default, MouseDown, MouseUp, None }
    public enum TabPageChangeAction { Selecting, Selected, Deselecting, Deselected }
}
