/*
 * Runs a find/replace dialog that does not block the rest of the application. On each button press
 * it copies the dialog's controls into a shared FindReplaceOptions object, passes that object to
 * an IFindReplaceSource for find, replace, replace-all or mark-all, and reports the outcome
 * through ConfirmationForm. The Source property follows the main form's active editor instead of
 * always using the stored source. Find and replace histories are kept in static lists: they are
 * loaded on Load and saved on Closing. Closing is cancelled and the form is hidden, so one
 * instance can be shown again with its state intact.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.Editor {
	public sealed class FindReplaceForm : BaseDialogForm {
		private IFindReplaceSource				source;
		private FindReplaceOptions				options;
		private DevExpress.XtraEditors.SimpleButton findButton;
		private Label findLabel;
		private DevExpress.XtraEditors.CheckEdit searchTypeCheckBox;
		private DevExpress.XtraEditors.CheckEdit matchCaseCheckBox;
		private DevExpress.XtraEditors.CheckEdit matchWholeWordCheckBox;
		private DevExpress.XtraEditors.CheckEdit searchUpCheckBox;
		private DevExpress.XtraEditors.SimpleButton replaceButton;
		private DevExpress.XtraEditors.SimpleButton replaceAllButton;
		private DevExpress.XtraEditors.SimpleButton markAllButton;
		private DevExpress.XtraEditors.SimpleButton closeButton;
		private Label				replaceWithLabel;
		private DevExpress.XtraEditors.CheckEdit							markWithCheckBox;
		private DevExpress.XtraEditors.ComboBoxEdit							cbFind;
		private DevExpress.XtraEditors.ComboBoxEdit							cbReplace;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ComboBoxEdit searchTypeDropDownList;
		private DevExpress.XtraEditors.CheckEdit SearchInSelectionCheckBox;
		private DevExpress.XtraEditors.CheckEdit SearchHiddenTextCheckBox;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Shared by every instance of the dialog. Load appends these items to the combo boxes, and
		/// Closing replaces them with the combo contents, so a new dialog sees the history as it
		/// stood at the last close.
		/// </summary>
		private static ArrayList findHistory = new ArrayList();
		private static ArrayList replaceHistory = new ArrayList();

		public IFindReplaceSource Source {
			get {
				// The redirect happens only when the active document is an EditorForm and the
				// stored source is an EditorControl; searches then go to that form's
				// EditorControl, so the dialog follows document switches. Any other source is
				// returned unchanged.
				var activeDocument = Global.MainForm.ActiveDocument;
				return activeDocument is EditorForm && source is EditorControl
					? ((EditorForm)activeDocument).EditorControl
					: source;
			}
			set { source = value; }
		}

		public FindReplaceForm(IFindReplaceSource source, FindReplaceOptions options) {
			this.InitializeComponent();
			TopMost = false;
			// An owned form stays above its owner without being TopMost over other applications.
			Owner = Global.MainForm;
			this.source = source;
			this.options = options;

			this.searchTypeDropDownList.SelectedIndex = 0;
			cbFind.Text = options.FindText;
			cbReplace.Text = options.ReplaceText;
			matchCaseCheckBox.Checked = options.MatchCase;
			matchWholeWordCheckBox.Checked = options.MatchWholeWord;
			searchUpCheckBox.Checked = options.SearchUp;

			// A null MarkType hides the mark-with checkbox; otherwise the mark type string becomes
			// its caption.
			string markType = Source.MarkType;
			this.markWithCheckBox.Visible = (markType != null);
			this.markWithCheckBox.Text = markType;

			this.SearchInSelectionCheckBox.Checked = this.options.SearchInSelection;

			this.SearchHiddenTextCheckBox.Checked = this.options.SearchHiddenText;

			// When the source cannot do regex, searchTypeCheckBox stays unchecked and disabled, so
			// UpdateFindReplaceOptions always writes Normal as the search type.
			if (!Source.CanRegex) {
				searchTypeCheckBox.Enabled = false;
				searchTypeDropDownList.Enabled = false;
			} else {
				searchTypeCheckBox.Checked = options.SearchType == FindReplaceSearchType.RegularExpression;
			}

			cbReplace.Enabled = Source.CanReplace;
			if (!cbReplace.Enabled) {
				Text = Global.GetString(typeof(FindReplaceForm), "Find");
			}
		}

		/// <summary>
		/// Call after the source changes. It recomputes replace availability and the title, then
		/// reruns the text-changed handler so each button's Enabled state matches the new source.
		/// </summary>
		public void UpdateReplace() {
			cbReplace.Enabled = Source.CanReplace;
			if (!cbReplace.Enabled) {
				Text = Global.GetString(typeof(FindReplaceForm), "Find");
			} else {
				Text = Global.GetString(typeof(FindReplaceForm), "Find/Replace");
			}
			findTextBox_TextChanged(this, new EventArgs());
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Form Designer code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
			this.findButton = new DevExpress.XtraEditors.SimpleButton();
			this.findLabel = new System.Windows.Forms.Label();
			this.searchTypeCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.matchCaseCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.matchWholeWordCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.searchUpCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.replaceButton = new DevExpress.XtraEditors.SimpleButton();
			this.replaceAllButton = new DevExpress.XtraEditors.SimpleButton();
			this.markAllButton = new DevExpress.XtraEditors.SimpleButton();
			this.closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.replaceWithLabel = new System.Windows.Forms.Label();
			this.markWithCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.cbFind = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbReplace = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.SearchInSelectionCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.SearchHiddenTextCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.searchTypeDropDownList = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.searchTypeCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.matchCaseCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.matchWholeWordCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchUpCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.markWithCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SearchInSelectionCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchHiddenTextCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchTypeDropDownList.Properties)).BeginInit();
			this.SuspendLayout();
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// findButton
			// 
			this.globalImageListManager.SetGlobalImages(this.findButton, null);
			resources.ApplyResources(this.findButton, "findButton");
			this.helpTopicProvider.SetHelpFile(this.findButton, "");
			this.helpTopicProvider.SetHelpTopic(this.findButton, "");
			this.findButton.Name = "findButton";
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// findLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.findLabel, null);
			resources.ApplyResources(this.findLabel, "findLabel");
			this.helpTopicProvider.SetHelpFile(this.findLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.findLabel, "");
			this.findLabel.Name = "findLabel";
			// 
			// searchTypeCheckBox
			// 
			this.helpTopicProvider.SetHelpFile(this.searchTypeCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.searchTypeCheckBox, "");
			resources.ApplyResources(this.searchTypeCheckBox, "searchTypeCheckBox");
			this.searchTypeCheckBox.Name = "searchTypeCheckBox";
			this.searchTypeCheckBox.Properties.Caption = resources.GetString("searchTypeCheckBox.Properties.Caption");
			this.searchTypeCheckBox.CheckedChanged += new System.EventHandler(this.searchTypeCheckBox_CheckedChanged);
			// 
			// matchCaseCheckBox
			// 
			this.helpTopicProvider.SetHelpFile(this.matchCaseCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.matchCaseCheckBox, "");
			resources.ApplyResources(this.matchCaseCheckBox, "matchCaseCheckBox");
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.Properties.Caption = resources.GetString("matchCaseCheckBox.Properties.Caption");
			// 
			// matchWholeWordCheckBox
			// 
			this.helpTopicProvider.SetHelpFile(this.matchWholeWordCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.matchWholeWordCheckBox, "");
			resources.ApplyResources(this.matchWholeWordCheckBox, "matchWholeWordCheckBox");
			this.matchWholeWordCheckBox.Name = "matchWholeWordCheckBox";
			this.matchWholeWordCheckBox.Properties.Caption = resources.GetString("matchWholeWordCheckBox.Properties.Caption");
			// 
			// searchUpCheckBox
			// 
			this.helpTopicProvider.SetHelpFile(this.searchUpCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.searchUpCheckBox, "");
			resources.ApplyResources(this.searchUpCheckBox, "searchUpCheckBox");
			this.searchUpCheckBox.Name = "searchUpCheckBox";
			this.searchUpCheckBox.Properties.Caption = resources.GetString("searchUpCheckBox.Properties.Caption");
			// 
			// replaceButton
			// 
			this.globalImageListManager.SetGlobalImages(this.replaceButton, null);
			resources.ApplyResources(this.replaceButton, "replaceButton");
			this.helpTopicProvider.SetHelpFile(this.replaceButton, "");
			this.helpTopicProvider.SetHelpTopic(this.replaceButton, "");
			this.replaceButton.Name = "replaceButton";
			this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
			// 
			// replaceAllButton
			// 
			this.globalImageListManager.SetGlobalImages(this.replaceAllButton, null);
			resources.ApplyResources(this.replaceAllButton, "replaceAllButton");
			this.helpTopicProvider.SetHelpFile(this.replaceAllButton, "");
			this.helpTopicProvider.SetHelpTopic(this.replaceAllButton, "");
			this.replaceAllButton.Name = "replaceAllButton";
			this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
			// 
			// markAllButton
			// 
			this.globalImageListManager.SetGlobalImages(this.markAllButton, null);
			resources.ApplyResources(this.markAllButton, "markAllButton");
			this.helpTopicProvider.SetHelpFile(this.markAllButton, "");
			this.helpTopicProvider.SetHelpTopic(this.markAllButton, "");
			this.markAllButton.Name = "markAllButton";
			this.markAllButton.Click += new System.EventHandler(this.markAllButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.globalImageListManager.SetGlobalImages(this.closeButton, null);
			resources.ApplyResources(this.closeButton, "closeButton");
			this.helpTopicProvider.SetHelpFile(this.closeButton, "");
			this.helpTopicProvider.SetHelpTopic(this.closeButton, "");
			this.closeButton.Name = "closeButton";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// replaceWithLabel
			// 
			this.globalImageListManager.SetGlobalImages(this.replaceWithLabel, null);
			resources.ApplyResources(this.replaceWithLabel, "replaceWithLabel");
			this.helpTopicProvider.SetHelpFile(this.replaceWithLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.replaceWithLabel, "");
			this.replaceWithLabel.Name = "replaceWithLabel";
			// 
			// markWithCheckBox
			// 
			resources.ApplyResources(this.markWithCheckBox, "markWithCheckBox");
			this.helpTopicProvider.SetHelpFile(this.markWithCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.markWithCheckBox, "");
			this.markWithCheckBox.Name = "markWithCheckBox";
			this.markWithCheckBox.Properties.Caption = resources.GetString("markWithCheckBox.Properties.Caption");
			// 
			// cbFind
			// 
			this.helpTopicProvider.SetHelpFile(this.cbFind, "");
			this.helpTopicProvider.SetHelpTopic(this.cbFind, "");
			resources.ApplyResources(this.cbFind, "cbFind");
			this.cbFind.Name = "cbFind";
			this.cbFind.Properties.AutoComplete = false;
			this.cbFind.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFind.Properties.Buttons"))))});
			this.cbFind.Properties.CaseSensitiveSearch = true;
			this.cbFind.TextChanged += new System.EventHandler(this.findTextBox_TextChanged);
			this.cbFind.Enter += new System.EventHandler(this.cbFind_Enter);
			// 
			// cbReplace
			// 
			this.helpTopicProvider.SetHelpFile(this.cbReplace, "");
			this.helpTopicProvider.SetHelpTopic(this.cbReplace, "");
			resources.ApplyResources(this.cbReplace, "cbReplace");
			this.cbReplace.Name = "cbReplace";
			this.cbReplace.Properties.AutoComplete = false;
			this.cbReplace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbReplace.Properties.Buttons"))))});
			this.cbReplace.Properties.CaseSensitiveSearch = true;
			this.cbReplace.Enter += new System.EventHandler(this.cbFind_Enter);
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.SearchInSelectionCheckBox);
			this.groupControl1.Controls.Add(this.SearchHiddenTextCheckBox);
			this.groupControl1.Controls.Add(this.searchTypeDropDownList);
			this.groupControl1.Controls.Add(this.matchCaseCheckBox);
			this.groupControl1.Controls.Add(this.matchWholeWordCheckBox);
			this.groupControl1.Controls.Add(this.searchUpCheckBox);
			this.groupControl1.Controls.Add(this.markWithCheckBox);
			this.groupControl1.Controls.Add(this.searchTypeCheckBox);
			this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// SearchInSelectionCheckBox
			// 
			this.helpTopicProvider.SetHelpFile(this.SearchInSelectionCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.SearchInSelectionCheckBox, "");
			resources.ApplyResources(this.SearchInSelectionCheckBox, "SearchInSelectionCheckBox");
			this.SearchInSelectionCheckBox.Name = "SearchInSelectionCheckBox";
			this.SearchInSelectionCheckBox.Properties.Caption = resources.GetString("SearchInSelectionCheckBox.Properties.Caption");
			// 
			// SearchHiddenTextCheckBox
			// 
			resources.ApplyResources(this.SearchHiddenTextCheckBox, "SearchHiddenTextCheckBox");
			this.helpTopicProvider.SetHelpFile(this.SearchHiddenTextCheckBox, "");
			this.helpTopicProvider.SetHelpTopic(this.SearchHiddenTextCheckBox, "");
			this.SearchHiddenTextCheckBox.Name = "SearchHiddenTextCheckBox";
			this.SearchHiddenTextCheckBox.Properties.Caption = resources.GetString("SearchHiddenTextCheckBox.Properties.Caption");
			// 
			// searchTypeDropDownList
			// 
			resources.ApplyResources(this.searchTypeDropDownList, "searchTypeDropDownList");
			this.helpTopicProvider.SetHelpFile(this.searchTypeDropDownList, "");
			this.helpTopicProvider.SetHelpTopic(this.searchTypeDropDownList, "");
			this.searchTypeDropDownList.Name = "searchTypeDropDownList";
			this.searchTypeDropDownList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("searchTypeDropDownList.Properties.Buttons"))))});
			this.searchTypeDropDownList.Properties.CaseSensitiveSearch = true;
			this.searchTypeDropDownList.Properties.HotTrackItems = false;
			this.searchTypeDropDownList.Properties.Items.AddRange(new object[] {
            resources.GetString("searchTypeDropDownList.Properties.Items")});
			this.searchTypeDropDownList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// FindReplaceForm
			// 
			this.AcceptButton = this.findButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.closeButton;
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.cbReplace);
			this.Controls.Add(this.cbFind);
			this.Controls.Add(this.replaceWithLabel);
			this.Controls.Add(this.findLabel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.markAllButton);
			this.Controls.Add(this.replaceAllButton);
			this.Controls.Add(this.replaceButton);
			this.Controls.Add(this.findButton);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Editor\\Find_and_Replace\\Finding_and_replacing_text.htm");
			this.Name = "FindReplaceForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FindReplaceForm_Closing);
			this.Load += new System.EventHandler(this.FindReplaceForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.searchTypeCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.matchCaseCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.matchWholeWordCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchUpCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.markWithCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SearchInSelectionCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SearchHiddenTextCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchTypeDropDownList.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Setting this fires cbFind's TextChanged, which updates the button states, but options
		/// stays unchanged until a button handler calls UpdateFindReplaceOptions.
		/// </summary>
		public string FindText {
			get { return cbFind.Text; }
			set { cbFind.Text = value; }
		}

		public bool SearchInSelection {
			get { return this.SearchInSelectionCheckBox.Checked; }
			set { this.SearchInSelectionCheckBox.Checked = value; }
		}

		public void FocusFind() {
			cbFind.Focus();
		}

		protected override void OnClosed(EventArgs e) {
			base.OnClosed(e);
		}

		private void closeButton_Click(object sender, EventArgs e) {
			Close();
		}

		private void findButton_Click(object sender, EventArgs e) {
			find(true);
		}

		/// <summary>
		/// With refresh false, options is searched as last stored, ignoring any edits in the
		/// controls. PastSearchStartOffset is tested before Count, so the wrap-around message wins
		/// even when a match was found. Exceptions from the source are shown with their message,
		/// and nothing further is reported.
		/// </summary>
		private void find(bool refresh) {
			if (refresh) UpdateFindReplaceOptions();
            FindReplaceResultList result;
			try {
				result = Source.Find(options);
			} catch (Exception exc) {
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Error, Global.GetString(typeof(FindReplaceForm), "Find/Replace Error"), Global.GetString(typeof(FindReplaceForm), "An error occurred"), null, exc.Message);
				return;
			}
			if (result.PastSearchStartOffset) {
				ConfirmationForm.Show(Confirmations.FindReachedStart, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "Find reached the starting point of the search."));
			} else if (result.Count == 0) {
				ConfirmationForm.Show(Confirmations.FindNothingFound, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "The specified text was not found."));
			}
		}

		public void FindNext() {
            // No-op until options holds non-empty find text, either from a button press here or
            // from the options object passed in.
            if (this.options.FindText != null && this.options.FindText.Length != 0) {
				find(false);
			}
		}

		public void FindPrev() {
            if (this.options.FindText != null && this.options.FindText.Length != 0) {
				// The direction is flipped only for this one search. The finally block restores
				// it, so a later FindNext still goes the original way.
				this.options.SearchUp = !this.options.SearchUp;
				try {
					find(false);
				} finally {
					this.options.SearchUp = !this.options.SearchUp;
				}
			}
		}

		private void findTextBox_TextChanged(object sender, EventArgs e) {
			// Find needs non-empty text. Replace and Replace All also need CanReplace, and Mark
			// All also needs CanMark.
			findButton.Enabled = this.cbFind.Text.Length > 0;
			replaceButton.Enabled = Source.CanReplace && findButton.Enabled;
			replaceAllButton.Enabled = Source.CanReplace && findButton.Enabled;
			markAllButton.Enabled = Source.CanMark && findButton.Enabled;
		}

		private void markAllButton_Click(object sender, EventArgs e) {
			UpdateFindReplaceOptions();
            FindReplaceResultList result;
			try {
                // The mark type is passed only when the mark-with checkbox is checked; otherwise
                // null goes to MarkAll.
                result = this.markWithCheckBox.Checked ?
                    this.Source.MarkAll(options, this.Source.MarkType) :
                    this.Source.MarkAll(options, null);
			} catch (Exception exc) {
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Error, Global.GetString(typeof(FindReplaceForm), "Find/Replace Error"), Global.GetString(typeof(FindReplaceForm), "An error occurred"), null, exc.Message);
				return;
			}
			if (result.Count == 0) {
				ConfirmationForm.Show(Confirmations.FindNothingFound, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "The specified text was not found."));
			}
		}

		private void replaceButton_Click(object sender, EventArgs e) {
			UpdateFindReplaceOptions();
            FindReplaceResultList result;
			try {
				result = this.Source.Replace(options);
			} catch (Exception exc) {
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Error, Global.GetString(typeof(FindReplaceForm), "Find/Replace Error"), Global.GetString(typeof(FindReplaceForm), "An error occurred"), null, exc.Message);
				return;
			}
			// A message appears only when the search passed the document end with no match left.
			// ReplaceOccurred separates "reached the start" (something was replaced on the way)
			// from "not found".
			if (result.PastDocumentEnd && result.Count == 0) {
				if (result.ReplaceOccurred) {
					ConfirmationForm.Show(Confirmations.FindReachedStart, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "Find reached the starting point of the search."));
				} else {
					ConfirmationForm.Show(Confirmations.FindNothingFound, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "The specified text was not found."));
				}
			}
		}

		private void replaceAllButton_Click(object sender, EventArgs e) {
			UpdateFindReplaceOptions();
            FindReplaceResultList result;
			try {
				result = Source.ReplaceAll(options);
			} catch (Exception exc) {
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Error, Global.GetString(typeof(FindReplaceForm), "Find/Replace Error"), Global.GetString(typeof(FindReplaceForm), "An error occurred"), null, exc.Message);
				return;
			}
			if (result.Count == 0) {
				ConfirmationForm.Show(Confirmations.FindNothingFound, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "The specified text was not found."));
			} else {
				// The count is formatted into the message, for example 3 gives "3 occurrence(s)
				// replaced."
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Information, Global.GetString(typeof(FindReplaceForm), "Find and Replace"), Global.GetString(typeof(FindReplaceForm), "{0} occurrence(s) replaced.", result.Count));
			}
		}

		private void searchTypeCheckBox_CheckedChanged(object sender, EventArgs e) {
			searchTypeDropDownList.Enabled = searchTypeCheckBox.Checked;
		}

		private void UpdateFindReplaceOptions() {
			options.FindText = this.cbFind.Text;
			options.ReplaceText = this.cbReplace.Text;
			// New non-empty text goes to the front of the history, but existing entries are not
			// moved. For example, items ["b","a"] with text "c" become ["c","b","a"], while text
			// "a" leaves the list as it is.
			if (this.cbFind.Text.Length > 0 && this.cbFind.Properties.Items.IndexOf(this.cbFind.Text) == -1)
				this.cbFind.Properties.Items.Insert(0, this.cbFind.Text);
			if (this.cbReplace.Text.Length > 0 && this.cbReplace.Properties.Items.IndexOf(this.cbReplace.Text) == -1)
				this.cbReplace.Properties.Items.Insert(0, this.cbReplace.Text);
			options.MatchCase = matchCaseCheckBox.Checked;
			options.MatchWholeWord = matchWholeWordCheckBox.Checked;
			options.SearchUp = searchUpCheckBox.Checked;
			// Only the checkbox decides regex or normal; the drop-down's selection is never read.
			options.SearchType = searchTypeCheckBox.Checked ? FindReplaceSearchType.RegularExpression : FindReplaceSearchType.Normal;
			options.SearchHiddenText = this.SearchHiddenTextCheckBox.Checked;
			options.SearchInSelection = this.SearchInSelectionCheckBox.Checked;
		}

		private void FindReplaceForm_Load(object sender, EventArgs e) {
			cbFind.Properties.Items.AddRange(findHistory.ToArray());
			cbReplace.Properties.Items.AddRange(replaceHistory.ToArray());
		}

		/// <summary>
		/// Saves both histories, then cancels the close and hides the form, so the Close button and
		/// the window close box both just hide it. Focus then goes back to the stored source field,
		/// not the Source property, when that field is a Control.
		/// </summary>
		private void FindReplaceForm_Closing(object sender, CancelEventArgs e) {
			findHistory.Clear();
			findHistory.AddRange(cbFind.Properties.Items);
			replaceHistory.Clear();
			replaceHistory.AddRange(cbReplace.Properties.Items);
			e.Cancel = true;
			cbFind.Focus();
			Hide();
			if (source is Control) {
				((Control)source).Focus();
			}
		}

		/// <summary>
		/// Shared by both combo boxes. Selecting all the text on entry lets typing replace the
		/// previous search or replace text.
		/// </summary>
		private void cbFind_Enter(object sender, EventArgs e) {
			var findControl = sender as DevExpress.XtraEditors.ComboBoxEdit;
			if (findControl != null) {
				findControl.SelectAll();
			}
		}
	}
}
