using System.Drawing;

namespace Quest.DataCompare.UI.Properties
{
    /// <summary>
    /// The data compare UI's pictures (blank placeholders: the pictures were not in the first commit).
    /// </summary>
    public static class Resources
    {
        public static Bitmap left_to_right { get { return new Bitmap(32, 32); } }
        public static Bitmap right_to_left { get { return new Bitmap(32, 32); } }
    }
}
