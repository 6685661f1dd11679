/*
 * Designer for the while activity that shows a hover tooltip, accepts only while-branch children,
 * and creates new branches as VariableWhileBranchActivity.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Windows.Forms;


namespace Quest.Toad.Workflow.Activities {
    internal sealed class VariableWhileActivityDesigner : BaseParallelActivityDesigner {

        protected override void OnMouseEnter(MouseEventArgs e) {
            VariableWhileActivity activity = Activity as VariableWhileActivity;
            if (activity != null) {
                System.Text.StringBuilder toolTipText = new System.Text.StringBuilder();

                if (!String.IsNullOrEmpty(activity.Name)) {
                    toolTipText.AppendFormat(activity.Name);
                }
                // The description, or "While ..." when it is empty, is the tip title, and the
                // activity name is the body.
                ShowInfoTip((String.IsNullOrEmpty(activity.Description) ? "While ..." : activity.Description), toolTipText.ToString());
            }
        }


        public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert) {
            // An insertion is refused if any item is not a while branch; otherwise the base rules
            // decide.
            foreach (Activity act in activitiesToInsert) {
                if (!(act is VariableWhileBranchActivity)) {
                    return false;
                }
            }

            return base.CanInsertActivities(insertLocation, activitiesToInsert);
        }


        protected override CompositeActivity OnCreateNewBranch() {
            return new VariableWhileBranchActivity();
        }
    }
}
