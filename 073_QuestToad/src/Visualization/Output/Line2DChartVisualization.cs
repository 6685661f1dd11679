/*
 * Supplies the plain 2D line chart output, which the spline-area output derives from.
 * DisplayDocument creates a Line2DChartControl, sets its container first, then passes it the
 * document, data, columns and options, and returns it as the displayed control. Every member is
 * virtual, and the spline-area output replaces the control and the thumbnail.
 */
using System.Windows.Forms;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Properties;
using Quest.FastData;

using DevExpress.XtraCharts;
using System.Drawing;

namespace Quest.Toad.Visualization.Output {
    public class Line2DChartVisualization : IVisualizationOutput
    {
        #region IVisualizationOutput Members

        public virtual Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions)
        {
            Line2DChartControl ctl = new Line2DChartControl();
            ctl.VisualizationContainer = container;
            ctl.DisplayDocument(document, data, columnInfo, displayOptions);
            return ctl;
        }

        /// <summary>
        /// Keeps the previous options only when they are a LineDiagramOptions. For any other type
        /// or null, the as-cast yields null, so fresh options with marker size 4 and line width 2
        /// are returned.
        /// </summary>
        public virtual GlobalizedObject DisplayOptions(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue)
        {
     
                return oldValue as LineDiagramOptions ?? new LineDiagramOptions();
           
        }

        /// <summary>
        /// Allows a single dimension for any document.
        /// </summary>
        public virtual int MaximumDimensions(VisualizationDocument document)
        {
            return 1;
        }

        /// <summary>
        /// Reports a quality of 0 whatever the document or data.
        /// </summary>
        public virtual double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos)
        {
            return 0;
        }

        public virtual Image VisualizationThumbnail
        {
            get
            {
                return Resources.Swift_Plot;
            }
        }

        #endregion
    }
}
