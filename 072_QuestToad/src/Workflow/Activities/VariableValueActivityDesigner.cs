/*
 * Draws the set-variable-value activity with its own image and, when the pointer enters it, shows
 * a tip listing each variable assignment in order.
 */
namespace Quest.Toad.Workflow.Activities
{
    using System;
    using System.Drawing.Drawing2D;
    using Quest.Toad.Properties;
    using Quest.Toad.Automation;
    using Quest.Toad.Util;
    using Resources = Quest.Toad.Properties.Resources;
    using System.Text;
    using System.Workflow.ComponentModel;
    using System.ComponentModel;

    public sealed class VariableValueActivityDesigner : BaseActivityDesigner
    {
        public VariableValueActivityDesigner()
            : base()
        {
            this.ActivityImage = Resources.set_variable_value;
        }

        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            VariableValueActivity ac = Activity as VariableValueActivity;

            if (ac != null)
            {

                StringBuilder sbTip = new StringBuilder();

                int cnt = 0;
                string tmptxt;



                // Each entry adds one line: a localized label for its 1-based position, then
                // either "reference has not been set" when no variable name is given or, for a
                // name such as Total, "references "Total" variable".
                foreach (SetVariableDescription va in ac.SetVariableDescriptions)
                {
                    cnt += 1;

                    tmptxt = Global.GetString(this.GetType(), "Set Var - {0}", cnt);


                    sbTip.AppendFormat("{0} reference{1}"
                        , tmptxt
                        , string.IsNullOrEmpty(va.Variable_Name) ? " has not been set" : String.Format("s \"{0}\" variable", va.Variable_Name));

                    sbTip.AppendLine();

                    // The tip title is the activity's description, or "Variable Value" when that
                    // is empty; the tip is shown again after each line is added, so an activity
                    // with no entries shows none.
                    ShowInfoTip(!string.IsNullOrEmpty(ac.Description) ? ac.Description : "Variable Value", sbTip.ToString());


                }
            }
        }
    }
}
