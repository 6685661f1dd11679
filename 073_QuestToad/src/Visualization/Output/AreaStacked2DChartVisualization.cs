/*
 * Provides a stacked area chart by reusing the area chart control and changing only the series
 * view type to a stacked spline area.
 */
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Visualization.Output;
using DevExpress.XtraCharts;

namespace Quest.Toad.Visualization.Output
{
    public class AreaStacked2DChartVisualization: Line2DChartVisualization
    {
        /// <summary>
        /// Builds the control, attaches the container before handing it the data, and returns it
        /// for the caller to host.
        /// </summary>
        public override Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfo, Quest.Toad.GlobalizedProperties.GlobalizedObject displayOptions)
        {
            AreaStacked2DChartControl result = new AreaStacked2DChartControl();
            result.VisualizationContainer = container;
            result.DisplayDocument(document, data, columnInfo, displayOptions);
            return result;
        }

        public override Image VisualizationThumbnail
        {
            get { return Properties.Resources.Area_Stacked; }
        }

        private class AreaStacked2DChartControl : Area2DChartVisualization.Area2DChartControl
        {
            /// <summary>
            /// Every series gets this same view type, whatever its column or axis.
            /// </summary>
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, Line2DChartControl.XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                return ViewType.StackedSplineArea;
            }
        }
    }
}
