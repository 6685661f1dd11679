// Stand-in for DevExpress: what a column header's custom draw gets: its column, bounds, state and caption.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Drawing
{
    public class GridColumnInfoArgs : ObjectInfoArgs
    {
        readonly DataGridViewCellPaintingEventArgs paint;

        /// <summary>
        /// The state passed here is always Normal; DevExpress gives a header under the mouse or
        /// pressed by it a Hot or Pressed state.
        /// </summary>
        internal GridColumnInfoArgs(GraphicsCache cache, Rectangle bounds, GridColumn column, DataGridViewCellPaintingEventArgs paint)
            : base(cache, bounds, ObjectState.Normal)
        {
            this.paint = paint;
            Column = column;
            Caption = column.Caption;
            Appearance = new AppearanceObject();
            Appearance.Assign(column.AppearanceHeader);
        }

        public GridColumn Column { get; }
        public string Caption { get; set; }
        public AppearanceObject Appearance { get; }
        public Point TopLeft => Bounds.Location;

        internal void PaintDefault() => paint.Paint(paint.ClipBounds, DataGridViewPaintParts.All);
    }
}
