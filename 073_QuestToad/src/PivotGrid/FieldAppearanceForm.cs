/*
 * Lets the user edit a pivot grid's conditional formatting rules in a modal dialog, with one list
 * entry per rule and a property grid for the selected entry. DefineAppearance fills the list from
 * the grid's rules and shows the dialog. On OK it applies each entry, deletes rules whose entries
 * were removed and calls PropagateSubFields. That method copies every rule on a named field to
 * each unnamed field whose FieldName equals that name; StripSubFields deletes rules on such
 * unnamed fields. The copies are never listed, so they are rebuilt after each edit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Quest.Toad.Db;
using DevExpress.XtraPivotGrid;

namespace Quest.Toad.PivotGrid
{
    /// <summary>
    /// Dialog for defining custom appearance rules for the pivot grid.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability",
      "CA1506:AvoidExcessiveClassCoupling",
      Justification = "User interface with lots of classes")]
    internal sealed class FieldAppearanceForm : Toad.Gui.BaseModalForm
    {
        private System.ComponentModel.IContainer components = null;
        private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl;
        private DevExpress.XtraEditors.ListBoxControl conditionList;
        private System.Windows.Forms.Label listLabel;
        private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        /// <summary>
        /// Grid being styled. DefineAppearance sets it after construction and before showing the
        /// dialog, and addButton_Click passes it to each new entry.
        /// </summary>
        private PivotGridControl grid;
        /// <summary>
        /// Passed to every list entry, both existing and newly added.
        /// </summary>
        private IConnection connection;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldAppearanceForm));
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.conditionList = new DevExpress.XtraEditors.ListBoxControl();
            this.listLabel = new System.Windows.Forms.Label();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.conditionList)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
            this.buttonPanelControl.Name = "buttonPanelControl";
            // 
            // conditionList
            // 
            resources.ApplyResources(this.conditionList, "conditionList");
            this.helpTopicProvider.SetHelpFile(this.conditionList, "");
            this.helpTopicProvider.SetHelpTopic(this.conditionList, "");
            this.conditionList.Name = "conditionList";
            this.conditionList.SelectedValueChanged += new System.EventHandler(this.conditionList_SelectedValueChanged);
            // 
            // listLabel
            // 
            resources.ApplyResources(this.listLabel, "listLabel");
            this.helpTopicProvider.SetHelpFile(this.listLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.listLabel, "");
            this.listLabel.Name = "listLabel";
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            // 
            // addButton
            // 
            this.helpTopicProvider.SetHelpFile(this.addButton, "");
            this.helpTopicProvider.SetHelpTopic(this.addButton, "");
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.helpTopicProvider.SetHelpFile(this.removeButton, "");
            this.helpTopicProvider.SetHelpTopic(this.removeButton, "");
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // FieldAppearanceForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.conditionList);
            this.Controls.Add(this.buttonPanelControl);
            this.Controls.Add(this.listLabel);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Reporting\\Pivot_Grid\\Pivot_Grid.htm");
            this.Name = "FieldAppearanceForm";
            ((System.ComponentModel.ISupportInitialize)(this.conditionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        /// <summary>
        /// Private so the dialog is only created by DefineAppearance; the help topic set here
        /// replaces the one assigned in InitializeComponent.
        /// </summary>
        private FieldAppearanceForm(IConnection connection)
        {
            InitializeComponent();
            this.connection = connection;
            helpTopicProvider.SetHelpTopic(this, "Reporting\\Pivot_Grids\\Define_Conditional_Styles.htm");
        }

        /// <summary>
        /// Opens a dialog with all possible pivot grid styles.
        /// </summary>
        /// <param name="control">Pivot grid to define styles in.</param>
        /// <param name="connection">Connection to be used for output definition.</param>
        public static bool DefineAppearance(PivotGridControl control, IConnection connection) {
            using (FieldAppearanceForm dialog = new FieldAppearanceForm(connection)) {
                dialog.grid = control;
                foreach (PivotGridStyleFormatCondition format in control.FormatConditions) {
                    // Rules without a field, and rules bound to unnamed fields (the copies
                    // PropagateSubFields makes), are not listed. The first listed entry becomes
                    // the selection, so the property grid shows it at once.
                    if (format.Field != null && format.Field.Name != null) {
                        PivotFieldFormatProperties item = new PivotFieldFormatProperties(format, connection);
                        dialog.conditionList.Items.Add(item);
                        if (dialog.conditionList.SelectedItem == null) {
                            dialog.conditionList.SelectedItem = item;
                        }
                    }
                }

                if (dialog.ShowDialog() == DialogResult.OK) {
                    // Snapshot of every rule before applying; each rule still owned by a list
                    // entry is struck off, and what remains is deleted. Example: rule A on a named
                    // field and its copy A2 on an unnamed one; the list holds only A, so A2 stays
                    // in the snapshot, is deleted, and is then rebuilt by PropagateSubFields.
                    List<PivotGridStyleFormatCondition> removed = new List<PivotGridStyleFormatCondition>();
                    foreach (PivotGridStyleFormatCondition format in control.FormatConditions) { removed.Add(format); }

                    foreach (PivotFieldFormatProperties item in dialog.conditionList.Items) {
                        item.ApplyChanges();
                        if (removed.Contains(item.FormatCondition)) { removed.Remove(item.FormatCondition); }
                    }

                    foreach (PivotGridStyleFormatCondition remove in removed) {
                        control.FormatConditions.Remove(remove);
                    }

                    PropagateSubFields(control);
                    return true;
                }
            }

            // Cancel or any other result leaves the grid untouched; on both paths the using block
            // disposes the dialog.
            return false;
        }

        /// <summary>
        /// Ensures styles are assigned to related controls as well.
        /// </summary>
        /// <param name="control">Pivot grid conrol to propagate to.</param>
        internal static void PropagateSubFields(PivotGridControl control) {
            // Groups rules by their field's Name, skipping null rules and rules whose field or
            // Name is null.
            Dictionary<string, List<PivotGridStyleFormatCondition>> fields = new Dictionary<string, List<PivotGridStyleFormatCondition>>();
            foreach (PivotGridStyleFormatCondition format in control.FormatConditions) {
                if (format != null && format.Field != null && format.Field.Name != null) {
                    if (!fields.ContainsKey(format.Field.Name)) { fields[format.Field.Name] = new List<PivotGridStyleFormatCondition>(); }
                    fields[format.Field.Name].Add(format);
                }
            }

            foreach (PivotGridField field in control.Fields) {
                // A field qualifies when its own Name is null and its FieldName matches a group
                // key. For example, a rule on the field named "sales" is copied to a nameless
                // field whose FieldName is "sales".
                if (field.Name == null && fields.ContainsKey(field.FieldName) ) {
                    foreach (PivotGridStyleFormatCondition style in fields[field.FieldName]) {
                        // Each copy is a new condition bound to the target field, carrying the
                        // source's appearance, options, text options, condition, values and
                        // apply-to flags. Existing copies are not looked for, so DefineAppearance
                        // deletes the old ones before calling this.
                        PivotGridStyleFormatCondition format = new PivotGridStyleFormatCondition();
                        format.Appearance.BackColor = style.Appearance.BackColor;
                        format.Appearance.BackColor2 = style.Appearance.BackColor2;
                        format.Appearance.BorderColor = style.Appearance.BorderColor;
                        format.Appearance.Font = style.Appearance.Font;
                        format.Appearance.ForeColor = style.Appearance.ForeColor;
                        format.Appearance.GradientMode = style.Appearance.GradientMode;
                        format.Appearance.Image = style.Appearance.Image;
                        format.Appearance.Options.HighPriority = style.Appearance.Options.HighPriority;
                        format.Appearance.Options.UseBackColor = style.Appearance.Options.UseBackColor;
                        format.Appearance.Options.UseBorderColor = style.Appearance.Options.UseBorderColor;
                        format.Appearance.Options.UseFont = style.Appearance.Options.UseFont;
                        format.Appearance.Options.UseForeColor = style.Appearance.Options.UseForeColor;
                        format.Appearance.Options.UseImage = style.Appearance.Options.UseImage;
                        format.Appearance.Options.UseTextOptions = style.Appearance.Options.UseTextOptions;
                        format.Appearance.TextOptions.HAlignment = style.Appearance.TextOptions.HAlignment;
                        format.Appearance.TextOptions.Trimming = style.Appearance.TextOptions.Trimming;
                        format.Appearance.TextOptions.VAlignment = style.Appearance.TextOptions.VAlignment;
                        format.Appearance.TextOptions.WordWrap = style.Appearance.TextOptions.WordWrap;
                        format.Field = field;
                        format.Condition = style.Condition;
                        format.Value1 = style.Value1;
                        format.Value2 = style.Value2;
                        format.ApplyToCustomTotalCell = style.ApplyToCustomTotalCell;
                        format.ApplyToTotalCell = style.ApplyToTotalCell;
                        format.ApplyToGrandTotalCell = style.ApplyToGrandTotalCell;
                        format.ApplyToCell = style.ApplyToCell;

                        control.FormatConditions.Add(format);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all styles that are in subfields.
        /// </summary>
        /// <param name="control">Pivot grid to remove styles from.</param>
        internal static void StripSubFields(PivotGridControl control) {
            foreach (PivotGridStyleFormatCondition style in new Util.Iterators.IterIsolate(control.FormatConditions)) {
                // Only rules bound to a field with a null Name are removed; rules without a field
                // are kept.
                if (style.Field != null && style.Field.Name == null) {
                    control.FormatConditions.Remove(style);
                }
            }
        }

        private void addButton_Click(object sender, EventArgs e) {
            // The new entry is bound to the grid and connection but is not selected automatically.
            conditionList.Items.Add(new PivotFieldFormatProperties(grid, connection));
        }

        private void removeButton_Click(object sender, EventArgs e) {
            // Does nothing when no entry is selected. A removed entry's rule is deleted from the
            // grid only when the dialog is confirmed.
            if (conditionList.SelectedItem != null) {
                conditionList.Items.Remove(conditionList.SelectedItem);
            }
        }

        private void conditionList_SelectedValueChanged(object sender, EventArgs e) {
            // The property grid edits the selected entry itself and shows nothing once the
            // selection is cleared.
            propertyGrid.SelectedObject = conditionList.SelectedItem;
        }
    }
}
