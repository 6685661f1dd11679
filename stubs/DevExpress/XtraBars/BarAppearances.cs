// Stand-in for DevExpress: the appearance of a bar in its states.
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public class BarAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();

        public void SetFont(System.Drawing.Font font)
        {
            Normal.Font = Hovered.Font = Pressed.Font = Disabled.Font = font;
        }
    }
}
