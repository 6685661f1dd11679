// Stand-in for Actipro UIStudio Docking: the string resources of the docking UI, which the
// program may replace by its own texts.
using System.Collections.Generic;

namespace ActiproSoftware.Products.Docking
{
    public static class SR
    {
        private static readonly Dictionary<string, string> customStrings = new Dictionary<string, string>();

        public static void SetCustomString(string name, string value)
        {
            customStrings[name] = value;
        }
    }
}
