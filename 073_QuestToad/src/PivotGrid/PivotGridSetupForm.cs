/*
 * Builds pivot grid forms from a DataTable and shows a modal dialog for editing a grid's fields.
 * CreateForm makes one hidden field per table column and binds the table. DefineForm lists each
 * distinct field name once and shows the selected entry in a property grid. It applies the edits
 * only when the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Util;
using DevExpress.XtraPivotGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout.Utils;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.PivotGrid
{
    sealed class PivotGridSetupForm : BaseModalForm
    {
        private System.ComponentModel.IContainer components;
        private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl;
        private DevExpress.XtraEditors.ListBoxControl columnsList;
        private System.Windows.Forms.Label listLabel;
        private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;

        public static PivotGridForm CreateForm(DataTable table)
        {
            PivotGridForm form = new PivotGridForm();
            form.Connection = Global.CurrentConnection;

            // These set the static default decimal format, so they affect pivot fields
            // process-wide, not only this form; the pattern shows 1234.5 as 1,234.50 and -1234.5
            // as (1,234.50).
            DevExpress.XtraPivotGrid.PivotGridFieldBase.DefaultDecimalFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            DevExpress.XtraPivotGrid.PivotGridFieldBase.DefaultDecimalFormat.FormatString = "#,##0.00;(#,##0.00)";

            foreach (DataColumn column in table.Columns)
            {
                var field = new PivotGridField();
                // Only the Sum custom total is shown, and DateTime columns are grouped by month.
                field.TotalsVisibility = DevExpress.XtraPivotGrid.PivotTotalsVisibility.CustomTotals;
                field.Caption = column.Caption;
                field.Visible = false;
                if (column.DataType == typeof(DateTime)) field.GroupInterval = DevExpress.XtraPivotGrid.PivotGroupInterval.DateMonth;
                field.CustomTotals.Add(DevExpress.Data.PivotGrid.PivotSummaryType.Sum);

                field.FieldName = column.ColumnName;
                // A column named Amount gives a field named PivotFieldName_Amount.
                field.Name = string.Format("PivotFieldName_{0}",column.ColumnName);

                form.PivotGrid.Fields.Add(field);
            }
            // The data source is bound only after every field has been added.
            form.PivotGrid.DataSource = table;
            return form;
        }

        /// <returns>True if options were changed</returns>
        public static bool DefineForm(PivotGridControl control, IConnection connection)
        {
            using(PivotGridSetupForm form = new PivotGridSetupForm())
            {
                Dictionary<string, bool> fields = new Dictionary<string, bool>();

                // The dictionary keeps only the first field with each FieldName; fields A, A, B
                // give two list entries, the first A and then B.
                foreach (PivotGridField column in control.Fields)
                {
                    if (!fields.ContainsKey(column.FieldName))
                    {
                        form.columnsList.Items.Add(new PivotFieldProperties(column,connection));
                        // Selects the first item as soon as it exists, so the dialog opens with a
                        // field shown in the property grid.
                        if (form.columnsList.SelectedItem == null) form.columnsList.SelectedItem = form.columnsList.Items[0];
                        fields[column.FieldName] = true;
                    }
                }

                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    // Edits are held by each PivotFieldProperties and reach the control only here;
                    // on Cancel nothing is applied and the method returns false.
                    foreach (PivotFieldProperties property in form.columnsList.Items) property.ApplyChanges();
                    FieldAppearanceForm.PropagateSubFields(control);
                    return true;
                }
                return false;
            }
        }

        private PivotGridSetupForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so it replaces the help topic that method set for
            // the form.
            this.helpTopicProvider.SetHelpTopic(this, @"Reporting\Pivot_Grids\Set_Up_Pivot_Grids.htm");        

        }

        /// <summary>
        /// Shows the selected PivotFieldProperties in the property grid so it can be edited.
        /// </summary>
        private void columnsList_SelectedValueChanged(object sender, EventArgs e)
        {
            propertyGrid.SelectedObject = columnsList.SelectedItem;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PivotGridSetupForm));
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.columnsList = new DevExpress.XtraEditors.ListBoxControl();
            this.listLabel = new System.Windows.Forms.Label();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.columnsList)).BeginInit();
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
            // columnsList
            // 
            resources.ApplyResources(this.columnsList, "columnsList");
            this.helpTopicProvider.SetHelpFile(this.columnsList, "");
            this.helpTopicProvider.SetHelpTopic(this.columnsList, "");
            this.columnsList.Name = "columnsList";
            this.columnsList.SelectedValueChanged += new System.EventHandler(this.columnsList_SelectedValueChanged);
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
            // PivotGridSetupForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.columnsList);
            this.Controls.Add(this.buttonPanelControl);
            this.Controls.Add(this.listLabel);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Reporting\\Pivot_Grid\\Pivot_Grid.htm");
            this.Name = "PivotGridSetupForm";
            ((System.ComponentModel.ISupportInitialize)(this.columnsList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
