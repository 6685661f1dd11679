/*
 * Provides two chart outputs that reuse existing bar, line and area chart code and change only the
 * series view type. The full-stacked bar output builds its own control and scores 0.0 quality. It
 * also pins the value axis to 0..1 and shows a confirmation note when the options had asked for a
 * different range. The stacked spline-area output keeps Line2DChartVisualization's other members
 * but draws with a subclass of Area2DChartControl.
 */
using System;
using DevExpress.XtraCharts;
using Quest.FastData;
using System.Windows.Forms;
using System.Drawing;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Visualization.Output {
    public class BarFullStacked2DChartVisualization : Bar2DChartVisualization {
        public override Control DisplayDocument(
            IVisualizationContainer container, 
            VisualizationDocument document, 
            FastTable data, 
            VisualizedColumnInfo[] columnInfo, 
            GlobalizedObject displayOptions) {
            BarFullStacked2DChartControl barStack = new BarFullStacked2DChartControl();
            barStack.VisualizationContainer = container;
            barStack.DisplayDocument(document, data, columnInfo, displayOptions);
            return barStack;
        }
        public override double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos) {
            // A score of 0.0 is returned whatever the inputs.
            return 0.0;
        }

        private class BarFullStacked2DChartControl : Bar2DChartVisualization.Bar2DChartControl {
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo) {
                return ViewType.FullStackedBar;
            }
            /// <summary>
            /// The base setup runs first, so the axis range forced below replaces whatever range
            /// the base configured.
            /// </summary>
            protected override void SetupDiagram(VisualizedColumnInfo columnInfo, XYDiagramOptions displayOptions) {
                base.SetupDiagram(columnInfo, displayOptions);
                XYDiagram diagram = (XYDiagram)this.chartControl.Diagram;
                AxisY axisY = diagram.AxisY;
                // When displayOptions is a BarDiagramOptions, writing 0 and 1 here changes the
                // caller's own object. With any other type, the writes land on a throwaway
                // default.
                BarDiagramOptions od = displayOptions as BarDiagramOptions ?? new BarDiagramOptions();
                // When a bound was never set by the user, the axis's current internal value is
                // used instead. An automatic range left by the base setup can therefore still
                // trigger the note.
                double oldMin = od.MinGInit ? od.MinimumGraph : axisY.Range.MinValueInternal;
                od.MinimumGraph = 0;
                double oldMax = od.MaxGInit ? od.MaximumGraph : axisY.Range.MaxValueInternal;
                od.MaximumGraph = 1;
                // Side margins are turned off so that the axis ends exactly at 0 and 1.
                axisY.Range.SideMarginsEnabled = false;
                axisY.Range.SetMinMaxValues(0.0, 1.0);
                // For example, a stored range of 0..100 gives oldMax 100, so the note appears. A
                // range of exactly 0..1 stays silent.
                if (oldMin != 0 || oldMax != 1) {
                    ConfirmationForm.Show(Confirmations.BarFullStackingAxisRange,
                        "NOTE: Not allowed to set measurements",
                        "For Full Stacked Bar Chart, Measurements can only be through ranges 0 and 1. Measure amounts will be correctly displayed, however.");
                }
            }
        }
        public override Image VisualizationThumbnail {
            get {
                return Quest.Toad.Properties.Resources.Full_Bar_stacked;
            }
        }
    }

    public class AreaStackedSpline2DChartVisualization : Line2DChartVisualization {

        public override Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions) {
            AreaStackedSpline2DChartControl line = new AreaStackedSpline2DChartControl();
            line.VisualizationContainer = container;
            line.DisplayDocument(document, data, columnInfo, displayOptions);
            return line;
        }

        /// <summary>
        /// This control derives from the area chart control even though the outer class derives
        /// from the line visualization.
        /// </summary>
        private class AreaStackedSpline2DChartControl : Area2DChartVisualization.Area2DChartControl {
            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo) {
                return ViewType.StackedSplineArea;
            }
        }
        public override Image VisualizationThumbnail {
            get {
                return Quest.Toad.Properties.Resources.Spline_Area_Stack;
            }
        }
    }

}
