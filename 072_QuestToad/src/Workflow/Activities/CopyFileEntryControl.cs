/*
 * Edits a CopyFileActivity through a panel of editors. LoadActivityValues copies the activity's
 * properties into the editors, and each change handler writes one property back through
 * UpdateActivity with the descriptor for that property name. When code sets an editor's value, it
 * detaches the editor's handler first so that loading does not send the same value straight back
 * to the activity. UpdateValidationErrors then sorts the activity's validation errors onto the
 * matching editors.
 */
using System;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation;
using System.ComponentModel;
using Quest.Toad.Settings;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
  public partial class CopyFileEntryControl : BaseEntryControl
  {
    public CopyFileEntryControl()
    {
      InitializeComponent();
      beSourceFile.Focus();
    }

    /// <summary>
    /// The suffix combo is handed the whole activity, while each other editor gets one property
    /// with its change handler detached around the assignment.
    /// </summary>
    public override void LoadActivityValues()
    {
      beSourceFile.EditValueChanged -= beSourceFile_EditValueChanged;
      beSourceFile.Text = beSourceFile.ToolTip = ((CopyFileActivity)CurrentActivity).SourceFileName;
      beSourceFile.EditValueChanged += beSourceFile_EditValueChanged;

      beCopyToFolder.EditValueChanged -= beCopyToFolder_EditValueChanged;
      beCopyToFolder.Text = ((CopyFileActivity)CurrentActivity).DestinationFolder;
      beCopyToFolder.EditValueChanged += beCopyToFolder_EditValueChanged;

      teCopyName.EditValueChanged -= teCopyName_EditValueChanged;
      teCopyName.Text = ((CopyFileActivity)CurrentActivity).DestinationFileName;
      teCopyName.EditValueChanged += teCopyName_EditValueChanged;

      cmbsSuffix.Activity = CurrentActivity;

      chkeOverwrite.CheckedChanged -= chkeOverwrite_CheckedChanged;
      chkeOverwrite.Checked = ((CopyFileActivity) CurrentActivity).Overwrite;
      chkeOverwrite.CheckedChanged += chkeOverwrite_CheckedChanged;
      
      chkeDeleteSourceFile.CheckedChanged -= chkeDeleteSourceFile_CheckedChanged;
      chkeDeleteSourceFile.Checked = ((CopyFileActivity)CurrentActivity).Move;
      chkeDeleteSourceFile.CheckedChanged += chkeDeleteSourceFile_CheckedChanged;
    }

    private void beSourceFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      PropertyDescriptor descriptor = GetPropertyDescriptor("SourceFileName");
      string file = SelectFileEditor.GetFile(CurrentActivity, descriptor, beSourceFile.Text);
      // An empty result from the file picker leaves both the editor and the activity unchanged.
      if (!string.IsNullOrEmpty(file))
      {
        beSourceFile.EditValueChanged -= beSourceFile_EditValueChanged;
        beSourceFile.Text = beSourceFile.ToolTip = file;
        beSourceFile.EditValueChanged += beSourceFile_EditValueChanged;

        UpdateActivity(descriptor, file);

        // The copy name is filled in only when it is blank, so a name the user typed is kept. The
        // handler is then called by hand because it was detached while the text was set, and
        // without that call the derived name would never reach the activity.
        if (string.IsNullOrEmpty(teCopyName.Text.Trim()))
        {
          teCopyName.EditValueChanged -= teCopyName_EditValueChanged;
          teCopyName.Text = DestinationFileName(beSourceFile.Text);
          teCopyName.EditValueChanged += teCopyName_EditValueChanged;
          teCopyName_EditValueChanged(teCopyName, EventArgs.Empty);
        }
      }
    }

    private void beSourceFile_EditValueChanged(object sender, EventArgs e)
    {
      // The source path is written only when UpdateTextEditControl returns true for the editor and
      // the stored SourceFileName.
      if (BaseEntryControl.UpdateTextEditControl(beSourceFile, ((CopyFileActivity)CurrentActivity).SourceFileName))
      {
        UpdateActivity(GetPropertyDescriptor("SourceFileName"), beSourceFile.Text);
      }
    }

    /// <summary>
    /// A wildcard source has no single file name, so it yields an empty name. For example,
    /// "C:\logs\a.txt" gives "a.txt", while "C:\logs\*.txt" gives an empty string.
    /// </summary>
    private string DestinationFileName(string sourceFile)
    {
      if (!sourceFile.Contains("*") && !sourceFile.Contains("?"))
      {
        return Path.GetFileName(sourceFile);
      }
      return string.Empty;
    }

    private void beCopyToFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      FolderBrowserDialog fd = new FolderBrowserDialog();
      fd.ShowNewFolderButton = false;
      // The dialog opens at the last remembered path, or at the project manager directory when no
      // path is stored.
      fd.SelectedPath = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) 
        ? AnalystSettings.Instance.ProjectManagerDirectory 
        : AutomationSettings.Instance.LastFileOpenPath;
      if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // The stored path is the parent of the chosen folder, so choosing C:\data\out stores
        // C:\data. The editor's handler stays attached here, so the new text reaches the activity
        // through beCopyToFolder_EditValueChanged.
        AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(fd.SelectedPath);
        beCopyToFolder.Text = fd.SelectedPath;
      }
    }

    private void beCopyToFolder_EditValueChanged(object sender, EventArgs e)
    {
      string value = beCopyToFolder.Text.Trim();
      // Both sides are trimmed before they are compared, so edits that change only surrounding
      // spaces cause no write.
      if (!((CopyFileActivity)CurrentActivity).DestinationFolder.Trim().Equals(value))
      {
        UpdateActivity(GetPropertyDescriptor("DestinationFolder"), value);
      }      
    }

    private void teCopyName_EditValueChanged(object sender, EventArgs e)
    {
      string value = teCopyName.Text.Trim();
      if (!((CopyFileActivity)CurrentActivity).DestinationFileName.Trim().Equals(value))
      {
        UpdateActivity(GetPropertyDescriptor("DestinationFileName"), value);
      }
    }

    private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
    {
      // The suffix is written every time the combo raises SuffixChanged, with no check against the
      // stored value.
      UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
    }

    private void chkeOverwrite_CheckedChanged(object sender, EventArgs e)
    {
      // The write happens only when the box differs from the activity.
      if (((CopyFileActivity) CurrentActivity).Overwrite != chkeOverwrite.Checked)
      {
        UpdateActivity(GetPropertyDescriptor("Overwrite"), chkeOverwrite.Checked);
      }
    }

    private void chkeDeleteSourceFile_CheckedChanged(object sender, EventArgs e)
    {
      if (((CopyFileActivity)CurrentActivity).Move != chkeDeleteSourceFile.Checked)
      {
        UpdateActivity(GetPropertyDescriptor("Move"), chkeDeleteSourceFile.Checked);
      }
    }

    /// <summary>
    /// Errors are sorted by number: 100 and 200 go to the source file, 300 to the copy name, 400
    /// and 500 to the folder, and 600 to the suffix. Any other number is dropped. SetControlErrors
    /// is called for all four editors even when a list is empty.
    /// </summary>
    public override void UpdateValidationErrors(ValidationErrorCollection errors)
    {
      List<string> sourceErrors = new List<string>();
      List<string> copyNameErrors = new List<string>();
      List<string> copyFolderErrors = new List<string>();
      List<string> suffixErrors = new List<string>();

      foreach (ValidationError error in errors)
      {
        switch (error.ErrorNumber)
        {
          case 100:
          case 200:
            sourceErrors.Add(error.ErrorText);
            break;
          case 300:
            copyNameErrors.Add(error.ErrorText);
            break;
          case 400:
          case 500:
            copyFolderErrors.Add(error.ErrorText);
            break;
          case 600:
            suffixErrors.Add(error.ErrorText);
            break;
        }
      }

      SetControlErrors(sourceErrors, beSourceFile);
      SetControlErrors(copyNameErrors, teCopyName);
      SetControlErrors(copyFolderErrors, beCopyToFolder);
      SetControlErrors(suffixErrors, cmbsSuffix);
    }
  }
}
