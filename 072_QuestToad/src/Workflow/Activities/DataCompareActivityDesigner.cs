/*
 * Gives the workflow designer for the data-compare activity its shape image at construction. When
 * the mouse enters the shape, it shows a tip naming the project that will run and the file the
 * result is saved to.
 */
using System.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Drawing.Design;

using Quest.Toad.Properties;
using Quest.Toad.Util;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Automation;
using Quest.Toad.Controls;
using System.Windows.Forms.Design;
using DevExpress.Utils.Commands;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Toad's DataCompareActivityDesigner class.
    /// </summary>
    public sealed class DataCompareActivityDesigner : BaseActivityDesigner
    {
        /// <summary>
        /// Designer's constructor.
        /// </summary>
        public DataCompareActivityDesigner()
        {
            ActivityImage = Quest.Toad.Properties.Resources.data_compare;
        }
        /// <summary>
        /// Processes Mouse Enter event.
        /// </summary>
        /// <param name="e">Mouse event's arguments.</param>
        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            // The cast yields null when this designer is attached to some other activity type, and
            // then no tip is shown at all.
            DataCompareActivity activity = this.Activity as DataCompareActivity;

            if (activity != null)
            {
                System.Text.StringBuilder stBuild = new System.Text.StringBuilder();

                // A null or empty name is shown as "...", so an unconfigured activity reads
                // "Execute project ..." followed on the next line by "Save result as ...".
                stBuild.AppendFormat("Execute project {0}", string.IsNullOrEmpty(activity.ProjectFileName) ? "..." : activity.ProjectFileName);
                stBuild.AppendLine();
                stBuild.AppendFormat("Save result as {0}", string.IsNullOrEmpty(activity.ResultFileName) ? "..." : activity.ResultFileName);

                // The tip's title is the activity's own Description, or "Compare Data" when none
                // is set.
                this.ShowInfoTip(string.IsNullOrEmpty(activity.Description) ? "Compare Data" : activity.Description, stBuild.ToString());
            }
        }
    }
}
