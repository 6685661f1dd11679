/*
 * Designer for the branch inside a VariableWhileActivity. It limits where the branch can be
 * placed, shows only the designer view with ViewId 1, and shows an info tip naming the loop
 * condition when the mouse enters. It also opens the properties window on double-click and can
 * store the branch as a named snippet, asking first before overwriting an existing one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Automation;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	internal sealed class VariableWhileBranchActivityDesigner : SequentialActivityDesigner
	{
		/// <summary>
		/// This branch may only sit directly inside a VariableWhileActivity. Every other parent is
		/// refused before the base rules are consulted.
		/// </summary>
		public override bool CanBeParentedTo(System.Workflow.ComponentModel.Design.CompositeActivityDesigner parentActivityDesigner)
		{
			if (null == parentActivityDesigner)
				throw new ArgumentNullException("parentActivity");

			// The parent check runs before the base rules, so the base is asked only about
			// VariableWhileActivity parents.
			if (!(parentActivityDesigner.Activity is VariableWhileActivity))
				return false;

			return base.CanBeParentedTo(parentActivityDesigner);
		}

		public override ReadOnlyCollection<DesignerView> Views
		{
			get
			{
				// Remove the main view so that this activity cannot be collapsed
				var views = new List<DesignerView>();
				foreach (DesignerView dv in base.Views)
				{
					// Not much for us to do with the constants
					// in the WF DesignerView class being
					// internal members...
					if (dv.ViewId == 1)
						views.Add(dv);
				}

				// If base.Views holds no view with id 1, the returned collection is empty.
				return new ReadOnlyCollection<DesignerView>(views);
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			string title = "While ..";
			string message = "While ...";
			StringBuilder s = new StringBuilder();
			VariableWhileBranchActivity vwba = Activity as VariableWhileBranchActivity;

			if (null != vwba)
			{
				// A Condition of "x > 5" gives "While 'x > 5' is true, execute tasks ". If
				// Activity is not a VariableWhileBranchActivity, s stays empty and the default
				// "While ..." message is shown.
				if (!string.IsNullOrEmpty(vwba.Condition))
					s.AppendFormat("While '{0}' is true, execute tasks ", vwba.Condition);
				else
					s.Append("While condition is true execute tasks");
			}

			if (s.Length > 0)
				message = s.ToString();

			ShowInfoTip(title, message);
		}

		/// <summary>
		/// These empty overrides stop the base designer's mouse move and hover handling from
		/// running.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {}

		protected override void OnMouseHover(MouseEventArgs e) {}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// The double-click does nothing unless the active document is an AutomationForm.
			var automationForm = Global.MainForm.ActiveDocument as AutomationForm;
			if (null != automationForm)
				automationForm.ShowPropertiesWindow();
		}

		private void OnSaveAsSnippet(object sender, EventArgs e)
		{
			string snippetName = LineInputForm.Show(Global.ApplicationTitle, Global.GetString(typeof(VariableWhileBranchActivityDesigner), "Enter template name"), string.Empty);

			// An empty name ends the save without doing anything. If the name already exists, any
			// answer other than Yes keeps the old snippet; otherwise AddSnippet stores this
			// designer's Activity under that name.
			if (!string.IsNullOrEmpty(snippetName))
			{
				ISnippetManagerService snippetManager = (ISnippetManagerService)GetService(typeof(ISnippetManagerService));
				if (snippetManager.SnippetExists(snippetName))
				{
					string format = Global.GetString(typeof(VariableWhileBranchActivityDesigner), "Template \"{0}\" already exists. Overwrite?");
					DialogResult result = ConfirmationForm.Show(Global.MainForm.ActiveDocument, ConfirmationButtons.YesNo, System.Drawing.SystemIcons.Warning, Global.ApplicationTitle, string.Format(format, snippetName));
					if (result != DialogResult.Yes)
					{
						return;
					}
				}
				snippetManager.AddSnippet(Activity, snippetName);
			}
		}
	}
}
