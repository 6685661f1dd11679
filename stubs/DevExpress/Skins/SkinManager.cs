// Stand-in for DevExpress: the list of skins the application knows (the default one and those registered).
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    public enum SkinIconsSize { Small, Large }

    public class SkinContainer
    {
        public SkinContainer(string skinName) { SkinName = skinName; }
        public string SkinName { get; }
    }

    public class SkinManager
    {
        public const string DefaultSkinName = "DevExpress Style";

        public static SkinManager Default { get; } = new SkinManager();
        public static bool AllowFormSkins { get; private set; }

        public List<SkinContainer> Skins { get; } = new List<SkinContainer> { new SkinContainer(DefaultSkinName) };

        public static void EnableFormSkins() => AllowFormSkins = true;
        public static void DisableFormSkins() => AllowFormSkins = false;

        /// <summary>Adds skins by name (the bonus and user skin sets call this).</summary>
        public void RegisterSkins(params string[] names)
        {
            foreach (var n in names)
                if (!Skins.Exists(s => s.SkinName == n)) Skins.Add(new SkinContainer(n));
        }
    }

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
