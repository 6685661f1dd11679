/*
 * Edits the DataRelation objects of a DataSet through DevExpress editors. Setting DataSet fills
 * the parent and child table combo boxes and the relation selector with the existing relations
 * plus a trailing "New Relation" entry, then loads the first entry. Loading a relation selects its
 * two tables and lists its column pairs in the tree list, one node per pair. Picking a different
 * table rebuilds that side's column choices and resets the pairs to a single default node. The
 * original* fields hold a snapshot of the relation being edited, which ApplyRelation uses to
 * detect edits and to restore on failure; handlers are detached around programmatic selection
 * changes so they do not re-enter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Util;

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.DataReport
{
	public class RelationDefinitionControl : Controls.BaseUserControl
	{
		private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.ComboBoxEdit childTable;
        private DevExpress.XtraEditors.ComboBoxEdit parentTable;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit relationSelector;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private Quest.Toad.TreeList.ToadTreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn parentColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemParentEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn childColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemChildEdit;

		/// <summary>
		/// Disposes the designer container only when called with disposing true, then lets the base
		/// class release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components!=null)) 
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child editors from resources and wires their events. The tree list's two
		/// columns use the two repository combo boxes as editors, so cell 0 of each node holds a
		/// parent ColumnItem and cell 1 a child ColumnItem. Text editing is disabled on every combo
		/// box, so only listed items can be chosen. The relation selector gets two buttons, and the
		/// one at index 1 triggers removal in relationSelector_ButtonClick.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager componentResolver = new System.ComponentModel.ComponentResourceManager(typeof(RelationDefinitionControl));
            this.childTable = new DevExpress.XtraEditors.ComboBoxEdit();
            this.parentTable = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.relationSelector = new DevExpress.XtraEditors.ComboBoxEdit();
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.treeList = new Quest.Toad.TreeList.ToadTreeList();
            this.parentColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemParentEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.childColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemChildEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.childTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.parentTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.relationSelector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemParentEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChildEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // childTable
            // 
            componentResolver.ApplyResources(this.childTable, "childTable");
            this.helpTopicProvider.SetHelpFile(this.childTable, "");
            this.helpTopicProvider.SetHelpTopic(this.childTable, "");
            this.childTable.Name = "childTable";
            this.childTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("childTable.Properties.Buttons"))))});
            this.childTable.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.childTable.SelectedIndexChanged += new System.EventHandler(this.childTable_SelectedIndexChanged);
            // 
            // parentTable
            // 
            componentResolver.ApplyResources(this.parentTable, "parentTable");
            this.helpTopicProvider.SetHelpFile(this.parentTable, "");
            this.helpTopicProvider.SetHelpTopic(this.parentTable, "");
            this.parentTable.Name = "parentTable";
            this.parentTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("parentTable.Properties.Buttons"))))});
            this.parentTable.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.parentTable.SelectedIndexChanged += new System.EventHandler(this.parentTable_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            componentResolver.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            componentResolver.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // relationSelector
            // 
            componentResolver.ApplyResources(this.relationSelector, "relationSelector");
            this.helpTopicProvider.SetHelpFile(this.relationSelector, "");
            this.helpTopicProvider.SetHelpTopic(this.relationSelector, "");
            this.relationSelector.Name = "relationSelector";
            this.relationSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("relationSelector.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("relationSelector.Properties.Buttons1"))))});
            this.relationSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.relationSelector.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.relationSelector_ButtonClick);
            this.relationSelector.SelectedIndexChanged += new System.EventHandler(this.relationSelector_SelectedIndexChanged);
            // 
            // addButton
            // 
            componentResolver.ApplyResources(this.addButton, "addButton");
            this.helpTopicProvider.SetHelpFile(this.addButton, "");
            this.helpTopicProvider.SetHelpTopic(this.addButton, "");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            componentResolver.ApplyResources(this.removeButton, "removeButton");
            this.helpTopicProvider.SetHelpFile(this.removeButton, "");
            this.helpTopicProvider.SetHelpTopic(this.removeButton, "");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // labelControl3
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            componentResolver.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // treeList
            // 
            componentResolver.ApplyResources(this.treeList, "treeList");
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.parentColumn,
            this.childColumn});
            this.helpTopicProvider.SetHelpFile(this.treeList, "");
            this.helpTopicProvider.SetHelpTopic(this.treeList, "");
            this.treeList.Name = "treeList";
            this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
            this.treeList.OptionsBehavior.AutoNodeHeight = false;
            this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList.OptionsView.ShowIndicator = false;
            this.treeList.OptionsView.ShowRoot = false;
            this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemParentEdit,
            this.repositoryItemChildEdit});
            this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // parentColumn
            // 
            componentResolver.ApplyResources(this.parentColumn, "parentColumn");
            this.parentColumn.ColumnEdit = this.repositoryItemParentEdit;
            this.parentColumn.FieldName = "Parent Column";
            this.parentColumn.Name = "parentColumn";
            // 
            // repositoryItemParentEdit
            // 
            componentResolver.ApplyResources(this.repositoryItemParentEdit, "repositoryItemParentEdit");
            this.repositoryItemParentEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("repositoryItemParentEdit.Buttons"))))});
            this.repositoryItemParentEdit.Name = "repositoryItemParentEdit";
            this.repositoryItemParentEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // childColumn
            // 
            componentResolver.ApplyResources(this.childColumn, "childColumn");
            this.childColumn.ColumnEdit = this.repositoryItemChildEdit;
            this.childColumn.FieldName = "Child Column";
            this.childColumn.Name = "childColumn";
            // 
            // repositoryItemChildEdit
            // 
            componentResolver.ApplyResources(this.repositoryItemChildEdit, "repositoryItemChildEdit");
            this.repositoryItemChildEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResolver.GetObject("repositoryItemChildEdit.Buttons"))))});
            this.repositoryItemChildEdit.Name = "repositoryItemChildEdit";
            this.repositoryItemChildEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // RelationDefinitionControl
            // 
            componentResolver.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.relationSelector);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.parentTable);
            this.Controls.Add(this.childTable);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "RelationDefinitionControl";
            ((System.ComponentModel.ISupportInitialize)(this.childTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.parentTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.relationSelector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemParentEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChildEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        public RelationDefinitionControl() {
			InitializeComponent();
            // Runs after InitializeComponent so the buttons exist; images are taken by position
            // from the shared image list.
            this.addButton.Image = Global.ImageList.Images[62];
            this.removeButton.Image = Global.ImageList.Images[7];
		}

        /// <summary>
        /// Wraps a DataTable for the table combo boxes. ToString fills the "{0} ({1})" format with
        /// the table name and its comma-separated column names, so a table Orders with columns Id
        /// and CustomerId displays as "Orders (Id, CustomerId)".
        /// </summary>
        private class TableItem {
            public readonly DataTable Table;

            public TableItem(DataTable table) {
                this.Table = table;
            }

            public override string ToString() {
                StringBuilder builder = new StringBuilder();
                foreach (DataColumn column in Table.Columns) {
                    if (builder.Length > 0) builder.Append(", ");
                    builder.Append(column.ColumnName);
                }
                return Global.GetString(typeof(RelationDefinitionControl), "{0} ({1})", Table.TableName, builder);
            }
        }

        /// <summary>
        /// Wraps a DataColumn for the column editors; FindColumnItem matches these by Column
        /// reference.
        /// </summary>
        private class ColumnItem {
            public readonly DataColumn Column;

            public ColumnItem(DataColumn column) {
                this.Column = column;
            }

            public override string ToString() {
                return Column.ColumnName;
            }
        }

        /// <summary>
        /// Wraps a DataRelation for the selector; the "New Relation" entry is a plain string, so
        /// code tells the two apart with an "as RelationItem" check.
        /// </summary>
        private class RelationItem {
            public readonly DataRelation Relation;

            public RelationItem(DataRelation relation) {
                this.Relation = relation;
            }

            public override string ToString() {
                return Relation.RelationName;
            }
        }



        private DataSet dataSet;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSet DataSet {
            get { return dataSet; }
            // Table handlers are detached while the lists are refilled, since they cast
            // SelectedItem and rebuild the pairs. Each combo box gets its own TableItem per table,
            // so SelectTable matches on the Table reference rather than the item.
            set {
                this.dataSet = value;

                parentTable.SelectedIndexChanged -= new EventHandler(parentTable_SelectedIndexChanged);
                childTable.SelectedIndexChanged -= new EventHandler(childTable_SelectedIndexChanged);
                parentTable.Properties.Items.Clear();
                childTable.Properties.Items.Clear();
                if (dataSet != null) {
                    foreach (DataTable table in dataSet.Tables) {
                        parentTable.Properties.Items.Add(new TableItem(table));
                        childTable.Properties.Items.Add(new TableItem(table));
                    }
                }
                parentTable.SelectedIndexChanged += new EventHandler(parentTable_SelectedIndexChanged);
                childTable.SelectedIndexChanged += new EventHandler(childTable_SelectedIndexChanged);

                relationSelector.SelectedIndexChanged -= new EventHandler(relationSelector_SelectedIndexChanged);
                relationSelector.Properties.Items.Clear();
                if (dataSet != null) {
                    foreach (DataRelation relation in dataSet.Relations) {
                        relationSelector.Properties.Items.Add(new RelationItem(relation));
                    }
                    // The "New Relation" entry is kept last; FindRelationIndex relies on that
                    // position as its fallback.
                    relationSelector.Properties.Items.Add(Global.GetString(typeof(RelationDefinitionControl), "New Relation"));
                }
                // Index 0 is the first relation, or "New Relation" when the data set has none.
                relationSelector.SelectedIndex = 0;
                relationSelector.SelectedIndexChanged += new EventHandler(relationSelector_SelectedIndexChanged);

                // Both table selections are nulled before the handler call below, so its
                // ApplyRelation(true) returns at its first check and never offers to save edits
                // made against the previous data set.
                originalRelation = null;
                originalParentTable = originalChildTable = null;
                originalParentColumns = originalChildColumns = null;

                parentTable.EditValue = null;
                childTable.EditValue = null;
                // Called directly because the handler was detached when SelectedIndex was set.
                relationSelector_SelectedIndexChanged(relationSelector, EventArgs.Empty);

                // Editing is possible only when the data set has at least one table.
                treeList.Enabled = parentTable.Enabled = childTable.Enabled = relationSelector.Enabled = addButton.Enabled = removeButton.Enabled = dataSet!=null && dataSet.Tables.Count>0;
            }
        }

        public void Clear() {
            // Selections are nulled with handlers detached first, so the setter runs with no table
            // selected.
            ClearTableSelections();
            this.DataSet = null;
        }

        private void ClearTableSelections() {
            // Detached because both handlers cast SelectedItem, which is null after this change.
            parentTable.SelectedIndexChanged -= new EventHandler(parentTable_SelectedIndexChanged);
            childTable.SelectedIndexChanged -= new EventHandler(childTable_SelectedIndexChanged);
            parentTable.EditValue = null;
            childTable.EditValue = null;
            parentTable.SelectedIndexChanged += new EventHandler(parentTable_SelectedIndexChanged);
            childTable.SelectedIndexChanged += new EventHandler(childTable_SelectedIndexChanged);
        }

        /// <summary>
        /// Saves without prompting. Returns false when either table is unselected or the relation
        /// cannot be built; with zero pairs it removes the original relation and returns true.
        /// </summary>
        public bool Apply() { return ApplyRelation(false); }

        private void parentTable_SelectedIndexChanged(object sender, EventArgs e) {
            // Reloads the parent column choices from the newly selected table, then clears the
            // pairs and appends one default pair; addButton_Click ignores its arguments, so nulls
            // are passed.
            repositoryItemParentEdit.Items.Clear();
            TableItem parentItem = (TableItem)parentTable.SelectedItem;
            foreach (DataColumn column in parentItem.Table.Columns) {
                repositoryItemParentEdit.Items.Add(new ColumnItem(column));
            }
            treeList.Nodes.Clear();
            addButton_Click(null, null);
        }

        private void childTable_SelectedIndexChanged(object sender, EventArgs e) {
            repositoryItemChildEdit.Items.Clear();
            TableItem childItem = (TableItem)childTable.SelectedItem;
            foreach (DataColumn column in childItem.Table.Columns) {
                repositoryItemChildEdit.Items.Add(new ColumnItem(column));
            }
            treeList.Nodes.Clear();
            addButton_Click(null, null);
        }

        /// <summary>
        /// Snapshot of the relation being edited; all null while "New Relation" is selected.
        /// </summary>
        private DataRelation originalRelation;
        private DataTable originalParentTable, originalChildTable;
        private DataColumn[] originalParentColumns, originalChildColumns;

        private void relationSelector_SelectedIndexChanged(object sender, EventArgs e) {
            // Runs first because the controls still show the previous entry; it offers to save
            // those edits before they are overwritten.
            ApplyRelation(true);

            RelationItem relationItem = relationSelector.SelectedItem as RelationItem;
            if (relationItem != null) {
                originalRelation = relationItem.Relation;
                originalParentTable = originalRelation.ParentTable;
                originalChildTable = originalRelation.ChildTable;
                originalParentColumns = originalRelation.ParentColumns;
                originalChildColumns = originalRelation.ChildColumns;

                // SelectTable fires the table handlers, which rebuild the column lists that
                // FindColumnItem searches below and append a default node; that node is why the
                // list is cleared before the pairs are rebuilt.
                SelectTable(parentTable, originalParentTable);
                SelectTable(childTable, originalChildTable);
                treeList.Nodes.Clear();
                // Parent and child column arrays of a DataRelation have equal length, so index i
                // pairs them.
                for (int i = 0; i < originalChildColumns.Length; i++) {
                    treeList.AppendNode(
                        new object[] {
							FindColumnItem(repositoryItemParentEdit, originalParentColumns[i]),
							FindColumnItem(repositoryItemChildEdit, originalChildColumns[i])
						},
                        null);
                }
            }
            else {
                originalRelation = null;
                originalParentTable = originalChildTable = null;
                originalParentColumns = originalChildColumns = null;

                // A new relation defaults to the first table as parent and the second as child, or
                // the first again when only one table exists; with three tables that gives
                // Tables[0] and Tables[1].
                if (dataSet != null && dataSet.Tables.Count > 0) {
                    SelectTable(parentTable, dataSet.Tables[0]);
                    SelectTable(childTable, dataSet.Tables[(dataSet.Tables.Count > 1) ? 1 : 0]);
                }
            }
        }

        /// <summary>
        /// Matches by reference and returns null when the column is not in the editor's list.
        /// </summary>
        private ColumnItem FindColumnItem(RepositoryItemComboBox repository, DataColumn column) {
            foreach (ColumnItem item in repository.Items) {
                if (item.Column == column) return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the entry wrapping the relation, or else the last index, which is
        /// the "New Relation" slot; with two relations, null gives 2.
        /// </summary>
        private int FindRelationIndex(DataRelation relation) {
            for (int i = 0; i < relationSelector.Properties.Items.Count; i++) {
                RelationItem item = relationSelector.Properties.Items[i] as RelationItem;
                if (item != null && item.Relation == relation) return i;
            }
            return relationSelector.Properties.Items.Count - 1;
        }

        /// <summary>
        /// Matches on the Table reference; with no match, the selection stays unchanged.
        /// </summary>
        private void SelectTable(ComboBoxEdit comboBoxEdit, DataTable dataTable) {
            foreach (TableItem item in comboBoxEdit.Properties.Items) {
                if (item.Table == dataTable) {
                    comboBoxEdit.SelectedItem = item;
                    break;
                }
            }
        }

        private void relationSelector_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Removal applies only to a stored relation, so the button does nothing on "New
            // Relation".
            if (e.Button.Index == 1 && originalRelation != null) {
                string message = Global.GetString(typeof(RelationDefinitionControl), "Are you sure you want to remove the relation?");
                if (ConfirmationForm.Show(message, new ConfParam[] {
						new ConfIdentifier(Gui.Confirmations.Confirmations.DataReportRemoveRelation),
						new ConfButtons(ConfirmationButtons.YesNo)}) == System.Windows.Forms.DialogResult.Yes) {
                    dataSet.Relations.Remove(originalRelation);
                    relationSelector.SelectedIndexChanged -= new EventHandler(relationSelector_SelectedIndexChanged);
                    relationSelector.Properties.Items.RemoveAt(relationSelector.SelectedIndex);
                    relationSelector.SelectedIndex = 0;
                    relationSelector.SelectedIndexChanged += new EventHandler(relationSelector_SelectedIndexChanged);
                    // Selections are nulled silently so the handler call below skips its save
                    // prompt, then the handler loads entry 0.
                    ClearTableSelections();
                    relationSelector_SelectedIndexChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Builds the column arrays from the nodes in order, compares them with the snapshot, and
        /// replaces the original relation with a new one when they differ. When verify is true the
        /// user is asked first, and declining leaves the data set untouched.
        /// </summary>
        private bool ApplyRelation(bool verify) {
            if (parentTable.SelectedItem == null || childTable.SelectedItem == null) return false;

            DataTable parent = ((TableItem)(parentTable.SelectedItem)).Table;
            DataTable child = ((TableItem)(childTable.SelectedItem)).Table;
            DataColumn[] parentColumns = new DataColumn[treeList.Nodes.Count];
            DataColumn[] childColumns = new DataColumn[treeList.Nodes.Count];

            for (int i = 0; i < treeList.Nodes.Count; i++) {
                TreeListNode node = treeList.Nodes[i];
                parentColumns[i] = ((ColumnItem)node[0]).Column;
                childColumns[i] = ((ColumnItem)node[1]).Column;
            }

            // Change detection needs a snapshot with the same tables and pair count; a new
            // relation or a changed count always falls through to saving. For example, an
            // unchanged pair Id to OrderId returns true with no prompt.
            if (parent == originalParentTable && child == originalChildTable && originalParentColumns != null && parentColumns.Length == originalParentColumns.Length) {
                bool changed = false;
                for (int i = 0; i < parentColumns.Length; i++) {
                    if (parentColumns[i] != originalParentColumns[i]) {
                        changed = true;
                        break;
                    }
                    if (childColumns[i] != originalChildColumns[i]) {
                        changed = true;
                        break;
                    }
                }
                if (!changed) return true;
            }

            if (verify) {
                if (ConfirmationForm.Show(Global.GetString(typeof(RelationDefinitionControl), "Do you want to apply the changes made?"), new ConfParam[] {
						new ConfIdentifier(Gui.Confirmations.Confirmations.DataReportUpdateRelation),
						new ConfButtons(ConfirmationButtons.YesNo)
					}) != System.Windows.Forms.DialogResult.Yes) return false;
            }

            // The original is removed before the replacement is added, so the two never sit side
            // by side.
            if (originalRelation != null) {
                dataSet.Relations.Remove(originalRelation);
            }
            // Only Apply() takes this exit, so clearing every pair and applying deletes the
            // relation.
            if (parentColumns.Length == 0 && !verify) {
                return true;
            }

            DataRelation newRelation = null;
            try {
                newRelation = new DataRelation(null, parentColumns, childColumns);
                dataSet.Relations.Add(newRelation);
                // Replaces the edited entry, or the "New Relation" slot, with the new relation
                // without firing the handler, then restores the selected index.
                relationSelector.SelectedIndexChanged -= new EventHandler(relationSelector_SelectedIndexChanged);
                int selectedIndex = relationSelector.SelectedIndex;
                int editedIndex = FindRelationIndex(originalRelation);
                relationSelector.Properties.Items[editedIndex] = new RelationItem(newRelation);
                relationSelector.SelectedIndex = selectedIndex;
                relationSelector.SelectedIndexChanged += new EventHandler(relationSelector_SelectedIndexChanged);
                // A saved new relation took the "New Relation" slot, so a fresh one is appended to
                // keep it last.
                if (originalRelation == null) {
                    relationSelector.Properties.Items.Add(Global.GetString(typeof(RelationDefinitionControl), "New Relation"));
                }

                // The snapshot now matches the controls, so the next comparison finds no change.
                originalRelation = newRelation;
                originalParentTable = parent;
                originalChildTable = child;
                originalParentColumns = parentColumns;
                originalChildColumns = childColumns;
            }
            catch (Exception exc) {
                // Shows the exception message, removes whatever was added, re-adds the original
                // relation and reports failure.
                ConfirmationForm.Show(Global.GetString(typeof(RelationDefinitionControl), "Can't apply relation."),
                        new ConfParam[] { new ConfExtra(exc.Message)
						}
                    );
                try {
                    dataSet.Relations.Remove(newRelation);
                }
                catch { }
                if (originalRelation != null) {
                    dataSet.Relations.Add(originalRelation);
                }
                return false;
            }

            return true;
        }

        private void addButton_Click(object sender, EventArgs e) {
            // Without both tables there are no column lists, so nothing is appended; otherwise the
            // new pair defaults to each table's first column.
            if (parentTable.SelectedItem == null || childTable.SelectedItem == null) return;
            treeList.AppendNode(
                new object[] {
					FindColumnItem(repositoryItemParentEdit, ((TableItem)parentTable.SelectedItem).Table.Columns[0]),
					FindColumnItem(repositoryItemChildEdit, ((TableItem)childTable.SelectedItem).Table.Columns[0])
				},
                null);
        }

        private void removeButton_Click(object sender, EventArgs e) {
            // Only changes the tree list; the data set changes when ApplyRelation runs.
            if (treeList.FocusedNode != null) treeList.Nodes.Remove(treeList.FocusedNode);
        }

    }
}
