/*
 * Handles the object-selection, format and output-location pages of the export wizard by moving
 * values between the dialog's controls and the shared currentExport and settings objects. The
 * category check boxes are turned into flags on currentExport, and those flags can be turned back
 * into checked boxes. Leaving the selection page rebuilds currentExport.TrlList, the objects to
 * export, from the checked list items, the text list or the query. Leaving the format page copies
 * the format options and target names into currentExport.FormatSettings and currentExport. Most
 * control handlers copy one value into these objects but return early while the updating flag is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.ImportExport
{
  public sealed partial class ExportWizard : Gui.BaseDialogForm
  {
    #region methods

    #region select page

    /// <summary>
    /// Reads the category check boxes in a fixed order and sets the matching flag on currentExport
    /// to true, stopping at the first checked box. For the database category it also sets one flag
    /// for each of the tables, views and synonyms sub-boxes that is checked. SetExportCategory does
    /// the reverse.
    /// </summary>
    private void GetExportCategory()
    {
      if (this.ceTables.Checked == true)
      {
        this.currentExport.IsTable = true;
      }
      else if (this.ceViews.Checked == true)
      {
        this.currentExport.isView = true;
      }
      else if (this.ceSynonyms.Checked == true)
      {
        this.currentExport.IsSynonym = true;
      }
      else if (this.cePublicSyn.Checked)
      {
        this.currentExport.IsPublicsynonym = true;
      }
      else if (this.ceDatabases.Checked == true)
      {
        this.currentExport.IsSchema = true;

        // The three sub-boxes are independent, so any combination of them can be recorded.
        if (this.ceTablesForUser.Checked == true)
        {
          this.currentExport.IsTablesForUser = true;
        }
        if (this.ceViewsForUser.Checked == true)
        {
          this.currentExport.IsViewsForUser = true;
        }
        if (this.ceSynonymsForUser.Checked == true)
        {
          this.currentExport.IsSynonymsForUser = true;
        }
      }
      else if (this.ceQuery.Checked == true)
      {
        this.currentExport.IsQuery = true;
      }
      else if (this.ceQryFile.Checked == true)
      {
        this.currentExport.IsQueryFile = true;
      }
      else if (this.ceTextList.Checked == true)
      {
        this.currentExport.IsTextList = true;
      }
      else if (this.ceSnapshot.Checked == true)
      {
        this.currentExport.IsSnapshot = true;
      }
    }

    /// <summary>
    /// A new export has no category box checked (the boxes are radio buttons and none starts
    /// checked); the box of the last category used is checked, which sets the category up through
    /// its CheckedChanged handler, and the parent list is loaded. Returns false when a box was
    /// already checked.
    /// </summary>
    private bool CheckLastCategory()
    {
      DevExpress.XtraEditors.CheckEdit[] boxes = { this.ceTables, this.ceViews, this.ceSnapshot, this.ceSynonyms, this.cePublicSyn, this.ceDatabases, this.ceTextList, this.ceQuery, this.ceQryFile };
      foreach (DevExpress.XtraEditors.CheckEdit box in boxes)
      {
        if (box.Checked)
          return false;
      }
      DevExpress.XtraEditors.CheckEdit last;
      // A name matching none of the cases, including null, falls to the default case and selects
      // tables.
      switch (this.settings.LastCategory)
      {
        case "Views": last = this.ceViews; break;
        case "Snapshots": last = this.ceSnapshot; break;
        case "Synonyms": last = this.ceSynonyms; break;
        // Both stored spellings select the public-synonym box.
        case "Public Synonyms":
        case "Pubic Synonyms": last = this.cePublicSyn; break;
        case "Databases": last = this.ceDatabases; break;
        case "TextList": last = this.ceTextList; break;
        case "Query": last = this.ceQuery; break;
        case "QueryFile": last = this.ceQryFile; break;
        default: last = this.ceTables; break;
      }
      // A remembered category whose box is disabled for this connection falls back to tables, so
      // some box always ends up checked.
      if (!last.Enabled)
        last = this.ceTables;
      last.Checked = true;
      // The category's handler reloads the parent list only when coming from another group of
      // categories; a new export has none loaded yet.
      if (this.cbParent.Properties.Items.Count == 0 && this.cbParent.Enabled)
        this.UpdateParentList(true);
      return true;
    }

    /// <summary>
    /// Checks the category box that matches the flags on currentExport. The flags are tested in the
    /// same order as GetExportCategory, so the first flag that is set wins. The child list is shown
    /// by default, but the query, query-file and text-list categories show the multi-line text
    /// editor in its place.
    /// </summary>
    private void SetExportCategory()
    {
      this.clbChildren.Visible = true;
      this.meTextList.Visible = false;

      if (this.currentExport.IsTable)
      {
        this.ceTables.Checked = true;
      }
      else if (this.currentExport.isView)
      {
        this.ceViews.Checked = true;
      }
      else if (this.currentExport.IsSynonym)
      {
        this.ceSynonyms.Checked = true;
      }
      else if (this.currentExport.IsPublicsynonym)
      {
        this.cePublicSyn.Checked = true;
      }
      else if (this.currentExport.IsSchema)
      {
        this.ceDatabases.Checked = true;

        if (this.currentExport.IsTablesForUser == true)
        {
          this.ceTablesForUser.Checked = true;
        }
        if (this.currentExport.IsViewsForUser == true)
        {
          this.ceViewsForUser.Checked = true;
        }
        if (this.currentExport.IsSynonymsForUser == true)
        {
          this.ceSynonymsForUser.Checked = true;
        }
      }
      else if (this.currentExport.IsQuery)
      {
        this.ceQuery.Checked = true;
        this.clbChildren.Visible = false;
        this.meTextList.Visible = true;
      }
      else if (this.currentExport.IsQueryFile)
      {
        this.ceQryFile.Checked = true;
        this.clbChildren.Visible = false;
        this.meTextList.Visible = true;
      }
      else if (this.currentExport.IsTextList)
      {
        this.ceTextList.Checked = true;
        this.clbChildren.Visible = false;
        this.meTextList.Visible = true;
      }
      else if (this.currentExport.IsSnapshot)
      {
        this.ceSnapshot.Checked = true;
      }
    }

    /// <summary>
    /// Runs when Next is pressed on the selection page. It rebuilds currentExport.TrlList only when
    /// the checked items differ from it. It then adds or removes the new-table format depending on
    /// the licence, the category and the connection type.
    /// </summary>
    private void wizardPageSelect_CloseFromNext(object sender, Toad.Controls.Wizard.PageEventArgs e)
    {
      bool mustReloadTrlList = true;

      // The list is kept only if it is non-empty, has the same count as the checked items, and
      // holds every checked item. For example, TrlList {A, B} with A and B checked is kept, but
      // with A and C checked it is rebuilt.
      if (this.currentExport.TrlList.Count > 0 && this.currentExport.TrlList.Count == this.clbChildren.CheckedItems.Count)
      {
        mustReloadTrlList = false;
        foreach (object item in this.clbChildren.CheckedItems)
        {
          if (!this.currentExport.TrlList.Contains((item as DevExpress.XtraEditors.Controls.CheckedListBoxItem).Value as Trl.ITrl))
          {
            mustReloadTrlList = true;
            break;
          }
        }
      }

      // A changed selection clears everything derived from the old one: the inner query, the
      // target table, schema and extra names, and each field-option collection. Clearing these
      // stops the later pages from using settings made for other objects.
      if (mustReloadTrlList)
      {
        this.currentExport.TrlList.Clear();
        this.currentExport.InnerQuery = string.Empty;

        this.teTableName.Text = this.trlComboBoxEditSchema.Text = this.trlComboBoxEditExtra.Text = string.Empty;
        foreach (FieldOptionCollection fieldOCol in this.currentExport.FieldList.Values)
        {
          fieldOCol.Clear();
        }
        this.currentExport.FieldList.Clear();
        this.cbeObject.EditValue = null;
        // Calling the handler directly with the cleared value makes the object-dependent controls
        // refresh as if the user had cleared the choice.
        this.cbeObject_SelectedIndexChanged(null, null);

        // Tells the later pages that their object list must be rebuilt.
        this.redoObjectList = true;

        this.wizardPageFieldsAdvanced.Enabled = true;
        this.excelExportUserControl1.HideExcelInstance = false;
        this.excelExportUserControl1.IsManyItems = this.currentExport.IsManyItems;
        this.radioGroupOutput.Enabled = true;

        // The category flags must be set before TrlList is filled, because IsManyItems and the
        // later pages read them.
        this.GetExportCategory();
        // Creates currentExport.TrlList. The way checkList is formed differ for different type of export like datbase export, synonym export, query etc.
        if (this.ceTextList.Checked == true)
        {
          this.ParseTextList();
        }
        else if (this.ceQuery.Checked == true || this.ceQryFile.Checked == true)
        {
          // A query or query file becomes a single query entry. The fields-advanced page is
          // disabled for it.
          this.currentExport.TrlList.Add(this.getQueryTrl());
          this.currentExport.QueryFilePath = this.beSQLQuery.EditValue.ToString();
          this.wizardPageFieldsAdvanced.Enabled = false;
        }
        else
        {
          // The checked list items hold ITrl values, and these become the export list in
          // checked-item order.
          foreach (object item in this.clbChildren.CheckedItems)
          {
            this.currentExport.TrlList.Add((item as DevExpress.XtraEditors.Controls.CheckedListBoxItem).Value as Trl.ITrl);
          }
        }

      }

      {
        // The new-table choice is managed only when neither freeware check passes. Otherwise the
        // format list is left as it is, and the format page blocks new-table export for freeware
        // anyway.
        if (!MapValidation.IsValidFreeware(this.connection) && !MapValidation.IsSybaseFreeware())
        {
          string optionString = Global.GetString(typeof(ExportWizard), "Create As New Table");


          if (this.connection == null)
          {
            ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, Global.GetString(typeof(ExportWizard), "Export Wizard"), Global.GetString(typeof(ExportWizard), "No connection available.  Please reconnect and start the Export Wizard to try again. "));
            this.DialogResult = DialogResult.Abort;
            return;
          }

          // Database exports, many-item exports, XQuery and the two named connection types cannot
          // create a new table, so that choice is removed from the format list.
          if (this.ceDatabases.Checked || this.currentExport.IsManyItems == true || this.isXQuery == true || this.connection.Type.Equals("Cloud Database") || this.connection.Type.Equals("TeamServer"))
          {
            if (cbFileFormat.Properties.Items.Contains(optionString))
            {
              cbFileFormat.Properties.Items.Remove(optionString);
            }

            // If the removed choice was the current selection, the first format is selected so
            // that the combo box does not keep a format that is no longer listed.
            if (this.GetSelectedFileFormatType() == FileFormatType.NewTable)
            {
              this.cbFileFormat.SelectedIndex = 0;
            }
          }
          else
          {
            // Other cases put the choice back if an earlier pass removed it.
            if (!cbFileFormat.Properties.Items.Contains(optionString))
            {
              cbFileFormat.Properties.Items.Add(optionString);
            }
          }
        }

        this.disableOutputOptionForAutomation();
      }
    }

    /// <summary>
    /// In automation mode the output is fixed to index 0, which is the file or folder. Index 1 is
    /// the clipboard, as radioGroupOutput_SelectedIndexChanged shows.
    /// </summary>
    private void disableOutputOptionForAutomation()
    {
      if (this.automation)
      {
        this.radioGroupOutput.SelectedIndex = 0;
        this.radioGroupOutput.Enabled = false;
      }
    }

    // Creates currentExport.TrlList for export of text file list.
    private void ParseTextList()
    {
      List<string> items = new List<string>();
      foreach (string line in this.meTextList.Lines)
      {
        Trl.ITrl it = ImportData.NewTableTrl(this.connection, line);
        if (it != null && !this.currentExport.TrlList.Contains(it))
        {
          this.currentExport.TrlList.Add(it);
        }
        items.Add(line);
      }
      this.currentExport.TextListItems = items;
    }

    /// <summary>
    /// Sets up the output controls for the chosen format each time the location page is entered
    /// from the previous page. It first re-applies the current radio choice so that the clipboard
    /// flag and the enabled state are current. The format-specific rules below then override that
    /// state where needed.
    /// </summary>
    private void wizardPageFileLocation_ShowFromNext(object sender, EventArgs e)
    {
      this.outputControl.Enabled = true;
      this.radioGroupOutput_SelectedIndexChanged(null, null);
      FileFormatType fft = this.GetSelectedFileFormatType();
      // An Excel instance writes to a running workbook, so the file name, the overwrite options
      // and the output choice are all disabled.
      if (fft == FileFormatType.ExcelInstance)
      {
        this.beFolderFileName.Enabled = false;
        this.outputControl.Enabled = false;
        this.radioGroupOutput.Enabled = false;
      }
      else if (fft == FileFormatType.ExcelFile || fft == FileFormatType.ExcelFile2007 || fft == FileFormatType.AccessDatabase || fft == FileFormatType.AccessDatabase2007)
      {
        this.radioGroupOutput.Properties.Items[0].Description = Global.GetString(typeof(ExportWizard), "File");
        this.radioGroupOutput.SelectedIndex = 0;
        this.radioGroupOutput.Enabled = false;
        this.beFolderFileName.Enabled = true;
      }
      else if (this.currentExport.IsManyItems)
      {
        this.radioGroupOutput.Properties.Items[0].Description = Global.GetString(typeof(ExportWizard), "Folder");
        this.radioGroupOutput.SelectedIndex = 0;
        this.radioGroupOutput.Enabled = false;
        this.beFolderFileName.Enabled = true;
      }
      else
      {
        this.radioGroupOutput.Properties.Items[0].Description = Global.GetString(typeof(ExportWizard), "File");
        this.beFolderFileName.Enabled = !this.currentExport.Settings.OutputToClipboard;
      }

      // The overwrite control receives a new settings object built from the export's current
      // values. wizardPageFileLocation_CloseFromNext reads the edits back from it.
      FileOverwriteSettings ff = new FileOverwriteSettings(this.currentExport.Settings.FileOverwrite, this.currentExport.Settings.FileSuffix);
      this.outputControl.Settings = ff;

      this.UpdateFileInformation();
      this.AppendSelected(null, null);
      this.ceExcelUseOpen_CheckStateChanged(null, null);
      this.CheckToEnableFinishButton();
      this.disableOutputOptionForAutomation();
      // Runs last so that the overwrite state reflects all the enabling done above.
      this.UpdateOverwrite(true);
    }

    /// <summary>
    /// Going back re-enables Next, which the finish check may have turned off. The fields-advanced
    /// page is disabled when there is neither an object list nor a fast-table object to configure.
    /// </summary>
    private void wizardPageFileLocation_CloseFromBack(object sender, Toad.Controls.Wizard.PageEventArgs e)
    {
      this.wizardExport.NextEnabled = true;

      if (this.currentExport.TrlList.Count == 0 & this.currentExport.FastTableObject == null)
      {
        this.wizardPageFieldsAdvanced.Enabled = false;
      }
    }

    private void wizardPageFileLocation_CloseFromNext(object sender, Toad.Controls.Wizard.PageEventArgs e)
    {
      // The overwrite mode and suffix are stored both in the remembered settings and in this
      // export.
      this.settings.FileOverwrite = this.currentExport.Settings.FileOverwrite = this.outputControl.Settings.FileOverwrite;
      this.settings.FileSuffix = this.currentExport.Settings.FileSuffix = this.outputControl.Settings.FileSuffix;

      // Next always leads to the add-export page, unless ValidateFolderAndFile changes e.Page.
      e.Page = this.wizardPageAddExport;

      // The folder and file are checked only for file output, because the clipboard and a running
      // Excel instance have no path.
      if (this.radioGroupOutput.SelectedIndex == 0 && GetSelectedFileFormatType() != FileFormatType.ExcelInstance)
      {
        this.ValidateFolderAndFile(e);
      }
    }

    /// <summary>
    /// Saves the format page into currentExport when Next is pressed. A missing connection aborts
    /// the dialog. An unlicensed format returns to the format page by setting e.Page.
    /// </summary>
    private void wizardPageFileFormat_CloseFromNext(object sender, Toad.Controls.Wizard.PageEventArgs e)
    {
      using (new Busy())
      {
        this.currentExport.FormatSettings.FormatType = this.GetSelectedFileFormatType();

        if (this.connection == null)
        {
          ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, Global.GetString(typeof(ExportWizard), "Export Wizard"), Global.GetString(typeof(ExportWizard), "No connection available.  Please reconnect and start the Export Wizard to try again. "));
          this.DialogResult = DialogResult.Abort;
          return;
        }
        else if (this.connection.Capabilities.ReadOnly && this.currentExport.FormatSettings.FormatType == FileFormatType.NewTable
          || (Map.MapValidation.IsValidFreeware(this.connection) || Map.MapValidation.IsSybaseFreeware()) &&
            (this.currentExport.FormatSettings.FormatType == FileFormatType.InsertStatements
              || this.currentExport.FormatSettings.FormatType == FileFormatType.XmlData
              || this.currentExport.FormatSettings.FormatType == FileFormatType.HtmlTable
              || this.currentExport.FormatSettings.FormatType == FileFormatType.SharePointList
              || this.currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase
              || this.currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase2007
              || this.currentExport.FormatSettings.FormatType == FileFormatType.NewTable))
        {
          ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, Global.GetString(typeof(ExportWizard), "Export Wizard"), Global.GetString(typeof(ExportWizard), "This export format is not licensed. "));
          e.Page = this.wizardPageFileFormat;
          return;
        }

        if (this.currentExport.FormatSettings.FileExtension == "mdb" && this.currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase)
        {
          this.currentExport.FileExtension = this.currentExport.FormatSettings.FileExtension = "mdb";
        }
        else
        {
          this.currentExport.FileExtension = this.currentExport.FormatSettings.FileExtension;
        }

        this.currentExport.FormatSettings.BlockInsert = this.checkBoxBlockInserts.Checked;
        this.currentExport.FormatSettings.BlockInsertValue = this.spinEditBlockInsert.Value;
        this.currentExport.FormatSettings.IncludeSQL = this.ceIncludeSQL.Checked;
        this.currentExport.FormatSettings.AppendDelimiterAtEnd = this.ceAppendDelimiter.Checked;
        this.currentExport.FormatSettings.UseCurrentLocale = this.ceUseCurrentLocale.Checked;

        // Only enabled target controls are copied, so values from fields that do not apply to this
        // format or connection do not reach the export.
        if (this.teTableName.Enabled)
          this.currentExport.TableName = this.teTableName.Text;
        if (this.trlComboBoxEditTablespace.Enabled)
          this.currentExport.Tablespace = TrimDefault(this.trlComboBoxEditTablespace.Text);
        if (this.trlComboBoxEditSchema.Enabled)
          this.currentExport.SchemaName = this.trlComboBoxEditSchema.Text;
        if (this.trlComboBoxEditExtra.Enabled)
        {
          // A non-null Tag marks the extra combo box as a user name. Otherwise its text is the
          // z/OS database.
          if (this.trlComboBoxEditExtra.Tag != null)
            this.currentExport.UserName = TrimDefault(this.trlComboBoxEditExtra.Text);
          else
            this.currentExport.ZosDB = TrimDefault(this.trlComboBoxEditExtra.Text);
        }

        this.currentExport.TableScript = this.checkBoxTableScript.Checked;
        this.currentExport.Encoding = this.cbeEncoding.EditValue.ToString();
        // The encoding name shown in the editor is converted to its settings form before it is
        // remembered.
        this.settings.Encoding = GetEncodingFromText(this.currentExport.Encoding);

        this.setWizardPage(this.currentExport.FormatSettings.FormatType);


        // Each column is moved to visible position 0 from last to first, which leaves the columns
        // in collection order. The format column is never moved.
        if (this.currentExport.FormatSettings.FormatType == FileFormatType.FixedColumnWidth)
        {
          foreach (DevExpress.XtraGrid.Columns.GridColumn col in new IterReverse(this.gridView1.Columns))
          {
            if (col != this.gcFormat)
              col.VisibleIndex = 0;
          }
        }
        else
        {
          // Formats other than fixed width hide the FixedWidth column and leave the width column
          // out of the reordering.
          this.gridView1.Columns["FixedWidth"].VisibleIndex = -1;
          foreach (DevExpress.XtraGrid.Columns.GridColumn col in new IterReverse(this.gridView1.Columns))
          {
            if (col != this.gcFixedWidth && col != this.gcFormat)
              col.VisibleIndex = 0;
          }
        }
      }
    }


    /// <summary>
    /// Opens the link's data string with the shell. Link data that is not a string is ignored.
    /// </summary>
    private void linkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      string url = e.Link.LinkData as string;
      if (url != null)
      {
        try
        {
          System.Diagnostics.Process.Start(url);
        }
        catch (Exception)
        { }
      }

    }

    /// <summary>
    /// Prepares the selection page. It renames categories to the terms of DB2, DB2 for z/OS and
    /// Oracle, and restores the earlier choices. When an export list exists, the matching child
    /// items are checked again, and the parent list is reloaded first if the child list is empty.
    /// Otherwise the last used category is checked, or the category of the already-checked box is
    /// refreshed.
    /// </summary>
    private void wizardPageSelect_ShowFromNext(object sender, EventArgs e)
    {
      if (this.connection == null)
      {
        ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, Global.GetString(typeof(ExportWizard), "Export Wizard"), Global.GetString(typeof(ExportWizard), "No connection available.  Please reconnect and start the Export Wizard to try again. "));
        this.DialogResult = DialogResult.Abort;
        return;
      }

      if (this.connection.Type == "DB2"
        || this.connection.Type == "DB2ZOS"
        || this.connection.Type == "Oracle")
      {
        this.ceDatabases.Text = Global.GetString(typeof(ExportWizard), "Schemas");
      }
      if (this.connection.Type == "DB2")
      {
        this.ceSynonyms.Text = this.ceSynonymsForUser.Text = Global.GetString(typeof(ExportWizard), "Alias");
      }
      if (this.connection.Type == "DB2ZOS")
      {
        this.cePublicSyn.Text = Global.GetString(typeof(ExportWizard), "Alias");
      }

      this.UpdateSchemaFilterButton();

      if (this.currentExport.TrlList != null && this.currentExport.TrlList.Count > 0)
      {
        if (this.clbChildren.Items.Count == 0)
        {
          //If we have returned back to this page check the objects that we had selected before.
          this.UpdateParentList(true);
        }

        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.clbChildren.Items)
        {
          if (this.currentExport.TrlList.Contains(item.Value as Trl.ITrl))
            item.CheckState = System.Windows.Forms.CheckState.Checked;
        }
      }
      else if (!this.CheckLastCategory())
      {
        this.UpdateCategory();
      }

      this.CheckSelectPageNextEnabled();

      // When the remembered category is databases, the schema, the parent list and the user list
      // are reloaded so the sub-options match the current connection.
      if (String.Equals(this.currentExport.Settings.LastCategory, "Databases", StringComparison.InvariantCulture))
      {
        this.UpdateSchema();
        this.UpdateParentList(true);
        this.UpdateChildrenListUsers();
      }
    }

    #endregion


    #region format page
    private void spinEditRowsIncrement_EditValueChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      // The rows increment is stored both for this export and in the remembered settings.
      this.settings.RowsIncrement = this.currentExport.Settings.RowsIncrement = this.spinEditRowsIncrement.Value;
    }

    private void teDelimiter_EditValueChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      // Empty text is not stored, so the delimiter in the format settings is never blank.
      // teDelimiter_Leave puts the stored value back into the box.
      if (this.teDelimiter.Text.Length > 0)
      {
        this.currentExport.FormatSettings.Delimiter = this.teDelimiter.Text;
      }
    }

    private void teQuoteChar_EditValueChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      // Unlike the delimiter, an empty quote character is accepted.
      this.currentExport.FormatSettings.QuoteChar = this.teQuoteChar.Text;
    }

    private void teQuoteChar_Leave(object sender, EventArgs e)
    {
      this.currentExport.FormatSettings.QuoteChar = this.teQuoteChar.Text;
    }

    private void teDelimiter_Leave(object sender, EventArgs e)
    {
      if (this.teDelimiter.Text.Length == 0)
      {
        this.teDelimiter.Text = this.currentExport.FormatSettings.Delimiter;
      }
      else
      {
        this.currentExport.FormatSettings.Delimiter = this.teDelimiter.Text;
      }
    }

    private void barButtonItemSelectAllTables_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      for (int ix = 0; ix < this.clbChildren.ItemCount; ix++)
      {
        this.clbChildren.SetItemChecked(ix, true);
      }
    }

    private void barButtonItemUnselectAllTables_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      for (int ix = 0; ix < this.clbChildren.ItemCount; ix++)
      {
        this.clbChildren.SetItemChecked(ix, false);
      }
    }

    private void checkBoxTableScript_CheckStateChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.TableScript = this.checkBoxTableScript.Checked;
    }

    private void cbFileFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.UpdateFileFormat();
    }

    #endregion

    #region select page


    /// <summary>
    /// Shows the synonym boxes only when the connection's scheme resolves a synonym object name. On
    /// DB2 for z/OS the public-synonym box is always shown and labelled Alias. The child list is
    /// then reloaded for the checked category: object categories list tables and similar objects,
    /// and the database category lists users.
    /// </summary>
    private void cbParent_SelectedIndexChanged(object sender, EventArgs e)
    {
      DevExpress.XtraEditors.CheckEdit ceSyn = this.ceSynonyms;
      DevExpress.XtraEditors.CheckEdit ceSynUser = this.ceSynonymsForUser;
      bool showSynonym = connection.Scheme.ResolveTrlName(connection, ToadObjectType.Synonym) != null;
      ceSynUser.Visible = showSynonym;
      ceSyn.Visible = showSynonym;
      if (this.connection.Type == "DB2ZOS")
      {
        this.cePublicSyn.Visible = true;
        this.cePublicSyn.Text = Global.GetString(typeof(ExportWizard), "Alias");
      }
      else
        this.cePublicSyn.Visible = connection.Scheme.ResolveTrlName(connection, ToadObjectType.PublicSynonym) != null;

      if (this.ceTables.Checked || this.ceViews.Checked || this.ceSynonyms.Checked || this.cePublicSyn.Checked || this.ceSnapshot.Checked)
      {
        this.UpdateChildrenListTables();
      }
      else if (this.ceDatabases.Checked)
      {
        this.UpdateChildrenListUsers();
      }

      this.CheckSelectPageNextEnabled();

      this.UpdateFileAndScriptInformation();

    }

    /// <summary>
    /// The value -1 is left as it is. Any other value below 1000 is raised to 1000, so 0 and 500
    /// both become 1000 while 2000 stays 2000.
    /// </summary>
    private void spinEditRowsIncrement_Leave(object sender, EventArgs e)
    {
      if (this.spinEditRowsIncrement.Value == -1)
        return;

      if (this.spinEditRowsIncrement.Value < 1000)
      {
        this.spinEditRowsIncrement.Value = 1000;
      }
    }
    #endregion

    #region select page


    /// <summary>
    /// Next is enabled when an object category is checked (for databases, with at least one sub-box
    /// checked) and at least one child item is checked. Otherwise Next depends on the text-list or
    /// query editor. For example, tables checked with no children checked falls to the editor test
    /// and disables Next.
    /// </summary>
    private void CheckSelectPageNextEnabled()
    {
      if (!this.ceTables.Checked && !this.ceViews.Checked && !this.ceSnapshot.Checked && !this.ceSynonyms.Checked && !this.cePublicSyn.Checked &&
        (!this.ceDatabases.Checked || (!this.ceTablesForUser.Checked && !this.ceViewsForUser.Checked && !this.ceSynonymsForUser.Checked)) || this.clbChildren.CheckedItems.Count <= 0)
      {
        // A query needs non-empty text, while the text list only needs the editor text to be
        // non-null.
        this.wizardExport.NextEnabled = (this.ceTextList.Checked && this.meTextList.Text != null) || ((this.ceQuery.Checked || this.ceQryFile.Checked) && !string.IsNullOrEmpty(this.meTextList.Text));
      }
      else
      {
        this.wizardExport.NextEnabled = true;
      }
    }
    #endregion

    #endregion

    private void teTableName_TextChanged(object sender, EventArgs e)
    {
      this.CheckTableNameForNext();
    }
    /// <summary>
    /// Re-checks Next whenever a child item's check changes.
    /// </summary>
    private void clbChildren_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      this.CheckSelectPageNextEnabled();
    }
    private void ceHeaderRow_CheckStateChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.HeaderRow = this.ceHeaderRow.Checked;
    }

    private void ceAlwaysQuoteStrings_CheckStateChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.AlwaysQuoteStrings = this.ceAlwaysQuoteStrings.Checked;
    }

    private void ceExcelUseOpen_CheckStateChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      switch (this.currentExport.FormatSettings.FormatType)
      {
        case (FileFormatType.ExcelFile):
        case (FileFormatType.ExcelFile2007):
        case (FileFormatType.AccessDatabase):
        case (FileFormatType.AccessDatabase2007):
          break;
        case (FileFormatType.ExcelInstance):
          break;
        default:
          break;
      }

    }

    private void AppendSelected(object sender, EventArgs e)
    {
      if (this.updating)
        return;
    }

    private void beExcelLocation_EditValueChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.CheckTableNameForNext();
    }

    private void ceOnlyQuoteWhenNeeded_CheckedChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.OnlyQuoteWhenNeeded = this.ceOnlyQuoteWhenNeeded.Checked;
    }

    private void ceUpperKeywords_CheckedChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.UpperKeywords = this.ceUpperKeywords.Checked;
    }

    private void spinEditFixed_EditValueChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.currentExport.FormatSettings.ColumnWidth = Decimal.ToInt32(this.spinEditFixed.Value);
    }

    /// <summary>
    /// Index 1 means clipboard output. Selecting it disables the file name and the overwrite
    /// options, and the choice is saved for this export and in the remembered settings.
    /// </summary>
    private void radioGroupOutput_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.updating)
        return;

      this.settings.OutputToClipboard = this.currentExport.Settings.OutputToClipboard = this.radioGroupOutput.SelectedIndex == 1;
      this.beFolderFileName.Enabled = !this.currentExport.Settings.OutputToClipboard;
      this.outputControl.Enabled = !this.currentExport.Settings.OutputToClipboard;
      this.CheckToEnableFinishButton();
    }

    /// <summary>
    /// Several items in a format other than an Excel file need a folder, so a folder dialog opens.
    /// Every other case picks a single file.
    /// </summary>
    private void buttonEditFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      if (this.currentExport.IsManyItems && this.currentExport.FormatSettings.FormatType != FileFormatType.ExcelFile)
      {
        this.OpenFolderDialog();
      }
      else
      {
        this.OpenFileDialog();
      }
      this.CheckToEnableFinishButton();
    }

    /// <summary>
    /// When the box is cleared, it is refilled with a default. A single data view, fast table or
    /// query gets folder plus name and extension, for example folder "C:\out\", name "Orders" and
    /// extension "csv" give "C:\out\Orders.csv". Several items get only the folder.
    /// </summary>
    private void buttonEditFilename_TextChanged(object sender, EventArgs e)
    {
      if (!this.beFolderFileName.DoValidate())
        return;

      if (string.IsNullOrEmpty(this.beFolderFileName.Text) == true)
      {
        if (this.currentExport.DataViewObject != null || this.currentExport.FastTableObject != null || this.currentExport.IsSingleQueryTrl)
        {
          // Clearing the stored data-table file name makes GetFileNameForExport derive a fresh
          // name for the format.
          this.settings.FileNameDataTable = this.currentExport.Settings.FileNameDataTable = string.Empty;
          this.currentExport.FileName = this.GetFileNameForExport(this.currentExport.FormatSettings.FormatType);
          UpdateButtonFilename(this.currentExport.Settings.FileFolder + (this.currentExport.FileName != null ? this.currentExport.FileName + "." + this.currentExport.FileExtension : ""));
        }
        else if (this.currentExport.IsManyItems && this.currentExport.FormatSettings.FormatType != FileFormatType.ExcelFile)
        {
          UpdateButtonFilename(this.currentExport.Settings.FileFolder);
        }
        else
        {
          this.UpdateFileInformation();
        }
        this.beFolderFileName.Refresh();
      }

      // Any text change, valid and non-empty or refilled, requests a new existence check and
      // rebuilds the example name.
      this.checkFileExists = true;
      this.BuildExampleFileName();
    }

    /// <summary>
    /// The block size can be edited only while block inserts are on.
    /// </summary>
    private void checkBoxBlockInserts_CheckedChanged(object sender, EventArgs e)
    {
      this.spinEditBlockInsert.Enabled = checkBoxBlockInserts.Checked;
    }
  }
}
