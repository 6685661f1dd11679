/*
 * Supplies the workflow designer's icon and hover tip for a data-visualization activity. The
 * constructor sets the image once. On mouse entry it builds a two-line tip naming the document to
 * load and the file to save, and shows "..." for any value that is unset.
 */
using System;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel.Design;

using Quest.Toad.Properties;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Represents the designer for <see cref="DataVisualizationActivity"/>.
    /// </summary>
    public sealed class DataVisualizationActivityDesigner : BaseActivityDesigner
    {
        #region Construction and Destruction

        public DataVisualizationActivityDesigner()
        {
            ActivityImage = Resources.data_visualization;
        }


        #endregion

        #region Protected Methods

        /// <summary>
        /// Shows the info tip of data visualization activity
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            DataVisualizationActivity activity = Activity as DataVisualizationActivity;
            // Any other activity type shows no tip.
            if (activity != null)
            {
                StringBuilder info = new StringBuilder();
                info.AppendFormat("Load document {0}", String.IsNullOrEmpty(activity.VisualizationDocument) ? "..." : activity.VisualizationDocument);
                info.AppendLine();
                info.AppendFormat("Save result as {0}", String.IsNullOrEmpty(activity.ResultFileName) ? "..." : activity.ResultFileName);

                // The activity's own description is the tip title when set; otherwise a fixed
                // caption is used.
                ShowInfoTip(!String.IsNullOrEmpty(activity.Description) ? 
                activity.Description : "Visualize Data" , info.ToString());
            }
        }

        #endregion
    }
}
