// Stand-in for DevExpress: the appearance of a popup menu's parts.
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public class PopupMenuAppearance
    {
        public AppearanceObject Menu { get; } = new AppearanceObject();
        public AppearanceObject SideStrip { get; } = new AppearanceObject();
        public AppearanceObject MenuCaption { get; } = new AppearanceObject();
    }
}
