// Stand-in for DevExpress: a link that prints a control: a grid's visible rows as a table, any other
// control as its picture.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraPrinting
{
    public class PrintableComponentLink : Link
    {
        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystem ps) : base(ps) { }
        public PrintableComponentLink(IContainer container) : base(container) { }

        public IPrintable Component { get; set; }
        public void SetDataObject(object data) { Component = data as IPrintable; }

        /// <summary>
        /// Unlike DevExpress, where the component builds its own output through IPrintable, this
        /// stub prints only a grid's visible rows as text or another control as a bitmap.
        /// </summary>
        protected override void CreateDetail(BrickGraphics graph)
        {
            if (Component is GridControl grid && grid.MainView is ColumnView view)
            {
                var cols = view.VisibleColumns;
                graph.DrawRow(cols.Select(c => c.Caption).ToArray());
                for (int r = 0; r < view.RowCount; r++) graph.DrawRow(cols.Select(c => view.GetRowCellDisplayText(r, c)).ToArray());
            }
            else if (Component is System.Windows.Forms.Control control && control.Width > 0 && control.Height > 0)
            {
                using (var bmp = new Bitmap(control.Width, control.Height))
                {
                    control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    graph.DrawImage(bmp, new RectangleF(0, 0, bmp.Width, bmp.Height), BorderSide.None, Color.White);
                }
            }
        }
    }
}
