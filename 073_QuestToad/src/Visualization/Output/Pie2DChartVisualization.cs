/*
 * Offers a pie chart output: it rates how well the data suits a pie, supplies pie options, and
 * draws through a line chart control whose diagram setup and series type are replaced. Only one
 * dimension is allowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Visualization.Output
{
    public class Pie2DChartVisualization: IVisualizationOutput
    {
        public Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfo, Quest.Toad.GlobalizedProperties.GlobalizedObject displayOptions)
        {
            Pie2DChartControl result = new Pie2DChartControl();
            result.VisualizationContainer = container;
            result.DisplayDocument(document, data, columnInfo, displayOptions);
            return result;
        }

        public Quest.Toad.GlobalizedProperties.GlobalizedObject DisplayOptions(VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfo, Quest.Toad.GlobalizedProperties.GlobalizedObject oldValue)
        {
            // Earlier options are kept if they are already pie options; otherwise defaults are
            // used.
            return (oldValue as Pie2DOptions) ?? new Pie2DOptions();
        }

        public int MaximumDimensions(VisualizationDocument document)
        {
            return 1;
        }

        /// <summary>
        /// Scores the data. The first visible dimension column must hold strings, else 0.4 is
        /// returned at once; later dimension columns are not counted. A score of 0.6 needs exactly
        /// one measurement and no column with a negative minimum: a text dimension with one
        /// measurement of minimum 5 scores 0.6, while a second measurement or a minimum of -1
        /// scores 0.0.
        /// </summary>
        public double DisplayQuality(VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfos)
        {
            bool needDimension = true;
            int measurementCount = 0;
            bool negativeValue = false;
            foreach (VisualizedColumnInfo columnInfo in columnInfos)
            {
                if (needDimension && columnInfo.Column.ColumnType == ColumnTypeEnum.Dimension && columnInfo.Column.Visible) {
                    if (columnInfo.Column.ColumnDataType != ColumnDatatypeEnum.String)
                        return 0.4;
                    needDimension = false;
                }
                else if (columnInfo.Column.ColumnType == ColumnTypeEnum.Measurement)
                    measurementCount++;
                negativeValue |= (columnInfo.MinimumValue < 0);
            }
            if (measurementCount == 1 && !negativeValue)
                return 0.6;
            return 0.0;
        }

        public Image VisualizationThumbnail
        {
            get { return Properties.Resources.Pie; }
        }

        private class Pie2DChartControl: Line2DChartControl
        {
            protected override void SetupDiagram(VisualizedColumnInfo columnInfo, XYDiagramOptions displayOptions)
            {
                Pie2DOptions pieOptions = displayOptions as Pie2DOptions;
                // Only legend visibility is set; when the options are not pie options, the default
                // from a fresh Pie2DOptions is used.
                chartControl.Legend.Visible = pieOptions != null ? pieOptions.Legend : new Pie2DOptions().Legend;
            }

            protected override ViewType GetSeriesViewType(ColumnObject columnObject, Line2DChartControl.XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                return DevExpress.XtraCharts.ViewType.Pie;
            }

        }

    }
}
