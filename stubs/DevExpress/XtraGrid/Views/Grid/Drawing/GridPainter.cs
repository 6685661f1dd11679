// Stand-in for DevExpress: the grid's painter; callers read the size of the indicator's images.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    public class GridPainter
    {
        public static readonly IndicatorImages Indicator = new IndicatorImages();

        public class IndicatorImages
        {
            public Size ImageSize => new Size(12, 12);
        }
    }
}
