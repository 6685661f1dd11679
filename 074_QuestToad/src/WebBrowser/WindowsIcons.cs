using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// The shell's icons for files, added once per file type to the global image list.
    /// </summary>
    public static class WindowsIcons
    {
        /// <summary>The image shown when the shell gives no icon.</summary>
        private const int DefaultImageIndex = 66;

        private static readonly Dictionary<string, int> indexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Index in Global.ImageList of the icon the shell shows for the file.</summary>
        public static int GetIconImageIndex(string path)
        {
            string key = Path.GetExtension(path);
            lock (indexes)
            {
                int index;
                if (indexes.TryGetValue(key, out index))
                    return index;
                index = DefaultImageIndex;
                try
                {
                    using (Icon icon = Icon.ExtractAssociatedIcon(path))
                    {
                        if (icon != null)
                        {
                            Global.ImageList.Images.Add(icon.ToBitmap());
                            index = Global.ImageList.Images.Count - 1;
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
                catch (FileNotFoundException)
                {
                }
                indexes[key] = index;
                return index;
            }
        }
    }
}
