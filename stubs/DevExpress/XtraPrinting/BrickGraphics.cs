// Stand-in for DevExpress: where a link draws its document's content (images and table rows).
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public class BrickGraphics
    {
        internal BrickGraphics(PrintingDocument document) { Document = document; }

        internal PrintingDocument Document { get; }
        public Color BackColor { get; set; } = Color.White;

        public void DrawImage(Image image, RectangleF rect, BorderSide sides, Color backColor)
        {
            if (image != null) Document.Images.Add(new Bitmap(image, Size.Round(rect.Size)));
        }

        public void DrawRow(string[] cells) { Document.Rows.Add(cells); }
    }
}
