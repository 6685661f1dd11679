// Stand-in for DevExpress: the navigation pane view's settings.
namespace DevExpress.XtraNavBar
{
    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
    }
}
