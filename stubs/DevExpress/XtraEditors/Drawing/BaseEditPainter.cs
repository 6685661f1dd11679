// Stand-in for DevExpress: paints an editor's background and text.
namespace DevExpress.XtraEditors.Drawing
{
    public class BaseEditPainter : BaseControlPainter
    {
    }
}
