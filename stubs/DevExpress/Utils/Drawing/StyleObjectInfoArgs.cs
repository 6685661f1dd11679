// Stand-in for DevExpress: what a painter draws with an appearance.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class StyleObjectInfoArgs : ObjectInfoArgs
    {
        public StyleObjectInfoArgs() { }
        public StyleObjectInfoArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) : base(cache, bounds, ObjectState.Normal)
        {
            Appearance = appearance ?? new AppearanceObject();
        }
        public StyleObjectInfoArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, ObjectState state) : this(cache, bounds, appearance) { State = state; }

        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
    }
}
