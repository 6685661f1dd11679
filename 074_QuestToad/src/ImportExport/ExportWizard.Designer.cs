using System ;
using System.ComponentModel ;
using System.Windows.Forms ;

using DevExpress.XtraEditors ;
using DevExpress.XtraBars ;
using DevExpress.XtraGrid ;
using DevExpress.XtraGrid.Columns ;
using DevExpress.XtraGrid.Views.Base ;
using DevExpress.XtraGrid.Views.Grid ;
using DevExpress.XtraEditors.Controls ;
using DevExpress.XtraEditors.Repository ;
using DevExpress.XtraEditors.Mask ;

using Quest.Toad.Gui ;
using Quest.Toad.Controls ;
using Quest.Toad.Controls.Wizard ;
using Quest.Toad.GlobalizedProperties ;

namespace Quest.Toad.ImportExport
{
    /// <summary>
    /// This class implements the export wizard function.
    /// </summary>
    public sealed partial class ExportWizard : BaseDialogForm
    {
        #region Component Designer generated code
        /// <summary>
        /// Wizard steps follow the Pages.AddRange order, not the Controls.Add order. Check edits
        /// that share a RadioGroupIndex act as mutually exclusive radio buttons. Every BeginInit
        /// and SuspendLayout call is matched by a closing EndInit or ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWizard));
            this.groupBoxImportExport = new DevExpress.XtraEditors.GroupControl();
            this.wizardPageIntro = new Quest.Toad.Controls.Wizard.WizardPage();
            this.wizardPageFileFormat = new Quest.Toad.Controls.Wizard.WizardPage();
            this.groupBoxScriptOptions = new DevExpress.XtraEditors.GroupControl();
            this.trlComboBoxEditSchema = new Quest.Toad.Doe.Components.TrlComboBoxEdit();
            this.labelTB = new System.Windows.Forms.Label();
            this.labelExtra = new System.Windows.Forms.Label();
            this.trlComboBoxEditTablespace = new Quest.Toad.Doe.Components.TrlComboBoxEdit();
            this.spinEditBlockInsert = new Quest.Toad.Controls.ToadSpinEdit();
            this.trlComboBoxEditExtra = new Quest.Toad.Doe.Components.TrlComboBoxEdit();
            this.ceUpperKeywords = new DevExpress.XtraEditors.CheckEdit();
            this.ceOnlyQuoteWhenNeeded = new DevExpress.XtraEditors.CheckEdit();
            this.cbFullyQualify = new DevExpress.XtraEditors.CheckEdit();
            this.labelTable = new System.Windows.Forms.Label();
            this.labelSchema = new System.Windows.Forms.Label();
            this.teTableName = new DevExpress.XtraEditors.TextEdit();
            this.ceIdentityInsert = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxBlockInserts = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxTableScript = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxFileFormat = new DevExpress.XtraEditors.GroupControl();
            this.teDecimalChar = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.ceUseCurrentLocale = new DevExpress.XtraEditors.CheckEdit();
            this.ceAppendDelimiter = new DevExpress.XtraEditors.CheckEdit();
            this.ceIncludeSQL = new DevExpress.XtraEditors.CheckEdit();
            this.ckResources = new DevExpress.XtraEditors.CheckEdit();
            this.ceHeaderRow = new DevExpress.XtraEditors.CheckEdit();
            this.pictureWidth = new System.Windows.Forms.PictureBox();
            this.cbeEncoding = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelEncoding = new System.Windows.Forms.Label();
            this.labelFixed = new System.Windows.Forms.Label();
            this.spinEditFixed = new Quest.Toad.Controls.ToadSpinEdit();
            this.cbFileFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelRowsIncrement = new System.Windows.Forms.Label();
            this.spinEditRowsIncrement = new Quest.Toad.Controls.ToadSpinEdit();
            this.ceAlwaysQuoteStrings = new DevExpress.XtraEditors.CheckEdit();
            this.labelQuoteChar = new System.Windows.Forms.Label();
            this.labelColumnDelimiter = new System.Windows.Forms.Label();
            this.teQuoteChar = new DevExpress.XtraEditors.TextEdit();
            this.teDelimiter = new DevExpress.XtraEditors.TextEdit();
            this.wizardPageSelect = new Quest.Toad.Controls.Wizard.WizardPage();
            this.meTextList = new System.Windows.Forms.RichTextBox();
            this.beSQLQuery = new DevExpress.XtraEditors.ButtonEdit();
            this.cbParent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelParent = new System.Windows.Forms.Label();
            this.gbExportCategory = new DevExpress.XtraEditors.GroupControl();
            this.ceSnapshot = new DevExpress.XtraEditors.CheckEdit();
            this.cePublicSyn = new DevExpress.XtraEditors.CheckEdit();
            this.ceSynonymsForUser = new DevExpress.XtraEditors.CheckEdit();
            this.ceSynonyms = new DevExpress.XtraEditors.CheckEdit();
            this.ceQryFile = new DevExpress.XtraEditors.CheckEdit();
            this.ceQuery = new DevExpress.XtraEditors.CheckEdit();
            this.ceTables = new DevExpress.XtraEditors.CheckEdit();
            this.ceTextList = new DevExpress.XtraEditors.CheckEdit();
            this.ceDatabases = new DevExpress.XtraEditors.CheckEdit();
            this.ceTablesForUser = new DevExpress.XtraEditors.CheckEdit();
            this.ceViews = new DevExpress.XtraEditors.CheckEdit();
            this.ceViewsForUser = new DevExpress.XtraEditors.CheckEdit();
            this.clbChildren = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.labelChildren = new System.Windows.Forms.Label();
            this.barManagerExportWizard = new DevExpress.XtraBars.BarManager(this.components);
            this.popupMenuTables = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItemSelectAllTables = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemUnselectAllTables = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.wizardExport = new Quest.Toad.Controls.Wizard.Wizard();
            this.wizardPageAddExport = new Quest.Toad.Controls.Wizard.WizardPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageListBoxSelectedFiles = new DevExpress.XtraEditors.ImageListBoxControl();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.simpleButtonEditExport = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAddFile = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRemoveExport = new DevExpress.XtraEditors.SimpleButton();
            this.wizardPageSaveAsTemplate = new Quest.Toad.Controls.Wizard.WizardPage();
            this.saveTemplateControl1 = new SaveTemplateControl();
            this.wizardPageExecuteMacro = new Quest.Toad.Controls.Wizard.WizardPage();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.macroListControl2 = new MacroListControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.macroListControl1 = new MacroListControl();
            this.wizardPageExcelOption = new Quest.Toad.Controls.Wizard.WizardPage();
            this.excelExportUserControl1 = new ExcelExportUserControl();
            this.wizardPageSharePointList = new Quest.Toad.Controls.Wizard.WizardPage();
            this.lbListWarning = new System.Windows.Forms.Label();
            this.ceRecreateList = new DevExpress.XtraEditors.CheckEdit();
            this.cbeTemplate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.listBoxSharePointLists = new DevExpress.XtraEditors.ListBoxControl();
            this.ceTruncateData = new DevExpress.XtraEditors.CheckEdit();
            this.lblListname = new System.Windows.Forms.Label();
            this.textEditListName = new DevExpress.XtraEditors.TextEdit();
            this.ceNewList = new DevExpress.XtraEditors.CheckEdit();
            this.ceExistingList = new DevExpress.XtraEditors.CheckEdit();
            this.wizardPageAccessOption = new Quest.Toad.Controls.Wizard.WizardPage();
            this.labelMsg = new System.Windows.Forms.Label();
            this.ceAccessRecreate = new DevExpress.XtraEditors.CheckEdit();
            this.ceAccessTruncate = new DevExpress.XtraEditors.CheckEdit();
            this.ceMutilpleAccessTables = new DevExpress.XtraEditors.CheckEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.teAccessTableName = new DevExpress.XtraEditors.TextEdit();
            this.lbAccessTables = new DevExpress.XtraEditors.ListBoxControl();
            this.ceNewTable = new DevExpress.XtraEditors.CheckEdit();
            this.ceExistingTable = new DevExpress.XtraEditors.CheckEdit();
            this.beAccessFile = new DevExpress.XtraEditors.ButtonEdit();
            this.wizardPageFileLocation = new Quest.Toad.Controls.Wizard.WizardPage();
            this.outputControl = new FileOverwriteControl();
            this.teExampleFileName = new DevExpress.XtraEditors.TextEdit();
            this.lblExample = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.radioGroupOutput = new DevExpress.XtraEditors.RadioGroup();
            this.beFolderFileName = new DevExpress.XtraEditors.ButtonEdit();
            this.wizardPageFieldsAdvanced = new Quest.Toad.Controls.Wizard.WizardPage();
            this.panelCustomize = new System.Windows.Forms.Panel();
            this.panelSubCustomize = new System.Windows.Forms.Panel();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcIncluded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditIncluded = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDataType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFormat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPopupContainerEditFormat = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.gcFixedWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditFixedWidth = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.panelCustomizeHeader = new System.Windows.Forms.Panel();
            this.cbeObject = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelObject = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxImportExport)).BeginInit();
            this.wizardPageFileFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxScriptOptions)).BeginInit();
            this.groupBoxScriptOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditSchema.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditTablespace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBlockInsert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditExtra.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceUpperKeywords.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOnlyQuoteWhenNeeded.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFullyQualify.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTableName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIdentityInsert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxBlockInserts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxTableScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFileFormat)).BeginInit();
            this.groupBoxFileFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teDecimalChar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceUseCurrentLocale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAppendDelimiter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIncludeSQL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckResources.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceHeaderRow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeEncoding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFixed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRowsIncrement.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAlwaysQuoteStrings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teQuoteChar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDelimiter.Properties)).BeginInit();
            this.wizardPageSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beSQLQuery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbExportCategory)).BeginInit();
            this.gbExportCategory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceSnapshot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePublicSyn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSynonymsForUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSynonyms.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceQryFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceQuery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTables.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDatabases.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTablesForUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceViews.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceViewsForUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clbChildren)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerExportWizard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.wizardExport.SuspendLayout();
            this.wizardPageAddExport.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxSelectedFiles)).BeginInit();
            this.panel2.SuspendLayout();
            this.wizardPageSaveAsTemplate.SuspendLayout();
            this.wizardPageExecuteMacro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.wizardPageExcelOption.SuspendLayout();
            this.wizardPageSharePointList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceRecreateList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxSharePointLists)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTruncateData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditListName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNewList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExistingList.Properties)).BeginInit();
            this.wizardPageAccessOption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceAccessRecreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAccessTruncate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceMutilpleAccessTables.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAccessTableName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbAccessTables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNewTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExistingTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAccessFile.Properties)).BeginInit();
            this.wizardPageFileLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teExampleFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupOutput.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFolderFileName.Properties)).BeginInit();
            this.wizardPageFieldsAdvanced.SuspendLayout();
            this.panelCustomize.SuspendLayout();
            this.panelSubCustomize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditIncluded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEditFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFixedWidth)).BeginInit();
            this.panelCustomizeHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeObject.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // groupBoxImportExport
            // 
            this.helpTopicProvider.SetHelpFile(this.groupBoxImportExport, "");
            this.helpTopicProvider.SetHelpTopic(this.groupBoxImportExport, "");
            resources.ApplyResources(this.groupBoxImportExport, "groupBoxImportExport");
            this.groupBoxImportExport.Name = "groupBoxImportExport";
            // 
            // wizardPageIntro
            // 
            resources.ApplyResources(this.wizardPageIntro, "wizardPageIntro");
            this.helpTopicProvider.SetHelpFile(this.wizardPageIntro, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageIntro, "Exporting_data.htm");
            this.wizardPageIntro.Name = "wizardPageIntro";
            this.wizardPageIntro.PageStyle = Quest.Toad.Controls.Wizard.WizardPageStyle.Welcome;
            // 
            // wizardPageFileFormat
            // 
            this.wizardPageFileFormat.Controls.Add(this.groupBoxScriptOptions);
            this.wizardPageFileFormat.Controls.Add(this.groupBoxFileFormat);
            resources.ApplyResources(this.wizardPageFileFormat, "wizardPageFileFormat");
            this.helpTopicProvider.SetHelpFile(this.wizardPageFileFormat, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageFileFormat, "Exporting_data.htm");
            this.wizardPageFileFormat.Name = "wizardPageFileFormat";
            this.wizardPageFileFormat.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageFileFormat_CloseFromNext);
            this.wizardPageFileFormat.ShowFromNext += new System.EventHandler(this.wizardPageFile_ShowFromNext);
            this.wizardPageFileFormat.Enter += new System.EventHandler(this.wizardPageFile_Enter);
            // 
            // groupBoxScriptOptions
            // 
            this.groupBoxScriptOptions.Controls.Add(this.trlComboBoxEditSchema);
            this.groupBoxScriptOptions.Controls.Add(this.labelTB);
            this.groupBoxScriptOptions.Controls.Add(this.labelExtra);
            this.groupBoxScriptOptions.Controls.Add(this.trlComboBoxEditTablespace);
            this.groupBoxScriptOptions.Controls.Add(this.spinEditBlockInsert);
            this.groupBoxScriptOptions.Controls.Add(this.trlComboBoxEditExtra);
            this.groupBoxScriptOptions.Controls.Add(this.ceUpperKeywords);
            this.groupBoxScriptOptions.Controls.Add(this.ceOnlyQuoteWhenNeeded);
            this.groupBoxScriptOptions.Controls.Add(this.cbFullyQualify);
            this.groupBoxScriptOptions.Controls.Add(this.labelTable);
            this.groupBoxScriptOptions.Controls.Add(this.labelSchema);
            this.groupBoxScriptOptions.Controls.Add(this.teTableName);
            this.groupBoxScriptOptions.Controls.Add(this.ceIdentityInsert);
            this.groupBoxScriptOptions.Controls.Add(this.checkBoxBlockInserts);
            this.groupBoxScriptOptions.Controls.Add(this.checkBoxTableScript);
            this.helpTopicProvider.SetHelpFile(this.groupBoxScriptOptions, "");
            this.helpTopicProvider.SetHelpTopic(this.groupBoxScriptOptions, "");
            resources.ApplyResources(this.groupBoxScriptOptions, "groupBoxScriptOptions");
            this.groupBoxScriptOptions.Name = "groupBoxScriptOptions";
            // 
            // trlComboBoxEditSchema
            // 
            this.trlComboBoxEditSchema.DisplayType = Quest.Toad.GlobalizedProperties.TrlDisplayType.NameComment;
            this.helpTopicProvider.SetHelpFile(this.trlComboBoxEditSchema, "");
            this.helpTopicProvider.SetHelpTopic(this.trlComboBoxEditSchema, "");
            this.trlComboBoxEditSchema.IsPreExistedSelect = false;
            this.trlComboBoxEditSchema.LocalFilterinfo = null;
            resources.ApplyResources(this.trlComboBoxEditSchema, "trlComboBoxEditSchema");
            this.trlComboBoxEditSchema.Name = "trlComboBoxEditSchema";
            this.trlComboBoxEditSchema.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("trlComboBoxEditSchema.Properties.Buttons")))});
            this.trlComboBoxEditSchema.ShowRestrict = true;
            this.trlComboBoxEditSchema.TextChanged += new System.EventHandler(this.trlComboBoxEditSchema_TextChanged);
            // 
            // labelTB
            // 
            this.globalImageListManager.SetGlobalImages(this.labelTB, null);
            this.helpTopicProvider.SetHelpFile(this.labelTB, "");
            this.helpTopicProvider.SetHelpTopic(this.labelTB, "");
            resources.ApplyResources(this.labelTB, "labelTB");
            this.labelTB.Name = "labelTB";
            // 
            // labelExtra
            // 
            this.globalImageListManager.SetGlobalImages(this.labelExtra, null);
            this.helpTopicProvider.SetHelpFile(this.labelExtra, "");
            this.helpTopicProvider.SetHelpTopic(this.labelExtra, "");
            resources.ApplyResources(this.labelExtra, "labelExtra");
            this.labelExtra.Name = "labelExtra";
            // 
            // trlComboBoxEditTablespace
            // 
            this.trlComboBoxEditTablespace.DisplayType = Quest.Toad.GlobalizedProperties.TrlDisplayType.NameComment;
            this.helpTopicProvider.SetHelpFile(this.trlComboBoxEditTablespace, "");
            this.helpTopicProvider.SetHelpTopic(this.trlComboBoxEditTablespace, "");
            this.trlComboBoxEditTablespace.IsPreExistedSelect = false;
            this.trlComboBoxEditTablespace.LocalFilterinfo = null;
            resources.ApplyResources(this.trlComboBoxEditTablespace, "trlComboBoxEditTablespace");
            this.trlComboBoxEditTablespace.Name = "trlComboBoxEditTablespace";
            this.trlComboBoxEditTablespace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("trlComboBoxEditTablespace.Properties.Buttons")))});
            this.trlComboBoxEditTablespace.ShowRestrict = true;
            // 
            // spinEditBlockInsert
            // 
            resources.ApplyResources(this.spinEditBlockInsert, "spinEditBlockInsert");
            this.helpTopicProvider.SetHelpFile(this.spinEditBlockInsert, "");
            this.helpTopicProvider.SetHelpTopic(this.spinEditBlockInsert, "");
            this.spinEditBlockInsert.Name = "spinEditBlockInsert";
            this.spinEditBlockInsert.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBlockInsert.Properties.IsFloatValue = false;
            this.spinEditBlockInsert.Properties.Mask.EditMask = resources.GetString("spinEditBlockInsert.Properties.Mask.EditMask");
            this.spinEditBlockInsert.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditBlockInsert.Properties.Mask.MaskType")));
            this.spinEditBlockInsert.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spinEditBlockInsert.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // trlComboBoxEditExtra
            // 
            this.trlComboBoxEditExtra.DisplayType = Quest.Toad.GlobalizedProperties.TrlDisplayType.NameComment;
            this.helpTopicProvider.SetHelpFile(this.trlComboBoxEditExtra, "");
            this.helpTopicProvider.SetHelpTopic(this.trlComboBoxEditExtra, "");
            this.trlComboBoxEditExtra.IsPreExistedSelect = false;
            this.trlComboBoxEditExtra.LocalFilterinfo = null;
            resources.ApplyResources(this.trlComboBoxEditExtra, "trlComboBoxEditExtra");
            this.trlComboBoxEditExtra.Name = "trlComboBoxEditExtra";
            this.trlComboBoxEditExtra.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("trlComboBoxEditExtra.Properties.Buttons")))});
            this.trlComboBoxEditExtra.ShowRestrict = true;
            this.trlComboBoxEditExtra.TextChanged += new System.EventHandler(this.trlComboBoxEditExtra_TextChanged);
            // 
            // ceUpperKeywords
            // 
            this.helpTopicProvider.SetHelpFile(this.ceUpperKeywords, "");
            this.helpTopicProvider.SetHelpTopic(this.ceUpperKeywords, "");
            resources.ApplyResources(this.ceUpperKeywords, "ceUpperKeywords");
            this.ceUpperKeywords.Name = "ceUpperKeywords";
            this.ceUpperKeywords.Properties.Appearance.Options.UseFont = true;
            this.ceUpperKeywords.Properties.Caption = resources.GetString("ceUpperKeywords.Properties.Caption");
            this.ceUpperKeywords.CheckedChanged += new System.EventHandler(this.ceUpperKeywords_CheckedChanged);
            // 
            // ceOnlyQuoteWhenNeeded
            // 
            this.helpTopicProvider.SetHelpFile(this.ceOnlyQuoteWhenNeeded, "");
            this.helpTopicProvider.SetHelpTopic(this.ceOnlyQuoteWhenNeeded, "");
            resources.ApplyResources(this.ceOnlyQuoteWhenNeeded, "ceOnlyQuoteWhenNeeded");
            this.ceOnlyQuoteWhenNeeded.Name = "ceOnlyQuoteWhenNeeded";
            this.ceOnlyQuoteWhenNeeded.Properties.Appearance.Options.UseFont = true;
            this.ceOnlyQuoteWhenNeeded.Properties.Caption = resources.GetString("ceOnlyQuoteWhenNeeded.Properties.Caption");
            this.ceOnlyQuoteWhenNeeded.CheckedChanged += new System.EventHandler(this.ceOnlyQuoteWhenNeeded_CheckedChanged);
            // 
            // cbFullyQualify
            // 
            this.helpTopicProvider.SetHelpFile(this.cbFullyQualify, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFullyQualify, "");
            resources.ApplyResources(this.cbFullyQualify, "cbFullyQualify");
            this.cbFullyQualify.Name = "cbFullyQualify";
            this.cbFullyQualify.Properties.Appearance.Options.UseFont = true;
            this.cbFullyQualify.Properties.Caption = resources.GetString("cbFullyQualify.Properties.Caption");
            this.cbFullyQualify.CheckedChanged += new System.EventHandler(this.cbFullyQualify_CheckedChanged);
            // 
            // labelTable
            // 
            this.globalImageListManager.SetGlobalImages(this.labelTable, null);
            this.helpTopicProvider.SetHelpFile(this.labelTable, "");
            this.helpTopicProvider.SetHelpTopic(this.labelTable, "");
            resources.ApplyResources(this.labelTable, "labelTable");
            this.labelTable.Name = "labelTable";
            // 
            // labelSchema
            // 
            this.globalImageListManager.SetGlobalImages(this.labelSchema, null);
            this.helpTopicProvider.SetHelpFile(this.labelSchema, "");
            this.helpTopicProvider.SetHelpTopic(this.labelSchema, "");
            resources.ApplyResources(this.labelSchema, "labelSchema");
            this.labelSchema.Name = "labelSchema";
            // 
            // teTableName
            // 
            this.helpTopicProvider.SetHelpFile(this.teTableName, "");
            this.helpTopicProvider.SetHelpTopic(this.teTableName, "");
            resources.ApplyResources(this.teTableName, "teTableName");
            this.teTableName.Name = "teTableName";
            this.teTableName.TextChanged += new System.EventHandler(this.teTableName_TextChanged);
            // 
            // ceIdentityInsert
            // 
            this.helpTopicProvider.SetHelpFile(this.ceIdentityInsert, "");
            this.helpTopicProvider.SetHelpTopic(this.ceIdentityInsert, "");
            resources.ApplyResources(this.ceIdentityInsert, "ceIdentityInsert");
            this.ceIdentityInsert.Name = "ceIdentityInsert";
            this.ceIdentityInsert.Properties.Appearance.Options.UseFont = true;
            this.ceIdentityInsert.Properties.Caption = resources.GetString("ceIdentityInsert.Properties.Caption");
            this.ceIdentityInsert.CheckedChanged += new System.EventHandler(this.ceIdentityInsert_CheckedChanged);
            // 
            // checkBoxBlockInserts
            // 
            this.helpTopicProvider.SetHelpFile(this.checkBoxBlockInserts, "");
            this.helpTopicProvider.SetHelpTopic(this.checkBoxBlockInserts, "");
            resources.ApplyResources(this.checkBoxBlockInserts, "checkBoxBlockInserts");
            this.checkBoxBlockInserts.Name = "checkBoxBlockInserts";
            this.checkBoxBlockInserts.Properties.Appearance.Options.UseFont = true;
            this.checkBoxBlockInserts.Properties.Caption = resources.GetString("checkBoxBlockInserts.Properties.Caption");
            this.checkBoxBlockInserts.CheckedChanged += new System.EventHandler(this.checkBoxBlockInserts_CheckedChanged);
            // 
            // checkBoxTableScript
            // 
            this.helpTopicProvider.SetHelpFile(this.checkBoxTableScript, "");
            this.helpTopicProvider.SetHelpTopic(this.checkBoxTableScript, "");
            resources.ApplyResources(this.checkBoxTableScript, "checkBoxTableScript");
            this.checkBoxTableScript.Name = "checkBoxTableScript";
            this.checkBoxTableScript.Properties.Appearance.Options.UseFont = true;
            this.checkBoxTableScript.Properties.Caption = resources.GetString("checkBoxTableScript.Properties.Caption");
            this.checkBoxTableScript.CheckStateChanged += new System.EventHandler(this.checkBoxTableScript_CheckStateChanged);
            // 
            // groupBoxFileFormat
            // 
            this.groupBoxFileFormat.Controls.Add(this.teDecimalChar);
            this.groupBoxFileFormat.Controls.Add(this.label4);
            this.groupBoxFileFormat.Controls.Add(this.ceUseCurrentLocale);
            this.groupBoxFileFormat.Controls.Add(this.ceAppendDelimiter);
            this.groupBoxFileFormat.Controls.Add(this.ceIncludeSQL);
            this.groupBoxFileFormat.Controls.Add(this.ckResources);
            this.groupBoxFileFormat.Controls.Add(this.ceHeaderRow);
            this.groupBoxFileFormat.Controls.Add(this.pictureWidth);
            this.groupBoxFileFormat.Controls.Add(this.cbeEncoding);
            this.groupBoxFileFormat.Controls.Add(this.labelEncoding);
            this.groupBoxFileFormat.Controls.Add(this.labelFixed);
            this.groupBoxFileFormat.Controls.Add(this.spinEditFixed);
            this.groupBoxFileFormat.Controls.Add(this.cbFileFormat);
            this.groupBoxFileFormat.Controls.Add(this.labelRowsIncrement);
            this.groupBoxFileFormat.Controls.Add(this.spinEditRowsIncrement);
            this.groupBoxFileFormat.Controls.Add(this.ceAlwaysQuoteStrings);
            this.groupBoxFileFormat.Controls.Add(this.labelQuoteChar);
            this.groupBoxFileFormat.Controls.Add(this.labelColumnDelimiter);
            this.groupBoxFileFormat.Controls.Add(this.teQuoteChar);
            this.groupBoxFileFormat.Controls.Add(this.teDelimiter);
            this.helpTopicProvider.SetHelpFile(this.groupBoxFileFormat, "");
            this.helpTopicProvider.SetHelpTopic(this.groupBoxFileFormat, "");
            resources.ApplyResources(this.groupBoxFileFormat, "groupBoxFileFormat");
            this.groupBoxFileFormat.Name = "groupBoxFileFormat";
            // 
            // teDecimalChar
            // 
            resources.ApplyResources(this.teDecimalChar, "teDecimalChar");
            this.helpTopicProvider.SetHelpFile(this.teDecimalChar, "");
            this.helpTopicProvider.SetHelpTopic(this.teDecimalChar, "");
            this.teDecimalChar.Name = "teDecimalChar";
            this.teDecimalChar.Properties.MaxLength = 1;
            // 
            // label4
            // 
            this.globalImageListManager.SetGlobalImages(this.label4, null);
            this.helpTopicProvider.SetHelpFile(this.label4, "");
            this.helpTopicProvider.SetHelpTopic(this.label4, "");
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ceUseCurrentLocale
            // 
            this.helpTopicProvider.SetHelpFile(this.ceUseCurrentLocale, "");
            this.helpTopicProvider.SetHelpTopic(this.ceUseCurrentLocale, "");
            resources.ApplyResources(this.ceUseCurrentLocale, "ceUseCurrentLocale");
            this.ceUseCurrentLocale.Name = "ceUseCurrentLocale";
            this.ceUseCurrentLocale.Properties.Appearance.Options.UseFont = true;
            this.ceUseCurrentLocale.Properties.Caption = resources.GetString("ceUseCurrentLocale.Properties.Caption");
            this.ceUseCurrentLocale.CheckedChanged += new System.EventHandler(this.ceUseCurrentLocale_CheckedChanged);
            // 
            // ceAppendDelimiter
            // 
            this.helpTopicProvider.SetHelpFile(this.ceAppendDelimiter, "");
            this.helpTopicProvider.SetHelpTopic(this.ceAppendDelimiter, "");
            resources.ApplyResources(this.ceAppendDelimiter, "ceAppendDelimiter");
            this.ceAppendDelimiter.Name = "ceAppendDelimiter";
            this.ceAppendDelimiter.Properties.Appearance.Options.UseFont = true;
            this.ceAppendDelimiter.Properties.Caption = resources.GetString("ceAppendDelimiter.Properties.Caption");
            // 
            // ceIncludeSQL
            // 
            this.helpTopicProvider.SetHelpFile(this.ceIncludeSQL, "");
            this.helpTopicProvider.SetHelpTopic(this.ceIncludeSQL, "");
            resources.ApplyResources(this.ceIncludeSQL, "ceIncludeSQL");
            this.ceIncludeSQL.Name = "ceIncludeSQL";
            this.ceIncludeSQL.Properties.Appearance.Options.UseFont = true;
            this.ceIncludeSQL.Properties.Caption = resources.GetString("ceIncludeSQL.Properties.Caption");
            // 
            // ckResources
            // 
            resources.ApplyResources(this.ckResources, "ckResources");
            this.helpTopicProvider.SetHelpFile(this.ckResources, "");
            this.helpTopicProvider.SetHelpTopic(this.ckResources, "");
            this.ckResources.Name = "ckResources";
            this.ckResources.Properties.Caption = resources.GetString("ckResources.Properties.Caption");
            this.ckResources.CheckedChanged += new System.EventHandler(this.ckResources_CheckedChanged);
            // 
            // ceHeaderRow
            // 
            resources.ApplyResources(this.ceHeaderRow, "ceHeaderRow");
            this.helpTopicProvider.SetHelpFile(this.ceHeaderRow, "");
            this.helpTopicProvider.SetHelpTopic(this.ceHeaderRow, "");
            this.ceHeaderRow.Name = "ceHeaderRow";
            this.ceHeaderRow.Properties.Appearance.Options.UseFont = true;
            this.ceHeaderRow.Properties.Caption = resources.GetString("ceHeaderRow.Properties.Caption");
            this.ceHeaderRow.CheckedChanged += new System.EventHandler(this.ceHeaderRow_CheckStateChanged);
            // 
            // pictureWidth
            // 
            this.helpTopicProvider.SetHelpFile(this.pictureWidth, "");
            this.helpTopicProvider.SetHelpTopic(this.pictureWidth, "");
            resources.ApplyResources(this.pictureWidth, "pictureWidth");
            this.pictureWidth.Name = "pictureWidth";
            this.pictureWidth.TabStop = false;
            this.toolTip.SetToolTip(this.pictureWidth, resources.GetString("pictureWidth.ToolTip"));
            // 
            // cbeEncoding
            // 
            resources.ApplyResources(this.cbeEncoding, "cbeEncoding");
            this.helpTopicProvider.SetHelpFile(this.cbeEncoding, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeEncoding, "");
            this.cbeEncoding.Name = "cbeEncoding";
            this.cbeEncoding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeEncoding.Properties.Buttons")))});
            this.cbeEncoding.Properties.Items.AddRange(new object[] {
            resources.GetString("cbeEncoding.Properties.Items"),
            resources.GetString("cbeEncoding.Properties.Items1"),
            resources.GetString("cbeEncoding.Properties.Items2"),
            resources.GetString("cbeEncoding.Properties.Items3"),
            resources.GetString("cbeEncoding.Properties.Items4"),
            resources.GetString("cbeEncoding.Properties.Items5")});
            this.cbeEncoding.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelEncoding
            // 
            this.globalImageListManager.SetGlobalImages(this.labelEncoding, null);
            this.helpTopicProvider.SetHelpFile(this.labelEncoding, "");
            this.helpTopicProvider.SetHelpTopic(this.labelEncoding, "");
            resources.ApplyResources(this.labelEncoding, "labelEncoding");
            this.labelEncoding.Name = "labelEncoding";
            // 
            // labelFixed
            // 
            this.globalImageListManager.SetGlobalImages(this.labelFixed, null);
            this.helpTopicProvider.SetHelpFile(this.labelFixed, "");
            this.helpTopicProvider.SetHelpTopic(this.labelFixed, "");
            resources.ApplyResources(this.labelFixed, "labelFixed");
            this.labelFixed.Name = "labelFixed";
            this.toolTip.SetToolTip(this.labelFixed, resources.GetString("labelFixed.ToolTip"));
            // 
            // spinEditFixed
            // 
            resources.ApplyResources(this.spinEditFixed, "spinEditFixed");
            this.helpTopicProvider.SetHelpFile(this.spinEditFixed, "");
            this.helpTopicProvider.SetHelpTopic(this.spinEditFixed, "");
            this.spinEditFixed.Name = "spinEditFixed";
            this.spinEditFixed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditFixed.Properties.IsFloatValue = false;
            this.spinEditFixed.Properties.Mask.EditMask = resources.GetString("spinEditFixed.Properties.Mask.EditMask");
            this.spinEditFixed.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditFixed.Properties.Mask.MaskType")));
            this.spinEditFixed.ToolTipController = this.toolTip;
            this.spinEditFixed.EditValueChanged += new System.EventHandler(this.spinEditFixed_EditValueChanged);
            // 
            // cbFileFormat
            // 
            resources.ApplyResources(this.cbFileFormat, "cbFileFormat");
            this.helpTopicProvider.SetHelpFile(this.cbFileFormat, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFileFormat, "");
            this.cbFileFormat.Name = "cbFileFormat";
            this.cbFileFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFileFormat.Properties.Buttons")))});
            this.cbFileFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbFileFormat.SelectedIndexChanged += new System.EventHandler(this.cbFileFormat_SelectedIndexChanged);
            // 
            // labelRowsIncrement
            // 
            this.globalImageListManager.SetGlobalImages(this.labelRowsIncrement, null);
            this.helpTopicProvider.SetHelpFile(this.labelRowsIncrement, "");
            this.helpTopicProvider.SetHelpTopic(this.labelRowsIncrement, "");
            resources.ApplyResources(this.labelRowsIncrement, "labelRowsIncrement");
            this.labelRowsIncrement.Name = "labelRowsIncrement";
            this.toolTip.SetToolTip(this.labelRowsIncrement, resources.GetString("labelRowsIncrement.ToolTip"));
            // 
            // spinEditRowsIncrement
            // 
            resources.ApplyResources(this.spinEditRowsIncrement, "spinEditRowsIncrement");
            this.helpTopicProvider.SetHelpFile(this.spinEditRowsIncrement, "");
            this.helpTopicProvider.SetHelpTopic(this.spinEditRowsIncrement, "");
            this.spinEditRowsIncrement.Name = "spinEditRowsIncrement";
            this.spinEditRowsIncrement.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRowsIncrement.Properties.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditRowsIncrement.Properties.IsFloatValue = false;
            this.spinEditRowsIncrement.Properties.Mask.EditMask = resources.GetString("spinEditRowsIncrement.Properties.Mask.EditMask");
            this.spinEditRowsIncrement.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditRowsIncrement.Properties.Mask.MaskType")));
            this.spinEditRowsIncrement.ToolTipController = this.toolTip;
            this.spinEditRowsIncrement.EditValueChanged += new System.EventHandler(this.spinEditRowsIncrement_EditValueChanged);
            // 
            // ceAlwaysQuoteStrings
            // 
            resources.ApplyResources(this.ceAlwaysQuoteStrings, "ceAlwaysQuoteStrings");
            this.helpTopicProvider.SetHelpFile(this.ceAlwaysQuoteStrings, "");
            this.helpTopicProvider.SetHelpTopic(this.ceAlwaysQuoteStrings, "");
            this.ceAlwaysQuoteStrings.Name = "ceAlwaysQuoteStrings";
            this.ceAlwaysQuoteStrings.Properties.Appearance.Options.UseFont = true;
            this.ceAlwaysQuoteStrings.Properties.Caption = resources.GetString("ceAlwaysQuoteStrings.Properties.Caption");
            this.ceAlwaysQuoteStrings.CheckStateChanged += new System.EventHandler(this.ceAlwaysQuoteStrings_CheckStateChanged);
            // 
            // labelQuoteChar
            // 
            this.globalImageListManager.SetGlobalImages(this.labelQuoteChar, null);
            this.helpTopicProvider.SetHelpFile(this.labelQuoteChar, "");
            this.helpTopicProvider.SetHelpTopic(this.labelQuoteChar, "");
            resources.ApplyResources(this.labelQuoteChar, "labelQuoteChar");
            this.labelQuoteChar.Name = "labelQuoteChar";
            this.toolTip.SetTitle(this.labelQuoteChar, resources.GetString("labelQuoteChar.Title"));
            // 
            // labelColumnDelimiter
            // 
            this.globalImageListManager.SetGlobalImages(this.labelColumnDelimiter, null);
            this.helpTopicProvider.SetHelpFile(this.labelColumnDelimiter, "");
            this.helpTopicProvider.SetHelpTopic(this.labelColumnDelimiter, "");
            resources.ApplyResources(this.labelColumnDelimiter, "labelColumnDelimiter");
            this.labelColumnDelimiter.Name = "labelColumnDelimiter";
            // 
            // teQuoteChar
            // 
            resources.ApplyResources(this.teQuoteChar, "teQuoteChar");
            this.helpTopicProvider.SetHelpFile(this.teQuoteChar, "");
            this.helpTopicProvider.SetHelpTopic(this.teQuoteChar, "");
            this.teQuoteChar.Name = "teQuoteChar";
            this.teQuoteChar.Properties.MaxLength = 1;
            this.teQuoteChar.EditValueChanged += new System.EventHandler(this.teQuoteChar_EditValueChanged);
            this.teQuoteChar.Leave += new System.EventHandler(this.teQuoteChar_Leave);
            // 
            // teDelimiter
            // 
            resources.ApplyResources(this.teDelimiter, "teDelimiter");
            this.helpTopicProvider.SetHelpFile(this.teDelimiter, "");
            this.helpTopicProvider.SetHelpTopic(this.teDelimiter, "");
            this.teDelimiter.Name = "teDelimiter";
            this.teDelimiter.Properties.MaxLength = 1;
            this.teDelimiter.EditValueChanged += new System.EventHandler(this.teDelimiter_EditValueChanged);
            this.teDelimiter.Leave += new System.EventHandler(this.teDelimiter_Leave);
            // 
            // wizardPageSelect
            // 
            this.wizardPageSelect.Controls.Add(this.meTextList);
            this.wizardPageSelect.Controls.Add(this.beSQLQuery);
            this.wizardPageSelect.Controls.Add(this.cbParent);
            this.wizardPageSelect.Controls.Add(this.labelParent);
            this.wizardPageSelect.Controls.Add(this.gbExportCategory);
            this.wizardPageSelect.Controls.Add(this.clbChildren);
            this.wizardPageSelect.Controls.Add(this.labelChildren);
            resources.ApplyResources(this.wizardPageSelect, "wizardPageSelect");
            this.helpTopicProvider.SetHelpFile(this.wizardPageSelect, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageSelect, "Exporting_data.htm");
            this.wizardPageSelect.Name = "wizardPageSelect";
            this.wizardPageSelect.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageSelect_CloseFromNext);
            this.wizardPageSelect.ShowFromNext += new System.EventHandler(this.wizardPageSelect_ShowFromNext);
            // 
            // meTextList
            // 
            this.helpTopicProvider.SetHelpFile(this.meTextList, "");
            this.helpTopicProvider.SetHelpTopic(this.meTextList, "");
            resources.ApplyResources(this.meTextList, "meTextList");
            this.meTextList.Name = "meTextList";
            // 
            // beSQLQuery
            // 
            resources.ApplyResources(this.beSQLQuery, "beSQLQuery");
            this.helpTopicProvider.SetHelpFile(this.beSQLQuery, "");
            this.helpTopicProvider.SetHelpTopic(this.beSQLQuery, "");
            this.beSQLQuery.Name = "beSQLQuery";
            this.beSQLQuery.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beSQLQuery.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beSQLQuery_ButtonClick);
            this.beSQLQuery.Leave += new System.EventHandler(this.beSQLQuery_Leave);
            // 
            // cbParent
            // 
            this.helpTopicProvider.SetHelpFile(this.cbParent, "");
            this.helpTopicProvider.SetHelpTopic(this.cbParent, "");
            resources.ApplyResources(this.cbParent, "cbParent");
            this.cbParent.Name = "cbParent";
            this.cbParent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbParent.Properties.Buttons"))),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbParent.Properties.Buttons1")))});
            this.cbParent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbParent.ToolTipController = this.toolTip;
            this.cbParent.SelectedIndexChanged += new System.EventHandler(this.cbParent_SelectedIndexChanged);
            this.cbParent.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbParent_ButtonClick);
            // 
            // labelParent
            // 
            this.globalImageListManager.SetGlobalImages(this.labelParent, null);
            this.helpTopicProvider.SetHelpFile(this.labelParent, "");
            this.helpTopicProvider.SetHelpTopic(this.labelParent, "");
            resources.ApplyResources(this.labelParent, "labelParent");
            this.labelParent.Name = "labelParent";
            // 
            // gbExportCategory
            // 
            this.gbExportCategory.Controls.Add(this.ceSnapshot);
            this.gbExportCategory.Controls.Add(this.cePublicSyn);
            this.gbExportCategory.Controls.Add(this.ceSynonymsForUser);
            this.gbExportCategory.Controls.Add(this.ceSynonyms);
            this.gbExportCategory.Controls.Add(this.ceQryFile);
            this.gbExportCategory.Controls.Add(this.ceQuery);
            this.gbExportCategory.Controls.Add(this.ceTables);
            this.gbExportCategory.Controls.Add(this.ceTextList);
            this.gbExportCategory.Controls.Add(this.ceDatabases);
            this.gbExportCategory.Controls.Add(this.ceTablesForUser);
            this.gbExportCategory.Controls.Add(this.ceViews);
            this.gbExportCategory.Controls.Add(this.ceViewsForUser);
            this.helpTopicProvider.SetHelpFile(this.gbExportCategory, "");
            this.helpTopicProvider.SetHelpTopic(this.gbExportCategory, "");
            resources.ApplyResources(this.gbExportCategory, "gbExportCategory");
            this.gbExportCategory.Name = "gbExportCategory";
            // 
            // ceSnapshot
            // 
            this.helpTopicProvider.SetHelpFile(this.ceSnapshot, "");
            this.helpTopicProvider.SetHelpTopic(this.ceSnapshot, "");
            resources.ApplyResources(this.ceSnapshot, "ceSnapshot");
            this.ceSnapshot.Name = "ceSnapshot";
            this.ceSnapshot.Properties.Appearance.Options.UseFont = true;
            this.ceSnapshot.Properties.Caption = resources.GetString("ceSnapshot.Properties.Caption");
            this.ceSnapshot.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceSnapshot.Properties.RadioGroupIndex = 0;
            this.ceSnapshot.TabStop = false;
            this.ceSnapshot.CheckedChanged += new System.EventHandler(this.ceSnapshot_CheckedChanged);
            // 
            // cePublicSyn
            // 
            this.helpTopicProvider.SetHelpFile(this.cePublicSyn, "");
            this.helpTopicProvider.SetHelpTopic(this.cePublicSyn, "");
            resources.ApplyResources(this.cePublicSyn, "cePublicSyn");
            this.cePublicSyn.Name = "cePublicSyn";
            this.cePublicSyn.Properties.Appearance.Options.UseFont = true;
            this.cePublicSyn.Properties.Caption = resources.GetString("cePublicSyn.Properties.Caption");
            this.cePublicSyn.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.cePublicSyn.Properties.RadioGroupIndex = 0;
            this.cePublicSyn.TabStop = false;
            this.cePublicSyn.CheckedChanged += new System.EventHandler(this.cePublicSyn_CheckedChanged);
            // 
            // ceSynonymsForUser
            // 
            this.helpTopicProvider.SetHelpFile(this.ceSynonymsForUser, "");
            this.helpTopicProvider.SetHelpTopic(this.ceSynonymsForUser, "");
            resources.ApplyResources(this.ceSynonymsForUser, "ceSynonymsForUser");
            this.ceSynonymsForUser.Name = "ceSynonymsForUser";
            this.ceSynonymsForUser.Properties.Appearance.Options.UseFont = true;
            this.ceSynonymsForUser.Properties.Caption = resources.GetString("ceSynonymsForUser.Properties.Caption");
            this.ceSynonymsForUser.TabStop = false;
            // 
            // ceSynonyms
            // 
            this.helpTopicProvider.SetHelpFile(this.ceSynonyms, "");
            this.helpTopicProvider.SetHelpTopic(this.ceSynonyms, "");
            resources.ApplyResources(this.ceSynonyms, "ceSynonyms");
            this.ceSynonyms.Name = "ceSynonyms";
            this.ceSynonyms.Properties.Appearance.Options.UseFont = true;
            this.ceSynonyms.Properties.Caption = resources.GetString("ceSynonyms.Properties.Caption");
            this.ceSynonyms.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceSynonyms.Properties.RadioGroupIndex = 0;
            this.ceSynonyms.TabStop = false;
            this.ceSynonyms.CheckedChanged += new System.EventHandler(this.ceSynonyms_CheckedChanged);
            // 
            // ceQryFile
            // 
            this.helpTopicProvider.SetHelpFile(this.ceQryFile, "");
            this.helpTopicProvider.SetHelpTopic(this.ceQryFile, "");
            resources.ApplyResources(this.ceQryFile, "ceQryFile");
            this.ceQryFile.Name = "ceQryFile";
            this.ceQryFile.Properties.Appearance.Options.UseFont = true;
            this.ceQryFile.Properties.Caption = resources.GetString("ceQryFile.Properties.Caption");
            this.ceQryFile.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceQryFile.Properties.RadioGroupIndex = 0;
            this.ceQryFile.TabStop = false;
            this.ceQryFile.CheckedChanged += new System.EventHandler(this.ceQuery_CheckedChanged);
            // 
            // ceQuery
            // 
            this.helpTopicProvider.SetHelpFile(this.ceQuery, "");
            this.helpTopicProvider.SetHelpTopic(this.ceQuery, "");
            resources.ApplyResources(this.ceQuery, "ceQuery");
            this.ceQuery.Name = "ceQuery";
            this.ceQuery.Properties.Appearance.Options.UseFont = true;
            this.ceQuery.Properties.Caption = resources.GetString("ceQuery.Properties.Caption");
            this.ceQuery.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceQuery.Properties.RadioGroupIndex = 0;
            this.ceQuery.TabStop = false;
            this.ceQuery.CheckedChanged += new System.EventHandler(this.ceQuery_CheckedChanged);
            // 
            // ceTables
            // 
            resources.ApplyResources(this.ceTables, "ceTables");
            this.helpTopicProvider.SetHelpFile(this.ceTables, "");
            this.helpTopicProvider.SetHelpTopic(this.ceTables, "");
            this.ceTables.Name = "ceTables";
            this.ceTables.Properties.Appearance.Options.UseFont = true;
            this.ceTables.Properties.Caption = resources.GetString("ceTables.Properties.Caption");
            this.ceTables.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceTables.Properties.RadioGroupIndex = 0;
            this.ceTables.CheckedChanged += new System.EventHandler(this.ceTables_CheckedChanged);
            // 
            // ceTextList
            // 
            this.helpTopicProvider.SetHelpFile(this.ceTextList, "");
            this.helpTopicProvider.SetHelpTopic(this.ceTextList, "");
            resources.ApplyResources(this.ceTextList, "ceTextList");
            this.ceTextList.Name = "ceTextList";
            this.ceTextList.Properties.Appearance.Options.UseFont = true;
            this.ceTextList.Properties.Caption = resources.GetString("ceTextList.Properties.Caption");
            this.ceTextList.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceTextList.Properties.RadioGroupIndex = 0;
            this.ceTextList.TabStop = false;
            this.ceTextList.CheckedChanged += new System.EventHandler(this.ceTextList_CheckedChanged);
            // 
            // ceDatabases
            // 
            this.helpTopicProvider.SetHelpFile(this.ceDatabases, "");
            this.helpTopicProvider.SetHelpTopic(this.ceDatabases, "");
            resources.ApplyResources(this.ceDatabases, "ceDatabases");
            this.ceDatabases.Name = "ceDatabases";
            this.ceDatabases.Properties.Appearance.Options.UseFont = true;
            this.ceDatabases.Properties.Caption = resources.GetString("ceDatabases.Properties.Caption");
            this.ceDatabases.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceDatabases.Properties.RadioGroupIndex = 0;
            this.ceDatabases.TabStop = false;
            this.ceDatabases.CheckedChanged += new System.EventHandler(this.ceDatabases_CheckedChanged);
            // 
            // ceTablesForUser
            // 
            this.helpTopicProvider.SetHelpFile(this.ceTablesForUser, "");
            this.helpTopicProvider.SetHelpTopic(this.ceTablesForUser, "");
            resources.ApplyResources(this.ceTablesForUser, "ceTablesForUser");
            this.ceTablesForUser.Name = "ceTablesForUser";
            this.ceTablesForUser.Properties.Appearance.Options.UseFont = true;
            this.ceTablesForUser.Properties.Caption = resources.GetString("ceTablesForUser.Properties.Caption");
            this.ceTablesForUser.TabStop = false;
            this.ceTablesForUser.CheckedChanged += new System.EventHandler(this.ceDatabases_CheckedChanged);
            // 
            // ceViews
            // 
            this.helpTopicProvider.SetHelpFile(this.ceViews, "");
            this.helpTopicProvider.SetHelpTopic(this.ceViews, "");
            resources.ApplyResources(this.ceViews, "ceViews");
            this.ceViews.Name = "ceViews";
            this.ceViews.Properties.Appearance.Options.UseFont = true;
            this.ceViews.Properties.Caption = resources.GetString("ceViews.Properties.Caption");
            this.ceViews.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceViews.Properties.RadioGroupIndex = 0;
            this.ceViews.TabStop = false;
            this.ceViews.CheckedChanged += new System.EventHandler(this.ceViews_CheckedChanged);
            // 
            // ceViewsForUser
            // 
            this.helpTopicProvider.SetHelpFile(this.ceViewsForUser, "");
            this.helpTopicProvider.SetHelpTopic(this.ceViewsForUser, "");
            resources.ApplyResources(this.ceViewsForUser, "ceViewsForUser");
            this.ceViewsForUser.Name = "ceViewsForUser";
            this.ceViewsForUser.Properties.Appearance.Options.UseFont = true;
            this.ceViewsForUser.Properties.Caption = resources.GetString("ceViewsForUser.Properties.Caption");
            this.ceViewsForUser.TabStop = false;
            this.ceViewsForUser.CheckedChanged += new System.EventHandler(this.ceDatabases_CheckedChanged);
            // 
            // clbChildren
            // 
            this.clbChildren.CheckOnClick = true;
            this.helpTopicProvider.SetHelpFile(this.clbChildren, "");
            this.helpTopicProvider.SetHelpTopic(this.clbChildren, "");
            resources.ApplyResources(this.clbChildren, "clbChildren");
            this.clbChildren.Name = "clbChildren";
            this.barManagerExportWizard.SetPopupContextMenu(this.clbChildren, this.popupMenuTables);
            this.clbChildren.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbChildren_ItemCheck);
            // 
            // labelChildren
            // 
            this.globalImageListManager.SetGlobalImages(this.labelChildren, null);
            this.helpTopicProvider.SetHelpFile(this.labelChildren, "");
            this.helpTopicProvider.SetHelpTopic(this.labelChildren, "");
            resources.ApplyResources(this.labelChildren, "labelChildren");
            this.labelChildren.Name = "labelChildren";
            // 
            // barManagerExportWizard
            // 
            this.barManagerExportWizard.DockControls.Add(this.barDockControlTop);
            this.barManagerExportWizard.DockControls.Add(this.barDockControlBottom);
            this.barManagerExportWizard.DockControls.Add(this.barDockControlLeft);
            this.barManagerExportWizard.DockControls.Add(this.barDockControlRight);
            this.barManagerExportWizard.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManagerExportWizard, null);
            this.barManagerExportWizard.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSelectAllTables,
            this.barButtonItemUnselectAllTables,});
            this.barManagerExportWizard.MaxItemId = 4;
            this.barManagerExportWizard.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // popupMenuTables
            // 
            this.popupMenuTables.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSelectAllTables),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemUnselectAllTables)});
            this.popupMenuTables.Manager = this.barManagerExportWizard;
            this.popupMenuTables.Name = "popupMenuTables";
            // 
            // barButtonItemSelectAllTables
            // 
            resources.ApplyResources(this.barButtonItemSelectAllTables, "barButtonItemSelectAllTables");
            this.barButtonItemSelectAllTables.Id = 1;
            this.barButtonItemSelectAllTables.Name = "barButtonItemSelectAllTables";
            this.barButtonItemSelectAllTables.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSelectAllTables_ItemClick);
            // 
            // barButtonItemUnselectAllTables
            // 
            resources.ApplyResources(this.barButtonItemUnselectAllTables, "barButtonItemUnselectAllTables");
            this.barButtonItemUnselectAllTables.Id = 2;
            this.barButtonItemUnselectAllTables.Name = "barButtonItemUnselectAllTables";
            this.barButtonItemUnselectAllTables.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemUnselectAllTables_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // wizardExport
            // 
            this.wizardExport.Controls.Add(this.wizardPageSelect);
            this.wizardExport.Controls.Add(this.wizardPageAddExport);
            this.wizardExport.Controls.Add(this.wizardPageIntro);
            this.wizardExport.Controls.Add(this.wizardPageSaveAsTemplate);
            this.wizardExport.Controls.Add(this.wizardPageExecuteMacro);
            this.wizardExport.Controls.Add(this.wizardPageExcelOption);
            this.wizardExport.Controls.Add(this.wizardPageSharePointList);
            this.wizardExport.Controls.Add(this.wizardPageAccessOption);
            this.wizardExport.Controls.Add(this.wizardPageFileLocation);
            this.wizardExport.Controls.Add(this.wizardPageFieldsAdvanced);
            this.wizardExport.Controls.Add(this.wizardPageFileFormat);
            resources.ApplyResources(this.wizardExport, "wizardExport");
            this.helpTopicProvider.SetHelpFile(this.wizardExport, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardExport, "Exporting_data.htm");
            this.wizardExport.Name = "wizardExport";
            this.wizardExport.Pages.AddRange(new Quest.Toad.Controls.Wizard.WizardPage[] {
            this.wizardPageIntro,
            this.wizardPageAddExport,
            this.wizardPageSelect,
            this.wizardPageFileFormat,
            this.wizardPageFieldsAdvanced,
            this.wizardPageFileLocation,
            this.wizardPageAccessOption,
            this.wizardPageSharePointList,
            this.wizardPageExcelOption,
            this.wizardPageExecuteMacro,
            this.wizardPageSaveAsTemplate});
            // 
            // wizardPageAddExport
            // 
            this.wizardPageAddExport.Controls.Add(this.panel1);
            this.wizardPageAddExport.Controls.Add(this.panel2);
            resources.ApplyResources(this.wizardPageAddExport, "wizardPageAddExport");
            this.helpTopicProvider.SetHelpFile(this.wizardPageAddExport, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageAddExport, "");
            this.wizardPageAddExport.Name = "wizardPageAddExport";
            this.wizardPageAddExport.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageAddExport_CloseFromNext);
            this.wizardPageAddExport.ShowFromNext += new System.EventHandler(this.wizardPageAddExport_ShowFromNext);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.imageListBoxSelectedFiles);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Name = "panel1";
            // 
            // imageListBoxSelectedFiles
            // 
            resources.ApplyResources(this.imageListBoxSelectedFiles, "imageListBoxSelectedFiles");
            this.globalImageListManager.SetGlobalImages(this.imageListBoxSelectedFiles, null);
            this.helpTopicProvider.SetHelpFile(this.imageListBoxSelectedFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.imageListBoxSelectedFiles, "");
            this.imageListBoxSelectedFiles.ItemHeight = 18;
            this.imageListBoxSelectedFiles.Name = "imageListBoxSelectedFiles";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.globalImageListManager.SetGlobalImages(this.label3, null);
            this.helpTopicProvider.SetHelpFile(this.label3, "");
            this.helpTopicProvider.SetHelpTopic(this.label3, "");
            this.label3.Name = "label3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.simpleButtonEditExport);
            this.panel2.Controls.Add(this.simpleButtonAddFile);
            this.panel2.Controls.Add(this.simpleButtonRemoveExport);
            resources.ApplyResources(this.panel2, "panel2");
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Name = "panel2";
            // 
            // simpleButtonEditExport
            // 
            resources.ApplyResources(this.simpleButtonEditExport, "simpleButtonEditExport");
            this.globalImageListManager.SetGlobalImages(this.simpleButtonEditExport, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButtonEditExport, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButtonEditExport, "");
            this.simpleButtonEditExport.Name = "simpleButtonEditExport";
            this.simpleButtonEditExport.Click += new System.EventHandler(this.simpleButtonEditExport_Click);
            // 
            // simpleButtonAddFile
            // 
            resources.ApplyResources(this.simpleButtonAddFile, "simpleButtonAddFile");
            this.globalImageListManager.SetGlobalImages(this.simpleButtonAddFile, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButtonAddFile, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButtonAddFile, "");
            this.simpleButtonAddFile.Name = "simpleButtonAddFile";
            this.simpleButtonAddFile.Click += new System.EventHandler(this.simpleButtonAddFile_Click);
            // 
            // simpleButtonRemoveExport
            // 
            resources.ApplyResources(this.simpleButtonRemoveExport, "simpleButtonRemoveExport");
            this.globalImageListManager.SetGlobalImages(this.simpleButtonRemoveExport, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButtonRemoveExport, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButtonRemoveExport, "");
            this.simpleButtonRemoveExport.Name = "simpleButtonRemoveExport";
            this.simpleButtonRemoveExport.Click += new System.EventHandler(this.simpleButtonRemoveExport_Click);
            // 
            // wizardPageSaveAsTemplate
            // 
            this.wizardPageSaveAsTemplate.Controls.Add(this.saveTemplateControl1);
            resources.ApplyResources(this.wizardPageSaveAsTemplate, "wizardPageSaveAsTemplate");
            this.helpTopicProvider.SetHelpFile(this.wizardPageSaveAsTemplate, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageSaveAsTemplate, "");
            this.wizardPageSaveAsTemplate.Name = "wizardPageSaveAsTemplate";
            this.wizardPageSaveAsTemplate.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageSaveAsTemplate_CloseFromNext);
            this.wizardPageSaveAsTemplate.ShowFromNext += new System.EventHandler(this.wizardPageSaveAsTemplate_ShowFromNext);
            // 
            // saveTemplateControl1
            // 
            this.saveTemplateControl1.ExecuteCheck = false;
            this.helpTopicProvider.SetHelpFile(this.saveTemplateControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.saveTemplateControl1, "");
            resources.ApplyResources(this.saveTemplateControl1, "saveTemplateControl1");
            this.saveTemplateControl1.Name = "saveTemplateControl1";
            this.saveTemplateControl1.TemplateFileName = "File information";
            // 
            // wizardPageExecuteMacro
            // 
            this.wizardPageExecuteMacro.Controls.Add(this.groupControl2);
            this.wizardPageExecuteMacro.Controls.Add(this.groupControl1);
            resources.ApplyResources(this.wizardPageExecuteMacro, "wizardPageExecuteMacro");
            this.helpTopicProvider.SetHelpFile(this.wizardPageExecuteMacro, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageExecuteMacro, "");
            this.wizardPageExecuteMacro.Name = "wizardPageExecuteMacro";
            this.wizardPageExecuteMacro.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageExecuteMacro_CloseFromNext);
            this.wizardPageExecuteMacro.ShowFromNext += new System.EventHandler(this.wizardPageExecuteMacro_ShowFromNext);
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.macroListControl2);
            this.helpTopicProvider.SetHelpFile(this.groupControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl2, "");
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            this.helpTopicProvider.SetHelpFile(this.macroListControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.macroListControl2, "");
            resources.ApplyResources(this.macroListControl2, "macroListControl2");
            this.macroListControl2.Name = "macroListControl2";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.macroListControl1);
            this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            this.helpTopicProvider.SetHelpFile(this.macroListControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.macroListControl1, "");
            resources.ApplyResources(this.macroListControl1, "macroListControl1");
            this.macroListControl1.Name = "macroListControl1";
            // 
            // wizardPageExcelOption
            // 
            this.wizardPageExcelOption.Controls.Add(this.excelExportUserControl1);
            resources.ApplyResources(this.wizardPageExcelOption, "wizardPageExcelOption");
            this.helpTopicProvider.SetHelpFile(this.wizardPageExcelOption, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageExcelOption, "");
            this.wizardPageExcelOption.Name = "wizardPageExcelOption";
            this.wizardPageExcelOption.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageExcelOption_CloseFromNext);
            this.wizardPageExcelOption.ShowFromNext += new System.EventHandler(this.wizardPageExcelOption_ShowFromNext);
            this.wizardPageExcelOption.EnabledChanged += new System.EventHandler(this.wizardPageExcelOption_EnabledChanged);
            // 
            // excelExportUserControl1
            // 
            resources.ApplyResources(this.excelExportUserControl1, "excelExportUserControl1");
            this.excelExportUserControl1.EnableExcelInstance = true;
            this.excelExportUserControl1.ExcelInstanceOptions = null;
            this.helpTopicProvider.SetHelpFile(this.excelExportUserControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.excelExportUserControl1, "");
            this.excelExportUserControl1.HideExcelInstance = false;
            this.excelExportUserControl1.IsUsedByAutomation = false;
            this.excelExportUserControl1.Name = "excelExportUserControl1";
            // 
            // wizardPageSharePointList
            // 
            this.wizardPageSharePointList.Controls.Add(this.lbListWarning);
            this.wizardPageSharePointList.Controls.Add(this.ceRecreateList);
            this.wizardPageSharePointList.Controls.Add(this.cbeTemplate);
            this.wizardPageSharePointList.Controls.Add(this.lblTemplate);
            this.wizardPageSharePointList.Controls.Add(this.listBoxSharePointLists);
            this.wizardPageSharePointList.Controls.Add(this.ceTruncateData);
            this.wizardPageSharePointList.Controls.Add(this.lblListname);
            this.wizardPageSharePointList.Controls.Add(this.textEditListName);
            this.wizardPageSharePointList.Controls.Add(this.ceNewList);
            this.wizardPageSharePointList.Controls.Add(this.ceExistingList);
            resources.ApplyResources(this.wizardPageSharePointList, "wizardPageSharePointList");
            this.helpTopicProvider.SetHelpFile(this.wizardPageSharePointList, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageSharePointList, "");
            this.wizardPageSharePointList.Name = "wizardPageSharePointList";
            this.wizardPageSharePointList.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageSharePointList_CloseFromNext);
            this.wizardPageSharePointList.ShowFromNext += new System.EventHandler(this.wizardPageSharePointList_ShowFromNext);
            // 
            // lbListWarning
            // 
            this.lbListWarning.ForeColor = System.Drawing.Color.Red;
            this.globalImageListManager.SetGlobalImages(this.lbListWarning, null);
            this.helpTopicProvider.SetHelpFile(this.lbListWarning, "");
            this.helpTopicProvider.SetHelpTopic(this.lbListWarning, "");
            resources.ApplyResources(this.lbListWarning, "lbListWarning");
            this.lbListWarning.Name = "lbListWarning";
            // 
            // ceRecreateList
            // 
            resources.ApplyResources(this.ceRecreateList, "ceRecreateList");
            this.helpTopicProvider.SetHelpFile(this.ceRecreateList, "");
            this.helpTopicProvider.SetHelpTopic(this.ceRecreateList, "");
            this.ceRecreateList.Name = "ceRecreateList";
            this.ceRecreateList.Properties.Appearance.Options.UseFont = true;
            this.ceRecreateList.Properties.Caption = resources.GetString("ceRecreateList.Properties.Caption");
            this.ceRecreateList.CheckedChanged += new System.EventHandler(this.ceRecreateList_CheckedChanged);
            // 
            // cbeTemplate
            // 
            resources.ApplyResources(this.cbeTemplate, "cbeTemplate");
            this.helpTopicProvider.SetHelpFile(this.cbeTemplate, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeTemplate, "");
            this.cbeTemplate.Name = "cbeTemplate";
            this.cbeTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeTemplate.Properties.Buttons")))});
            this.cbeTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbeTemplate.TabStop = false;
            // 
            // lblTemplate
            // 
            this.globalImageListManager.SetGlobalImages(this.lblTemplate, null);
            this.helpTopicProvider.SetHelpFile(this.lblTemplate, "");
            this.helpTopicProvider.SetHelpTopic(this.lblTemplate, "");
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            this.lblTemplate.Name = "lblTemplate";
            // 
            // listBoxSharePointLists
            // 
            this.helpTopicProvider.SetHelpFile(this.listBoxSharePointLists, "");
            this.helpTopicProvider.SetHelpTopic(this.listBoxSharePointLists, "");
            resources.ApplyResources(this.listBoxSharePointLists, "listBoxSharePointLists");
            this.listBoxSharePointLists.Name = "listBoxSharePointLists";
            // 
            // ceTruncateData
            // 
            this.helpTopicProvider.SetHelpFile(this.ceTruncateData, "");
            this.helpTopicProvider.SetHelpTopic(this.ceTruncateData, "");
            resources.ApplyResources(this.ceTruncateData, "ceTruncateData");
            this.ceTruncateData.Name = "ceTruncateData";
            this.ceTruncateData.Properties.Appearance.Options.UseFont = true;
            this.ceTruncateData.Properties.Caption = resources.GetString("ceTruncateData.Properties.Caption");
            // 
            // lblListname
            // 
            this.globalImageListManager.SetGlobalImages(this.lblListname, null);
            this.helpTopicProvider.SetHelpFile(this.lblListname, "");
            this.helpTopicProvider.SetHelpTopic(this.lblListname, "");
            resources.ApplyResources(this.lblListname, "lblListname");
            this.lblListname.Name = "lblListname";
            // 
            // textEditListName
            // 
            this.helpTopicProvider.SetHelpFile(this.textEditListName, "");
            this.helpTopicProvider.SetHelpTopic(this.textEditListName, "");
            resources.ApplyResources(this.textEditListName, "textEditListName");
            this.textEditListName.MenuManager = this.barManagerExportWizard;
            this.textEditListName.Name = "textEditListName";
            this.textEditListName.EditValueChanged += new System.EventHandler(this.textEditListName_EditValueChanged);
            // 
            // ceNewList
            // 
            this.helpTopicProvider.SetHelpFile(this.ceNewList, "");
            this.helpTopicProvider.SetHelpTopic(this.ceNewList, "");
            resources.ApplyResources(this.ceNewList, "ceNewList");
            this.ceNewList.MenuManager = this.barManagerExportWizard;
            this.ceNewList.Name = "ceNewList";
            this.ceNewList.Properties.Caption = resources.GetString("ceNewList.Properties.Caption");
            this.ceNewList.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceNewList.Properties.RadioGroupIndex = 1;
            this.ceNewList.TabStop = false;
            this.ceNewList.CheckedChanged += new System.EventHandler(this.ceNewList_CheckedChanged);
            // 
            // ceExistingList
            // 
            this.helpTopicProvider.SetHelpFile(this.ceExistingList, "");
            this.helpTopicProvider.SetHelpTopic(this.ceExistingList, "");
            resources.ApplyResources(this.ceExistingList, "ceExistingList");
            this.ceExistingList.MenuManager = this.barManagerExportWizard;
            this.ceExistingList.Name = "ceExistingList";
            this.ceExistingList.Properties.Caption = resources.GetString("ceExistingList.Properties.Caption");
            this.ceExistingList.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceExistingList.Properties.RadioGroupIndex = 1;
            this.ceExistingList.TabStop = false;
            this.ceExistingList.CheckedChanged += new System.EventHandler(this.ceExistingList_CheckedChanged);
            // 
            // wizardPageAccessOption
            // 
            this.wizardPageAccessOption.Controls.Add(this.labelMsg);
            this.wizardPageAccessOption.Controls.Add(this.ceAccessRecreate);
            this.wizardPageAccessOption.Controls.Add(this.ceAccessTruncate);
            this.wizardPageAccessOption.Controls.Add(this.ceMutilpleAccessTables);
            this.wizardPageAccessOption.Controls.Add(this.label2);
            this.wizardPageAccessOption.Controls.Add(this.teAccessTableName);
            this.wizardPageAccessOption.Controls.Add(this.lbAccessTables);
            this.wizardPageAccessOption.Controls.Add(this.ceNewTable);
            this.wizardPageAccessOption.Controls.Add(this.ceExistingTable);
            this.wizardPageAccessOption.Controls.Add(this.beAccessFile);
            resources.ApplyResources(this.wizardPageAccessOption, "wizardPageAccessOption");
            this.helpTopicProvider.SetHelpFile(this.wizardPageAccessOption, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageAccessOption, "");
            this.wizardPageAccessOption.Name = "wizardPageAccessOption";
            this.wizardPageAccessOption.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageAccessOption_CloseFromNext);
            this.wizardPageAccessOption.ShowFromNext += new System.EventHandler(this.wizardPageAccessOption_ShowFromNext);
            // 
            // labelMsg
            // 
            this.labelMsg.ForeColor = System.Drawing.Color.Red;
            this.globalImageListManager.SetGlobalImages(this.labelMsg, null);
            this.helpTopicProvider.SetHelpFile(this.labelMsg, "");
            this.helpTopicProvider.SetHelpTopic(this.labelMsg, "");
            resources.ApplyResources(this.labelMsg, "labelMsg");
            this.labelMsg.Name = "labelMsg";
            // 
            // ceAccessRecreate
            // 
            resources.ApplyResources(this.ceAccessRecreate, "ceAccessRecreate");
            this.helpTopicProvider.SetHelpFile(this.ceAccessRecreate, "");
            this.helpTopicProvider.SetHelpTopic(this.ceAccessRecreate, "");
            this.ceAccessRecreate.Name = "ceAccessRecreate";
            this.ceAccessRecreate.Properties.Appearance.Options.UseFont = true;
            this.ceAccessRecreate.Properties.Caption = resources.GetString("ceAccessRecreate.Properties.Caption");
            this.ceAccessRecreate.CheckedChanged += new System.EventHandler(this.ceAccessRecreate_CheckedChanged);
            // 
            // ceAccessTruncate
            // 
            this.helpTopicProvider.SetHelpFile(this.ceAccessTruncate, "");
            this.helpTopicProvider.SetHelpTopic(this.ceAccessTruncate, "");
            resources.ApplyResources(this.ceAccessTruncate, "ceAccessTruncate");
            this.ceAccessTruncate.Name = "ceAccessTruncate";
            this.ceAccessTruncate.Properties.Appearance.Options.UseFont = true;
            this.ceAccessTruncate.Properties.Caption = resources.GetString("ceAccessTruncate.Properties.Caption");
            // 
            // ceMutilpleAccessTables
            // 
            this.helpTopicProvider.SetHelpFile(this.ceMutilpleAccessTables, "");
            this.helpTopicProvider.SetHelpTopic(this.ceMutilpleAccessTables, "");
            resources.ApplyResources(this.ceMutilpleAccessTables, "ceMutilpleAccessTables");
            this.ceMutilpleAccessTables.MenuManager = this.barManagerExportWizard;
            this.ceMutilpleAccessTables.Name = "ceMutilpleAccessTables";
            this.ceMutilpleAccessTables.Properties.Caption = resources.GetString("ceMutilpleAccessTables.Properties.Caption");
            this.ceMutilpleAccessTables.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceMutilpleAccessTables.Properties.RadioGroupIndex = 1;
            this.ceMutilpleAccessTables.TabStop = false;
            // 
            // label2
            // 
            this.globalImageListManager.SetGlobalImages(this.label2, null);
            this.helpTopicProvider.SetHelpFile(this.label2, "");
            this.helpTopicProvider.SetHelpTopic(this.label2, "");
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // teAccessTableName
            // 
            this.helpTopicProvider.SetHelpFile(this.teAccessTableName, "");
            this.helpTopicProvider.SetHelpTopic(this.teAccessTableName, "");
            resources.ApplyResources(this.teAccessTableName, "teAccessTableName");
            this.teAccessTableName.MenuManager = this.barManagerExportWizard;
            this.teAccessTableName.Name = "teAccessTableName";
            this.teAccessTableName.TextChanged += new System.EventHandler(this.teAccessTableName_TextChanged);
            // 
            // lbAccessTables
            // 
            this.helpTopicProvider.SetHelpFile(this.lbAccessTables, "");
            this.helpTopicProvider.SetHelpTopic(this.lbAccessTables, "");
            resources.ApplyResources(this.lbAccessTables, "lbAccessTables");
            this.lbAccessTables.Name = "lbAccessTables";
            // 
            // ceNewTable
            // 
            this.helpTopicProvider.SetHelpFile(this.ceNewTable, "");
            this.helpTopicProvider.SetHelpTopic(this.ceNewTable, "");
            resources.ApplyResources(this.ceNewTable, "ceNewTable");
            this.ceNewTable.MenuManager = this.barManagerExportWizard;
            this.ceNewTable.Name = "ceNewTable";
            this.ceNewTable.Properties.Caption = resources.GetString("ceNewTable.Properties.Caption");
            this.ceNewTable.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceNewTable.Properties.RadioGroupIndex = 1;
            this.ceNewTable.TabStop = false;
            this.ceNewTable.CheckedChanged += new System.EventHandler(this.ceNewTable_CheckedChanged);
            // 
            // ceExistingTable
            // 
            this.helpTopicProvider.SetHelpFile(this.ceExistingTable, "");
            this.helpTopicProvider.SetHelpTopic(this.ceExistingTable, "");
            resources.ApplyResources(this.ceExistingTable, "ceExistingTable");
            this.ceExistingTable.MenuManager = this.barManagerExportWizard;
            this.ceExistingTable.Name = "ceExistingTable";
            this.ceExistingTable.Properties.Caption = resources.GetString("ceExistingTable.Properties.Caption");
            this.ceExistingTable.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((DevExpress.XtraEditors.Controls.CheckStyles.Style1 | DevExpress.XtraEditors.Controls.CheckStyles.Style2) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style4) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style5) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style6) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style7)));
            this.ceExistingTable.Properties.RadioGroupIndex = 1;
            this.ceExistingTable.TabStop = false;
            // 
            // beAccessFile
            // 
            resources.ApplyResources(this.beAccessFile, "beAccessFile");
            this.helpTopicProvider.SetHelpFile(this.beAccessFile, "");
            this.helpTopicProvider.SetHelpTopic(this.beAccessFile, "");
            this.beAccessFile.Name = "beAccessFile";
            this.beAccessFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beAccessFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beAccessFile_ButtonClick);
            this.beAccessFile.TextChanged += new System.EventHandler(this.beAccessFile_TextChanged);
            // 
            // wizardPageFileLocation
            // 
            this.wizardPageFileLocation.Controls.Add(this.outputControl);
            this.wizardPageFileLocation.Controls.Add(this.teExampleFileName);
            this.wizardPageFileLocation.Controls.Add(this.lblExample);
            this.wizardPageFileLocation.Controls.Add(this.label1);
            this.wizardPageFileLocation.Controls.Add(this.radioGroupOutput);
            this.wizardPageFileLocation.Controls.Add(this.beFolderFileName);
            resources.ApplyResources(this.wizardPageFileLocation, "wizardPageFileLocation");
            this.helpTopicProvider.SetHelpFile(this.wizardPageFileLocation, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageFileLocation, "Exporting_data.htm");
            this.wizardPageFileLocation.Name = "wizardPageFileLocation";
            this.wizardPageFileLocation.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageFileLocation_CloseFromNext);
            this.wizardPageFileLocation.ShowFromNext += new System.EventHandler(this.wizardPageFileLocation_ShowFromNext);
            this.wizardPageFileLocation.CloseFromBack += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageFileLocation_CloseFromBack);
            // 
            // outputControl
            // 
            this.outputControl.EnabledFileOverwrite = true;
            this.helpTopicProvider.SetHelpFile(this.outputControl, "");
            this.helpTopicProvider.SetHelpTopic(this.outputControl, "");
            resources.ApplyResources(this.outputControl, "outputControl");
            this.outputControl.Name = "outputControl";
            this.outputControl.Leave += new System.EventHandler(this.outputControl_Leave);
            // 
            // teExampleFileName
            // 
            this.helpTopicProvider.SetHelpFile(this.teExampleFileName, "");
            this.helpTopicProvider.SetHelpTopic(this.teExampleFileName, "");
            resources.ApplyResources(this.teExampleFileName, "teExampleFileName");
            this.teExampleFileName.Name = "teExampleFileName";
            this.teExampleFileName.Properties.ReadOnly = true;
            this.teExampleFileName.EditValueChanged += new System.EventHandler(this.teExampleFileName_EditValueChanged);
            // 
            // lblExample
            // 
            this.globalImageListManager.SetGlobalImages(this.lblExample, null);
            this.helpTopicProvider.SetHelpFile(this.lblExample, "");
            this.helpTopicProvider.SetHelpTopic(this.lblExample, "");
            resources.ApplyResources(this.lblExample, "lblExample");
            this.lblExample.Name = "lblExample";
            // 
            // label1
            // 
            this.globalImageListManager.SetGlobalImages(this.label1, null);
            this.helpTopicProvider.SetHelpFile(this.label1, "");
            this.helpTopicProvider.SetHelpTopic(this.label1, "");
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioGroupOutput
            // 
            this.helpTopicProvider.SetHelpFile(this.radioGroupOutput, "");
            this.helpTopicProvider.SetHelpTopic(this.radioGroupOutput, "");
            resources.ApplyResources(this.radioGroupOutput, "radioGroupOutput");
            this.radioGroupOutput.Name = "radioGroupOutput";
            this.radioGroupOutput.Properties.Columns = 2;
            this.radioGroupOutput.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupOutput.Properties.Items"), resources.GetString("radioGroupOutput.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupOutput.Properties.Items2"), resources.GetString("radioGroupOutput.Properties.Items3"))});
            this.radioGroupOutput.SelectedIndexChanged += new System.EventHandler(this.radioGroupOutput_SelectedIndexChanged);
            // 
            // beFolderFileName
            // 
            resources.ApplyResources(this.beFolderFileName, "beFolderFileName");
            this.helpTopicProvider.SetHelpFile(this.beFolderFileName, "");
            this.helpTopicProvider.SetHelpTopic(this.beFolderFileName, "");
            this.beFolderFileName.Name = "beFolderFileName";
            this.beFolderFileName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beFolderFileName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFilename_ButtonClick);
            this.beFolderFileName.EditValueChanged += new System.EventHandler(this.beFolderFileName_EditValueChanged);
            this.beFolderFileName.TextChanged += new System.EventHandler(this.buttonEditFilename_TextChanged);
            this.beFolderFileName.Validating += new System.ComponentModel.CancelEventHandler(this.beFolderFileName_Validating);
            // 
            // wizardPageFieldsAdvanced
            // 
            this.wizardPageFieldsAdvanced.Controls.Add(this.panelCustomize);
            resources.ApplyResources(this.wizardPageFieldsAdvanced, "wizardPageFieldsAdvanced");
            this.helpTopicProvider.SetHelpFile(this.wizardPageFieldsAdvanced, "");
            this.helpTopicProvider.SetHelpTopic(this.wizardPageFieldsAdvanced, "");
            this.wizardPageFieldsAdvanced.Name = "wizardPageFieldsAdvanced";
            this.wizardPageFieldsAdvanced.Tag = "";
            this.wizardPageFieldsAdvanced.CloseFromNext += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageFieldsAdvanced_CloseFromNext);
            this.wizardPageFieldsAdvanced.ShowFromNext += new System.EventHandler(this.wizardPageFieldsAdvanced_ShowFromNext);
            this.wizardPageFieldsAdvanced.CloseFromBack += new Quest.Toad.Controls.Wizard.PageEventHandler(this.wizardPageFieldsAdvanced_CloseFromBack);
            // 
            // panelCustomize
            // 
            this.panelCustomize.Controls.Add(this.panelSubCustomize);
            resources.ApplyResources(this.panelCustomize, "panelCustomize");
            this.helpTopicProvider.SetHelpFile(this.panelCustomize, "");
            this.helpTopicProvider.SetHelpTopic(this.panelCustomize, "");
            this.panelCustomize.Name = "panelCustomize";
            // 
            // panelSubCustomize
            // 
            this.panelSubCustomize.Controls.Add(this.gridControl1);
            this.panelSubCustomize.Controls.Add(this.panelCustomizeHeader);
            resources.ApplyResources(this.panelSubCustomize, "panelSubCustomize");
            this.helpTopicProvider.SetHelpFile(this.panelSubCustomize, "");
            this.helpTopicProvider.SetHelpTopic(this.panelSubCustomize, "");
            this.panelSubCustomize.Name = "panelSubCustomize";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.helpTopicProvider.SetHelpFile(this.gridControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.gridControl1, "");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPopupContainerEditFormat,
            this.repositoryItemSpinEditFixedWidth,
            this.repositoryItemCheckEditIncluded});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcIncluded,
            this.gcColumnName,
            this.gcDataType,
            this.gcFormat,
            this.gcFixedWidth});
            this.globalImageListManager.SetGlobalImages(this.gridView1, null);
            this.gridView1.GridControl = this.gridControl1;
            resources.ApplyResources(this.gridView1, "gridView1");
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsDetail.AllowZoomDetail = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsDetail.SmartDetailExpand = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            // 
            // gcIncluded
            // 
            resources.ApplyResources(this.gcIncluded, "gcIncluded");
            this.gcIncluded.ColumnEdit = this.repositoryItemCheckEditIncluded;
            this.gcIncluded.FieldName = "IsIncluded";
            this.gcIncluded.MinWidth = 25;
            this.gcIncluded.Name = "gcIncluded";
            this.gcIncluded.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gcIncluded.OptionsColumn.AllowMove = false;
            this.gcIncluded.OptionsColumn.AllowSize = false;
            this.gcIncluded.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcIncluded.OptionsColumn.FixedWidth = true;
            this.gcIncluded.OptionsColumn.ShowInCustomizationForm = false;
            this.gcIncluded.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEditIncluded
            // 
            resources.ApplyResources(this.repositoryItemCheckEditIncluded, "repositoryItemCheckEditIncluded");
            this.globalImageListManager.SetGlobalImages(this.repositoryItemCheckEditIncluded, null);
            this.repositoryItemCheckEditIncluded.Name = "repositoryItemCheckEditIncluded";
            // 
            // gcColumnName
            // 
            resources.ApplyResources(this.gcColumnName, "gcColumnName");
            this.gcColumnName.FieldName = "ColumnName";
            this.gcColumnName.MinWidth = 75;
            this.gcColumnName.Name = "gcColumnName";
            this.gcColumnName.OptionsColumn.AllowEdit = false;
            this.gcColumnName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gcColumnName.OptionsColumn.AllowMove = false;
            this.gcColumnName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcColumnName.OptionsColumn.ReadOnly = true;
            this.gcColumnName.OptionsColumn.ShowInCustomizationForm = false;
            this.gcColumnName.OptionsFilter.AllowFilter = false;
            // 
            // gcDataType
            // 
            resources.ApplyResources(this.gcDataType, "gcDataType");
            this.gcDataType.FieldName = "DataType";
            this.gcDataType.MinWidth = 75;
            this.gcDataType.Name = "gcDataType";
            this.gcDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gcDataType.OptionsColumn.AllowMove = false;
            this.gcDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcDataType.OptionsColumn.ShowInCustomizationForm = false;
            this.gcDataType.OptionsFilter.AllowFilter = false;
            this.gcDataType.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // gcFormat
            // 
            resources.ApplyResources(this.gcFormat, "gcFormat");
            this.gcFormat.ColumnEdit = this.repositoryItemPopupContainerEditFormat;
            this.gcFormat.FieldName = "FormatString";
            this.gcFormat.MinWidth = 75;
            this.gcFormat.Name = "gcFormat";
            // 
            // repositoryItemPopupContainerEditFormat
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEditFormat, "repositoryItemPopupContainerEditFormat");
            this.repositoryItemPopupContainerEditFormat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemPopupContainerEditFormat.CloseOnOuterMouseClick = false;
            this.repositoryItemPopupContainerEditFormat.Name = "repositoryItemPopupContainerEditFormat";
            this.repositoryItemPopupContainerEditFormat.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryItemPopupContainerEditFormat_QueryPopUp);
            // 
            // gcFixedWidth
            // 
            resources.ApplyResources(this.gcFixedWidth, "gcFixedWidth");
            this.gcFixedWidth.ColumnEdit = this.repositoryItemSpinEditFixedWidth;
            this.gcFixedWidth.FieldName = "FixedWidth";
            this.gcFixedWidth.MinWidth = 75;
            this.gcFixedWidth.Name = "gcFixedWidth";
            this.gcFixedWidth.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gcFixedWidth.OptionsColumn.AllowMove = false;
            this.gcFixedWidth.OptionsColumn.AllowSize = false;
            this.gcFixedWidth.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcFixedWidth.OptionsColumn.ShowInCustomizationForm = false;
            this.gcFixedWidth.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemSpinEditFixedWidth
            // 
            resources.ApplyResources(this.repositoryItemSpinEditFixedWidth, "repositoryItemSpinEditFixedWidth");
            this.repositoryItemSpinEditFixedWidth.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditFixedWidth.Name = "repositoryItemSpinEditFixedWidth";
            this.repositoryItemSpinEditFixedWidth.ValidateOnEnterKey = true;
            // 
            // panelCustomizeHeader
            // 
            this.panelCustomizeHeader.Controls.Add(this.cbeObject);
            this.panelCustomizeHeader.Controls.Add(this.labelObject);
            resources.ApplyResources(this.panelCustomizeHeader, "panelCustomizeHeader");
            this.helpTopicProvider.SetHelpFile(this.panelCustomizeHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.panelCustomizeHeader, "");
            this.panelCustomizeHeader.Name = "panelCustomizeHeader";
            // 
            // cbeObject
            // 
            resources.ApplyResources(this.cbeObject, "cbeObject");
            this.helpTopicProvider.SetHelpFile(this.cbeObject, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeObject, "");
            this.cbeObject.MenuManager = this.barManagerExportWizard;
            this.cbeObject.Name = "cbeObject";
            this.cbeObject.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeObject.Properties.Buttons")))});
            this.cbeObject.Properties.HotTrackItems = false;
            this.cbeObject.Properties.NullText = resources.GetString("cbeObject.Properties.NullText");
            this.cbeObject.Properties.ValidateOnEnterKey = true;
            this.cbeObject.SelectedIndexChanged += new System.EventHandler(this.cbeObject_SelectedIndexChanged);
            this.cbeObject.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.cbeObject_QueryPopUp);
            // 
            // labelObject
            // 
            resources.ApplyResources(this.labelObject, "labelObject");
            this.globalImageListManager.SetGlobalImages(this.labelObject, null);
            this.helpTopicProvider.SetHelpFile(this.labelObject, "");
            this.helpTopicProvider.SetHelpTopic(this.labelObject, "");
            this.labelObject.Name = "labelObject";
            this.toolTip.SetToolTip(this.labelObject, resources.GetString("labelObject.ToolTip"));
            // 
            // ExportWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wizardExport);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Exporting_data.htm");
            this.KeyPreview = true;
            this.Name = "ExportWizard";
            this.Load += new System.EventHandler(this.ExportWizard_Load);
            this.Shown += new System.EventHandler(this.ExportWizard_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxImportExport)).EndInit();
            this.wizardPageFileFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxScriptOptions)).EndInit();
            this.groupBoxScriptOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditSchema.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditTablespace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBlockInsert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trlComboBoxEditExtra.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceUpperKeywords.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOnlyQuoteWhenNeeded.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFullyQualify.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTableName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIdentityInsert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxBlockInserts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxTableScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFileFormat)).EndInit();
            this.groupBoxFileFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teDecimalChar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceUseCurrentLocale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAppendDelimiter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIncludeSQL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckResources.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceHeaderRow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeEncoding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFixed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRowsIncrement.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAlwaysQuoteStrings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teQuoteChar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDelimiter.Properties)).EndInit();
            this.wizardPageSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beSQLQuery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbExportCategory)).EndInit();
            this.gbExportCategory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceSnapshot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePublicSyn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSynonymsForUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSynonyms.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceQryFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceQuery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTables.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDatabases.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTablesForUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceViews.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceViewsForUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clbChildren)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerExportWizard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.wizardExport.ResumeLayout(false);
            this.wizardPageAddExport.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxSelectedFiles)).EndInit();
            this.panel2.ResumeLayout(false);
            this.wizardPageSaveAsTemplate.ResumeLayout(false);
            this.wizardPageExecuteMacro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.wizardPageExcelOption.ResumeLayout(false);
            this.wizardPageExcelOption.PerformLayout();
            this.wizardPageSharePointList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceRecreateList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxSharePointLists)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTruncateData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditListName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNewList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExistingList.Properties)).EndInit();
            this.wizardPageAccessOption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceAccessRecreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAccessTruncate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceMutilpleAccessTables.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAccessTableName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbAccessTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNewTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExistingTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAccessFile.Properties)).EndInit();
            this.wizardPageFileLocation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teExampleFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupOutput.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFolderFileName.Properties)).EndInit();
            this.wizardPageFieldsAdvanced.ResumeLayout(false);
            this.panelCustomize.ResumeLayout(false);
            this.panelSubCustomize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditIncluded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEditFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFixedWidth)).EndInit();
            this.panelCustomizeHeader.ResumeLayout(false);
            this.panelCustomizeHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeObject.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
