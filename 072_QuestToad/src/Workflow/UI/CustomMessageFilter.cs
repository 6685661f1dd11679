/*
 * Handles key presses in the workflow designer so the Delete key removes the selected activity. It
 * finds the selection through the ISelectionService from the stored service provider, refuses the
 * script definition with a message and leaves the ToadAutomationScript root alone. Any other
 * activity is removed from its parent and from the designer loader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel.Design;
using Quest.Toad.Gui.Confirmations;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.UI
{
    /// <summary>
    /// Custom MessageFilter class that will also handle the
    /// Key Down events in case of other activities are used.
    /// </summary>
    internal sealed class CustomMessageFilter : WorkflowDesignerMessageFilter
    {
        /// <summary>
        /// Source of the ISelectionService that is looked up on each Delete press.
        /// </summary>
        private IServiceProvider serviceProvider;
        private WorkflowView workflowView;
        private WorkflowDesignerLoader loader;

        public CustomMessageFilter(IServiceProvider provider, WorkflowView workflowView, WorkflowDesignerLoader loader)
        {
            this.serviceProvider = provider;
            this.workflowView = workflowView;
            this.loader = loader;
        }

        /// <summary>
        /// Overridden KeyDown that handles deleting the selected activity
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <returns></returns>
        protected override bool OnKeyDown(KeyEventArgs eventArgs)
        {
            // Only Delete is acted on, but the method returns true for every key, just as it does
            // after a delete.
            if (eventArgs.KeyCode == Keys.Delete)
            {
                ISelectionService dss = (ISelectionService)serviceProvider.GetService(typeof(ISelectionService));
                if (dss != null)
                {
                    if (dss.PrimarySelection is DefaultDescriptionActivity)
                    {
                        // to tell the user the script definition cannot be deleted (DefaultDescriptionActivity).
                        ConfirmationForm.Show(Global.GetString(typeof(CustomMessageFilter), @"Script definition can not be deleted."));
                    }
                    else if (dss.PrimarySelection is Activity)
                    {
                        // With this activity selected, Delete does nothing.
                        if (dss.PrimarySelection is ToadAutomationScript)
                            return true;
                        Activity deleteActivity = (Activity)dss.PrimarySelection;
                        CompositeActivity compositeActivity = deleteActivity.Parent;
                        // An activity without a parent is not removed from any collection, yet it
                        // is still passed to the loader below.
                        if (compositeActivity != null)
                        {
                            compositeActivity.Activities.Remove(deleteActivity);
                            // Redraws the view after the parent's activity list has changed.
                            this.ParentView.Update();
                        }
                        loader.RemoveActivityFromDesigner( deleteActivity );
                    }
                }
            }
            return true;
        }
    }
}
