/*
 * Supplies the UI's named pictures as static properties; each getter builds a new Bitmap on every
 * read, so no two reads share an instance and each caller owns what it gets.
 */
using System.Drawing;

namespace Quest.DataCompare.UI.Properties
{
    /// <summary>
    /// The data compare UI's pictures (blank placeholders: the pictures were not in the first commit).
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// A new Bitmap(32, 32) is 32-bit ARGB with every pixel zero, so it is fully transparent.
        /// </summary>
        public static Bitmap left_to_right { get { return new Bitmap(32, 32); } }
        public static Bitmap right_to_left { get { return new Bitmap(32, 32); } }
        public static Bitmap RefreshDataCompareLocal { get { return new Bitmap(32, 32); } }
        public static Bitmap source_only { get { return new Bitmap(32, 32); } }
        public static Bitmap target_only { get { return new Bitmap(32, 32); } }
        public static Bitmap different { get { return new Bitmap(32, 32); } }
        public static Bitmap equal { get { return new Bitmap(32, 32); } }
        public static Bitmap conflict1 { get { return new Bitmap(32, 32); } }
        public static Bitmap synchronize_green { get { return new Bitmap(32, 32); } }
    }
}
