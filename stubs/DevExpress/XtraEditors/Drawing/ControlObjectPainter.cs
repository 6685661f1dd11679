// Stand-in for DevExpress: the object painter an editor painter draws an element with.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    public class ControlObjectPainter : ObjectPainter
    {
    }
}
