/*
 * Holds every application-wide option as a private field with a default initializer and a plain
 * property. LoadSettings deserializes the file with a SOAP formatter, and CompleteAfterLoad then
 * replaces any collection the file left null. SetupDefaults additionally fills in values that
 * depend on the machine. SaveSettings writes through a temporary file and then saves each module's
 * settings. Those module settings are created on demand by GetModuleSettings and kept outside the
 * serialized fields. MD5 checksums of the serialized objects let a caller detect changed options.
 * Changing MasterPassword raises ConvertPasswordEvent so the owners of encrypted values can move
 * them to the new key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Cryptography;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui.Session;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// The application's settings. They are read at start from Settings.xml in the application
	/// data folder (SOAP, field by field, so a file of an older version still loads) and written
	/// back at exit; the settings of the modules are kept beside it, one file each, through
	/// ModuleSettings.
	/// </summary>
	[Serializable]
	public sealed class ToadSettings : ModuleSettings
	{
		/// <summary>Name of the settings file in the settings folder.</summary>
		public const string SettingFileNameOnly = "Settings.xml";
		/// <summary>
		/// The default value of startupLocation.
		/// </summary>
		public const string ToadStudioOnlineURL = "toad://online/start";

		/// <summary>
		/// What the program shows at start. A new settings object uses Empty.
		/// </summary>
		public enum StartupEnum
		{
			ToadStudioOnline,
			CustomPage,
			Editor,
			Empty
		}

		public enum LookAndFeelEnum
		{
			Default,
			Office2003,
			Skin
		}

		/// <summary>
		/// fromDes is set up with the key of the old master password and toDes with the key of the
		/// new one. When either password is null, Encryption.Key is used instead.
		/// </summary>
		public delegate void ConvertPasswordHandler(object sender, SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes);

		/// <summary>
		/// Raised when the master password changes, so the owners of encrypted values can
		/// re-encrypt them with the new key.
		/// </summary>
		public static event ConvertPasswordHandler ConvertPasswordEvent;

		#region Fields

		// General
		private StartupEnum startupAction = StartupEnum.Empty;
		private string startupLocation = ToadStudioOnlineURL;
		private FormWindowState startupState = FormWindowState.Maximized;
		private bool startWithDefaultSession;
		private bool allowMultipleToadProcesses = true;
		private bool croakOnStartup = true;
		private bool checkNewVersion;
		private DateTime nextCheck = DateTime.Today;
		private DateTime firstStartTime = DateTime.Now;
		private string lastStartupVersion;
		/// <summary>
		/// Every new ToadSettings draws a fresh random Guid, so the identifier stays stable only if
		/// it is persisted.
		/// </summary>
		private string userGuid = Guid.NewGuid().ToString();
		private bool askedUsageReporting;
		private bool allowUsageReporting;
		private bool noInternet = true;
		private bool internalHelp = true;
		private bool registeredFreeware;
		private string registrationEnd = string.Empty;
		private bool newConnDocsDialogShown;
		private bool launchWindowStartUp;
		private bool modelessDialogsStayOnTop = true;
		private int elevationTimeout = 300;
		private int idleSpanMilliseconds = 250;
		private int hideMessageMilliseconds = 5000;
		private bool showDefaultHints = true;

		// Look and feel
		private LookAndFeelEnum lookAndFeel = LookAndFeelEnum.Skin;
		/// <summary>
		/// The DevExpress default skin. ApplyLookAndFeel applies it only when lookAndFeel is Skin.
		/// </summary>
		private string skinName = DevExpress.Skins.SkinManager.DefaultSkinName;
		private bool documentTabHeadersLocationLeft;
		private bool showConnectionInfoOnDocumentTabs = true;
		private bool onlyShowCurrentConnectionDocuments;
		private bool autoHideShowOnMouseHover = true;
		private bool showPaletteCategory = true;
		private Size connectionPopupSize = new Size(400, 300);
		private int scriptResultTabSelectorWidth;
		private Hashtable formBounds = new Hashtable();
		private ArrayList extraSubMenues = new ArrayList();
		private string keyboardBindings = "Default";

		// Files and folders
		private string fileOpenDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		/// <summary>
		/// The list of recent files, with maxRecentFiles as the limit the rest of the program is
		/// given.
		/// </summary>
		private StringCollection recentFiles = new StringCollection();
		private int maxRecentFiles = 10;
		private string networkShareRoot = string.Empty;
		private string snippetsShareDirectory = string.Empty;
		private string reportsShareDirectory = string.Empty;
		private string reportLogo;
		private string formatOptionsFile = "FormatterOptions.xml";
		/// <summary>
		/// Empty means "use the application data folder"; the FormatOptionsDir getter resolves it
		/// that way without storing the resolved path.
		/// </summary>
		private string formatOptionsDir = string.Empty;
		private bool oneClickUseNetworkShare;
		private bool oneClickShowSaveDialog = true;
		private string oneClickDefaultDir = string.Empty;
		private bool connectionUseNetworkShare;
		private string connectionImportExportDir = string.Empty;
		/// <summary>
		/// Filled by SetupDefaults when empty, and copied into connectionImportExportDir when that
		/// one is also empty.
		/// </summary>
		private string defaultConnectionImportExportDir = string.Empty;
		private bool doNotImportConnectionsAtStartup;
		private SortedList customAssociations = new SortedList();
		private bool documentsAutoRecovery = true;
		private int documentsRecoverySaveInterval = 5;

		// Connections and execution
		private bool newConnectionOnStartup;
		private bool newConnectionEditor = true;
		private bool newConnectionBrowser;
		private bool newConnectionQueryBuilder;
		private bool moveToTopOnConnect = true;
		private bool popupChangingConnectionChangesDocument = true;
		private bool backgroundConnectionsInSeparateConnection = true;
		private bool tryReopenLostConnections = true;
		private bool extendedConnectionHint;
		private bool pollConnectionServices = true;
		private int connectionTimeout = 15;
		private int commandTimeout;
		private int idleConnectionTimeout;
		private int maxOpenTransaction;
		private int maxBackgroundPause = 5;
		/// <summary>
		/// CompleteAfterLoad uses the same three arguments when a loaded object has no value here.
		/// </summary>
		private IntegerSetting searchInstancesTimeout = new IntegerSetting(1000, 60000, 5000);
		private Hashtable autoCommitProviders = new Hashtable();
		private bool autoCommitEachStatement;
		private int initialQueryFetch = 500;
		private int initialOracleFetch = 500;
		private bool applyFetchToEditor;
		private bool readLobs = true;
		private int maxResultSetsPerQuery = 50;
		private bool allScriptInOneTab;
		private bool alwaysPreviewScript;
		private bool quoteIdentifiers;
		private bool scriptQualifiedNames;
		private bool displayDatabaseExceptionsInMessageBox;
		private bool textScriptOutput;
		private bool textScriptResult = true;
		private bool outputShowConnection = true;
		private bool showAllSnippets;
		private string lastScriptOutput;
		private bool enabledExecutionTraceFile;
		private bool enabledExecutionTraceOutput;
		/// <summary>
		/// Unlike the collections above, this stays null until it is assigned; neither
		/// CompleteAfterLoad nor SetupDefaults creates it.
		/// </summary>
		private DataTable bindVariables;
		private int backgroundProcessTimeout = 10;
		private bool backgroundProcessCroak;
		private bool backgroundProcessTaskbar = true;

		// Confirmations, search, sessions, filters
		private Hashtable confirmations = new Hashtable();
		/// <summary>
		/// Starts with two engines whose link is null, meaning DefaultSearchLink supplies their
		/// built-in link.
		/// </summary>
		private Hashtable searchEngines = DefaultSearchEngines();
		private string defaultSearchEngine = "Help";
		private StringCollection searchHistory = new StringCollection();
		private ArrayList availableSessions = new ArrayList();
		/// <summary>
		/// Set by SetupDefaults to the first entry of availableSessions when it is null.
		/// </summary>
		private SessionSettings currentSession;
		private TrlContextCollection filterContext = new TrlContextCollection();
		private TrlContextCollection typeContext = new TrlContextCollection();
		private NamedFilterCollection namedFilters = new NamedFilterCollection();

		// Security
		private string masterPassword;
		/// <summary>
		/// A random DES IV generated per new object. CompleteAfterLoad creates a new one only if
		/// the value read from the file is null.
		/// </summary>
		private byte[] encryptionIV = NewIV();
		private string internetProxy;

		/// <summary>
		/// Not part of the settings file: each module saves its own settings. Both the
		/// serialization constructor and CompleteAfterLoad make sure a loaded object has a
		/// collection here.
		/// </summary>
		[NonSerialized]
		private ModuleSettingCollection moduleSettings = new ModuleSettingCollection();

		#endregion

		public ToadSettings()
		{
		}

		/// <summary>
		/// Starts with no module settings; GetModuleSettings creates each module's object again the
		/// first time it is asked for.
		/// </summary>
		public ToadSettings(SerializationInfo sinfo, StreamingContext context)
			: base(sinfo, context)
		{
			moduleSettings = new ModuleSettingCollection();
		}

		#region Load, defaults, save

		private static string SettingsDirectory
		{
			get { return Global.ApplicationDataDirectory; }
		}

		private static string SettingsFile
		{
			get { return Path.Combine(SettingsDirectory, SettingFileNameOnly); }
		}

		private static IFormatter CreateFormatter()
		{
			SoapFormatter formatter = new SoapFormatter();
			// With the Simple assembly format, serialized types are matched by assembly name
			// without version, so a file written by a different build can still resolve its types.
			formatter.Binder = new LazyTypeBinder();
			formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			return formatter;
		}

		/// <summary>
		/// The settings stored in the settings folder; null when none are stored yet.
		/// </summary>
		public static ToadSettings LoadSettings()
		{
			// A missing file is not an error here; the caller receives null.
			if (!File.Exists(SettingsFile))
				return null;
			return LoadSettings(SettingsFile);
		}

		/// <summary>
		/// Reads the settings stored in the given file.
		/// </summary>
		public static ToadSettings LoadSettings(string file)
		{
			// Other readers may open the file at the same time, but writers may not. A file that
			// cannot be deserialized raises an exception to the caller, because nothing here
			// catches it.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				ToadSettings settings = (ToadSettings)CreateFormatter().Deserialize(fs);
				// Fills in every collection the file lacks, so code using the loaded object never
				// sees those collections as null.
				settings.CompleteAfterLoad();
				return settings;
			}
		}

		/// <summary>
		/// Drops the loaded settings, so the next LoadSettings reads the file again.
		/// </summary>
		public static void UnloadSettings()
		{
			Global.Settings = null;
		}

		/// <summary>
		/// Values that depend on the machine and so are not part of a stored file's defaults.
		/// </summary>
		public void SetupDefaults()
		{
			// A stored folder that no longer exists falls back to the user's Personal folder.
			if (string.IsNullOrEmpty(fileOpenDirectory) || !Directory.Exists(fileOpenDirectory))
				fileOpenDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The default folder is set before the line below copies it, so
			// connectionImportExportDir never ends up empty.
			if (string.IsNullOrEmpty(defaultConnectionImportExportDir))
				defaultConnectionImportExportDir = Global.ApplicationDataDirectory;
			if (string.IsNullOrEmpty(connectionImportExportDir))
				connectionImportExportDir = defaultConnectionImportExportDir;
			// Guarantees availableSessions[0] exists for the assignment of currentSession below.
			if (availableSessions.Count == 0)
			{
				SessionSettings session = new SessionSettings();
				availableSessions.Add(session);
			}
			if (currentSession == null)
				currentSession = (SessionSettings)availableSessions[0];
			CompleteAfterLoad();
		}

		/// <summary>
		/// Replaces each null field with the same default its field initializer gives. LoadSettings
		/// and SetupDefaults both call it, so running it twice does no harm. A collection that is
		/// present but empty is kept as it is.
		/// </summary>
		private void CompleteAfterLoad()
		{
			if (moduleSettings == null)
				moduleSettings = new ModuleSettingCollection();
			if (formBounds == null) formBounds = new Hashtable();
			if (recentFiles == null) recentFiles = new StringCollection();
			if (searchHistory == null) searchHistory = new StringCollection();
			if (extraSubMenues == null) extraSubMenues = new ArrayList();
			if (confirmations == null) confirmations = new Hashtable();
			if (autoCommitProviders == null) autoCommitProviders = new Hashtable();
			if (searchEngines == null) searchEngines = DefaultSearchEngines();
			if (customAssociations == null) customAssociations = new SortedList();
			if (availableSessions == null) availableSessions = new ArrayList();
			if (filterContext == null) filterContext = new TrlContextCollection();
			if (typeContext == null) typeContext = new TrlContextCollection();
			if (namedFilters == null) namedFilters = new NamedFilterCollection();
			if (searchInstancesTimeout == null) searchInstancesTimeout = new IntegerSetting(1000, 60000, 5000);
			if (encryptionIV == null) encryptionIV = NewIV();
		}

		/// <summary>
		/// Writes the settings, and the settings of the modules, into the settings folder.
		/// </summary>
		public void SaveSettings()
		{
			// Serializes to a file with the suffix ".new" first, so a failure while writing leaves
			// the old settings file intact. The old file is deleted before the move because
			// File.Move refuses to overwrite an existing target.
			Directory.CreateDirectory(SettingsDirectory);
			string temp = SettingsFile + ".new";
			using (FileStream fs = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				CreateFormatter().Serialize(fs, this);
			}
			if (File.Exists(SettingsFile))
				File.Delete(SettingsFile);
			File.Move(temp, SettingsFile);
			// Iterates over a copy of the keys. A module that fails to save is reported through
			// NotificationManager, and the remaining modules are still written.
			foreach (string key in new ArrayList(moduleSettings.Keys))
			{
				try
				{
					moduleSettings.SaveModuleSettings(key);
				}
				catch (Exception exc)
				{
					NotificationManager.PreProcessException(exc);
				}
			}
		}

		/// <summary>
		/// Applies the chosen look and feel to every skinned control.
		/// </summary>
		public void ApplyLookAndFeel()
		{
			// Any value other than Office2003 or Skin, including an unknown number read from a
			// file, uses the flat style.
			switch (lookAndFeel)
			{
				case LookAndFeelEnum.Office2003:
					UserLookAndFeel.Default.SetStyle(LookAndFeelStyle.Office2003, false, false);
					break;
				case LookAndFeelEnum.Skin:
					// The extra skins are registered before SkinName is set, so a skin from that
					// set can be found by name.
					RegisterExtraSkins();
					UserLookAndFeel.Default.SetStyle(LookAndFeelStyle.Skin, false, false);
					UserLookAndFeel.Default.SkinName = skinName;
					break;
				default:
					UserLookAndFeel.Default.SetStyle(LookAndFeelStyle.Flat, true, false);
					break;
			}
		}

		/// <summary>
		/// Makes the extra skins available for the skin list.
		/// </summary>
		public static void RegisterExtraSkins()
		{
			DevExpress.UserSkins.BonusSkins.Register();
		}

		/// <summary>
		/// The settings object of a module, created with its defaults on first use.
		/// </summary>
		public ModuleSettings GetModuleSettings(Type type)
		{
			// Keyed by the type's full name. A missing entry, or a stored object of another type,
			// is replaced by a new instance built with the type's public parameterless constructor
			// and stored, so later calls return that same instance.
			ModuleSettings settings = moduleSettings[type.FullName];
			if (settings == null || !type.IsInstanceOfType(settings))
			{
				settings = (ModuleSettings)Activator.CreateInstance(type);
				moduleSettings[type.FullName] = settings;
			}
			return settings;
		}

		/// <summary>
		/// Writes the settings of one module now.
		/// </summary>
		public void SaveModuleSettings(Type type)
		{
			// A module whose settings were never created or loaded is skipped; nothing is written
			// for it.
			if (moduleSettings.ContainsKey(type.FullName))
				moduleSettings.SaveModuleSettings(type.FullName);
		}

		/// <summary>
		/// A checksum per settings object of this module (its type's namespace ends with the
		/// module name; the application settings are always included), to tell later whether
		/// the options pages changed them.
		/// </summary>
		public Dictionary<Type, byte[]> GetSettingsChecksums(string module)
		{
			// The application settings are keyed by their own type. A module object is included
			// when module is null, when its namespace ends with module, or when its type name
			// starts with module. For example, module "Editor" matches a type in namespace
			// "X.Editor" or a type named "EditorSettings".
			Dictionary<Type, byte[]> sums = new Dictionary<Type, byte[]>();
			sums[GetType()] = Checksum(this);
			// Iterates over a copy of the values, as SaveSettings does.
			foreach (object o in new ArrayList(moduleSettings.Values))
			{
				if (o != null && (module == null || o.GetType().Namespace.EndsWith(module) || o.GetType().Name.StartsWith(module)))
					sums[o.GetType()] = Checksum(o);
			}
			return sums;
		}

		/// <summary>
		/// Compares against a dictionary from GetSettingsChecksums. A type whose object no longer
		/// exists is skipped. Any checksum that differs in length or in a single byte counts as a
		/// change, and the first difference returns true.
		/// </summary>
		public bool IsSettingsChecksumModified(Dictionary<Type, byte[]> checksums)
		{
			foreach (KeyValuePair<Type, byte[]> kv in checksums)
			{
				// ToadSettings is matched to this object; every other type is looked up by its
				// full name in the module collection.
				object current = kv.Key == GetType() ? this : (object)moduleSettings[kv.Key.FullName];
				if (current == null)
					continue;
				byte[] sum = Checksum(current);
				if (sum.Length != kv.Value.Length)
					return true;
				for (int i = 0; i < sum.Length; i++)
					if (sum[i] != kv.Value[i])
						return true;
			}
			return false;
		}

		/// <summary>
		/// The MD5 hash of the object's SOAP serialization, so any change to a serialized field
		/// changes the 16-byte result. moduleSettings is NonSerialized, so changes to a module show
		/// up only in that module's own checksum.
		/// </summary>
		private static byte[] Checksum(object o)
		{
			using (MemoryStream ms = new MemoryStream())
			using (MD5 md5 = MD5.Create())
			{
				new SoapFormatter().Serialize(ms, o);
				return md5.ComputeHash(ms.ToArray());
			}
		}

		/// <summary>
		/// Whether the hint of the action is shown with its caption.
		/// </summary>
		public bool ShowDefaultHints(ActionEntry action)
		{
			// A null action, or one with an empty hint, always gives false.
			return showDefaultHints && action != null && !string.IsNullOrEmpty(action.Hint);
		}

		/// <summary>
		/// The built-in search link of a search engine ({0} is the search text).
		/// </summary>
		public static string DefaultSearchLink(string name)
		{
			// The link for each name contains {0} where the search text goes. Names without a
			// built-in link return null.
			switch (name)
			{
				case "Google":
					return "http://www.google.com/search?q={0}";
				case "Bing":
					return "http://www.bing.com/search?q={0}";
				default:
					return null;
			}
		}

		/// <summary>
		/// A null value means the engine uses DefaultSearchLink(name) rather than a stored link.
		/// </summary>
		private static Hashtable DefaultSearchEngines()
		{
			Hashtable engines = new Hashtable();
			engines["Google"] = null;
			engines["Bing"] = null;
			return engines;
		}

		private static byte[] NewIV()
		{
			// The provider only generates the random IV; it is disposed once the IV has been read.
			using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
			{
				des.GenerateIV();
				return des.IV;
			}
		}

		#endregion

		#region Properties

		public StartupEnum StartupAction { get { return startupAction; } set { startupAction = value; } }
		public string StartupLocation { get { return startupLocation; } set { startupLocation = value; } }
		public FormWindowState StartupState { get { return startupState; } set { startupState = value; } }
		public bool StartWithDefaultSession { get { return startWithDefaultSession; } set { startWithDefaultSession = value; } }
		public bool AllowMultipleToadProcesses { get { return allowMultipleToadProcesses; } set { allowMultipleToadProcesses = value; } }
		public bool CroakOnStartup { get { return croakOnStartup; } set { croakOnStartup = value; } }
		public bool CheckNewVersion { get { return checkNewVersion; } set { checkNewVersion = value; } }
		public DateTime NextCheck { get { return nextCheck; } set { nextCheck = value; } }
		public DateTime FirstStartTime { get { return firstStartTime; } set { firstStartTime = value; } }
		public string LastStartupVersion { get { return lastStartupVersion; } set { lastStartupVersion = value; } }
		public string UserGuid { get { return userGuid; } set { userGuid = value; } }
		public bool AskedUsageReporting { get { return askedUsageReporting; } set { askedUsageReporting = value; } }
		public bool AllowUsageReporting { get { return allowUsageReporting; } set { allowUsageReporting = value; } }
		public bool NoInternet { get { return noInternet; } set { noInternet = value; } }
		public bool InternalHelp { get { return internalHelp; } set { internalHelp = value; } }
		public bool RegisteredFreeware { get { return registeredFreeware; } set { registeredFreeware = value; } }
		public string RegistrationEnd { get { return registrationEnd; } set { registrationEnd = value; } }
		public bool NewConnDocsDialogShown { get { return newConnDocsDialogShown; } set { newConnDocsDialogShown = value; } }
		public bool LaunchWindowStartUp { get { return launchWindowStartUp; } set { launchWindowStartUp = value; } }
		public bool ModelessDialogsStayOnTop { get { return modelessDialogsStayOnTop; } set { modelessDialogsStayOnTop = value; } }
		public int ElevationTimeout { get { return elevationTimeout; } set { elevationTimeout = value; } }
		public int IdleSpanMilliseconds { get { return idleSpanMilliseconds; } set { idleSpanMilliseconds = value; } }
		public int HideMessageMilliseconds { get { return hideMessageMilliseconds; } set { hideMessageMilliseconds = value; } }

		public LookAndFeelEnum LookAndFeel { get { return lookAndFeel; } set { lookAndFeel = value; } }
		public string SkinName { get { return skinName; } set { skinName = value; } }
		public bool DocumentTabHeadersLocationLeft { get { return documentTabHeadersLocationLeft; } set { documentTabHeadersLocationLeft = value; } }
		public bool ShowConnectionInfoOnDocumentTabs { get { return showConnectionInfoOnDocumentTabs; } set { showConnectionInfoOnDocumentTabs = value; } }
		/// <summary>The Interface page's "only documents of the current connection" choice.</summary>
		public bool OnlyShowCurrentConnectionDocuments { get { return onlyShowCurrentConnectionDocuments; } set { onlyShowCurrentConnectionDocuments = value; } }
		public bool AutoHideShowOnMouseHover { get { return autoHideShowOnMouseHover; } set { autoHideShowOnMouseHover = value; } }
		public bool ShowPaletteCategory { get { return showPaletteCategory; } set { showPaletteCategory = value; } }
		public Size ConnectionPopupSize { get { return connectionPopupSize; } set { connectionPopupSize = value; } }
		public int ScriptResultTabSelectorWidth { get { return scriptResultTabSelectorWidth; } set { scriptResultTabSelectorWidth = value; } }
		/// <summary>Last bounds of the forms, by form type name.</summary>
		public Hashtable FormBounds { get { return formBounds; } }
		public ArrayList ExtraSubMenues { get { return extraSubMenues; } }
		public string KeyboardBindings { get { return keyboardBindings; } set { keyboardBindings = value; } }

		public string FileOpenDirectory { get { return fileOpenDirectory; } set { fileOpenDirectory = value; } }
		public StringCollection RecentFiles { get { return recentFiles; } }
		public int MaxRecentFiles { get { return maxRecentFiles; } set { maxRecentFiles = value; } }
		public string NetworkShareRoot { get { return networkShareRoot; } set { networkShareRoot = value; } }
		public string SnippetsShareDirectory { get { return snippetsShareDirectory; } set { snippetsShareDirectory = value; } }
		public string ReportsShareDirectory { get { return reportsShareDirectory; } set { reportsShareDirectory = value; } }
		public string ReportLogo { get { return reportLogo; } set { reportLogo = value; } }
		public string FormatOptionsFile { get { return formatOptionsFile; } set { formatOptionsFile = value; } }
		public string FormatOptionsDir
		{
			// The stored field stays empty, so the getter keeps following the application data
			// folder wherever that is.
			get { return string.IsNullOrEmpty(formatOptionsDir) ? Global.ApplicationDataDirectory : formatOptionsDir; }
			set { formatOptionsDir = value; }
		}
		public bool OneClickUseNetworkShare { get { return oneClickUseNetworkShare; } set { oneClickUseNetworkShare = value; } }
		public bool OneClickShowSaveDialog { get { return oneClickShowSaveDialog; } set { oneClickShowSaveDialog = value; } }
		public string OneClickDefaultDir { get { return oneClickDefaultDir; } set { oneClickDefaultDir = value; } }
		public bool ConnectionUseNetworkShare { get { return connectionUseNetworkShare; } set { connectionUseNetworkShare = value; } }
		public string ConnectionImportExportDir { get { return connectionImportExportDir; } set { connectionImportExportDir = value; } }
		public string DefaultConnectionImportExportDir { get { return defaultConnectionImportExportDir; } set { defaultConnectionImportExportDir = value; } }
		public bool DoNotImportConnectionsAtStartup { get { return doNotImportConnectionsAtStartup; } set { doNotImportConnectionsAtStartup = value; } }
		/// <summary>File associations added by the user, by extension.</summary>
		public SortedList CustomAssociations { get { return customAssociations; } set { customAssociations = value; } }
		public bool DocumentsAutoRecovery { get { return documentsAutoRecovery; } set { documentsAutoRecovery = value; } }
		/// <summary>Minutes between document recovery saves.</summary>
		public int DocumentsRecoverySaveInterval { get { return documentsRecoverySaveInterval; } set { documentsRecoverySaveInterval = value; } }

		public bool NewConnectionOnStartup { get { return newConnectionOnStartup; } set { newConnectionOnStartup = value; } }
		public bool NewConnectionEditor { get { return newConnectionEditor; } set { newConnectionEditor = value; } }
		public bool NewConnectionBrowser { get { return newConnectionBrowser; } set { newConnectionBrowser = value; } }
		public bool NewConnectionQueryBuilder { get { return newConnectionQueryBuilder; } set { newConnectionQueryBuilder = value; } }
		public bool MoveToTopOnConnect { get { return moveToTopOnConnect; } set { moveToTopOnConnect = value; } }
		public bool PopupChangingConnectionChangesDocument { get { return popupChangingConnectionChangesDocument; } set { popupChangingConnectionChangesDocument = value; } }
		public bool BackgroundConnectionsInSeparateConnection { get { return backgroundConnectionsInSeparateConnection; } set { backgroundConnectionsInSeparateConnection = value; } }
		public bool TryReopenLostConnections { get { return tryReopenLostConnections; } set { tryReopenLostConnections = value; } }
		public bool ExtendedConnectionHint { get { return extendedConnectionHint; } set { extendedConnectionHint = value; } }
		public bool PollConnectionServices { get { return pollConnectionServices; } set { pollConnectionServices = value; } }
		/// <summary>Seconds.</summary>
		public int ConnectionTimeout { get { return connectionTimeout; } set { connectionTimeout = value; } }
		/// <summary>Seconds; 0 for none.</summary>
		public int CommandTimeout { get { return commandTimeout; } set { commandTimeout = value; } }
		public int IdleConnectionTimeout { get { return idleConnectionTimeout; } set { idleConnectionTimeout = value; } }
		/// <summary>Seconds a transaction may stay open before the user is asked; 0 for no limit.</summary>
		public int MaxOpenTransaction { get { return maxOpenTransaction; } set { maxOpenTransaction = value; } }
		/// <summary>Seconds a background read may be paused; negative for no pause.</summary>
		public int MaxBackgroundPause { get { return maxBackgroundPause; } set { maxBackgroundPause = value; } }
		/// <summary>Milliseconds.</summary>
		public IntegerSetting SearchInstancesTimeout { get { return searchInstancesTimeout; } }
		/// <summary>Auto commit per provider type.</summary>
		public Hashtable AutoCommitProviders { get { return autoCommitProviders; } }
		public bool AutoCommitEachStatement { get { return autoCommitEachStatement; } set { autoCommitEachStatement = value; } }
		/// <summary>Rows fetched at first; 0 for all.</summary>
		public int InitialQueryFetch { get { return initialQueryFetch; } set { initialQueryFetch = value; } }
		public int InitialOracleFetch { get { return initialOracleFetch; } set { initialOracleFetch = value; } }
		public bool ApplyFetchToEditor { get { return applyFetchToEditor; } set { applyFetchToEditor = value; } }
		public bool ReadLobs { get { return readLobs; } set { readLobs = value; } }
		public int MaxResultSetsPerQuery { get { return maxResultSetsPerQuery; } set { maxResultSetsPerQuery = value; } }
		public bool AllScriptInOneTab { get { return allScriptInOneTab; } set { allScriptInOneTab = value; } }
		public bool AlwaysPreviewScript { get { return alwaysPreviewScript; } set { alwaysPreviewScript = value; } }
		public bool QuoteIdentifiers { get { return quoteIdentifiers; } set { quoteIdentifiers = value; } }
		public bool ScriptQualifiedNames { get { return scriptQualifiedNames; } set { scriptQualifiedNames = value; } }
		public bool DisplayDatabaseExceptionsInMessageBox { get { return displayDatabaseExceptionsInMessageBox; } set { displayDatabaseExceptionsInMessageBox = value; } }
		public bool TextScriptOutput { get { return textScriptOutput; } set { textScriptOutput = value; } }
		public bool TextScriptResult { get { return textScriptResult; } set { textScriptResult = value; } }
		public bool OutputShowConnection { get { return outputShowConnection; } set { outputShowConnection = value; } }
		public bool ShowAllSnippets { get { return showAllSnippets; } set { showAllSnippets = value; } }
		public string LastScriptOutput { get { return lastScriptOutput; } set { lastScriptOutput = value; } }
		public bool EnabledExecutionTraceFile { get { return enabledExecutionTraceFile; } set { enabledExecutionTraceFile = value; } }
		public bool EnabledExecutionTraceOutput { get { return enabledExecutionTraceOutput; } set { enabledExecutionTraceOutput = value; } }
		public DataTable BindVariables { get { return bindVariables; } set { bindVariables = value; } }
		/// <summary>Seconds after which a finished background process is announced.</summary>
		public int BackgroundProcessTimeout { get { return backgroundProcessTimeout; } set { backgroundProcessTimeout = value; } }
		public bool BackgroundProcessCroak { get { return backgroundProcessCroak; } set { backgroundProcessCroak = value; } }
		public bool BackgroundProcessTaskbar { get { return backgroundProcessTaskbar; } set { backgroundProcessTaskbar = value; } }

		/// <summary>Remembered answers of the confirmations, by confirmation name.</summary>
		public Hashtable Confirmations { get { return confirmations; } }
		/// <summary>Search engine name to search link (null for the built-in link).</summary>
		public Hashtable SearchEngines { get { return searchEngines; } }
		public string DefaultSearchEngine { get { return defaultSearchEngine; } set { defaultSearchEngine = value; } }
		public StringCollection SearchHistory { get { return searchHistory; } }
		public ArrayList AvailableSessions { get { return availableSessions; } }
		public SessionSettings CurrentSession { get { return currentSession; } set { currentSession = value; } }
		/// <summary>The object filters, by trl.</summary>
		public TrlContextCollection FilterContext { get { return filterContext; } }
		/// <summary>Per object type customizations, by trl and context name.</summary>
		public TrlContextCollection TypeContext { get { return typeContext; } }
		public NamedFilterCollection NamedFilters { get { return namedFilters; } }

		/// <summary>
		/// The password that protects the stored connection passwords; null for none. Setting it
		/// re-encrypts the values encrypted with the old one.
		/// </summary>
		public string MasterPassword
		{
			get { return masterPassword; }
			set
			{
				// Setting the same value again does nothing, so no re-encryption runs.
				if (masterPassword == value)
					return;
				// The event is copied to a local before the null check so the same handler list is
				// checked and called.
				ConvertPasswordHandler handler = ConvertPasswordEvent;
				if (handler != null)
				{
					SymmetricAlgorithm from = new DESCryptoServiceProvider();
					SymmetricAlgorithm to = new DESCryptoServiceProvider();
					// A null password on either side uses Encryption.Key as key material. For
					// example, setting the first password converts from the Encryption.Key setup
					// to the new password's setup.
					Encryption.SetupDesProvider(from, masterPassword ?? Encryption.Key);
					Encryption.SetupDesProvider(to, value ?? Encryption.Key);
					handler(this, from, to);
				}
				// Stored only after the handlers run, so during the conversion the getter still
				// returns the old password.
				masterPassword = value;
			}
		}

		public byte[] EncryptionIV { get { return encryptionIV; } }
		/// <summary>The proxy settings, encrypted; null for none.</summary>
		public string InternetProxy { get { return internetProxy; } set { internetProxy = value; } }

		#endregion
	}
}
