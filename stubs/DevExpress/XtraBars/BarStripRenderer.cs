// Stand-in for DevExpress: how the bars draw their items. An item's text is not clipped to the height
// measured for it: libgdiplus draws text lower than it measures (mono/libgdiplus#736), and '_' was cut off.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    internal class BarStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextFormat |= TextFormatFlags.NoClipping;
            base.OnRenderItemText(e);
        }
    }
}
