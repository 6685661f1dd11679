/*
 * Lets a workflow activity's SQL be edited either inline in the editor or as a linked file path,
 * and writes edits back to the activity by reflection on properties named LinkFile, SqlScript,
 * SqlScriptEmbed and Connection. Each edit in the editor restarts a one-shot timer, and when it
 * fires the IntervalExpired handler compares the editor text with SqlScript, stores it and raises
 * SQLWasChanged. The file combo has its own interval event that stores the path while linked.
 * CurrentActivity must be set before LoadActivityValues, which detaches the write-back handlers
 * and zeroes the intervals while it fills the controls so loading does not write back.
 */
#region using .....

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities {
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using Gui.Confirmations;
	using MasterDetail;
	using Settings;
	using ProjectManager;
	using System.Windows.Forms;
	using System.Reflection;
	using Editor;
	using ActiproSoftware.SyntaxEditor;
	using Quest.Toad.Automation;
	using Util;

	#endregion

	/// <summary>
	/// Entry control for activities that hold a database connection and a SQL script.
	/// </summary>
	public partial class BaseSQLEntryControl : BaseEntryControl {
		#region Attributes
		/// <summary>
		/// Shared by every instance: saved when inline SQL is written back and applied to the caret
		/// at the end of LoadActivityValues, so the position carries into the next control that
		/// loads.
		/// </summary>
		private static int caretOffset = 0;

		/// <summary>
		/// One-shot debounce timer. The edit, Leave and callback paths each take it with
		/// Interlocked.Exchange, so whichever gets it first is the one that disposes it.
		/// </summary>
		[NonSerialized]
		private System.Threading.Timer timer;
		/// <summary>
		/// Debounce delay in milliseconds; at 0, edits dispose any pending timer and start no new
		/// one.
		/// </summary>
		private int interval;
		#endregion

		#region "Event doubling"
		/// <summary>
		/// Private event raised from the timer callback; the constructor subscribes
		/// ecSqlText_IntervalExpired to it.
		/// </summary>
		private EventHandler intervalExpired;
		private event EventHandler IntervalExpired {
			add {
				intervalExpired = (EventHandler)Delegate.Combine(intervalExpired, value);
			}
			remove {
				intervalExpired = (EventHandler)Delegate.Remove(intervalExpired, value);
			}
		}

		private SQLChanged sqlChanged;
		/// <summary>
		/// Raised with the new inline text after it has been stored in the activity.
		/// </summary>
		public event SQLChanged SQLWasChanged {
			add {
				sqlChanged = (SQLChanged)Delegate.Combine(sqlChanged, value);
			}
			remove {
				sqlChanged = (SQLChanged)Delegate.Remove(sqlChanged, value);
			}
		}

		private ConnectionChanged connectionChanged;
		/// <summary>
		/// Hides the base event with new, so handlers added through a BaseEntryControl reference go
		/// to the base event, not this one; this one relays the connection combo's changes through
		/// ConnChanged.
		/// </summary>
		public new event ConnectionChanged connChanged {
			add {
				connectionChanged = (ConnectionChanged)Delegate.Combine(connectionChanged, value);
			}
			remove {
				connectionChanged = (ConnectionChanged)Delegate.Remove(connectionChanged, value);
			}
		}
		#endregion

		public BaseSQLEntryControl() {
			InitializeComponent();

			// Leave gets two handlers in this order: the first disposes any pending timer so it
			// cannot fire later, the second writes the text back at once.
			DBConnectionComboBox.connChanged += new Workflow.Activities.ConnectionChanged(this.ConnChanged);
			ecSqlText.Editor.DocumentTextChanged += Editor_DocumentTextChanged_Internal;
			IntervalExpired += ecSqlText_IntervalExpired;
			ecSqlText.Editor.Leave += ecSqlText_Editor_Leave_Internal;
			ecSqlText.Editor.Leave += ecSqlText_IntervalExpired;
			DBConnectionComboBox.Focus();
		}

		/// <summary>
		/// Needs CurrentActivity to be set. With no LinkFile property on the activity, the checkbox
		/// and editor text are left as they were.
		/// </summary>
		public override void LoadActivityValues() {
			this.ecSqlText.Connection = this.DBConnectionComboBox.Connection;
			DBConnectionComboBox.CurrentActivity = this.CurrentActivity;
			PropertyInfo p = this.CurrentActivity.GetType().GetProperty("LinkFile");

			// Leave write-back is detached and the interval zeroed so text set during loading
			// neither schedules a timer nor writes back; both are restored at the end.
			ecSqlText.Editor.Leave -= ecSqlText_IntervalExpired;
			this.interval = 0;

			this.cmbeeSqlFile.IntervalExpired -= cmbeeSqlFile_IntervalExpired;
			this.cmbeeSqlFile.Interval = 0;
			if(p != null) {
				this.chkeLinkFile.Enabled = true;
				// The handler is detached around setting Checked so loading does not run
				// chkeLinkFile_CheckedChanged, which would overwrite SqlScript.
				this.chkeLinkFile.CheckedChanged -= this.chkeLinkFile_CheckedChanged;
				this.chkeLinkFile.Checked = (bool)p.GetValue(this.CurrentActivity, null);
				this.chkeLinkFile.CheckedChanged += this.chkeLinkFile_CheckedChanged;
				((RepositoryItemButtonEdit)cmbeeSqlFile.Properties).Buttons[0].Visible = ecSqlText.ReadOnly = chkeLinkFile.Checked;

				((RepositoryItemButtonEdit)cmbeeSqlFile.Properties).Buttons[3].Visible = !chkeLinkFile.Checked;

				// Button 0 (project file list) shows and the editor becomes read-only only when
				// linked; button 3 (preview) shows only when inline.
				p = this.CurrentActivity.GetType().GetProperty("SqlScript");
				if(p != null) {
					string sql = (string)p.GetValue(this.CurrentActivity, null);
					// Linked: SqlScript holds the file path, and the editor shows that file's SQL
					// when the file exists, otherwise nothing.
					if(this.chkeLinkFile.Checked) {
						this.cmbeeSqlFile.Text = this.cmbeeSqlFile.ToolTip = sql;
						this.ecSqlText.Editor.Text = File.Exists(sql) ? BindVariableCheck.GetSql(sql.Trim(), String.Empty) : string.Empty;
					} else {
						// Inline with embedded SQL on: SqlScriptEmbed wins unless it is blank; if
						// the activity has no such property, embeddedSql stays empty and SqlScript
						// is used.
						if(AutomationSettings.Instance.UseEmbeddedSQL) {
							string embeddedSql = string.Empty;
							p = this.CurrentActivity.GetType().GetProperty("SqlScriptEmbed");
							if(p != null) {
								embeddedSql = (string)p.GetValue(this.CurrentActivity, null);
							}
							sql = string.IsNullOrEmpty(embeddedSql.Trim()) ? sql : embeddedSql;
						}
						this.cmbeeSqlFile.Text = this.cmbeeSqlFile.ToolTip = string.Empty;
						this.ecSqlText.Editor.Text = sql;
					}
				} else {
					// An activity with LinkFile but no SqlScript gets an empty editor and combo.
					this.ecSqlText.Editor.Text = this.cmbeeSqlFile.Text = this.cmbeeSqlFile.ToolTip = string.Empty;
				}
			}

			// Restores the 1000 ms delays and handlers that the start of this method removed.
			this.cmbeeSqlFile.Interval = 1000;
			this.cmbeeSqlFile.IntervalExpired += cmbeeSqlFile_IntervalExpired;
			this.interval = 1000;
			ecSqlText.Editor.Leave += ecSqlText_IntervalExpired;
			ecSqlText.Editor.Caret.Offset = caretOffset;
		}

		public string Sql {
			get {
				return this.ecSqlText.Editor.Text;
			}
			set {
				this.ecSqlText.Editor.Text = value;
			}
		}

		/// <summary>
		/// Pause in milliseconds after typing before the SQL is written back; 0 while values load.
		/// </summary>
		public int Interval {
			get {
				return this.interval;
			}
			set {
				// Sets both the editor delay and the combo delay; a timer already pending still
				// fires after this is set to 0.
				this.interval = value;
				this.cmbeeSqlFile.Interval = value;
			}
		}

		/// <summary>
		/// Whether the "link SQL file" choice is offered (steps that keep their SQL only inline
		/// hide it).
		/// </summary>
		public bool ShowLinkSQLFile {
			get {
				return this.chkeLinkFile.Visible;
			}
			set {
				// The checkbox and file combo are shown or hidden together.
				this.chkeLinkFile.Visible = value;
				this.cmbeeSqlFile.Visible = value;
			}
		}

		/// <summary>
		/// The connection the SQL runs on, as the connection combo shows it.
		/// </summary>
		public Database.ConnectionDescription ConnDesc {
			get {
				return this.DBConnectionComboBox.ConnDesc;
			}
			set {
				this.DBConnectionComboBox.ConnDesc = value;
			}
		}

		/// <summary>
		/// Relays to subscribers of connChanged; does nothing when there are none.
		/// </summary>
		private void ConnChanged(Database.ConnectionDescription connDesc) {
			if(this.connectionChanged != null) {
				this.connectionChanged(connDesc);
			}
		}

		#region File Related Controls Functions

		/// <summary>
		/// The drop-down list is rebuilt each time the combo gets focus, and stays empty when
		/// settings are absent or the project manager is off; items are FileDescription, which
		/// SelectedValueChanged casts back.
		/// </summary>
		private void cmbeeSqlFile_Enter(object sender, EventArgs e) {
			cmbeeSqlFile.Properties.Items.Clear();
			if(AutomationSettings.Instance != null && AutomationSettings.Instance.UseProjectManager) {
				string[] availFiles = ProjectManagerControl.GetProjectFileList(new string[] { ".sql", ".tsm", ".tef" });
				foreach(string fileName in availFiles) {
					FileDescription fd = new FileDescription();
					fd.FileName = fileName;
					cmbeeSqlFile.Properties.Items.Add(fd);
				}
			}
		}

		#region SQL File Related Events
		/// <summary>
		/// Index 0, the drop-down, has no case here; 1 browses, 2 sends the SQL to an editor, 3
		/// previews.
		/// </summary>
		private void cmbeeSqlFile_ButtonClick(object sender, ButtonPressedEventArgs e) {
			switch(e.Button.Index) {
				case 1:
				using(OpenFileDialog ofd = new OpenFileDialog()) {
					if(this.chkeLinkFile.Checked) {
						ofd.Title = "Select SQL file to link";
					}
					else {
						ofd.Title = "Select SQL file to open";
					}
					ofd.DefaultExt = "sql";
					ofd.Filter = "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef|All files (*.*)|*.*";
					ofd.CheckFileExists = false;
					ofd.FileName = String.Empty;
					// With an empty combo the dialog opens in the last used folder, or else the
					// project manager folder; otherwise it starts on the current file.
					if(String.IsNullOrEmpty(this.cmbeeSqlFile.Text)) {
						if(!String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath)) {
							ofd.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
						}
						else {
							ofd.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
						}
					}
					else {
						ofd.FileName = this.cmbeeSqlFile.Text;
					}

					// The chosen folder is remembered and the file's SQL loaded into the editor in
					// both modes.
					if(ofd.ShowDialog() == DialogResult.OK) {
						string f = ofd.FileName.Trim();
						AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(f);
						this.ecSqlText.Editor.Text = BindVariableCheck.GetSql(f, String.Empty);

						if(this.chkeLinkFile.Checked) {
							// Linked: only the relative path goes into the combo;
							// cmbeeSqlFile_IntervalExpired later copies combo text into SqlScript.
							this.cmbeeSqlFile.Text = this.cmbeeSqlFile.ToolTip = UI.ToadFile.GenerateRelativePath(f);
						}
						else {
							// Inline: the loaded SQL is stored straight into SqlScript, then the
							// combo is cleared with its interval handler detached and zeroed so
							// the clearing raises nothing.
							PropertyInfo p = this.CurrentActivity.GetType().GetProperty("SqlScript");
							if(p != null) {
								p.SetValue(this.CurrentActivity, this.ecSqlText.Editor.Text, null);
							}

							this.cmbeeSqlFile.IntervalExpired -= cmbeeSqlFile_IntervalExpired;
							this.cmbeeSqlFile.Interval = 0;
							this.cmbeeSqlFile.Text = this.cmbeeSqlFile.ToolTip = string.Empty;
							this.cmbeeSqlFile.Interval = 1000;
							this.cmbeeSqlFile.IntervalExpired += cmbeeSqlFile_IntervalExpired;
						}
					}
				}
				break;
				// Linked mode opens the file itself, after warning if no path is set or the file
				// does not exist.
				case 2: //SQL File Edit
				if(this.chkeLinkFile.Checked) {
					if(String.IsNullOrEmpty(this.cmbeeSqlFile.Text)) {
						ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
              Global.GetString(typeof(BaseSQLEntryControl), "There is no SQL file to edit."), null, null);
						return;
					}
					if(!File.Exists(this.cmbeeSqlFile.Text)) {
            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
              Global.GetString(typeof(BaseSQLEntryControl), "This SQL file has not been created."), null, null);
						return;
					}
					Global.MainForm.OpenFile(this.cmbeeSqlFile.Text);
				}
				else {
					if(String.IsNullOrEmpty(this.ecSqlText.Editor.Text)) {
            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
              Global.GetString(typeof(BaseSQLEntryControl), "There is no SQL to edit."), null, null);
						return;
					}
					ISqlDocument sqlDoc = SqlDocument.NewSqlDocument();
					//If the SQL is an XQuery and we are in the Analyst let's send them the heterogeneous connection 
					if(Map.MapValidation.IsAnalystsApp()) {
						bool isComplete = false;
						if(Util.SqlCheck.CheckforXQuerySQL(this.ecSqlText.Editor.Text, this.ecSqlText.Editor.Text, ref isComplete)) {
							sqlDoc.SetConnection(Db.Provider.GetHeterogeneousConnection());
						}
					}
					sqlDoc.ReceiveSql(this.ecSqlText.Editor.Text);
				}
				break;
				case 3:
				//SQL File preview
				PropertyInfo p2 = this.CurrentActivity.GetType().GetProperty("Connection");
				if(p2 != null) {
					Database.DatabaseConnectionActivity databaseconnectionactivity = (Database.DatabaseConnectionActivity)p2.GetValue(this.CurrentActivity, null);
					PropertyInfo p3 = databaseconnectionactivity.GetType().GetProperty("DatabaseConnection", BindingFlags.NonPublic | BindingFlags.Instance);
					if(p3 != null) {
						Visualization.AddSQLForTableDialog psd = new Visualization.AddSQLForTableDialog((Db.Connection)p3.GetValue(databaseconnectionactivity, null));
						psd.Title = "Enter SQL Statement";
						psd.Sql = this.ecSqlText.Editor.Text;
						psd.AllowHeterogeneous = true;
						psd.PromptForBinds = true;
						if(psd.ShowDialog(null) == DialogResult.OK) {
							string theSQL = psd.Sql;
							// The editor is changed only when the dialog returns different text.
							if(!this.ecSqlText.Editor.Text.Equals(theSQL)) {
								this.ecSqlText.Editor.Text = theSQL;
							}
						}
					}
				}
				break;
			}
		}

		/// <summary>
		/// Wired to both the combo's interval expiry and its Leave; acts only when linked, writing
		/// the combo text to SqlScript when UpdateTextEditControl returns true for it and the
		/// stored value.
		/// </summary>
		private void cmbeeSqlFile_IntervalExpired(object sender, EventArgs e) {
			if(this.chkeLinkFile.Checked) {
				PropertyInfo p = this.CurrentActivity.GetType().GetProperty("SqlScript");
				string sSql = p != null ? (string)p.GetValue(this.CurrentActivity, null) : string.Empty;
				if(UpdateTextEditControl(cmbeeSqlFile, sSql)) {
					string sMessageSql = this.cmbeeSqlFile.Text;
					if(this.CurrentActivity.GetType().GetProperty("SqlScript") != null) {
						UpdateActivity(GetPropertyDescriptor("SqlScript"), sMessageSql);
					}
				}
			}
		}

		private void cmbeeSqlFile_SelectedValueChanged(object sender, EventArgs e) {
			string text = this.cmbeeSqlFile.Text;
			// Runs only when a list item is selected and the text has no folder part, e.g. "q.sql"
			// but not "sub\q.sql"; the text is then replaced by the item's FileName with the
			// interval handler detached, and its SQL loaded.
			if(this.cmbeeSqlFile.SelectedIndex >= 0 && text.Equals(Path.GetFileName(this.cmbeeSqlFile.Text))) {
				this.cmbeeSqlFile.IntervalExpired -= cmbeeSqlFile_IntervalExpired;
				this.cmbeeSqlFile.Interval = 0;
				this.cmbeeSqlFile.Text = (this.cmbeeSqlFile.Properties.Items[this.cmbeeSqlFile.SelectedIndex] as FileDescription).FileName;
				this.cmbeeSqlFile.Interval = 1000;
				this.cmbeeSqlFile.IntervalExpired += cmbeeSqlFile_IntervalExpired;
				this.ecSqlText.Editor.Text = BindVariableCheck.GetSql(this.cmbeeSqlFile.Text, String.Empty);
			}
		}

		/// <summary>
		/// Switching to inline copies the editor text into SqlScript; switching to linked clears
		/// SqlScript until a path is chosen. The editor keeps its text either way.
		/// </summary>
		private void chkeLinkFile_CheckedChanged(object sender, EventArgs e) {
			PropertyInfo p = this.CurrentActivity.GetType().GetProperty("LinkFile");
			if(p != null) {
				p.SetValue(this.CurrentActivity, this.chkeLinkFile.Checked, null);
				((RepositoryItemButtonEdit)cmbeeSqlFile.Properties).Buttons[0].Visible = ecSqlText.ReadOnly = chkeLinkFile.Checked;
				((RepositoryItemButtonEdit)cmbeeSqlFile.Properties).Buttons[3].Visible = !chkeLinkFile.Checked;

				p = this.CurrentActivity.GetType().GetProperty("SqlScript");
				if(p != null) {
					if(!this.chkeLinkFile.Checked) {
						p.SetValue(this.CurrentActivity, this.ecSqlText.Editor.Text, null);
					}
					else {
						p.SetValue(this.CurrentActivity, string.Empty, null);
					}
				}
				this.UpdateActivity();
			}
		}

		#endregion		

		#region SQL Text Related Functions
		
		/// <summary>
		/// For non-linked file commands, if the text of the editor and the SqlScript property aren't the same, 
		/// store the text in the SqlScript (and SqlScriptEmbed) property and raise SQLWasChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ecSqlText_IntervalExpired(object sender, EventArgs e) {
			if(!this.chkeLinkFile.Checked) {
				PropertyInfo p = this.CurrentActivity.GetType().GetProperty("SqlScript");
				string sSql = p != null ? (string)p.GetValue(this.CurrentActivity, null) : string.Empty;
				string sMessageSql = this.ecSqlText.Editor.Text;
				// Equal text stores nothing and raises nothing, so a Leave without edits has no
				// effect.
				if(!sMessageSql.Equals(sSql)) {
					caretOffset = this.ecSqlText.Editor.Caret.Offset;

					if(this.CurrentActivity.GetType().GetProperty("SqlScript") != null) {
						UpdateActivity(GetPropertyDescriptor("SqlScript"), sMessageSql);
					}

					//DevExpress Edit - Updating EmbeddingSQL
					if(this.CurrentActivity.GetType().GetProperty("SqlScriptEmbed") != null) {
						// SqlScriptEmbed gets the text only with embedded SQL on, otherwise an
						// empty string.
						UpdateActivity(GetPropertyDescriptor("SqlScriptEmbed"), AutomationSettings.Instance.UseEmbeddedSQL ? sMessageSql : string.Empty);
					}

					if(this.sqlChanged != null) {
						this.sqlChanged(sMessageSql);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Each edit disposes the pending timer and starts a new one, so it fires interval ms after
		/// the last edit: with 1000 ms and edits at 0 and 600 ms, it fires at 1600 ms.
		/// </summary>
		private void Editor_DocumentTextChanged_Internal(object sender, DocumentModificationEventArgs e) {
			System.Threading.Timer pending = Interlocked.Exchange(ref timer, null);
			if(pending != null) {
				// Dispose of the timer.
				pending.Dispose();
			}

			if(this.interval > 0) {
				// Create a timer that raises the Interval event after the specified interval of time.
				timer = new System.Threading.Timer(new TimerCallback(OnRaiseIntervalExpired), new EventArgs(), this.interval, Timeout.Infinite);
			}
		}

		/// <summary>
		/// This function is called when the timer expires.
		/// </summary>
		/// <param name="state">An EventArgs object representing the state.</param>
		private void OnRaiseIntervalExpired(Object state) {
			// Runs on a timer thread; returns when another path has already taken the timer.
			System.Threading.Timer expired = Interlocked.Exchange(ref timer, null);
			if(expired == null) {
				return;
			}

			// Dispose of the timer.
			expired.Dispose();

			EventHandler exp = this.intervalExpired;
			if(exp != null) {
				EventArgs eventArgs = state as EventArgs;
				// The handler is queued through Global.BeginInvoke, and only when
				// Global.InvokeRequired reports true.
				if(Global.InvokeRequired) {
					Global.BeginInvoke(exp, new object[] { this, eventArgs });
				}
			}
		}

		/// <summary>
		/// Stops a pending write-back; the Leave handler registered after this one stores the text
		/// itself.
		/// </summary>
		private void ecSqlText_Editor_Leave_Internal(object sender, EventArgs e) {
			System.Threading.Timer pending = Interlocked.Exchange(ref timer, null);
			if(pending != null) {
				//Stop the timer
				pending.Dispose();
			}
		}

		/// <summary>
		/// Only errors for SqlScript are collected, and they are shown on the file combo; errors
		/// for other properties are ignored here.
		/// </summary>
		public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors) {
			List<string> strList = new List<string>();
			foreach(System.Workflow.ComponentModel.Compiler.ValidationError e in errors) {
				switch(e.PropertyName) {
					case "SqlScript":
					strList.Add(e.ErrorText);
					break;
				}
			}
			SetControlErrors(strList, cmbeeSqlFile);
		}
		#endregion	
	}
}
