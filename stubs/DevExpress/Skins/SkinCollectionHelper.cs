// Stand-in for DevExpress: pictures standing for skins.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    public static class SkinCollectionHelper
    {
        /// <summary>A small swatch standing for the skin.</summary>
        public static Image GetSkinIcon(string skinName, SkinIconsSize size)
        {
            int n = size == SkinIconsSize.Small ? 16 : 32;
            var b = new Bitmap(n, n);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(SystemColors.Control);
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, n - 1, n - 1);
            }
            return b;
        }
    }
}
