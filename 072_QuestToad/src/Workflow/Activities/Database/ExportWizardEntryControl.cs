/*
 * Edits an ExportWizardActivity's export template path, whether it runs on the automation
 * connection, and which connection that is. LoadActivityValues copies the activity's values into
 * the editors; the loading flag and detached handlers keep those writes from being fed back.
 * Afterwards the handlers push user edits to the activity through UpdateActivity. The template
 * box's buttons browse for a .txp file, run the Export Wizard on the current template, or build a
 * new one, each after first checking that a usable connection exists. Validation errors numbered
 * 100 are shown against the template box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Automation;
using Quest.Toad.ProjectManager;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
  public class ExportWizardEntryControl : BaseEntryControl
  {
    private System.ComponentModel.IContainer components;
    private Controls.ToadLabel tlblExportTemplate;
    private DevExpress.XtraEditors.CheckEdit cheUseAutConnection;
    private DatabaseConnectionComboBox DBConnectionComboBox;
    private ComboBoxEditEx cbeeExportTemplate;
    /// <summary>
    /// Cached in the constructor; holds the project file list filled on Enter and indexed by
    /// SelectedValueChanged.
    /// </summary>
    private RepositoryItemComboBox properties = null;
    /// <summary>
    /// Last connection reported by the connection combo box, kept so it can be reapplied when the
    /// check box is ticked again.
    /// </summary>
    private ConnectionDescription connectionDescription = null;
    /// <summary>
    /// True when the activity sits inside a DatabaseConnectionActivity, whose connection is then
    /// used instead of the combo box.
    /// </summary>
    private bool parentHasConnInfo = false;
    /// <summary>
    /// Set while LoadActivityValues runs so the change handlers skip writing values back to the
    /// activity.
    /// </summary>
    private bool loading = false;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Leave and IntervalExpired share one handler, so the template is saved both when focus leaves
    /// the box and after a typing pause.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWizardEntryControl));
      this.tlblExportTemplate = new Controls.ToadLabel();
      this.cheUseAutConnection = new DevExpress.XtraEditors.CheckEdit();
      this.DBConnectionComboBox = new DatabaseConnectionComboBox();
      this.cbeeExportTemplate = new ComboBoxEditEx();
      ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cheUseAutConnection.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbeeExportTemplate.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // tlblExportTemplate
      // 
      this.tlblExportTemplate.AutoSize = true;
      this.tlblExportTemplate.Location = new System.Drawing.Point(11, 7);
      this.tlblExportTemplate.Name = "tlblExportTemplate";
      this.tlblExportTemplate.Size = new System.Drawing.Size(80, 13);
      this.tlblExportTemplate.TabIndex = 8;
      this.tlblExportTemplate.Text = "Export template";
      this.tlblExportTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cheUseAutConnection
      // 
      this.cheUseAutConnection.Location = new System.Drawing.Point(9, 67);
      this.cheUseAutConnection.Name = "cheUseAutConnection";
      this.cheUseAutConnection.Properties.Caption = "Use Automation Connection";
      this.cheUseAutConnection.Size = new System.Drawing.Size(160, 19);
      this.cheUseAutConnection.TabIndex = 2;
      this.cheUseAutConnection.CheckedChanged += new System.EventHandler(this.cheUseAutConnection_CheckedChanged);
      // 
      // DBConnectionComboBox
      // 
      this.DBConnectionComboBox.BackColor = System.Drawing.SystemColors.Control;
      this.DBConnectionComboBox.ConnDesc = null;
      this.DBConnectionComboBox.Connection = null;
      this.DBConnectionComboBox.CurrentActivity = null;
      this.DBConnectionComboBox.Location = new System.Drawing.Point(11, 92);
      this.DBConnectionComboBox.Name = "DBConnectionComboBox";
      this.DBConnectionComboBox.Size = new System.Drawing.Size(381, 22);
      this.DBConnectionComboBox.TabIndex = 9;
      // 
      // cbeeExportTemplate
      // 
      this.cbeeExportTemplate.AllowDrop = true;
      this.cbeeExportTemplate.Interval = 0;
      this.cbeeExportTemplate.Location = new System.Drawing.Point(11, 25);
      this.cbeeExportTemplate.Name = "cbeeExportTemplate";
      this.cbeeExportTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Choose from files in Project Manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse for template", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cbeeExportTemplate.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Edit selected template", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cbeeExportTemplate.Properties.Buttons1"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Build template", null, null, true)});
      this.cbeeExportTemplate.Size = new System.Drawing.Size(381, 22);
      this.cbeeExportTemplate.TabIndex = 1;
      this.cbeeExportTemplate.ToolTipController = this.toolTipController;
      this.cbeeExportTemplate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbeeExportTemplate_ButtonClick);
      this.cbeeExportTemplate.Enter += new System.EventHandler(this.cbeeExportTemplate_Enter);
      this.cbeeExportTemplate.Leave += new System.EventHandler(this.cbeeExportTemplate_IntervalExpired);
      this.cbeeExportTemplate.IntervalExpired += new System.EventHandler(this.cbeeExportTemplate_IntervalExpired);
      this.cbeeExportTemplate.SelectedValueChanged += new System.EventHandler(this.cbeeExportTemplate_SelectedValueChanged);
      // 
      // ExportWizardEntryControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cbeeExportTemplate);
      this.Controls.Add(this.DBConnectionComboBox);
      this.Controls.Add(this.cheUseAutConnection);
      this.Controls.Add(this.tlblExportTemplate);
      this.Name = "ExportWizardEntryControl";
      this.Size = new System.Drawing.Size(420, 135);
      ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cheUseAutConnection.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbeeExportTemplate.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public ExportWizardEntryControl()
    {
      InitializeComponent();
      properties = cbeeExportTemplate.Properties;
      // ConnChanged receives each connection picked in the combo box.
      DBConnectionComboBox.connChanged += new ConnectionChanged(ConnChanged);
      cbeeExportTemplate.Focus();
    }
    public override void LoadActivityValues()
    {
      loading = true;
      parentHasConnInfo = (CurrentActivity.Parent is DatabaseConnectionActivity);
      DBConnectionComboBox.CurrentActivity = (ExportWizardActivity)CurrentActivity;
      // The expiry handler is detached and the interval set to zero while the stored template is
      // loaded, so filling the box does not trigger a write back. The interval is then re-armed at
      // 1000.
      cbeeExportTemplate.IntervalExpired -= new EventHandler(cbeeExportTemplate_IntervalExpired);
      cbeeExportTemplate.Interval = 0;
      cbeeExportTemplate.Text = cbeeExportTemplate.ToolTip = (CurrentActivity as ExportWizardActivity).ExportTemplate;
      cbeeExportTemplate.Interval = 1000;
      cbeeExportTemplate.IntervalExpired += new EventHandler(cbeeExportTemplate_IntervalExpired);
      // Detached so setting Checked from the activity does not run the handler that writes
      // UseAutomationConnection and connection values back.
      cheUseAutConnection.CheckedChanged -= new EventHandler(cheUseAutConnection_CheckedChanged);
      cheUseAutConnection.Checked = (CurrentActivity as ExportWizardActivity).UseAutomationConnection;
      cheUseAutConnection.CheckedChanged += new EventHandler(cheUseAutConnection_CheckedChanged);
      // The combo box is shown only when the automation connection is used and no parent supplies
      // one. For example, a checked box under a DatabaseConnectionActivity parent hides it.
      DBConnectionComboBox.Visible = cheUseAutConnection.Checked && !parentHasConnInfo;
      loading = false;
    }

    #region Event handling
    /// <summary>
    /// The list is rebuilt on every entry so it follows the current project; when the project
    /// manager is off it stays empty.
    /// </summary>
    private void cbeeExportTemplate_Enter(object sender, System.EventArgs e)
    {
      properties.Items.Clear();
      if (AutomationSettings.Instance.UseProjectManager)
      {
        // Only .txp files are listed, each wrapped in a FileDescription so the full name is kept
        // for SelectedValueChanged.
        string[] projfiles = ProjectManagerControl.GetProjectFileList(new string[] { ".txp" });

        foreach (string file in projfiles)
        {
          FileDescription fdscr = new FileDescription();
          fdscr.FileName = file;
          properties.Items.Add(fdscr);
        }
      }
    }

    private void ShowMustHaveAnActiveConnectionMessage()
    {
      ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(GetType(), "You must have an active connection to use the Export Wizard."), null);
    }

    private void ShowConnectionIsNotAvailableMessage(string descr)
    {
      ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(GetType(), "Connection {0} is not available", descr), null);
    }

    private void cbeeExportTemplate_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // Index 0 is the dropdown button, which the combo handles itself. Indexes 1, 2 and 3 are
      // browse, edit current template and build template, in the button order set in
      // InitializeComponent.
      switch (e.Button.Index)
      {
        case 1:
          OpenFileDialog ofd = new OpenFileDialog();
          ofd.Title = "Select Export Template File";
          ofd.DefaultExt = "txp";
          ofd.Filter = "Export template files (*.txp)|*.txp|All files (*.*)|*.*";
          // Starts in the last folder used, or in the project manager directory when none has been
          // recorded.
          ofd.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? Settings.AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
          if (ofd.ShowDialog() == DialogResult.OK)
          {
            AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(ofd.FileName);
            // Only the text and tooltip change here; the activity is updated later by the Leave or
            // IntervalExpired handler.
            cbeeExportTemplate.Text = cbeeExportTemplate.ToolTip = ofd.FileName;
          }
          break;
        case 2:
          // Nothing happens when the box is empty or holds only whitespace.
          string exportTemplate = cbeeExportTemplate.Text.Trim();
          if (!String.IsNullOrEmpty(exportTemplate))
          {
            bool proceed = true;
            // Inside a LoopConnectionsBranchActivity, a current connection must exist. Otherwise
            // the chosen connection must be found in the tree. If the activity's Connection has no
            // DatabaseConnection and there is no current connection, it stops; if it has one but
            // there is no current connection, Connect is called first. A null Connection passes.
            // Without the automation connection, a current connection is simply required.
            if ((CurrentActivity as ExportWizardActivity).UseAutomationConnection)
            {
              if (CurrentActivity.Parent is LoopConnectionsBranchActivity)
              {
                if (Global.CurrentConnection == null)
                {
                  proceed = false;
                  ShowMustHaveAnActiveConnectionMessage();
                }
              }
              else
              {
                ConnectionDescription cdscr = (CurrentActivity as ExportWizardActivity).ConnectionDescription;
                Grouping.Node node = cdscr.GetNode(cdscr); // this retrieves a connection from the Tree
                if (node == null)
                {
                  proceed = false;
                  ShowConnectionIsNotAvailableMessage(cdscr.Description);
                }
                else
                {
                  if ((CurrentActivity as ExportWizardActivity).Connection != null)
                  {
                    Connection connection = (CurrentActivity as ExportWizardActivity).Connection.DatabaseConnection;
                    if (connection == null && Global.CurrentConnection == null)
                    {
                      proceed = false;
                      ShowMustHaveAnActiveConnectionMessage();
                    }
                    else if (connection != null && Global.CurrentConnection == null)
                    {
                      (CurrentActivity as ExportWizardActivity).Connection.Connect(null, (CurrentActivity as ExportWizardActivity));
                    }
                  }
                }
              }
            }
            else
            {
              if (Global.CurrentConnection == null)
              {
                proceed = false;
                ShowMustHaveAnActiveConnectionMessage();
              }
            }

            if (proceed)
            {
              string fullTemplate = ExportWizard.ExportForAutomation(cbeeExportTemplate.Text, null); // we will use current connection when calling an autgenerated class
              // When the wizard returns nothing the box keeps its previous text; otherwise it
              // takes the returned template.
              cbeeExportTemplate.Text = cbeeExportTemplate.ToolTip = String.IsNullOrEmpty(fullTemplate) ? cbeeExportTemplate.Text : fullTemplate;
            }
          }
          break;
        case 3:
          bool proceedToBuild = true;
          // Same connection checks as for editing, but the wizard is started with an empty
          // template.
          if ((CurrentActivity as ExportWizardActivity).UseAutomationConnection)
          {
            if (CurrentActivity.Parent is LoopConnectionsBranchActivity)
            {
              if (Global.CurrentConnection == null)
              {
                proceedToBuild = false;
                ShowMustHaveAnActiveConnectionMessage();
              }
            }
            else
            {
              ConnectionDescription cdscr = (CurrentActivity as ExportWizardActivity).ConnectionDescription;
              Grouping.Node node = cdscr.GetNode(cdscr); // this retrieves a connection from the Tree
              if (node == null)
              {
                proceedToBuild = false;
                ShowConnectionIsNotAvailableMessage(cdscr.Description);
              }
              else
              {
                if ((CurrentActivity as ExportWizardActivity).Connection != null)
                {
                  Connection connection = (CurrentActivity as ExportWizardActivity).Connection.DatabaseConnection;
                  if (connection == null && Global.CurrentConnection == null)
                  {
                    proceedToBuild = false;
                    ShowMustHaveAnActiveConnectionMessage();
                  }
                  else if (connection != null && Global.CurrentConnection == null)
                  {
                    (CurrentActivity as ExportWizardActivity).Connection.Connect(null, (CurrentActivity as ExportWizardActivity));
                  }
                }
              }
            }
          }
          else
          {
            if (Global.CurrentConnection == null)
            {
              proceedToBuild = false;
              ShowMustHaveAnActiveConnectionMessage();
            }
          }

          if (proceedToBuild)
          {
            string fullTemplate = ExportWizard.ExportForAutomation(string.Empty, null); // we will use current connection when calling an autogenerated class
            cbeeExportTemplate.Text = cbeeExportTemplate.ToolTip = String.IsNullOrEmpty(fullTemplate) ? cbeeExportTemplate.Text : fullTemplate;
          }

          break;
      }
    }

    private void cbeeExportTemplate_IntervalExpired(object sender, EventArgs e)
    {
      // UpdateTextEditControl compares the box with the stored ExportTemplate, and only when it
      // returns true is the text written to the activity.
      if (!loading && UpdateTextEditControl(cbeeExportTemplate, (CurrentActivity as ExportWizardActivity).ExportTemplate))
        UpdateActivity(GetPropertyDescriptor("ExportTemplate"), cbeeExportTemplate.Text);
    }
    private void cbeeExportTemplate_SelectedValueChanged(object sender, EventArgs e)
    {
      if (!loading)
      {
        // A bare file name with an entry selected means the item came from the project list, so
        // it is swapped for the full path of that entry; the handler is detached so the swap does
        // not run this again.
        if (cbeeExportTemplate.SelectedIndex >= 0 && cbeeExportTemplate.Text.Trim().Equals(System.IO.Path.GetFileName(cbeeExportTemplate.Text.Trim())))
        {
          cbeeExportTemplate.SelectedValueChanged -= new EventHandler(cbeeExportTemplate_SelectedValueChanged);
          cbeeExportTemplate.Text = (properties.Items[cbeeExportTemplate.SelectedIndex] as FileDescription).FileName;
          cbeeExportTemplate.SelectedValueChanged += new EventHandler(cbeeExportTemplate_SelectedValueChanged);
        }
      }
    }
    /// <summary>
    /// Ticking the box under a DatabaseConnectionActivity parent copies the parent's connection
    /// into the activity; with no such parent, the last combo-box choice is reapplied.
    /// UseAutomationConnection is written on every change outside loading.
    /// </summary>
    private void cheUseAutConnection_CheckedChanged(object sender, EventArgs e)
    {
      if (!loading)
      {
        DBConnectionComboBox.Visible = cheUseAutConnection.Checked && !parentHasConnInfo;
        if (cheUseAutConnection.Checked && parentHasConnInfo)
        {
          (CurrentActivity as ExportWizardActivity).ConnectionDescription = (CurrentActivity.Parent as DatabaseConnectionActivity).Connection;
        }
        else if (cheUseAutConnection.Checked && !parentHasConnInfo && connectionDescription != null)
        {
          // It's possible that the control has been hidden (above) in a case where parentHasConnInfo is false when it appears that it should be true, so reapply the chosen connection.
          ConnChanged(connectionDescription);
        }

        UpdateActivity(GetPropertyDescriptor("UseAutomationConnection"), cheUseAutConnection.Checked);
      }
    }

    /// <summary>
    /// Detaches itself while updating so a connChanged raised during UpdateActivity is not handled
    /// again. The activity is updated only when connDesc compares unequal to the stored
    /// ConnectionDescription.
    /// </summary>
    private void ConnChanged(ConnectionDescription connDesc)
    {
      DBConnectionComboBox.connChanged -= new ConnectionChanged(ConnChanged);
      connectionDescription = connDesc;
      if (connDesc != (CurrentActivity as ExportWizardActivity).ConnectionDescription)
      {
        UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connectionDescription);
      }
      DBConnectionComboBox.connChanged += new ConnectionChanged(ConnChanged);
    }

    #endregion

    /// <summary>
    /// Only errors numbered 100 are kept, and all of them are shown on the template box. For
    /// example, from errors numbered 100, 100 and 200, the two texts numbered 100 appear.
    /// </summary>
    public override void UpdateValidationErrors(ValidationErrorCollection errors)
    {
      List<string> my_errors = new List<string>();
      foreach (ValidationError verr in errors)
      {
        if (verr.ErrorNumber == 100)
          my_errors.Add(verr.ErrorText);
      }
      SetControlErrors(my_errors, cbeeExportTemplate);
    }
  }
}
