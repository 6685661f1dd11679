/*
 * Drives part of the export wizard: it collects the entries in exportList, which is shown in
 * imageListBoxSelectedFiles, and keeps currentExport, the entry being edited, in step with the
 * SharePoint, Excel, delimiter and folder controls. Adding an entry creates currentExport from the
 * shared settings and jumps to the selection page. Editing points currentExport at an existing
 * entry, and removing one re-checks whether Next may stay enabled. The SharePoint list page loads
 * the site's list titles when it is shown, and validateSPList compares the typed name against
 * those titles. Page-closing handlers choose the next page themselves, so the flow returns to the
 * add-export page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Trl;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.SharePoint;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    public sealed partial class ExportWizard : BaseDialogForm
    {
        #region Event Handlers

        /// <summary>
        /// Runs when leaving the macro page with Next; each macro list is stored as one
        /// comma-joined string, e.g. ["A","B"] becomes "A,B", and an empty list leaves the earlier
        /// value on currentExport untouched.
        /// </summary>
        private void wizardPageExecuteMacro_CloseFromNext(object sender, PageEventArgs e)
        {
            if (macroListControl1.MacrosToExecute.Count > 0)
            {
                currentExport.FormatSettings.ExcelBeforeExportMacros = string.Join(",", macroListControl1.MacrosToExecute.ToArray());
            }
            if (macroListControl2.MacrosToExecute.Count > 0)
                currentExport.FormatSettings.ExcelAfterExportMacros = string.Join(",", macroListControl2.MacrosToExecute.ToArray());

            // Overrides the default next page so the wizard returns to the list of exports.
            e.Page = wizardPageAddExport;
        }

        private void simpleButtonAddFile_Click(object sender, EventArgs e)
        {
            // Must run first, since the refresh and page set-up below read the new currentExport.
            InitializeCurrentExport();
            UpdateSchemaFilterButton();

            UpdateParentList(true);
            InitializePages();
            this.wizardExport.NextTo(wizardPageSelect);

            UpdateButtons();
        }

        private void InitializeCurrentExport()
        {
            // A new entry starts from the format settings of the last used format type, then takes
            // the shared file defaults.
            currentExport = new ExportData(settings.GetFormatSettings(settings.LastFormatType));
            // This changes the shared settings folder as well, e.g. "C:\Out" becomes "C:\Out\", so
            // later entries copy the normalized value.
            if (!settings.FileFolder.EndsWith("\\"))
                settings.FileFolder += "\\";
            currentExport.Settings.FileFolder = settings.FileFolder;
            currentExport.Settings.FileOverwrite = settings.FileOverwrite;
            currentExport.Settings.FileSuffix = settings.FileSuffix;
            currentExport.Settings.Encoding = settings.Encoding;

            // The list is created on the first add; later adds append to the same instance.
            if (exportList == null)
            {
                exportList = new List<ExportData>();
            }

            exportList.Add(currentExport);
            // Bound only once; because the list box holds the same List instance, later additions
            // appear after UpdateButtons refreshes it.
            if (imageListBoxSelectedFiles.DataSource == null)
                imageListBoxSelectedFiles.DataSource = exportList;
        }

        private void InitializeWizardPageSelectLocation()
        {
            imageListBoxSelectedFiles.ImageIndexMember = "ImageIndex";
            imageListBoxSelectedFiles.ImageList = Global.ImageList;
        }

        private void UpdateButtons()
        {
            // A plain List raises no change notifications, so the list box is refreshed by hand
            // after each add or remove.
            imageListBoxSelectedFiles.Refresh();
            // Edit and Remove depend only on the list having entries, not on whether one is
            // selected.
            simpleButtonEditExport.Enabled = exportList.Count > 0;
            simpleButtonRemoveExport.Enabled = exportList.Count > 0;
        }

        private void wizardPageAddExport_CloseFromNext(object sender, PageEventArgs e)
        {
            e.Page = wizardPageSaveAsTemplate;
        }

        private void simpleButtonEditExport_Click(object sender, EventArgs e)
        {
            EditExport();
        }

        /// <summary>
        /// Loads the selected entry into the page controls only when it differs from currentExport,
        /// and sets redoObjectList; picking the current entry again keeps the controls as they are.
        /// Either way the wizard moves to the selection page.
        /// </summary>
        private void EditExport()
        {
            if (imageListBoxSelectedFiles.SelectedIndex != -1)
            {
                ExportData data = imageListBoxSelectedFiles.SelectedItem as ExportData;
                if (data != null)
                {
                    if (data != currentExport)
                    {
                        currentExport = data;
                        SetControlValuesForCurrentExport();
                        redoObjectList = true;
                    }
                }
                this.wizardExport.NextTo(wizardPageSelect);
            }
        }

        private void simpleButtonRemoveExport_Click(object sender, EventArgs e)
        {
            RemoveExport();
            // With no entries left, or none valid, Next is disabled.
            wizardExport.NextEnabled = CheckForValidExport();
        }

        private void RemoveExport()
        {
            if (imageListBoxSelectedFiles.SelectedIndex != -1)
            {
                ExportData data = imageListBoxSelectedFiles.SelectedItem as ExportData;
                // The Contains check makes a null or unknown selection a no-op before the buttons
                // are refreshed.
                if (exportList.Contains(data))
                {
                    exportList.Remove(data);
                }
                UpdateButtons();
            }
        }

        private bool CheckForValidExport()
        {
            // Null entries are skipped; Next needs at least one entry whose Valid is true.
            return exportList.Any(obj => obj != null && obj.Valid);
        }

        private void wizardPageExcelOption_EnabledChanged(object sender, EventArgs e)
        {
            // Runs only when the page becomes enabled and an export exists.
            if (wizardPageExcelOption.Enabled && currentExport != null)
            {
                // For an export not loaded from XML, the Excel options are overwritten with the
                // wizard's file settings; an XML-loaded export keeps the Excel options it was
                // loaded with.
                if (!loadedFromXml)
                {
                    currentExport.ExcelExportOptions.FileDirctory = currentExport.Settings.FileFolder;
                    currentExport.ExcelExportOptions.FileOverwrite = currentExport.Settings.FileOverwrite;
                    currentExport.ExcelExportOptions.FileSuffix = currentExport.Settings.FileSuffix;
                    currentExport.ExcelExportOptions.ClearWorksheet = currentExport.Settings.ClearWorksheet;
                    currentExport.ExcelExportOptions.AppendTimeStampToNamedWorksheet = currentExport.Settings.AppendTimeStampToNamedWorksheet;
                }
                excelExportUserControl1.ExcelInstanceOptions = currentExport.ExcelExportOptions;
                excelExportUserControl1.IsManyItems = currentExport.IsManyItems;
            }
            excelExportUserControl1.IsUsedByAutomation = false;
            excelExportUserControl1.fileNameChanged += UpdateNextFromFileName;
        }

        private void wizardPageAddExport_ShowFromNext(object sender, EventArgs e)
        {
            wizardExport.NextEnabled = CheckForValidExport();
        }

        private void ceUseCurrentLocale_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDelimiterPerLocale();
        }

        /// <summary>
        /// With the locale option on, the decimal character follows the locale; for CSV, if that
        /// character equals the delimiter, the delimiter becomes ";", e.g. decimal "," with
        /// delimiter "," gives ";". With it off, the values reset to "." and, for CSV, ",".
        /// </summary>
        private void UpdateDelimiterPerLocale()
        {
            if (ceUseCurrentLocale.Checked)
            {
                teDecimalChar.Text = this.currentDecimalSeparator;
                if (GetSelectedFileFormatType() == FileFormatType.CommaSeperatedValues && this.currentDecimalSeparator.Equals(teDelimiter.Text))
                    teDelimiter.Text = ";";
            }
            else
            {
                teDecimalChar.Text = ".";
                if (GetSelectedFileFormatType() == FileFormatType.CommaSeperatedValues)
                    teDelimiter.Text = ",";
            }
        }

        private void wizardPageSharePointList_CloseFromNext(object sender, PageEventArgs e)
        {
            // An existing list takes its name from the list box and never requests deletion; a new
            // list takes its name from the text box and the recreate checkbox.
            if (ceExistingList.Checked)
            {
                // With no existing list selected, the user stays on this page to choose one.
                if (this.listBoxSharePointLists.SelectedItem == null)
                {
                    e.Page = wizardPageSharePointList;
                    return;
                }
                this.currentExport.SPListName = this.listBoxSharePointLists.SelectedItem.ToString();
                // The chained assignment writes the same flag to both the shared settings and this
                // export, so the next export defaults to the same choice.
                settings.CreateNewSPList = this.currentExport.Settings.CreateNewSPList = this.ceNewList.Checked;
                settings.DeleteSPList = this.currentExport.Settings.DeleteSPList = false;
            }
            else
            {
                settings.CreateNewSPList = this.currentExport.Settings.CreateNewSPList = this.ceNewList.Checked;
                settings.DeleteSPList = this.currentExport.Settings.DeleteSPList = this.ceRecreateList.Checked;
                this.currentExport.SPListName = this.textEditListName.Text.ToString();
            }
            e.Page = wizardPageAddExport;
        }

        private void ceNewList_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOptions();
        }

        private void ceExistingList_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The two branches toggle opposite controls: a new list enables the name, template and
        /// recreate controls, while an existing list enables only the list box. Validation then
        /// resets the Next button for the new state.
        /// </summary>
        private void UpdateOptions()
        {
            if (ceNewList.Checked)
            {
                cbeTemplate.Enabled = true;
                this.textEditListName.Enabled = true;
                this.listBoxSharePointLists.Enabled = false;
                this.ceExistingList.Checked = false;
                this.ceRecreateList.Enabled = true;
            }
            else
            {
                this.ceNewList.Checked = false;
                this.cbeTemplate.Enabled = false;
                this.textEditListName.Enabled = false;
                this.listBoxSharePointLists.Enabled = true;
                this.ceRecreateList.Enabled = false;
            }
            validateSPList();
        }

        private void wizardPageSharePointList_ShowFromNext(object sender, EventArgs e)
        {
            // The site's lists are fetched only while the list box is empty, so returning to the
            // page reuses the loaded titles.
            if (this.listBoxSharePointLists.Items.Count == 0)
            {
                SharePointListLoader loader = new SharePointListLoader();
                Microsoft.SharePoint.Client.ListCollection lists = loader.GetAllLists();
                if (lists != null)
                {
                    for (int i = 0; i < lists.Count; i++)
                    {
                        this.listBoxSharePointLists.Items.Add(lists[i].Title);
                        // Preselects the title matching the saved list name; this match is
                        // case-sensitive, unlike the duplicate check in validateSPList.
                        if (!string.IsNullOrEmpty(currentExport.SPListName)
                            && lists[i].Title.Equals(currentExport.SPListName))
                            this.listBoxSharePointLists.SelectedItem = lists[i].Title;
                    }
                }
            }

            //set some defaults
            if (!string.IsNullOrEmpty(currentExport.SPListName))
            {
                // A saved name restores the earlier new-or-existing choice and the recreate flag.
                if (currentExport.Settings.CreateNewSPList)
                {
                    this.ceNewList.Checked = true;
                    this.textEditListName.Text = currentExport.SPListName;
                    this.ceRecreateList.Checked = currentExport.Settings.DeleteSPList;
                }
                else
                {
                    this.ceExistingList.Checked = true;
                    this.ceRecreateList.Checked = currentExport.Settings.DeleteSPList;
                }    
            }
            else if (string.IsNullOrEmpty(this.textEditListName.Text))
            {
                // With no name saved or typed, Next starts disabled and a default name is
                // proposed: "QueryTable" for a query object, otherwise the first object's name.
                wizardExport.NextEnabled = false;
                if (currentExport.TrlList.Count > 0 && currentExport.TrlList[0] != null)
                    this.textEditListName.Text = currentExport.TrlList[0] is QueryTrl ? "QueryTable" : currentExport.TrlList[0].Name;
            }

            // Templates are added once; index 2 is GenericList, the default selection.
            if (cbeTemplate.Properties.Items.Count == 0)
            {
                cbeTemplate.Properties.Items.Add(Microsoft.SharePoint.Client.ListTemplateType.Announcements);
                cbeTemplate.Properties.Items.Add(Microsoft.SharePoint.Client.ListTemplateType.CustomGrid);
                cbeTemplate.Properties.Items.Add(Microsoft.SharePoint.Client.ListTemplateType.GenericList);

                cbeTemplate.Text = cbeTemplate.Properties.Items[2].ToString();
            }
        }

        private void textEditListName_EditValueChanged(object sender, EventArgs e)
        {
            validateSPList();
        }

        private void ceRecreateList_CheckedChanged(object sender, EventArgs e)
        {
            validateSPList();
        }

        /// <summary>
        /// Sets the Next button for the list choice. A new list needs a non-empty name. With
        /// recreate checked, the duplicate check is skipped, since that list is recreated.
        /// Otherwise a name matching any loaded title, ignoring case, e.g. "orders" against
        /// "Orders", shows a warning and blocks Next. Choosing an existing list always enables Next
        /// here; CloseFromNext keeps the user on the page if nothing is selected.
        /// </summary>
        private void validateSPList()
        {
            if (this.ceNewList.Checked)
            {
                if (string.IsNullOrEmpty(this.textEditListName.Text))
                {
                    wizardExport.NextEnabled = false;
                    return;
                }
                if (this.ceRecreateList.Checked)
                {
                    lbListWarning.Visible = false;
                    wizardExport.NextEnabled = true;
                    return;
                }
                lbListWarning.Visible = false;
                wizardExport.NextEnabled = true;
                foreach (string list in listBoxSharePointLists.Items)
                {
                    if (list.Equals(this.textEditListName.Text, StringComparison.InvariantCultureIgnoreCase))
                    {
                        lbListWarning.Visible = true;
                        lbListWarning.Text = Global.GetString(typeof(ExportWizard), "The List already exist");
                        wizardExport.NextEnabled = false;
                    }
                }
            }
            else
            {
                wizardExport.NextEnabled = true;
            }
        }

        private void beFolderFileName_Validating(object sender, CancelEventArgs e)
        {
            bool badPath;
            try
            {
                // GetFullPath resolves relative paths and throws ArgumentException for an empty or
                // malformed path, which the catch below treats as invalid.
                string expandedPath = Path.GetFullPath(beFolderFileName.Text);
                badPath = expandedPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || string.IsNullOrEmpty(expandedPath);
            }
            catch (ArgumentException)
            {
                badPath = true;
            }

            if (badPath)
            {
                string caption = Global.GetString(typeof(ExportWizard), "Error");
                string text = Global.GetString(typeof(ExportWizard), "Invalid folder name.");
                ConfirmationForm.Show(this, ConfirmationButtons.OK, DialogResult.OK, SystemIcons.Error, caption, text);
            }
            // Cancelling the Validating event keeps focus on the folder box until a usable path is
            // entered.
            e.Cancel = badPath;
        }

        #endregion
    }
}
