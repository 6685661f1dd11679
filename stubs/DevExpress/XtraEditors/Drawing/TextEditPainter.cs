// Stand-in for DevExpress: paints a text editor.
namespace DevExpress.XtraEditors.Drawing
{
    public class TextEditPainter : BaseEditPainter
    {
    }
}
