/*
 * Lets the user define, edit and remove calculated columns that belong to tables on a query
 * diagram. When the form is populated, it scans every diagram table for columns whose names start
 * with the calculated-column prefix, drops duplicate aliases, and keeps one CalculatedColumn
 * record per field in columnList. Editing the expression, choosing a table or pressing Remove only
 * changes those records. btnOk_Click is the one place that writes the pending changes back to the
 * diagram's tables. Expressions are edited in a CalculatedFieldDefinitionControl hosted inside a
 * popup container.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Db;
using DevExpress.XtraEditors;
using Quest.Toad.Gui;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.QueryBuilder {
  public sealed class CalculatedFieldsForm : BaseDialogForm {
    private System.Windows.Forms.Panel pnlButtons;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.ButtonEdit buttonEditNewField;
    private System.Windows.Forms.Label lblCalcEdit;
    private DevExpress.XtraEditors.ComboBoxEdit cmbTables;
    private System.Windows.Forms.Label lblTableAttach;
    private DevExpress.XtraEditors.SimpleButton btnRemove;
    private System.Windows.Forms.Label lblFieldName;
    private System.Windows.Forms.Label lblDefinedFields;
    private DevExpress.XtraEditors.ListBoxControl lbxFields;
    private DevExpress.XtraEditors.PopupContainerEdit popupContainerEditCalculated;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.Panel panel6;
    private System.Windows.Forms.Panel panel7;
    private System.Windows.Forms.Panel panel8;
    private System.ComponentModel.Container components;

    /// <summary>
    /// Builds only the controls. The lists stay empty until DiagramControl is assigned, and its
    /// setter then populates the form with the connection field still unset.
    /// </summary>
    public CalculatedFieldsForm() {
      InitializeComponent();
    }

    /// <summary>
    /// The three dependencies are stored before DoPopuplateForm runs, because that method passes
    /// them into the new definition control.
    /// </summary>
    public CalculatedFieldsForm(DiagramControl diagramControl, SqlEngine sqlEngine, IConnection connection) {
      InitializeComponent();
      this.diagramControl = diagramControl;
      SqlEngine = sqlEngine;
      this.connection = connection;
      DoPopuplateForm();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedFieldsForm));
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
      this.btnOk = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.buttonEditNewField = new DevExpress.XtraEditors.ButtonEdit();
      this.lblFieldName = new System.Windows.Forms.Label();
      this.lblDefinedFields = new System.Windows.Forms.Label();
      this.lblCalcEdit = new System.Windows.Forms.Label();
      this.cmbTables = new DevExpress.XtraEditors.ComboBoxEdit();
      this.lblTableAttach = new System.Windows.Forms.Label();
      this.lbxFields = new DevExpress.XtraEditors.ListBoxControl();
      this.popupContainerEditCalculated = new DevExpress.XtraEditors.PopupContainerEdit();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel6 = new System.Windows.Forms.Panel();
      this.panel7 = new System.Windows.Forms.Panel();
      this.panel8 = new System.Windows.Forms.Panel();
      this.pnlButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditNewField.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbTables.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbxFields)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupContainerEditCalculated.Properties)).BeginInit();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel5.SuspendLayout();
      this.panel6.SuspendLayout();
      this.panel7.SuspendLayout();
      this.panel8.SuspendLayout();
      this.SuspendLayout();
      this.globalImageListManager.SetGlobalImages(this.toolTip, (string[])null);
      //
      // pnlButtons
      //
      this.pnlButtons.Controls.Add(this.btnRemove);
      this.pnlButtons.Controls.Add(this.btnOk);
      this.pnlButtons.Controls.Add(this.btnCancel);
      resources.ApplyResources(this.pnlButtons, "pnlButtons");
      this.helpTopicProvider.SetHelpFile(this.pnlButtons, "");
      this.helpTopicProvider.SetHelpTopic(this.pnlButtons, "");
      this.pnlButtons.Name = "pnlButtons";
      //
      // btnRemove
      //
      resources.ApplyResources(this.btnRemove, "btnRemove");
      this.globalImageListManager.SetGlobalImages(this.btnRemove, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.btnRemove, "");
      this.helpTopicProvider.SetHelpTopic(this.btnRemove, "");
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      //
      // btnOk
      //
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.globalImageListManager.SetGlobalImages(this.btnOk, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.btnOk, "");
      this.helpTopicProvider.SetHelpTopic(this.btnOk, "");
      this.btnOk.Name = "btnOk";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      //
      // btnCancel
      //
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.globalImageListManager.SetGlobalImages(this.btnCancel, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
      this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
      this.btnCancel.Name = "btnCancel";
      //
      // buttonEditNewField
      //
      resources.ApplyResources(this.buttonEditNewField, "buttonEditNewField");
      this.helpTopicProvider.SetHelpFile(this.buttonEditNewField, "");
      this.helpTopicProvider.SetHelpTopic(this.buttonEditNewField, "");
      this.buttonEditNewField.Name = "buttonEditNewField";
      this.buttonEditNewField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(
          ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditNewField.Properties.Buttons"))),
          resources.GetString("buttonEditNewField.Properties.Buttons1"),
          ((int)(resources.GetObject("buttonEditNewField.Properties.Buttons2"))),
          ((bool)(resources.GetObject("buttonEditNewField.Properties.Buttons3"))),
          ((bool)(resources.GetObject("buttonEditNewField.Properties.Buttons4"))),
          ((bool)(resources.GetObject("buttonEditNewField.Properties.Buttons5"))),
          ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditNewField.Properties.Buttons6"))),
          null,
          new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.Insert),
          resources.GetString("buttonEditNewField.Properties.Buttons7"))});
      this.buttonEditNewField.ToolTipController = this.toolTip;
      this.buttonEditNewField.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditNewField_ButtonClick);
      this.buttonEditNewField.TextChanged += new System.EventHandler(this.buttonEditNewField_TextChanged);
      //
      // lblFieldName
      //
      resources.ApplyResources(this.lblFieldName, "lblFieldName");
      this.globalImageListManager.SetGlobalImages(this.lblFieldName, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.lblFieldName, "");
      this.helpTopicProvider.SetHelpTopic(this.lblFieldName, "");
      this.lblFieldName.Name = "lblFieldName";
      //
      // lblDefinedFields
      //
      resources.ApplyResources(this.lblDefinedFields, "lblDefinedFields");
      this.globalImageListManager.SetGlobalImages(this.lblDefinedFields, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.lblDefinedFields, "");
      this.helpTopicProvider.SetHelpTopic(this.lblDefinedFields, "");
      this.lblDefinedFields.Name = "lblDefinedFields";
      //
      // lblCalcEdit
      //
      resources.ApplyResources(this.lblCalcEdit, "lblCalcEdit");
      this.globalImageListManager.SetGlobalImages(this.lblCalcEdit, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.lblCalcEdit, "");
      this.helpTopicProvider.SetHelpTopic(this.lblCalcEdit, "");
      this.lblCalcEdit.Name = "lblCalcEdit";
      //
      // cmbTables
      //
      resources.ApplyResources(this.cmbTables, "cmbTables");
      this.helpTopicProvider.SetHelpFile(this.cmbTables, "");
      this.helpTopicProvider.SetHelpTopic(this.cmbTables, "");
      this.cmbTables.Name = "cmbTables";
      this.cmbTables.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(
          ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbTables.Properties.Buttons"))),
          resources.GetString("cmbTables.Properties.Buttons1"))});
      this.cmbTables.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.cmbTables.ToolTipController = this.toolTip;
      this.cmbTables.Validated += new System.EventHandler(this.cmbTables_Validated);
      this.cmbTables.TextChanged += new System.EventHandler(this.cmbTables_TextChanged);
      //
      // lblTableAttach
      //
      resources.ApplyResources(this.lblTableAttach, "lblTableAttach");
      this.globalImageListManager.SetGlobalImages(this.lblTableAttach, (string[])null);
      this.helpTopicProvider.SetHelpFile(this.lblTableAttach, "");
      this.helpTopicProvider.SetHelpTopic(this.lblTableAttach, "");
      this.lblTableAttach.Name = "lblTableAttach";
      //
      // lbxFields
      //
      resources.ApplyResources(this.lbxFields, "lbxFields");
      this.helpTopicProvider.SetHelpFile(this.lbxFields, "");
      this.helpTopicProvider.SetHelpTopic(this.lbxFields, "");
      this.lbxFields.ItemHeight = 15;
      this.lbxFields.Name = "lbxFields";
      this.lbxFields.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lbxFields_DrawItem);
      this.lbxFields.SelectedIndexChanged += new System.EventHandler(this.lbxFields_SelectedIndexChanged);
      //
      // popupContainerEditCalculated
      //
      resources.ApplyResources(this.popupContainerEditCalculated, "popupContainerEditCalculated");
      this.helpTopicProvider.SetHelpFile(this.popupContainerEditCalculated, "");
      this.helpTopicProvider.SetHelpTopic(this.popupContainerEditCalculated, "");
      this.popupContainerEditCalculated.Name = "popupContainerEditCalculated";
      this.popupContainerEditCalculated.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(
          ((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popupContainerEditCalculated.Properties.Buttons"))),
          resources.GetString("popupContainerEditCalculated.Properties.Buttons1"))});
      this.popupContainerEditCalculated.Properties.CloseOnLostFocus = false;
      this.popupContainerEditCalculated.Properties.CloseOnOuterMouseClick = false;
      this.popupContainerEditCalculated.Properties.ShowPopupCloseButton = false;
      this.popupContainerEditCalculated.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      this.popupContainerEditCalculated.ToolTipController = this.toolTip;
      this.popupContainerEditCalculated.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.popupContainerEditCalculated_QueryResultValue);
      this.popupContainerEditCalculated.Validated += new System.EventHandler(this.popupContainerEditCalculated_Validated);
      this.popupContainerEditCalculated.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.popupContainerEditCalculated_QueryPopUp);
      this.popupContainerEditCalculated.TextChanged += new System.EventHandler(this.buttonEditCalculated_TextChanged);
      //
      // panel1
      //
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.lblFieldName);
      this.helpTopicProvider.SetHelpFile(this.panel1, "");
      this.helpTopicProvider.SetHelpTopic(this.panel1, "");
      this.panel1.Name = "panel1";
      //
      // panel2
      //
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Controls.Add(this.buttonEditNewField);
      this.helpTopicProvider.SetHelpFile(this.panel2, "");
      this.helpTopicProvider.SetHelpTopic(this.panel2, "");
      this.panel2.Name = "panel2";
      //
      // panel3
      //
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Controls.Add(this.lblDefinedFields);
      this.helpTopicProvider.SetHelpFile(this.panel3, "");
      this.helpTopicProvider.SetHelpTopic(this.panel3, "");
      this.panel3.Name = "panel3";
      //
      // panel4
      //
      resources.ApplyResources(this.panel4, "panel4");
      this.panel4.Controls.Add(this.lbxFields);
      this.helpTopicProvider.SetHelpFile(this.panel4, "");
      this.helpTopicProvider.SetHelpTopic(this.panel4, "");
      this.panel4.Name = "panel4";
      //
      // panel5
      //
      resources.ApplyResources(this.panel5, "panel5");
      this.panel5.Controls.Add(this.lblCalcEdit);
      this.helpTopicProvider.SetHelpFile(this.panel5, "");
      this.helpTopicProvider.SetHelpTopic(this.panel5, "");
      this.panel5.Name = "panel5";
      //
      // panel6
      //
      resources.ApplyResources(this.panel6, "panel6");
      this.panel6.Controls.Add(this.popupContainerEditCalculated);
      this.helpTopicProvider.SetHelpFile(this.panel6, "");
      this.helpTopicProvider.SetHelpTopic(this.panel6, "");
      this.panel6.Name = "panel6";
      //
      // panel7
      //
      resources.ApplyResources(this.panel7, "panel7");
      this.panel7.Controls.Add(this.lblTableAttach);
      this.helpTopicProvider.SetHelpFile(this.panel7, "");
      this.helpTopicProvider.SetHelpTopic(this.panel7, "");
      this.panel7.Name = "panel7";
      //
      // panel8
      //
      resources.ApplyResources(this.panel8, "panel8");
      this.panel8.Controls.Add(this.cmbTables);
      this.helpTopicProvider.SetHelpFile(this.panel8, "");
      this.helpTopicProvider.SetHelpTopic(this.panel8, "");
      this.panel8.Name = "panel8";
      //
      // CalculatedFieldsForm
      //
      this.AcceptButton = this.btnOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.pnlButtons);
      this.Controls.Add(this.panel8);
      this.Controls.Add(this.panel7);
      this.Controls.Add(this.panel6);
      this.Controls.Add(this.panel5);
      this.Controls.Add(this.panel4);
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
      this.helpTopicProvider.SetHelpTopic(this, "Query_Builder\\Create_New_Columns_from_Existing_Columns.htm");
      this.Name = "CalculatedFieldsForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Load += new System.EventHandler(this.CalculatedFieldsForm_Load);
      this.pnlButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.buttonEditNewField.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cmbTables.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbxFields)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupContainerEditCalculated.Properties)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.panel4.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      this.panel5.PerformLayout();
      this.panel6.ResumeLayout(false);
      this.panel7.ResumeLayout(false);
      this.panel7.PerformLayout();
      this.panel8.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Write-only, and it replaces the help topic assigned in InitializeComponent.
    /// </summary>
    public string HelpTopic {
      set {
        this.helpTopicProvider.SetHelpTopic(this, value);
      }
    }
    public DiagramControl DiagramControl {
      get {
        return this.diagramControl;
      }
      // Assigning a diagram rebuilds the popup editor, the table combo and the field list from
      // that diagram.
      set {
        diagramControl = value;
        DoPopuplateForm();
      }
    }

    public SqlEngine SqlEngine {
      get {
        return sqlEngine;
      }
      set {
        sqlEngine = value;
      }
    }

    /// <summary>
    /// Creates a fresh popup container around a new definition control, refills the table combo,
    /// and lists the calculated columns found in the diagram's tables.
    /// </summary>
    private void DoPopuplateForm() {
      PopupContainerControl popupContainerControl = new PopupContainerControl();
      calculatedFieldDefinitionControl = new CalculatedFieldDefinitionControl(diagramControl, sqlEngine, this.connection);
      calculatedFieldDefinitionControl.ShowCalculation = true;
      popupContainerControl.Size = new System.Drawing.Size(calculatedFieldDefinitionControl.Width, calculatedFieldDefinitionControl.Height);
      popupContainerControl.Controls.Add(calculatedFieldDefinitionControl);
      calculatedFieldDefinitionControl.Dock = DockStyle.Fill;
      popupContainerEditCalculated.Properties.PopupControl = popupContainerControl;
      lbxFields.Items.Clear();
      cmbTables.Properties.Items.Clear();
      SortedList sortedList = new SortedList();
      foreach (TableObject table in diagramControl.Tables) {
        cmbTables.Properties.Items.Add(table);
        foreach (ColumnObject column in table.Columns) {
          // The SortedList is keyed by alias, so only the first column found for each alias is
          // kept and the list comes out in key order. For example, if tables A and B both hold an
          // alias "Total", only the one from the table enumerated first is listed.
          if (column.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName) && !sortedList.Contains(column.Alias)) {
            sortedList.Add(column.Alias, column);
          }
        }
      }
      foreach (DictionaryEntry pair in sortedList) {
        lbxFields.Items.Add(pair.Value);
        CalculatedColumn calculatedColumn = new CalculatedColumn();
        calculatedColumn.Column = (ColumnObject)pair.Value;
        calculatedColumn.Table = calculatedColumn.Column.Table;
        // The expression of an existing calculated column is kept as a string in the column's Tag.
        calculatedColumn.Calculation = (string)calculatedColumn.Column.Tag;
        columnList.Add(calculatedColumn);
      }
      lbxFields.SelectedIndex = 0;
      // The handler is called directly, so the editors and buttons match the selection even when
      // setting the index raises no change event.
      lbxFields_SelectedIndexChanged(this, new EventArgs());
    }

    /// <summary>
    /// OK is enabled in two cases: a pending removal still has its column attached to a table, or a
    /// table is chosen, the expression is non-empty and a field is selected. For example, with
    /// table "Orders" and expression "Qty*Price" on the selected field, OK is enabled.
    /// </summary>
    private void UpdateOkButton() {
      bool remove = false;
      foreach (CalculatedColumn calculatedColumn in columnList) {
        if (calculatedColumn.Remove && calculatedColumn.Column.Table != null && calculatedColumn.Column.Table.Columns.Contains(calculatedColumn.Column)) {
          remove = true;
          break;
        }
      }
      btnOk.Enabled = remove || (cmbTables.Text.Length > 0 && popupContainerEditCalculated.Text.Length > 0 && lbxFields.SelectedIndex >= 0);
    }

    /// <summary>
    /// Matches by reference and returns null when the column has no record, including when the
    /// argument is null.
    /// </summary>
    private CalculatedColumn GetCalculatedColumn(ColumnObject column) {
      CalculatedColumn calculatedColumn = null;
      foreach (CalculatedColumn column1 in columnList) {
        if (column1.Column == column) {
          calculatedColumn = column1;
          break;
        }
      }
      return calculatedColumn;
    }

    /// <summary>
    /// Fires when focus leaves the expression box and copies its text into the selected field's
    /// record.
    /// </summary>
    private void popupContainerEditCalculated_Validated(object sender, System.EventArgs e) {
      ColumnObject column = (ColumnObject)lbxFields.SelectedItem;
      CalculatedColumn calculatedColumn = GetCalculatedColumn(column);
      if (calculatedColumn != null) {
        calculatedColumn.Calculation = popupContainerEditCalculated.Text;
      }
    }

    /// <summary>
    /// Before the popup opens, the editor is seeded with the current text and given the current
    /// diagram.
    /// </summary>
    private void popupContainerEditCalculated_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e) {
      calculatedFieldDefinitionControl.EditValue = popupContainerEditCalculated.Text;
      calculatedFieldDefinitionControl.DiagramControl = diagramControl;
    }

    /// <summary>
    /// When the popup closes, the definition control's value becomes the edit's text.
    /// </summary>
    private void popupContainerEditCalculated_QueryResultValue(object sender, QueryResultValueEventArgs e) {
      e.Value = calculatedFieldDefinitionControl.EditValue;
    }

    private void CalculatedFieldsForm_Load(object sender, EventArgs e) {
      ActiveControl = this.buttonEditNewField;
    }

    /// <summary>
    /// btnOk has DialogResult OK, so the form closes once this handler finishes.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e) {
      foreach (CalculatedColumn calculatedColumn in columnList) {
        if (calculatedColumn.Remove) {
          // A column is only detached if it is still in its table, which makes a second removal of
          // the same field harmless.
          if (calculatedColumn.Column.Table != null && calculatedColumn.Column.Table.Columns.Contains(calculatedColumn.Column)) {
            calculatedColumn.Column.Table.Columns.Remove(calculatedColumn.Column);
          }
        } else {
          // The expression goes back into Tag, where DoPopuplateForm reads it on the next
          // population.
          calculatedColumn.Column.Tag = calculatedColumn.Calculation;
          // Handles moving a field to another table. If the column sits in A and the record
          // targets B, it is removed from A here and added to B below.
          if (calculatedColumn.Column.Table != null && calculatedColumn.Column.Table != calculatedColumn.Table) {
            calculatedColumn.Column.Table.Columns.Remove(calculatedColumn.Column);
          }
          if (calculatedColumn.Table == null) {
            // Falls back to the combo's selection when the record never got a table through
            // cmbTables_Validated.
            calculatedColumn.Table = cmbTables.SelectedItem as TableObject;
          }
          if (calculatedColumn.Table != null && !calculatedColumn.Table.Columns.Contains(calculatedColumn.Column)) {
            calculatedColumn.Column.Checked = true;

            if (calculatedColumn.Table.SupportColumnsCategories) {
              calculatedColumn.Column.Categories = new string[] { "Calculated Fields" };
            }

            // Columns already present in their target table are skipped, so an unchanged field is
            // not added twice.
            calculatedColumn.Table.Columns.Add(calculatedColumn.Column);
          }
        }
      }
    }

    /// <summary>
    /// Removal is only a flag on the record. The column leaves its table in btnOk_Click, so Cancel
    /// leaves the diagram unchanged.
    /// </summary>
    private void btnRemove_Click(object sender, EventArgs e) {
      if (lbxFields.SelectedItem != null) {
        ColumnObject column = (ColumnObject)lbxFields.SelectedItem;
        CalculatedColumn calculatedColumn = GetCalculatedColumn(column);
        if (calculatedColumn != null) {
          calculatedColumn.Remove = true;
          lbxFields.Items.Remove(column);
          lbxFields.SelectedIndex = 0;
        }
      }
    }

    private void buttonEditCalculated_TextChanged(object sender, EventArgs e) {
      // The tooltip shows the whole expression, and when the text is emptied the previous tooltip
      // stays.
      if (!string.IsNullOrEmpty(popupContainerEditCalculated.Text)) {
        popupContainerEditCalculated.ToolTip = popupContainerEditCalculated.Text;
      }
      UpdateOkButton();
    }

    /// <summary>
    /// Sets the chosen table on the selected field's record; a null selection clears it.
    /// </summary>
    private void cmbTables_Validated(object sender, EventArgs e) {
      TableObject table = cmbTables.SelectedItem as TableObject;
      ColumnObject column = (ColumnObject)lbxFields.SelectedItem;
      CalculatedColumn calculatedColumn = GetCalculatedColumn(column);
      if (calculatedColumn != null) {
        calculatedColumn.Table = table;
      }
    }

    private void cmbTables_TextChanged(object sender, EventArgs e) {
      UpdateOkButton();
    }

    /// <summary>
    /// The add button is enabled only for a non-empty name that is not an existing alias, unless
    /// that alias was flagged for removal. For example, "Total" is blocked until the existing
    /// "Total" is removed.
    /// </summary>
    private void buttonEditNewField_TextChanged(object sender, EventArgs e) {
      bool enabled = false;
      if (buttonEditNewField.Text.Length > 0) {
        enabled = true;
        foreach (CalculatedColumn calculatedColumn in columnList) {
          if (calculatedColumn.Column.Alias == buttonEditNewField.Text) {
            enabled = calculatedColumn.Remove;
            break;
          }
        }
      }
      buttonEditNewField.Properties.Buttons[0].Enabled = enabled;
    }

    private void buttonEditNewField_ButtonClick(object sender, ButtonPressedEventArgs e) {
      lbxFields.Items.BeginUpdate();
      SortedList sortedList = new SortedList();
      foreach (ColumnObject column in lbxFields.Items) {
        // The list has no duplicate aliases, so these Add calls do not collide.
        sortedList.Add(column.Alias, column);
      }
      if (!sortedList.Contains(buttonEditNewField.Text)) {
        ColumnObject column = new ColumnObject();
        column.Tag = "temp";
        column.Alias = buttonEditNewField.Text;
        // The name gets the calculated-column prefix so that DoPopuplateForm recognises the column
        // later. The "temp" Tag is overwritten by the Calculation when OK is pressed.
        column.Name = CalculatedFieldDefinitionControl.CalculatedColumnName + column.Alias;
        CalculatedColumn calculatedColumn = new CalculatedColumn();
        calculatedColumn.Column = column;
        columnList.Add(calculatedColumn);
        sortedList.Add(column.Alias, column);
        // The list is rebuilt from the SortedList so the new alias appears in sorted position.
        lbxFields.Items.Clear();
        foreach (DictionaryEntry pair in sortedList) {
          lbxFields.Items.Add(pair.Value);
        }
        lbxFields.SelectedItem = column;
        popupContainerEditCalculated.Text = "";
        popupContainerEditCalculated.Focus();
        // Clearing the name re-runs buttonEditNewField_TextChanged, which disables the add button.
        buttonEditNewField.Text = "";
      }
      lbxFields.Items.EndUpdate();
    }

    private void lbxFields_SelectedIndexChanged(object sender, System.EventArgs e) {
      if (lbxFields.SelectedIndex >= 0) {
        ColumnObject column = (ColumnObject)lbxFields.SelectedItem;
        CalculatedColumn calculatedColumn = GetCalculatedColumn(column);
        if (calculatedColumn != null) {
          // IndexOf returns -1 when the record has no table or the table is not in the combo,
          // which clears the combo selection.
          cmbTables.SelectedIndex = cmbTables.Properties.Items.IndexOf(calculatedColumn.Table);
          popupContainerEditCalculated.Text = calculatedColumn.Calculation;
        } else {
          popupContainerEditCalculated.Text = "";
          cmbTables.SelectedIndex = -1;
        }
        // The expression and table editors are enabled together with Remove, only while a field is
        // selected.
        btnRemove.Enabled = true;
        popupContainerEditCalculated.Enabled = btnRemove.Enabled;
        cmbTables.Enabled = btnRemove.Enabled;
      } else {
        btnRemove.Enabled = false;
        popupContainerEditCalculated.Enabled = btnRemove.Enabled;
        cmbTables.Enabled = btnRemove.Enabled;
      }
    }

    private void lbxFields_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e) {
      ColumnObject column = (ColumnObject)e.Item;
      // Draws the column's alias instead of the item's default text.
      e.Graphics.DrawString(column.Alias, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
    }

    /// <summary>
    /// Holds a field's pending state: the target table, the expression text and the removal flag,
    /// all applied by btnOk_Click.
    /// </summary>
    internal sealed class CalculatedColumn {
      public ColumnObject Column;
      public TableObject Table;
      public string Calculation;
      public bool Remove;
    }

    DiagramControl diagramControl;
    CalculatedFieldDefinitionControl calculatedFieldDefinitionControl;
    /// <summary>
    /// Records are never taken out of this list. Removed fields stay in it with Remove set.
    /// </summary>
    ArrayList columnList = new ArrayList();
    SqlEngine sqlEngine;
    IConnection connection;

  }
}
