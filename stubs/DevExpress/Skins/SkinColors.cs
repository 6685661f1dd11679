// Stand-in for DevExpress: the named colours of a skin.
using System.Drawing;

namespace DevExpress.Skins
{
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
