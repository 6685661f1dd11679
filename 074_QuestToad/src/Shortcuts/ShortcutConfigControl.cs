/*
 * A settings page where the user views keyboard shortcuts, rebinds them and manages named keyboard
 * schemes. The constructor collects shortcuts from every facility registered under
 * "Module/Shortcut" into shortcutList. UpdateList turns their dotted names into a tree. Focusing a
 * leaf sets currentShortcut, and UpdateShortcut and UpdateUsed then show its bindings and any
 * clashes with other shortcuts. Assign, remove and reset change the entries in shortcutList and
 * set changed. SaveConfig writes the shortcuts through SaveSettings when changed is set, then
 * loads the chosen scheme. The report button walks the same tree to write an HTML page.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraGrid.Columns;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using System.Web;
using System.Reflection;
using Quest.Toad.WebBrowser;
using System.Drawing.Printing;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Map;

namespace Quest.Toad.Shortcuts
{
	public sealed class ShortcutConfigControl : Quest.Toad.Settings.ConfigControl
	{
		/// <summary>
		/// Keyed by the full dotted name, so the tree is built in name order. Edits act on these
		/// entries, and SaveBindings writes them out.
		/// </summary>
		private System.Collections.Generic.SortedList<string, Shortcut> shortcutList = new System.Collections.Generic.SortedList<string, Shortcut>();
		/// <summary>
		/// Maps each static field name of Scope to its value, so the scope text shown in brackets
		/// can be turned back into a Scope when removing a binding.
		/// </summary>
		private System.Collections.SortedList scopes = new System.Collections.SortedList();
		private DevExpress.XtraEditors.ComboBoxEdit schemeSelect;
		private Quest.Toad.Controls.ToadLabel schemeLabel;
		private Quest.Toad.Controls.ToadLabel quickSearchLabel;
		private DevExpress.XtraEditors.ComboBoxEdit currentList;
		private Quest.Toad.Controls.ToadLabel currentLabel;
		private DevExpress.XtraEditors.SimpleButton removeButton;
		private DevExpress.XtraEditors.TextEdit currentKey;
		private Quest.Toad.Controls.ToadLabel shortcutLabel;
		private DevExpress.XtraEditors.SimpleButton assignButton;
		private Quest.Toad.Controls.ToadLabel usedLabel;
		private DevExpress.XtraEditors.ComboBoxEdit usedList;
		private DevExpress.XtraEditors.TextEdit quickSearch;
		/// <summary>
		/// Set by assign, remove and reset. It makes SaveConfig write the bindings and makes a
		/// scheme switch ask before discarding. Switching or deleting a scheme clears it, and so
		/// does SaveConfig.
		/// </summary>
		private bool changed;
		/// <summary>
		/// Holds the Shortcut of the focused leaf node. It is null when a folder node or nothing is
		/// focused, and the key editors are disabled then.
		/// </summary>
		private Shortcut currentShortcut;
		/// <summary>
		/// Holds DEFAULT_SCHEME whenever the first combo entry is selected, whatever that entry's
		/// text is.
		/// </summary>
		private string currentScheme;
		private DevExpress.XtraEditors.SimpleButton defaultButton;
		private DevExpress.XtraEditors.SimpleButton saveAsButton;
		private DevExpress.XtraEditors.SimpleButton deleteButton;
		private Quest.Toad.TreeList.ToadTreeList treeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListNameColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListDescColumn;
		private DevExpress.XtraEditors.SimpleButton reportButton;
		private System.ComponentModel.Container components = null;

		public ShortcutConfigControl()
		{
			InitializeComponent();
			// Each facility instance is cast to IShortcutFacility, so an instance of any other
			// type throws InvalidCastException here.
			foreach(Facility module in FacilityFactory.GetFacilities("Module/Shortcut"))
			{
				foreach (Shortcut shortcut in ((IShortcutFacility) module.Instance).GetShortcuts())
				{
					// If two facilities supply the same name, only the first one seen is kept.
					if (!shortcutList.ContainsKey(shortcut.Name))
					{
						shortcutList.Add(shortcut.Name, new Shortcut(shortcut));
					}
				}
			}
			// Only static fields are stored, keyed by field name.
			foreach (FieldInfo fi in typeof(Scope).GetFields())
			{
				if (fi.IsStatic) { scopes[fi.Name] = fi.GetValue(null); }
			}
			// currentScheme must be set before UpdateSchemes, which selects the matching combo
			// entry; the tree is then built from shortcutList.
			currentScheme = Global.Settings.KeyboardBindings;
			UpdateSchemes();
			UpdateList();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShortcutConfigControl));
			this.schemeSelect = new DevExpress.XtraEditors.ComboBoxEdit();
			this.saveAsButton = new DevExpress.XtraEditors.SimpleButton();
			this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
			this.quickSearch = new DevExpress.XtraEditors.TextEdit();
			this.schemeLabel = new Quest.Toad.Controls.ToadLabel();
			this.quickSearchLabel = new Quest.Toad.Controls.ToadLabel();
			this.currentList = new DevExpress.XtraEditors.ComboBoxEdit();
			this.currentLabel = new Quest.Toad.Controls.ToadLabel();
			this.removeButton = new DevExpress.XtraEditors.SimpleButton();
			this.currentKey = new DevExpress.XtraEditors.TextEdit();
			this.shortcutLabel = new Quest.Toad.Controls.ToadLabel();
			this.assignButton = new DevExpress.XtraEditors.SimpleButton();
			this.usedLabel = new Quest.Toad.Controls.ToadLabel();
			this.usedList = new DevExpress.XtraEditors.ComboBoxEdit();
			this.defaultButton = new DevExpress.XtraEditors.SimpleButton();
			this.treeList = new Quest.Toad.TreeList.ToadTreeList();
			this.treeListNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListDescColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.reportButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.schemeSelect.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.quickSearch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.currentList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.currentKey.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.usedList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			this.SuspendLayout();
			// 
			// schemeSelect
			// 
			resources.ApplyResources(this.schemeSelect, "schemeSelect");
			this.helpTopicProvider.SetHelpFile(this.schemeSelect, "");
			this.helpTopicProvider.SetHelpTopic(this.schemeSelect, "");
			this.schemeSelect.Name = "schemeSelect";
			this.schemeSelect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.schemeSelect.Properties.Items.AddRange(new object[] {
            resources.GetString("schemeSelect.Properties.Items")});
			this.schemeSelect.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.schemeSelect.SelectedIndexChanged += new System.EventHandler(this.schemeSelect_SelectedIndexChanged);
			// 
			// saveAsButton
			// 
			this.helpTopicProvider.SetHelpFile(this.saveAsButton, "");
			this.helpTopicProvider.SetHelpTopic(this.saveAsButton, "");
			resources.ApplyResources(this.saveAsButton, "saveAsButton");
			this.saveAsButton.Name = "saveAsButton";
			this.saveAsButton.Click += new System.EventHandler(this.saveAsButton_Click);
			// 
			// deleteButton
			// 
			this.helpTopicProvider.SetHelpFile(this.deleteButton, "");
			this.helpTopicProvider.SetHelpTopic(this.deleteButton, "");
			resources.ApplyResources(this.deleteButton, "deleteButton");
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// quickSearch
			// 
			resources.ApplyResources(this.quickSearch, "quickSearch");
			this.helpTopicProvider.SetHelpFile(this.quickSearch, "");
			this.helpTopicProvider.SetHelpTopic(this.quickSearch, "");
			this.quickSearch.Name = "quickSearch";
			this.quickSearch.Leave += new System.EventHandler(this.quickSearch_Leave);
			this.quickSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.quickSearch_KeyDown);
			// 
			// schemeLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.schemeLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.schemeLabel, "");
			resources.ApplyResources(this.schemeLabel, "schemeLabel");
			this.schemeLabel.Name = "schemeLabel";
			this.toolTip.SetSuperTip(this.schemeLabel, null);
			// 
			// quickSearchLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.quickSearchLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.quickSearchLabel, "");
			resources.ApplyResources(this.quickSearchLabel, "quickSearchLabel");
			this.quickSearchLabel.Name = "quickSearchLabel";
			this.toolTip.SetSuperTip(this.quickSearchLabel, null);
			// 
			// currentList
			// 
			resources.ApplyResources(this.currentList, "currentList");
			this.helpTopicProvider.SetHelpFile(this.currentList, "");
			this.helpTopicProvider.SetHelpTopic(this.currentList, "");
			this.currentList.Name = "currentList";
			this.currentList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.currentList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// currentLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.currentLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.currentLabel, "");
			resources.ApplyResources(this.currentLabel, "currentLabel");
			this.currentLabel.Name = "currentLabel";
			this.toolTip.SetSuperTip(this.currentLabel, null);
			// 
			// removeButton
			// 
			this.helpTopicProvider.SetHelpFile(this.removeButton, "");
			this.helpTopicProvider.SetHelpTopic(this.removeButton, "");
			resources.ApplyResources(this.removeButton, "removeButton");
			this.removeButton.Name = "removeButton";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// currentKey
			// 
			resources.ApplyResources(this.currentKey, "currentKey");
			this.helpTopicProvider.SetHelpFile(this.currentKey, "");
			this.helpTopicProvider.SetHelpTopic(this.currentKey, "");
			this.currentKey.Name = "currentKey";
			this.currentKey.EditValueChanged += new System.EventHandler(this.currentKey_EditValueChanged);
			this.currentKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.currentKey_KeyPress);
			this.currentKey.KeyUp += new System.Windows.Forms.KeyEventHandler(this.currentKey_KeyUp);
			this.currentKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.currentKey_KeyDown);
			this.currentKey.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.currentKey_CustomDisplayText);
			// 
			// shortcutLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.shortcutLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.shortcutLabel, "");
			resources.ApplyResources(this.shortcutLabel, "shortcutLabel");
			this.shortcutLabel.Name = "shortcutLabel";
			this.toolTip.SetSuperTip(this.shortcutLabel, null);
			// 
			// assignButton
			// 
			this.helpTopicProvider.SetHelpFile(this.assignButton, "");
			this.helpTopicProvider.SetHelpTopic(this.assignButton, "");
			resources.ApplyResources(this.assignButton, "assignButton");
			this.assignButton.Name = "assignButton";
			this.assignButton.Click += new System.EventHandler(this.assignButton_Click);
			// 
			// usedLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.usedLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.usedLabel, "");
			resources.ApplyResources(this.usedLabel, "usedLabel");
			this.usedLabel.Name = "usedLabel";
			this.toolTip.SetSuperTip(this.usedLabel, null);
			// 
			// usedList
			// 
			resources.ApplyResources(this.usedList, "usedList");
			this.helpTopicProvider.SetHelpFile(this.usedList, "");
			this.helpTopicProvider.SetHelpTopic(this.usedList, "");
			this.usedList.Name = "usedList";
			this.usedList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.usedList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// defaultButton
			// 
			this.helpTopicProvider.SetHelpFile(this.defaultButton, "");
			this.helpTopicProvider.SetHelpTopic(this.defaultButton, "");
			resources.ApplyResources(this.defaultButton, "defaultButton");
			this.defaultButton.Name = "defaultButton";
			this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
			// 
			// treeList
			// 
			this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
			this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
			this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListNameColumn,
            this.treeListDescColumn});
			this.helpTopicProvider.SetHelpFile(this.treeList, "");
			this.helpTopicProvider.SetHelpTopic(this.treeList, "");
			resources.ApplyResources(this.treeList, "treeList");
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsView.ShowColumns = false;
			this.treeList.OptionsView.ShowFocusedFrame = false;
			this.treeList.OptionsView.ShowHorzLines = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowVertLines = false;
			this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
			// 
			// treeListNameColumn
			// 
			resources.ApplyResources(this.treeListNameColumn, "treeListNameColumn");
			this.treeListNameColumn.FieldName = "treeListNameColumn";
			this.treeListNameColumn.Name = "treeListNameColumn";
			this.treeListNameColumn.OptionsColumn.ReadOnly = true;
			// 
			// treeListDescColumn
			// 
			resources.ApplyResources(this.treeListDescColumn, "treeListDescColumn");
			this.treeListDescColumn.FieldName = "treeListDescColumn";
			this.treeListDescColumn.Name = "treeListDescColumn";
			this.treeListDescColumn.OptionsColumn.ReadOnly = true;
			// 
			// reportButton
			// 
			this.helpTopicProvider.SetHelpFile(this.reportButton, "");
			this.helpTopicProvider.SetHelpTopic(this.reportButton, "");
			resources.ApplyResources(this.reportButton, "reportButton");
			this.reportButton.Name = "reportButton";
			this.reportButton.Click += new System.EventHandler(this.reportButton_Click);
			// 
			// ShortcutConfigControl
			// 
			this.Controls.Add(this.reportButton);
			this.Controls.Add(this.treeList);
			this.Controls.Add(this.defaultButton);
			this.Controls.Add(this.usedList);
			this.Controls.Add(this.usedLabel);
			this.Controls.Add(this.assignButton);
			this.Controls.Add(this.shortcutLabel);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.currentLabel);
			this.Controls.Add(this.currentList);
			this.Controls.Add(this.quickSearchLabel);
			this.Controls.Add(this.schemeLabel);
			this.Controls.Add(this.quickSearch);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.saveAsButton);
			this.Controls.Add(this.schemeSelect);
			this.Controls.Add(this.currentKey);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "99");
			this.Name = "ShortcutConfigControl";
			this.toolTip.SetSuperTip(this, null);
			this.Load += new System.EventHandler(this.ShortcutConfigControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.schemeSelect.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.quickSearch.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.currentList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.currentKey.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.usedList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilds currentList as "key (Scope)" entries and selects the first one. Remove is
		/// enabled only when an entry is shown. With no shortcut selected, every editor is disabled
		/// instead. UpdateUsed always runs last, so the clash list matches the key box, which has
		/// just been cleared.
		/// </summary>
		private void UpdateShortcut()
		{
			currentList.Properties.Items.Clear();
			currentList.Text = string.Empty;
			currentKey.Text = string.Empty;

			if (currentShortcut != null)
			{
				currentList.Enabled = true;
				currentKey.Enabled = true;
				usedList.Enabled = true;

				foreach (Shortcut.Binding binding in currentShortcut.Bindings)
				{
					// Bindings without a key are skipped, so a shortcut can have bindings and
					// still show an empty list.
					if (binding.Shortcut != null)
					{
						currentList.Properties.Items.Add(Shortcut.Shortcut2String(binding.Shortcut) + " (" + binding.Scope.ToString() + ")");
					}
				}

				if (currentList.Properties.Items.Count > 0)
					currentList.SelectedIndex = 0;

				removeButton.Enabled = currentList.Text.Length > 0;
			}
			else
			{
				usedList.Text = string.Empty;
				removeButton.Enabled = false;
				assignButton.Enabled = false;
				currentList.Enabled = false;
				currentKey.Enabled = false;
				usedList.Enabled = false;
			}

			UpdateUsed();
		}

		/// <summary>
		/// Gives the hint shown in the empty key box. It returns an empty string for null or for a
		/// shortcut with neither flag set.
		/// </summary>
		private string GetShortCutHint(Shortcut shortcut)
		{
			string hint = string.Empty;
			if (shortcut != null)
			{
				if (shortcut.AcceptsTwoKeys)
				{
					if (shortcut.OnlyOneBinding)
						hint = Global.GetString(typeof(ShortcutConfigControl), "Accepts two-key shortcuts and accepts only one binding");
					else
						hint = Global.GetString(typeof(ShortcutConfigControl), "Accepts two-key shortcuts");
				}
				else if (shortcut.OnlyOneBinding)
				{
					hint = Global.GetString(typeof(ShortcutConfigControl), "Accepts only one binding");
				}
			}
			return hint;
		}

		/// <summary>
		/// Keeps item 0 and re-adds every available scheme except DEFAULT_SCHEME. The handler is
		/// detached while this runs, so reselecting currentScheme does not reload bindings or
		/// prompt.
		/// </summary>
		private void UpdateSchemes()
		{
			schemeSelect.SelectedIndexChanged -= new EventHandler(schemeSelect_SelectedIndexChanged);
			while (schemeSelect.Properties.Items.Count > 1)
				schemeSelect.Properties.Items.RemoveAt(1);
			bool found = false;
			foreach (string scheme in Shortcut.AvailableBindings)
			{
				if (scheme != DEFAULT_SCHEME)
				{
					schemeSelect.Properties.Items.Add(scheme);
					if (scheme == currentScheme)
					{
						schemeSelect.SelectedIndex = schemeSelect.Properties.Items.Count - 1;
						found = true;
					}
				}
			}
			// The handler is reattached before the fallback, so moving from another index to index
			// 0 runs it and reloads the bindings.
			schemeSelect.SelectedIndexChanged += new EventHandler(schemeSelect_SelectedIndexChanged);
			if (!found)
				schemeSelect.SelectedIndex = 0;
			UpdateSchemeEnabled();
		}

		/// <summary>
		/// Shows the hint instead of a blank box while no key has been captured.
		/// </summary>
		private void currentKey_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Value as string))
				e.DisplayText = GetShortCutHint(currentShortcut);
		}

		/// <summary>
		/// Key presses are swallowed so typed characters never reach the text; KeyUp builds the
		/// text instead.
		/// </summary>
		private void currentKey_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		private void currentKey_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Releasing Alt, Shift or Ctrl alone is ignored, so modifiers can be held. e.KeyData
		/// carries the modifiers. The text is replaced when it already holds a comma, when the
		/// shortcut takes one key, or when it is empty; otherwise ",key" is appended. For a two-key
		/// shortcut, keys A, B, C give "A", then "A,B", then "C".
		/// </summary>
		private void currentKey_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Menu && e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey)
			{
				e.Handled = true;
				string value = Shortcut.Key2String(e.KeyData);

				if (currentKey.Text.IndexOf(',') >= 0 ||
					!(currentShortcut.AcceptsTwoKeys) ||
					currentKey.Text.Length == 0)
					currentKey.Text = value;
				else
					currentKey.Text += "," + value;

				UpdateUsed();
			}
		}

		/// <summary>
		/// Assign is available only while the key box holds text.
		/// </summary>
		private void currentKey_EditValueChanged(object sender, EventArgs e)
		{
			assignButton.Enabled = currentKey.Text.Length > 0;
		}

		/// <summary>
		/// The tree is rebuilt between BeginUpdate and EndUpdate, with EndUpdate in finally. The
		/// filter is a case-insensitive substring match on the full name. For example,
		/// "Editor.Copy" matches "copy" and gets a folder "Editor" and a leaf "Copy", with '&amp;'
		/// removed from the description. A non-empty filter expands every node.
		/// </summary>
		private void UpdateList()
		{
			string shortcutName = quickSearch.Text;
			
			treeList.BeginUpdate();
			
			try
			{
				treeList.Nodes.Clear();

				foreach (Shortcut shortcut in shortcutList.Values)
				{
					if (shortcutName.Length <= 0 ||
						shortcut.Name.IndexOf(shortcutName, StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						// Names with no dot never get a node.
						if (shortcut.Name.IndexOf(".") >= 0)
						{
							forceParentNodes(shortcut.Name);

							TreeListNode newNode =
								treeList.AppendNode(new object[] { shortNodeName(shortcut), shortcut.Description.Replace("&", string.Empty) }, getParentNode(shortcut));
							newNode.Tag = shortcut;
						}
					}
				}
			}
			finally
			{
				treeList.EndUpdate();
			}

			if (shortcutName.Length > 0)
			{
				ExpandAll(true);
			}
		}

		/// <summary>
		/// Runs ExpandAllOperation over every node in the tree.
		/// </summary>
		private void ExpandAll(bool expanded)
		{
			ExpandAllOperation operation = new ExpandAllOperation(expanded);
			treeList.NodesIterator.DoOperation(operation);
		}
		private sealed class ExpandAllOperation : TreeListOperation
		{
			private bool expanded;
			public ExpandAllOperation( bool expanded)
			{
				this.expanded = expanded;
			}
			/// <summary>
			/// Sets Expanded only when it differs from the wanted value.
			/// </summary>
			public override void Execute(TreeListNode node)
			{
				if (node.Expanded != expanded)
					node.Expanded = expanded;
			}
		}

		private static string parentNodeName( Shortcut shortcut )
		{
			return parentNodeName(shortcut.Name );
		}
		/// <summary>
		/// Returns the text before the last dot: "A.B.C" gives "A.B", and a name without a dot
		/// gives an empty string.
		/// </summary>
		private static string parentNodeName( string shortcutName)
		{
			int separatorPos = shortcutName.LastIndexOf(".");
			
			if (separatorPos > -1)
			{
				return shortcutName.Substring(0, separatorPos);
			}
			else
			{
				return string.Empty;
			}
		}

		private static string shortNodeName(Shortcut shortcut)
		{
			return shortNodeName(shortcut.Name);
		}
		/// <summary>
		/// Returns the text after the last dot: "A.B.C" gives "C", and a name without a dot is
		/// returned whole.
		/// </summary>
		private static string shortNodeName(string shortcutName)
		{
			int separatorPos = shortcutName.LastIndexOf(".");
			
			if (separatorPos > -1)
			{
				return shortcutName.Substring(separatorPos+1);
			}
			else
			{
				return shortcutName;
			}

		}

		private TreeListNode getParentNode(Shortcut shortcut)
		{
			return getParentNode(parentNodeName(shortcut));
		}
		/// <summary>
		/// Folder nodes carry their dotted path as a string Tag and leaves carry a Shortcut, so
		/// only folders can match. The result is null when none does, and AppendNode then adds at
		/// the root level.
		/// </summary>
		private TreeListNode getParentNode(string parentName)
		{
			TreeListFindParentOperation operation = new TreeListFindParentOperation(parentName);
			treeList.NodesIterator.DoOperation(operation);
			return operation.Parent;
		}
		private sealed class TreeListFindParentOperation : TreeListOperation
		{
			private string parentName;
			private TreeListNode parent;
			private bool foundParent;
			public TreeListFindParentOperation( string parentName )
			{
				this.parentName = parentName;
			}
			public override void Execute(TreeListNode node)
			{
				if (node.Tag is string && (string )node.Tag == parentName)
				{
					parent = node;
					foundParent = true;
				}
					
			}
			/// <summary>
			/// Iteration stops after the first match, so the first folder in iteration order wins.
			/// </summary>
			public override bool CanContinueIteration (DevExpress.XtraTreeList.Nodes.TreeListNode  node)
			{
				return !foundParent;
			}
			public TreeListNode Parent
			{
				get
				{
					return parent;
				}
			}
					
		}

		/// <summary>
		/// For "A.B.C", the loop first ensures folder "A" and then "A.B"; the last segment is the
		/// leaf and gets no folder. Each folder is created before its children, so the grandparent
		/// lookup finds it.
		/// </summary>
		private void forceParentNodes( string shortcutName )
		{

			StringBuilder nodeName = new StringBuilder();
			string part = shortcutName;
			int separatorPos = part.IndexOf(".");
			bool first = true;
			while (separatorPos > -1)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					nodeName.Append(".");
				}
				nodeName.Append(part.Substring(0,separatorPos));
				
				string nName = nodeName.ToString();
				TreeListNode parent = getParentNode(nName);
				if (parent == null)
				{
					// Looks up the parent of the folder being created; a top-level folder gets
					// null and lands at the root.
					TreeListNode grandParent = getParentNode(parentNodeName(nName));
					parent = treeList.AppendNode(new object[] { shortNodeName(nName), string.Empty }, grandParent);
					parent.Tag = nName;
				}
				
				// Moves past the dot to the next segment.
				part = part.Substring(separatorPos+1);
				separatorPos = part.IndexOf(".");
			}
			
		}

		/// <summary>
		/// Lists other shortcuts whose bindings clash with the key box text, after removing
		/// "(Global)". A binding clashes when it is == to the typed key. It also clashes when the
		/// typed key is two-key and the binding is a single key equal to the typed first key. For
		/// example, typed "K,C" against another's "K" is listed.
		/// </summary>
		private void UpdateUsed()
		{
			usedList.Properties.Items.Clear();
			usedList.Text = string.Empty;

			string value = currentKey.EditValue as string;
			value = value.Replace("(Global)", string.Empty).Trim();
			if (value.Length > 0)
			{
				BarShortcut shortcut = Shortcut.String2Shortcut(value);
				foreach (Shortcut s in shortcutList.Values)
				{
					if (s != currentShortcut)
					{
						foreach (Shortcut.Binding binding in s.Bindings)
						{
							if (shortcut == binding.Shortcut || (binding.Shortcut != null
								&& shortcut.Key == binding.Shortcut.Key && shortcut.SecondKey != Keys.None
								&& binding.Shortcut.SecondKey == Keys.None))
							{
								usedList.Properties.Items.Add(s.Name + " (" + binding.Scope.ToString() + ")");
							}
						}
					}
				}

				if (usedList.Properties.Items.Count > 0)
					usedList.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The selected "key (Scope)" entry is split back into the key and the Scope name, which
		/// goes through the scopes table.
		/// </summary>
		private void removeButton_Click(object sender, EventArgs e)
		{
			string value = currentList.SelectedItem as string;
			if (value != null)
			{
				BarShortcut shortcut = Shortcut.String2Shortcut(removeScope(value));
				currentShortcut.RemoveShortcut((Scope)scopes[getScope(value)], shortcut);

				UpdateShortcut();

				changed = true;
			}
		}

		/// <summary>
		/// "X (Global)" gives "X" and "(Global) X" gives "X". Text without a pair of brackets is
		/// returned unchanged.
		/// </summary>
		private string removeScope(string val)
		{
			int start = val.IndexOf("(");
			int end = val.IndexOf(")");
			if (start > -1 && end > start)
				if (start == 0)
					val = val.Substring(end + 1).Trim();
				else
					val = val.Substring(0, start).Trim();

			return val;
		}

		/// <summary>
		/// Returns the text inside the first pair of brackets, or "Global" when there is none.
		/// </summary>
		private string getScope(string val)
		{
			int start = val.IndexOf("(");
			int end = val.IndexOf(")");
			if (start > -1 && end > start)
				return val.Substring(start + 1, end - start - 1);

			return "Global";
		}

		/// <summary>
		/// New bindings are always added in Scope.Global. Text that parses to null, or to a key
		/// whose IsExist is false, is ignored with no message.
		/// </summary>
		private void assignButton_Click(object sender, EventArgs e)
		{
			if (currentKey.Text.Length > 0)
			{
				BarShortcut shortcut = Shortcut.String2Shortcut(currentKey.Text);
				if (shortcut != null && shortcut.IsExist)
				{
					currentShortcut.SetShortcut(Scope.Global, shortcut);

					UpdateShortcut();

					changed = true;
				}
			}
		}

		/// <summary>
		/// With a leaf selected, only that shortcut is reset. Otherwise the user confirms and every
		/// shortcut is reset. The combo is moved to the default entry with its handler detached, so
		/// no scheme file is loaded, and UpdateSchemeEnabled then sets currentScheme to
		/// DEFAULT_SCHEME.
		/// </summary>
		private void defaultButton_Click(object sender, EventArgs e)
		{
			if(currentShortcut != null)
			{
				currentShortcut.ResetDefaults();

				UpdateShortcut();

				changed = true;
			}
			else
			{
				DialogResult dr = ConfirmationForm.Show(ConfirmationButtons.YesNo,
														Global.ApplicationTitle,
														Global.GetString(typeof(ShortcutConfigControl), "Are you sure you want to reset all shortcuts to defaults?"));

				if (dr == DialogResult.Yes)
				{
					schemeSelect.SelectedIndexChanged -= new EventHandler(this.schemeSelect_SelectedIndexChanged);
					schemeSelect.SelectedIndex = 0;
					schemeSelect.SelectedIndexChanged += new EventHandler(this.schemeSelect_SelectedIndexChanged);
					UpdateSchemeEnabled();
					foreach (Shortcut shortcut in shortcutList.Values)
					{
						shortcut.ResetDefaults();
					}
					changed = true;
				}
			}
		}

		/// <summary>
		/// Bindings are written only when changed is set and the MapValidation check returns false.
		/// The scheme is reloaded and stored in settings either way.
		/// </summary>
		public override void SaveConfig()
		{
			if (changed && !MapValidation.IsValidFreeware(Global.CurrentConnection))
			{
				SaveSettings();
			}
			Shortcut.LoadBindings(currentScheme, true);
			Global.Settings.KeyboardBindings = currentScheme;

			changed = false;
		}

		#region Control behaviour
		/// <summary>
		/// If the user declines, UpdateSchemes puts the combo back on currentScheme, which still
		/// holds the previous scheme because UpdateSchemeEnabled has not run yet. Otherwise the
		/// scheme's file, if present, is loaded into shortcutList, and the tree and details are
		/// rebuilt.
		/// </summary>
		private void schemeSelect_SelectedIndexChanged(object sender, EventArgs e)
		{
			DialogResult dr;
			if (changed)
			{
				dr = ConfirmationForm.Show(Confirmations.DiscardChanges, ConfirmationButtons.YesNo, SystemIcons.Warning,
					Global.GetString(typeof(ShortcutConfigControl), "Discard changes"),
					Global.GetString(typeof(ShortcutConfigControl), "Changing scheme without applying changes will discard them.\nAre you sure you want to continue?"));
				if (dr != DialogResult.Yes)
				{
					UpdateSchemes();
					return;
				}
			}

			changed = false;

			UpdateSchemeEnabled();
			string selectedSchema = (string)schemeSelect.SelectedItem;
			string filename = Shortcut.Filename(selectedSchema, false);
			if (System.IO.File.Exists(filename))
				Shortcut.LoadBindings(selectedSchema, shortcutList, true);
			
			UpdateList();
			UpdateShortcut();
		}
		
		/// <summary>
		/// Derives currentScheme from the combo. Delete is enabled only for an entry other than the
		/// first whose scheme file exists.
		/// </summary>
		private void UpdateSchemeEnabled()
		{
			if (schemeSelect.SelectedIndex == 0)
			{
				currentScheme = DEFAULT_SCHEME;
			}
			else
			{
				currentScheme = ((string)schemeSelect.SelectedItem);
			}
			FileInfo fileInfo = new FileInfo(Shortcut.Filename(currentScheme, true));
			deleteButton.Enabled = (schemeSelect.SelectedIndex != 0 && fileInfo.Exists);
		}

		private const string DEFAULT_SCHEME = "Default";

		/// <summary>
		/// After confirmation the scheme file is deleted, and any error is ignored. If the scheme
		/// is no longer listed, UpdateSchemes falls back to index 0, which runs the change handler.
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
			DialogResult dr = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning,
									Global.GetString(typeof(ShortcutConfigControl), "Delete scheme"),
									Global.GetString(typeof(ShortcutConfigControl), "Are you sure you want to delete this entire keyboard scheme?"));

			if (dr != DialogResult.Yes)
				return;

			FileInfo fileInfo = new FileInfo(Shortcut.Filename((string)schemeSelect.SelectedItem, true));
			try
			{
				fileInfo.Delete();
			}
			catch { }
			changed = false;
			UpdateSchemes();
		}

		/// <summary>
		/// The name is ignored when it is null, empty, already in the combo or equal to
		/// DEFAULT_SCHEME, and nothing is saved then.
		/// </summary>
		private void saveAsButton_Click(object sender, EventArgs e)
		{
			string scheme = LineInputForm.Show(Global.GetString(typeof(ShortcutConfigControl), "Save keyboard scheme"),
					Global.GetString(typeof(ShortcutConfigControl), "Enter name of new keyboard scheme"), null);
			if (scheme != null &&
				scheme.Length > 0 &&
				!schemeSelect.Properties.Items.Contains(scheme) &&
				scheme != DEFAULT_SCHEME)
			{
				currentScheme = scheme;
				SaveSettings();
			}
		}

		/// <summary>
		/// Bindings for the default scheme are saved under "Custom" rather than "Default".
		/// UpdateSchemes then selects the saved scheme without firing the change handler.
		/// </summary>
		private void SaveSettings()
		{
			if (currentScheme == DEFAULT_SCHEME)
			{
				currentScheme = "Custom";
			}
			Shortcut.SaveBindings(currentScheme, shortcutList);

			UpdateSchemes();

		}

		/// <summary>
		/// Only leaf nodes, whose Tag is a Shortcut, select a shortcut; folders and an empty focus
		/// clear it.
		/// </summary>
		private void treeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			if(e.Node != null)
			{
				if (e.Node.Tag is Shortcut)
				{
					currentShortcut = (Shortcut) e.Node.Tag;
				}
				else
				{
					currentShortcut = null;
				}
			}
			else
			{
				currentShortcut = null;
			}
			UpdateShortcut();
		}

		private void ShortcutConfigControl_Load(object sender, EventArgs e)
		{
			treeList.Focus();
		}

		/// <summary>
		/// The filter is applied on leaving the box or on Enter, not on each keystroke.
		/// </summary>
		private void quickSearch_Leave(object sender, EventArgs e)
		{
			UpdateList();
		}

		private void quickSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				UpdateList();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Clears the filter so the report covers the whole tree, and restores it in finally. The
		/// HTML is written to the application data directory and opened. The closing notice appears
		/// only if no exception occurred.
		/// </summary>
		private void reportButton_Click(object sender, EventArgs e)
		{
			string scratchQuickSearchValue = quickSearch.Text;
			quickSearch.Text = null;
			try
			{
				string filename = Path.Combine(Global.ApplicationDataDirectory, "KeyboardHelp.html");
				if (!string.IsNullOrEmpty(scratchQuickSearchValue))
				{
					UpdateList();
				}

				using (StreamWriter file = File.CreateText(filename))
				{
					file.WriteLine("<html><title>Toad Keyboard Shortcuts</title><body>");
					file.WriteLine("<h1>{0} - {1} keyboard scheme</h1>", Global.ApplicationTitle, schemeSelect.EditValue);
					file.WriteLine("<table width=100%>");


					WriteNodes(treeList.Nodes, file, 0);

					file.WriteLine("</table></body></html>");
				}
				BrowserForm.Open(filename);
			}
			finally
			{
				quickSearch.Text = scratchQuickSearchValue;
				if (!string.IsNullOrEmpty(scratchQuickSearchValue))
				{
					UpdateList();
				}
			}
			ConfirmationForm.Show(Global.GetString(typeof(ShortcutConfigControl), "A document has been opened in the web browser showing your current keyboard mappings."));
		}

		/// <summary>
		/// A leaf with at least one live binding becomes a row with its full name, its description
		/// and its keys separated by commas. A folder gets a row only when some descendant has a
		/// live binding, and its children follow one level deeper. Leaves with no binding are left
		/// out.
		/// </summary>
		private static void WriteNodes(TreeListNodes nodes, StreamWriter writer, int depth)
		{
			foreach (TreeListNode child in nodes)
			{
				Shortcut shortcut = child.Tag as Shortcut;
				if (shortcut != null && HasBinding(shortcut))
				{
					writer.Write("<tr><td>");
					PrintDepth(writer, depth);
					writer.Write(HttpUtility.HtmlEncode(shortcut.Name.Replace("&", "")));
					writer.Write("</td><td>");
					writer.Write(HttpUtility.HtmlEncode(shortcut.Description.Replace("&", "")));
					writer.Write("</td><td>");

					bool first = true;
					foreach (Shortcut.Binding binding in shortcut.Bindings)
					{
						if (binding.Shortcut != null && binding.Shortcut.IsExist)
						{
							if (first)
							{
								first = false;
							}
							else
							{
								writer.Write(", ");
							}
							writer.Write(HttpUtility.HtmlEncode(binding.Shortcut.ToString()));
						}
					}

					writer.WriteLine("</td></tr>");
				}
				else if (HasShortcut(child))
				{
					writer.Write("<tr><td>");
					PrintDepth(writer, depth);
					writer.Write(HttpUtility.HtmlEncode(((string)child[0]).Replace("&", "")));
					writer.Write("</td></tr>");
					WriteNodes(child.Nodes, writer, depth + 1);
				}
			}
		}

		/// <summary>
		/// Writes three non-breaking spaces per level of depth.
		/// </summary>
		private static void PrintDepth(StreamWriter writer, int depth)
		{
			for (int i = 0; i < depth; i++)
			{
				writer.Write("&nbsp;&nbsp;&nbsp;");
			}
		}

		/// <summary>
		/// Searches depth-first through descendants for any shortcut with a live binding.
		/// </summary>
		private static bool HasShortcut(TreeListNode parent)
		{
			foreach (TreeListNode child in parent.Nodes)
			{
				Shortcut shortcut = child.Tag as Shortcut;
				if (shortcut != null &&
					HasBinding(shortcut))
				{
					return true;
				}
				if (child.Nodes.Count > 0 && HasShortcut(child))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A binding counts only when it has a key and that key's IsExist is true.
		/// </summary>
		private static bool HasBinding(Shortcut shortcut)
		{
			foreach (Shortcut.Binding binding in shortcut.Bindings)
			{
				if (binding.Shortcut != null && binding.Shortcut.IsExist)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
