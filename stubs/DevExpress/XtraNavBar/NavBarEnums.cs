// Stand-in for DevExpress: the settings enums of the navigation bar.
using System;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, SmallIconsText, LargeIconsText, SmallIconsList, LargeIconsList, ControlContainer }
    public enum NavBarImage { Default, Small, Large }
    public enum NavBarViewKind { Default, ExplorerBar, SideBar, NavigationPane }
    [Flags] public enum NavBarDragDrop { None = 0, AllowDrag = 1, AllowDrop = 2, AllowOuterDrop = 4, ItemDrag = 8, Default = 16 }
}
