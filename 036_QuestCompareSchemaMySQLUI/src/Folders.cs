/*
 * Keeps the application's user preferences in one lazily created Options object and stores them as
 * an XML file in the user folder. The first read of Instance loads the file through LoadOptions,
 * then pads the shared connection list to two entries. Callers change properties on that object
 * and call Save, which trims the list to two, creates the folder if it is missing and lets
 * SaveOptions rewrite the whole file from Instance. LoadOptions and SaveOptions read and write the
 * same element names by hand, so a setting added to one must be added to the other. Recent servers
 * and recent files are kept as bounded lists with the newest entry last, and a static
 * OptionsChanged event lets any code notify listeners of changes.
 */
using System;
using System.IO;
using System.Xml;
namespace Quest.Compare.Schema.MySQL.UI { [Serializable()] public class Options                                    { 
/// <summary>
/// Read from the resources once, when the type is initialised; LoadOptions uses it as the message
/// of the exception it throws when the file cannot be loaded.
/// </summary>
public  static readonly   System.String My_UI_Options_NoXML   = ResourceLoader.GetResString("My_UI_Options_NoXML");
[NonSerialized()] private static readonly   System.String m_Key           =                 "MySchCmp";                  // DO NOT CHANGE
[NonSerialized()] private static            System.String m_AppName       =                  "MYSQL Schema Compare";
[NonSerialized()] private static readonly   System.String m_FileName      =                  "MySchemaOptions.xml"; // DO NOT CHANGE
/// <summary>
/// Cached singleton behind Instance. It stays null until Instance is first read, and the AppName
/// setter resets it so the next read of Instance loads the file again.
/// </summary>
[NonSerialized()] private static            Options        m_Instance      =                                 null; 

/// <summary>
/// Default version for a new Options; LoadOptions overwrites it only if it gets as far as the
/// Version element.
/// </summary>
private int m_Version=1;
#pragma warning disable 0414
/// <summary>
/// Default upper bound for ServerLastItems; a value of zero or less turns off trimming in
/// RefreshRecent.
/// </summary>
[NonSerialized()] private int m_ServerListCount  =                                           10;
#pragma warning restore 0414
/// <summary>
/// Default upper bound for RecentFiles; a value of zero or less turns off trimming in
/// RefreshRecentFileList.
/// </summary>
private int m_RecentlyFileListCount  =                                                       4  ;
private System.Collections.ArrayList m_RecentFiles;

[System.Xml.Serialization.XmlArrayItem("ServerName", typeof(string))]
public System.Collections.ArrayList ServerLastItems  {   get {if(m_ServerLastItems == null) {m_ServerLastItems = new System.Collections.ArrayList();} return m_ServerLastItems;} set {m_ServerLastItems = value;}}
	private System.Collections.ArrayList m_ServerLastItems;

	private bool m_HideWizardWelcomePage;

        private Quest.Compare.Schema.Common.PlInterfaces.ICNSPlSettings m_iPLSettings;

    //Manage recents Servers

    private void RefreshRecent()
    {
        // A limit of zero or less means no limit, so the list is left as it is.
        if (ServerListCount > 0)
        {
            // Removes from the front, where the oldest names sit, until the count fits. Example:
            // 12 names with a limit of 10 removes the first two and keeps the last 10.
            while (ServerLastItems.Count > ServerListCount)
            {
                ServerLastItems.RemoveAt(0);
            }
        }
    }

/// <summary>
/// Bound used by RefreshRecent; lowering it takes effect only on the next AddServerName call.
/// </summary>
public int ServerListCount         { get {  return m_ServerListCount;            } set { m_ServerListCount          = value;}}

    /// <summary>
    /// Moves a server name to the end of the recent list, which marks it as the newest. A null
    /// argument throws NullReferenceException at ToUpper.
    /// </summary>
    public void AddServerName(System.String server)
    {
        // Names are stored in upper case, so the duplicate check below ignores case. Example:
        // "db1" and "DB1" both end up as "DB1".
        System.String sServer = server.ToUpper();
        // The local-server alias is the one exception and is stored in lower case as "(local)".
        if (sServer == "(LOCAL)")
        {
            sServer = sServer.ToLower();
        }

        // Trims first, in case the limit was lowered since the last call.
        RefreshRecent();
        // Takes out every copy of the name, not just the first, so it appears only once after the
        // Add below. Example: with a limit of 4 and [A, B, C, D], adding B gives [A, C, D] and
        // then [A, C, D, B].
        while (ServerLastItems.IndexOf(sServer) >= 0)
        {
            ServerLastItems.RemoveAt(ServerLastItems.IndexOf(sServer));
        }
        ServerLastItems.Add(sServer);
        // Trims again because the Add can push the count one past the limit.
        RefreshRecent();
    }

