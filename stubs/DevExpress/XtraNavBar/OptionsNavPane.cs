// Stand-in for DevExpress: the navigation pane view's settings.
namespace DevExpress.XtraNavBar
{
    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
        public bool ShowOverflowPanel { get; set; } = true;
        public bool ShowGroupImageInHeader { get; set; }
        public bool ShowOverflowButton { get; set; } = true;
    }
}
