/*
 * Shows a RunActivity's settings in editors and writes user edits back to it: program, arguments,
 * run directory, window style, verb, wait-for-exit with a timeout in minutes, and a return code
 * variable. LoadActivityValues copies the activity's values into the editors while their change
 * handlers are detached and the loading flag is set, so loading does not write back. The text
 * editors raise their handlers after a one-second buffered delay and again on Leave; each handler
 * passes the new value to UpdateActivity with the property's descriptor. UpdateValidationErrors
 * sends validation messages to either the program editor or the return code editor.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Workflow.ComponentModel.Compiler;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;

using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

#endregion

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// User interface for configuring the <see cref="RunActivity"/>.
	/// </summary>
	public partial class RunEntryControl : BaseEntryControl
	{
		#region Instance Variables

		/// <summary>
		/// True only while LoadActivityValues runs; handlers that test it skip writing back to the
		/// activity.
		/// </summary>
		private bool loading;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="RunEntryControl"/> class.
		/// </summary>
		public RunEntryControl()
		{
			this.InitializeComponent();
			this.beProgram.Focus();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Each editor's handler is removed before its value is set and added back right after, so
		/// filling the form does not send the same value straight back through UpdateActivity.
		/// </summary>
		public override void LoadActivityValues()
		{
			this.loading = true;

			this.beProgram.EditValueChanged -= beProgram_EditValueChanged;
			this.beProgram.Text = this.beProgram.ToolTip = ((RunActivity) this.CurrentActivity).Program;
			this.beProgram.EditValueChanged += beProgram_EditValueChanged;

			this.teArguments.EditValueChanged -= teArguments_EditValueChanged;
			this.teArguments.Text = ((RunActivity) this.CurrentActivity).Arguments;
			this.teArguments.EditValueChanged += teArguments_EditValueChanged;

			this.beRunDirectory.EditValueChanged -= beRunDirectory_EditValueChanged;
			this.beRunDirectory.Text = ((RunActivity) this.CurrentActivity).RunDir;
			this.beRunDirectory.EditValueChanged += beRunDirectory_EditValueChanged;

			// The three check buttons share GroupIndex 1, so checking one clears the others; a
			// style outside these three cases leaves the buttons as they were.
			switch( ((RunActivity) this.CurrentActivity).WindowStyle )
			{
				case RunStyle.Maximized:
					this.chbMaximized.Checked = true;
					break;

				case RunStyle.Minimized:
					this.chbMinimized.Checked = true;
					break;

				case RunStyle.Normal:
					this.chbNormal.Checked = true;
					break;
			}

			this.teVerb.EditValueChanged -= teVerb_EditValueChanged;
			this.teVerb.Text = ((RunActivity) this.CurrentActivity).Verb;
			this.teVerb.EditValueChanged += teVerb_EditValueChanged;

			this.chkeWaitToExit.CheckedChanged -= this.chkeWaitToExit_CheckedChanged;
			this.chkeWaitToExit.Checked = ((RunActivity) this.CurrentActivity).Wait;
			this.chkeWaitToExit.CheckedChanged += this.chkeWaitToExit_CheckedChanged;

			// The stored WaitMin is loaded only when Wait is true; otherwise the disabled spin
			// editor keeps its current value, which starts at 0.
			this.tseWaitMinutes.Enabled = this.chkeWaitToExit.Checked;
			if (this.tseWaitMinutes.Enabled)
			{
				this.tseWaitMinutes.EditValueChanged -= this.tseWaitMinutes_EditValueChanged;
				this.tseWaitMinutes.Value = ((RunActivity) this.CurrentActivity).WaitMin;
				this.tseWaitMinutes.EditValueChanged += this.tseWaitMinutes_EditValueChanged;
			}

			this.teReturnCodeVar.EditValueChanged -= teReturnCodeVar_EditValueChanged;
			this.teReturnCodeVar.Text = ((RunActivity) this.CurrentActivity).ReturnCodeVar;
			this.teReturnCodeVar.EditValueChanged += teReturnCodeVar_EditValueChanged;
			
			this.loading = false;
		}

		/// <summary>
		/// Opens the file picker with the current text; the text and tooltip change only when a
		/// different path comes back, and that change then raises EditValueChanged, which writes
		/// Program.
		/// </summary>
		private void beProgram_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			string program = SelectFileEditor.GetFile(
				this.CurrentActivity, this.GetPropertyDescriptor("Program"), beProgram.Text);

			if( !this.beProgram.Text.Equals(program) )
			{
				this.beProgram.Text = this.beProgram.ToolTip = program;
			}
		}

		private void beProgram_EditValueChanged(object sender, EventArgs e)
		{
			// Writes Program only when BaseEntryControl.UpdateTextEditControl returns true for
			// this editor against the stored Program.
			if( !this.loading && BaseEntryControl.UpdateTextEditControl(this.beProgram, ((RunActivity) this.CurrentActivity).Program) )
			{
				this.UpdateActivity(
					this.GetPropertyDescriptor("Program"),
					this.beProgram.Text);
			}
		}

		/// <summary>
		/// Both sides are trimmed before comparing, so editing "-x" to " -x " writes nothing, and a
		/// written value is always trimmed.
		/// </summary>
		private void teArguments_EditValueChanged(object sender, EventArgs e)
		{
			string arguments = this.teArguments.Text.Trim();

			if( !this.loading && !((RunActivity) this.CurrentActivity).Arguments.Trim().Equals(arguments) )
			{
				this.UpdateActivity(
					this.GetPropertyDescriptor("Arguments"),
					arguments);
			}
		}

		private void beRunDirectory_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
			folderBrowser.ShowNewFolderButton = false;
			// Starts in the last file-open path, or in the project manager directory when that
			// path is null or empty.
			folderBrowser.SelectedPath = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ?
				 AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;

			if( folderBrowser.ShowDialog() == DialogResult.OK )
			{
				// Stores the parent of the chosen folder, so picking C:\Work\Bin makes the next
				// browse start at C:\Work.
				AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(folderBrowser.SelectedPath);

				this.beRunDirectory.Text = folderBrowser.SelectedPath;
			}
		}

		private void beRunDirectory_EditValueChanged(object sender, EventArgs e)
		{
			string runDirectory = this.beRunDirectory.Text.Trim();

			if( !((RunActivity) this.CurrentActivity).RunDir.Trim().Equals(runDirectory) )
			{
				this.UpdateActivity(
					this.GetPropertyDescriptor("RunDir"),
					runDirectory);
			}
		}

		/// <summary>
		/// The window-style buttons write WindowStyle on every click, even when that style is
		/// already selected.
		/// </summary>
		private void chbNormal_Click(object sender, EventArgs e)
		{
			this.UpdateActivity(
				this.GetPropertyDescriptor("WindowStyle"),
				RunStyle.Normal);
		}

		private void chbMinimized_Click(object sender, EventArgs e)
		{
			this.UpdateActivity(
				this.GetPropertyDescriptor("WindowStyle"),
				RunStyle.Minimized);
		}

		private void chbMaximized_Click(object sender, EventArgs e)
		{
			this.UpdateActivity(
				this.GetPropertyDescriptor("WindowStyle"),
				RunStyle.Maximized);
		}

		private void teVerb_EditValueChanged(object sender, EventArgs e)
		{
			string verb = this.teVerb.Text.Trim();

			if( !((RunActivity) this.CurrentActivity).Verb.Trim().Equals(verb) )
			{
				this.UpdateActivity(
					this.GetPropertyDescriptor("Verb"),
					verb);
			}
		}

		/// <summary>
		/// Unchecking disables the minutes editor and resets it to 0 with its handler detached, so
		/// this handler writes only Wait and leaves the stored WaitMin unchanged.
		/// </summary>
		private void chkeWaitToExit_CheckedChanged(object sender, EventArgs e)
		{
			if (!loading)
			{
				tseWaitMinutes.Enabled = chkeWaitToExit.Checked;
				if ( !tseWaitMinutes.Enabled )
				{
					tseWaitMinutes.EditValueChanged -= tseWaitMinutes_EditValueChanged;
					tseWaitMinutes.Value = 0;
					tseWaitMinutes.EditValueChanged += tseWaitMinutes_EditValueChanged;
				}

				UpdateActivity(
					GetPropertyDescriptor("Wait"),
					chkeWaitToExit.Checked);
			}
		}

		/// <summary>
		/// Text that cannot be parsed, such as empty text (FormatException) or digits past
		/// Int32.MaxValue like 99999999999 (OverflowException), resets the editor to 0, and 0 is
		/// then stored as WaitMin.
		/// </summary>
		private void tseWaitMinutes_EditValueChanged(object sender, EventArgs e)
		{
			if ( !loading )
			{
				int waitMinutes;
				try
				{
					waitMinutes = Int32.Parse(tseWaitMinutes.Text);
				}
				catch (FormatException)
				{
					tseWaitMinutes.Value = waitMinutes = 0;
					tseWaitMinutes.Refresh();
				}
				catch (OverflowException)
				{
					tseWaitMinutes.Value = waitMinutes = 0;
					tseWaitMinutes.Refresh();
				}
				
				UpdateActivity(
					GetPropertyDescriptor("WaitMin"),
					waitMinutes);
			}
		}

		private void teReturnCodeVar_EditValueChanged(object sender, EventArgs e)
		{
			string returnCodeVar = teReturnCodeVar.Text.Trim();

			// The trimmed text is compared with the stored value untrimmed.
			if ( !returnCodeVar.Equals(((RunActivity) this.CurrentActivity).ReturnCodeVar) )
			{
				this.UpdateActivity(
					this.GetPropertyDescriptor("ReturnCodeVar"),
					returnCodeVar);
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Refeshes the validation errors for the current user interface elements.
		/// </summary>
		/// <param name="errors"></param>
		public override void UpdateValidationErrors(ValidationErrorCollection errors)
		{
			// Error number 50 goes to the return code editor; every other number, 100 and 200
			// included, goes to the program editor. Both lists are passed on even when empty.
			List<string> programErrors = new List<string>();
			List<string> returnCodeVarErrors = new List<string>();

			foreach( ValidationError error in errors )
			{
				switch( error.ErrorNumber )
				{
					case 50:
						returnCodeVarErrors.Add(error.ErrorText);
						continue;

					case 100:
					case 200:
						programErrors.Add(error.ErrorText);
						continue;

					default:
						programErrors.Add(error.ErrorText);
						continue;
				}				
			}

			SetControlErrors(programErrors, this.beProgram);
			SetControlErrors(returnCodeVarErrors, this.teReturnCodeVar);
		}

		#endregion
	}
}
