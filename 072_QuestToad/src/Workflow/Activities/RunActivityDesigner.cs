/*
 * Designer for RunActivity that sets the activity's canvas icon and shows a hover tip listing the
 * program, arguments, run directory and wait settings.
 */
using System.ComponentModel;
using System.Workflow.ComponentModel;
using Quest.Toad.Properties;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Custom ActivityDesigner for the RunActivity Activity.
    /// </summary>
    public sealed class RunActivityDesigner : BaseActivityDesigner
    {
        /// <summary>
        /// Initializes a new instance of the RunActivityDesigner class.
        /// </summary>
        public RunActivityDesigner()
        {
            // The icon is assigned once per designer instance, when the designer is constructed.
            ActivityImage = Resources.run_program;
        }

        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            RunActivity element = Activity as RunActivity;
            if (element != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                // Empty values are shown as "..." so that every line still appears in the tip.
                sb.AppendFormat("Program: {0}", string.IsNullOrEmpty(element.Program) ? "..." : element.Program); sb.AppendLine();
                sb.AppendFormat("Arguments: {0}", string.IsNullOrEmpty(element.Arguments) ? "..." : element.Arguments); sb.AppendLine();
                sb.AppendFormat("Run directory: {0}", string.IsNullOrEmpty(element.RunDir) ? "..." : element.RunDir); sb.AppendLine();
                sb.AppendFormat("Wait for exit: {0}", element.Wait ? "yes" : "no"); sb.AppendLine();
                // The if covers only the AppendFormat; the AppendLine after it always runs.
                // WaitMin 1 gives "1 minute" and WaitMin 3 gives "3 minutes".
                if (element.Wait) sb.AppendFormat("Wait for {0} minute{1} before canceling", element.WaitMin, element.WaitMin > 1? "s" : string.Empty); sb.AppendLine();

                // The activity's Description becomes the tip title when it is set; otherwise the
                // title is "Run a Program".
                ShowInfoTip(!string.IsNullOrEmpty(element.Description)? element.Description : "Run a Program", sb.ToString());
            }
        }

    }
}
