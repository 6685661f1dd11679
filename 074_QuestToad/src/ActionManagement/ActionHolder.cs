/*
 * Builds the application's catalog of action modules, actions, menus and toolbars from XML
 * manifests found under a plugins directory, and keeps toolbars in step with the active document.
 * Refresh discards the old catalog and walks the directory tree for *.actions.xml and packaged
 * *.actions.pck files, together with their per-culture override files. It then links the results.
 * Each manifest is read in three passes: modules with their actions, then menus, then toolbars.
 * Entries are gated by MapResolver.CheckEntry license keys and by MapValidation application-type
 * checks. Menus, invocation points and document references are parked while scanning and resolved
 * only in Link, after which those temporary collections are discarded. The lookup tables filled
 * here back the public getters, and focus notifications drive per-toolbar document checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Quest.Toad.Exceptions;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using System.Threading;
using System.Text;
using Quest.Toad.Gui;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace Quest.Toad.ActionManagement
{
    /// <summary>
    /// Holds the catalog built by Refresh and receives focus callbacks as an IFocusEventSink. Its
    /// lookup getters return null for unknown keys rather than throwing.
    /// </summary>
    internal sealed class ActionHolder : IFocusEventSink
    {
        #region Constructors

        internal ActionHolder()
        {
            // Registers with NotificationManager as soon as the object exists; all catalog fields
            // stay null until Refresh has run.
            NotificationManager.AddSubscriber(this);
        }

        #endregion

        /// <summary>
        /// Rebuilds the whole catalog from the given directory, and the three steps must run in
        /// this order. Reset drops the previous tables, and PerformInitialScan allocates fresh ones
        /// and reads every manifest. Link can only wire menus, invocation points and document
        /// references once every module from every manifest is known, because a manifest may refer
        /// to a module defined in another one.
        /// </summary>
        internal void Refresh(string inPluginsDir)
        {
            this.pluginsDir = inPluginsDir;

            Reset();
            PerformInitialScan();
            Link();
        }

        /// <summary>
        /// Keyed by the module element's Name attribute; the Core module is added by
        /// PerformInitialScan, so it is present after every scan.
        /// </summary>
        internal ActionModule GetModuleByName(string moduleName)
        {
            if (this.modulesTable.ContainsKey(moduleName))
                return this.modulesTable[moduleName];
            return null;
        }

        /// <summary>
        /// Finds actions whose manifest gave a Guid attribute, plus actions that Link gave a
        /// generated Guid because a document reference named them.
        /// </summary>
        internal ActionEntry GetActionByGuid(Guid guid)
        {
            if (this.guidActions.ContainsKey(guid))
                return this.guidActions[guid];
            return null;
        }

        /// <summary>
        /// Keyed by the action's InvocationClassName; when several actions share one class,
        /// ProcessModuleActions decides which entry is kept.
        /// </summary>
        internal ActionEntry GetActionByType(string typeName)
        {
            if (this.typeActions.ContainsKey(typeName))
                return this.typeActions[typeName];
            return null;
        }

        /// <summary>
        /// Uses the first toolbar whose Name equals location.Parent and turns the location's
        /// section and order into a merged position through ActionsRenderer.MergeOrder. If that
        /// first match has no Bar yet, the search stops instead of trying later toolbars with the
        /// same name. In that case, as when no name matches, the result is null and order is -1.
        /// </summary>
        internal Bar GetToolbar(ActionLocation location, out int order)
        {
            string toolbarName = location.Parent;
            foreach (ActionToolbar toolbar in this.toolbars)
            {
                if (toolbar.Name == toolbarName)
                {
                    Bar bar = toolbar.Bar;
                    if (bar == null)
                        break;
                    else
                    {
                        order = ActionsRenderer.MergeOrder(toolbar, location.Section, location.Order);
                        return bar;
                    }
                }
            }
            order = -1;
            return null;
        }
        /// <summary>
        /// Returns the field itself, kept sorted by Location.Order as ProcessToolbar inserts;
        /// callers see later changes.
        /// </summary>
        internal List<ActionToolbar> Toolbars
        {
            get
            {
                return this.toolbars;
            }
        }
        /// <summary>
        /// Returns the live dictionary keyed by module name, including Core.
        /// </summary>
        internal Dictionary<string, ActionModule> Modules
        {
            get
            {
                return this.modulesTable;
            }
        }

        /// <summary>
        /// Turns the Guids stored for a document group back into actions, in the order the actions
        /// were read; an unknown group yields an empty list. The key is the DocumentGroup attribute
        /// text as written in the manifest, not the parsed enum, so callers must use the same
        /// spelling.
        /// </summary>
        internal List<ActionEntry> GetGroupedDocumentActions(string documentGroup)
        {
            List<ActionEntry> result = new List<ActionEntry>();
            if (this.documentGroupActions.ContainsKey(documentGroup))
            {
                List<Guid> ids = this.documentGroupActions[documentGroup];
                foreach (Guid id in ids)
                    result.Add(GetActionByGuid(id));
            }
            return result;
        }

        /// <summary>
        /// Static cache for the expansion of a lone Database entry named Any; it is shared by every
        /// instance.
        /// </summary>
        private static XmlNodeList allDBList = null;
        private static XmlNodeList GetAlldatabasesList()
        {
            if (allDBList == null)
            {
                XmlDocument doc = new XmlDocument();
                // Parsed from the literal on first use only. These elements carry just a Name
                // attribute, so GetAttribute returns empty strings for MinVersion and MaxVersion
                // when they are processed.
                doc.LoadXml(@"<Databases><Database Name=""SqlServer"" /><Database Name=""SqlAzure"" /><Database Name=""MySQL"" /><Database Name=""Odbc"" /><Database Name=""Oracle"" /><Database Name=""DB2"" /><Database Name=""DB2ZOS"" /><Database Name=""Sybase""/><Database Name=""IQ""/><Database Name=""SQLAnywhere""/><Database Name=""Cloud Database""/><Database Name=""Local Storage""/><Database Name=""AzureStorage""/><Database Name=""Teradata""/><Database Name=""TeamServer""/></Databases>");
                allDBList = doc.FirstChild.SelectNodes("Database");
            }
            return allDBList;
        }

        /// <summary>
        /// Copies an action's Database children into action.Databases. A single entry named Any, in
        /// any letter case, is replaced by the full cached list; Any alongside other entries is not
        /// expanded. Only the two DB2 names go through a license check, and every other name is
        /// added unconditionally.
        /// </summary>
        private static void ProcessActionDatabases(ActionEntry action, XmlElement actionNode)
        {
            XmlNodeList dbElementsList = actionNode.SelectNodes("Database");
            if ((dbElementsList.Count == 1) && (dbElementsList[0].Attributes["Name"].Value.Equals("Any", StringComparison.InvariantCultureIgnoreCase)))
                dbElementsList = GetAlldatabasesList();
            // Module and action names build the license key below. For example, module Editor,
            // action RunScript and database DB2 give "Action:Editor:DB2:RunScript".
            string moduleName = action.Module.Name;
            string actionName = actionNode.GetAttribute("ID");
            foreach (XmlElement dbElement in dbElementsList)
            {
                string dbName = dbElement.GetAttribute("Name");
                string minVersion = dbElement.GetAttribute("MinVersion");
                string maxVersion = dbElement.GetAttribute("MaxVersion");
                bool canAdd = false;
                //I had to add all this logic because we don't have two separate lists,
                //just one list with both the DB2 and DB2ZOS databases in it.
                //If we used the list, then had some logic to figure out which one is at hand,
                //we would cause issue with most of our functionality.
                //However, we need full functionality for the SQL ToadOpen Toolbar, so we need to have the logic
                //split to handle the DB2ZOS specific settings. 
                if (dbName == "DB2" || dbName == "DB2ZOS")
                {
                    canAdd = MapResolver.CheckEntry("Action:" + moduleName + ":" + dbName + ":" + actionName);
                    // A denied variant is not added. NotLicensedDBType keeps only the name of the
                    // last denied one, so if both variants are denied the one later in manifest
                    // order is recorded.
                    if (canAdd)
                        action.Databases.Add(new DatabaseInfo(dbName, minVersion, maxVersion));
                    else
                        //remember the database type this action is not licensed for
                        action.NotLicensedDBType = dbName;
                }
                else
                {
                    action.Databases.Add(new DatabaseInfo(dbName, minVersion, maxVersion));
                }
               
            }
        }
        /*
        Action elements have inheritence relationships with ActionToolbar and ActionMenu.
        This function processes both.
        */
        private static void ProcessActionDatabases(ActionContainer action, XmlElement actionNode)
        {
            // Same Any expansion and DB2 gating as the ActionEntry overload. Here, though, the
            // names come from the element's own Name and ModuleName attributes, and the key always
            // uses the ActionToolbar prefix, for menus too. A denied variant is left out and
            // nothing records it.
            XmlNodeList dbElementsList = actionNode.SelectNodes("Database");
            if ((dbElementsList.Count == 1) && (dbElementsList[0].Attributes["Name"].Value.Equals("Any", StringComparison.InvariantCultureIgnoreCase)))
                dbElementsList = GetAlldatabasesList();

            string actionName = actionNode.GetAttribute("Name");
            string moduleName = actionNode.GetAttribute("ModuleName");
            foreach (XmlElement dbElement in dbElementsList)
            {
                string dbName = dbElement.GetAttribute("Name");
                string minVersion = dbElement.GetAttribute("MinVersion");
                string maxVersion = dbElement.GetAttribute("MaxVersion");
                bool canAdd = false;
                //I had to add all this logic because we don't have two separate lists,
                //just one list with both the DB2 and DB2ZOS databases in it.
                //If we used the list, then had some logic to figure out which one is at hand,
                //we would cause issue with most of our functionality.
                //However, we need full functionality for the SQL ToadOpen Toolbar, so we need to have the logic
                //split to handle the DB2ZOS specific settings. 
                if (dbName == "DB2" || dbName == "DB2ZOS")
                {
                    canAdd = MapResolver.CheckEntry("ActionToolbar:" + moduleName + ":" + dbName + ":" + actionName);
                    if (canAdd)
                        action.Databases.Add(new DatabaseInfo(dbName, minVersion, maxVersion));
                }
                else
                {
                    action.Databases.Add(new DatabaseInfo(dbName, minVersion, maxVersion));
                }
            }
        }

        /// <summary>
        /// Each InvocationModule child names another module this action plugs into, and each of its
        /// InvocationPoint children becomes one ActionInvocationPoint. The arrays are only stored
        /// in action.ModulesToExtend here; Link later hands every point to the named module once
        /// all modules exist. An InvocationModule without points adds nothing.
        /// </summary>
        private void ProcessInvocationPoints(ActionEntry action, XmlElement actionNode)
        {
            XmlNodeList modulesExtended = actionNode.SelectNodes("InvocationModule");
            foreach (XmlElement me in modulesExtended)
            {
                XmlNodeList pointsNodes = me.SelectNodes("InvocationPoint");
                if (pointsNodes.Count > 0)
                {
                    string moduleName = me.GetAttribute("Name");
                    ActionInvocationPoint[] points = new ActionInvocationPoint[pointsNodes.Count];
                    int i = 0;
                    foreach (XmlElement point in pointsNodes)
                    {
                        string name = point.GetAttribute("Name");
                        // GetAttribute returns an empty string for a missing Name, so points
                        // default to Standard, the same default menus and toolbars use for
                        // InvocationPointName.
                        if ((name == null) || (name.Length == 0))
                            name = "Standard";

                        string toolbarLocation = point.GetAttribute("ToolbarLocation");
                        ActionLocation toolLoc = null;
                        if (!string.IsNullOrEmpty(toolbarLocation))
                            toolLoc = new ActionLocation(toolbarLocation);

                        string menuLocation = point.GetAttribute("MenuLocation");
                        ActionLocation menuLoc = null;
                        if (!string.IsNullOrEmpty(menuLocation))
                            menuLoc = new ActionLocation(menuLocation);

                        string finallyClass = point.GetAttribute("Class");
                        string selCount = point.GetAttribute("SelCount");

                        // Any value other than exactly No keeps the point visible, including a
                        // missing attribute.
                        bool visible = point.GetAttribute("Visible") != "No";
                        if (action.ActionID == "ShowDatabaseBrowser" && action.Module.Name == "DatabaseBrowser" && Global.IsSqlServerPlatform)
                        {
                            visible = false; //Disable the SQL Server DatabaseBrowser Popup Filter.
                        }

                        points[i] = new ActionInvocationPoint(action, name, toolLoc, menuLoc, finallyClass, selCount, visible);

                        // The point is registered as a document holder so that Link can later fill
                        // its DocumentGuid.
                        ProcessDocument(point, points[i]);

                        XmlNodeList extraLocationNodes = point.SelectNodes("ExtraLocation");
                        foreach (XmlElement extraLocationNode in extraLocationNodes)
                        {
                            points[i].AddExtraLocation(new ActionExtraLocation(extraLocationNode));
                        }

                        // Delegate takes precedence over Type, and Width is read only together
                        // with Type. int.Parse throws on a non-number, which ends the manifest
                        // through the catch in ProcessManifest.
                        if (point.HasAttribute("Delegate"))
                            points[i].SetInvocationDelegate(point.GetAttribute("Delegate"));
                        else if (point.HasAttribute("Type"))
                        {
                            points[i].SetInvocationDelegate(ActionItemImplementation.GetInvocationDelegateFromType(point.GetAttribute("Type")));
                            if (point.HasAttribute("Width"))
                                points[i].Width = int.Parse(point.GetAttribute("Width"));
                        }

                        ++i;
                    }
                    action.ModulesToExtend.Add(moduleName, points);
                }
            }
        }

        /// <summary>
        /// Collects Document children as action references. A Guid attribute is stored as a Guid;
        /// otherwise an Action attribute is stored as its raw Module.Action string, to be resolved
        /// in Link. Elements with neither are ignored, and a holder with no usable reference is not
        /// recorded. Assignment by key means a holder processed twice keeps only its last list.
        /// </summary>
        private void ProcessDocument(XmlElement documentParent, IDocumentHolder holder)
        {
            XmlNodeList docs = documentParent.SelectNodes("Document");
            if (docs.Count == 0)
                return;
            ArrayList actions = new ArrayList();
            foreach (XmlElement doc in docs)
            {
                if (doc.HasAttribute("Guid"))
                    actions.Add(new Guid(doc.GetAttribute("Guid")));
                else if (doc.HasAttribute("Action"))
                    actions.Add(doc.GetAttribute("Action"));
            }
            if (actions.Count > 0)
                documentHolders[holder] = actions;
        }

        /// <summary>
        /// Handles one Action element in one of two passes. In the main pass it licenses and
        /// filters the action, creates the ActionEntry, and registers it with guidActions,
        /// typeActions and its module. In the localized pass it only finds the existing entry by
        /// ID. Both passes then set the display fields further down, so a later localized manifest
        /// overwrites caption, hint, image, shortcut and category.
        /// </summary>
        private void ProcessModuleActions(FileInfo manifestFile, ActionModule module, XmlElement actionNode, bool localized, bool signed)
        {
            string actionName = actionNode.GetAttribute("ID");

            ActionEntry action = null;
            if (!localized)
            {
                //module entry doesn't exist yet
                //check user can use module
                bool canAdd = MapResolver.CheckEntry("Action:" + module.Name + ":" + actionName);
                // An unlicensed action is dropped only when MapValidation.HideActions is set;
                // otherwise it is kept and flagged through NotLicensed below.
                if (MapValidation.HideActions && !canAdd)
                {
                    //dont add plugin without feature
                    return;
                }
                // The checks from here down to the Delegate read drop specific actions, or a whole
                // module's actions, depending on the application type MapValidation reports. A
                // dropped action never reaches the tables, so a later localized pass finds nothing
                // for it and returns early.
                if (module.Name.Equals("DatabaseBrowser") && actionName.Equals("ShowAnalystDatabaseBrowser") &&
                    (!MapValidation.IsAnalystsApp() || (MapValidation.IsAnalystFreeware() && !Quest.Toad.Settings.AnalystSettings.Instance.UseGrouping)))
                { //dont add this one... only valid for the Analyst
                    return;
                }
                if (module.Name.Equals("DatabaseBrowser") && actionName.Equals("ShowDatabaseBrowser") && MapValidation.IsAnalystFreeware() && Quest.Toad.Settings.AnalystSettings.Instance.UseGrouping)
                { //dont add this one... not valid for the Freeware
                    return;
                }
                if (module.Name.Equals("Security") && actionName.Equals("SetupSecurityAnalyst") && !MapValidation.IsAnalystsApp())
                { //dont add this one... only valid for the Analyst
                    return;
                }

                if (module.Name.Equals("Security") && actionName.Equals("SetupSecurity") && MapValidation.IsAnalystsApp())
                { //dont add this one... not valid for the Analyst
                    return;
                }
                if (MapValidation.IsAnalystFreeware() && module.Name.Equals("SchemaReport"))   //dont add in freeware
                {
                    return;
                }
                if (!MapValidation.IsAnalystsApp())
                {
                    //dont add these for the non-analyst apps... only valid for the analyst apps
                    if (actionName.Equals("OpenAnalystFreewareUpgrade") || 
                        actionName.Equals("ToadAnalystIntro") ||
                        actionName.Equals("ShowAnalystToolWindow") ||
                        actionName.Equals("ToadObjectViewerSave"))
                    {
                        return;
                    }
                }
                if (!MapValidation.IsAnalystsApp() && (actionName.Equals("OpenAnalystUserGuide")))
                {   //dont add_userguide link for non-analyst app's
                    return;
                }
                if (!MapValidation.IsAnalystsApp() && (actionName.Equals("EmailAnalystTrialLink")))
                {   //dont trial credential link for non-analyst app's
                    return;
                }
                if (!MapValidation.IsAnalystsApp() && (module.Name.Equals("LocalStorage")))
                {   //only allow local storage connections in the analyst apps
                    return;
                }


                string invocationDelegateName = actionNode.GetAttribute("Delegate");
                string guidString = actionNode.GetAttribute("Guid");
                string allowMD = actionNode.GetAttribute("AllowMultipleDocs");

                // An empty Guid attribute leaves Guid.Empty, and such an action is not put into
                // guidActions here; new Guid throws on malformed text.
                Guid guid = Guid.Empty;
                if ((guidString != null) && (guidString.Length > 0))
                    guid = new Guid(guidString);

                action = new ActionEntry(module, actionName, invocationDelegateName, guid);
                action.Signed = signed;
                action.NotLicensed = !canAdd;
                action.Invalidate = (actionNode.GetAttribute("Invalidate") == "Yes");

                // Multiple documents are allowed unless the attribute says otherwise; bool.Parse
                // accepts only true or false in any letter case and throws on anything else.
                action.AllowMultipleDocs = true;                
                if ((allowMD != null) && (allowMD.Length > 0))
                    action.AllowMultipleDocs = bool.Parse(allowMD);

                if (actionNode.HasAttribute("IdleDelegate"))
                    action.SetIdleDelegate(actionNode.GetAttribute("IdleDelegate"));
                // Dictionary.Add throws when two actions share a Guid, which stops the rest of
                // that manifest in ProcessManifest.
                if (guid != Guid.Empty)
                    this.guidActions.Add(guid, action);

                // For each invocation class, the first action read is kept unless a later one
                // whose delegate is CreateDock or CreateDocument replaces it. If several such
                // later actions exist, the last one wins.
                string invocationClassName = action.InvocationClassName;
                if (!string.IsNullOrEmpty(invocationClassName))
                {
                    if (typeActions.ContainsKey(invocationClassName))   // multiple actions can create the same custom container
                    {
                        string invocationDelegate = action.InvocationDelegateName;
                        if (invocationDelegate == "CreateDock" || invocationDelegate == "CreateDocument")
                            typeActions[invocationClassName] = action;  // in case same class is used for a dock and a document, assume dock action
                    }
                    else
                        typeActions.Add(invocationClassName, action);
                }
                // The action joins its module before its databases and invocation points are read,
                // so a failure in those steps still leaves it registered.
                module.AddAction(action);
                ProcessActionDatabases(action, actionNode);
                ProcessInvocationPoints(action, actionNode);

                // Only Right, Top and Bottom are recognised; any other value leaves DockLocation
                // unchanged.
                string dockLoc = actionNode.GetAttribute("Dock");
                if (dockLoc != null)
                {
                    if (dockLoc == "Right")
                        action.DockLocation = ActionDockLocation.Right;
                    else if (dockLoc == "Top")
                        action.DockLocation = ActionDockLocation.Top;
                    else if (dockLoc == "Bottom")
                        action.DockLocation = ActionDockLocation.Bottom;
                }

                if (actionNode.HasAttribute("ShortcutName"))
                    action.ShortcutName = actionNode.GetAttribute("ShortcutName");

                // Actions are hidden on an unsupported database unless HideAction is Disable.
                action.HideOnWrongDatabase = (actionNode.GetAttribute("HideAction") != "Disable");
            }
            else
            {
                //locale file was loaded
                foreach (ActionEntry act in module.GetActions())
                {
                    if (act.ActionID == actionName)
                    {
                        action = act;
                        break;
                    }
                }
                if (action == null)
                    return;
            }

            action.Caption = actionNode.GetAttribute("Caption");
            action.Hint = actionNode.GetAttribute("Hint");

            // Check explain plan actions to see if we need to override the values defined in the manifests.
            if (action.ActionID == "ExplainPlan")
            {
                // This runs after the manifest caption and hint are applied, so on a matching
                // platform these strings replace both the main and the localized manifest text for
                // the ExplainPlan actions of these two modules.
                if (action.Module.Name == "Editor" || action.Module.Name == "QueryBuilder")
                {
                    if (Global.IsSqlServerPlatform)
                    {
                        action.Hint = Global.GetString(typeof(ActionHolder), "Show estimated execution plan for each statement");
                        if (action.Module.Name == "Editor")
                            action.Caption = Global.GetString(typeof(ActionHolder), "Exec&ute Execution Plan");
                        else
                            action.Caption = Global.GetString(typeof(ActionHolder), "Execute Execution &Plan");
                    }
                }
            }

            // Same override keyed on Global.IsSybasePlatform; if both platform flags were true,
            // this block's strings would be the ones kept.
            if (action.ActionID == "ExplainPlan")
            {
                if (action.Module.Name == "Editor" || action.Module.Name == "QueryBuilder")
                {
                    if (Global.IsSybasePlatform)
                    {
                        action.Hint = Global.GetString(typeof(ActionHolder), "Show estimated query plan for each statement");
                        if (action.Module.Name == "Editor")
                            action.Caption = Global.GetString(typeof(ActionHolder), "Exec&ute Query Plan");
                        else
                            action.Caption = Global.GetString(typeof(ActionHolder), "Execute Query &Plan");
                    }
                }
            }

            // An Image path is taken relative to the manifest's directory; without it, the
            // ImageIndex attribute text is passed instead.
            string imageSource = actionNode.GetAttribute("Image");
            if (string.IsNullOrEmpty(imageSource))
                action.SetImageSource(actionNode.GetAttribute("ImageIndex"));     // this is how have to set the imageindex value
            else
                action.SetImageSource(Path.Combine(manifestFile.DirectoryName, imageSource));

            action.DefaultShortcut = actionNode.GetAttribute("Shortcut");
            action.Category = actionNode.GetAttribute("Category");

            // DocumentGroup is honoured only for actions whose delegate opens a dock, a document
            // or a script, and it is ignored otherwise. Enum.Parse ignores case but throws on an
            // unknown name.
            if (actionNode.HasAttribute("DocumentGroup"))
            {
                if (action.InvocationDelegateName == "CreateDock" || action.InvocationDelegateName == "CreateDocument" || action.InvocationDelegateName == "ExecuteSqlScript")
                {
                    string docGroupName = actionNode.GetAttribute("DocumentGroup");
                    action.DocumentGroup = (Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum)Enum.Parse(typeof(Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum), docGroupName, true);
                    // Each group's list holds Guids in the order actions are read;
                    // GetGroupedDocumentActions resolves them back through guidActions.
                    if (this.documentGroupActions.ContainsKey(docGroupName))
                    {
                        List<Guid> ids = this.documentGroupActions[docGroupName];
                        ids.Add(action.Guid);
                    }
                    else
                        this.documentGroupActions.Add(docGroupName, new List<Guid>(new Guid[] { action.Guid }));
                }
            }
        }

        /// <summary>
        /// Main pass: builds the module from its Plugin assemblies and registers it by Name;
        /// Dictionary.Add throws if an earlier manifest already used that name, Core included.
        /// Localized pass: the module must already exist, or the indexer throws and the manifest is
        /// abandoned. In both passes every Action child goes to ProcessModuleActions.
        /// </summary>
        private void ProcessModule(FileInfo manifestFile, XmlElement moduleNode, bool localized, bool signed)
        {
            string moduleName = moduleNode.GetAttribute("Name");
            ActionModule module;
            if (!localized)
            {
                // Define all assemblies that are involved in the module.
                XmlNodeList pluginList = moduleNode.SelectNodes("Plugin");
                List<PluginAssembly> pluginAssemblies = new List<PluginAssembly>();
                foreach (XmlElement pluginNode in pluginList)
                {
                    pluginAssemblies.Add(PluginAssembly.GetPlugin(manifestFile, pluginNode));
                }
                module = new ActionModule(moduleName, pluginAssemblies);
                modulesTable.Add(moduleName, module);
            }
            else
                module = modulesTable[moduleName];

            XmlNodeList actionNodes = moduleNode.SelectNodes("Action");
            foreach (XmlElement actionNode in actionNodes)
            {
                ProcessModuleActions(manifestFile, module, actionNode, localized, signed);
            }
        }

        /// <summary>
        /// Menus are licensed with keys such as "ActionMenu:Editor:Tools". Accepted menus wait in
        /// subMenues and are attached to their module only in Link, because that module may come
        /// from a later manifest. The localized pass only updates caption and category on the first
        /// menu with the same Name.
        /// </summary>
        private void ProcessMenu(FileInfo manifestFile, XmlElement menuElement, bool localized)
        {
            string menuName = menuElement.GetAttribute("Name");
            string module = menuElement.GetAttribute("ModuleName");
            string caption = menuElement.GetAttribute("Caption");
            string category = menuElement.GetAttribute("Category");

            if (!localized)
            {
                // Dynamic Loading of plugins.
                // Check to see if this module can be loaded (if it's a plugin)
                bool canAdd = MapResolver.CheckEntry("ActionMenu:" + module + ":" + menuName);
                if (!canAdd)
                {
                    // Since we can't add this module, don't add the menu.
                    return;
                }


                ActionLocation location = new ActionLocation(menuElement.GetAttribute("MenuLocation"));
                ActionMenu menu = new ActionMenu(module, menuName, location, caption, category);
                string imageSource = menuElement.GetAttribute("Image");
                // ImageIndex is used only when there is no Image attribute and ImageIndex exists;
                // otherwise the Image value is combined with the manifest directory.
                if (string.IsNullOrEmpty(imageSource) && menuElement.HasAttribute("ImageIndex"))
                    menu.SetImageSource(menuElement.GetAttribute("ImageIndex"));
                else
                    menu.SetImageSource(Path.Combine(manifestFile.DirectoryName, imageSource));

                if (menuElement.HasAttribute("InvocationPointName"))
                    menu.InvocationPointName = menuElement.GetAttribute("InvocationPointName");
                else
                    menu.InvocationPointName = "Standard";
                ProcessDocument(menuElement, menu);

                XmlNodeList sectionNodes = menuElement.SelectNodes("Section");
                foreach (XmlElement sectionNode in sectionNodes)
                {
                    // Each Section needs a numeric Order, since int.Parse throws otherwise.
                    menu.AddSection(sectionNode.GetAttribute("Name"), int.Parse(sectionNode.GetAttribute("Order")));
                }

                ProcessActionDatabases(menu, menuElement);

                XmlNodeList extraLocationNodes = menuElement.SelectNodes("ExtraLocation");
                foreach (XmlElement extraLocationNode in extraLocationNodes)
                {
                    menu.AddExtraLocation(new ActionExtraLocation(extraLocationNode));
                }

                this.subMenues.Add(menu);
            }
            else
            {
                foreach (ActionMenu subMenu in subMenues)
                {
                    if (subMenu.Name == menuName)
                    {
                        subMenu.Caption = caption;
                        subMenu.Category = category;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The main pass builds an ActionToolbar from the element's attributes and inserts it into
        /// toolbars by Location.Order. The localized pass only replaces the caption of the first
        /// toolbar with the same Name. The ModuleName comparison above ignores case.
        /// </summary>
        private void ProcessToolbar(XmlElement toolbarElement, bool localized)
        {
            string moduleName = toolbarElement.GetAttribute("ModuleName");
            if (string.Compare(moduleName, "ToadAnalyst", true) == 0)
            {
                //don't add toolbars from this module.  It was obsoleted and moved to DatabaseBrowser
                return;
            }

            string toolbarName = toolbarElement.GetAttribute("Name");
            string caption = toolbarElement.GetAttribute("Caption");

            if (!localized)
            {
                // Dynamic Loading of plugins.
                // Check to see if this module can be loaded (if it's a plugin)
                bool canAdd = MapResolver.CheckEntry("ActionToolbar:" + moduleName + ":" + toolbarName);
                if (!canAdd)
                {
                    // Since we can't add this module, don't add the toolbar.
                    return;
                }

                ActionLocation location = new ActionLocation(toolbarElement.GetAttribute("ToolbarLocation"));

                ActionToolbar toolbar = new ActionToolbar(toolbarName, location, caption);
                ProcessDocument(toolbarElement, toolbar);

                if (toolbarElement.HasAttribute("InvocationPointName"))
                    toolbar.InvocationPointName = toolbarElement.GetAttribute("InvocationPointName");
                else
                    toolbar.InvocationPointName = "Standard";

                if (toolbarElement.HasAttribute("Visible") && (toolbarElement.GetAttribute("Visible") == "No"))
                    toolbar.Visible = ActionToolbar.Visibility.Hide;

                // Top is the default. Left is set by its own if, and the following else-if chain
                // leaves it alone, because Left matches none of Right, Bottom or Document.
                toolbar.DockLocation = ActionDockLocation.Top;
                string dockLocation = toolbarElement.GetAttribute("Dock");
                if (!string.IsNullOrEmpty(dockLocation))
                {
                    if (dockLocation == "Left")
                        toolbar.DockLocation = ActionDockLocation.Left;
                    if (dockLocation == "Right")
                        toolbar.DockLocation = ActionDockLocation.Right;
                    else if (dockLocation == "Bottom")
                        toolbar.DockLocation = ActionDockLocation.Bottom;
                    else if (dockLocation == "Document")
                        toolbar.DockLocation = ActionDockLocation.Document;
                }

                // Each optional flag is applied only when present. bool.Parse and int.Parse throw
                // on malformed text, which abandons the rest of the manifest.
                string allowQuickCust = toolbarElement.GetAttribute("AllowQuickCustomization");
                if (!string.IsNullOrEmpty(allowQuickCust))
                    toolbar.AllowQuickCustomization = bool.Parse(allowQuickCust);
                string disableCust = toolbarElement.GetAttribute("DisableCustomization");
                if (!string.IsNullOrEmpty(disableCust))
                    toolbar.DisableCustomization = bool.Parse(disableCust);
                string drawDrag = toolbarElement.GetAttribute("DrawDragBorder");
                if (!string.IsNullOrEmpty(drawDrag))
                    toolbar.DrawDragBorder = bool.Parse(drawDrag);
                string multiline = toolbarElement.GetAttribute("MultiLine");
                if (!string.IsNullOrEmpty(multiline))
                    toolbar.MultiLine = bool.Parse(multiline);
                string useWhole = toolbarElement.GetAttribute("UseWholeRow");
                if (!string.IsNullOrEmpty(useWhole))
                    toolbar.UseWholeRow = bool.Parse(useWhole);
                string horzIndent = toolbarElement.GetAttribute("BarItemHorzIndent");
                if (!string.IsNullOrEmpty(horzIndent))
                    toolbar.BarItemHorzIndent = int.Parse(horzIndent);
                string vertIndent = toolbarElement.GetAttribute("BarItemVertIndent");
                if (!string.IsNullOrEmpty(vertIndent))
                    toolbar.BarItemVertIndent = int.Parse(vertIndent);

                // Note: this doesn't rely on the toolbar attributes to be defined, it can be set on a per menu basis
                toolbar.CustomizeButtons = toolbarElement.HasAttribute("BarItemPaintStyle") ||
                    toolbarElement.HasAttribute("BarItemBorder") ||
                    toolbarElement.HasAttribute("BarItemAlignment");

                // These three enums are matched ignoring case.
                string paintStyle = toolbarElement.GetAttribute("BarItemPaintStyle");
                if (!string.IsNullOrEmpty(paintStyle))
                    toolbar.BarItemPaintStyle = (BarItemPaintStyle)Enum.Parse(typeof(BarItemPaintStyle), paintStyle, true);
                string border = toolbarElement.GetAttribute("BarItemBorder");
                if (!string.IsNullOrEmpty(border))
                    toolbar.BarItemBorder = (BorderStyles)Enum.Parse(typeof(BorderStyles), border, true);
                string alignment = toolbarElement.GetAttribute("BarItemAlignment");
                if (!string.IsNullOrEmpty(alignment))
                    toolbar.BarItemAlignment = (BarItemLinkAlignment)Enum.Parse(typeof(BarItemLinkAlignment), alignment, true);

                // Font stays null unless FontSize or FontStyle is given. For example,
                // FontSize="10" alone gives a 10 point regular sans serif font, and
                // FontStyle="Bold" alone gives 8.25 point bold.
                toolbar.Font = null;
                bool fontInit = toolbarElement.HasAttribute("FontSize") || toolbarElement.HasAttribute("FontStyle");
                if (fontInit)
                {
                    // When only FontSize or only FontStyle is given, the other falls back to an
                    // 8.25 point sans serif font. float.Parse uses the invariant culture, so a value
                    // such as "9.5" does not depend on the decimal separator.
                    Font defaultFont = new Font(FontFamily.GenericSansSerif, 8.25f);
                    float size = defaultFont.Size;
                    FontStyle style = defaultFont.Style;
                    string fontSize = toolbarElement.GetAttribute("FontSize");
                    if (!string.IsNullOrEmpty(fontSize))
                        size = float.Parse(fontSize, System.Globalization.CultureInfo.InvariantCulture);
                    string fontStyle = toolbarElement.GetAttribute("FontStyle");
                    // FontStyle parsing is case-sensitive, unlike the bar item enums above, and
                    // accepts comma-separated flags such as "Bold, Italic".
                    if (!string.IsNullOrEmpty(fontStyle))
                        style = (FontStyle)Enum.Parse(typeof(FontStyle), fontStyle);
                    toolbar.Font = new Font(defaultFont.FontFamily, size, style);
                }

                XmlNodeList sectionNodes = toolbarElement.SelectNodes("Section");
                foreach (XmlElement sectionNode in sectionNodes)
                {
                    toolbar.AddSection(sectionNode.GetAttribute("Name"), int.Parse(sectionNode.GetAttribute("Order")));
                }

                ProcessActionDatabases(toolbar, toolbarElement);

                // A new toolbar goes before the first toolbar with a strictly larger order, so
                // ties keep reading order. For example, orders 1, 3, 5 plus a new 3 give 1, 3, new
                // 3, 5.
                int i;
                for (i = 0; i < this.toolbars.Count; i++)
                {
                    if (this.toolbars[i].Location.Order > toolbar.Location.Order)
                    {
                        this.toolbars.Insert(i, toolbar);
                        return;
                    }
                }
                this.toolbars.Add(toolbar);
            }
            else
            {
                foreach (ActionToolbar toolbar in this.toolbars)
                {
                    if (toolbar.Name == toolbarName)
                    {
                        toolbar.Caption = caption;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one manifest, and a missing file is simply skipped, which lets ScanDirectory probe
        /// for optional localized files. A .pck file is unpacked through Encryption.UnpackageFile
        /// with the key string given, and its actions are marked Signed; any other file is read as
        /// plain XML. Modules are processed before menus and toolbars. An exception is reported
        /// through NotificationManager and ends only this manifest, keeping whatever it had already
        /// registered.
        /// </summary>
        private void ProcessManifest(FileInfo manifestFile, bool localized)
        {
            if (!manifestFile.Exists)
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                // Both the document and the reader get a null resolver, so DTDs and external
                // entities named in a manifest are not fetched.
                doc.XmlResolver = null;
                XmlTextReader reader;
                bool signed = false;
                if (manifestFile.Name.ToLower().EndsWith(".pck"))
                {
                    signed = true;
                    byte[] buffer = Encryption.UnpackageFile(manifestFile.FullName, "<DSAKeyValue>YOUR_MANIFEST_VERIFICATION_KEY</DSAKeyValue>");


                    // this works because we know that .pck file names are unique to the x.actions.xml.

                    reader = new XmlTextReader(new MemoryStream(buffer));
                }
                else
                    reader = new XmlTextReader(manifestFile.FullName);
                reader.XmlResolver = null;
                doc.Load(reader);

                // Only elements directly under a Modules root are read.
                XmlNodeList moduleNodes = doc.SelectNodes("/Modules/Module");
                foreach (XmlElement moduleNode in moduleNodes)
                {
                    ProcessModule(manifestFile, moduleNode, localized, signed);
                }

                XmlNodeList menuNodes = doc.SelectNodes("/Modules/Menu");
                foreach (XmlElement menuNode in menuNodes)
                {
                    ProcessMenu(manifestFile, menuNode, localized);
                }

                XmlNodeList toolbarNodes = doc.SelectNodes("/Modules/Toolbar");
                foreach (XmlElement toolbarNode in toolbarNodes)
                {
                    ProcessToolbar(toolbarNode, localized);
                }
            }
            catch (Exception e)
            {
                NotificationManager.Exception(this, new BaseException(string.Format("Failed reading actions from {0}", manifestFile.FullName), e));
            }
        }
        /// <summary>
        /// Clears and nulls every table. subMenues and documentHolders are already null after a
        /// previous Link, hence the null guards.
        /// </summary>
        private void Reset()
        {
            if (modulesTable != null)
            {
                modulesTable.Clear();
                modulesTable = null;
            }
            if (guidActions != null)
            {
                guidActions.Clear();
                guidActions = null;
            }
            if(typeActions != null)
            {
                typeActions.Clear();
                typeActions = null;
            }
            if (subMenues != null)
            {
                subMenues.Clear();
                subMenues = null;
            }
            if (this.toolbars != null)
            {
                this.toolbars.Clear();
                this.toolbars = null;
            }
            if (documentHolders != null)
            {
                this.documentHolders.Clear();
                this.documentHolders = null;
            }
            if (this.documentGroupActions != null)
            {
                this.documentGroupActions.Clear();
                this.documentGroupActions = null;
            }
        }

        /// <summary>
        /// Allocates empty tables and registers Core, with no plugin assemblies, before any
        /// manifest is read, so manifests can target it.
        /// </summary>
        private void PerformInitialScan()
        {
            DirectoryInfo dir = new DirectoryInfo(this.pluginsDir);

            modulesTable = new Dictionary<string, ActionModule>();
            guidActions = new Dictionary<Guid, ActionEntry>();
            typeActions = new Dictionary<string, ActionEntry>();
            subMenues = new List<ActionMenu>();
            this.toolbars = new List<ActionToolbar>();
            documentHolders = new Dictionary<IDocumentHolder, ArrayList>();
            this.documentGroupActions = new SortedDictionary<string, List<Guid>>();

            ActionModule module = new ActionModule(coreModuleName, null);
            modulesTable.Add(coreModuleName, module);


            ScanDirectory(dir);
        }

        /// <summary>
        /// Subdirectories are scanned first, so deeper manifests are processed before those in the
        /// current directory, and each main manifest is followed directly by its localized
        /// overrides.
        /// </summary>
        private void ScanDirectory(DirectoryInfo dir)
        {
            if (!dir.Exists)
                return;

            DirectoryInfo[] dirs = dir.GetDirectories();
            foreach (DirectoryInfo subDir in dirs)
                ScanDirectory(subDir);

            // Normal initial scan.
            FileInfo[] files = dir.GetFiles();

            // localized stuff
            string currentCulture = Thread.CurrentThread.CurrentUICulture.Name;
            string locale = null;
            // A culture name such as en-US gives the locale en; a name without a hyphen leaves
            // locale null, and then only the full-culture files are tried.
            if (currentCulture != null && currentCulture.IndexOf('-') >= 0)
                locale = currentCulture.Substring(0, currentCulture.IndexOf('-'));

            string actionsExtension = ".actions.xml";
            string pckExtension = ".actions.pck";

            foreach (FileInfo file in files)
            {
                string fullName = file.FullName;
                string lower = fullName.ToLower();

                // Localized files are named like Editor.actions.en.xml, which ends in neither
                // suffix, so the recursion never treats them as main manifests.
                if (lower.EndsWith(actionsExtension) || lower.EndsWith(pckExtension))
                {
                    // Load the action.xml

                    string pluginName = file.Name.Substring(0, file.Name.Length - actionsExtension.Length);
                    ProcessManifest(file, false);
                    // For dir\Editor.actions.xml under en-US, this tries
                    // dir\en\Editor.actions.en.xml and .pck, then
                    // dir\en-US\Editor.actions.en-US.xml and .pck. The full-culture files load
                    // last, so their text wins.
                    if (locale != null)
                    {
                        // Load the country-action.xml (like en.actions.xml)
                        string localizationFile = Path.Combine(Path.Combine(dir.FullName, locale), pluginName + ".actions." + locale);
                        ProcessManifest(new FileInfo(localizationFile + ".xml"), true);
                        ProcessManifest(new FileInfo(localizationFile + ".pck"), true);
                    }
                    if (currentCulture != null)
                    {
                        // Load the language-action.xml (like en-US.actions.xml)
                        string localizationFile = Path.Combine(Path.Combine(dir.FullName, currentCulture), pluginName + ".actions." + currentCulture);
                        ProcessManifest(new FileInfo(localizationFile + ".xml"), true);
                        ProcessManifest(new FileInfo(localizationFile + ".pck"), true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once after all manifests are read. It attaches queued menus to their modules, gives
        /// every action's invocation points to the modules they extend, and turns each document
        /// holder's references into a Guid array. References to modules that were never loaded are
        /// dropped. subMenues, ModulesToExtend and documentHolders end up null, so only a new
        /// Refresh fills them again.
        /// </summary>
        private void Link()
        {
            foreach (ActionMenu menu in this.subMenues)
            {
                // A menu whose module was never loaded is skipped.
                ActionModule module;
                this.modulesTable.TryGetValue(menu.ModuleName, out module);
                if (module != null)
                    module.AddSubMenu(menu);
            }
            this.subMenues.Clear();
            this.subMenues = null;

            foreach (KeyValuePair<string, ActionModule> pair in this.modulesTable)
            {
                ActionModule module = pair.Value;

                foreach (ActionEntry action in module.GetActions())
                {
                    // Keys are the InvocationModule names; for example, an action in module A with
                    // points for module B adds those points to module B.
                    foreach (KeyValuePair<string, ActionInvocationPoint[]> ipi in action.ModulesToExtend)
                    {
                        string moduleName = ipi.Key;
                        // An extended module that was never loaded is skipped.
                        ActionModule impactendModule;
                        this.modulesTable.TryGetValue(moduleName, out impactendModule);

                        if (impactendModule != null)
                        {
                            ActionInvocationPoint[] extenders = ipi.Value;
                            if (extenders != null)
                            {
                                foreach (ActionInvocationPoint point in extenders)
                                    impactendModule.AddInvocationPoint(point);
                            }
                        }
                    }
                    // Nulled once this action's points have been handed over.
                    action.ModulesToExtend = null;
                }
            }

            foreach (KeyValuePair<IDocumentHolder, ArrayList> pair in documentHolders)
            {
                ArrayList actions = pair.Value;
                // The array has one slot per reference, but only resolved references fill slots,
                // left to right, so unresolved ones leave trailing slots at the default Guid. For
                // example, references G, "Editor.Run" and "Bad", with Run found, give G, then
                // Run's Guid, then a default slot.
                Guid[] actionGuids = new Guid[actions.Count];
                int index = 0;
                foreach (object o in actions)
                {
                    if (o is Guid)
                        actionGuids[index++] = (Guid)o;
                    else
                    {
                        // A string reference must split into exactly two parts: "Editor.Run"
                        // qualifies, while "Run" or "A.B.C" is skipped.
                        string[] parts = ((string)o).Split('.');
                        // check module
                        ActionModule module;
                        if (parts.Length == 2 && modulesTable.TryGetValue(parts[0], out module) && (module != null))
                        {
                            // now look for action
                            foreach (ActionEntry entry in module.GetActions())
                            {
                                if (entry.ActionID == parts[1])
                                {
                                    if (entry.Guid == Guid.Empty)
                                    {
                                        entry.Guid = Guid.NewGuid();   // make sure all actions have guids to handle these docs
                                        this.guidActions.Add(entry.Guid, entry);
                                    }
                                    actionGuids[index++] = entry.Guid;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Assigned even when nothing resolved, so every recorded holder receives an array.
                pair.Key.DocumentGuid = actionGuids;
            }
            this.documentHolders.Clear();
            this.documentHolders = null;
        }

        #region IFocusEventSink Members

        /// <summary>
        /// Control changes need no handling here; only document changes affect toolbars.
        /// </summary>
        public void CurrentControlChanged(object sender, EditControlEventArgs args)
        {
        }

        /// <summary>
        /// Picks, for each toolbar, the document it should check and calls CheckDocument. If the
        /// toolbar's bar sits on a floating MdiDocumentForm, that window's own document is used.
        /// Otherwise, if the new document lives inside a floating MdiDocumentForm, the main form's
        /// active MDI child document is used, or null if that child is not an MdiDocumentForm.
        /// Toolbars without a bar get the passed document unchanged.
        /// </summary>
        public void CurrentDocumentChanged(object sender, EditControlEventArgs args)
        {
            foreach (ActionToolbar tb in this.toolbars)
            {
                // Re-read for every toolbar, because the adjustments below replace theDoc for one
                // toolbar only.
                var theDoc = args.Control as DocumentForm;

                var theBar = tb.Bar;
                if (theBar != null)
                {
                    var mdiForm = theBar.Manager.Form as MdiDocumentForm;
                    if (mdiForm != null)
                    {
                        // for off taskbar docs. the docs are managed a bit differently.. we may need to correct the document form instance
                        // since we can get the passed ina DocForm is indeed on one of the docs.. the code path is altered a bit
                        if (mdiForm.IsFloating)
                            theDoc = mdiForm.DocumentForm;
                    }
                    else
                    {
                        var docContainer = (theDoc != null ? theDoc.Parent : null) as MdiDocumentForm;
                        if (docContainer != null && docContainer.IsFloating)
                        {
                            var mainFrame = Global.MainForm.ActiveMdiChild as MdiDocumentForm;
                            theDoc = mainFrame != null ? mainFrame.DocumentForm : null;
                        }
                    }

                }
                tb.CheckDocument(theDoc);
            }
        }

        /// <summary>
        /// Application activation is ignored.
        /// </summary>
        public void ApplicationActivated(object sender, EventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// Name under which PerformInitialScan registers the built-in module.
        /// </summary>
        private const string coreModuleName = "Core";

        /// <summary>
        /// Root given to the last Refresh; ScanDirectory walks it recursively.
        /// </summary>
        private string pluginsDir;
        private Dictionary<string, ActionModule> modulesTable;
        private Dictionary<Guid, ActionEntry> guidActions;
        private Dictionary<string, ActionEntry> typeActions;
        /// <summary>
        /// Maps invocation points, menus and toolbars to their raw Document references, either Guid
        /// or Module.Action string; it is used only until Link.
        /// </summary>
        private Dictionary<IDocumentHolder, ArrayList> documentHolders;

        /// <summary>
        /// Accepted menus waiting for Link; null afterwards.
        /// </summary>
        private List<ActionMenu> subMenues;
        /// <summary>
        /// Kept sorted by Location.Order.
        /// </summary>
        private List<ActionToolbar> toolbars;
        //list of actions in a document group so that they can be handled, receive scripts, shifted with a single control
        private SortedDictionary<string, List<Guid>> documentGroupActions;
    }
}
