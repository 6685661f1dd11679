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

    public class SkinColors
    {
        /// <summary>The skin colour of the given name: the system colour of that name, else empty.</summary>
        public Color this[string name]
        {
            get
            {
                var p = typeof(SystemColors).GetProperty(name);
                return p != null ? (Color)p.GetValue(null, null) : Color.Empty;
            }
        }
    }
}
