// Stand-in for DevExpress: a skin the skin manager knows, by name.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Skins
{
    public class SkinContainer
    {
        public SkinContainer(string skinName) { SkinName = skinName; }
        public string SkinName { get; }
    }
}
