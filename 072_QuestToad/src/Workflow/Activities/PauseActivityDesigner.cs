using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Workflow.ComponentModel.Compiler;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Pause activity designer that draws activity image and tooltip.
    /// </summary>
    public sealed class PauseActivityDesigner : BaseActivityDesigner
    {
        /// <summary>
        /// Default constructor, just sets the activity image for the designer
        /// </summary>
        public PauseActivityDesigner()
        {
            ActivityImage = Properties.Resources.pause;
        }

        #region Private Methods

        /// <summary>
        /// Shows the tooltip on hover; with a description it becomes the title, otherwise "Pause"
        /// is used, e.g. Seconds = 30 gives "Pause execution for 30 seconds".
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            var act = this.Activity as PauseActivity;
            // Anything other than a PauseActivity gets no tooltip.
            if (act != null)
            {

                var infoMessage = new System.Text.StringBuilder();

                infoMessage.AppendFormat("Pause execution for {0} seconds", act.Seconds);
                infoMessage.AppendLine();

                this.ShowInfoTip(!string.IsNullOrEmpty(act.Description) ? act.Description : "Pause", infoMessage.ToString());
            }
        }

        #endregion
    }
}
