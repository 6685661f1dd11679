/*
 * Collects find text, replace text, file pattern, folder and output category, then hands them to
 * FindReplaceFiles to search, mark or replace across many files. Execute creates one shared
 * instance and one shared FindReplaceOptions, and the Closing handler only hides the form when the
 * user closes it, so later calls show the same form again. Each action button copies the controls
 * into the options object through UpdateFindReplaceOptions, builds a FindReplaceFiles for the
 * chosen category, runs it and closes the form. Find and replace histories live in static lists
 * that are saved on Closing and loaded on Load. OutputNotification, exposed through OutputHandler,
 * opens the file named by a result link and selects the match.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ScriptResults;
using Quest.Toad.Notification;

namespace Quest.Toad.Editor {

	/// <summary>
	/// Provides a form for searching multiple files.
	/// </summary>
	public sealed class FindReplaceFilesForm : Quest.Toad.Gui.BaseDialogForm 	{
		/// <summary>
		/// Options object this instance edits; UpdateFindReplaceOptions writes the control values
		/// into it before each action runs.
		/// </summary>
		private FindReplaceOptions options;
		private DevExpress.XtraEditors.SimpleButton findButton;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.CheckEdit searchTypeCheckBox;
		private DevExpress.XtraEditors.ComboBoxEdit searchTypeDropDownList;
		private DevExpress.XtraEditors.CheckEdit matchCaseCheckBox;
		private DevExpress.XtraEditors.CheckEdit matchWholeWordCheckBox;
		private DevExpress.XtraEditors.SimpleButton replaceAllButton;
		private DevExpress.XtraEditors.SimpleButton markAllButton;
		private DevExpress.XtraEditors.SimpleButton closeButton;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.CheckEdit markWithCheckBox;
		private DevExpress.XtraEditors.ComboBoxEdit cbFind;
		private DevExpress.XtraEditors.ComboBoxEdit cbReplace;
		private System.Windows.Forms.Label label3;
		private DevExpress.XtraEditors.CheckEdit cbSearchSubfolders;
		private System.Windows.Forms.Label label4;
		private DevExpress.XtraEditors.ComboBoxEdit cbFiles;
		private DevExpress.XtraEditors.ComboBoxEdit cbFolder;
		private DevExpress.XtraEditors.CheckEdit chkOpenFiles;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.ComponentModel.Container components = null;

		//we need to keep track of our options object so clients can look at it
		private static FindReplaceOptions findReplaceOptions;

		//we want these lists to be built up as a user uses the form, and populated immediately thereafter
		private static System.Collections.ArrayList findHistory = new ArrayList();
		private static System.Collections.ArrayList replaceHistory = new ArrayList();
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ComboBoxEdit cbCategory;
		private DevExpress.XtraEditors.CheckEdit chkAppend;
		private System.Windows.Forms.Label label5;
    private DevExpress.XtraEditors.GroupControl groupControl2;

		/// <summary>
		/// Output Handler.
		/// </summary>
		public static OutputLinkHandler OutputHandler = new OutputLinkHandler(OutputNotification);

		//we need to keep track of our single instance
		private static FindReplaceFilesForm findReplaceFilesForm;

    

		//
		#region Constructors
		public FindReplaceFilesForm(FindReplaceOptions options) {
			InitializeComponent();
      this.TopMost = false;
      // The form is owned by the main form, so it stays above it. When the owner closes, the
      // Closing handler sees a reason other than a user close and lets this form close.
      this.Owner = (Global.MainForm as Form);
			this.options = options;

			// The search type list holds one item loaded from resources. The check box only
			// enables or disables it, and the search type written to the options comes from the
			// check box alone.
			searchTypeDropDownList.SelectedIndex = 0;

			string filter;
			bool isInList;
			// Adds one pattern for each distinct extension among recent files, compared without
			// case. For example, "C:\work\a.SQL" gives "*.SQL", and a later "b.sql" adds nothing.
			// Files with no extension are skipped.
			foreach (string file in Global.Settings.RecentFiles) {
				filter = Path.GetExtension(file);
				if (filter.Length > 0) {
					filter = "*" + filter ;

					isInList = false;
					foreach (string item in cbFiles.Properties.Items) {
						if (string.Compare(item, filter, true) == 0) {
							isInList = true;
							break;
						}
					}
					if (!isInList) {
						cbFiles.Properties.Items.Add(filter);
					}
				}
			}

			// DialogFilter pieces alternate between a description and a pattern in the usual
			// "text|pattern" form. Only pieces that start with "*" are kept, and any already
			// present in any case are skipped.
			string[] filters = FileAssociations.DialogFilter.Split('|');
			foreach (string filter1 in filters) {
				if (filter1.Substring(0, 1) == "*") {
					isInList = false;
					foreach (string item in cbFiles.Properties.Items) {
						if (string.Compare(item, filter1, true) == 0) {
							isInList = true;
							break;
						}
					}
					if (!isInList) {
						cbFiles.Properties.Items.Add(filter1);
					}
				}
			}
			if (cbFiles.Properties.Items.Count > 0)
				cbFiles.SelectedIndex = 0;

			string folder;
			// Adds the folder of each recent file, with duplicates removed by a case-insensitive
			// compare; the first folder is then preselected.
			foreach (string file in Global.Settings.RecentFiles) {
				folder = Path.GetDirectoryName(file);

				isInList = false;
				foreach (string item in cbFolder.Properties.Items) {
					if (string.Compare(item, folder, true) == 0) {
						isInList = true;
						break;
					}
				}
				if (!isInList) {
					cbFolder.Properties.Items.Add(folder);
				}
			}
			if (cbFolder.Properties.Items.Count > 0)
				cbFolder.SelectedIndex = 0;

			cbFind.Text = options.FindText;
			cbReplace.Text = options.ReplaceText;
			matchCaseCheckBox.Checked = options.MatchCase;
			matchWholeWordCheckBox.Checked = options.MatchWholeWord;
			searchTypeCheckBox.Checked = (options.SearchType == FindReplaceSearchType.RegularExpressions);
		} //end constructor

		#endregion


		//
		#region Dispose
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		} //end Dispose
		#endregion



		//
		#region Windows Form Designer generated code
		private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FindReplaceFilesForm ) );
      this.findButton = new DevExpress.XtraEditors.SimpleButton();
      this.label1 = new System.Windows.Forms.Label();
      this.searchTypeCheckBox = new DevExpress.XtraEditors.CheckEdit();
      this.searchTypeDropDownList = new DevExpress.XtraEditors.ComboBoxEdit();
      this.matchCaseCheckBox = new DevExpress.XtraEditors.CheckEdit();
      this.matchWholeWordCheckBox = new DevExpress.XtraEditors.CheckEdit();
      this.replaceAllButton = new DevExpress.XtraEditors.SimpleButton();
      this.markAllButton = new DevExpress.XtraEditors.SimpleButton();
      this.closeButton = new DevExpress.XtraEditors.SimpleButton();
      this.label2 = new System.Windows.Forms.Label();
      this.markWithCheckBox = new DevExpress.XtraEditors.CheckEdit();
      this.cbFind = new DevExpress.XtraEditors.ComboBoxEdit();
      this.cbReplace = new DevExpress.XtraEditors.ComboBoxEdit();
      this.label3 = new System.Windows.Forms.Label();
      this.cbSearchSubfolders = new DevExpress.XtraEditors.CheckEdit();
      this.label4 = new System.Windows.Forms.Label();
      this.cbFiles = new DevExpress.XtraEditors.ComboBoxEdit();
      this.cbFolder = new DevExpress.XtraEditors.ComboBoxEdit();
      this.chkOpenFiles = new DevExpress.XtraEditors.CheckEdit();
      this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
      this.chkAppend = new DevExpress.XtraEditors.CheckEdit();
      this.label5 = new System.Windows.Forms.Label();
      this.cbCategory = new DevExpress.XtraEditors.ComboBoxEdit();
      this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
      ((System.ComponentModel.ISupportInitialize)(this.searchTypeCheckBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.searchTypeDropDownList.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.matchCaseCheckBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.matchWholeWordCheckBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.markWithCheckBox.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbSearchSubfolders.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFiles.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkOpenFiles.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
      this.groupControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkAppend.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbCategory.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
      this.groupControl2.SuspendLayout();
      this.SuspendLayout();
      // 
      // findButton
      // 
      this.globalImageListManager.SetGlobalImages(this.toolTip, null);
      resources.ApplyResources(this.findButton, "findButton");
      this.globalImageListManager.SetGlobalImages(this.findButton, null);
      this.helpTopicProvider.SetHelpFile(this.findButton, "");
      this.helpTopicProvider.SetHelpTopic(this.findButton, "");
      this.findButton.Name = "findButton";
      this.findButton.Click += new System.EventHandler(this.findButton_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.globalImageListManager.SetGlobalImages(this.label1, null);
      this.helpTopicProvider.SetHelpFile(this.label1, "");
      this.helpTopicProvider.SetHelpTopic(this.label1, "");
      this.label1.Name = "label1";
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
      // searchTypeDropDownList
      // 
      resources.ApplyResources(this.searchTypeDropDownList, "searchTypeDropDownList");
      this.helpTopicProvider.SetHelpFile(this.searchTypeDropDownList, "");
      this.helpTopicProvider.SetHelpTopic(this.searchTypeDropDownList, "");
      this.searchTypeDropDownList.Name = "searchTypeDropDownList";
      this.searchTypeDropDownList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("searchTypeDropDownList.Properties.Buttons"))))});
      this.searchTypeDropDownList.Properties.Items.AddRange(new object[] {
            resources.GetString("searchTypeDropDownList.Properties.Items")});
      this.searchTypeDropDownList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
      // replaceAllButton
      // 
      resources.ApplyResources(this.replaceAllButton, "replaceAllButton");
      this.globalImageListManager.SetGlobalImages(this.replaceAllButton, null);
      this.helpTopicProvider.SetHelpFile(this.replaceAllButton, "");
      this.helpTopicProvider.SetHelpTopic(this.replaceAllButton, "");
      this.replaceAllButton.Name = "replaceAllButton";
      this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
      // 
      // markAllButton
      // 
      resources.ApplyResources(this.markAllButton, "markAllButton");
      this.globalImageListManager.SetGlobalImages(this.markAllButton, null);
      this.helpTopicProvider.SetHelpFile(this.markAllButton, "");
      this.helpTopicProvider.SetHelpTopic(this.markAllButton, "");
      this.markAllButton.Name = "markAllButton";
      this.markAllButton.Click += new System.EventHandler(this.markAllButton_Click);
      // 
      // closeButton
      // 
      resources.ApplyResources(this.closeButton, "closeButton");
      this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.globalImageListManager.SetGlobalImages(this.closeButton, null);
      this.helpTopicProvider.SetHelpFile(this.closeButton, "");
      this.helpTopicProvider.SetHelpTopic(this.closeButton, "");
      this.closeButton.Name = "closeButton";
      this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.globalImageListManager.SetGlobalImages(this.label2, null);
      this.helpTopicProvider.SetHelpFile(this.label2, "");
      this.helpTopicProvider.SetHelpTopic(this.label2, "");
      this.label2.Name = "label2";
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
      this.cbReplace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbReplace.Properties.Buttons"))))});
      this.cbReplace.Properties.CaseSensitiveSearch = true;
      this.cbReplace.TextChanged += new System.EventHandler(this.findTextBox_TextChanged);
      this.cbReplace.Enter += new System.EventHandler(this.cbFind_Enter);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.globalImageListManager.SetGlobalImages(this.label3, null);
      this.helpTopicProvider.SetHelpFile(this.label3, "");
      this.helpTopicProvider.SetHelpTopic(this.label3, "");
      this.label3.Name = "label3";
      // 
      // cbSearchSubfolders
      // 
      this.helpTopicProvider.SetHelpFile(this.cbSearchSubfolders, "");
      this.helpTopicProvider.SetHelpTopic(this.cbSearchSubfolders, "");
      resources.ApplyResources(this.cbSearchSubfolders, "cbSearchSubfolders");
      this.cbSearchSubfolders.Name = "cbSearchSubfolders";
      this.cbSearchSubfolders.Properties.Caption = resources.GetString("cbSearchSubfolders.Properties.Caption");
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.globalImageListManager.SetGlobalImages(this.label4, null);
      this.helpTopicProvider.SetHelpFile(this.label4, "");
      this.helpTopicProvider.SetHelpTopic(this.label4, "");
      this.label4.Name = "label4";
      // 
      // cbFiles
      // 
      this.helpTopicProvider.SetHelpFile(this.cbFiles, "");
      this.helpTopicProvider.SetHelpTopic(this.cbFiles, "");
      resources.ApplyResources(this.cbFiles, "cbFiles");
      this.cbFiles.Name = "cbFiles";
      this.cbFiles.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFiles.Properties.Buttons"))))});
      this.cbFiles.Properties.CaseSensitiveSearch = true;
      this.cbFiles.Enter += new System.EventHandler(this.cbFind_Enter);
      // 
      // cbFolder
      // 
      this.helpTopicProvider.SetHelpFile(this.cbFolder, "");
      this.helpTopicProvider.SetHelpTopic(this.cbFolder, "");
      resources.ApplyResources(this.cbFolder, "cbFolder");
      this.cbFolder.Name = "cbFolder";
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      this.cbFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFolder.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFolder.Properties.Buttons1"))), resources.GetString("cbFolder.Properties.Buttons2"), ((int)(resources.GetObject("cbFolder.Properties.Buttons3"))), ((bool)(resources.GetObject("cbFolder.Properties.Buttons4"))), ((bool)(resources.GetObject("cbFolder.Properties.Buttons5"))), ((bool)(resources.GetObject("cbFolder.Properties.Buttons6"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("cbFolder.Properties.Buttons7"))), ((System.Drawing.Image)(resources.GetObject("cbFolder.Properties.Buttons8"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("cbFolder.Properties.Buttons9"), resources.GetObject("cbFolder.Properties.Buttons10"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("cbFolder.Properties.Buttons11"))), ((bool)(resources.GetObject("cbFolder.Properties.Buttons12"))))});
      this.cbFolder.Properties.CaseSensitiveSearch = true;
      this.cbFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFolder_ButtonClick);
      // 
      // chkOpenFiles
      // 
      this.helpTopicProvider.SetHelpFile(this.chkOpenFiles, "");
      this.helpTopicProvider.SetHelpTopic(this.chkOpenFiles, "");
      resources.ApplyResources(this.chkOpenFiles, "chkOpenFiles");
      this.chkOpenFiles.Name = "chkOpenFiles";
      this.chkOpenFiles.Properties.Caption = resources.GetString("chkOpenFiles.Properties.Caption");
      // 
      // folderBrowserDialog
      // 
      resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
      // 
      // groupControl1
      // 
      this.groupControl1.Controls.Add(this.chkAppend);
      this.groupControl1.Controls.Add(this.label5);
      this.groupControl1.Controls.Add(this.cbCategory);
      this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
      resources.ApplyResources(this.groupControl1, "groupControl1");
      this.groupControl1.Name = "groupControl1";
      // 
      // chkAppend
      // 
      this.helpTopicProvider.SetHelpFile(this.chkAppend, "");
      this.helpTopicProvider.SetHelpTopic(this.chkAppend, "");
      resources.ApplyResources(this.chkAppend, "chkAppend");
      this.chkAppend.Name = "chkAppend";
      this.chkAppend.Properties.Caption = resources.GetString("chkAppend.Properties.Caption");
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.globalImageListManager.SetGlobalImages(this.label5, null);
      this.helpTopicProvider.SetHelpFile(this.label5, "");
      this.helpTopicProvider.SetHelpTopic(this.label5, "");
      this.label5.Name = "label5";
      // 
      // cbCategory
      // 
      this.helpTopicProvider.SetHelpFile(this.cbCategory, "");
      this.helpTopicProvider.SetHelpTopic(this.cbCategory, "");
      resources.ApplyResources(this.cbCategory, "cbCategory");
      this.cbCategory.Name = "cbCategory";
      this.cbCategory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbCategory.Properties.Buttons"))))});
      this.cbCategory.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.cbCategory.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbCategory_QueryPopUp);
      // 
      // groupControl2
      // 
      this.groupControl2.Controls.Add(this.matchCaseCheckBox);
      this.groupControl2.Controls.Add(this.matchWholeWordCheckBox);
      this.groupControl2.Controls.Add(this.chkOpenFiles);
      this.groupControl2.Controls.Add(this.markWithCheckBox);
      this.groupControl2.Controls.Add(this.searchTypeDropDownList);
      this.groupControl2.Controls.Add(this.searchTypeCheckBox);
      this.helpTopicProvider.SetHelpFile(this.groupControl2, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControl2, "");
      resources.ApplyResources(this.groupControl2, "groupControl2");
      this.groupControl2.Name = "groupControl2";
      // 
      // FindReplaceFilesForm
      // 
      this.AcceptButton = this.findButton;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.closeButton;
      this.Controls.Add(this.groupControl2);
      this.Controls.Add(this.groupControl1);
      this.Controls.Add(this.cbFolder);
      this.Controls.Add(this.cbFiles);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.cbSearchSubfolders);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.cbReplace);
      this.Controls.Add(this.cbFind);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.closeButton);
      this.Controls.Add(this.markAllButton);
      this.Controls.Add(this.replaceAllButton);
      this.Controls.Add(this.findButton);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "Editor\\Find_and_Replace\\Find_Replace_In_Files.htm");
      this.Name = "FindReplaceFilesForm";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FindReplaceForm_Closing);
      this.Load += new System.EventHandler(this.FindReplaceForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.searchTypeCheckBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.searchTypeDropDownList.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.matchCaseCheckBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.matchWholeWordCheckBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.markWithCheckBox.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbSearchSubfolders.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFiles.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkOpenFiles.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
      this.groupControl1.ResumeLayout(false);
      this.groupControl1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkAppend.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbCategory.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
      this.groupControl2.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion



		//
		#region Public properties
		public string FindText {
			get { return cbFind.Text; }
			set	{ cbFind.Text = value; }
		}
		#endregion



		//
		#region Public methods
		public void FocusFind() {
			cbFind.Focus();
		} //end FocusFind

		protected override void OnClosed(EventArgs e) {
			base.OnClosed (e);
		} //end OnClosed
		#endregion



		//
		#region Private methods
		private void closeButton_Click(object sender, System.EventArgs e) {
			Close();
		} //end closeButton_Click

		/// <summary>
		/// Asks for confirmation only when matching files are to be opened; answering No leaves the
		/// form open with nothing run. Otherwise the options are refreshed, the search runs without
		/// marking and the form closes, which the Closing handler turns into a hide.
		/// </summary>
		private void findButton_Click(object sender, System.EventArgs e) {
			bool shouldReturn = false;
			if (chkOpenFiles.Checked) {
				shouldReturn = ConfirmationForm.Show(Confirmations.OpenMatchingFilesWarning,
					ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(FindReplaceFilesForm), "Open Matching Files"),
					Global.GetString(typeof(FindReplaceFilesForm), "This option may result in poor performance if a large number of matching files are found.\nDo you wish to continue?")) == DialogResult.No;
			}

			if (!shouldReturn) {
				UpdateFindReplaceOptions();

				SearchOption searchOption = cbSearchSubfolders.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				FindReplaceFiles findReplaceFiles = new FindReplaceFiles(this.OutputCategory, chkAppend.Checked);
				// When the form comes from Execute, options and the static findReplaceOptions are
				// the same object, so the values just written reach FindAll.
				findReplaceFiles.FindAll(findReplaceOptions, cbFolder.Text, cbFiles.Text, searchOption, MarkType.None, chkOpenFiles.Checked);
				Close();
			}
		} //end findButton_Click

		private void markAllButton_Click(object sender, System.EventArgs e) {
			// Mark All always asks first, because it always opens the matching files (true is
			// passed below).
			bool shouldReturn = ConfirmationForm.Show(Confirmations.MarkAllWarning,
				ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(FindReplaceFilesForm), "Mark All"),
				Global.GetString(typeof(FindReplaceFilesForm), "This option may result in poor performance if a large number of matching files are found.\nDo you wish to continue?")) == DialogResult.No;
			if (!shouldReturn) {
				UpdateFindReplaceOptions();

				SearchOption searchOption = cbSearchSubfolders.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				// When the bookmark option is unchecked, matches get indicators instead.
				MarkType markType = markWithCheckBox.Checked ? MarkType.Bookmark : MarkType.Indicator;
				FindReplaceFiles findReplaceFiles = new FindReplaceFiles(this.OutputCategory, chkAppend.Checked);
				findReplaceFiles.FindAll(findReplaceOptions, cbFolder.Text, cbFiles.Text, searchOption, markType, true);
				Close();
			}
		} //end markAllButton_Click

		private void replaceAllButton_Click(object sender, System.EventArgs e) {
			bool shouldReturn = false;
			// Confirmation is needed only when the replacement is empty; a non-empty replacement
			// runs without asking.
			if (cbReplace.Text.Length == 0) {
				shouldReturn = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning,
					Global.GetString(typeof(FindReplaceFilesForm), "Multiple file replace warning"),
					Global.GetString(typeof(FindReplaceFilesForm), "You have chosen to replace all occurrences of '{0}' with an empty string.\nAre you sure?", cbFind.Text)) == DialogResult.No;
			}

			if (!shouldReturn) {
				UpdateFindReplaceOptions();

				SearchOption searchOption = cbSearchSubfolders.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
				FindReplaceFiles findReplaceFiles = new FindReplaceFiles(this.OutputCategory, chkAppend.Checked);
				findReplaceFiles.ReplaceAll(findReplaceOptions, cbFolder.Text, cbFiles.Text, searchOption, MarkType.None, chkOpenFiles.Checked);
				Close();
			}
		} //end replaceAllButton_Click

		/// <summary>
		/// The link text must be a file name, one separator character, then "(a,b,c)" at the end.
		/// Tracing "C:\a.sql (3,5,4)": "(" is at index 9, the inner text is "3,5,4" and the file
		/// name is the first 8 characters, "C:\a.sql". If there are not exactly three parts, the
		/// file is still opened and activated but nothing is selected.
		/// </summary>
		private static void OutputNotification(object sender, OutputLinkArgs args) {
			// Decode and show form
			int start = args.LinkLocation.IndexOf("(");
			if (start > -1) {
				// The length leaves out both the "(" and the last character, which is taken to be
				// ")".
				string linePos = args.LinkLocation.Substring(start+1, args.LinkLocation.Length - start - 2);
				int x = -1;
				int y = -1;
				int length = -1;

				string[] stringparts = linePos.Split(",".ToCharArray());
				if (stringparts.Length == 3) {
					x = Convert.ToInt32(stringparts[0]);
					y = Convert.ToInt32(stringparts[1]);
					length = Convert.ToInt32(stringparts[2]);
				}

				string fileName = args.LinkLocation.Substring(0, start-1);

				EditorForm ef = (EditorForm) FindReplaceFiles.ForceFile(fileName);
				
				Global.MainForm.ActiveDocument = ef;

				if ((x > -1) && (y > -1) && (length > -1)) {
					// The first two numbers form a DocumentPosition that is converted to an
					// offset. The selection then covers length characters from that offset, and
					// the view scrolls to it.
					int pos = ef.Editor.Document.PositionToOffset(new DocumentPosition(x, y));
					ef.Editor.SelectedView.Selection.StartOffset = pos;
					ef.Editor.SelectedView.Selection.EndOffset = pos + length;
					ef.Editor.SelectedView.ScrollToCaret();
				}
			}
		} //end OutputNotification
		
		/// <summary>
		/// Both cbFind and cbReplace use this handler, but only the find text decides. All three
		/// action buttons are enabled together, and only while the find text is non-empty.
		/// </summary>
		private void findTextBox_TextChanged(object sender, System.EventArgs e) {
			findButton.Enabled = (cbFind.Text.Length > 0);
			replaceAllButton.Enabled = findButton.Enabled;
			markAllButton.Enabled = findButton.Enabled;
		} //end findTextBox_TextChanged

		private void searchTypeCheckBox_CheckedChanged(object sender, System.EventArgs e) {
			searchTypeDropDownList.Enabled = searchTypeCheckBox.Checked;
		} //end searchTypeCheckBox_CheckedChanged

		/// <summary>
		/// Also adds new non-empty entries to the two combo lists; the Closing handler later saves
		/// them as history. SearchUp is always set to false here.
		/// </summary>
		private void UpdateFindReplaceOptions() {
			options.FindText = cbFind.Text;
			options.ReplaceText = cbReplace.Text;

			if ((cbFind.Text.Length > 0) && (cbFind.Properties.Items.IndexOf(cbFind.Text) < 0)) {
				cbFind.Properties.Items.Add(cbFind.Text);
			}
			if ((cbReplace.Text.Length > 0) && (cbReplace.Properties.Items.IndexOf(cbReplace.Text) < 0)) {
				cbReplace.Properties.Items.Add(cbReplace.Text);
			}

			options.MatchCase = matchCaseCheckBox.Checked;
			options.MatchWholeWord = matchWholeWordCheckBox.Checked;
			options.SearchUp = false;
			options.SearchType = (searchTypeCheckBox.Checked ? FindReplaceSearchType.RegularExpressions : FindReplaceSearchType.Simple);
		} //end UpdateFindReplaceOptions

		private void FindReplaceForm_Load(object sender, System.EventArgs e) {
			// Load runs once per instance, so history from earlier instances is loaded only at
			// that point.
			cbFind.Properties.Items.AddRange(findHistory.ToArray());
			cbReplace.Properties.Items.AddRange(replaceHistory.ToArray());

			RefreshOutputCategories();
		}

		/// <summary>
		/// Closing by the user is cancelled and the form is only hidden, so the single instance kept
		/// by Execute survives and Load runs once. Other closes, such as the owner closing, are
		/// allowed. The history lists are refreshed from the combo items so a new instance starts
		/// with them.
		/// </summary>
		private void FindReplaceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			//saves the history
			findHistory.Clear();
			// The combo items are copied into the static lists so that a later instance can load
			// them.
			findHistory.AddRange(cbFind.Properties.Items);
			replaceHistory.Clear();
			replaceHistory.AddRange(cbReplace.Properties.Items);

			FormClosingEventArgs closingArgs = e as FormClosingEventArgs;
			if (closingArgs != null && closingArgs.CloseReason != CloseReason.UserClosing && closingArgs.CloseReason != CloseReason.None) {
				findReplaceFilesForm = null;
				return;
			}

			e.Cancel = true;
			cbFind.Focus();
			Hide();
		} //end FindReplaceForm_Closing

		/// <summary>
		/// Provides an entry point for this form if all you know about is the form class name (e.g. when instantiating
		/// through an executable menu structure via a self-reflective datastructure).
		/// </summary>
		public static void Execute() {
			// The form and its options are created once and reused on every call. Closing by the
			// user never disposes the form, so the same instance is shown again.
			if (findReplaceFilesForm == null) {
				findReplaceOptions = new FindReplaceOptions();
				findReplaceFilesForm = new FindReplaceFilesForm(findReplaceOptions);
			}

			findReplaceFilesForm.Show();
		} //end Execute
		#endregion

    #region Private event handlers

    private void cbFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
      // Only the ellipsis button opens the folder browser; other cbFolder buttons do nothing here.
      // Choosing OK replaces the folder text, and cancelling leaves it unchanged.
      if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis) {
        DialogResult ret = folderBrowserDialog.ShowDialog(Global.MainForm);
        if (ret == DialogResult.OK) {
          cbFolder.Text = folderBrowserDialog.SelectedPath;
        }
      }
    }

    #endregion

		/// <summary>
		/// cbFind, cbReplace and cbFiles share this Enter handler. Selecting all on entry lets
		/// typed text replace the previous value.
		/// </summary>
		private void cbFind_Enter(object sender, EventArgs e) {
			DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
			if (cb != null) {
				cb.SelectAll();
			}
		}

		/// <summary>
		/// Localized base name for result categories, matched as a prefix against the existing
		/// output categories.
		/// </summary>
		private static string BaseCategory {get {return Global.GetString(typeof(FindReplaceFilesForm), "Find results");}}
		private static string NewString {get {return Global.GetString(typeof(FindReplaceFilesForm), " <new>");}}

		/// <summary>
		/// Lists numbered categories from 1 to one past the highest existing number. For example,
		/// with base "Find results" and existing "Find results 1" and "Find results 3", the maximum
		/// 3 becomes 4, giving "Find results 1", "Find results 2 &lt;new&gt;", "Find results 3" and
		/// "Find results 4 &lt;new&gt;". With no matching category, the list holds only "Find
		/// results 1 &lt;new&gt;".
		/// </summary>
		private void RefreshOutputCategories() {
			string baseCat = BaseCategory;
			int number;
			int maxNumber = 0;
			foreach (string cat in OutputStorageHandler.DefaultInstance.Categories) {
				if (cat.StartsWith(baseCat) && cat.Length > baseCat.Length) {
					// Skips the base text plus one separating space, and the rest is converted as
					// a number. A category equal to the base alone is excluded by the length
					// check.
					number = Convert.ToInt32(cat.Substring(baseCat.Length + 1));
					if (number > maxNumber) {
						maxNumber = number;
					}
				}
			}
			if (maxNumber > 0) {
				//Result category number always one more than than the highest number in the already created
				maxNumber++;
			} else { //no matching output cateres exists, set result category number to 1
				maxNumber = 1;
			}
			cbCategory.Properties.Items.Clear();
			string output = baseCat + " {0}";
			string value;
			for (int i = 1 ; i <= maxNumber ; i++) {
				value = string.Format(output, i.ToString());
				if (!CategoryExists(value))
					value = string.Format("{0}{1}", value, NewString);
				cbCategory.Properties.Items.Add(value);
			}
			// maxNumber is at least 1, so the list always has a first entry, and that entry is
			// selected.
			cbCategory.EditValue = cbCategory.Properties.Items[0];
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison against the stored category names.
		/// </summary>
		private static bool CategoryExists(string cat) {
			foreach (string cat1 in OutputStorageHandler.DefaultInstance.Categories) {
				if (cat1 == cat) {
					return true;
				}
			}
			return false;
		}

		private string OutputCategory {
			get {
				// Removes the new marker, so "Find results 4 <new>" becomes "Find results 4", the
				// name passed to FindReplaceFiles.
				return (cbCategory.EditValue as string).Replace(NewString, string.Empty);
			}
		}

		private void cbCategory_QueryPopUp(object sender, CancelEventArgs e) {
			// Rebuilding on every popup picks up categories created since the list was last built;
			// it also resets the selection to the first entry.
			RefreshOutputCategories();
			e.Cancel = false;
		}

	} //end FindReplaceFilesForm
}