        /// <summary>
        /// Created on first read as a CNSPlSettings, so LoadOptions can call SetOption on a new
        /// Options right away.
        /// </summary>
        public Quest.Compare.Schema.Common.PlInterfaces.ICNSPlSettings PLSettings { get {if(m_iPLSettings == null) { m_iPLSettings = new Quest.Compare.Schema.Common.Pl.CNSPlSettings(); } return m_iPLSettings;} set {if (m_iPLSettings != value) {m_iPLSettings = value;}}}

public int RecentlyFileListCount   { get {  return m_RecentlyFileListCount;      } set { m_RecentlyFileListCount    = value;}}
/// <summary>
/// Like ServerLastItems, the getter creates an empty list on first use or after null was assigned.
/// </summary>
public System.Collections.ArrayList RecentFiles  {   get {if(m_RecentFiles == null) {m_RecentFiles = new System.Collections.ArrayList();} return m_RecentFiles;} set {m_RecentFiles = value;}}

/// <summary>
/// Must be set before FileName, Save or SaveOptions are used, because the file path is built from
/// it.
/// </summary>
public              static      System.String               UserFolder {get{ return m_UserFolder;}  set {m_UserFolder = value;}}
/// <summary>
/// Joins the folder and the fixed file name with a backslash. Example: folder C:\Data gives
/// C:\Data\MySchemaOptions.xml.
/// </summary>
public              static      System.String               FileName   {get{ return Options.UserFolder + @"\" + m_FileName;}}
/// <summary>
/// The setter drops the cached singleton, so the next read of Instance goes back to LoadOptions and
/// the file.
/// </summary>
public              static      System.String               AppName    {get{ return m_AppName;}     set {m_Instance = null; m_AppName    = value;}}



        /// <summary>
        /// Created on demand by GeneralPageOptions; LoadOptions fills it field by field.
        /// </summary>
        private GeneralOptions			m_GeneralPageOptions;
        /// <summary>
        /// Created on demand by Filter; also the source of the OnApplyFilter event.
        /// </summary>
        private FilterSchema            m_Filter;
        

		/// <summary>
		/// Lazily loads the singleton and then runs CheckConectionList on every read, not only the
		/// first. So the connection list has at least two entries whenever Instance returns, which
		/// SaveOptions needs for its fixed indexes 0 and 1.
		/// </summary>
		public  static Options                     Instance           
		{ 
			get 
			{ 
				if (m_Instance == null) 
				{	
					m_Instance = LoadOptions();
				}

    CheckConectionList( m_Instance );

    return                   m_Instance;
		} 
	    }
/// <summary>
/// Static, so every Options object shares this one list through the ConnectionList property.
/// Clearing or trimming it on any instance changes what Instance and SaveOptions see.
/// </summary>
private              static System.Collections.ArrayList m_ConnectionList             = null;
[NonSerialized()]
private              static System.String               m_UserFolder                 = System.String.Empty;

/// <summary>
/// The getter creates the shared list on first use; the setter replaces it for all instances at
/// once.
/// </summary>
[System.Xml.Serialization.XmlArrayItem("ConnectParams", typeof(ConnectParams))]
public System.Collections.ArrayList ConnectionList  { get  { 
	if(m_ConnectionList == null) {m_ConnectionList = new System.Collections.ArrayList();} 
	return                                           m_ConnectionList;} 
	set                                              {m_ConnectionList = value;}}

public int Version                 { get {  return m_Version;                    } set { m_Version                  = value;}}
public bool HideWizardWelcomePage  { get {  return m_HideWizardWelcomePage;      } set { m_HideWizardWelcomePage    = value;}}
        
[System.Xml.Serialization.XmlIgnore()]
public static System.String Key                   { get {  return m_Key;   } }

        /// <summary>
        /// Adds new ConnectParams entries until there are at least two. Example: 0 entries gives 2
        /// new ones, 1 entry gets 1 new one, and 3 entries are left alone.
        /// </summary>
        private static void CheckConectionList( Options optioninstance )
        {
            while (optioninstance.ConnectionList.Count < 2)
            {
                ConnectParams pcn = new ConnectParams();
                optioninstance.ConnectionList.Add(pcn);
            }
        }

/// <summary>
/// Returns the current user's roaming application-data folder as reported by the runtime.
/// </summary>
private static System.String FilePath()
{
   return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData );
}

/// <summary>
/// Writes the current settings to disk. Because the connection list is shared, the trimming here
/// changes what SaveOptions writes, but every other value SaveOptions writes comes from Instance
/// rather than from this object.
/// </summary>
public void Save( )
{
    if(ConnectionList.Count > 2)
    { 
        // Removes the last entry Count - 2 times, which leaves exactly the first two. Example:
        // with 5 entries, i runs 3, 2, 1, giving three removals and leaving 2.
        for(int i = ConnectionList.Count-2;i>0;i--)
        {
            ConnectionList.RemoveAt(ConnectionList.Count -1) ;
        }
    }

    // Creates the folder first, because the XmlTextWriter in SaveOptions opens the file outside
    // its try block and would throw to the caller if the folder is missing.
    if (System.IO.Directory.Exists(Options.UserFolder) == false)
    {
        System.IO.Directory.CreateDirectory(Options.UserFolder);
    }
    
    Options.SaveOptions();

}


        /// <summary>
        /// Returns the loaded options when the file exists and loading gives an object, and a
        /// default Options when the file is absent or loading throws or returns null.
        /// </summary>
        protected static Options Deserialize( )
        {

            Options op = null;

            if (File.Exists(Options.FileName))
            {
                 // Any exception from loading is turned into null here, so the fallback below
                 // still yields a usable object.
                 try{ op = Options.LoadOptions(); } catch {op = null;}
            }
       
            if(op == null) op = new Options(); 

            return op;

        }
        /// <summary>
        /// Same trimming rule as RefreshRecent, applied to the recent-file list: oldest entries go
        /// first, and a limit of zero or less keeps everything.
        /// </summary>
        private void RefreshRecentFileList()
        {
            if (RecentlyFileListCount > 0)
            {
                while (RecentFiles.Count > RecentlyFileListCount)
                {
                    RecentFiles.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Moves a file path to the end of RecentFiles, the newest spot. Matching uses
        /// ArrayList.IndexOf with string equality, so paths that differ only in case count as
        /// different entries.
        /// </summary>
        public void AddRecentFile(System.String recent)
        { 

            // Trims before and after, the same way AddServerName does, so a lowered limit applies
            // and the Add cannot leave the list one entry too long.
            RefreshRecentFileList();
            RemoveRecentFile(recent);
            RecentFiles.Add(recent);
            RefreshRecentFileList();
        }

        /// <summary>
        /// Removes every occurrence of the path by searching again after each removal until IndexOf
        /// returns -1.
        /// </summary>
        public bool RemoveRecentFile(System.String sFilename)
        {
            int i = -1;

            while ((i = RecentFiles.IndexOf(sFilename)) >= 0)
            { RecentFiles.RemoveAt(i); }
            return (i >= 0);
        }


        /// <summary>
        /// Created on first read so that LoadOptions and SaveOptions can reach its fields on any
        /// Options object.
        /// </summary>
        public GeneralOptions  GeneralPageOptions { get {if(m_GeneralPageOptions == null) { m_GeneralPageOptions = new GeneralOptions(); } return m_GeneralPageOptions;} set {if (m_GeneralPageOptions != value) {m_GeneralPageOptions = value;}}}
        /// <summary>
        /// Created on first read; LoadOptions sets its DiffFilter and ObjFilter flags directly.
        /// </summary>
        public FilterSchema              Filter   { get {if(m_Filter == null)             { m_Filter             = new FilterSchema();    } return m_Filter          ;} set {if (m_Filter          != value) {m_Filter           = value;}}}

  
/***************************/
#region Options_Events

public event System.EventHandler        OnApplyFilter
{
    // Subscriptions are forwarded to the singleton's Filter no matter which Options object they
    // are made on. Adding a handler can therefore trigger the first load of the file through
    // Instance.
    add    { Instance.Filter.OnApplyFilter += value; }
	remove { Instance.Filter.OnApplyFilter -= value; } 
}

   /// <summary>
   /// Static delegate behind OptionsChanged; it is null while there are no subscribers.
   /// </summary>
   private static event OptionsEventHandler m_OptionsChanged;

   public static event OptionsEventHandler  OptionsChanged
   {

	   // Synchronized on a static accessor locks on the type, so concurrent add and remove calls
	   // cannot lose each other's Combine or Remove result.
	   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	   add
	   {
		   m_OptionsChanged = (OptionsEventHandler)System.Delegate.Combine(m_OptionsChanged, value);
	   }
	   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	   remove
	   {
		   m_OptionsChanged = (OptionsEventHandler)System.Delegate.Remove(m_OptionsChanged, value);
	   }
   }
/// <summary>
/// Calls every subscriber with the given sender and arguments. The null check skips the call when
/// no handler is attached.
/// </summary>
public static void RaiseOptionsChangedNotify(object sender, OptionsEventArgs args)
{   
    if(m_OptionsChanged != null)  { m_OptionsChanged(sender, args); }
   
} // RaiseOptionsChangedNotify
#endregion   

	    
        /// <summary>
        /// Builds a new Options from the XML file. If the file cannot be loaded, it returns a
        /// default Options. If a needed element is missing or a value cannot be converted, the
        /// exception is caught below and the object is returned with only the values read before
        /// the failure.
        /// </summary>
        public static Options LoadOptions( )  
        {

            Options op = null;

		 // Setting XmlResolver to null stops the document from fetching external resources such as
		 // a DTD referenced by the file.
		 System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		 doc.XmlResolver = null;
		 try
		 {
		  try
		  {
           doc.Load(FileName);
		  }
		  catch
		  {
			// Creates the object before throwing, so the outer catch returns a default Options
			// instead of null.
			op = new Options();
			throw new System.Exception(My_UI_Options_NoXML);
		  }
		
		  // A successful Load always has a document element, so after a load this branch is the
		  // normal path.
		  if (doc.ChildNodes.Count > 0) 
		  {
          op = new Options();

          
           XmlElement root = doc.DocumentElement;
           System.Xml.XmlNodeList nlChilds; 
           System.Xml.XmlNode      ChildaNode;
           

#region serverlist
               // If ServerLastItems is missing, SelectNodes on null throws, and the result keeps
               // every default value.
               ChildaNode = root.SelectSingleNode("ServerLastItems");

               System.Xml.XmlNodeList serverxmlnodes = ChildaNode.SelectNodes("ServerName");

               foreach (System.Xml.XmlNode cnz in serverxmlnodes)
               {
                   string serv = cnz.InnerText;
                   op.ServerLastItems.Add(serv);
               }
#endregion
//PLSettings
#region PLSettings
           System.Xml.XmlNode settings        = root.SelectSingleNode("PLSettings");
           {
               // Each flag is parsed with Convert.ToBoolean, which accepts the "True" and "False"
               // strings that SaveOptions writes through bool.ToString. The element names here
               // must match those in SaveOptions.
               ChildaNode                          = settings.SelectSingleNode("IgnoreIndexes"          ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLIndexes         ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreConstraintNames"  ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableConstrNames ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnorePermissions"      ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLPermissions    ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreTriggers"         ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTriggers        ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreRowFormat"        ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLRowFormat      ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreRemarks"          ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLRemarks        ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreForeignKeys"      ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLForeignKeys    ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnorePackKeys"         ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLPackKeys       ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreColumnOrder"      ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableColumnOrder ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreMinMaxRows"       ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableMinMaxRows,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreTableEngine"      ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableEngine    ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreCollation"        ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLCollation       ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreAverageRowLength" ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAvrRowLength    ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreChecksum"         ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLChecksum        ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreDelayKeyWrite"    ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLDelayKeyWrite   ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreAutoIncrement"    ); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAutoIncrement   ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreAutoIncrementValue"); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAutoIncrValue  ,System.Convert.ToBoolean(ChildaNode.InnerText));
               ChildaNode                          = settings.SelectSingleNode("IgnoreFKeysDataIntegrity"); op.PLSettings.SetOption(Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLFKeysDataIntgr,System.Convert.ToBoolean(ChildaNode.InnerText));
           }
#endregion
//Filter
#region Filter
           settings        = root.SelectSingleNode("Filter");
           {
                    // Filter flags are read by element name within DiffFilter and ObjFilter, so
                    // their order in the file does not matter, but each element must be present.
                    System.Xml.XmlNode FilterNode = settings.SelectSingleNode("DiffFilter");

                    ChildaNode = FilterNode.SelectSingleNode("Equal")         ; op.Filter.DiffFilter.Equal    = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Modified")      ; op.Filter.DiffFilter.Modified = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Added")         ; op.Filter.DiffFilter.Added    = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Deleted")       ; op.Filter.DiffFilter.Deleted  = System.Convert.ToBoolean(ChildaNode.InnerText);

                                                                               FilterNode = settings.SelectSingleNode("ObjFilter");

                    ChildaNode = FilterNode.SelectSingleNode("Tables");       op.Filter.ObjFilter.Tables     = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Views");        op.Filter.ObjFilter.Views      = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Procedures");   op.Filter.ObjFilter.Procedures = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Functions");    op.Filter.ObjFilter.Functions  = System.Convert.ToBoolean(ChildaNode.InnerText);
                    ChildaNode = FilterNode.SelectSingleNode("Users");        op.Filter.ObjFilter.Users = System.Convert.ToBoolean(ChildaNode.InnerText);


                    // If the element occurs more than once, each occurrence overwrites the last
                    // and the final one wins; if it is absent, the default of 4 stays.
                    nlChilds = root.SelectNodes("RecentlyFileListCount");

                    foreach(System.Xml.XmlNode cn in nlChilds)
                    {
                        op.RecentlyFileListCount = Convert.ToInt32( cn.InnerText );
                    }

                    // Same rule as RecentlyFileListCount: the last occurrence wins, and the
                    // default of 10 stays when the element is absent.
                    nlChilds = root.SelectNodes("ServerListCount");

                    foreach (System.Xml.XmlNode cn in nlChilds)
                    {
                        op.ServerListCount = Convert.ToInt32(cn.InnerText);
                    }

                    // Adds the paths in file order. SaveOptions writes them oldest first, so the
                    // newest file ends up last again.
                    nlChilds = root.SelectNodes("RecentFiles/RecentFile");

                    foreach (System.Xml.XmlNode cn in nlChilds)
                    {
                        op.RecentFiles.Add(cn.InnerText);
                    }

               // Only the first two ConnectParams elements are read. With fewer than two, Item
               // returns null and the NullReferenceException ends the load, leaving later settings
               // at their defaults.
               nlChilds = root.SelectSingleNode("ConnectionList").SelectNodes("ConnectParams");

                //CONNECTION 1
                {
                ConnectParams cnn = new ConnectParams();
                 // Every element except ConnectionName is required; a missing one throws, and the
                 // load stops here.
                 System.Xml.XmlNode ChildaChildNode = nlChilds.Item(0);
                cnn.Host     = ChildaChildNode.SelectSingleNode("Host").InnerText;
                cnn.User     = ChildaChildNode.SelectSingleNode("User").InnerText;
                cnn.Database = ChildaChildNode.SelectSingleNode("Database").InnerText;
                cnn.Protocol = ChildaChildNode.SelectSingleNode("Protocol").InnerText;
                cnn.Port     = ChildaChildNode.SelectSingleNode("Port").InnerText;
                cnn.Timeout  = System.Convert.ToInt32(ChildaChildNode.SelectSingleNode("Timeout").InnerText);
                cnn.Security = ChildaChildNode.SelectSingleNode("Security").InnerText;
                cnn.CryptedPassword = ChildaChildNode.SelectSingleNode("CryptedPassword").InnerText;
                cnn.IsFake   = System.Convert.ToBoolean( ChildaChildNode.SelectSingleNode("IsFake").InnerText );
                cnn.Path     = ChildaChildNode.SelectSingleNode("Path").InnerText;

                System.Xml.XmlNode fwn = ChildaChildNode.SelectSingleNode("ConnectionName");
                // ConnectionName is optional, so files without it still load and the name keeps
                // its default.
                if(fwn != null)
                {
                     cnn.ConnectionName = fwn.InnerText;
                }


                // Clear is needed because the list is static and may still hold entries from an
                // earlier load or from CheckConectionList.
                op.ConnectionList.Clear();
                op.ConnectionList.Add(cnn);

                }
               //CONNECTION 2
                {
                ConnectParams cnn = new ConnectParams();
                System.Xml.XmlNode ChildaChildNode = nlChilds.Item(1);
                cnn.Host     = ChildaChildNode.SelectSingleNode("Host").InnerText;
                cnn.User     = ChildaChildNode.SelectSingleNode("User").InnerText;
                cnn.Database = ChildaChildNode.SelectSingleNode("Database").InnerText;
                cnn.Protocol = ChildaChildNode.SelectSingleNode("Protocol").InnerText;
                cnn.Port     = ChildaChildNode.SelectSingleNode("Port").InnerText;
                cnn.Timeout  = System.Convert.ToInt32(ChildaChildNode.SelectSingleNode("Timeout").InnerText);
                cnn.Security = ChildaChildNode.SelectSingleNode("Security").InnerText;
                cnn.CryptedPassword = ChildaChildNode.SelectSingleNode("CryptedPassword").InnerText;
                cnn.IsFake   = System.Convert.ToBoolean( ChildaChildNode.SelectSingleNode("IsFake").InnerText );
                cnn.Path     = ChildaChildNode.SelectSingleNode("Path").InnerText;

                 System.Xml.XmlNode fwn = ChildaChildNode.SelectSingleNode("ConnectionName");
                if(fwn != null)
                {
                     cnn.ConnectionName = fwn.InnerText;
                }

                // Appended after the first entry, so file order becomes list order: index 0 and
                // index 1 are written back in the same places by SaveOptions.
                op.ConnectionList.Add(cnn);


                }

                       
                    // Values are looked up by name, so this read order can differ from the write
                    // order in SaveOptions without harm.
                    settings = root.SelectSingleNode("GeneralOptions");

					op.GeneralPageOptions.ShowMessages           = System.Convert.ToBoolean(settings.SelectSingleNode("ShowMessages"          ).InnerText);
					op.GeneralPageOptions.ObjectDetails          = System.Convert.ToBoolean(settings.SelectSingleNode("ObjectDetails"         ).InnerText);
					op.GeneralPageOptions.ToolBarScreenTips      = System.Convert.ToBoolean(settings.SelectSingleNode("ToolBarScreenTips"     ).InnerText);
					op.GeneralPageOptions.ViewUseScriptHighlighting= System.Convert.ToBoolean(settings.SelectSingleNode("ViewUseScriptHighlighting").InnerText);
                    op.GeneralPageOptions.ShowStatusBar = System.Convert.ToBoolean(settings.SelectSingleNode("ShowStatusBar").InnerText);
                    op.GeneralPageOptions.ShowRecentlyUsed = System.Convert.ToBoolean(settings.SelectSingleNode("ShowRecentlyUsed").InnerText);
                    op.GeneralPageOptions.ConnectOnStartup = System.Convert.ToBoolean(settings.SelectSingleNode("ConnectOnStartup").InnerText);


			        // Read near the end, so a failure in any earlier section leaves Version and
			        // HideWizardWelcomePage at their defaults.
			        op.Version                                   = System.Convert.ToInt32(root    .SelectSingleNode("Version").InnerText);
			        op.HideWizardWelcomePage                     = System.Convert.ToBoolean(root.SelectSingleNode("HideWizardWelcomePage").InnerText);

				}
#endregion
		  }
		 }
		 catch
		 {
		 }

            return op;

        }

        /// <summary>
        /// Writes every setting of the singleton to FileName by hand, in the element layout that
        /// LoadOptions expects.
        /// </summary>
        public static void SaveOptions( )
        { 
                // Load the instance before the file below is created or truncated.
                Options current = Options.Instance;
                // The constructor creates or truncates the file before the try block starts, so a
                // missing folder or a locked file throws to the caller.
                System.Xml.XmlTextWriter textWriter = new System.Xml.XmlTextWriter( FileName, System.Text.Encoding.UTF8);
                try 
                {
                // Any exception while writing is caught and dropped, and the finally block still
                // closes the writer.
                try
                {
                textWriter.Formatting = System.Xml.Formatting.Indented;

                textWriter.WriteStartDocument();

                // Write first element.
                textWriter.WriteStartElement("Options");

				// Every value below is read from Options.Instance, not from the object that called
				// Save.
				textWriter.WriteElementString("Version", Options.Instance.Version.ToString() );


                textWriter.WriteStartElement("ServerLastItems");

                foreach (string s in Options.Instance.ServerLastItems)
                {
                    textWriter.WriteElementString("ServerName", s);
                }

                textWriter.WriteEndElement();

                 // Both list limits are written so that LoadOptions restores them instead of using
                 // the defaults.
                 textWriter.WriteElementString("ServerListCount", Options.Instance.ServerListCount.ToString());
                textWriter.WriteElementString("RecentlyFileListCount", Options.Instance.RecentlyFileListCount.ToString());
                textWriter.WriteStartElement("PLSettings");
                // These element names must match the ones LoadOptions looks up in PLSettings; a
                // renamed or missing element would stop the next load at that point.
                textWriter.WriteElementString("IgnoreIndexes"            ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLIndexes           ).ToString());
                textWriter.WriteElementString("IgnoreConstraintNames"    ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableConstrNames   ).ToString());
                textWriter.WriteElementString("IgnorePermissions"        ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLPermissions       ).ToString());
                textWriter.WriteElementString("IgnoreTriggers"           ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTriggers          ).ToString());
                textWriter.WriteElementString("IgnoreRowFormat"          ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLRowFormat        ).ToString());
                textWriter.WriteElementString("IgnoreRemarks"            ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLRemarks          ).ToString());
                textWriter.WriteElementString("IgnoreForeignKeys"        ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLForeignKeys      ).ToString());
                textWriter.WriteElementString("IgnorePackKeys"           ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLPackKeys         ).ToString());
                textWriter.WriteElementString("IgnoreColumnOrder"        ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableColumnOrder ).ToString());
                textWriter.WriteElementString("IgnoreMinMaxRows"         ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableMinMaxRows  ).ToString());
                textWriter.WriteElementString("IgnoreTableEngine"        ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLTableEngine      ).ToString());
                textWriter.WriteElementString("IgnoreCollation"          ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLCollation         ).ToString());
                textWriter.WriteElementString("IgnoreAverageRowLength"   ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAvrRowLength      ).ToString());
                textWriter.WriteElementString("IgnoreChecksum"           ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLChecksum          ).ToString());
                textWriter.WriteElementString("IgnoreDelayKeyWrite"      ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLDelayKeyWrite     ).ToString());
                textWriter.WriteElementString("IgnoreAutoIncrement"      ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAutoIncrement     ).ToString());
                textWriter.WriteElementString("IgnoreAutoIncrementValue" ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLAutoIncrValue    ).ToString());
                textWriter.WriteElementString("IgnoreFKeysDataIntegrity" ,  Options.Instance.PLSettings.GetBoolean( Quest.Compare.Schema.Common.PlInterfaces.PlOptionIdx.piIgnoreMySQLFKeysDataIntgr  ).ToString());
                textWriter.WriteEndElement(); //PLSettings
                textWriter.WriteStartElement("Filter");
                    textWriter.WriteStartElement("DiffFilter");
                        // The four DiffFilter flags and five ObjFilter flags are written under the
                        // same parent elements that LoadOptions reads from.
                        textWriter.WriteElementString("Equal", Options.Instance.Filter.DiffFilter.Equal.ToString());
                        textWriter.WriteElementString("Modified", Options.Instance.Filter.DiffFilter.Modified.ToString());
                        textWriter.WriteElementString("Added", Options.Instance.Filter.DiffFilter.Added.ToString());
                        textWriter.WriteElementString("Deleted", Options.Instance.Filter.DiffFilter.Deleted.ToString());
                    textWriter.WriteEndElement(); //DiffFilter
                    textWriter.WriteStartElement("ObjFilter");
                        textWriter.WriteElementString("Tables", Options.Instance.Filter.ObjFilter.Tables.ToString());
                        textWriter.WriteElementString("Views", Options.Instance.Filter.ObjFilter.Views.ToString());
                        textWriter.WriteElementString("Procedures", Options.Instance.Filter.ObjFilter.Procedures.ToString());
                        textWriter.WriteElementString("Functions", Options.Instance.Filter.ObjFilter.Functions.ToString());
                        textWriter.WriteElementString("Users", Options.Instance.Filter.ObjFilter.Users.ToString());
                    textWriter.WriteEndElement(); //ObjFilter
                textWriter.WriteEndElement(); //Filter

                textWriter.WriteStartElement("RecentFiles");

                // Written in list order, oldest first, which LoadOptions reads back in that order.
                foreach(string s in Options.Instance.RecentFiles)
                {
                    textWriter.WriteElementString("RecentFile", s);
                }
                textWriter.WriteEndElement();
  
                    textWriter.WriteStartElement("ConnectionList");
                  
                    textWriter.WriteStartElement("ConnectParams");
                        // Indexes 0 and 1 are safe because the earlier read of Instance padded the
                        // shared list to at least two entries. An entry that is not a
                        // ConnectParams makes the cast give null, and the next member access
                        // throws into the inner catch.
                        textWriter.WriteElementString("Host", (Options.Instance.ConnectionList[0] as ConnectParams).Host);
                        textWriter.WriteElementString("User", (Options.Instance.ConnectionList[0] as ConnectParams).User);
                        textWriter.WriteElementString("Database", (Options.Instance.ConnectionList[0] as ConnectParams).Database);
                        textWriter.WriteElementString("Protocol", (Options.Instance.ConnectionList[0] as ConnectParams).Protocol);
                        textWriter.WriteElementString("Port", (Options.Instance.ConnectionList[0] as ConnectParams).Port.ToString());
                        textWriter.WriteElementString("Timeout", (Options.Instance.ConnectionList[0] as ConnectParams).Timeout.ToString());
                        textWriter.WriteElementString("Security", (Options.Instance.ConnectionList[0] as ConnectParams).Security);
                        textWriter.WriteElementString("CryptedPassword", (Options.Instance.ConnectionList[0] as ConnectParams).CryptedPassword);
                        textWriter.WriteElementString("IsFake", (Options.Instance.ConnectionList[0] as ConnectParams).IsFake.ToString());
                        textWriter.WriteElementString("Path", (Options.Instance.ConnectionList[0] as ConnectParams).Path);
                        // ConnectionName is always written, although LoadOptions treats it as
                        // optional.
                        textWriter.WriteElementString("ConnectionName", (Options.Instance.ConnectionList[0] as ConnectParams).ConnectionName);
                    textWriter.WriteEndElement();
                    textWriter.WriteStartElement("ConnectParams");
                        // The second connection is written with the same element set as the first,
                        // because LoadOptions reads both with identical code.
                        textWriter.WriteElementString("Host", (Options.Instance.ConnectionList[1] as ConnectParams).Host);
                        textWriter.WriteElementString("User", (Options.Instance.ConnectionList[1] as ConnectParams).User);
                        textWriter.WriteElementString("Database", (Options.Instance.ConnectionList[1] as ConnectParams).Database);
                        textWriter.WriteElementString("Protocol", (Options.Instance.ConnectionList[1] as ConnectParams).Protocol);
                        textWriter.WriteElementString("Port", (Options.Instance.ConnectionList[1] as ConnectParams).Port.ToString());
                        textWriter.WriteElementString("Timeout", (Options.Instance.ConnectionList[1] as ConnectParams).Timeout.ToString());
                        textWriter.WriteElementString("Security", (Options.Instance.ConnectionList[1] as ConnectParams).Security);
                        textWriter.WriteElementString("CryptedPassword", (Options.Instance.ConnectionList[1] as ConnectParams).CryptedPassword);
                        textWriter.WriteElementString("IsFake", (Options.Instance.ConnectionList[1] as ConnectParams).IsFake.ToString());
                        textWriter.WriteElementString("Path", (Options.Instance.ConnectionList[1] as ConnectParams).Path);
                        textWriter.WriteElementString("ConnectionName", (Options.Instance.ConnectionList[1] as ConnectParams).ConnectionName);
                    textWriter.WriteEndElement();

                    textWriter.WriteEndElement();

                    // The write order differs from the read order in LoadOptions, which is fine
                    // because the values are looked up by element name.
                    textWriter.WriteStartElement("GeneralOptions");
                        textWriter.WriteElementString("ShowMessages", Options.Instance.GeneralPageOptions.ShowMessages.ToString());
                        textWriter.WriteElementString("ObjectDetails", Options.Instance.GeneralPageOptions.ObjectDetails.ToString());
                        textWriter.WriteElementString("ConnectOnStartup", Options.Instance.GeneralPageOptions.ConnectOnStartup.ToString());
                        textWriter.WriteElementString("ToolBarScreenTips", Options.Instance.GeneralPageOptions.ToolBarScreenTips.ToString());
                        textWriter.WriteElementString("ViewUseScriptHighlighting", Options.Instance.GeneralPageOptions.ViewUseScriptHighlighting.ToString());
                        textWriter.WriteElementString("ShowStatusBar", Options.Instance.GeneralPageOptions.ShowStatusBar.ToString());
                        textWriter.WriteElementString("ShowRecentlyUsed", Options.Instance.GeneralPageOptions.ShowRecentlyUsed.ToString());
                    textWriter.WriteEndElement();
                    // The last element inside the Options root, written after GeneralOptions.
                    textWriter.WriteElementString("HideWizardWelcomePage", Options.Instance.HideWizardWelcomePage.ToString());
                    textWriter.WriteEndElement();
                }
                catch
                {
                }
            }
            finally 
             {
             // Close the document.
             textWriter.Close(); 
             }
        }
	}
}
