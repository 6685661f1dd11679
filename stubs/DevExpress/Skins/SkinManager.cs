// Stand-in for DevExpress: the list of skins the application knows (the default one and those registered), and how to choose them.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    public enum SkinIconsSize { Small, Large }

    public class SkinManager
    {
        public const string DefaultSkinName = "DevExpress Style";

        public static SkinManager Default { get; } = new SkinManager();
        public static bool AllowFormSkins { get; private set; }

        public List<SkinContainer> Skins { get; } = new List<SkinContainer> { new SkinContainer(DefaultSkinName) };

        public static void EnableFormSkins() => AllowFormSkins = true;

    }
}
