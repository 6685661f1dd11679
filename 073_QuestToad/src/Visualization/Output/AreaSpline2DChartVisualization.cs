/*
 * Draws a spline-area chart by reusing the line-chart output and swapping in a chart control whose
 * series view type is always SplineArea. DisplayDocument builds that control, sets its container
 * first, then passes it the document, data, columns and options, and returns it. Display options,
 * the one-dimension limit and the zero quality score come from the base class.
 */
using System.Windows.Forms;
using Quest.Toad.GlobalizedProperties;
using DevExpress.XtraCharts;
using System.Drawing;
using Quest.FastData;
using Quest.Toad.Properties;

namespace Quest.Toad.Visualization.Output
{
    public class AreaSpline2DChartVisualization : Line2DChartVisualization
    {
           
        private class AreaSpline2DChartControl : Area2DChartVisualization.Area2DChartControl
        {
            /// <summary>
            /// Ignores the column, axis and column info, so every series in this control gets the
            /// same view type.
            /// </summary>
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                return ViewType.SplineArea;
            }
        }

        public override Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions)
        {
            AreaSpline2DChartControl ctl = new AreaSpline2DChartControl();
            ctl.VisualizationContainer = container;
            ctl.DisplayDocument(document, data, columnInfo, displayOptions);
            return ctl;
        }

        public override Image VisualizationThumbnail
        {
            get
            {
                return Resources.Spline_Area;
            }
        }
    }
}
