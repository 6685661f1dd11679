// Stand-in for DevExpress: the glyph of a check box.
using System.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class CheckObjectInfoArgs : DevExpress.Utils.Drawing.ObjectInfoArgs
    {
        public Rectangle GlyphRect { get; set; }
        public System.Windows.Forms.CheckState CheckState { get; set; }
    }
}
