/*
 * Shows a modal dialog where the user picks a code entry point, fills in its parameter values and
 * reviews a generated startup script, then returns a DebugStart describing what to debug or run.
 * The static entry points RunStart and DebugStart set the shared isDebug mode, build a fresh
 * control, fill its list through the PopulateAndSelect methods, and show or skip the dialog. On
 * acceptance, bind variable values and any manually edited script are saved per context, and the
 * result is kept as the default for the next call. Selecting a list item calls ChangeTrl, which
 * loads the parameters and regenerates the script through the debug callback or the run block,
 * depending on the mode. Parameter edits regenerate the script unless the user keeps manual
 * changes, and the TextChanging handler asks before the first manual edit and swaps the grid and
 * editor colours.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Drawing;
using ActiproSoftware.SyntaxEditor;
using NJFLib.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using DevExpress.XtraEditors;
using Quest.Toad.Db;
using Quest.Toad.Map;
using System.Threading;
using Quest.Toad.Editor;
using Quest.Toad.Help;

namespace Quest.Toad.Debugger {

	public sealed class DebugStartControl : Quest.Toad.Controls.BaseUserControl {
		/// <summary>
		/// Shared by every instance and by the nested form; each entry point sets it before
		/// building the control, so it chooses the dialog title, the trace checkbox and which
		/// script generator ChangeTrl and parameter changes use.
		/// </summary>
		private static bool isDebug = true;
		#region Nested type: DebugForm

		/// <summary>
		/// Modal host that holds the start control and a button panel, adding a trace checkbox to
		/// the panel in debug mode.
		/// </summary>
		private sealed class DebugForm : BaseModalForm {
			private CheckEdit enableTrace;
			
			private DebugStartControl _debugControl;

			public bool EnableTrace {
				// False when the checkbox was never created (run mode), so run starts never ask
				// for tracing.
				get { return enableTrace != null && enableTrace.Checked; }
			}

			public DebugForm(DebugStartControl control) {
				_debugControl = control;
				ButtonPanelControl panel = new ButtonPanelControl();

				// Reads the static _connectionType, which is assigned only in RunStart from the
				// first available TRL; the two DB2 types get the extra Send to Editor button.
				if (DebugStartControl.IsDB2(_connectionType)) {
					panel.ButtonType = ButtonPanelType.SendToEditorOkCancelHelp;
				} else {
					panel.ButtonType = ButtonPanelType.OkCancelHelp;
				}
				
				panel.HelpButtonClick += panel_HelpButtonClick;
				panel.SendToEditorButtonClick += new EventHandler(panel_SendToEditorButtonClick);

				if (isDebug) {
					Text = Global.GetString(typeof(DebugStartControl), "Debugger Start Parameters");

					enableTrace = new CheckEdit();
					enableTrace.Text = Global.GetString(typeof(DebugStartControl), "Collect debug trace");
					
					enableTrace.Parent = panel;
					// Centres the checkbox vertically in the panel at a fixed width of 150.
					enableTrace.Bounds = new Rectangle(8, (panel.Height - enableTrace.Height) / 2, 150, Height);

					if (MapValidation.IsValidFreeware(Global.CurrentConnection)) {
						enableTrace.Enabled = false;
					}
				}
				else {
					Text = Global.GetString(typeof(DebugStartControl), "Start Parameters");
				}

				FormBorderStyle = FormBorderStyle.Sizable;
				this.Size = new Size(640, 480);
				
				Controls.Add(control);
				Controls.Add(panel);

				this.helpTopicProvider.SetHelpTopic(this, "Debugger\\Set_Start_Parameters.htm");
			}

			private void panel_HelpButtonClick(object sender, EventArgs e) {
				HelpSystem.ShowContextHelp(true);
			}

			private void panel_SendToEditorButtonClick(object sender, EventArgs e) {
				// Sends the preview text as it stands, including manual edits, to a new SQL
				// document.
				SqlDocument.NewSqlDocument().ReceiveSql(_debugControl.GetScript());
			}
		}
		#endregion

		#region Singleton

		private DebugStartControl() {
			InitializeComponent();
			// Resize scales the splitter panes by the ratio of the old size to the new one, so the
			// starting size must be known.
			lastSize = Size;

			// Attached for the control's lifetime and removed in Dispose; methods that set the
			// preview text in code detach it briefly, so the confirmation only appears for user
			// edits.
			this.previewEditorControl.Editor.Document.TextChanging += this.Document_TextChanging;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}

				this.previewEditorControl.Editor.Document.TextChanging -= this.Document_TextChanging;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugStartControl));
            this.trlSelectorList = new Quest.Toad.Controls.ToadListBoxControl();
            this.collapseTrlSelector = new NJFLib.Controls.CollapsibleSplitter();
            this.parameterControl = new Quest.Toad.Db.ParameterControl();
            this.collapsePreview = new NJFLib.Controls.CollapsibleSplitter();
            this.previewEditorControl = new Quest.Toad.Editor.EditorControl();
            ((System.ComponentModel.ISupportInitialize)(this.trlSelectorList)).BeginInit();
            this.SuspendLayout();
            // 
            // trlSelectorList
            // 
            this.trlSelectorList.AutoDragAndDrop = true;
            resources.ApplyResources(this.trlSelectorList, "trlSelectorList");
            this.helpTopicProvider.SetHelpFile(this.trlSelectorList, "");
            this.helpTopicProvider.SetHelpTopic(this.trlSelectorList, "");
            this.trlSelectorList.ItemHeight = 15;
            this.trlSelectorList.Name = "trlSelectorList";
            this.trlSelectorList.SelectedValueChanged += new System.EventHandler(this.trlSelectorList_SelectedValueChanged);
            // 
            // collapseTrlSelector
            // 
            this.collapseTrlSelector.AnimationDelay = 20;
            this.collapseTrlSelector.AnimationStep = 20;
            this.collapseTrlSelector.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapseTrlSelector.ControlToHide = this.trlSelectorList;
            this.collapseTrlSelector.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapseTrlSelector, "");
            this.helpTopicProvider.SetHelpTopic(this.collapseTrlSelector, "");
            this.collapseTrlSelector.HotColor = System.Drawing.Color.Lavender;
            resources.ApplyResources(this.collapseTrlSelector, "collapseTrlSelector");
            this.collapseTrlSelector.Name = "collapseTrlSelector";
            this.collapseTrlSelector.TabStop = false;
            this.collapseTrlSelector.UseAnimations = false;
            this.collapseTrlSelector.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // parameterControl
            // 
            this.parameterControl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("parameterControl.Appearance.BackColor")));
            this.parameterControl.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("parameterControl.Appearance.ForeColor")));
            this.parameterControl.Appearance.Options.UseBackColor = true;
            this.parameterControl.Appearance.Options.UseForeColor = true;
            this.parameterControl.CodeTrl = null;
            this.parameterControl.DirectionVisible = false;
            resources.ApplyResources(this.parameterControl, "parameterControl");
            this.parameterControl.EditableDataType = true;
            this.parameterControl.EditableDirection = false;
            this.parameterControl.EditableValue = true;
            this.helpTopicProvider.SetHelpFile(this.parameterControl, "");
            this.helpTopicProvider.SetHelpTopic(this.parameterControl, "");
            this.parameterControl.Name = "parameterControl";
            this.parameterControl.ParameterChanged += new System.EventHandler(this.parameterControl_ParameterChanged);
            // 
            // collapsePreview
            // 
            this.collapsePreview.AnimationDelay = 20;
            this.collapsePreview.AnimationStep = 20;
            this.collapsePreview.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsePreview.ControlToHide = this.previewEditorControl;
            resources.ApplyResources(this.collapsePreview, "collapsePreview");
            this.collapsePreview.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsePreview, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsePreview, "");
            this.collapsePreview.HotColor = System.Drawing.Color.Lavender;
            this.collapsePreview.Name = "collapsePreview";
            this.collapsePreview.TabStop = false;
            this.collapsePreview.UseAnimations = false;
            this.collapsePreview.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // previewEditorControl
            // 
            this.previewEditorControl.AllowDrop = true;
            this.previewEditorControl.AutoList = true;
            resources.ApplyResources(this.previewEditorControl, "previewEditorControl");
            this.previewEditorControl.EditorForm = null;
            this.previewEditorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.previewEditorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.previewEditorControl, "");
            this.previewEditorControl.HighPerformanceMode = false;
            this.previewEditorControl.Name = "previewEditorControl";
            this.previewEditorControl.ReadOnly = false;
            // 
            // DebugStartControl
            // 
            this.Controls.Add(this.parameterControl);
            this.Controls.Add(this.collapseTrlSelector);
            this.Controls.Add(this.collapsePreview);
            this.Controls.Add(this.previewEditorControl);
            this.Controls.Add(this.trlSelectorList);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Debugger\\Setting_Start_Parameters.htm");
            this.Name = "DebugStartControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DebugStartControl_Load);
            this.Resize += new System.EventHandler(this.DebugStartControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.trlSelectorList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

		private static bool IsDB2(String connectionType) {
			// Exact, case-sensitive comparison against the two type strings.
			return connectionType == "DB2" || connectionType == "DB2ZOS";
		}

		/// <summary>
		/// Run mode entry point; returns null when the dialog is cancelled, the chosen object fails
		/// with the marked exception, or no location is left.
		/// </summary>
		public static DebugStart RunStart(ITrl[] availableTrls) {
			isDebug = false;
			DebugStartControl control = InitializeControl();

			// With an empty array the value from the previous call stays in place.
			if (availableTrls.Length > 0) {
				_connectionType = availableTrls[0].Connection.Type;
			}

			using (BaseModalForm dialog = InitializeDialog(control)) {
				try {
					// Passing true turns off preselection of defaultRunStart and the default
					// fallback, so the first listed item is selected.
					PopulateAndSelectRunTrls(control, availableTrls, true);
				}
				catch (IgnoredException ie) {
					// ChangeTrlForRun shows its own error and then throws an IgnoredException
					// carrying the guidStr key; that case ends the call with null, and any other
					// IgnoredException is rethrown.
					if (ie.Data.Contains(guidStr)) {
						return null;
					}
					throw;
				}

				if (control.trlSelectorList.ItemCount == 0) {
					throw new InformationException(Global.GetString(typeof(DebugStartControl), "No available starting points"));
				}

				if (defaultRunStart != null && defaultRunStart == control.trlSelectorList.SelectedItem) {
					control.previewEditorControl.Editor.Text = defaultRunStart.Code;
				}

				// With prompt false, OkToRunPrompt may skip the dialog for a single entry point
				// that has no parameters.
				bool prompt = false;

				if (OkToRunPrompt(control, dialog, prompt)) {
					if (control.location == null || control.location.CodeTrl == null) {
						return null;
					}

					if (control.parameterControl.Variables != null) {
						Global.BindVariables.Update(control.location.CodeTrl, control.parameterControl.Variables);
					}

					String context = BindVariables.Context(control.location.CodeTrl);
					string script = control.previewEditorControl.Editor.Text;

					// An edited script is stored per context so ChangeTrlForRun restores it next
					// time; an unedited one clears any stored script so generated code is used
					// again.
					if (control.previewEditorControl.IsModified) {
						RunObjectSettings.Instance.StartCode[context] = script;
					}
					else {
						if (RunObjectSettings.Instance.StartCode.Contains(context)) {
							RunObjectSettings.Instance.StartCode.Remove(context);
						}
					}

					DebugStart res = new DebugStart(control.location.CodeTrl, control.location.Line, script, control.GetParametersForRunBlock());

					// Remembered so later run calls can preselect it.
					defaultRunStart = res;
					bool isOracle = TrlParser.GetScheme(res.CodeTrl) == "oracle";

					return res;
				}
			}

			return null;
		}

		private static bool OkToRunPrompt(DebugStartControl control, BaseModalForm dialog, bool prompt) {
			// Short-circuits: the dialog is shown only if prompt is true, the list has more than
			// one item, or the grid has rows. Example: prompt false, one item, zero rows gives
			// true without showing the dialog.
			return (!prompt && control.trlSelectorList.Items.Count == 1 &&
				   control.parameterControl.Variables.Rows.Count == 0) || dialog.ShowDialog(Global.MainForm) == DialogResult.OK;
		}

		/// <summary>
		/// Debug mode entry point. prompt forces the dialog; select marks a choice of start point
		/// in a package spec, which turns off preselection and stops the result from becoming the
		/// default.
		/// </summary>
		public static DebugStart DebugStart(ITrl[] availableTrls, ITrl caretTrl, Boolean prompt, Boolean select) {
			isDebug = true;

			// Without prompt, a reusable default is returned directly if some available TRL
			// matches it by connection and location; a caretTrl limits the candidates to TRLs at
			// the caret location.
			if (!prompt && defaultDebugStart != null && defaultDebugStart.AllowDefaultStart) {
				// Trying to just accept the default, need to make sure the default is in the list.
				foreach (ITrl at in availableTrls) {
					if (caretTrl == null || at.Location == caretTrl.Location) {
						if (at.Connection == defaultDebugStart.CodeTrl.Connection && at.Location == defaultDebugStart.CodeTrl.Location) {
							// We found what we are looking for, so just return the default.
							return defaultDebugStart;
						}
					}
				}
			}

			DebugStartControl control = InitializeControl();

			using (DebugForm dialog = InitializeDialog(control)) {
				// True when any listed entry has a TRIGGER or TABLE-TRIGGER parser type; when
				// prompt is false this value becomes the prompt flag, so triggers always show the
				// dialog.
				bool noStartPointsInPackageSpec = PopulateAndSelectCodeTrls(control, availableTrls, caretTrl, select);

				if (control.trlSelectorList.ItemCount == 0) {
					throw new InformationException(Global.GetString(typeof(DebugStartControl), "No available starting points for debugging"));
				}

				if (defaultDebugStart != null && defaultDebugStart == control.trlSelectorList.SelectedItem) {
					control.previewEditorControl.Editor.Text = defaultDebugStart.Code;
					control.previewEditorControl.IsModified = false;
				}

				if (OkToRunPrompt(control, dialog, prompt ? true : noStartPointsInPackageSpec)) {

					if (control.location == null || control.location.CodeTrl == null) {
						return null;
					}

					if (control.parameterControl.Variables != null) {
						Global.BindVariables.Update(control.location.CodeTrl, control.parameterControl.Variables);
					}

					string context = BindVariables.Context(control.location.CodeTrl);
					string script = control.previewEditorControl.Editor.Text;

					if (control.previewEditorControl.IsModified) {
						DebuggerSettings.Instance.StartCode[context] = script;
					}
					else {
						if (DebuggerSettings.Instance.StartCode.Contains(context)) {
							DebuggerSettings.Instance.StartCode.Remove(context);
						}
					}

					IDataParameter[] pars = control.GetParametersForRunBlock();

					DebugStart res = new DebugStart(control.location.CodeTrl, control.location.Line, script, pars);
					
					// Always false when the form has no checkbox.
					res.Trace = dialog.EnableTrace;

					// We must NOT use the default, if we are selecting a package spec to await a startup group entry.
					if (!select) {
						defaultDebugStart = res;
						// DB2 defaults are still stored but marked not reusable, so the shortcut
						// at the top of this method never returns them and the dialog appears
						// again.
						if (IsDB2(defaultDebugStart.CodeTrl.Connection.Type)) {
							defaultDebugStart.AllowDefaultStart = false;
						}
					}

					return res;
				}
			}

			return null;
		}

		public static DebugStart DebugStart(ITrl[] availableTrls, ITrl caretTrl, Boolean prompt) {
			return DebugStart(availableTrls, caretTrl, prompt, false);
		}

		private static DebugStartControl InitializeControl() {
			// The nested initializer sets SplitType on the editor that already exists inside
			// previewEditorControl rather than replacing it.
			return new DebugStartControl
				{
						Dock = DockStyle.Fill,
						previewEditorControl = {
								Editor = {
										SplitType = SyntaxEditorSplitType.None
								}
						}
				};
		}

		/// <summary>
		/// Used by the form's Send to Editor button.
		/// </summary>
		public string GetScript() {
			return previewEditorControl.Editor.Text;
		}

		private static DebugForm InitializeDialog(DebugStartControl control) {
			return new DebugForm(control);
		}

		/// <summary>
		/// Selects a TRL.
		/// </summary>
		/// <param name="control">The control that will to the selecting</param>
		/// <param name="availableTrls">The TRLs that are available for selecting from</param>
		/// <param name="caretTrl">The TRL that currently has a focus</param>
    /// <param name="select">Indicates whether this is a call for a selection of a debugging starting point rather than running of a code.</param>
    /// <returns>Whether any of the listed code objects is a trigger.</returns>
  	private static bool PopulateAndSelectCodeTrls(DebugStartControl control, ITrl[] availableTrls, ITrl caretTrl, bool select) {
      // Trigger flag returned to DebugStart.
      bool res = false;
      	foreach (ITrl trl in new IterIsolate(availableTrls)) {
				ITrlCodeEntryPoints codeEntry = trl as ITrlCodeEntryPoints;
				// Containers contribute their child entry points, but only children not already in
				// availableTrls by location or equality, so a TRL listed directly is not added
				// twice.
				if (codeEntry != null) {
					TrlCollection children = codeEntry.GetChildEntries();

					foreach (ITrl childTrl in children) {
						TrlObjectHolder entry = new TrlObjectHolder(childTrl);

						if (!ContainsTrl(availableTrls, childTrl)) {
							control.trlSelectorList.Items.Add(entry);
                              if (childTrl.Parser.Type == "TRIGGER" || childTrl.Parser.Type == "TABLE-TRIGGER") {
                                 res = true;
                              }
							// A caret match takes priority over a default match; unlike the
							// plain-code branch below, the default match here does not require
							// caretTrl to be null.
							if (!select && caretTrl != null && childTrl.Location == caretTrl.Location) {
								control.trlSelectorList.SelectedItem = entry;
							}
							else if (!select && defaultDebugStart != null &&
											   childTrl.Location == defaultDebugStart.CodeTrl.Location) {
								control.trlSelectorList.SelectedItem = entry;
							}
						}
					}
				}
				else {
					// Non-container TRLs are listed only when they implement ITrlCode; others are
					// ignored.
					if (trl is ITrlCode) {
              		if (trl.Parser.Type == "TRIGGER" || trl.Parser.Type == "TABLE-TRIGGER") {
                        res = true;
                     }

						TrlObjectHolder entry = new TrlObjectHolder(trl);
						int id = control.trlSelectorList.Items.Add(entry);
						
						if (!select && caretTrl != null && trl.Location == caretTrl.Location) {
							control.trlSelectorList.SelectedIndex = id;
						}
						else if (!select && caretTrl == null && defaultDebugStart != null && trl.Equals(defaultDebugStart.CodeTrl)) {
							control.trlSelectorList.SelectedIndex = id;
						}
					}
				}
			}

			// When nothing is selected and select is false, the default is appended and selected
			// if the list is empty or the first available TRL shares its connection. Example: an
			// empty list with an earlier default leaves the default as the only item, so the count
			// check in DebugStart passes. Otherwise the first item is selected.
			if (control.trlSelectorList.SelectedItem == null) {
				if (!select && defaultDebugStart != null) {
					if (control.trlSelectorList.ItemCount == 0 ||
						availableTrls[0].Connection == defaultDebugStart.CodeTrl.Connection) {
						TrlObjectHolder entry = new TrlObjectHolder(defaultDebugStart.CodeTrl);
						control.trlSelectorList.Items.Add(entry);
						control.trlSelectorList.SelectedItem = entry;
						return res;
					}	
				}

				if (control.trlSelectorList.ItemCount > 0) {
					control.trlSelectorList.SelectedIndex = 0;
				}
			}

			return res;
		}

		/// <summary>
		/// Matches by Location using the == operator, or by Equals on the TRL itself.
		/// </summary>
		private static bool ContainsTrl(ITrl[] list, ITrl trl) {
			foreach (ITrl t in list) {
				if (t.Location == trl.Location || t.Equals(trl)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Run mode counterpart of PopulateAndSelectCodeTrls; children are shown under their scheme
		/// object name, and triggers are not detected.
		/// </summary>
		private static void PopulateAndSelectRunTrls(DebugStartControl control, ITrl[] availableTrls, Boolean select) {
			foreach (ITrl trl in availableTrls) {
				ITrlCodeEntryPoints codeEntry = trl as ITrlCodeEntryPoints;
				if (codeEntry != null) {
					TrlCollection children = codeEntry.GetChildEntries();

					foreach (ITrl childTrl in children) {
						if (!ContainsTrl(availableTrls, childTrl)) {
							String name = TrlScheme.ObjectName(childTrl);
							TrlDisplayHolder entry = new TrlDisplayHolder(childTrl, name);
							control.trlSelectorList.Items.Add(entry);

							if (!select && defaultRunStart != null && childTrl.Location == defaultRunStart.CodeTrl.Location) {
								control.trlSelectorList.SelectedItem = entry;
							}
						}
					}
				}
				else {
					if (trl is ITrlCode) {
						TrlObjectHolder holder = new TrlObjectHolder(trl);
						control.trlSelectorList.Items.Add(holder);

						if (!select && defaultRunStart != null && trl.Equals(defaultRunStart.CodeTrl)) {
							control.trlSelectorList.SelectedItem = holder;
						}
					}
				}
			}

			if (control.trlSelectorList.SelectedItem == null) {
				if (!select && defaultRunStart != null) {
					if (control.trlSelectorList.ItemCount == 0 ||
						availableTrls[0].Connection == defaultRunStart.CodeTrl.Connection) {
						TrlObjectHolder entry = new TrlObjectHolder(defaultRunStart.CodeTrl);
						control.trlSelectorList.Items.Add(entry);
						control.trlSelectorList.SelectedItem = entry;
						return;
					}
				}

				if (control.trlSelectorList.ItemCount > 0) {
					control.trlSelectorList.SelectedIndex = 0;
				}
			}
		}

		private System.ComponentModel.Container components;
		private CollapsibleSplitter collapsePreview;
		private ToadListBoxControl trlSelectorList;
		private CollapsibleSplitter collapseTrlSelector;
		private ParameterControl parameterControl;
		private EditorControl previewEditorControl;
		private Size lastSize;
		private static DebugStart defaultDebugStart;
		private static DebugStart defaultRunStart;
		private CodeLocation location;
		private static String _connectionType;
		private IDataParameter[] _allParameters;

		private bool isSavedParameter;
		private bool isSavedEditor;
		private BackgroundFill savedFill;
		private Color savedRowColor;
		private Color savedEmptyColor;

		private void trlSelectorList_SelectedValueChanged(object sender, EventArgs e) {
			// Only TrlHolder items change the target; any other selected value is ignored.
			if (trlSelectorList.SelectedItem is TrlHolder) {
				ChangeTrl(((TrlHolder)trlSelectorList.SelectedItem).Trl);
			}
		}

		private void ChangeTrl(ITrl trl) {
			location = new CodeLocation(trl, 0);
			// Batch SQL and the db2 scheme (compared case-insensitively) get a read-only preview
			// and non-editable data types; the else branch resets only ReadOnly, so
			// EditableDataType stays false once set on this control.
			if ((trl is BatchSQLTrl) || String.Compare(TrlParser.GetScheme(location.CodeTrl), "db2", true) == 0) {
				this.previewEditorControl.ReadOnly = true;
				this.previewEditorControl.Editor.UseDisabledRenderingForReadOnlyMode = true;
				this.parameterControl.EditableDataType = false;
			}
			else {
				this.previewEditorControl.ReadOnly = false;
			}

			parameterControl.Connection = trl.Connection;
			parameterControl.CodeTrl = trl;

			// Run mode takes its own path; the rest of this method is debug only.
			if (!isDebug) {
				ChangeTrlForRun(trl);
				return;
			}

			try {
				// The full list, including output parameters, is kept so GetParametersForRunBlock
				// can pass outputs to the generator even though the grid does not show them.
				IDataParameter[] allpars = DebugClient.CallbackParameters(location);

				_allParameters = allpars;

				IDataParameter[] pars = allpars.Where(p => p.Direction != ParameterDirection.Output).ToArray();

				parameterControl.Variables = Global.BindVariables.Filtered(trl, pars);

				String context = BindVariables.Context(trl);

				previewEditorControl.Editor.Document.Language = EditorLanguages.GetDefaultLanguage();

				// Detached so the generated or restored text does not trigger the edit prompt; the
				// finally block reattaches it even if generation throws.
				previewEditorControl.Editor.Document.TextChanging -= this.Document_TextChanging;
				try {
					if (DebuggerSettings.Instance.StartCode.Contains(context)) {
						previewEditorControl.Editor.Text = (String)DebuggerSettings.Instance.StartCode[context];

						// Restored manual code counts as modified, so a later parameter change
						// asks before overwriting it.
						previewEditorControl.IsModified = true;
					}
					else {
						previewEditorControl.Editor.Text = DebugClient.DefaultCallback(location,
								GetParametersForRunBlock());
						previewEditorControl.IsModified = false;
					}
				}
				finally {
					previewEditorControl.Editor.Document.TextChanging += this.Document_TextChanging;
				}
			}
			catch (Exception e) {
				// On failure the reason is shown as plain text, the preview is locked, the grid is
				// cleared and location is nulled, so the entry points return null after the
				// exception is handled.
				previewEditorControl.Editor.Document.Language = SyntaxLanguage.PlainText;
				previewEditorControl.Editor.Document.TextChanging -= this.Document_TextChanging;
				previewEditorControl.Editor.Text = Global.GetString(typeof(DebugStartControl), "The selected object is not valid for debugging.") + "\r\n" + e.Message;
				previewEditorControl.Editor.Document.TextChanging += this.Document_TextChanging;

				collapsePreview.Expand();
				parameterControl.Variables = null;
				previewEditorControl.ReadOnly = true;
				previewEditorControl.Editor.UseDisabledRenderingForReadOnlyMode = true;
				location = null;

				throw new InformationException(SystemIcons.Error, Global.GetString(typeof(DebugStartControl), "The selected object is not valid for debugging."),
						e.Message);
			}
		}

		/// <summary>
		/// Key placed in an IgnoredException's Data by ChangeTrlForRun and checked in RunStart;
		/// only whether the key is present matters, and its value is null.
		/// </summary>
		private const string guidStr = "{FB2000E7-C313-4f6c-AAE3-586E842DCA27}";

		/// <summary>
		/// The outer finally reattaches the TextChanging handler whether setup succeeds or the
		/// error path throws.
		/// </summary>
		private void ChangeTrlForRun(ITrl trl) {
			previewEditorControl.Editor.Document.TextChanging -= this.Document_TextChanging;
			try {
				try {
					String context = BindVariables.Context(trl);

					RunParameterInfo[] rpi = ((Quest.Toad.Db.Connection)trl.Connection).GetRunParameters(trl);
					// All parameters, including outputs, for use by GetParametersForRunBlock; the
					// grid below receives only non-output ones.
					_allParameters = rpi.Select(pi => pi.Parameter).ToArray();

					RunParameterInfo[] pars = rpi.Where(p => p.Parameter.Direction != ParameterDirection.Output).ToArray();

					parameterControl.Variables = Global.BindVariables.Filtered(trl, pars);

					if (RunObjectSettings.Instance.StartCode.Contains(context)) {
						previewEditorControl.Editor.Text = (String)RunObjectSettings.Instance.StartCode[context];
						previewEditorControl.IsModified = true;
					}
					else {
						IDataParameter[] plist = GetParametersForRunBlock();
						previewEditorControl.Editor.Text =
							((Quest.Toad.Db.Connection)trl.Connection).GetRunBlock(location.CodeTrl, plist);
						previewEditorControl.IsModified = false;
					}
				}
				catch (Exception e) {
					// The error is shown here, so the rethrow is an IgnoredException marked with
					// guidStr rather than an InformationException.
					ConfirmationForm.Show(Confirmations.InvalidDebugObject, ConfirmationButtons.OK, SystemIcons.Error,
							Global.GetString(typeof(DebugStartControl), "Invalid object for running"),
							Global.GetString(typeof(DebugStartControl), "The selected object is not valid."), null,
              				e.Message);
					location = null;
					throw new Quest.Toad.Exceptions.IgnoredException("Error message has been shown.") {Data = {
						{guidStr, null}
					}};
				}
			}
			finally {
				previewEditorControl.Editor.Document.TextChanging += this.Document_TextChanging;
			}
		}

		/// <summary>
		/// Runs through BeginInvoke after a cancelled edit; clearing the flag first lets
		/// ParameterChanged regenerate the script without asking.
		/// </summary>
		private void RevokeEdit() {
			previewEditorControl.IsModified = false;
			parameterControl_ParameterChanged(null, null);
		}

		private void parameterControl_ParameterChanged(object sender, EventArgs e) {
			// If the script was edited by hand, the user decides: No keeps the manual script and
			// the grid values do not reach it.
			if (previewEditorControl.IsModified &&
					ConfirmationForm.Show(Confirmations.DebugStartCodeChanged, ConfirmationButtons.NoYes,
							Global.GetString(typeof(DebugStartControl), "Startup code changed"),
							Global.GetString(typeof(DebugStartControl), "You have changed your startup code manually.\nDo you want to apply new parameters and lose your manual changes?")) == DialogResult.No) {
				return;
			}

			previewEditorControl.Editor.Document.TextChanging -= this.Document_TextChanging;
			if (isDebug) {
				previewEditorControl.Editor.Text = DebugClient.DefaultCallback(location, GetParametersForRunBlock());
			}
			else {
				IDataParameter[] parameters = GetParametersForRunBlock();
				previewEditorControl.Editor.Text =
							((Quest.Toad.Db.Connection)location.CodeTrl.Connection).GetRunBlock(location.CodeTrl, parameters);
			}
			previewEditorControl.IsModified = false;
			previewEditorControl.Editor.Document.TextChanging += this.Document_TextChanging;
			// Called with null arguments to refresh colours only, which takes its unmodified
			// branch.
			Document_TextChanging(null, null);
		}

		/// <summary>
		/// Copies each grid value by name onto the matching entry in _allParameters, including
		/// outputs not shown in the grid, then replaces _allParameters with clones and returns that
		/// same array. Example: stored {A in, B out} and grid {A=5} give clones of A=5 and an
		/// unchanged B. Without stored parameters the grid's own array is returned.
		/// </summary>
		private IDataParameter[] GetParametersForRunBlock() {
			IDataParameter[] pars = parameterControl.GetParameters();

			if (_allParameters != null) {
				for (int j = 0; j < _allParameters.Length; j++) {
					IDataParameter parameter = _allParameters[j];

					IDataParameter existing = pars.FirstOrDefault(p => p.ParameterName == parameter.ParameterName);
					if (existing != null) {
						parameter.Value = existing.Value;
					}
				}

				// Every stored parameter must implement ICloneable, otherwise the cast throws
				// InvalidCastException.
				pars = _allParameters = _allParameters
							.Select(sqlPar => ((ICloneable)sqlPar).Clone())
							.Cast<IDataParameter>()
							.ToArray();
			}

			return pars;
		}

		private void DebugStartControl_Load(object sender, EventArgs e) {
			// With a single entry point the list pane is collapsed and its splitter hidden.
			if (trlSelectorList.Items.Count == 1) {
				collapseTrlSelector.Collapse();
				collapseTrlSelector.Visible = false;
			}
			// Null arguments set the initial colours without prompting.
			Document_TextChanging(null, null);
			parameterControl.FocusFirstValue();
		}

		private void DebugStartControl_Resize(object sender, EventArgs e) {
			if (!collapsePreview.IsCollapsed) {
				// Keeps the pane proportional. Example: previous height 400, preview 100, new
				// height 600 gives a ratio of 0.25 and a preview of 150. Math.Max keeps at least 1
				// pixel.
				Double ratio = (Double)previewEditorControl.Height / (Double)lastSize.Height;

				previewEditorControl.Height = Math.Max((int)(ratio * Height), 1);
			}
			if (!collapseTrlSelector.IsCollapsed) {
				Double ratio = (Double)trlSelectorList.Width / (Double)lastSize.Width;

				trlSelectorList.Width = Math.Max((int)(ratio * Width), 1);
			}

			// Updated last, so the next resize measures its ratio against this size.
			lastSize = Size;
		}

		/// <summary>
		/// A null e means a colour refresh only. A real edit to an unmodified script asks first;
		/// answering No cancels the edit and queues RevokeEdit to run after this event finishes.
		/// </summary>
		private void Document_TextChanging(object sender, DocumentModificationEventArgs e) {
			if (!previewEditorControl.IsModified && e != null) {
				if (ConfirmationForm.Show(Confirmations.DebugStartCodeChanging, ConfirmationButtons.YesNo,
						Global.GetString(typeof(DebugStartControl), "Changing startup code"),
						Global.GetString(typeof(DebugStartControl), "Manual changes to startup code will not update the parameter values in the grid.\nDo you want to continue with manual changes?")) == DialogResult.No) {
					e.Cancel = true;
					Global.BeginInvoke(new ThreadStart(RevokeEdit));
					return;
				}

				// The grid's original colours are saved only once, so greying them later cannot
				// overwrite the saved values.
				if (!isSavedParameter) {
					savedRowColor = parameterControl.GridView.Appearance.Row.BackColor;
					savedEmptyColor = parameterControl.GridView.Appearance.Empty.BackColor;
					isSavedParameter = true;
				}

				// Make parameter panel look disabled
				if (isSavedEditor && previewEditorControl.Editor.Renderer is VisualStudio2005SyntaxEditorRenderer) {
					((VisualStudio2005SyntaxEditorRenderer)previewEditorControl.Editor.Renderer).TextAreaBackgroundFill = savedFill;
				}
				
				parameterControl.GridView.Appearance.Empty.BackColor = SystemColors.Control;
				parameterControl.GridView.Appearance.Row.BackColor = SystemColors.Control;
			}
			else {
				// The editor's normal fill is saved the first time this branch runs, before it is
				// replaced with the disabled fill below.
				if (!isSavedEditor) {
					if (previewEditorControl.Editor.Renderer is VisualStudio2005SyntaxEditorRenderer) {
						savedFill = ((VisualStudio2005SyntaxEditorRenderer)previewEditorControl.Editor.Renderer).TextAreaBackgroundFill;
					}
					isSavedEditor = true;
				}

				if (isSavedParameter) {
					parameterControl.GridView.Appearance.Row.BackColor = savedRowColor;
					parameterControl.GridView.Appearance.Empty.BackColor = savedEmptyColor;
				}

				if (previewEditorControl.Editor.Renderer is VisualStudio2005SyntaxEditorRenderer) {
					((VisualStudio2005SyntaxEditorRenderer)previewEditorControl.Editor.Renderer).TextAreaBackgroundFill = ((VisualStudio2005SyntaxEditorRenderer)previewEditorControl.Editor.Renderer).TextAreaDisabledBackgroundFill;
				}
			}
		}
	}
}
