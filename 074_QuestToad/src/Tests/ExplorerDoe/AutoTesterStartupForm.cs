/*
 * Builds a dialog of check boxes and two text boxes that edits an AutoTesterSettings object. A
 * caller assigns Settings before showing the form; the setter copies the values into the controls
 * and keeps the object. Reading Settings after the dialog closes writes the control values back
 * into that same object and returns it. The scope check box starts hidden and only counts once
 * SetScopeVisible has shown it, so ScopeIsSelectedNode is false for a caller that never calls that
 * method.
 */
using System.Windows.Forms;
using Quest.Toad.Gui;

namespace Quest.Toad.Tests.ExplorerDoe
{
	/// <summary>
	/// Asks for the auto test settings and the scope (all nodes or the selected ones) before the
	/// explorer auto tests start.
	/// </summary>
	internal sealed class AutoTesterStartupForm : BaseDialogForm
	{
		private readonly CheckBox alterTest = new CheckBox();
		private readonly CheckBox privilegesTest = new CheckBox();
		private readonly CheckBox createTest = new CheckBox();
		private readonly CheckBox logPassed = new CheckBox();
		private readonly CheckBox separateThread = new CheckBox();
		private readonly CheckBox closeErrors = new CheckBox();
		private readonly CheckBox selectedScope = new CheckBox();
		private readonly TextBox resultsPath = new TextBox();
		private readonly TextBox logPattern = new TextBox();
		/// <summary>
		/// Starts as a fresh object, so reading Settings before any assignment still returns
		/// settings filled from the controls. After the setter runs it is the caller's own object,
		/// which the getter then changes in place.
		/// </summary>
		private AutoTesterSettings settings = new AutoTesterSettings();

		public AutoTesterStartupForm()
		{
			Text = "Explorer auto tests";
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.AutoScroll = true;
			Add(panel, alterTest, "Alter object with no changes");
			Add(panel, privilegesTest, "Object privileges with no changes");
			Add(panel, createTest, "Create object from the main menu");
			Add(panel, logPassed, "Log passed tests");
			Add(panel, separateThread, "Run in a separate thread");
			Add(panel, closeErrors, "Close error dialogs");
			Add(panel, selectedScope, "Selected nodes only");
			panel.Controls.Add(new Label { Text = "Results folder", AutoSize = true });
			resultsPath.Width = 360;
			panel.Controls.Add(resultsPath);
			panel.Controls.Add(new Label { Text = "Log file", AutoSize = true });
			logPattern.Width = 360;
			panel.Controls.Add(logPattern);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(panel);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(400, 340);
			// Hidden until SetScopeVisible shows it; while hidden it never counts as checked in
			// ScopeIsSelectedNode.
			selectedScope.Visible = false;
		}

		private static void Add(FlowLayoutPanel panel, CheckBox box, string text)
		{
			box.Text = text;
			box.AutoSize = true;
			panel.Controls.Add(box);
		}

		public AutoTesterSettings Settings
		{
			// The scope choice is not copied back into ExplorerSelectedNodesOnly here; it is read
			// through ScopeIsSelectedNode instead.
			get
			{
				settings.RunAlterObjectWithNoChangesTest = alterTest.Checked;
				settings.RunObjectPrivilegesWithNoChangesTest = privilegesTest.Checked;
				settings.RunMainMenuCreateObjectTest = createTest.Checked;
				settings.LogPassedTests = logPassed.Checked;
				settings.StartInSeparateThread = separateThread.Checked;
				settings.CloseErrorDialogs = closeErrors.Checked;
				settings.ResultsPath = resultsPath.Text;
				settings.LogFilePathPattern = logPattern.Text;
				return settings;
			}
			set
			{
				settings = value;
				alterTest.Checked = value.RunAlterObjectWithNoChangesTest;
				privilegesTest.Checked = value.RunObjectPrivilegesWithNoChangesTest;
				createTest.Checked = value.RunMainMenuCreateObjectTest;
				logPassed.Checked = value.LogPassedTests;
				separateThread.Checked = value.StartInSeparateThread;
				closeErrors.Checked = value.CloseErrorDialogs;
				resultsPath.Text = value.ResultsPath;
				logPattern.Text = value.LogFilePathPattern;
				// Restores the scope check state even while the box is hidden; a later
				// SetScopeVisible(false) clears it again.
				selectedScope.Checked = value.ExplorerSelectedNodesOnly;
			}
		}

		/// <summary>Shows the scope choice (with the selection's text) when there is a selection.</summary>
		public void SetScopeVisible(bool visible, string scopeText)
		{
			selectedScope.Visible = visible;
			if (visible)
			{
				selectedScope.Text = scopeText;
			}
			else
			{
				// Unchecking on hide means a value restored by the Settings setter does not
				// outlast hiding the choice.
				selectedScope.Checked = false;
			}
		}

		public bool ScopeIsSelectedNode
		{
			// Both conditions are needed: a box checked by the Settings setter but never shown
			// yields false.
			get { return selectedScope.Visible && selectedScope.Checked; }
		}
	}
}
