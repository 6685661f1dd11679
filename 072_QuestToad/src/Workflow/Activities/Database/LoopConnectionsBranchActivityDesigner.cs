/*
 * Designer for the branch inside a LoopConnectionsActivity. It rejects any other parent, offers
 * only the workflow view, and shows a fixed info tip on mouse enter while silencing the base
 * mouse-move and hover handling. A private handler prompts for a name and stores the activity
 * through ISnippetManagerService, asking before it overwrites an existing snippet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Workflow;

namespace Quest.Toad.Workflow.Activities.Database
{
    internal sealed class LoopConnectionsBranchActivityDesigner : SequentialActivityDesigner
    {
        public LoopConnectionsBranchActivityDesigner()
        {
        }

        /// <summary>
        /// The parent type is checked first, so the base rules run only for a
        /// LoopConnectionsActivity. A null designer throws instead of returning false.
        /// </summary>
        public override bool CanBeParentedTo(CompositeActivityDesigner parentActivityDesigner)
        {
            if (parentActivityDesigner == null)
                throw new ArgumentNullException("parentActivity");
            if (!(parentActivityDesigner.Activity is LoopConnectionsActivity))
                return false;

            return base.CanBeParentedTo(parentActivityDesigner);
        }

        /// <summary>
        /// A fresh list is built on each read, keeping only the view whose ViewId is 1; every other
        /// base view is left out of the returned collection.
        /// </summary>
        public override ReadOnlyCollection<DesignerView> Views
        {
            get
            {
                List<DesignerView> designerViewCollection = new List<DesignerView>();

                foreach (DesignerView view in base.Views)
                {
                    if (view.ViewId == 1) // workflow view only 
                        designerViewCollection.Add(view);
                }

                return new ReadOnlyCollection<DesignerView>(designerViewCollection);
            }
        }

        /// <summary>
        /// The message starts as the fallback text and is replaced only when the parent is a
        /// LoopConnectionsActivity. With any other parent, the title and the message show the same
        /// text.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            string title = "For each connection ...";
            string message = "For each connection ...";

            // Start off with the basic info
            StringBuilder text = new StringBuilder();

            LoopConnectionsActivity loopConnectionsAct = Activity.Parent as LoopConnectionsActivity;

            if (loopConnectionsAct != null)
            {
                text.Append("For each connection in the connection list execute tasks");
            }

            // Add to the message if we found something useful
            if (text.Length > 0)
                message = text.ToString();

            // Display the tool tip
            ShowInfoTip(title, message);
        }

        /// <summary>
        /// These empty overrides keep the base mouse-move and hover behaviour from running, so only
        /// OnMouseEnter reacts to the mouse.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }

        protected override void OnMouseHover(MouseEventArgs e)
        {
        }

        private void OnSaveAsSnippet(object sender, EventArgs e)
        {
            string snippetName = Global.GetString(typeof(LoopConnectionsBranchActivityDesigner), "Enter template name");

            // The localized prompt is shown with an empty default; a null or empty answer skips
            // saving entirely.
            snippetName = Quest.Toad.Gui.Dialogs.LineInputForm.Show(Global.ApplicationTitle, snippetName, string.Empty);

            if (!String.IsNullOrEmpty(snippetName))
            {
                ISnippetManagerService snippetManager = (ISnippetManagerService)GetService(typeof(ISnippetManagerService));

                if (snippetManager.SnippetExists(snippetName))
                {
                    var msg = Global.GetString(typeof(LoopConnectionsBranchActivityDesigner), "Template \"{0}\" already exists. Overwrite?");

                    // Overwriting needs an explicit Yes. Any other result returns without touching
                    // the existing snippet.
                    var result = ConfirmationForm.Show((Control)Global.MainForm.ActiveDocument, ConfirmationButtons.YesNo, SystemIcons.Warning, Global.ApplicationTitle, string.Format(msg, snippetName));
                    if (result != DialogResult.Yes)
                        return;
                }
                snippetManager.AddSnippet(Activity, snippetName);
            }
        }
    }
}
