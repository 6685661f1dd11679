/*
 * Designs activities built from parallel branches in the workflow designer. Its verb list adds a
 * Save As Template verb, offered only when the activity's own type carries SnippetAttribute, and
 * that verb passes the activity to the snippet manager service under a name the user enters. Move
 * and remove checks keep at least one branch in place, and a double-click opens the properties
 * window of the active automation form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Base designer for activities made of parallel branches.
	/// </summary>
	internal class BaseParallelActivityDesigner : ParallelActivityDesigner
	{
		protected override ActivityDesignerVerbCollection Verbs
		{
			get
			{
				// Own verbs are added before the base verbs, so the template verb is listed first.
				ActivityDesignerVerbCollection verbs = new ActivityDesignerVerbCollection();
				verbs.AddRange(CreateActivityVerbs());
				verbs.AddRange(base.Verbs);
				return verbs;
			}
		}

		public override ReadOnlyCollection<DesignerView> Views
		{
			get
			{
				List<DesignerView> views = new List<DesignerView>();
				foreach (DesignerView view in base.Views)
				{
					// Only views whose ViewId is 1 are kept, and every other base view is dropped.
					if (view.ViewId == 1)
					{
						views.Add(view);
					}
				}
				return new ReadOnlyCollection<DesignerView>(views);
			}
		}

		public override bool CanMoveActivities(HitTestInfo moveLocation, ReadOnlyCollection<Activity> activitiesToMove)
		{
			// A move is allowed when a branch would remain, when there is no target, or when the
			// target is this designer. For example, moving 2 of 3 branches elsewhere passes, and
			// moving all 3 elsewhere fails.
			return ContainedDesigners.Count > activitiesToMove.Count || moveLocation == null || moveLocation.AssociatedDesigner == this;
		}

		public override bool CanRemoveActivities(ReadOnlyCollection<Activity> activitiesToRemove)
		{
			// Removing every branch is refused: with 2 branches, removing 2 gives 2 > 2, which is
			// false.
			return ContainedDesigners.Count > activitiesToRemove.Count;
		}

		#region Event Handlers
		/// <summary>
		/// The empty overrides keep the base designer's mouse move and hover handling from running.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
		}

		protected override void OnMouseHover(MouseEventArgs e)
		{
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			AutomationForm automationForm = Global.MainForm.ActiveDocument as AutomationForm;
			if (automationForm != null)
			{
				automationForm.ShowPropertiesWindow();
			}
		}
		#endregion

		private ActivityDesignerVerbCollection CreateActivityVerbs()
		{
			ActivityDesignerVerbCollection verbs = new ActivityDesignerVerbCollection();
			// Inherit is false, so the attribute must sit on the activity's own type and not on a
			// base type.
			SnippetAttribute[] snippetAttributes = (SnippetAttribute[])Activity.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
			if (snippetAttributes.Length != 0)
			{
				ActivityDesignerVerb saveAsSnippetVerb = new ActivityDesignerVerb(this, DesignerVerbGroup.View, "Save As Template", new EventHandler(OnSaveAsSnippet));
				verbs.Add(saveAsSnippetVerb);
			}
			return verbs;
		}

		private void OnSaveAsSnippet(object sender, EventArgs e)
		{
			string snippetName = LineInputForm.Show(Global.ApplicationTitle, Global.GetString(typeof(BaseParallelActivityDesigner), "Enter template name"), string.Empty);
			// An empty or cancelled name stops here. An existing name needs a Yes before it is
			// overwritten, and the snippet list is refreshed after adding.
			if (!string.IsNullOrEmpty(snippetName))
			{
				ISnippetManagerService snippetManager = (ISnippetManagerService)GetService(typeof(ISnippetManagerService));
				if (snippetManager.SnippetExists(snippetName))
				{
					string message = Global.GetString(typeof(BaseParallelActivityDesigner), "Template \"{0}\" already exists. Overwrite?");
					DialogResult result = ConfirmationForm.Show(Global.MainForm.ActiveDocument, ConfirmationButtons.YesNo, SystemIcons.Warning, Global.ApplicationTitle, string.Format(message, snippetName));
					if (result != DialogResult.Yes)
					{
						return;
					}
				}
				snippetManager.AddSnippet(Activity, snippetName);
				snippetManager.RefreshSnippets();
			}
		}
	}
}
