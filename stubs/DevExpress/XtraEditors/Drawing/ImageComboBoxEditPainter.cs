// Stand-in for DevExpress: paints an image combo box.
namespace DevExpress.XtraEditors.Drawing
{
    public class ImageComboBoxEditPainter : ButtonEditPainter
    {
    }
}
