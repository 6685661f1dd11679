/*
 * Represents a web or file URI as a TRL that opens in a browser control, with the URI as both its
 * location and its name. It reports itself as outside any schema and chooses its tree images by
 * URI scheme.
 */
using System.Windows.Forms;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.WebBrowser
{
    public sealed class BrowserTrl : BaseTrl, ITrlShow, ITrlType, ITrlImages
    {
        public BrowserTrl(string uri): base(uri)
        {
            Name = uri;
        }

        public Control Show()
        {
            // Each call creates a new browser control pointed at the TRL's location.
            return new BrowserControl { LocationURL = Location };
        }

        public bool InSchema { get { return false; } }

        public string ParentDescription { get { return null; } }

        public string SubFolder { get { return null; } }

        public int ImageIndex
        {
            get
            {
                // For the file scheme, the image comes from the Windows icon for that path; any
                // other scheme gets the fixed index 66.
                string scheme = TrlParser.GetScheme(this);
                if (scheme == "file")
                {
                    return WindowsIcons.GetIconImageIndex(TrlParser.GetPath(Location));
                }

                return 66;
            }
        }

        /// <summary>
        /// The selected image is always the same as the normal one.
        /// </summary>
        public int SelectedImageIndex { get { return ImageIndex; } }

        public int StateImageIndex { get { return -1; } }
    }
}
