/*
 * Provides a 2D bar chart visualization whose control reuses the line chart control. The control
 * turns series into bars, applies bar width and point sorting from BarDiagramOptions, and restores
 * a saved X axis range when the diagram is set up. Zoom and scroll events write the new axis
 * ranges back into the active document's BarDiagramOptions and refresh the property grid, so
 * SetupDiagram can reapply the stored MinimumGraph and MaximumGraph. The outer class creates the
 * control, supplies or reuses the options, allows one dimension and scores how well the data suits
 * a bar chart.
 */
using System;
using Quest.Toad;
using Quest.FastData;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using System.Globalization;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Visualization.Output {
	/// <summary>
	/// This is class will visualize the data into different forms
	/// </summary>
	public class Bar2DChartVisualization : IVisualizationOutput {
		public class Bar2DChartControl : Line2DChartControl {

            protected override ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo)
            {
                return ViewType.Bar;
            }

            /// <summary>
            /// Builds the series through the line chart base, then adjusts it only if its view is a
            /// bar view.
            /// </summary>
            protected override Series CreateSerie(FastColumn column, VisualizedColumnInfo columnInfo, ColumnObject columnObject, string type, XYDiagramOptions displayOptions) {
                Series serie = base.CreateSerie(column, columnInfo, columnObject, type, displayOptions);

                BarSeriesView barView = serie.View as BarSeriesView;
                if (barView != null) {
                    // Options of another type fall back to defaults, so a bar series is configured
                    // even without matching options.
                    BarDiagramOptions local_displayOptions = displayOptions as BarDiagramOptions ?? new BarDiagramOptions();
                    barView.BarWidth = local_displayOptions.BarSize;
                    SortingMode sm = local_displayOptions.Sorting;
                    // Sorting needs a qualitative argument scale so points can be reordered by the
                    // sort key. With None, the scale set by the base is kept, but the sorting mode
                    // is still assigned.
                    if (sm != SortingMode.None) {
                        serie.ArgumentScaleType = ScaleType.Qualitative;
                        serie.SeriesPointsSortingKey = local_displayOptions.SortKey;
                    }
                    serie.SeriesPointsSorting = sm;
                }

                return serie;
            }


            protected override void chartControl_Zoom(object sender, ChartZoomEventArgs e) {

                // A direct cast, so a container that is not a VisualizationForm throws here; a
                // null container passes through and is ignored.
                VisualizationForm parentContainer = (VisualizationForm)VisualizationContainer;
                if (parentContainer != null && parentContainer.activeDocument != null) {

                    BarDiagramOptions local_displayOptions = (BarDiagramOptions)parentContainer.activeDocument.VisualizationDisplayOptions;
                    if (local_displayOptions == null) return;

                    // The new Y range is always stored as the measure bounds.
                    local_displayOptions.MinimumMeasure = (double)e.NewAxisYRange.MinValue;
                    local_displayOptions.MaximumMeasure = (double)e.NewAxisYRange.MaxValue;

                    // The X range goes into the fields matching the dimension's data type only
                    // when points are unsorted; any data type other than string, numerical or
                    // date-time throws. The string case also keeps the internal positions and
                    // clears both doByNum and doByString.
                    if (local_displayOptions.Sorting == SortingMode.None) {
                        switch (local_displayOptions.ActiveDimension) {
                            case ColumnDatatypeEnum.String:
                                local_displayOptions.MinimumDimensionString = (string)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionString = (string)e.NewAxisXRange.MaxValue;
                                local_displayOptions.MinimumDimensionStringInternal = (double)e.NewAxisXRange.MinValueInternal;
                                local_displayOptions.MaximumDimensionStringInternal = (double)e.NewAxisXRange.MaxValueInternal;
                                local_displayOptions.doByNum = false;
                                local_displayOptions.doByString = false;
                                break;
                            case ColumnDatatypeEnum.Numerical:
                                local_displayOptions.MinimumDimensionNumerical = (double)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionNumerical = (double)e.NewAxisXRange.MaxValue;
                                break;
                            case ColumnDatatypeEnum.DateTime:
                                local_displayOptions.MinimumDimensionDateTime = (DateTime)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionDateTime = (DateTime)e.NewAxisXRange.MaxValue;
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }

                    // Internal X positions are stored regardless of sorting; SetupDiagram reads
                    // these values back when the diagram is rebuilt.
                    local_displayOptions.MinimumGraph = (double)e.NewAxisXRange.MinValueInternal;
                    local_displayOptions.MaximumGraph = (double)e.NewAxisXRange.MaxValueInternal;

                    // Refreshes the property grid so it shows the ranges just stored.
                    parentContainer.RefreshPropertyGrid();
                }
            }

            /// <summary>
            /// Applies the same updates as chartControl_Zoom when the visible range is scrolled.
            /// </summary>
            protected override void chartControl_Scroll(object sender, ChartScrollEventArgs e) {

                VisualizationForm parentContainer = (VisualizationForm)VisualizationContainer;
                if (parentContainer != null && parentContainer.activeDocument != null) {

                    BarDiagramOptions local_displayOptions = (BarDiagramOptions)parentContainer.activeDocument.VisualizationDisplayOptions;
                    if (local_displayOptions == null) return;

                    local_displayOptions.MinimumMeasure = (double)e.NewAxisYRange.MinValue;
                    local_displayOptions.MaximumMeasure = (double)e.NewAxisYRange.MaxValue;

                    if (local_displayOptions.Sorting == SortingMode.None) {
                        switch (local_displayOptions.ActiveDimension) {
                            case ColumnDatatypeEnum.String:
                                local_displayOptions.MinimumDimensionString = (string)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionString = (string)e.NewAxisXRange.MaxValue;
                                local_displayOptions.MinimumDimensionStringInternal = (double)e.NewAxisXRange.MinValueInternal;
                                local_displayOptions.MaximumDimensionStringInternal = (double)e.NewAxisXRange.MaxValueInternal;
                                local_displayOptions.doByNum = false;
                                local_displayOptions.doByString = false;
                                break;
                            case ColumnDatatypeEnum.Numerical:
                                local_displayOptions.MinimumDimensionNumerical = (double)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionNumerical = (double)e.NewAxisXRange.MaxValue;
                                break;
                            case ColumnDatatypeEnum.DateTime:
                                local_displayOptions.MinimumDimensionDateTime = (DateTime)e.NewAxisXRange.MinValue;
                                local_displayOptions.MaximumDimensionDateTime = (DateTime)e.NewAxisXRange.MaxValue;
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                    
                    local_displayOptions.MinimumGraph = (double)e.NewAxisXRange.MinValueInternal;
                    local_displayOptions.MaximumGraph = (double)e.NewAxisXRange.MaxValueInternal;
                    
                    parentContainer.RefreshPropertyGrid();
                }
            }

            protected override void SetupDiagram(VisualizedColumnInfo columnInfo, XYDiagramOptions displayOptions) {
                base.SetupDiagram(columnInfo, displayOptions);
                XYDiagram diagram = (XYDiagram)chartControl.Diagram;
                // A null diagram leaves nothing to adjust.
                if (diagram == null) return;

                AxisX xAxis = diagram.AxisX;
                BarDiagramOptions barDisplayOptions = displayOptions as BarDiagramOptions ?? new BarDiagramOptions();

                // Unless a dimension range is in effect, each X bound comes from the stored graph
                // value when its init flag is set, or from the axis's current internal value
                // otherwise, and is stored back. Example: MinGInit true with MinimumGraph 2.5, and
                // MaxGInit false with an axis maximum of 9, gives the range 2.5 to 9.
                if (!barDisplayOptions.doDimensionRange) {
                    double x1 = barDisplayOptions.MinGInit ? barDisplayOptions.MinimumGraph : xAxis.Range.MinValueInternal;
                    barDisplayOptions.MinimumGraph = x1;
                    double x2 = barDisplayOptions.MaxGInit ? barDisplayOptions.MaximumGraph : xAxis.Range.MaxValueInternal;
                    barDisplayOptions.MaximumGraph = x2;
                    // Equal bounds are not applied, leaving the axis range as the base set it.
                    if (x1 != x2) {
                        xAxis.Range.SetInternalMinMaxValues(x1, x2);
                    }
                    xAxis.Range.SideMarginsEnabled = true;
                }
            }
		}

		public virtual Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions) {
			// Each call builds a new control tied to the container and fills it from the document,
			// data, columns and options.
			Bar2DChartControl chartControl = new Bar2DChartControl();
            chartControl.VisualizationContainer = container;

			chartControl.DisplayDocument(document, data, columnInfo, displayOptions);

			return chartControl;
		}

		public virtual GlobalizedObject DisplayOptions(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue) {
			// Reuses the previous options when they are bar options, so user settings survive; any
			// other value is replaced by fresh defaults.
			return oldValue as BarDiagramOptions ?? new BarDiagramOptions();
		}

		public virtual int MaximumDimensions(VisualizationDocument document) {
			// One dimension matches DisplayQuality, which inspects only the first visible
			// dimension.
			return 1;
		}

		public virtual double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos) {
			// Scores 0.4 or 0.6. Once the first visible dimension is found to be a string, later
			// dimensions are not inspected. Measurement columns are counted whether visible or
			// not, and more than one gives 0.6. For example, a string dimension with two
			// measurements scores 0.6; with one measurement it scores 0.4.
			bool doWeHaveStrings = true;

			int measurementCount = 0;

			foreach (VisualizedColumnInfo columnInfo in columnInfos) {
				if (doWeHaveStrings && columnInfo.Column.ColumnType == ColumnTypeEnum.Dimension
					&& columnInfo.Column.Visible) {

					if (columnInfo.Column.ColumnDataType != ColumnDatatypeEnum.String) {
						return 0.4; //If the first encounterd dimension is not a string, this isn't the visualization for you.
					} else {
						doWeHaveStrings = false;
					}
				} else if (columnInfo.Column.ColumnType == ColumnTypeEnum.Measurement) {
					measurementCount++;
					
				}
			}

			if (measurementCount > 1) {
				return 0.6;
			} else {
				return 0.4;
			}
		}

		public virtual System.Drawing.Image VisualizationThumbnail {
			get {
				return Toad.Properties.Resources.Bar;
			}
		}
	}
}
