/*
 * Supplies the root designer for ToadAutomationScript workflows: a fixed header title, a single
 * design view, and a tip image drawn while the script holds one or two activities. Image and
 * ImageRectangle apply the same activity-count test, so the picture and its placement appear and
 * disappear together.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime.Hosting;
using System.Diagnostics;


namespace Quest.Toad.Automation
{
    /// <summary>
    /// Root workflow designer for automation scripts.
    /// </summary>
    [ActivityDesignerTheme(typeof(CompositeDesignerTheme))]
    public sealed class ToadAutomationScriptDesigner : SequentialWorkflowRootDesigner
    {
        /// <summary>
        /// Sets the header text shown for automation scripts.
        /// </summary>
        protected override SequentialWorkflowHeaderFooter Header
        {
            get
            {
                // The title is reapplied on every read, replacing any text the base header had.
                base.Header.Text = "Toad Automation Script";
                return base.Header;
            }
        }

        /// <summary>
        /// Only exposes the main designer view.
        /// </summary>
        public override ReadOnlyCollection<DesignerView> Views
        {
            get
            {
                List<DesignerView> views = new List<DesignerView>();
                foreach (DesignerView view in base.Views)
                {
                    // Only the view with ViewId 1 is kept; the base designer's other views are
                    // hidden.
                    if (view.ViewId == 1)
                    {
                        views.Add(view);
                    }
                }

                return new ReadOnlyCollection<DesignerView>(views);
            }
        }

        protected override void OnViewChanged(DesignerView view)
        {
            // need this line to for the correct redirect image when switching to design view until mouse move on the design panel
            PerformLayout();
        }

        public override Image Image
        {
            get
            {
                ToadAutomationScript automationScript = Activity as ToadAutomationScript;
                // No image is shown for zero activities, for more than two, or for an activity
                // that is not a ToadAutomationScript.
                if (automationScript == null || automationScript.Activities.Count == 0 || automationScript.Activities.Count > 2)
                {
                    return null;
                }
                return Quest.Toad.Properties.Resources.Quickstart_Automation_Tip;
            }
        }

        protected override Rectangle ImageRectangle
        {
            get
            {
                ToadAutomationScript automationScript = Activity as ToadAutomationScript;
                if (automationScript == null || automationScript.Activities.Count == 0 || automationScript.Activities.Count > 2 || Image == null)
                {
                    return new Rectangle();
                }
                // Centres the image horizontally within Bounds with its top fixed at 100. With
                // Bounds.X 10, a width of 500 and an image width of 200, X is 10 + (500 - 200) / 2
                // = 160.
                return new Rectangle(Bounds.X + (Bounds.Width - Image.Width)/2, 100, Image.Width, Image.Height);
            }
        }

    }

}
