/*
 * Shows visualized data in a pivot grid. DisplayDocument builds a new VisualizePivotGrid on each
 * call, gives it the container, loads the document, data and column info into it, and returns it
 * as the control to host. The other members report fixed answers.
 */
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Gui;
using Quest.Toad.Properties;

using System.Drawing;

namespace Quest.Toad.Visualization.Output
{
	public class PivotGridVisualization : IVisualizationOutput
	{
        public Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document,
            FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions)
        {
            VisualizePivotGrid graph = new VisualizePivotGrid();
            graph.VisualizationContainer = container;

            graph.DisplayDocument(document, data, columnInfo);

            return graph;
        }

		public GlobalizedObject DisplayOptions(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue)
		{
			// No display options are offered for this output, so callers get null.
			return null;
		}

		public int MaximumDimensions(VisualizationDocument document)
		{
			return 2;
		}

		public double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos)
		{
			// Always reports a quality of zero, whatever the data.
			return 0;
		}

        public virtual System.Drawing.Image VisualizationThumbnail
        {
            get { return Resources.Pivot_Grid; }

        }
    }
}
