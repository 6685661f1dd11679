/*
 * A base user control that only carries a KeepActiveDocument flag, false by default, for hosting
 * code to read and set.
 */
using Quest.Toad.Controls;

namespace Quest.Toad.DatabaseBrowser
{
    public class ObjectViewerDocControl : BaseUserControl
    {
        private bool _keepActiveDocument = false;

        public bool KeepActiveDocument
        {
            get { return _keepActiveDocument; }
            set { _keepActiveDocument = value; }
        }

        public ObjectViewerDocControl()
        {
        }
    }
}
