/*
 * Designer for VariableLoopDatasetActivity that shows the activity's name in a hover tip and
 * restricts its branches to VariableLoopDatasetBranchActivity. Inserts of any other activity are
 * refused, and every branch the designer creates is of that type.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Activities;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Automation;
using DevExpress.XtraEditors;

namespace Quest.Toad.Workflow.Activities
{
    internal sealed class VariableLoopDatasetActivityDesigner : BaseParallelActivityDesigner
    {
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            VariableLoopDatasetActivity element = this.Activity as VariableLoopDatasetActivity;

            if (element != null)
            {
                StringBuilder sb = new StringBuilder();

                if (!string.IsNullOrEmpty(element.Name)) sb.AppendFormat(element.Name);

                // The Description is used as the tip title when it is set; otherwise the title is
                // "Loop...".
                ShowInfoTip(!string.IsNullOrEmpty(element.Description) ? element.Description : "Loop...", sb.ToString());
            }
        }

        public override bool CanInsertActivities(HitTestInfo insertLocation, System.Collections.ObjectModel.ReadOnlyCollection<Activity> activitiesToInsert)
        {
            // A single non-branch activity rejects the whole insert before the base rules are
            // checked; an empty set goes straight to the base check.
            foreach(Activity activity in activitiesToInsert)
            {
                if(!(activity is VariableLoopDatasetBranchActivity)) return false;
            }
            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }

        /// <summary>
        /// This keeps newly added branches consistent with the insert rule in CanInsertActivities.
        /// </summary>
        protected override CompositeActivity OnCreateNewBranch()
        {
            VariableLoopDatasetBranchActivity vb = new VariableLoopDatasetBranchActivity();
            return vb;
        }
    }
}
