// Stand-in for DevExpress: the drawing helper behind a graphics cache.
using System.Drawing;
using System.Drawing.Imaging;

namespace DevExpress.Utils.Paint
{
    public class XPaint
    {
        /// <summary>The helper for drawing on a Graphics.</summary>
        public static XPaint Graphics { get; } = new XPaint();

        public virtual void DrawImage(Graphics g, Image image, Rectangle dest, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, ImageAttributes attributes) =>
            g.DrawImage(image, dest, srcX, srcY, srcWidth, srcHeight, unit, attributes);
        public virtual void DrawImage(Graphics g, Image image, Rectangle dest) => g.DrawImage(image, dest);
        public virtual void DrawImage(Graphics g, Image image, Point p) => g.DrawImage(image, p);
        public virtual void DrawFocusRectangle(Graphics g, Rectangle r, Color foreColor, Color backColor) =>
            System.Windows.Forms.ControlPaint.DrawFocusRectangle(g, r, foreColor, backColor);
    }
}
