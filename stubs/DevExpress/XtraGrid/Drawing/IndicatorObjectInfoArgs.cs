// Stand-in for DevExpress: what a row indicator's custom draw gets: bounds, the text and the image to show.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Drawing
{
    public class IndicatorObjectInfoArgs : ObjectInfoArgs
    {
        readonly DataGridViewCellPaintingEventArgs paint;

        internal IndicatorObjectInfoArgs(GraphicsCache cache, Rectangle bounds, DataGridViewCellPaintingEventArgs paint, bool focused)
            : base(cache, bounds, ObjectState.Normal)
        {
            this.paint = paint;
            ImageIndex = focused ? 0 : -1;
        }

        public string DisplayText { get; set; }
        /// <summary>
        /// This is always true in this stub, while DevExpress gives false for the indicator cell at
        /// the left of the column headers.
        /// </summary>
        public bool IsRowIndicator => true;
        public int ImageIndex { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal void PaintDefault()
        {
            paint.Paint(paint.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            if (ImageIndex == 0) paint.Paint(paint.ClipBounds, DataGridViewPaintParts.ContentForeground);
            if (!string.IsNullOrEmpty(DisplayText))
                TextRenderer.DrawText(paint.Graphics, DisplayText, paint.CellStyle.Font, Bounds, paint.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }
    }
}
