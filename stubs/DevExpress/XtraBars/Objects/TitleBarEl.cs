// Stand-in for DevExpress: the title bar element of a dock window: its colours and a painter that
// fills it.
using System.Drawing;

namespace DevExpress.XtraBars.Objects
{
    public class TitleBarEl
    {
        public TitleBarEl(BarManager manager) { Manager = manager; }

        public BarManager Manager { get; }
        public Color BackColor { get; set; } = SystemColors.InactiveCaption;
        public Color ForeColor { get; set; } = SystemColors.InactiveCaptionText;
        public Color SelectedBackColor { get; set; } = SystemColors.ActiveCaption;
        public Color SelectedForeColor { get; set; } = SystemColors.ActiveCaptionText;

        public virtual TitleBarElPainter CreatePainter() => new TitleBarElPainter();
        public virtual object CreateViewInfoCore() => this;
    }
}
