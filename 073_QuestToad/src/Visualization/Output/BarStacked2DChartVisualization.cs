/*
 * Shows the visualization's data as a stacked vertical bar chart. It reuses the plain 2D bar chart
 * visualization and its control, and changes only three things: the thumbnail, a quality score of
 * zero, and the series view type. DisplayDocument creates the nested control, gives it the
 * container, then passes it the document, data, column info and options, and returns it.
 */
namespace Quest.Toad.Visualization.Output
{
    using System;
    using System.Drawing;
    using DevExpress.Utils;
    using DevExpress.XtraCharts;
    using DevExpress.XtraCharts.Native;
    using DevExpress.XtraPrinting;

    using DevExpress.XtraReports.UI;
    using Quest.FastData;
    using Quest.Toad.GlobalizedProperties;
    using Quest.Toad.Properties;

    /// <summary>
    /// <para>Visualize the specified content as a stack vertical bar chart.</para>
    /// </summary>
    public partial class BarStacked2DChartVisualization : Bar2DChartVisualization
    {

        #region IVisualization Members

        public override System.Windows.Forms.Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions)
        {
            // The nested control inherits all of its layout and data binding from the bar chart
            // control; only the series view type differs.
            var result = new BarStacked2DChartControl();
            result.VisualizationContainer = container;
            result.DisplayDocument(document, data, columnInfo, displayOptions);
            return result;
        }

        public override Double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos)
        {
            // This visualization is never optimal as it just confuses the end-user.
            return 0.0;
        }

        public override Image VisualizationThumbnail
        {
            get { return Resources.Bar_stacked; }
        }

        #endregion

        #region Private class

        private class BarStacked2DChartControl : Bar2DChartVisualization.Bar2DChartControl
        {
            /// <summary>
            /// Every series is drawn as a stacked bar whatever its column, axis or column info.
            /// Series that share an argument therefore pile up on one bar instead of standing side
            /// by side.
            /// </summary>
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, Line2DChartControl.XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                return ViewType.StackedBar;
            }
        }

        #endregion

    }
}
