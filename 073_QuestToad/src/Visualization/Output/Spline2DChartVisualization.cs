/*
 * Produces a one-dimensional spline chart. DisplayDocument creates a private control, attaches the
 * container, and passes the document, data, column info and options to it for rendering. That
 * control inherits all of its drawing from Line2DChartControl and only switches the series view to
 * Spline, so it shares the line chart's LineDiagramOptions.
 */
using DevExpress.XtraCharts;
using Quest.FastData;
using System.Windows.Forms;
using System.Drawing;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Visualization.Output {
    public class Spline2DChartVisualization : IVisualizationOutput {

        public Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions) {
            Spline2DChartControl line = new Spline2DChartControl();
            line.VisualizationContainer = container;
            line.DisplayDocument(document, data, columnInfo, displayOptions);
            return line;
        }
        public GlobalizedObject DisplayOptions(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue) {
            // Previous options are kept only when they are already LineDiagramOptions; null or any
            // other options type is replaced by fresh defaults.
            return (oldValue as LineDiagramOptions) ?? new LineDiagramOptions();
        }
        public int MaximumDimensions(VisualizationDocument document) {
            return 1;
        }

        public double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos) {
            // A fixed middle score of 0.5 is returned for every document and data set.
            return 0.5;
        }

        private class Spline2DChartControl : Line2DChartControl {
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo) {
                return ViewType.Spline;
            }
        }

        virtual public System.Drawing.Image VisualizationThumbnail {
            get {
                return Quest.Toad.Properties.Resources.Spline;
            }
        }
    }
}
