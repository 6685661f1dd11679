/*
 * Prints a diagram through the DevExpress printing system by drawing the bitmap from
 * DiagramControl.GetDiagramImage as the only detail brick, at its own pixel size, with no border
 * and a white background.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Quest.Toad.Util;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public sealed class DiagramPrintLink : Link
    {
        public DiagramControl DiagramControl { get; set; }
        public DiagramPrintLink(PrintingSystem ps) : base(ps)  { }

        public override void CreateDocument(PrintingSystem ps)
        {
            // No document is built without a diagram control, so CreateDetail can read
            // DiagramControl without checking it.
            if (DiagramControl == null)
                return;
            base.CreateDocument(ps);
        }

        protected override void CreateDetail(DevExpress.XtraPrinting.BrickGraphics graph)
        {
            Bitmap diagram = DiagramControl.GetDiagramImage();
            graph.DrawImage(diagram, new RectangleF(0, 0, diagram.Width, diagram.Height), BorderSide.None, Color.White);
        }

    }
}
