/*
 * Edits a ToadReportActivity through WinForms and DevExpress controls. LoadActivityValues copies
 * the activity's connection, result file, overwrite flag, report file list, suffix and row count
 * variable into the controls. The control event handlers then write each user change back through
 * the base class's UpdateActivity. The report list box is the working copy of the report files:
 * after every add or remove, the activity's ReportFileNames is cleared and refilled with clones of
 * the list box items. UpdateValidationErrors sorts validation errors by number and shows each
 * group on the control it concerns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using System.Diagnostics;
using DevExpress.Data.WizardFramework;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;

#region using Quest namespaces
using Quest.Toad.Util;
using Quest.Toad.Controls;
#endregion
using Quest.Toad.Automation;
using Quest.Toad.ProjectManager;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
  /// <summary>
  /// The ToadReportEntryControl hosts and allows modifying the properties on the
  /// ToadReportActivity workflow activity.
  /// </summary>
  public class ToadReportEntryControl : BaseEntryControl
  {
    /// <summary>
    /// True only while LoadActivityValues runs, but only chkeOverwrite_CheckedChanged checks it, so
    /// the other handlers are detached by hand during loading.
    /// </summary>
    private bool loading = false;

    /// <summary>
    /// Constructs a new instance of the ToadReportEntryControl.
    /// </summary>
    public ToadReportEntryControl()
      : base()
    {
      // Must run first, because it creates every control used below and wires the designer event
      // handlers.
      this.InitializeComponent();
      // Remove the 'design' files.
      this.lbxReportFiles.Items.Clear();

      // The setting is read once, here, so changing it later does not enable or disable the menu
      // item for an existing control.
      this.bbiFromProjectManager.Enabled = AutomationSettings.Instance.UseProjectManager;

      // Subscribed after InitializeComponent so the combo box exists; ConnChanged writes the
      // chosen connection into the activity.
      this.cmbDBConn.connChanged += new ConnectionChanged(this.ConnChanged);
      this.cmbDBConn.Focus();
    }

    /// <summary>
    /// This method loads the activity values into the form control values to
    /// display the current values.
    /// </summary>
    public override void LoadActivityValues()
    {
      this.loading = true;
      // Every cast here assumes CurrentActivity is a ToadReportActivity; any other type throws
      // InvalidCastException.
      this.cmbDBConn.CurrentActivity = (ToadReportActivity)this.CurrentActivity;
      // The handler is detached around the assignment so loading the stored file name does not
      // feed back into UpdateActivity as if the user had typed it.
      this.beReportFile.EditValueChanged -= new EventHandler(this.beReportFile_EditValueChanged);
      // The tooltip gets the same text, so a path wider than the box can still be read in full.
      this.beReportFile.Text = this.beReportFile.ToolTip = ((ToadReportActivity)this.CurrentActivity).ResultFileName;
      this.beReportFile.EditValueChanged += new EventHandler(this.beReportFile_EditValueChanged);
      // Detached as well as guarded by loading, so setting Checked here never writes Overwrite
      // back.
      this.chkeOverwrite.CheckedChanged -= new EventHandler(this.chkeOverwrite_CheckedChanged);
      this.chkeOverwrite.Checked = ((ToadReportActivity)this.CurrentActivity).Overwrite;
      this.chkeOverwrite.CheckedChanged += new EventHandler(this.chkeOverwrite_CheckedChanged);

      // Each stored description is cloned, so the list box never holds the activity's own objects.
      List<FileDescriptionXml> reportFiles = new List<FileDescriptionXml>();
      foreach (FileDescriptionXml currentFile in ((ToadReportActivity)this.CurrentActivity).ReportFileNames)
      {
        reportFiles.Add((FileDescriptionXml)currentFile.Clone());
      }

      // duplicated file names are added only once; the activity is then updated with the reduced list
      this.AddUniqueFiles(this.lbxReportFiles, reportFiles);
      // A smaller count means duplicate names were dropped, e.g. three stored files where two
      // share a name give two items; the activity is then rewritten with those two and
      // UpdateActivity is called.
      if (this.lbxReportFiles.Items.Count != reportFiles.Count)
      {
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.Clear();
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.AddRange(this.GetListOfFileDescriptions(this.lbxReportFiles));
        UpdateActivity();
      }

      // Edit needs exactly one selected report, Remove needs at least one.
      this.btnEditReport.Enabled = (1 == this.lbxReportFiles.SelectedItems.Count);
      this.btnRemoveReports.Enabled = (0 < this.lbxReportFiles.SelectedItems.Count);

      // loading == true does not block updating the row count variable name,
      // so its handler is detached while the value is loaded
      this.cmbsSuffix.Activity = this.CurrentActivity;
      this.teRowCountVarName.EditValueChanged -= new EventHandler(this.teRowCountVarName_EditValueChanged);
      this.teRowCountVarName.Text = ((ToadReportActivity)this.CurrentActivity).RowCountVar;
      this.teRowCountVarName.EditValueChanged += new EventHandler(this.teRowCountVarName_EditValueChanged);

      // loading completed
      this.loading = false;
    }

    /// <summary>
    /// This event is raised when the connection has been changed.
    /// </summary>
    /// <param name="connDesc">The new connection description.</param>
    private void ConnChanged(ConnectionDescription connDesc)
    {
      // The handler detaches itself while it updates the activity, so a connChanged raised during
      // the update is not handled again inside this call; it is reattached before returning.
      this.cmbDBConn.connChanged -= new ConnectionChanged(this.ConnChanged);

      // Only a connection that differs from the stored one is written, so reselecting the current
      // one causes no update.
      if (connDesc != ((ToadReportActivity)this.CurrentActivity).ConnectionDescription)
      {
        this.UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
      }
      this.cmbDBConn.connChanged += new ConnectionChanged(this.ConnChanged);
    }

    private void lbxReportFiles_KeyDown(object sender, KeyEventArgs e)
    {
      // Ctrl+A selects every report, Insert adds files as the Add button does, and Delete removes
      // the selection.
      if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
      {
        this.lbxReportFiles.SelectAll();
      }
      else if (e.KeyCode == Keys.Insert)
      {
        AddFromFiles();
      }
      else if (e.KeyCode == Keys.Delete)
      {
        RemoveFiles();
      }
    }

    private void lbxReportFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Detaching during the button updates keeps a selection change raised meanwhile from
      // re-entering this handler.
      this.lbxReportFiles.SelectedIndexChanged -= new EventHandler(this.lbxReportFiles_SelectedIndexChanged);
      this.btnEditReport.Enabled = (1 == this.lbxReportFiles.SelectedItems.Count);
      this.btnRemoveReports.Enabled = (0 < this.lbxReportFiles.SelectedItems.Count);
      this.lbxReportFiles.SelectedIndexChanged += new EventHandler(this.lbxReportFiles_SelectedIndexChanged);
    }

    private void ddbtnAddReports_Click(object sender, EventArgs e)
    {
      AddFromFiles();
    }

    private void bbiFromFiles_ItemClick(object sender, ItemClickEventArgs e)
    {
      AddFromFiles();
    }

    private void bbiFromProjectManager_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Asks the project manager for its .tdr files; each path becomes a new description with only
      // FileName set.
      string[] reportFileList = ProjectManagerControl.GetProjectFileList(new string[] { ".tdr" });
      List<FileDescriptionXml> newReportList = new List<FileDescriptionXml>();
      FileDescriptionXml currentFileDesc;
      foreach (string currentFilePath in reportFileList)
      {
        currentFileDesc = new FileDescriptionXml();
        currentFileDesc.FileName = currentFilePath;
        newReportList.Add(currentFileDesc);
      }

      // The activity is rebuilt only when at least one new name entered the list, so picking only
      // existing files changes nothing.
      if (this.AddUniqueFiles(lbxReportFiles, newReportList))
      {
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.Clear();
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.AddRange(this.GetListOfFileDescriptions(this.lbxReportFiles));
        UpdateActivity();
      }
    }

    private void btnRemoveReports_Click(object sender, EventArgs e)
    {
      RemoveFiles();
    }

    private void btnEditReport_Click(object sender, EventArgs e)
    {
      // The button is enabled only with exactly one selection, so SelectedItem is the report to
      // open.
      Global.MainForm.OpenFile((this.lbxReportFiles.SelectedItem as FileDescription).FileName);
    }

    private void beReportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // The text is set only when the editor returns a different path; the resulting edit-value
      // change is what stores it in the activity.
      string action = SelectFileEditor.GetFile(this.CurrentActivity, this.GetPropertyDescriptor("ResultFileName"), this.beReportFile.Text);
      if (!this.beReportFile.Text.Equals(action))
      {
        this.beReportFile.Text = this.beReportFile.ToolTip = action;
      }
    }

    private void beReportFile_EditValueChanged(object sender, EventArgs e)
    {
      // Also wired to Leave, so text typed within the 1000 ms buffered delay is still committed
      // when focus moves; UpdateTextEditControl decides whether the text differs from the stored
      // ResultFileName.
      if (UpdateTextEditControl(this.beReportFile, ((ToadReportActivity)this.CurrentActivity).ResultFileName))
      {
        this.UpdateActivity(this.GetPropertyDescriptor("ResultFileName"), this.beReportFile.Text);
      }
    }

    private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
    {
      // The suffix is written on every SuffixChanged, with no comparison against the stored value.
      this.UpdateActivity(this.GetPropertyDescriptor("Suffix"), this.cmbsSuffix.Suffix);
    }

    private void chkeOverwrite_CheckedChanged(object sender, EventArgs e)
    {
      // Skipped while loading, so setting Checked from the activity is not written back.
      if (!loading)
      {
        this.UpdateActivity(this.GetPropertyDescriptor("Overwrite"), this.chkeOverwrite.Checked);
      }
    }

    private void teRowCountVarName_EditValueChanged(object sender, EventArgs e)
    {
      // Trimmed before comparing, so " total " against a stored "total" is no change; also wired
      // to Leave, like the result file box.
      string varValue = this.teRowCountVarName.Text.Trim();
      if (!varValue.Equals(((ToadReportActivity)this.CurrentActivity).RowCountVar))
      {
        this.UpdateActivity(this.GetPropertyDescriptor("RowCountVar"), varValue);
      }
    }

    /// <summary>
    /// Compares names with ==, so the match is exact and case-sensitive. The inner loop walks the
    /// live Items, so a file added earlier in the same call also counts: with a.tdr listed, adding
    /// [a.tdr, b.tdr, b.tdr] adds one clone of b.tdr and returns true. Returns true only when the
    /// item count grew.
    /// </summary>
    private bool AddUniqueFiles(ListBoxControl lbControl, List<FileDescriptionXml> listToAdd)
    {
      int previousCount = lbControl.Items.Count;
      bool alreadyInList;

      foreach (FileDescriptionXml currentFile in listToAdd)
      {
        alreadyInList = false;
        foreach (object listItem in lbControl.Items)
        {
          alreadyInList = (listItem is FileDescriptionXml && ((FileDescriptionXml)listItem).FileName == currentFile.FileName);
          if (alreadyInList)
          {
            break;
          }
        }

        if (!alreadyInList)
        {
          lbControl.Items.Add(currentFile.Clone());
        }
      }

      // Redrawn only when something was added.
      if (previousCount != lbControl.Items.Count)
      {
        lbControl.Refresh();
      }

      return (previousCount != lbControl.Items.Count);
    }

    private void AddFromFiles()
    {
      // Files come from ToadReportPropertyEditor.GetToadDataReportFiles; the activity is rebuilt
      // only when a new name was added.
      if (this.AddUniqueFiles(lbxReportFiles, ToadReportPropertyEditor.GetToadDataReportFiles()))
      {
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.Clear();
        ((ToadReportActivity)this.CurrentActivity).ReportFileNames.AddRange(this.GetListOfFileDescriptions(this.lbxReportFiles));
        UpdateActivity();
      }
    }

    private void RemoveFiles()
    {
      if (this.lbxReportFiles.SelectedIndices.Count > 0)
      {
        bool filesRemoved = false;
        // Removes from the highest selected index down, so earlier removals never shift indices
        // still to be removed; with 1 and 3 selected, removing 3 first leaves index 1 pointing at
        // the same item.
        for (int index = this.lbxReportFiles.SelectedIndices.Count - 1; index >= 0; index--)
        {
          this.lbxReportFiles.Items.RemoveAt(this.lbxReportFiles.SelectedIndices[index]);
          filesRemoved = true;
        }
        // only update activity if we actually removed some files
        if (filesRemoved)
        {
            ((ToadReportActivity)this.CurrentActivity).ReportFileNames.Clear();
            ((ToadReportActivity)this.CurrentActivity).ReportFileNames.AddRange(this.GetListOfFileDescriptions(this.lbxReportFiles));
            UpdateActivity();
        }
      }
    }

    /// <summary>
    /// Returns clones of the FileDescriptionXml items in list order and skips any other item type,
    /// so the activity and the list box never share objects.
    /// </summary>
    private List<FileDescriptionXml> GetListOfFileDescriptions(ListBoxControl lbControl)
    {
      List<FileDescriptionXml> result = new List<FileDescriptionXml>();
      foreach (object listItem in lbControl.Items)
      {
        if (listItem is FileDescriptionXml)
        {
          result.Add((FileDescriptionXml)((FileDescriptionXml)listItem).Clone());
        }
      }
      return result;
    }

    /// <summary>
    /// This method updates the error providers to display validation errors
    /// on the controls contained on the form.
    /// </summary>
    /// <param name="errors">The validation errors to be displayed on the
    /// form.</param>
    public override void UpdateValidationErrors(ValidationErrorCollection errors)
    {
      List<string> dbConnErrors = new List<string>();
      List<string> reportFilesErrors = new List<string>();
      List<string> resultFileNameErrors = new List<string>();
      List<string> fileSuffixErrors = new List<string>();
      List<string> rowCountErrors = new List<string>();

      foreach (ValidationError error in errors)
      {
        // 50 goes to the row count box, 100 to the connection, 500, 530 and 570 to the result
        // file, and 600 to the suffix; every other number, 200, 300, 400 and 700 included, goes to
        // the report list.
        switch (error.ErrorNumber)
        {
        case 50:
          rowCountErrors.Add(error.ErrorText);
          break;
        case 100:
          dbConnErrors.Add(error.ErrorText);
          break;
        case 200:
        case 300:
        case 400:
          reportFilesErrors.Add(error.ErrorText);
          break;
        case 500:
        case 530:
        case 570:
          resultFileNameErrors.Add(error.ErrorText);
          break;
        case 600:
          fileSuffixErrors.Add(error.ErrorText);
          break;
        case 700:
          reportFilesErrors.Add(error.ErrorText);
          break;
        default:
          reportFilesErrors.Add(error.ErrorText);
          break;
        }
      }

      // Every control gets a call, including with an empty list.
      this.SetControlErrors(dbConnErrors, this.cmbDBConn);
      this.SetControlErrors(reportFilesErrors, this.lbxReportFiles);
      this.SetControlErrors(resultFileNameErrors, this.beReportFile);
      this.SetControlErrors(fileSuffixErrors, this.cmbsSuffix);
      this.SetControlErrors(rowCountErrors, this.teRowCountVarName);
    }

    #region Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only on an explicit Dispose, not from a finalizer;
      // base.Dispose runs in both cases.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.tlblFileName = new Quest.Toad.Controls.ToadLabel();
            this.tlblFileSuffix = new Quest.Toad.Controls.ToadLabel();
            this.cmbDBConn = new Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox();
            this.lbxReportFiles = new DevExpress.XtraEditors.ListBoxControl();
            this.btnRemoveReports = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditReport = new DevExpress.XtraEditors.SimpleButton();
            this.ddbtnAddReports = new DevExpress.XtraEditors.DropDownButton();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiFromFiles = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFromProjectManager = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.chkeOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.beReportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.cmbsSuffix = new Quest.Toad.Workflow.Activities.ComboBoxSuffix();
            this.teRowCountVarName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxReportFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlblFileName
            // 
            this.tlblFileName.AutoSize = true;
            this.tlblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblFileName.Location = new System.Drawing.Point(353, 85);
            this.tlblFileName.Name = "tlblFileName";
            this.tlblFileName.Size = new System.Drawing.Size(56, 13);
            this.tlblFileName.TabIndex = 5;
            this.tlblFileName.Text = "Export file:";
            this.tlblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblFileSuffix
            // 
            this.tlblFileSuffix.AutoSize = true;
            this.tlblFileSuffix.Location = new System.Drawing.Point(353, 112);
            this.tlblFileSuffix.Name = "tlblFileSuffix";
            this.tlblFileSuffix.Size = new System.Drawing.Size(83, 13);
            this.tlblFileSuffix.TabIndex = 15;
            this.tlblFileSuffix.Text = "Export file suffix:";
            this.tlblFileSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDBConn
            // 
            this.cmbDBConn.BackColor = System.Drawing.SystemColors.Control;
            this.cmbDBConn.CurrentActivity = null;
            this.cmbDBConn.InitialText = "Use current connection or select a different connection...";
            this.cmbDBConn.Location = new System.Drawing.Point(10, 10);
            this.cmbDBConn.Name = "cmbDBConn";
            this.cmbDBConn.Size = new System.Drawing.Size(318, 22);
            this.cmbDBConn.TabIndex = 1;
            // 
            // lbxReportFiles
            // 
            this.lbxReportFiles.Location = new System.Drawing.Point(10, 38);
            this.lbxReportFiles.Name = "lbxReportFiles";
            this.lbxReportFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxReportFiles.Size = new System.Drawing.Size(318, 131);
            this.lbxReportFiles.TabIndex = 2;
            this.lbxReportFiles.SelectedIndexChanged += new System.EventHandler(this.lbxReportFiles_SelectedIndexChanged);
            this.lbxReportFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxReportFiles_KeyDown);
            // 
            // btnRemoveReports
            // 
            this.btnRemoveReports.Location = new System.Drawing.Point(119, 175);
            this.btnRemoveReports.Name = "btnRemoveReports";
            this.btnRemoveReports.Size = new System.Drawing.Size(100, 23);
            this.btnRemoveReports.TabIndex = 4;
            this.btnRemoveReports.Text = "Remove Report(s)";
            this.btnRemoveReports.Click += new System.EventHandler(this.btnRemoveReports_Click);
            // 
            // btnEditReport
            // 
            this.btnEditReport.Location = new System.Drawing.Point(228, 175);
            this.btnEditReport.Name = "btnEditReport";
            this.btnEditReport.Size = new System.Drawing.Size(100, 23);
            this.btnEditReport.TabIndex = 5;
            this.btnEditReport.Text = "Edit Report";
            this.btnEditReport.Click += new System.EventHandler(this.btnEditReport_Click);
            // 
            // ddbtnAddReports
            // 
            this.ddbtnAddReports.DropDownControl = this.popupMenu;
            this.ddbtnAddReports.Location = new System.Drawing.Point(10, 175);
            this.ddbtnAddReports.Name = "ddbtnAddReports";
            this.barManager.SetPopupContextMenu(this.ddbtnAddReports, this.popupMenu);
            this.ddbtnAddReports.Size = new System.Drawing.Size(100, 23);
            this.ddbtnAddReports.TabIndex = 3;
            this.ddbtnAddReports.Text = "Add Report(s)";
            this.ddbtnAddReports.Click += new System.EventHandler(this.ddbtnAddReports_Click);
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFromFiles),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFromProjectManager)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // bbiFromFiles
            // 
            this.bbiFromFiles.Caption = "From File(s)";
            this.bbiFromFiles.Id = 2;
            this.bbiFromFiles.Name = "bbiFromFiles";
            this.bbiFromFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFromFiles_ItemClick);
            // 
            // bbiFromProjectManager
            // 
            this.bbiFromProjectManager.Caption = "From Project Manager";
            this.bbiFromProjectManager.Id = 3;
            this.bbiFromProjectManager.Name = "bbiFromProjectManager";
            this.bbiFromProjectManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFromProjectManager_ItemClick);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiFromFiles,
            this.bbiFromProjectManager});
            this.barManager.MaxItemId = 4;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(738, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 205);
            this.barDockControlBottom.Size = new System.Drawing.Size(738, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 205);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(738, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 205);
            // 
            // chkeOverwrite
            // 
            this.chkeOverwrite.Location = new System.Drawing.Point(456, 136);
            this.chkeOverwrite.Name = "chkeOverwrite";
            this.chkeOverwrite.Properties.AutoWidth = true;
            this.chkeOverwrite.Properties.Caption = "Overwrite export file";
            this.chkeOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.chkeOverwrite.Size = new System.Drawing.Size(123, 19);
            this.chkeOverwrite.TabIndex = 8;
            this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
            // 
            // beReportFile
            // 
            this.beReportFile.EditValue = "Browse to select file path and export type";
            this.beReportFile.Location = new System.Drawing.Point(458, 81);
            this.beReportFile.MenuManager = this.barManager;
            this.beReportFile.Name = "beReportFile";
            this.beReportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beReportFile.Properties.EditValueChangedDelay = 1000;
            this.beReportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beReportFile.Size = new System.Drawing.Size(255, 20);
            this.beReportFile.TabIndex = 6;
            this.beReportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beReportFile_ButtonClick);
            this.beReportFile.EditValueChanged += new System.EventHandler(this.beReportFile_EditValueChanged);
            this.beReportFile.Leave += new System.EventHandler(this.beReportFile_EditValueChanged);
            // 
            // tlblRowCountVarNameLabel
            // 
            this.tlblRowCountVarNameLabel.AutoSize = true;
            this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(352, 55);
            this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
            this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(100, 13);
            this.tlblRowCountVarNameLabel.TabIndex = 24;
            this.tlblRowCountVarNameLabel.Text = "RowCount variable:";
            this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(458, 107);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(255, 23);
            this.cmbsSuffix.TabIndex = 7;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // teRowCountVarName
            // 
            this.teRowCountVarName.Location = new System.Drawing.Point(458, 51);
            this.teRowCountVarName.Name = "teRowCountVarName";
            this.teRowCountVarName.Properties.EditValueChangedDelay = 1000;
            this.teRowCountVarName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teRowCountVarName.Size = new System.Drawing.Size(255, 20);
            this.teRowCountVarName.TabIndex = 30;
            this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            this.teRowCountVarName.Leave += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            // 
            // ToadReportEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlblFileName);
            this.Controls.Add(this.tlblFileSuffix);
            this.Controls.Add(this.teRowCountVarName);
            this.Controls.Add(this.cmbsSuffix);
            this.Controls.Add(this.chkeOverwrite);
            this.Controls.Add(this.tlblRowCountVarNameLabel);
            this.Controls.Add(this.beReportFile);
            this.Controls.Add(this.ddbtnAddReports);
            this.Controls.Add(this.btnEditReport);
            this.Controls.Add(this.btnRemoveReports);
            this.Controls.Add(this.lbxReportFiles);
            this.Controls.Add(this.cmbDBConn);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ToadReportEntryControl";
            this.Size = new System.Drawing.Size(738, 205);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxReportFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion

    /// <summary> 
    /// The container for the report designer components.
    /// </summary> 
    private IContainer components;


    private ToadLabel tlblFileName;
    private ToadLabel tlblFileSuffix;
    /// <summary>
    /// Raises connChanged, which the constructor routes to ConnChanged.
    /// </summary>
    private DatabaseConnectionComboBox cmbDBConn;
    private DevExpress.XtraEditors.ListBoxControl lbxReportFiles;
    private DevExpress.XtraEditors.SimpleButton btnRemoveReports;
    private DevExpress.XtraEditors.SimpleButton btnEditReport;
    private DevExpress.XtraEditors.DropDownButton ddbtnAddReports;
    private DevExpress.XtraBars.PopupMenu popupMenu;
    private DevExpress.XtraBars.BarManager barManager;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem bbiFromFiles;
    private DevExpress.XtraBars.BarButtonItem bbiFromProjectManager;
    private DevExpress.XtraEditors.CheckEdit chkeOverwrite;
    /// <summary>
    /// Result file path; edit changes are buffered for 1000 ms, and the button opens the file
    /// selector.
    /// </summary>
    private DevExpress.XtraEditors.ButtonEdit beReportFile;
    private ToadLabel tlblRowCountVarNameLabel;
    private ComboBoxSuffix cmbsSuffix;
    /// <summary>
    /// Row count variable name, stored trimmed; buffered and committed on Leave like beReportFile.
    /// </summary>
    private DevExpress.XtraEditors.TextEdit teRowCountVarName;
  }
}
