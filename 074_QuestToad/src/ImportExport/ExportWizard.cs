/*
 * Runs a multi-page export wizard dialog and the static entry points that open it. Each entry
 * point builds the form with the constructor that matches its data source: none, a grid DataView,
 * a FastTable, a list of object references, or a template file with a connection. It then shows
 * the dialog modally. When the dialog closes with OK and the execute box still checked, the entry
 * point reads the XML property, which is generated from the current control state, and passes it
 * to a new ExportEngine that runs the export. The source-specific constructors call
 * InitializeCurrentExport before filling currentExport and start on the file format page. The
 * template constructor instead calls LoadXml and then InitializePages. The file page handlers
 * depend on both connection and currentExport being set, and close the dialog with Abort when
 * there is no connection.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Doe.Components;
using Quest.Toad.Trl;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.ImportExport
{
    public sealed partial class ExportWizard : BaseDialogForm
    {
        /// <summary>
        /// Managed cleanup runs only when disposing is true; on the finalizer path only the base
        /// class is called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The 'as' cast yields null both when schemeTrl is null and when it does not
                // implement ITrlUpdate, so the single null check covers both cases.
                ITrlUpdate tu = schemeTrl as ITrlUpdate;
                if (tu != null)
                {
                    // A new delegate with the same target and method compares equal to the one
                    // added earlier, so this removes that subscription and the object stops
                    // holding a reference to this form.
                    tu.Updated -= new EventHandler(ExportWizard_Updated_Tables);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class is disposed last, after this form's own handlers and components are
            // released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the FastTable constructor clears this flag, alongside disabling the save checkbox
        /// and the add-file button.
        /// </summary>
        private bool enableSavingTemplate = true;

        /// <summary>
        /// Shared settings object taken from the class's single Instance, not a per-dialog copy.
        /// </summary>
        private ImportExportSettings settings = ImportExportSettings.Instance;
        private bool checkFileExists = true;
        private bool redoObjectList = true;
        /// <summary>
        /// Localized "(Default)" text, looked up once for each form instance.
        /// </summary>
        private string defaultStr = Global.GetString(typeof(ExportWizard), "(Default)");
        /// <summary>
        /// All export definitions held by the wizard. The parameterless constructor, and the
        /// template constructor when the file is missing, create it empty.
        /// </summary>
        private List<ExportData> exportList;
        /// <summary>
        /// The export being edited by the wizard pages. The file page handlers dereference it
        /// without a null check, so it must be set before those pages show.
        /// </summary>
        private ExportData currentExport;
        private bool fileNameWasAuto;
        private string fileExtension;
        /// <summary>
        /// Captured once at construction. Later changes to the global current connection do not
        /// update this field, and a null value makes the file pages abort the dialog.
        /// </summary>
        private Connection connection;
        /// <summary>
        /// Dispose detaches this form's Updated handler from this object when it supports
        /// ITrlUpdate.
        /// </summary>
        private Quest.Toad.Trl.ITrl schemeTrl;
        private string fileFilter;
        private bool updating;
        /// <summary>
        /// Only the template constructor sets this field and the automation flag. The
        /// AutomationOutputFile getter saves the template before returning the name.
        /// </summary>
        private string automationOutputFile;
        private bool automation;
        private string defaultDatabase;
        /// <summary>
        /// Starts empty. ExportForAutomation returns this value after the dialog closes with OK.
        /// </summary>
        private string savedTemplateName = string.Empty;
        private Point saveLocationLabel;
        private Point saveLocationEdit;
        private string currentfile = string.Empty;
        /// <summary>
        /// Backing field for UnderlyingQuery; it is only stored and returned.
        /// </summary>
        private string query;
        /// <summary>
        /// While false, entering the file page going forward clears currentExport.FileName. A
        /// loaded template keeps its file name.
        /// </summary>
        private bool loadedFromXml;
        private bool isXQuery;
        /// <summary>
        /// Public fully qualified assembly names, each made of name, version, culture and public
        /// key token, in groups of three per major version. This is the form accepted when loading
        /// an assembly by name.
        /// </summary>
        public const string ExcelAssembly2010 = "Microsoft.Office.Interop.Excel, Version=14.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string OfficeAssembly2010 = "office, Version=14.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string VBEAssembly2010 = "Microsoft.Vbe.Interop, Version=14.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string ExcelAssembly2007 = "Microsoft.Office.Interop.Excel, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string OfficeAssembly2007 = "office, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string VBEAssembly2007 = "Microsoft.Vbe.Interop, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string ExcelAssembly2003 = "Microsoft.Office.Interop.Excel, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string OfficeAssembly2003 = "office, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string VBEAssembly2003 = "Microsoft.Vbe.Interop, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        public const string ExcelAssembly2002 = "Microsoft.Office.Interop.Excel, Version=10.0.4504.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        public const string OfficeAssembly2002 = "office, Version=10.0.4504.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
        public const string VBEAssembly2002 = "Microsoft.Vbe.Interop, Version=10.0.4504.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        /// <summary>
        /// These integers equal the major Version field in the matching groups of names above.
        /// </summary>
        public const int ExcelMajorVersion2007 = 12;
        public const int ExcelMajorVersion2003 = 11;
        public const string ExportNameLocation = "ExportNameLocation";
        /// <summary>
        /// Decimal separator of the culture current when the form is built, for example "." under
        /// en-US and "," under de-DE. It does not follow later culture changes.
        /// </summary>
        private string currentDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        /// <summary>
        /// The field is readonly, but only the reference is fixed; entries can still be added and
        /// removed.
        /// </summary>
        private readonly Dictionary<string, List<string>> _macroCache = new Dictionary<string, List<string>>();

        /// <summary>
        /// The controls below are created by InitializeComponent, so every constructor calls it
        /// before touching any of them.
        /// </summary>
        private CheckEdit ceQryFile;
        private Label labelTB;
        private TrlComboBoxEdit trlComboBoxEditTablespace;
        private TrlComboBoxEdit trlComboBoxEditExtra;
        private TrlComboBoxEdit trlComboBoxEditSchema;
        private ExcelExportUserControl excelExportUserControl1;
        private GroupControl groupBoxImportExport;
        private IContainer components;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageIntro;
        private GroupControl groupBoxFileFormat;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageSelect;
        private Quest.Toad.Controls.Wizard.Wizard wizardExport;
        private TextEdit teQuoteChar;
        private TextEdit teDelimiter;
        private CheckEdit ceAlwaysQuoteStrings;
        private PopupMenu popupMenuTables;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem barButtonItemSelectAllTables;
        private BarButtonItem barButtonItemUnselectAllTables;
        private ComboBoxEdit cbFileFormat;
        private Label labelQuoteChar;
        private Label labelColumnDelimiter;
        private BarManager barManagerExportWizard;
        private GroupControl groupBoxScriptOptions;
        /// <summary>
        /// The list constructor shows this checked list and hides meTextList, then swaps the two
        /// when a QUERY item is present.
        /// </summary>
        private CheckedListBoxControl clbChildren;
        private TextEdit teTableName;
        private Quest.Toad.Controls.ToadSpinEdit spinEditFixed;
        private Label labelFixed;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageFileFormat;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageFileLocation;
        private RadioGroup radioGroupOutput;
        private ButtonEdit beFolderFileName;
        private Label labelRowsIncrement;
        private Quest.Toad.Controls.ToadSpinEdit spinEditRowsIncrement;
        private Label labelTable;
        private Label labelSchema;
        private Label labelParent;
        private Label label1;
        private ComboBoxEdit cbeEncoding;
        private Label labelEncoding;
        private CheckEdit checkBoxBlockInserts;
        private CheckEdit checkBoxTableScript;
        private CheckEdit cbFullyQualify;
        private Quest.Toad.Controls.ToadSpinEdit spinEditBlockInsert;
        private Panel panelCustomize;
        private Label labelObject;
        private Panel panelSubCustomize;
        private GridControl gridControl1;
        private GridView gridView1;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEditFormat;
        private GridColumn gcDataType;
        private GridColumn gcColumnName;
        private GridColumn gcFixedWidth;
        private RepositoryItemSpinEdit repositoryItemSpinEditFixedWidth;
        private GridColumn gcIncluded;
        private RepositoryItemCheckEdit repositoryItemCheckEditIncluded;
        private Panel panelCustomizeHeader;
        private GridColumn gcFormat;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageFieldsAdvanced;
        private ImageComboBoxEdit cbeObject;
        private PictureBox pictureWidth;
        private CheckEdit ceViewsForUser;
        private CheckEdit ceTablesForUser;
        private CheckEdit ceDatabases;
        private CheckEdit ceViews;
        private CheckEdit ceTables;
        private GroupControl gbExportCategory;
        private CheckEdit ceIdentityInsert;
        private ComboBoxEdit cbParent;
        private Label labelExtra;
        private CheckEdit ceTextList;
        private CheckEdit ceOnlyQuoteWhenNeeded;
        private CheckEdit ceUpperKeywords;
        private Label lblExample;
        private TextEdit teExampleFileName;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageExcelOption;
        private CheckEdit ceQuery;
        private ButtonEdit beSQLQuery;
        private FileOverwriteControl outputControl;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageSaveAsTemplate;
        private SaveTemplateControl saveTemplateControl1;
        private Label labelChildren;
        private CheckEdit ceHeaderRow;
        private RichTextBox meTextList;
        private CheckEdit ckResources;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageAccessOption;
        private ButtonEdit beAccessFile;
        private CheckEdit ceNewTable;
        private CheckEdit ceExistingTable;
        private CheckEdit ceMutilpleAccessTables;
        private Label label2;
        private TextEdit teAccessTableName;
        private ListBoxControl lbAccessTables;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageExecuteMacro;
        private GroupControl groupControl2;
        private GroupControl groupControl1;
        private MacroListControl macroListControl2;
        private MacroListControl macroListControl1;
        private CheckEdit ceAccessRecreate;
        private CheckEdit ceAccessTruncate;
        private Label labelMsg;
        private CheckEdit ceSynonyms;
        private CheckEdit ceSynonymsForUser;
        private CheckEdit cePublicSyn;
        private CheckEdit ceIncludeSQL;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageAddExport;
        private SimpleButton simpleButtonRemoveExport;
        private ImageListBoxControl imageListBoxSelectedFiles;
        private SimpleButton simpleButtonEditExport;
        private SimpleButton simpleButtonAddFile;
        private Panel panel1;
        private Label label3;
        private Panel panel2;
        private CheckEdit ceAppendDelimiter;
        private CheckEdit ceUseCurrentLocale;
        private TextEdit teDecimalChar;
        private Label label4;
        private Quest.Toad.Controls.Wizard.WizardPage wizardPageSharePointList;
        private CheckEdit ceNewList;
        private CheckEdit ceExistingList;
        private Label lblTemplate;
        private ListBoxControl listBoxSharePointLists;
        private CheckEdit ceTruncateData;
        private Label lblListname;
        private TextEdit textEditListName;
        private ComboBoxEdit cbeTemplate;
        private CheckEdit ceRecreateList;
        private Label lbListWarning;
        private CheckEdit ceSnapshot;

        // constructor w/o parameters
        public ExportWizard()
        {
            // Must come first, because the lines that follow use designer-created controls.
            InitializeComponent();

            cbeObject.Properties.SmallImages = Global.ImageList;

            // Unlike the other source constructors, this one creates no currentExport. Only
            // exportList is set up, empty.
            connection = Global.CurrentConnection;
            exportList = new List<ExportData>();
            // Hides the import/automate choice and switches the save control to its export
            // behaviour.
            saveTemplateControl1.rdImportOrAutomate.Visible = false;
            saveTemplateControl1.UseForExport = true;
        }

        // Constructor for data viewer grid output
        public ExportWizard(System.Data.DataView view)
        {
            InitializeComponent();

            connection = Global.CurrentConnection;
            // Creates currentExport, which must exist before the view is attached to it on the
            // next line.
            InitializeCurrentExport();
            // Because DataViewObject is now non-null, wizardPageFile_ShowFromNext disables the
            // Back button, so the user cannot leave the file pages.
            currentExport.DataViewObject = view;
            // The data is already chosen, so the wizard skips the intro and object selection pages
            // and opens on the file format page.
            this.wizardExport.StartPageIndex = this.wizardExport.Pages.IndexOf(this.wizardPageFileFormat);

            // Runs after the data source is attached, so the pages are prepared with it.
            InitializePages();
        }

        // constructor for fasttable output
        public ExportWizard(Quest.FastData.FastTable fastTable)
        {
            InitializeComponent();

            connection = Global.CurrentConnection;
            // Saving a template and adding more files are disabled for a FastTable source, both in
            // the controls and through enableSavingTemplate.
            saveTemplateControl1.ceSave.Checked = false;
            saveTemplateControl1.ceSave.Enabled = false;
            simpleButtonAddFile.Enabled = false;
            enableSavingTemplate = false;
            InitializeCurrentExport();
            currentExport.FastTableObject = fastTable;
            this.wizardExport.StartPageIndex = this.wizardExport.Pages.IndexOf(this.wizardPageFileFormat);

            InitializePages();
        }

        // constructor for a list of objects to export
        public ExportWizard(Quest.Toad.Trl.ITrl[] tableList)
        {
            InitializeComponent();

            connection = Global.CurrentConnection;
            // Default display is the object checklist; a QUERY item later switches to the text
            // list.
            clbChildren.Visible = true;
            meTextList.Visible = false;

            InitializeCurrentExport();

            // Each reference is classified by the upper-cased type from TrlParser, so the match
            // ignores case. For example, "clonetable" becomes "CLONETABLE" and checks ceTables.
            // Items with any other type are not added to TrlList, and repeated items are added
            // once per occurrence.
            foreach (ITrl trl in tableList)
            {
                TrlParser tp = new TrlParser(trl);

                switch (tp.Type.ToUpper())
                {
                    case "TABLE":
                    case "CLONETABLE":
                        ceTables.Checked = true;
                        this.currentExport.TrlList.Add(trl);
                        break;
                    case "VIEW":
                        ceViews.Checked = true;
                        this.currentExport.TrlList.Add(trl);
                        break;

                    case "SNAPSHOT":
                        ceSnapshot.Checked = true;
                        this.currentExport.TrlList.Add(trl);
                        break;

                    // Datasets fall under the tables category, the same checkbox as TABLE.
                    case "DATASET":
                        ceTables.Checked = true;
                        this.currentExport.TrlList.Add(trl);
                        break;
                    // These five types share the synonyms category checkbox.
                    case "SYNONYM":
                    case "PUBLICSYNONYM":
                    case "ALIAS":
                    case "NICKNAME":
                    case "MQTABLE":
                        ceSynonyms.Checked = true;
                        this.currentExport.TrlList.Add(trl);
                        break;
                    // Later items never set the visibility back. A list such as {table, query,
                    // view} therefore ends with the text list shown and ceTables, ceQuery and
                    // ceViews all checked.
                    case "QUERY":
                        ceQuery.Checked = true;
                        clbChildren.Visible = false;
                        meTextList.Visible = true;
                        this.currentExport.TrlList.Add(trl);
                        break;
                    default:
                        break;
                }
            }

            // As in the grid constructors, the wizard starts on the file format page, since the
            // objects are already chosen.
            this.wizardExport.StartPageIndex = this.wizardExport.Pages.IndexOf(this.wizardPageFileFormat);

            InitializePages();
            // Refreshes the wizard buttons once the pages reflect the checked categories.
            UpdateButtons();
        }

        // constructor used to open the wizard for a template file
        public ExportWizard(string filename, Connection conn)
        {
            InitializeComponent();
            cbeObject.Properties.SmallImages = Global.ImageList;

            // Marked as automation even when the file does not exist yet, for example when a new
            // template is being created.
            this.automation = true;
            this.connection = conn;
            this.automationOutputFile = filename;

            // Replaces the intro text with one that says the result is saved to a control file.
            this.wizardPageIntro.Description = Global.GetString(typeof(ExportWizard), "This wizard will help you select which objects to export, the output format and the output location.  This wizard will then save this output to a control file that can later be loaded or used for automation.  Refer to the help for information on the supported output formats.");

            // Only an existing file is loaded. The order matters: LoadXml fills the export data,
            // then InitializePages and the schema filter button read it.
            if (!string.IsNullOrEmpty(automationOutputFile) && System.IO.File.Exists(automationOutputFile))
            {
                this.LoadXml(automationOutputFile);
                this.InitializePages();
                this.UpdateSchemaFilterButton();
                saveTemplateControl1.TemplateFileName = automationOutputFile;
            }
            else
            {
                // For a new template only an empty list is created; no LoadXml or InitializePages
                // runs here.
                exportList = new List<ExportData>();
            }
        }

        /// <summary>
        /// Regenerated on every read from the current state, so callers read it after ShowDialog
        /// and before the using block disposes the form.
        /// </summary>
        public string XML
        {
            get
            {
                return GenerateXml(false);
            }
        }

        /// <summary>
        /// Reading this property has a side effect: it writes the template file through
        /// SaveTemplateFile every time.
        /// </summary>
        public string AutomationOutputFile
        {
            get
            {
                SaveTemplateFile();
                return automationOutputFile;
            }
        }

        public string UnderlyingQuery
        {
            get
            {
                return query;
            }
            set
            {
               query = value;
            }
        }
        #region Export
         
        /// <summary>
        /// Launches the Export Wizard
        /// </summary>
        /// <returns>True if exported</returns>
        public static bool Export(object sender, ItemClickEventArgs e)
        {
            // The using block disposes the form, which also detaches the schemeTrl handler, after
            // XML has been read.
            using (ExportWizard dlg = new ExportWizard())
            {
                // Default for an ad hoc export: run it, don't save a template. The engine starts
                // only if the user leaves execute checked and clicks OK.
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;
                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    // XML is generated while the dialog still exists, inside the using block.
                    ExportEngine engine = new ExportEngine(dlg.XML);
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }

        public static bool OpenExportTemplate(object sender, ItemClickEventArgs e)
        {
            // Lets the user pick an existing .txp file, which is then opened in the wizard for
            // editing.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = "Export Template Files (*.txp)|*.txp";
                dlg.DefaultExt = "txp";
                dlg.Title = "Open Export Template File";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    using (ExportWizard xferDlg = new ExportWizard(dlg.FileName, Global.CurrentConnection))
                    {
                        // Opposite defaults to Export: the template is saved but not run unless
                        // the user checks execute.
                        xferDlg.saveTemplateControl1.SaveCheck = true;
                        xferDlg.saveTemplateControl1.ExecuteCheck = false;
                        xferDlg.saveTemplateControl1.TemplateFileName = dlg.FileName;
                        if (xferDlg.ShowDialog() == DialogResult.OK && xferDlg.saveTemplateControl1.ExecuteCheck)
                        {
                            ExportEngine engine = new ExportEngine(xferDlg.XML);
                            engine.BeginExport(EntryPointType.ExportWizard);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static bool ExecuteExportTemplate(object sender, ItemClickEventArgs e)
        {
            // Runs a chosen template without showing the wizard. Returns false only when the file
            // dialog is cancelled.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = "Export Template Files (*.txp)|*.txp";
                dlg.DefaultExt = "txp";
                dlg.Title = "Open Export Template File";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string template = System.IO.File.ReadAllText(dlg.FileName);
                    // A Cancel choice throws InformationException rather than returning false.
                    // Current rewrites the connection inside the template text with the current
                    // connection's TypeTrlPath. Any other choice runs the text as read.
                    ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(dlg.FileName);
                    if (choice == ConnectionChoice.Cancel)
                    {
                        // The message text is looked up under the ImportWizard type, not
                        // ExportWizard.
                        throw new InformationException(Global.GetString(typeof(ImportWizard), "Connection canceled for Export template."));
                    }
                    else if (choice == ConnectionChoice.Current)
                    {
                        template = ValidateConnection.ReplaceConnection(template, Global.CurrentConnection.TypeTrlPath);
                    }
                    ExportEngine engine = new ExportEngine(template);
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Executes exports wizard from a template 
        /// </summary>
        public static bool ExecuteExportTemplate(string filename)
        {
            
            // Unlike the dialog overload, this one keeps the template text unchanged and sets
            // UseCurrentConnection on the engine when the current connection is chosen. Cancel
            // throws, and any other result starts the export and returns true.
            string template = System.IO.File.ReadAllText(filename);
            ExportEngine engine = new ExportEngine(template);
            ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(filename);
            if (choice == ConnectionChoice.Cancel)
            {
                throw new InformationException(Global.GetString(typeof(ImportWizard), "Connection canceled for Export template."));
            }
            else if (choice == ConnectionChoice.Current)
            {
                engine.UseCurrentConnection = true;
            }
            engine.BeginExport(EntryPointType.ExportWizard);
            return true;
        }
        
        /// <summary>
        /// Handle enabling / disabling for selected menu items based on connection state
        /// </summary>
        /// <param name="item"></param>
        public static void ActionIdle(BarItem item)
        {
            // The && short-circuits, so Connected is read only when a current connection exists.
            // With no connection the item is disabled.
            item.Enabled = Quest.Toad.Util.Global.CurrentConnection != null && Quest.Toad.Util.Global.CurrentConnection.Connected;
        }   

        public static bool Export(string filename, Connection conn)
        {
            // The connection is checked before any UI is shown; Cancel throws without opening the
            // wizard.
            ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(filename);
            if (choice == ConnectionChoice.Cancel)
            {
                throw new InformationException(Global.GetString(typeof(ImportWizard), "Connection canceled for Export template."));
            }
            using (ExportWizard dlg = new ExportWizard(filename, conn))
            {
                // ceSave is disabled with SaveCheck on, so the template is always saved. Execute
                // stays visible but unchecked, so running it is the user's choice.
                dlg.saveTemplateControl1.ExecuteCheck = false;
                dlg.saveTemplateControl1.SaveCheck = true;
                dlg.saveTemplateControl1.ceSave.Enabled = false;
                dlg.saveTemplateControl1.ceExecute.Visible = true;
                dlg.saveTemplateControl1.TemplateFileName = filename;
                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    ExportEngine engine = new ExportEngine(dlg.XML);
                    // The connection choice made before the dialog is reused to point the engine
                    // at the current connection.
                    if (choice == ConnectionChoice.Current)
                    {
                        engine.UseCurrentConnection = true;
                    }
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }

        public static string ExportForAutomation(string filename, Connection conn)
        {
            // The wizard is opened with Global.CurrentConnection. After OK the saved template name
            // is added to the project manager and returned; on cancel the result is null.
            using (ExportWizard dlg = new ExportWizard(filename, Global.CurrentConnection))
            {
                dlg.saveTemplateControl1.SaveCheck = true;
                dlg.saveTemplateControl1.ceSave.Enabled = false;
                // Only saving is possible here: save is forced on and the execute checkbox is
                // hidden.
                dlg.saveTemplateControl1.ceExecute.Visible = false;
                dlg.saveTemplateControl1.TemplateFileName = filename;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    dlg.AddTemplateToProjectManager(dlg.savedTemplateName);
                    return dlg.savedTemplateName;
                }
            }
            return null;
        }

        /// <summary>
        /// Method to open Export Wizard when called from grid control context menus
        /// </summary>
        /// <param name="dataView">Data view object containing the data</param>
        /// <param name="columns">List of columns to be included on export or null for all columns</param>
        /// <returns>true if exported</returns>
        public static bool Export(System.Data.DataView dataView, GridColumnReadOnlyCollection columns)
        {
            using (ExportWizard dlg = new ExportWizard(dataView))
            {
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;

                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    // A null column collection leaves columnsList null, which the engine receives
                    // as "all columns". Otherwise the ColumnHandle of each given column is
                    // collected in order. For example, columns with handles 0 and 2 give the
                    // engine new int[][] { {0, 2} }.
                    List<int> columnsList = null;
                    if (columns != null)
                    {
                        columnsList = new List<int>();

                        foreach (GridColumn column in columns)
                            columnsList.Add(column.ColumnHandle);
                    }

                    // The sources array and the column-list array run in parallel, one element
                    // each, so entry 0 of both describes this DataView.
                    ExportEngine engine = new ExportEngine(dlg.XML, new object[] { dataView }, new int[][] { columnsList != null ? columnsList.ToArray() : null });
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Method to open Export Wizard when called from grid control context menus
        /// </summary>
        /// <param name="table">Fast table object containing the data</param>
        /// <param name="columns">List of columns to be included on export or null for all columns</param>
        /// <returns>true if exported</returns>
        public static bool Export(Quest.FastData.FastTable table, GridColumnReadOnlyCollection columns)
        {
            // Same flow as the DataView overload, but the FastTable constructor has disabled
            // template saving and adding files.
            using (ExportWizard dlg = new ExportWizard(table))
            {
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;
                
                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    List<int> columnsList = null;
                    if (columns != null)
                    {
                        columnsList = new List<int>();

                        foreach (GridColumn column in columns)
                            columnsList.Add(column.ColumnHandle);
                    }

                    // One source, one parallel column list, with null meaning all columns.
                    ExportEngine engine = new ExportEngine(dlg.XML, new object[] { table }, new int[][] { columnsList != null ? columnsList.ToArray() : null });
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }

        public static bool Export(QueryTrl query, GridColumnReadOnlyCollection columns)
        {
            // Uses the list constructor with the single query, so the QUERY branch checks ceQuery
            // and shows the text list instead of the checklist.
            using (ExportWizard dlg = new ExportWizard(new ITrl[] { query }))
            {
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;

                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    List<int> columnsList = null;
                    if (columns != null)
                    {
                        columnsList = new List<int>();

                        foreach (GridColumn column in columns)
                            columnsList.Add(column.ColumnHandle);
                    }

                    // The QueryTrl is both in the dialog's export list and passed to the engine as
                    // the data source, paired with its column handles.
                    ExportEngine engine = new ExportEngine(dlg.XML, new object[] { query }, new int[][] { columnsList != null ? columnsList.ToArray() : null });
                    engine.BeginExport(EntryPointType.ExportWizard);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region ExportTables

        /// <summary>
        /// Like Export, but returns nothing, so callers cannot tell whether an export started.
        /// </summary>
        public static void ExportTables(object sender, ITrl[] tables)
        {
            using (ExportWizard dlg = new ExportWizard(tables))
            {
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;

                if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                {
                    ExportEngine engine = new ExportEngine(dlg.XML);
                    engine.BeginExport(EntryPointType.ExportWizard);
                }
            }
        }

        #endregion

        #region For Cleansing

        /// <summary>
        /// The caller's postHandle runs in every outcome. When the export runs, it is attached to
        /// the engine's OnTablesDone. When the dialog is cancelled or execute is unchecked, it is
        /// invoked at once with a null sender.
        /// </summary>
        public static void ExportTablesForCleansing(object sender, ITrl[] tables,EventHandler postHandle)
        {
            using (ExportWizard dlg = new ExportWizard(tables))
            {
                dlg.saveTemplateControl1.SaveCheck = false;
                dlg.saveTemplateControl1.ExecuteCheck = true;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.saveTemplateControl1.ExecuteCheck)
                    {
                        ExportEngine engine = new ExportEngine(dlg.XML);
                        // Adding a null handler to the event is allowed, so no null check is
                        // needed on this path.
                        engine.OnTablesDone += postHandle;
                        engine.BeginExport(EntryPointType.ExportWizard);
                    }
                    else if (postHandle != null)
                    {
                        postHandle(null, new EventArgs());
                    }
                }
                else if (postHandle != null)
                {
                    postHandle(null, new EventArgs());
                }
            }
        }
        #endregion        

 
        /// <summary>
        /// Overrides the OnHelpRequested event
        /// </summary>
        /// <param name="hevent"></param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // Marks the request handled and does not call the base method, so no HelpRequested
            // event is raised and the request does not go on to parent controls.
            hevent.Handled = true;
        }

        /// <summary>
        /// Occurs when the file page is shown from the previous page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardPageFile_ShowFromNext(object sender, EventArgs e)
        {
            // Back is allowed only for wizards that began on the selection pages. The DataView and
            // FastTable constructors start on this page, so there is nothing to go back to.
            wizardExport.BackEnabled = (currentExport.DataViewObject == null && currentExport.FastTableObject == null);

            // Without a connection the dialog shows a message and sets DialogResult to Abort,
            // which closes a modal form without an export.
            if (this.connection == null)
            {
                ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK,
                    Global.GetString(typeof(ExportWizard), "Export Wizard"),
                    Global.GetString(typeof(ExportWizard), "No connection available.  Please reconnect and start the Export Wizard to try again. "));
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                // On a fresh forward pass the file name is cleared so a new one is derived; a
                // template loaded from XML keeps its stored name.
                if (!this.loadedFromXml)
                {
                    this.currentExport.FileName = null;
                }

                // Script fields are refreshed before the file format, in that order, on each
                // forward entry.
                UpdateScriptFields();
                UpdateFileFormat();
            }
        }

        /// <summary>
        /// Page called from Back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void wizardPageFile_ShowFromBack(object sender, EventArgs e)
        {
            ((Control)teDelimiter).Text = currentExport.FormatSettings.Delimiter;
            ((Control)teQuoteChar).Text = currentExport.FormatSettings.QuoteChar;
            // When coming back, the saved column width is restored into the spin editor, together
            // with the delimiter and quote character from FormatSettings.
            this.spinEditFixed.Value = currentExport.FormatSettings.ColumnWidth;

            // valid connection
            if (this.connection == null)
            {
                ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK,
                    Global.GetString(typeof(ExportWizard), "Export Wizard"),
                    Global.GetString(typeof(ExportWizard), "No connection available.  Please reconnect and start the Export Wizard to try again. "));
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                // Going back, the file information is refreshed instead of clearing FileName, so
                // the name chosen earlier is kept.
                UpdateFileInformation();
                UpdateFileFormat();
            }
        }

        private void wizardPageFile_Enter(object sender, EventArgs e)
        {
        }
    }
}
