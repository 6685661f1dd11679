/*
 * Acts as a visualization output that hands the work to whichever registered output rates the
 * current data highest. DisplayDocument and DisplayOptions both scan the facilities in the
 * Module/Visualize group, skip instances of this class, ask each one for DisplayQuality and keep
 * the strict maximum. Each then forwards its call to that output, or returns null if no output
 * scored above zero.
 */
using Quest.FastData;
using System.Windows.Forms;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Util;

namespace Quest.Toad.Visualization.Output
{
    public class BestVisualization : IVisualizationOutput
    {

        #region IVisualizationOutput Members

        public Control DisplayDocument(IVisualizationContainer container, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions)
        {
            IVisualizationOutput best = null;
            double bestDouble = 0D;
            // Only a score above the running best replaces it, so the first of equal scores wins
            // and a score of zero or less is never chosen. For scores 0.4, 0.7 and 0.7, the second
            // output is used.
            foreach (Facility f in FacilityFactory.GetFacilities("Module/Visualize"))
            {
                IVisualizationOutput vo = (IVisualizationOutput)f.Instance;
                if (!(vo is BestVisualization))
                {
                    double doub = vo.DisplayQuality(document, data, columnInfo);
                    if (doub > bestDouble)
                    {
                        best = vo;
                        bestDouble = doub;
                    }
                }
            }

            if (best == null)
                return null;
            return best.DisplayDocument(container, document, data, columnInfo, displayOptions);
        }

        /// <summary>
        /// Repeats the scan on its own, so the options and the displayed document come from the
        /// same output only while the scores stay the same between calls.
        /// </summary>
        public GlobalizedObject DisplayOptions(VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue)
        {
            IVisualizationOutput best = null;
            double bestDouble = 0D;
            foreach (Facility f in FacilityFactory.GetFacilities("Module/Visualize"))
            {
                IVisualizationOutput vo = (IVisualizationOutput)f.Instance;
                if (!(vo is BestVisualization))
                {
                    double doub = vo.DisplayQuality(document, data, columnInfo);
                    if (doub > bestDouble)
                    {
                        best = vo;
                        bestDouble = doub;
                    }
                }
            }

            if (best == null)
                return null;
            return best.DisplayOptions(document, data, columnInfo, oldValue);
        }

        public int MaximumDimensions(VisualizationDocument document)
        {
            return 1;
        }

        /// <summary>
        /// Returning zero keeps this output out of any ranking, since only scores above zero are
        /// chosen.
        /// </summary>
        public double DisplayQuality(VisualizationDocument document, Quest.FastData.FastTable data, VisualizedColumnInfo[] columnInfos)
        {
            return 0D;
        }

        public virtual System.Drawing.Image VisualizationThumbnail
        {
            get { return Quest.Toad.Properties.Resources.gold_star; }
        }

        #endregion
    }
}
