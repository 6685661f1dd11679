// Stand-in for DevExpress: the dock manager's options for all its panels.
namespace DevExpress.XtraBars.Docking
{
    public class DockingOptions
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
        public bool CloseActiveTabOnly { get; set; } = true;
        public bool HideImmediatelyOnAutoHide { get; set; }
    }
}
