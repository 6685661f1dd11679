/*
 * Builds a multi-page import dialog and the static entry points that either open it or run an
 * import template without it. Each dialog entry point follows one path. It constructs the wizard
 * from nothing, from one target Trl, from an XML control document, or from a template file whose
 * connection is checked and possibly rewritten. It presets the save and execute options on
 * saveTemplateControl1, shows the dialog modally, and after OK reads rdImportOrAutomate. Index 0
 * gives StatusObjects to a new ImportEngine and runs it; index 2 passes the template file name to
 * an automation action found by reflection. The headless entry points drive ImportEngine directly,
 * always calling LoadImportObjects before Import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Components;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    public partial class ImportWizard : BaseDialogForm
    {
        #region Constants

        /// <summary>
        /// Shared settings object taken from the ImportExportSettings singleton, so every wizard
        /// instance reads and writes the same settings rather than a private copy.
        /// </summary>
        private readonly ImportExportSettings _settings = ImportExportSettings.Instance;

        /// <summary>
        /// Localized warning text, resolved once per wizard through Global.GetString with this type
        /// as the lookup key.
        /// </summary>
        private String IMPORTQUERY_WARNING =
            Global.GetString(typeof (ImportWizard), "-- Please use fully qulified object names.");

        #endregion

        #region Fields

        /// <summary>
        /// Import entry currently being edited in the wizard pages.
        /// </summary>
        private ImportData _currentImport;
        /// <summary>
        /// Set only by the template-file constructor, and only when the user chooses the current
        /// connection for that template; it stays null in every other constructor path.
        /// </summary>
        private Connection _connection;
        /// <summary>
        /// Backing list for ImportObjects and StatusObjects; the StatusObjects property copies from
        /// it on each read.
        /// </summary>
        private List<ImportData> _importObjects;
        /// <summary>
        /// Import control document. The XmlDocument constructor receives it from the caller, and
        /// the template-file constructor reads it from disk with the connection path possibly
        /// already replaced in its text.
        /// </summary>
        private XmlDocument _controlDoc;
        /// <summary>
        /// Readonly target Trl, assigned only by the ITrl constructor (the data-tree path); it is
        /// null when the wizard is opened any other way.
        /// </summary>
        private readonly ITrl _targetTrl;
        private FormatSettings _formatSettings;
        private Encoding _encodingFromTemplate;
        /// <summary>
        /// Starts false, as does initialLoadDelimitedPreview, because no field initializer sets
        /// either flag.
        /// </summary>
        private bool initialLoadFixedWidthPreview;
        private CreateNewTableControl newTableCtrl;
        private MapExistingTableControl existingTableCtrl;
        private SourceTargetInfo currentInfo;
        private string queryConn;
        private bool initialLoadDelimitedPreview;
        private DataTable originalPreview;
        private bool loadSharePointWizardPage;

        /// <summary>
        /// Starts at 3 for every new wizard instance; no constructor shown here changes it.
        /// </summary>
        private int _fileFormatIndex = 3;

        #region MouseDB-CopyPaste

        /// <summary>
        /// Starts as Point.Empty, the zero point, until a mouse position is stored.
        /// </summary>
        private Point m_mouseDownLocation = Point.Empty;

        #endregion

        /// <summary>
        /// Candidate column delimiters: comma, semicolon, tab, pipe, forward slash, backslash and
        /// tilde.
        /// </summary>
        private char[] possibleDelimiter = new char[] {',', ';', '\t', '|', '/', '\\', '~'};
        /// <summary>
        /// Candidate quote characters: single quote and double quote.
        /// </summary>
        private char[] possibleQuote = new char[] {'\'', '"'};
        /// <summary>
        /// Localized "(Default)" label text, looked up once when the wizard is created.
        /// </summary>
        private string defaultStr = Global.GetString(typeof (ImportWizard), "(Default)");
        /// <summary>
        /// Starts empty for each wizard instance.
        /// </summary>
        private string savedTemplateName = string.Empty;

        #endregion

        #region Controls

        private Quest.Toad.Controls.Wizard.Wizard wizardImport;
        private WizardPage wizardPageIntroduction;
        private WizardPage wizardPageColumnMapping;
        private Panel panelSummaryPadding;
        private IContainer components;
        private WizardPage wizardPageSummary;
        private ToadTreeList treeListSummary;
        private GroupControl groupBoxFileFormat;
        private Label labelFirstRow;
        private ToadSpinEdit spinEditFirstRow;
        private Label labelFixed;
        private ToadSpinEdit spinEditFixed;
        private ComboBoxEdit cbFileFormat;
        private CheckEdit ceHeaderRow;
        private Label labelQuoteChar;
        private Label labelColumnDelimiter;
        private TextEdit teQuoteChar;
        private TextEdit teDelimiter;
        private GroupControl groupBoxConversion;
        private WizardPage wizardPageFileLocation;
        private WizardPage wizardPageFilePreview;
        private WizardPage wizardPageFormatConversion;
        private WizardPage wizardPageSelectTable;
        private WizardPage wizardPageTableData;
        private Label labelEncoding;
        private Label labelBlockSize;
        private ToadSpinEdit spinEditBlockSize;
        private Panel panelTopMap;
        private SimpleButton simpleButtonSmartMap;
        private SimpleButton simpleButtonAutoMap;
        private Panel panelGridMappings;
        private GridControl gridControlMapping;
        private GridView gridViewMapping;
        private GridColumn gridColumnFileField;
        private GridColumn gridColumnDataColumn;
        private Panel panelRightTable;
        private Panel panelPreviewTable;
        private ToadGridControl toadGridControlTableData;
        private Panel panelRightFile;
        private SimpleButton simpleButtonEditImport;
        private SimpleButton simpleButtonSaveInfo;
        private SimpleButton simpleButtonRemoveImport;
        private SimpleButton simpleButtonAddFile;
        private Panel panelSelectedFiles;
        private ImageListBoxControl imageListBoxSelectedFiles;
        private Label labelSelectedFiles;
        private RepositoryItemComboBox repositoryItemComboBoxFileField;
        private Panel panelRightFormat;
        private Panel panelLeftFormat;
        private BarManager barManagerPreview;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu popupMenuPreview;
        private CheckEdit checkEditBlankAsNull;
        private CheckEdit checkBoxTruncateTable;
        private Label labelFormat;
        private ComboBoxEdit cbeEncoding;
        private Panel panelPreviewFileData;
        private WizardPage wizardPageFixedColumns;
        private FixedHeader fixedHeaderPreview;
        private GridColumn gridColumnProperties;
        private CheckEdit ceTargetNewTable;
        private CheckEdit ceTargetExistingTable;
        private WizardPage wizardPageMultipleTables;
        private ImageListBoxControl ilbSourceTargetPair;
        private SimpleButton sbtnAddSourceTargetPair;
        private SimpleButton sbtnDeleteSourceTargetPair;
        private GroupControl gcTargetInfo;
        private Label label6;
        private Label label7;
        private ListBoxControl lbInfoTable;
        private ComboBoxEdit cbeInfoDatabase;
        private GroupControl gcSourceInfo;
        private CheckEdit ceMultipleTruncateTable;
        private SimpleButton sbtnInfoColumnMapping;
        private Label lblFileNameValue;
        private Label lblFilename;
        private Label label8;
        private ToadSpinEdit tseInfoFirstRow;
        private SimpleButton simpleButtonLoadInfo;
        private WizardPage wizardPageFilePreviewMulti;
        private GridControl gridPreviewMulti;
        private GridView gridViewMulti;
        private CheckedListBoxControl clbSourceNames;
        private GroupControl gcMultiSources;
        private GroupControl gcMultiGrid;
        private ToadSpinEdit spinColumn;
        private LabelControl labelControl2;
        private ToadSpinEdit spinRow;
        private LabelControl labelControl1;
        private WizardPage wizardPageSaveAsTemplate;
        private SaveTemplateControl saveTemplateControl1;
        private TrlComboBoxEdit trlComboBoxEditDatabase;
        private TrlComboBoxEdit trlComboBoxEditTablespace;
        private Label lbTablespace;
        private Label lbDatabase;
        private ButtonEdit beSaveDiscard;
        internal CheckEdit ceSaveDiscard;
        private SimpleButton simpleButtonAddQuery;
        private SimpleButton simpleButtonAddFolder;
        private WizardPage wizardPageQuery;
        private Panel panel2;
        private EditorControl editorControl1;
        private Panel panelQueryTop;
        private SimpleButton simpleButtonPreview;
        private SimpleButton simpleButtonOpenQueryFile;
        private PopupContainerEdit cbeConnection;
        private ToadGridControl toadGridControlQueryPreview;
        private ConnectionControl connectionControlQuery;
        private PopupContainerControl popupContainerControl1;
        private Panel panelQueryBottom;
        private WizardPage wizardPageAddFolder;
        private ImportFileBrowserControl importFileBrowserControl1;
        private WizardPage wizardPageDefineColumns;
        private Panel panelTargetBottom;
        private Panel panelTargetTop;
        private Panel panelFormatType;
        private TextEdit textEditDelimiter;
        private ComboBoxEdit cbeEncodingFilePreview;
        private CheckEdit checkEditEmptyAsNull;
        private Label label3;
        private CheckEdit checkEditHeaderRow;
        private CheckEdit ceRegionalSettings;
        private GroupControl groupControlFomatType;
        private CheckEdit checkEditComma;
        private CheckEdit checkEditOther;
        private CheckEdit checkEditTab;
        private CheckEdit checkEditSemicolon;
        private CheckEdit checkEditXml;
        private Label label4;
        private TextEdit textEditQuote;
        private Panel panel1;
        private GridControl gridControlFixedWidthPreview;
        private GridView gridViewFixedWidth;
        private ComboBoxEdit cbeEncondingFixedWidth;
        private CheckEdit checkEditEmptyNullFixedWidth;
        private Label label5;
        private CheckEdit checkEditHeaderRowFixedWidth;
        private Label label9;
        private ToadSpinEdit tseFixedWidth;
        private Label labelDateSep;
        private Label labelTimeSep;
        private TextEdit teDateSep;
        private TextEdit teTimeSep;
        private Label label1;
        private TextEdit teDateFormat;
        private GridControl gridFileDataPreview;
        private GridView gridViewPreview;
        private CheckEdit ceIdentityInsert;
        private Label label2;
        private CheckEdit ceIgnoreDuplicate;
        private SplitterControl splitterControl1;
        private SplitterControl splitterControl2;
        private GroupControl groupControl1;
        private ToadTreeList defineColumnsTreeList;
        private TreeListColumn treeListColumn1;
        private TreeListColumn treeListColumn2;
        private CheckEdit rowHeadersCheckEdit;
        private SimpleButton simpleButtonExcelSelectRange;
        private CheckEdit transposeCheckEdit;
        private LabelControl labelControl4;
        private ToadSpinEdit spinRowCount;
        private LabelControl labelControl3;
        private ToadSpinEdit spinColumnCount;
        private Panel panel4;
        private Panel panel3;
        private SimpleButton resetButton;
        private SimpleButton removeColumnButton;
        private SimpleButton addColumnButton;
        internal CheckEdit cePrescan;
        private TreeListColumn treeListColumn3;
        private Label label11;
        private ToadSpinEdit toadSpinEditFirstRow;
        private CheckEdit ceLinkFile;
        private Label label10;
        private ToadSpinEdit spinEditBlockInsertValue;
        private SimpleButton btnTransposeColumns;
        private CheckEdit ceAdvancedTranspose;
        private WizardPage wizardPageSharePoint;
        private SimpleButton simpleButtonSharePoint;
        private ListBoxControl listBoxSPList;
        private CheckEdit checkEditEmptyAsNullExcel;
        private GridControl gridControlSharePointList;
        private GridView gridView1;
        private GroupControl groupControl2;
        private CheckEdit ceExcludeHiddenColumns;
        private CheckEdit ceExcludeTitleETC;
        private CheckEdit ceExcludeReadonlyColumns;
        private GroupControl groupControl3;
        private CheckEdit ceExcludeCreateModify;
        private CheckEdit ceCreateSnapshot;

        #endregion

        #region Constructors

        /// <summary>Reposts ImportControlFile to the UI thread.</summary>
        internal delegate void ImportControlFileInvoker(object sender, XmlDocument doc);

        /// <summary>
        /// Plain wizard with no target and no template, used by Import(). The designer controls are
        /// created before InitializeWizard runs, and every constructor keeps this same order.
        /// </summary>
        public ImportWizard()
        {
            InitializeComponent();
            InitializeWizard();
        }

        /// <summary>
        /// Wizard aimed at one data-tree target. _targetTrl is assigned after the controls exist
        /// but before InitializeWizard, so the wizard setup already has the target available. A
        /// readonly field can only be set in a constructor, so this is the only place it gets a
        /// value.
        /// </summary>
        public ImportWizard(ITrl targetTrl)
        {
            InitializeComponent();
            _targetTrl = targetTrl;
            InitializeWizard();
            components.Remove(helpTopicProvider); //We don't need this component
        }

        /// <summary>
        /// Wizard seeded with an XML control document. The document is stored before
        /// InitializeWizard so the setup runs with it present. Unlike the template-file
        /// constructor, the document's connection is neither checked nor rewritten here.
        /// </summary>
        public ImportWizard(XmlDocument doc)
        {
            InitializeComponent();
            _controlDoc = doc;
            InitializeWizard();
        }

        public ImportWizard(string filename, Connection conn)
        {
            // The template is read before any controls exist, so a missing or unreadable file
            // makes File.ReadAllText throw before the form is built.
            _controlDoc = new XmlDocument();
            _controlDoc.InnerXml = File.ReadAllText(filename);
            // Asks how the template's connection should be resolved. Cancel aborts construction
            // with an InformationException, so the caller never receives a wizard.
            ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(filename);
            if (choice == ConnectionChoice.Cancel)
            {
                throw new InformationException(Global.GetString(typeof (ImportWizard),
                                                                "Connection canceled for Import template."));
            }
            // Choosing the current connection does two things: it records the connection, and it
            // rewrites the connection path inside the template text to
            // Global.CurrentConnection.TypeTrlPath. Any other choice leaves the XML unchanged and
            // _connection null.
            if (choice == ConnectionChoice.CurrentConnection)
            {
                _connection = Global.CurrentConnection;
                _controlDoc.InnerXml = ValidateConnection.ReplaceConnection(_controlDoc.InnerXml,
                                                                            Global.CurrentConnection.TypeTrlPath);
            }
            // Controls are built only after the template has been read and its connection settled,
            // so ProcessControlDocument below works on the final XML.
            InitializeComponent();
            InitializeWizard();
            // Only a non-empty file name loads the template into the pages and title. An empty
            // name would already have failed in File.ReadAllText above.
            if (filename.Length > 0)
            {
                try
                {
                    // The title gets only the file's name, not its path. For a file named
                    // orders.tim, a title "Import" becomes "Import- [orders.tim]".
                    FileInfo fi = new FileInfo(filename);
                    Text = Text + "- [" + fi.Name + "]";
                    // Fills the wizard pages from _controlDoc. Any failure here is rethrown as an
                    // InformationException with a Hand icon whose message includes the original
                    // exception's text.
                    ProcessControlDocument();
                    // Set only after a successful parse, so the save page defaults to the template
                    // file that was just opened.
                    saveTemplateControl1.TemplateFileName = filename;
                }
                catch (Exception exc)
                {
                    String message = Global.GetString(typeof (ImportWizard), "Error parsing Import template: {0}",
                                                      exc.Message);
                    throw new InformationException(MessageBoxIcon.Hand, message);
                }
                // After the template is loaded, the buttons are refreshed and Next is enabled only
                // if CheckForValidImport accepts the loaded state.
                UpdateButtons();
                wizardImport.NextEnabled = CheckForValidImport();
            }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Invoked by the DBTree
        /// </summary>
        /// <param name="item">the bar item of the action</param>
        public static void ActionIdle(BarItem item)
        {
            // Without a current connection the action is always disabled, and nothing else is
            // checked.
            if (Global.CurrentConnection == null)
            {
                item.Enabled = false;
                return;
            }
            // The provider type decides first. The database type name comes from the TypeTrl
            // connection's extended properties and stays empty when the "DatabaseTypeName" key is
            // missing; an empty name matches none of the names below.
            string type = Global.CurrentConnection.Provider.Type;
            string connType = string.Empty;
            if (((Connection)Global.CurrentConnection.TypeTrl.Connection).ExtendedProperties.ContainsKey("DatabaseTypeName"))
            {
                connType = ((Connection)Global.CurrentConnection.TypeTrl.Connection).ExtendedProperties["DatabaseTypeName"];
            }
            // "Local Storage" connections are always enabled, even if they are read-only, because
            // this branch skips the read-only check.
            if (type.Equals("Local Storage", StringComparison.InvariantCultureIgnoreCase))
            {
                item.Enabled = true;
            }
            else
            {
                // Every other connection is disabled if it is read-only, if its provider type
                // matches the one listed type, or if its database type name matches one of the six
                // listed names. All comparisons ignore case under the invariant culture, so "hive"
                // disables the action just as "HIVE" does.
                if (Global.CurrentConnection.Capabilities.ReadOnly ||
                    type.Equals("Excel", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("HIVE", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("FORCE", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("BO_QUERY", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("OBIEE", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("TeamServer", StringComparison.InvariantCultureIgnoreCase) ||
                    connType.Equals("SSAS", StringComparison.InvariantCultureIgnoreCase))
                {
                    item.Enabled = false;
                }
                else
                {
                    item.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Opens an empty wizard and acts on the user's choice after OK. Any other result, and any
        /// selected index other than 0 or 2, ends without importing.
        /// </summary>
        public static void Import()
        {
            using (var wizard = new ImportWizard())
            {
                // Saving starts unchecked and the first option (import now) starts selected.
                wizard.saveTemplateControl1.SaveCheck = false;
                wizard.saveTemplateControl1.rdImportOrAutomate.SelectedIndex = 0;
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    // Index 0 runs the import in-process with the wizard's entries. Index 2 sends
                    // the template file name to automation. Index 1 produces no action here after
                    // OK.
                    if (wizard.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                    {
                        var importer = new ImportEngine {StatusObjects = wizard.StatusObjects};
                        importer.Import();
                    }
                    else if (wizard.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                    {
                        SendToAutomationTour(wizard.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the automation action by name and stops quietly if it does not exist or is not
        /// licensed.
        /// </summary>
        static void SendToAutomationTour(string importFileName, IConnection currConnection)
        {
            ActionEntry ae = ActionManager.GetActionByName("Automation.SendImportToAutomationTour");
            if (ae != null)
            {
                if (ae.NotLicensed) return;
                
                // Finds a static method named BeginImport on the action's type through reflection.
                // The method may be public or non-public, may be inherited as a static member, and
                // must take exactly (string, IConnection) because of ExactBinding.
                Type type = ae.Invoker.ActionType;
                MethodInfo mi = type.GetMethod("BeginImport", System.Reflection.BindingFlags.Static | BindingFlags.Public |
                                                               BindingFlags.NonPublic | BindingFlags.FlattenHierarchy|BindingFlags.ExactBinding,
                                               null, new Type[] { typeof(string), typeof(IConnection) }, null);
                // A null target is passed because the method is static; its arguments are the
                // template file name and the connection given by the caller.
                mi.Invoke(null, new object[] { importFileName, currConnection });
                        
            }
            
        }
        /// <summary>
        /// Used by the Setup for this wizard.
        /// </summary>
        /// <param name="filename">The file name CSV, XLS etc.</param>
        /// <param name="conn">The connection of the file to load in.</param>
        /// <returns>always false</returns>
        public static bool Import(string filename, Connection conn)
        {
            // Built outside the try, so an exception from the template-file constructor (cancelled
            // connection, bad template) reaches the caller without a dialog to dispose.
            ImportWizard dlg = new ImportWizard(filename, conn);
            try
            {
                // For a template opened this way, save and execute start checked, the save box is
                // enabled and the execute box is shown.
                dlg.saveTemplateControl1.ExecuteCheck = true;
                dlg.saveTemplateControl1.SaveCheck = true;
                dlg.saveTemplateControl1.ceSave.Enabled = true;
                dlg.saveTemplateControl1.ceExecute.Visible = true;
                dlg.saveTemplateControl1.TemplateFileName = filename;
                // After OK, the import runs or is sent to automation as in Import(). The method's
                // return value is the same whatever happens.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                    {
                        ImportEngine importer = new ImportEngine {StatusObjects = dlg.StatusObjects};
                        importer.Import();
                    }
                    else if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                    {
                        SendToAutomationTour(dlg.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                    }
                }
            }
            finally
            {
                // Always disposes the dialog, including when ShowDialog or the import throws.
                dlg.Dispose();
            }
            return false;
        }

        /// <summary>
        /// This and ImportSchema are the 2 methods that implement the
        /// "Schema and/or Data" option in the DBTree.
        /// The ImportTable method is the one invoked from the data tree.
        /// </summary>
        /// <param name="sender">passed to the notification handler</param>
        /// <param name="targetTrls">from the data tree</param>
        public static void ImportTable(object sender, ITrl[] targetTrls)
        {
            // Acts only when exactly one target is given. A null array, an empty array, or two or
            // more targets do nothing and report nothing.
            if (targetTrls != null && targetTrls.Length == 1)
            {
                using (ImportWizard dlg = new ImportWizard(targetTrls[0]))
                {
                    try
                    {
                        // Save starts unchecked and execute checked. Next is disabled after
                        // construction, so the user has to make a valid choice in the pages before
                        // continuing.
                        dlg.saveTemplateControl1.SaveCheck = false;
                        dlg.saveTemplateControl1.ExecuteCheck = true;
                        dlg.wizardImport.NextEnabled = false;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                            {
                                ImportEngine importer = new ImportEngine {StatusObjects = dlg.StatusObjects};
                                importer.Import();
                            }
                            else if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                            {
                                SendToAutomationTour(dlg.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                            }
                        }
                    }
                    catch (WizardAbortException tre)
                    {
                        dlg.Close();
                        NotificationManager.Exception(sender, tre);
                    }
                }
            }
        }

        /// <summary>
        /// The Open Import Template
        /// </summary>
        public static void OpenImportTemplate()
        {
            // Lets the user pick one existing template file and opens it in the wizard against the
            // current connection.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Global.GetString(typeof (ImportWizard), "Import files (*.tim)|*.tim");
                ofd.FilterIndex = 0;
                ofd.CheckFileExists = true;
                ofd.Title = Global.GetString(typeof (ImportWizard), "Open Import Wizard Control File");
                ofd.Multiselect = false;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    using (ImportWizard dlg = new ImportWizard(ofd.FileName, Global.CurrentConnection))
                    {
                        dlg.saveTemplateControl1.SaveCheck = true;
                        dlg.saveTemplateControl1.ExecuteCheck = true;
                        dlg.saveTemplateControl1.TemplateFileName = ofd.FileName;
                        // Unlike the file-name overload, this path also requires ExecuteCheck to
                        // still be set after OK. If the user unchecks execute, nothing runs, even
                        // after saving.
                        if (dlg.ShowDialog() == DialogResult.OK && dlg.saveTemplateControl1.ExecuteCheck)
                        {
                            if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                            {
                                ImportEngine importer = new ImportEngine {StatusObjects = dlg.StatusObjects};
                                importer.Import();
                            }
                            else if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                            {
                                SendToAutomationTour(dlg.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Open an Import Template in the wizard and import or automate it when confirmed.
        /// </summary>
        /// <param name="filename">The Import Template file</param>
        public static void OpenImportTemplate(string filename)
        {
            // Same flow as the dialog-picking overload, but with the file name supplied.
            // ExecuteCheck is not re-read after OK, so the chosen option runs even if execute was
            // unchecked.
            using (ImportWizard dlg = new ImportWizard(filename, Global.CurrentConnection))
            {
                dlg.saveTemplateControl1.SaveCheck = true;
                dlg.saveTemplateControl1.ExecuteCheck = true;
                dlg.saveTemplateControl1.TemplateFileName = filename;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                    {
                        ImportEngine importer = new ImportEngine {StatusObjects = dlg.StatusObjects};
                        importer.Import();
                    }
                    else if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                    {
                        SendToAutomationTour(dlg.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Open an Import Template and execute it without showing the wizard.
        /// This method is faster, because the GUI is not constructed first.
        /// We really only need the file, not the dialog box to do this operations.
        /// </summary>
        public static void ExecuteImportTemplate()
        {
            // Runs a user-picked template without building the wizard form. Connection handling is
            // done by rewriting the template text before the engine sees it.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Global.GetString(typeof (ImportWizard), "Import files (*.tim)|*.tim");
                ofd.FilterIndex = 0;
                ofd.CheckFileExists = true;
                ofd.Title = Global.GetString(typeof (ImportWizard), "Open Import Wizard Control File");
                ofd.Multiselect = false;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    String templateContent = File.ReadAllText(ofd.FileName);
                    // Cancel aborts before any engine exists.
                    ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(ofd.FileName);
                    if (choice == ConnectionChoice.Cancel)
                    {
                        throw new InformationException(Global.GetString(typeof (ImportWizard),
                                                                        "Connection canceled for Export template."));
                    }
                    if (choice == ConnectionChoice.CurrentConnection)
                    {
                        // The current connection is written into the template text itself, and the
                        // engine is also told to use the current connection.
                        templateContent = ValidateConnection.ReplaceConnection(templateContent,
                                                                               Global.CurrentConnection.TypeTrlPath);
                    }
                    // The engine is given the template text, not a file path, because the text may
                    // have just been rewritten in memory.
                    ImportEngine importer = new ImportEngine(templateContent, false, EntryPointType.ImportWizard, false);
                    if (choice == ConnectionChoice.CurrentConnection)
                    {
                        importer.UseCurrentConnection = true;
                    }
                    // The import entries must be loaded from the template before Import is called,
                    // and this order is kept in both headless overloads.
                    importer.LoadImportObjects();
                    importer.Import();
                }
            }
        }

        /// <summary>
        /// Headless run for a known file. Unlike the parameterless overload, the engine here gets
        /// the file name, and the current-connection choice is applied only through
        /// UseCurrentConnection, without rewriting the template text.
        /// </summary>
        public static void ExecuteImportTemplate(string filename)
        {
            ImportEngine importer = new ImportEngine(filename, true, EntryPointType.ImportWizard);
            // The engine is constructed before the connection check, so a cancelled check throws
            // after the engine has already been created from the file.
            ConnectionChoice choice = ValidateConnection.CheckTemplateConnection(filename);
            if (choice == ConnectionChoice.Cancel)
            {
                throw new InformationException(Global.GetString(typeof (ImportWizard),
                                                                "Connection canceled for Import template."));
            }
            if (choice == ConnectionChoice.CurrentConnection)
            {
                importer.UseCurrentConnection = true;
            }
            importer.LoadImportObjects();
            importer.Import();
        }

        /// <summary>
        /// Used by the Notification handler
        /// </summary>
        /// <param name="sender">required by the notification handler</param>
        /// <param name="doc">the import control document</param>
        public static void ImportControlFile(object sender, XmlDocument doc)
        {
            // When called off the UI thread, the call is re-posted to the main form through
            // BeginInvoke and this call returns at once. The re-posted call then runs
            // asynchronously on the UI thread and passes this check.
            if (Global.InvokeRequired)
            {
                Global.MainForm.BeginInvoke(
                    new ImportControlFileInvoker(ImportControlFile), new object[] {sender, doc});
                return;
            }
            // A null document is ignored without any notification.
            if (doc != null)
            {
                // Builds the wizard from the supplied document as is; its connection is not
                // validated or replaced on this path.
                ImportWizard dlg = new ImportWizard(doc);
                try
                {
                    dlg.saveTemplateControl1.SaveCheck = false;
                    dlg.saveTemplateControl1.ExecuteCheck = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 0)
                        {
                            ImportEngine importer = new ImportEngine {StatusObjects = dlg.StatusObjects};
                            importer.Import();
                        }
                        else if (dlg.saveTemplateControl1.rdImportOrAutomate.SelectedIndex == 2)
                        {
                            SendToAutomationTour(dlg.saveTemplateControl1.TemplateFileName, Global.CurrentConnection);
                        }
                    }
                }
                catch (WizardAbortException tre)
                {
                    dlg.Close();
                    NotificationManager.Exception(sender, tre);
                }
                finally
                {
                    dlg.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes each import entry into one XML document under a single ImportDataList root
        /// element. An empty list produces a document that holds only that root.
        /// </summary>
        internal static XmlDocument GenerateXml(List<StatusObject> importDataList)
        {
            //Xml is getting created
            XmlDocument docOut = new XmlDocument();
            XmlNode itemX = docOut.AppendChild(docOut.CreateElement("ImportDataList"));
            // The foreach casts every element to ImportData, so the list must contain ImportData
            // instances; null entries and entries whose Valid is false are skipped.
            foreach (ImportData data in importDataList)
            {
                if (data != null && data.Valid)
                {
                    // Each entry appends its own XML under the shared root, so the output keeps
                    // the list's order.
                    data.GenerateXML(docOut, itemX);
                }
            }
            return docOut;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the wizard's live list, not a copy, so changes made through it reach the
        /// wizard's own list.
        /// </summary>
        public List<ImportData> ImportObjects
        {
            get { return _importObjects; }
        }

        /// <summary>
        /// Builds a new list on every read, holding the same entry references cast to StatusObject.
        /// Adding to or removing from the returned list does not affect ImportObjects, but changing
        /// an entry does, because the entries themselves are shared.
        /// </summary>
        public List<StatusObject> StatusObjects
        {
            get { return _importObjects.Cast<StatusObject>().ToList(); }
        }

        #endregion
    }
}
