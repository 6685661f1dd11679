// Stand-in for DevExpress: paints a picture editor with a skin.
using DevExpress.Skins;

namespace DevExpress.XtraEditors.Drawing
{
    public class PictureEditPainter : BaseEditPainter
    {
        public PictureEditPainter() { }
        public PictureEditPainter(ISkinProvider provider) { Provider = provider; }

        public ISkinProvider Provider { get; }
    }
}
