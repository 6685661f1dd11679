// Stand-in for DevExpress: a skin's colours, which here are the system colours.
using System.Drawing;

namespace DevExpress.Skins
{
    public class Skin
    {
        public Skin(string name) { Name = name; }

        public string Name { get; }
        public SkinColors Colors { get; } = new SkinColors();

        /// <summary>The colour the skin paints for a system colour.</summary>
        public Color TranslateColor(Color color) => color;
    }
}
