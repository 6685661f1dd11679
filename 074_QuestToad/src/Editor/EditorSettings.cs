/*
 * Holds the editor module's user options as one serializable settings object derived from
 * ModuleSettings, reached through the shared Instance accessor. Most members are a private field
 * with a plain property wrapper. The field initializer sets the starting value, and a DefaultValue
 * attribute describes it. A few getters work out their value on the first read and keep it: the
 * current-line highlight color from the active DevExpress look and feel, the script map statement
 * list, the default language from installed database platforms, and the snippets folder under the
 * application data directory. Some setters change the value or act on it: an empty parameter
 * prefix or escape becomes null, and switching highlighting off calls
 * EditorForm.RefreshSyntaxHighlighting. The parameterless constructor adjusts the explain plan
 * type on the Sybase platform.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

using DevExpress.LookAndFeel;

using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Map;

namespace Quest.Toad.Editor
{
    /// <summary>
    /// When adding an option, give the field initializer and the DefaultValue attribute the same
    /// value. The attribute is metadata only and never assigns the field, so the two can drift
    /// apart.
    /// </summary>
    [Serializable]
    public sealed class EditorSettings : ModuleSettings
    {
        /// <summary>
        /// A public const, so the compiler copies the value "Editor" into every caller that reads
        /// it.
        /// </summary>
        public const string SettingId = "Editor";
        private SerializableFont editorFont = new SerializableFont();
        private Color backgroundColor = SystemColors.Window;               
        private bool applyConnectionColor;
        private bool lineModificationMarkingEnabled = true;
        private Color lineModificationMarkingColor = Color.Yellow;
        private bool bracketHighlightingVisible = true;
        private int charsInTab = 2;
        private bool convertTabsToSpaces = true;
        private bool indentionGuidesVisible = true;
        private Color indentionGuidesColor = SystemColors.ControlLight;
        private bool currentLineHighlightingVisible = true;
        /// <summary>
        /// Nullable so that null can mean "not worked out yet". The CurrentLineHighlightBackColor
        /// getter fills it on the first read.
        /// </summary>
        private Color? currentLineHighlightBackColor;
        private int indentType = 2;
        private string smartExecuteItem;
        private bool indicatorMarginVisible = true;
        private bool lineNumberMarginVisible;
        private int outliningMode = 2;
        private int wordWrapColumnIndex = -1;
        private int wordWrapType;
        private bool whitespaceLineEndsVisible;
        private bool whitespaceSpacesVisible;
        private bool whitespaceTabsVisible;
        /// <summary>
        /// Encoding.Default depends on the runtime and the machine, so this starting value is not
        /// the same everywhere.
        /// </summary>
        private Encoding encoding = Encoding.Default;
        private int lineEndStyle = 2;
        private DialogResult openInNewConnectionDefault = DialogResult.OK;
        private bool specificConnectionForEachEditor = true;
        private bool useHighPerformanceMode = true;
        /// <summary>
        /// Held as a long so a limit above Int32.MaxValue bytes still fits; 2097152 is 2 × 1024 ×
        /// 1024.
        /// </summary>
        private long largeFileSize = 2097152L;
        private bool printFilenameAsDocumentTitle = true;
        private bool printExpandOutliningNodes = true;
        private bool printLineNumberMarginVisible;
        private bool printWhitespaceLineEndsVisible;
        private bool printWhitespaceSpacesVisible;
        private bool printWhitespaceTabsVisible;
        private bool printWordWrapGlyphVisible = true;
        private int printWordWrapType = 3;
        /// <summary>
        /// A composite format string with two placeholders; with the arguments 3 and 10 it reads
        /// "Page 3 of 10".
        /// </summary>
        private string printPageTextFormat = "Page {0} of {1}";
        private bool autoList = true;
        private int autoListDelay = 250;
        
        private bool applyBrowserFilters;
        private Color locatorBeaconColor = Color.MediumSeaGreen;
        private int locatorBeaconDuration = 400;
        private int locatorBeaconSize = 100;
        private int maxObjectDetailsObjects = 5;

        /// <summary>
        /// Deserialization constructor; its body adds nothing. Field initializers still run first,
        /// because C# runs them in every instance constructor. Unlike the parameterless
        /// constructor, it does not apply the Sybase explain plan change.
        /// </summary>
        public EditorSettings(SerializationInfo sinfo, StreamingContext sc) : base(sinfo, sc)
        {
        }

        public EditorSettings()
        {
            // The platform is checked only when the object is built, so a later platform change
            // does not alter an existing instance.
            if(Global.IsSybasePlatform)
            {
                // Replaces the field initializer's 3 with 0 when Global.IsSybasePlatform is true.
                // It goes through the property, like any other assignment.
                ExplainPlanType = 0;
            }
        }

        /// <summary>
        /// Looks up the shared object through the base class's GetInstance, keyed by this type. The
        /// cast throws InvalidCastException if a different type comes back, and a null result
        /// passes through as null.
        /// </summary>
        public static EditorSettings Instance
        {
            get { return (EditorSettings) GetInstance(typeof (EditorSettings)); }
        }

        public SerializableFont EditorFont
        {
            get { return editorFont; }
            set { editorFont = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        [DefaultValue(false)]
        public bool ApplyConnectionColor
        {
            get { return applyConnectionColor; }
            set { applyConnectionColor = value; }
        }

        [DefaultValue(true)]
        public bool LineModificationMarkingEnabled
        {
            get { return lineModificationMarkingEnabled; }
            set { lineModificationMarkingEnabled = value; }
        }
        
        public Color LineModificationMarkingColor
        {
            get { return lineModificationMarkingColor; }
            set { lineModificationMarkingColor = value; }
        }
        
        [DefaultValue(true)]
        public bool BracketHighlightingVisible
        {
            get { return bracketHighlightingVisible; }
            set { bracketHighlightingVisible = value; }
        }
        
        [DefaultValue(2)]
        public int CharsInTab
        {
            get { return charsInTab; }
            set { charsInTab = value; }
        }
        
        [DefaultValue(true)]
        public bool ConvertTabsToSpaces
        {
            get { return convertTabsToSpaces; }
            set { convertTabsToSpaces = value; }
        }
        
        [DefaultValue(true)]
        public bool IndentionGuidesVisible
        {
            get { return indentionGuidesVisible; }
            set { indentionGuidesVisible = value; }
        }
        
        public Color IndentionGuidesColor
        {
            get { return indentionGuidesColor; }
            set { indentionGuidesColor = value; }
        }
        
        [DefaultValue(true)]
        public bool CurrentLineHighlightingVisible
        {
            get { return currentLineHighlightingVisible; }
            set { currentLineHighlightingVisible = value; }
        }

        /// <summary>
        /// Worked out lazily rather than in the field initializer, so the DevExpress look and feel
        /// is read only when a color is first needed.
        /// </summary>
        public Color CurrentLineHighlightBackColor
        {
            get
            {
                // After the first read the color is kept for this instance. The setter takes a
                // non-nullable Color, so the field never goes back to null, and a later skin
                // change does not update a color already computed or assigned.
                if (currentLineHighlightBackColor == null)
                    currentLineHighlightBackColor = CalculateLineHighlightingColor();

                return (Color) currentLineHighlightBackColor;
            }
            set
            {
                currentLineHighlightBackColor = value;
            }
        }

        /// <summary>
        /// Builds a translucent highlight from a base color. WhiteSmoke is used by default; when
        /// the active style is a skin, the skin's translation of the system highlight color is used
        /// instead.
        /// </summary>
        internal static Color CalculateLineHighlightingColor()
        {
            UserLookAndFeel lookAndFeel = UserLookAndFeel.Default.ActiveLookAndFeel;
            Color baseColor = Color.WhiteSmoke;
            // Only the Skin style asks the skin for a color; every other active style keeps
            // WhiteSmoke.
            if (lookAndFeel.ActiveStyle == ActiveLookAndFeelStyle.Skin)
            {
                baseColor = DevExpress.Skins.CommonSkins.GetSkin(lookAndFeel).TranslateColor(SystemColors.Highlight);
            }
            // Color.FromArgb(alpha, color) keeps the base color's RGB and sets alpha to 108 out of
            // 255, about 42% opaque. For example, WhiteSmoke (245, 245, 245) becomes ARGB (108,
            // 245, 245, 245).
            return Color.FromArgb(108, baseColor);
        }


        [DefaultValue(2)]
        public int IndentType
        {
            get { return indentType; }
            set { indentType = value; }
        }

        public string SmartExecuteItem
        {
            get { return smartExecuteItem; }
            set { smartExecuteItem = value; }
        }

        [DefaultValue(true)]
        public bool IndicatorMarginVisible
        {
            get { return indicatorMarginVisible; }
            set { indicatorMarginVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool LineNumberMarginVisible
        {
            get { return lineNumberMarginVisible; }
            set { lineNumberMarginVisible = value; }
        }
        
        [DefaultValue(2)]
        public int OutliningMode
        {
            get { return outliningMode; }
            set { outliningMode = value; }
        }
        
        [DefaultValue(-1)]
        public int WordWrapColumnIndex
        {
            get { return wordWrapColumnIndex; }
            set { wordWrapColumnIndex = value; }
        }
        
        [DefaultValue(0)]
        public int WordWrapType
        {
            get { return wordWrapType; }
            set { wordWrapType = value; }
        }
        
        [DefaultValue(false)]
        public bool WhitespaceLineEndsVisible
        {
            get { return whitespaceLineEndsVisible; }
            set { whitespaceLineEndsVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool WhitespaceSpacesVisible
        {
            get { return whitespaceSpacesVisible; }
            set { whitespaceSpacesVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool WhitespaceTabsVisible
        {
            get { return whitespaceTabsVisible; }
            set { whitespaceTabsVisible = value; }
        }
        
        public Encoding Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
               encoding = value;
            }
        }
        
        [DefaultValue(2)]
        public int LineEndStyle
        {
            get { return lineEndStyle; }
            set { lineEndStyle = value; }
        }

        [DefaultValue(DialogResult.OK)]
        public DialogResult OpenInNewConnectionDefault
        {
            get { return openInNewConnectionDefault; }
            set { openInNewConnectionDefault = value; }
        }

        [DefaultValue(true)]
        public bool SpecificConnectionForEachEditor
        {
            get { return specificConnectionForEachEditor; }
            set { specificConnectionForEachEditor = value; }
        }

        [DefaultValue(true)]
        public bool UseHighPerformanceMode
        {
            get { return useHighPerformanceMode; }
            set { useHighPerformanceMode = value; }
        }

        [DefaultValue(2097152)]  // 2MB
        public Int64 LargeFileSize
        {
            get { return largeFileSize; }
            set { largeFileSize = value; }
        }

        [DefaultValue(true)]
        public bool PrintFilenameAsDocumentTitle
        {
            get { return printFilenameAsDocumentTitle; }
            set { printFilenameAsDocumentTitle = value; }
        }
        
        [DefaultValue(true)]
        public bool PrintExpandOutliningNodes
        {
            get { return printExpandOutliningNodes; }
            set { printExpandOutliningNodes = value; }
        }
        
        [DefaultValue(false)]
        public bool PrintLineNumberMarginVisible
        {
            get { return printLineNumberMarginVisible; }
            set { printLineNumberMarginVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool PrintWhitespaceLineEndsVisible
        {
            get { return printWhitespaceLineEndsVisible; }
            set { printWhitespaceLineEndsVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool PrintWhitespaceSpacesVisible
        {
            get { return printWhitespaceSpacesVisible; }
            set { printWhitespaceSpacesVisible = value; }
        }
        
        [DefaultValue(false)]
        public bool PrintWhitespaceTabsVisible
        {
            get { return printWhitespaceTabsVisible; }
            set { printWhitespaceTabsVisible = value; }
        }
        
        [DefaultValue(true)]
        public bool PrintWordWrapGlyphVisible
        {
            get { return printWordWrapGlyphVisible; }
            set { printWordWrapGlyphVisible = value; }
        }
        
        [DefaultValue(3)]
        public int PrintWordWrapType
        {
            get { return printWordWrapType; }
            set { printWordWrapType = value; }
        }
        
        [DefaultValue("Page {0} of {1}")]
        public string PrintPageTextFormat
        {
            get { return printPageTextFormat; }
            set { printPageTextFormat = value; }
        }
        
        [DefaultValue(true)]
        public bool AutoList
        {
            get { return autoList; }
            set { autoList = value; }
        }

        [DefaultValue(500)]
        public int AutoListDelay
        {
            get { return autoListDelay; }
            set { autoListDelay = value; }
        }
        
        [DefaultValue(false)]
        public bool ApplyBrowserFilters
        {
            get { return applyBrowserFilters; }
            set { applyBrowserFilters = value; }
        }
        
        public Color LocatorBeaconColor
        {
            get { return locatorBeaconColor; }
            set { locatorBeaconColor = value; }
        }
        
        [DefaultValue(400)]
        public int LocatorBeaconDuration
        {
            get { return locatorBeaconDuration; }
            set { locatorBeaconDuration = value; }
        }
        
        [DefaultValue(100)]
        public int LocatorBeaconSize
        {
            get { return locatorBeaconSize; }
            set { locatorBeaconSize = value; }
        }

        [DefaultValue(5)]
        public int MaxObjectDetailsObjects
        {
            get { return maxObjectDetailsObjects; }
            set { maxObjectDetailsObjects = value; }
        }

        /// <summary>
        /// The script results pane fields from here on are declared next to their properties;
        /// declaration order has no effect on initialization results here.
        /// </summary>
        private bool scriptResultsCollapsed;

        [DefaultValue(false)]
        public bool ScriptResultsCollapsed
        {
            get { return scriptResultsCollapsed; }
            set { scriptResultsCollapsed = value; }
        }
        private int scriptResultsHeight = 200;
        [DefaultValue(200)]
        public int ScriptResultsHeight
        {
            get { return scriptResultsHeight; }
            set { scriptResultsHeight = value; }
        }

        /// <summary>
        /// Stored as the int value of the enum below, so the default is 1 (InObjectPalette). The
        /// setter does not check the range, so a cast back to the enum can give a value that is not
        /// defined.
        /// </summary>
        private int viewObjectAtCursorMode = (int)ViewObjectAtCursorDisplayMode.InObjectPalette;
        [DefaultValue((int)ViewObjectAtCursorDisplayMode.InObjectPalette)]
        public int ViewObjectAtCursorMode
        {
            get { return viewObjectAtCursorMode; }
            set { viewObjectAtCursorMode = value; }
        }

        /// <summary>
        /// The members take the implicit values 0 and 1. Reordering or inserting members changes
        /// what the stored ints map to.
        /// </summary>
        public enum ViewObjectAtCursorDisplayMode
        {
            InDocumentWindow,
            InObjectPalette

        }

        private bool showScriptMap = true;
        [DefaultValue(true)]
        public bool ShowScriptMap
        {
            get { return showScriptMap; }
            set { showScriptMap = value; }
        }

        /// <summary>
        /// This flag decides whether the ScriptMapStatementsSettings getter rebuilds the list. It
        /// is public so it can be stored and restored along with the list.
        /// </summary>
        [DefaultValue(false)]
        public bool ScriptMapStatementsSettingsInitialized
        {
            get { return scriptMapStatementsSettingsInitialized; }
            set { scriptMapStatementsSettingsInitialized = value; }
        }
        private bool scriptMapStatementsSettingsInitialized = false;

        private ArrayList scriptMapStatementsSettings = new ArrayList();
        /// <summary>
        /// Returns the per-statement-type script map entries, filling in the defaults on the first
        /// read while the flag is false. The setter replaces the list object but leaves the flag
        /// alone.
        /// </summary>
        public ArrayList ScriptMapStatementsSettings
        {
            get
            {
                // The check looks only at the flag, not at the list's contents. If a list is
                // assigned while the flag is still false, the next read clears that same list
                // object and refills it with defaults. Set the flag to true before or together
                // with assigning a custom list.
                if (!scriptMapStatementsSettingsInitialized)
                {
                    // Only these three labels are text looked up through Global.GetString, keyed
                    // on the EditorForm type. The SQL keyword labels below stay as literal text.
                    string call = Global.GetString(typeof(EditorForm), "Procedure or function calls");
                    string assign = Global.GetString(typeof(EditorForm), "Variable assignments");
                    string decl = Global.GetString(typeof(EditorForm), "Variable declarations");

               	    // Clearing first keeps a list that already holds entries from ending up with
               	    // duplicates after the defaults are added.
               	    scriptMapStatementsSettings.Clear();
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Select, true, Color.FromArgb(36, 95, 229), "SELECT"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Insert, true, Color.FromArgb(45, 130, 10), "INSERT"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Update, true, Color.FromArgb(220, 125, 0), "UPDATE"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Delete, true, Color.FromArgb(255, 85, 0), "DELETE"));                 
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Create, true, Color.FromArgb(40, 130, 160), "CREATE"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Alter, true, Color.FromArgb(130, 130, 0), "ALTER"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Drop, true, Color.FromArgb(190, 80, 30), "DROP"));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Call, true, Color.FromArgb(154, 23, 174), call));
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.Assign, true, Color.FromArgb(100, 80, 180), assign));
                    // VarDecl is the only entry created with false; the other nine start as true.
                    // Entries stay in the order added, from Select to VarDecl, ten in all.
                    scriptMapStatementsSettings.Add(new ScriptMapStatementSettings(ScriptMapStatementType.VarDecl, false, Color.FromArgb(130, 130, 130), decl));
                    // The flag is set last. If building any entry throws, it stays false and the
                    // next read rebuilds the list from scratch.
                    scriptMapStatementsSettingsInitialized = true;
                }

                return scriptMapStatementsSettings;
            }
            set
            {
                scriptMapStatementsSettings = value;
            }
        }

        private bool hideSchemaInObjectNamesInScriptMap;
        [DefaultValue(false)]
        public bool HideSchemaInObjectNamesInScriptMap
        {
            get { return hideSchemaInObjectNamesInScriptMap; }
            set { hideSchemaInObjectNamesInScriptMap = value; }
        }

        private bool setKeywordsCaseInScriptMap;
        [DefaultValue(false)]
        public bool SetKeywordsCaseInScriptMap
        {
            get { return setKeywordsCaseInScriptMap; }
            set { setKeywordsCaseInScriptMap = value; }
        }

        private bool upperCaseKeywordsInScriptMap = true;
        [DefaultValue(true)]
        public bool UpperCaseKeywordsInScriptMap
        {
            get { return upperCaseKeywordsInScriptMap; }
            set { upperCaseKeywordsInScriptMap = value; }
        }

        private bool groupExecuteMergeResults;
        [DefaultValue(false)]
        public bool GroupExecuteMergeResults
        {
            get { return groupExecuteMergeResults; }
            set { groupExecuteMergeResults = value; }
        }


        private bool autoSyntaxCheck = true;
        [DefaultValue(true)]
        public bool AutoSyntaxCheck
        {
            get { return autoSyntaxCheck; }
            set { autoSyntaxCheck = value; }
        }

        private int explainPlanType = 3;
        [DefaultValue(3)]
        public int ExplainPlanType
        {
            get { return explainPlanType; }
            set { explainPlanType = value; }
        }

        private string snippetsQuickFolder = @"Favorites";
        [DefaultValue(@"Favorites")]
        public string SnippetsQuickFolder
        {
            get { return snippetsQuickFolder; }
            set { snippetsQuickFolder = value; }
        }

        private bool checkforBindvalues;
        [DefaultValue(false)]
        public bool CheckforBindValuesBeforeExplainPlan
        {
            get { return checkforBindvalues; }
            set { checkforBindvalues = value; }
        }

        /// <summary>
        /// Null or empty means "choose automatically"; the getter replaces it on the next read.
        /// </summary>
        private string defaultLanguage = null;

        public string DefaultLanguage
        {
            get
            {
                // Empty is treated the same as null, so assigning "" brings back the automatic
                // choice. The getter therefore never returns null or an empty string.
                if (defaultLanguage==null || defaultLanguage.Length==0)
                {
                    // Platforms are checked in priority order: MySQL, SQL Server, Oracle, then
                    // DB2, with XML as the fallback. If both MySQL and Oracle are installed, the
                    // result is "SQL (MySQL)". The choice is kept in the field, so installing a
                    // platform later does not change it until the value is cleared.
                    if (MapValidation.InstalledPlatforms.MySQLInstalled)
                        defaultLanguage = "SQL (MySQL)";
                    else if (MapValidation.InstalledPlatforms.SQLServerInstalled)
                        defaultLanguage = "SQL (SQLServer)";
                    else if (MapValidation.InstalledPlatforms.OracleInstalled)
                        defaultLanguage = "SQL (Oracle)";
                    else if (MapValidation.InstalledPlatforms.DB2Installed)
                        defaultLanguage = "SQL (DB2)";
                    else
                        defaultLanguage = "XML";
                }

                return defaultLanguage;
            }
            set
            {
                defaultLanguage = value;
            }
        }

        private bool disableAllHighlighting;

        [DefaultValue(false)]
        public bool DisableAllHighlighting
        {
            get { return disableAllHighlighting; }
            set
            {
                disableAllHighlighting = value;
                // Called on every assignment, even when the value does not change, so bulk updates
                // call the refresh once per set.
                EditorForm.RefreshSyntaxHighlighting();
            }
        }

        private string snippetsDirectory = null;
        public string SnippetsDirectory
        {
            get
            {
                // Only null triggers the default. An empty string is kept as is, unlike
                // DefaultLanguage, and assigning null brings back the derived path under
                // Global.ApplicationDataDirectory.
                if (snippetsDirectory == null)
                    snippetsDirectory = System.IO.Path.Combine(Global.ApplicationDataDirectory, @"Templates\Snippets");

                return snippetsDirectory;
            }
            set { snippetsDirectory = value; }
        }

        /// <summary>
        /// An untyped Hashtable. The setter accepts null, and the getter then returns null.
        /// </summary>
        private Hashtable dropAction = new Hashtable();
        public Hashtable DropAction
        {
            get { return dropAction; }
            set { dropAction = value; }
        }

        private string parameterPrefix = ":";
        [DefaultValue(":")]
        public string ParameterPrefix
        {
            get { return parameterPrefix; }
            set
            {
                // An empty string becomes null, null stays null, and any other value is kept
                // exactly, including whitespace. The getter never returns "".
                if (value != null && value.Length==0)
                    parameterPrefix = null;
                else
                    parameterPrefix = value;
            }
        }

        private string parameterSuffix = null;
        [DefaultValue(null)]
        public string ParameterSuffix
        {
            // Not normalized like the prefix, so an assigned "" stays "" rather than becoming
            // null.
            get { return parameterSuffix; }
            set { parameterSuffix = value; }
        }

        private string parameterEscape = @"\";
        [DefaultValue(@"\")]
        public string ParameterEscape
        {
            get { return parameterEscape; }
            // Same rule as ParameterPrefix: "" becomes null and other values are kept, with a
            // single backslash as the starting value.
            set
            {
                if (value != null && value.Length == 0)
                    parameterEscape = null;
                else
                    parameterEscape = value;
            }
        }

	    /// <summary>
	    /// Starts null; no template is set until one is assigned.
	    /// </summary>
	    private string defaultEmbeddedSqlTemplate;

        [DefaultValue(null)]
        public string DefaultEmbeddedSqlTemplate
        {
            get { return defaultEmbeddedSqlTemplate; }
            set { defaultEmbeddedSqlTemplate = value; }
        }

        private bool clearBeforeScript = true;

        [DefaultValue(true)]
        public bool ClearBeforeScript
        {
            get { return clearBeforeScript; }
            set { clearBeforeScript = value; }
        }

        /// <summary>
        /// Starts null and has no DefaultValue attribute, so it only holds whatever category was
        /// last assigned.
        /// </summary>
        private string lastMessageCategory;

        public string LastMessageCategory
        {
            get { return lastMessageCategory; }
            set { lastMessageCategory = value; }
        }
   }
}
