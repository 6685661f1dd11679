/*
 * Part of the object palette tool window. It reacts to settings changes, maps tree nodes to the
 * objects they stand for, drives the object-type and database filter controls, and keeps a history
 * of visited object locations. Filter state lives in Global.Settings.FilterContext, keyed by trl.
 * UpdateCriteria and UpdateDatabaseFilter copy that state into the criteria editor, the drop-down
 * button images and the tooltips, and FilterContext_ContextChanged calls them whenever the context
 * changes. History entries are stored as location strings in trlHistory and become trls again only
 * while their connection is open. Middle clicks over the left list are caught by the message
 * filter and open the clicked object in an external viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.About;
using DevExpress.Utils.Frames;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Events;

using Quest.Toad.ActionManagement;
using Quest.Toad.WebBrowser;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Filter;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.ObjectDetails;
using Quest.Toad.VersionControl;
using Quest.Toad.VersionControl.SqlScript;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Base = Quest.Toad.DatabaseBrowser.ObjectPaletteControl_BaseButtons;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using DevExpress.Utils.Menu;
using Syncfusion.XlsIO.Parser.Biff_Records;

using ActiproSoftware.UI.WinForms.Tabs;
using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.DatabaseBrowser {
	// ===============================================================================
	// ObjectPaletteControl
	//
	public partial class ObjectPaletteControl : Quest.Toad.Gui.ToolWinControl, Quest.Toad.ActionManagement.IActionExtensible,
	  Quest.Toad.Notification.IConnectionEventSink, 
	  Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink,
	  Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Gui.IConnectionControl, Quest.Toad.Db.ILocalSchemaContext, 
	  Quest.Toad.ActionManagement.IUIInvocationPoint, Quest.Toad.Gui.IEditControl, Quest.Toad.Gui.IEditControlOpen,
	  IHistoryControl, IMessageFilter, Quest.Toad.Grid.IRepositoryHolder, IFocusEventSink {

		/// <summary>
		/// When ObjectPaletteDetails is on, a separate ObjectViewerForm serving as the default
		/// viewer is closed. When it is off, the form hosting a follower control is disposed
		/// instead, so only one kind of viewer stays alive.
		/// </summary>
		public void SettingsChanged() {
			if (BrowserSettings.Instance.ObjectPaletteDetails) {
				ObjectViewerForm form = this.DefaultObjectViewer as ObjectViewerForm;
				if (form != null)
					form.Close();
			} else {
				if (this.DefaultObjectViewer is ObjectDetailsFollowerControl && this.DefaultObjectViewer.Parent != null) {
					DefaultObjectViewer.Parent.Dispose();
				}
			}

			this.repositoryGenerator.UpdateSettings();

			// The whole UI is rebuilt only when this module's settings checksums differ from the
			// saved ones. The new checksums are stored first, so a later call with unchanged
			// settings only repaints the background.
			if (Global.Settings.IsSettingsChecksumModified(this.settingsCheckSums)) {
				this.settingsCheckSums = Global.Settings.GetSettingsChecksums(MODULE_NAME);
				// paneType is updated before RebuildUI so that the rebuild lays out the newly
				// chosen pane type.
				if (this.paneType != BrowserSettings.Instance.PaneType) {
					this.paneType = BrowserSettings.Instance.PaneType;					
				}

				RebuildUI();
			} else {
				UpdateBackground();
			}
		}

		public void RevertSettings(object sender, System.EventArgs args) {
		}

		PersistentRepository IRepositoryHolder.Repositories {
			get { return this.persistentRepository; }
		}

		/// <summary>
		/// The palette has no grid row behind its editors, so it reports none, and the remaining
		/// repository callbacks do nothing.
		/// </summary>
		Quest.FastData.FastRow IRepositoryHolder.GetCurrentRow() {
			return null;
		}

		void IRepositoryHolder.ReadLobs() {
			// do nothing
		}

		void IRepositoryHolder.ReplaceCurrentEditor(RepositoryItem newRepository, bool editing) {
			// do nothing
		}

		void IRepositoryHolder.SetNewEditValue(object newValue) {
			// do nothing
		}

		private static ITrl CloneTrl(ITrl dt) {
			return TrlScheme.CloneTrl(dt);
		}

		/// <summary>
		/// Returns the object a node stands for, or null when the node is only a container. In list
		/// panes only leaf ITrlShow nodes, SQL script folders and scripts count. In the tree view a
		/// schema node counts unless it is the connection's own schema. Any other node counts only
		/// if its nearest ancestor carrying an ITrl is not of schema type. Dummy-scheme
		/// placeholders never count.
		/// </summary>
		private ITrl ObjectFromNode(TreeListNode node) {
			ITrl trl = node.Tag as ITrl;
			if (trl != null && trl.Parser.Scheme != "dummy") {
				if (this.PaneType != BrowserSettings.LeftPaneType.Treeview) {
					if (node.HasChildren || !(trl is ITrlShow)) {
						if (!(trl is SqlScriptFolderTrl) && !(trl is SqlScriptTrl)) {
							return null;
						}
					}
					return trl;
				} else {
					TrlParser tp = new TrlParser(trl);
					// In a connection tree the schema type and location are taken from the node's
					// own connection, because the tree can hold several connections.
					if (this.PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview) {
						ITrl cschemaTrl = trl.Connection.SchemaTrl;
						this.schemaType = cschemaTrl.Parser.Type;
						this.schemaTrlLocation = cschemaTrl.Location;
					}
					if (tp.Type == this.schemaType) {
						if (trl.Location == this.schemaTrlLocation)
							return null;
						return trl;
					} else {
						// Find parent to check if it is schema folder
						ITrl folderTrl = trl;
						// Walks up past ancestors whose Tag is not an ITrl. If the root is passed,
						// node becomes null and the method falls through to return null.
						do {

							node = node.ParentNode;
							if (node == null)
								break;

							folderTrl = node.Tag as ITrl;
						} while (folderTrl == null);

						if (node != null) {
							tp = new TrlParser(folderTrl);
							if(tp.Type == schemaType) {
								return null;
							}
							return trl;
						}
						
						// else - ignore this node
					}
				}
			}
			// Nodes tagged with a SubParentNode stand for the trl that node wraps.
			SubParentNode subParentNode = node != null ? node.Tag as SubParentNode : null;
			if (subParentNode != null)
				return subParentNode.Trl;
			return null;
		}

		private void ObjectPaletteControl_Load(object sender, System.EventArgs e) {
			// Column list visibility is restored before the toggle handler is attached, so the
			// initial Collapse is not written back to the settings.
			this.columnListVisible = BrowserSettings.Instance.ColumnListVisible;

			if (!columnListVisible)
				collapsibleSplitter.Collapse();

			collapsibleSplitter.SplitterStateToggled += new EventHandler(collapsibleSplitter_SplitterStateToggled);
			RebuildUI();
		}

		private void collapsibleSplitter_SplitterStateToggled(object sender, EventArgs e) {
			// The new visibility is persisted only while a connection is shown, and never in
			// design mode. Showing the list refreshes its columns for the focused node.
			if (collapsibleSplitter.Visible && this.Connection != null) {
				this.columnListVisible = columnList.Visible;

				if (!Global.InDesignMode) {
					BrowserSettings.Instance.ColumnListVisible = columnListVisible;
				}
				if (this.columnListVisible) {
					ITrl trl = this.GetFocusedNodeTrl();
					if(trl != null)
						UpdateColumnList(trl);
				}
			}
		}

		private ITrl GetFocusedNodeTrl() {
			ITrl trl = null;
			TreeListNode node = leftList.List.FocusedNode;
			if (node != null && node.Tag is ITrl)
				trl = (ITrl)node.Tag;
			return trl;
		}

		/// <summary>
		/// Walks from the node up to the root and returns the extra tab registered for the first
		/// ancestor type found in extraTabs, or null if none matches.
		/// </summary>
		internal IObjectPaletteTab CustomTab(TreeListNode node) {
			while (node != null) {
				ITrl trl = node.Tag as ITrl;
				if (trl != null && trl.Parser.Type != null && extraTabs.ContainsKey(trl.Parser.Type)) {
					return extraTabs[trl.Parser.Type];
				}
				node = node.ParentNode;
			}
			return null;
		}

		#region ListFilter

		/// <summary>
		/// For filterable types a missing or unfiltered filter clears criteriaDisplay and hides the
		/// filtered panel. Otherwise the readable criteria are shown and the panel appears. The
		/// criteria editor is enabled only for ITrlFilter types.
		/// </summary>
		private void UpdateCriteria() {
			ITrl trl = CurrentTypeTrl;
			if (trl is ITrlFilter) {
				FilterInfo filter = Global.Settings.FilterContext[trl];
				if (filter == null || filter.Unfiltered) {
					this.criteriaDisplay = null;
					this.criteriaEdit.EditValue = FilterInfo.DefaultCriteria();
					leftList.FilteredPanel.Visible = false;
				} else {
					this.criteriaDisplay = FilterInfo.GetDisplayedCriteria(filter);
					this.criteriaEdit.EditValue = filter.ToString();
					leftList.FilteredPanel.Visible = true;
				}
				this.criteriaEdit.Refresh();
				this.btnCriteriaDropDown.ImageIndex = FilterInfo.FilterImageIndex(filter);
			} else {
				leftList.FilteredPanel.Visible = false;
				btnCriteriaDropDown.ImageIndex = FilterInfo.FilterImageIndex(null);
			}
			this.criteriaEdit.Enabled = trl is ITrlFilter;
			UpdateCriteriaTooltip();
		}

		/// <summary>
		/// Builds a fresh tooltip on every call and disposes the previous one, so repeated updates
		/// do not pile up tooltip objects.
		/// </summary>
		private void UpdateCriteriaTooltip() {
			SuperToolTip tip = new SuperToolTip();
			SuperToolTipSetupArgs args = new SuperToolTipSetupArgs();
			if (this.criteriaDisplay == null) {
				args.Title.Text = null;
				args.Contents.Text = Global.GetString(typeof(ObjectPaletteControl), "Optionally enter a filter");
			} else {
				args.Title.Text = Global.GetString(typeof(ObjectPaletteControl), "Current filter");
				args.Contents.Text = this.criteriaDisplay;
			}
			tip.Setup(args);
			if (criteriaEdit.SuperTip != null)
				criteriaEdit.SuperTip.Dispose();
			criteriaEdit.SuperTip = tip;
		}

		private void btnDBFilterDropDown_Click(object sender, System.EventArgs e) {
			if (this.databaseTrl != null) {
				// The filter is reread after the modal editor closes, so the button image and
				// tooltip match whatever the user saved.
				FilterEditor.ShowDialog(this.databaseTrl);
				UpdateDatabaseFilter();
			}
		}

		private void btnDBFilterDropDown_ArrowButtonClick(object sender, System.EventArgs e) {
			CreateFilterDropDown(btnDBFilterDropDown, this.databaseTrl);
		}

		/// <summary>
		/// Returns null rather than an empty list for types that cannot be filtered.
		/// CreateFilterDropDown uses that null to leave out the named-filter section.
		/// </summary>
		private List<string> AvailableFilterNames(Quest.Toad.Trl.ITrl trl) {
			ITrlFilter trlFilter = trl as ITrlFilter;
			if (trlFilter != null) {
				return new List<string>(Global.Settings.NamedFilters.AvailableNames(trlFilter.FilterInfoType));
			}
			return null;
		}

		/// <summary>
		/// A new popup is built on every arrow click. popup_CloseUp disposes it together with its
		/// items. All filter items share GroupIndex 1 and are check buttons, so at most one appears
		/// pressed.
		/// </summary>
		private void CreateFilterDropDown(DevExpress.XtraEditors.DropDownButton button, Quest.Toad.Trl.ITrl trl) {
			PopupMenu popup = new PopupMenu(leftList.BarManager);
			button.DropDownControl = popup;
			popup.CloseUp += new EventHandler(popup_CloseUp);
			popup.BeginUpdate();
			try {
				List<string> filters = AvailableFilterNames(trl);
				if (filters != null) {
					popup.ShowCaption = true;
					popup.MenuCaption = Global.GetString(typeof(ObjectPaletteControl), "Named filters");
					FilterInfo currentFilter = Global.Settings.FilterContext[trl];
					BarButtonItem unfilteredItem = new BarButtonItem();
					unfilteredItem.Caption = Global.GetString(typeof(ObjectPaletteControl), "<None>");
					unfilteredItem.GroupIndex = 1;
					unfilteredItem.ButtonStyle = BarButtonStyle.Check;
					// Choosing None clears the filter for this trl. The handler refreshes the
					// database filter display when trl is the database trl, and the type criteria
					// otherwise.
					unfilteredItem.ItemClick += delegate(object sender, ItemClickEventArgs e) {
						Global.Settings.FilterContext[trl] = null;
						if (trl == this.databaseTrl) {
							UpdateDatabaseFilter();
						} else {
							UpdateCriteria();
						}
					};
					if (currentFilter == null)
						unfilteredItem.Down = true;
					popup.ItemLinks.Add(unfilteredItem);
					foreach (string f in new IterSort(filters)) {
						BarButtonItem filterItem = new BarButtonItem();
						filterItem.Caption = f;
						filterItem.GroupIndex = 1;
						filterItem.ButtonStyle = BarButtonStyle.Check;
						filterItem.ItemClick += delegate(object sender, ItemClickEventArgs e) {
							Global.Settings.FilterContext[trl] = GetFilterInfo(e.Item.Caption, trl);
							if (trl == this.databaseTrl) {
								UpdateDatabaseFilter();
							} else {
								UpdateCriteria();
							}
						};
						// Only the first named filter equal to the active filter is pressed.
						// Clearing currentFilter stops later names with identical content from
						// being pressed too.
						if (currentFilter != null) {
							FilterInfo fi = GetFilterInfo(f, trl);
							if (fi != null && fi.Equals(currentFilter)) {
								filterItem.Down = true;
								currentFilter = null; // for subsequent iterations
							}
						}
						popup.ItemLinks.Add(filterItem);
					}
				}

				// Import and export are offered only in the tree view, or when the trl is of the
				// connection's schema type.
				if (this.IsTreeView || trl.Parser.Type == trl.Connection.SchemaTrl.Parser.Type) {
					BarButtonItem exportFilterItem = new BarButtonItem(popup.Manager, Global.GetString(typeof(ObjectPaletteControl), "Export Filters..."));
					exportFilterItem.ItemClick += new ItemClickEventHandler(exportFilterItem_ItemClick);
					exportFilterItem.ImageIndex = CompositeImageManager.CompositeImageIndex(31, 139);
					popup.ItemLinks.Add(exportFilterItem).BeginGroup = true;

					BarButtonItem importFilterItem = new BarButtonItem(popup.Manager, Global.GetString(typeof(ObjectPaletteControl), "Import Filters..."));
					importFilterItem.ItemClick += new ItemClickEventHandler(importFilterItem_ItemClick);
					importFilterItem.ImageIndex = CompositeImageManager.CompositeImageIndex(30, 139);
					popup.ItemLinks.Add(importFilterItem).BeginGroup = false;
				}
			} finally {
				popup.EndUpdate();
			}
		}

		private void exportFilterItem_ItemClick(object sender, ItemClickEventArgs e) {
			string dialogQuestion = Global.GetString(typeof(ObjectPaletteControl), "Do you want to export named filters or the filters defined for the current connection?");
			// Both maps to OK, Named to Yes and Connection to No. The checks below test for OK
			// alongside Yes and No, so Both exports the two parts.
			DialogResult res = ConfirmationForm.Show(dialogQuestion,
				new ConfParam[] { new ConfButtons(
				0,
				new[] { Global.GetString(typeof(ObjectPaletteControl),"Both"),
                       Global.GetString(typeof(ObjectPaletteControl),"Named"),
                       Global.GetString(typeof(ObjectPaletteControl),"Connection"),
                       Global.GetString(typeof(ObjectPaletteControl),"Cancel")
                   },
				new bool[] { false, false, false, false },
				new DialogResult[] { DialogResult.OK, DialogResult.Yes, DialogResult.No, DialogResult.Cancel }
			) }
			);

			if (res == DialogResult.Cancel)
				return;

			// The saved file holds a Hashtable with a "Named" entry, a "Connection" entry, or
			// both, depending on the choice. It is written with BinaryFormatter and overwrites any
			// existing file.
			Hashtable re = new Hashtable();
			if (res == DialogResult.Yes || res == DialogResult.OK) {
				re.Add("Named", Global.Settings.NamedFilters.ExportCollection());
			}

			if (res == DialogResult.No || res == DialogResult.OK) {
				re.Add("Connection", Global.Settings.FilterContext.ExportCollectionForConnection(Connection));
			}

			using (SaveFileDialog fileDialog = new SaveFileDialog()) {
				fileDialog.Title = Global.GetString(typeof(ObjectPaletteControl), "Enter name of exported filters");
				fileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
				fileDialog.Filter = FileAssociations.DialogFilterForClass(this.GetType().FullName);
				DialogResult dialogResult = fileDialog.ShowDialog();
				if (dialogResult == DialogResult.OK) {
					BinaryFormatter formatter = new BinaryFormatter();
					using (FileStream fs = new FileStream(fileDialog.FileName, FileMode.Create,
						 FileAccess.Write, FileShare.None)) {
						formatter.Serialize(fs, re);
					}
				}
			}
		}

		private void importFilterItem_ItemClick(object sender, ItemClickEventArgs e) {
			using (OpenFileDialog fileDialog = new OpenFileDialog()) {
				fileDialog.Title = Global.GetString(typeof(ObjectPaletteControl), "Select the filter file you want to import");
				fileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
				fileDialog.Filter = FileAssociations.DialogFilterForClass(this.GetType().FullName);
				DialogResult dialogResult = fileDialog.ShowDialog();
				if (dialogResult == DialogResult.OK) {
					// Import goes through DoFileOpen with the file the user picked.
					DoFileOpen(fileDialog.FileName);
				}
			}
		}

		private void popup_CloseUp(object sender, EventArgs e) {
			PopupMenu popup = (PopupMenu)sender;
			// Every item was created for this one popup, so each is disposed before the popup
			// itself.
			foreach (BarItemLink link in new IterIsolate(popup.ItemLinks)) {
				link.Item.Dispose();
			}
			popup.Dispose();
		}

		private FilterInfo GetFilterInfo(string name, Quest.Toad.Trl.ITrl trl) {
			ITrlFilter trlFilter = trl as ITrlFilter;
			// A trl without a FilterInfoType yields null, so its named filters are never matched
			// or applied.
			if (trlFilter != null && (trlFilter.FilterInfoType != null)) {
				return Global.Settings.NamedFilters[name, trlFilter.FilterInfoType];
			}
			return null;
		}

		private void UpdateDatabaseFilter() {
			FilterInfo filter;
			if (this.databaseTrl != null) {
				filter = Global.Settings.FilterContext[this.databaseTrl];
			} else {
				filter = null;
			}
			btnDBFilterDropDown.ImageIndex = FilterInfo.FilterImageIndex(filter);
			// The tooltip names the schema level with the connection's display name for that type,
			// and adds the criteria text when a filter is set.
			string displayName = Connection.Scheme.ResolveDisplayName(Connection, ConnectionSchemaTrl.Parser.Type);
			if (filter == null) {
				schemaList.ToolTip = Global.GetString(typeof(ObjectPaletteControl), "Choose {0}", displayName);
			} else {
				schemaList.ToolTip = Global.GetString(typeof(ObjectPaletteControl), "Choose {0}\r\nCurrent filter:  {1}", displayName,
				  FilterInfo.GetDisplayedCriteria(filter));
			}
		}

		private void FilterContext_ContextChanged(object sender, TrlContextCollection.TrlContextChangedArgs args) {
			if (Connection != null) {
				// A change with a null Trl is treated as affecting everything. The database filter
				// display is refreshed only then, or when the changed location is the database's.
				// The type criteria are refreshed on every change.
				if (args.Trl == null || (this.databaseTrl != null && args.Trl.Location == this.databaseTrl.Location)) {
					this.UpdateDatabaseFilter();
				} 
				this.UpdateCriteria();
			}
		}

		private void btnCriteriaDropDown_Click(object sender, System.EventArgs e) {
			// The criteria display is refreshed before the editor opens, so it matches the current
			// type.
			UpdateCriteria();
			ITrl trl = this.CurrentTypeTrl;
			if (trl != null) {
				FilterEditor.ShowDialog(trl);
			}
		}

		private void btnCriteriaDropDown_ArrowButtonClick(object sender, System.EventArgs e) {
			CreateFilterDropDown(btnCriteriaDropDown, this.CurrentTypeTrl);
		}

		#endregion ListFilter

		private void ObjectPaletteControl_Enter(object sender, System.EventArgs e) {
			if (Connection != null && lastSchema != null) {
				Connection.LastSchema = lastSchema;
			}
		}

		private void criteriaEdit_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e) {
			// Shows the readable criteria instead of the raw edit value. When criteriaDisplay is
			// null, the control gets a null display text.
			e.DisplayText = criteriaDisplay;
		}

		private void criteriaEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if (e.KeyChar == '\r') {
				// Marking Enter handled keeps the key from reaching other handlers, and the typed
				// criteria are applied at once, as they are on Leave.
				e.Handled = true;
				CurrentCriteria = (string)criteriaEdit.EditValue;
			}
		}

		private void criteriaEdit_Leave(object sender, System.EventArgs e) {
			CurrentCriteria = (string)criteriaEdit.EditValue;
		}

		private void schemaList_QueryPopUp(object sender, CancelEventArgs e) {
			DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
			// The popup height is two font heights per item, at least 50 and at most 24 font
			// heights. For example, with FontHeight 13 and 5 items the height is 130; with 20
			// items 520 is capped to 312.
			int maxHeight = Math.Max(50, schemaList.Properties.Items.Count * Convert.ToInt32(schemaList.Properties.AppearanceDropDown.FontHeight * 2));
			maxHeight = Math.Min(maxHeight, schemaList.Properties.AppearanceDropDown.FontHeight * 24);
			Size size = new Size(cb.Width, maxHeight);  // put here the size you want

			// below is a hack to set the private PropertyDictionary.hashtable
			// to avoid more simply use reflection here
			System.Reflection.PropertyInfo pi = typeof(RepositoryItem).GetProperty("PropertyStore", BindingFlags.NonPublic | BindingFlags.Instance);
			object obj = pi.GetValue(cb.Properties, null);
			IDictionary list = obj as IDictionary;
			// The size is written only when the key is absent, so the size from the first popup
			// stays for later ones.
			if (!list.Contains("ComboPopupSize"))
				list["ComboPopupSize"] = size;
		}

		/// <summary>
		/// Switching on makes the tree editable, with only the name column (column 0) writable,
		/// hides the focused-row highlight, opens the editor and selects its text. Switching off
		/// restores MoveOnEdit and the highlight and makes the name column read-only again.
		/// </summary>
		private bool EditingMode {
			get { return this.editingMode; }
			set {
				if (value != this.editingMode) {
					this.leftList.List.OptionsBehavior.MoveOnEdit = !value;
					this.leftList.List.OptionsBehavior.Editable = value;
					if (value) {
						foreach (TreeListColumn column in this.leftList.List.Columns) {
							column.OptionsColumn.AllowEdit = false;
							column.OptionsColumn.ReadOnly = true;
						}
					}
					TreeListColumn nameColumn = this.leftList.List.Columns[0];
					nameColumn.OptionsColumn.AllowEdit = value;
					nameColumn.OptionsColumn.ReadOnly = !value;
					this.leftList.List.OptionsSelection.EnableAppearanceFocusedRow = !value;
					this.editingMode = value;
					if (this.editingMode) {
						this.leftList.List.FocusedColumn = this.leftList.List.Columns[0];
						this.leftList.List.ShowEditor();
						if (this.leftList.List.ActiveEditor != null) {
							this.leftList.List.ActiveEditor.SelectAll();
							
							if (this.leftList.List.Columns != null && this.leftList.List.Columns.Count > 0) {
								// The editor takes the name column's cell colours so it does not
								// stand out from the row it edits.
								this.leftList.List.ActiveEditor.BackColor = this.leftList.List.Columns[0].AppearanceCell.BackColor;
								this.leftList.List.ActiveEditor.ForeColor = this.leftList.List.Columns[0].AppearanceCell.ForeColor;
							}

							DevExpress.XtraEditors.TextEdit edit = this.leftList.List.ActiveEditor as DevExpress.XtraEditors.TextEdit;
							if (edit != null) {
								edit.SelectedText = edit.Text;
								edit.Select(0, edit.Text.Length);
							}
						}
					}
				}
			}
		}

		#region IConnectionHierarchyEventSink

		void IConnectionHierarchyEventSink.ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e) {
			if (e.Action == HierarchyNodeAction.Modified) {
				this.UpdateBackground();
			}
		}

		#endregion IConnectionHierarchyEventSink

		#region IHistoryControl

		/// <summary>
		/// Indicates whether the control can move back in History
		/// </summary>
		public bool HistoryCanGoBack {
			// Going back moves to a higher index. For example, with 3 entries index 1 can go back
			// and index 2 cannot, and a single entry can never go back.
			get {
				return this.historyIndex < this.trlHistory.Count - 1 && this.trlHistory.Count > 1;
			}
		}

		public bool HistoryCanGoForward {
			get {
				return this.historyIndex > 0;
			}
		}

		public void HistoryGoForward() {
			// Forward lowers the index. The HistoryIndex setter ignores values below zero.
			--this.HistoryIndex;
		}

		public void HistoryGoBackward() {
			int tmpIndex = this.HistoryIndex;
			// A negative index counts as 0, so the first step back always lands on index 1.
			if (tmpIndex < 0)
				tmpIndex = 0;
			++tmpIndex;
			this.HistoryIndex = tmpIndex;
		}

		public bool HistoryHasList {
			get { return true; }
		}

		/// <summary>
		/// Returns a list of objects of any type containing all items in the history
		/// </summary>
		public ArrayList HistoryList {
			// Entries whose connection is no longer open, or whose resolution throws
			// IgnoredException, are skipped. The returned list can therefore be shorter than
			// trlHistory, and its positions need not match HistoryIndex.
			get {
				ArrayList tmpList = new ArrayList();
				for (int i = 0; i < this.trlHistory.Count; i++) {
					string trlName = (string)this.trlHistory[i];
					try {
						Quest.Toad.Db.Connection cCon = Quest.Toad.Trl.TrlScheme.ResolveOpenConnection(trlName);
						if (cCon != null) {
							Quest.Toad.Trl.ITrl cTrl = Quest.Toad.Trl.TrlScheme.CreateTrl(trlName, cCon);
							tmpList.Add(cTrl);
						}
					} catch (Quest.Toad.Exceptions.IgnoredException) {
					}
				}

				return tmpList;
			}
		}

		public int HistoryIndex {
			get {
				return this.historyIndex;
			}
			set {
				// Out-of-range values are ignored. An in-range value moves the index even when its
				// connection is not open; in that case no trl is activated.
				if (value < this.trlHistory.Count && value >= 0) {
					string trlName = (string)this.trlHistory[value];
					this.historyIndex = value;
					Quest.Toad.Db.Connection cCon = Quest.Toad.Trl.TrlScheme.ResolveOpenConnection(trlName);
					if (cCon != null) {
						Quest.Toad.Trl.ITrl cTrl = Quest.Toad.Trl.TrlScheme.CreateTrl(trlName, cCon);
						this.SetActiveTrl(cTrl);
					}
				}
			}
		}

		#endregion IHistoryControl

		#region IMessageFilter

		public bool PreFilterMessage(ref Message m) {
			if (m.Msg == 0x0207 /* WM_MBUTTONDOWN */ || m.Msg == 0x0208 /* WM_MBUTTONUP */ ) {
				// Middle-button messages inside the tree list's bounds are swallowed by returning
				// true. Only the button-down message opens the clicked object, and only when
				// ObjectFromNode accepts its node.
				if (this.leftList.List.Bounds.Contains(this.leftList.List.Parent.PointToClient(Control.MousePosition))) {
					if (m.Msg == 0x0207) {
						TreeListHitInfo hitInfo = this.leftList.List.CalcHitInfo(this.leftList.List.PointToClient(Control.MousePosition));
						if (hitInfo.Node != null && ObjectFromNode(hitInfo.Node) != null) {
							ITrl trl = hitInfo.Node.Tag as ITrl;
							if (trl != null)
								OpenExternalDov(this, new ITrl[] { trl });
						}
					}
					return true;
				}
			}
			return false;
		}
		#endregion IMessageFilter

		#region IEditControl

		public void CurrentControlChanged(object sender, EditControlEventArgs args) {
			
		}

		public void CurrentDocumentChanged(object sender, EditControlEventArgs args) {
			// The check runs later through BeginInvoke, and only when the palette is not hosted in
			// a browser form. The UI is rebuilt only when the active document's heterogeneous
			// state differs from the cached one.
			if (this.browserForm == null) {
				Global.BeginInvoke(delegate() {
					DocumentForm doc = Global.MainForm.ActiveDocument;
					bool newHet = doc != null && doc.Connection != null && doc.Heterogeneous;
					if (newHet != this.heterogeneousQuery) {
						this.heterogeneousQuery = newHet;
						this.RebuildUI();
					}
				});
			}


		}

		public void ApplicationActivated(object sender, EventArgs args) {
			
		}

		#endregion IEditControl

		/// <summary>
		/// The subscribed set keeps the Updated handler from being attached twice to the same
		/// source.
		/// </summary>
		private void SubscribeToTrlUpdate(ITrlUpdate trlUpdate) {
			if(!subscribed.Contains(trlUpdate)) {
				subscribed.Add(trlUpdate);
				trlUpdate.Updated += TrlUpdated;
			}
		}

		private void UnsubscribeFromTrlUpdate(ITrlUpdate trlUpdate) {
			if(subscribed.Contains(trlUpdate)) {
				subscribed.Remove(trlUpdate);
			}

			// The handler is detached even when the source was not recorded in subscribed.
			trlUpdate.Updated -= TrlUpdated;
		}
	}
}
