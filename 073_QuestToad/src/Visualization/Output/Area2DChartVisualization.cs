/*
 * Shows data as a 2D area chart by reusing the line chart visualization and its chart control,
 * changing only the series view type and the thumbnail image.
 */
using Quest.Toad;
using Quest.FastData;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Visualization.Output {
	/// <summary>
	/// This is class will visualize the data into different forms
	/// </summary>
	public class Area2DChartVisualization : Line2DChartVisualization {
        public class Area2DChartControl : Line2DChartControl {
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                // Every series becomes an area series, whatever the column or axis.
                return ViewType.Area;
            }
        }


        public override Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions) {

            // A new control is built on each call; nothing is kept between documents.
            Area2DChartControl chartControl = new Area2DChartControl();
            chartControl.VisualizationContainer = container;

            chartControl.DisplayDocument(document, data, columnInfo, displayOptions);

			return chartControl;
		}

		public override System.Drawing.Image VisualizationThumbnail {
			get {
				return Toad.Properties.Resources.Area;
			}
		}
	}
}
