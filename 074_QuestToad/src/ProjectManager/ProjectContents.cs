/*
 * Keeps one process-wide tree of project items under a fixed root, plus a map from each folder's
 * location string to its item so that folders can be found by location. The tree is filled in one
 * of two ways. LoadFile clears the map, puts the root back into it and rebuilds the items
 * recursively from an XML file. Otherwise the first read of RootItem while the root is empty loads
 * the current project file, or creates and saves a default project. The AddItem overloads build
 * items from a location, a connection node or an existing item, number them from a shared counter
 * and register project-scheme folders in the map; SaveFile writes the tree back as nested Item
 * elements. A SQL recall dataset is read from the application data directory when a named SQL
 * location is met, and the reference to it is cleared again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Exceptions;
using Quest.Toad.Grouping;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VirtualViews;
using Quest.Toad.Gui;
using WUException = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using System.Windows.Forms;
using Quest.Toad.VirtualViews.ToadView;
using Quest.Toad.SQLRecall;

namespace Quest.Toad.ProjectManager
{
    /// <summary>
    /// All state is static, so every caller shares one tree, one folder map and one id counter; the
    /// only lock taken is the one in RemoveItem around the view map.
    /// </summary>
    public static class ProjectContents
    {
        /// <summary>
        /// Number for the next item; every item creation post-increments it and LoadFile resets it
        /// to 1, so numbers are unique only within one load.
        /// </summary>
        private static int id;

        /// <summary>
        /// The root object is never replaced, only its child list is cleared, so references to it
        /// stay valid across loads.
        /// </summary>
        private static ProjectItem rootItem = new ProjectItem(0, "project:///", "Project Root", new ProjectItemCollection());
        /// <summary>
        /// Keyed by location string with the default ordinal, case-sensitive comparer; Add throws
        /// ArgumentException on a location already present, which is what a duplicate folder hits.
        /// </summary>
        private static Dictionary<string, ProjectItem> folderLookup = new Dictionary<string, ProjectItem>();
        /// <summary>
        /// View names are compared ignoring case under the current culture, unlike the folder map.
        /// </summary>
        private static Dictionary<string, ToadViewTrl> toadViewTrls = new Dictionary<string, ToadViewTrl>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Null until LoadSQLRecall runs; AddItem clears it after each named SQL item and LoadFile
        /// clears it after a successful load, so the next use reads the file again.
        /// </summary>
        private static SQLRecallDataset dsSQLRecall;

        #region Load SQL Recall

        /// <summary>
        /// Creates the SQLRecall folder under the application data directory if it is missing and
        /// reads SQLRecall.xml if present; read errors are swallowed, leaving the table filled only
        /// as far as reading got.
        /// </summary>
        private static void LoadSQLRecall()
        {
            dsSQLRecall = new SQLRecallDataset();

            string dir = Path.Combine(Global.ApplicationDataDirectory, "SQLRecall");
            DirectoryInfo di = new DirectoryInfo(dir);
            if (!di.Exists) di.Create();
            FileInfo fi = new FileInfo(Path.Combine(dir, "SQLRecall.xml"));
            if (File.Exists(fi.FullName))
            {
                // BeginLoadData suspends notifications, index upkeep and constraints during the
                // read; the finally block makes sure EndLoadData restores them even when ReadXml
                // throws.
                dsSQLRecall.SQLRecallTable.BeginLoadData();
                try
                {
                    dsSQLRecall.ReadXml(fi.FullName);
                }
                catch (Exception)
                {
                }
                finally
                {
                    dsSQLRecall.SQLRecallTable.EndLoadData();
                }
            }

        }

        #endregion

        internal static ProjectItem ProjectLookup(ProjectTrl trl)
        {
            if (folderLookup.ContainsKey(trl.Location))
            {
                return folderLookup[trl.Location];
            }

            return null;
        }

        /// <summary>
        /// Same lookup by a raw location string; AddFile uses it to find a folder from its encoded
        /// label.
        /// </summary>
        internal static ProjectItem ProjectLookup(string trlLocation)
        {
            if (folderLookup.ContainsKey(trlLocation))
            {
                return folderLookup[trlLocation];
            }
            return null;
        }

        /// <summary>
        /// The location names the parent folder, and the root is used when it is not registered.
        /// List.Remove is a no-op when the item is not in that list, but the folder map entries are
        /// dropped regardless.
        /// </summary>
        internal static void RemoveItem(ProjectTrl trl, ProjectItem item)
        {
            ProjectItem projectItem = ProjectLookup(trl);
            lock (toadViewTrls)
            {
                // Goes through the RootItem getter rather than the field, so an empty root is
                // loaded first. The walk covers the whole parent folder, so view names for every
                // item under it leave the map, not only those of the removed item.
                RemoveProjectViews(projectItem ?? RootItem);
            }

            if (projectItem != null)
            {
                projectItem.ChildItems.Remove(item);
            }
            else
            {
                RootItem.ChildItems.Remove(item);
            }
            // The removed item's path and the paths of folders nested under it are dropped.
            RemoveFolderLookups(item);
        }

        /// <summary>
        /// Removing an absent key is a no-op, so files and other leaves pass through harmlessly
        /// while every nested folder path is dropped.
        /// </summary>
        private static void RemoveFolderLookups(ProjectItem item)
        {
            folderLookup.Remove(item.TrlPath);
            if (item.ChildItems != null)
            {
                foreach (ProjectItem child in item.ChildItems)
                {
                    RemoveFolderLookups(child);
                }
            }
        }

        private static void RemoveProjectViews(ProjectItem projectItem)
        {
            string trlPath = projectItem.TrlPath;

            if (trlPath.StartsWith("view://"))
            {
                TrlReadOnlyParser parser = new TrlReadOnlyParser(trlPath);
                toadViewTrls.Remove(parser.DatabaseObject);
            }

            foreach (ProjectItem child in projectItem.ChildItems)
            {
                RemoveProjectViews(child);
            }
        }

        /// <summary>
        /// Drops only this item's own path; folders below it keep their entries.
        /// </summary>
        internal static void RemoveFolderLookupItem(ProjectItem item, string newLabel)
        {
            folderLookup.Remove(item.TrlPath);
        }

        /// <summary>
        /// Lazy initialiser: reading this while the root is empty fills it before returning, so any
        /// caller may trigger file loading or saving.
        /// </summary>
        public static ProjectItem RootItem
        {
            get
            {
                if (rootItem.ChildItems.Count == 0)
                {
                    // An empty current file name falls back to the default project file.
                    if (string.IsNullOrEmpty(ProjectManagerSettings.Instance.CurrentPMFile))
                    {
                        ProjectManagerSettings.Instance.CurrentPMFile = ProjectManagerSettings.Instance.DefaultPMFile;
                    }
                    if (File.Exists(ProjectManagerSettings.Instance.CurrentPMFile))
                    {
                        LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);
                    }

                    // Still empty after the load attempt, either because the file was missing or
                    // because it held no items. A single folder is created, written to the default
                    // file, and that file becomes current and is added to the recent list, even if
                    // a different current file had been named.
                    if (rootItem.ChildItems.Count == 0)
                    {
                        ProjectTrl trl = new ProjectTrl("project:///My+Project");
                        AddItem(trl, rootItem);
                        SaveFile(ProjectManagerSettings.Instance.DefaultPMFile);
                        ProjectManagerSettings.Instance.CurrentPMFile = ProjectManagerSettings.Instance.DefaultPMFile;
                        ProjectManagerSettings.Instance.RecentProjectFiles.Add(ProjectManagerSettings.Instance.DefaultPMFile);
                    }
                }

                return rootItem;
            }
        }

        /// <summary>
        /// A project-scheme location becomes a folder with its own child list, registered in the
        /// folder map. Any other scheme becomes a leaf without one. View locations must name an
        /// existing virtual view, and named SQL locations load the recall data and then release it.
        /// The item is returned even when it could not be attached.
        /// </summary>
        public static ProjectItem AddItem(ITrl trl, ProjectItem parent)
        {
            ProjectItem newItem;

            string scheme = TrlParser.GetScheme(trl);
            if (scheme == "project")
            {
                ProjectTrl projectTrl = trl as ProjectTrl;
                newItem = new ProjectItem(id++, projectTrl, new ProjectItemCollection());
                // Add throws ArgumentException if this location is already a folder; by then the
                // id is used up, but nothing has been attached to the parent.
                folderLookup.Add(newItem.TrlPath, newItem);
            }
            else
            {
                ToadViewTrl viewTrl = trl as ToadViewTrl;
                if (viewTrl != null)
                {
                    // A view that no longer exists stops the add with an InformationException
                    // whose message carries the name.
                    var toadViewTrl = VirtualViewsContents.FindToadView(trl.Name);
                    if (toadViewTrl == null)
                    {
                        throw new InformationException(Global.GetString(typeof(ProjectContents),
                            "A view named {0} does not exist.  Unable to add to project.", trl.Name));
                    }
                }
                else if (scheme == "namedsql")
                {
                    if (dsSQLRecall == null)
                        LoadSQLRecall();

                    if (dsSQLRecall != null && !toadViewTrls.ContainsKey(trl.Name))
                    {
                        for (int i = 0; i < dsSQLRecall.SQLRecallTable.Rows.Count; i++)
                        {
                            SQLRecallDataset.SQLRecallTableRow row = (SQLRecallDataset.SQLRecallTableRow)dsSQLRecall.SQLRecallTable.Rows[i];
                            if (row.NamedSQL && row.Name == trl.Name)
                            {
                                string script = row.SQLText;
                            }
                        }
                    }
                    dsSQLRecall = null;
                }
                newItem = new ProjectItem(id++, trl);
            }

            // A parent without a child list cannot hold items, so the new item is returned
            // unattached.
            if (parent.ChildItems != null)
            {
                parent.ChildItems.Add(newItem);
            }

            return newItem;
        }

        /// <summary>
        /// Lists a file under the root folder of that label, made when missing, as an item added
        /// by hand; the project file is saved.
        /// </summary>
        public static void AddFile(string fileName, string folderLabel)
        {
            // Only the root's direct children are searched, and the first folder whose label
            // matches wins.
            ProjectItem folder = null;
            foreach (ProjectItem item in RootItem.ChildItems)
            {
                if (item.IsFolder && item.Label == folderLabel)
                {
                    folder = item;
                    break;
                }
            }
            // A folder read back from the project file may not carry the label it was made with:
            // it is also found by its location (adding it again threw a duplicate key).
            string location = "project:///" + TrlParser.Encode(folderLabel);
            // Order is label match, then location lookup, then a new Standard folder under the
            // root; the field is safe to use here because RootItem has already been read above.
            if (folder == null)
                folder = ProjectLookup(location) ?? AddItem(new ProjectTrl(location, "Standard"), rootItem);
            // The description is the name part of the path, e.g. "C:\sql\a.sql" gives "a.sql".
            ITrl fileTrl = TrlScheme.CreateTrl("file:///" + fileName, null);
            fileTrl.Description = Path.GetFileName(fileName);
            AddItem(fileTrl, folder);
            // Saves to the current project file, so a failure surfaces through SaveFile's dialog
            // rather than as an exception.
            SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);
        }

        /// <summary>
        /// Wraps the node in a new item but skips attaching it when any existing child's connection
        /// has the same long description; the id is consumed and the item is returned either way.
        /// </summary>
        public static ProjectItem AddItem(Node node, ProjectItem parent)
        {

            ProjectItem newItem = null;
            bool hasConnectMediator = false;
            newItem = new ProjectItem(id++, node);
            //Make sure duplicate connections are not added
            if (parent.ChildItems != null && parent.ChildItems.Count > 0)
            {
                for (int i = 0; i < parent.ChildItems.Count; i++)
                {
                    ProjectItem pi = parent.ChildItems[i];
                    if (pi != null && pi.ConnectNode != null)
                    {
                        ConnectMediator cm = pi.ConnectNode.ConnectOptions;
                        if (newItem.ConnectNode.ConnectOptions.DescriptionLong == cm.DescriptionLong)
                        {
                            hasConnectMediator = true;
                        }
                    }
                }
            }
            if (parent.ChildItems != null && !hasConnectMediator)
                parent.ChildItems.Add(newItem);

            return newItem;
        }

        /// <summary>
        /// Copies one item without its children. Folders get a new empty list and are registered,
        /// which throws if the location is still in the map, for example while the original is
        /// still registered. Views are rebuilt from the Trl, and other items keep location, label,
        /// text, due date and completion, but no connection node.
        /// </summary>
        public static ProjectItem AddItem(ProjectItem originalItem, ProjectItem parent)
        {
            ProjectItem newItem;
            string scheme = TrlParser.GetScheme(originalItem.Trl);
            if (scheme == "project" && originalItem.ProjectItemType != ProjectItemType.ToadView)
            {
                newItem = new ProjectItem(id++, originalItem.Trl, new ProjectItemCollection());
                folderLookup.Add(newItem.TrlPath, newItem);
            }
            else if (originalItem.ProjectItemType == ProjectItemType.ToadView)
            {
                newItem = new ProjectItem(id++, originalItem.Trl);
            }
            else
            {
                newItem = new ProjectItem(id++, originalItem.Trl.Location, originalItem.Label, originalItem.Text,
                                          originalItem.DueDate, originalItem.Completed);
            }

            if (parent.ChildItems != null)
            {
                parent.ChildItems.Add(newItem);
            }
            return newItem;
        }
        /// <summary>
        /// Resets the tree, the folder map and the counter before reading. A missing file shows an
        /// error and leaves the root empty, so the next RootItem read creates the default project.
        /// </summary>
        public static void LoadFile(string filename)
        {
            rootItem.ChildItems.Clear();
            folderLookup.Clear();
            folderLookup.Add(rootItem.TrlPath, rootItem);

            id = 1;
            if (File.Exists(filename))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, DTDs or external entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(filename);
                LoadElements(doc.DocumentElement, rootItem.ChildItems, "project://");
                ProjectManagerSettings.Instance.RecentProjectFiles.Add(filename);
                dsSQLRecall = null;
            }
            else
            {
                WUException.Show(SystemIcons.Error, Global.GetString(typeof(ProjectContents), "Could not load project file: {0}", filename));
            }
        }

        /// <summary>
        /// Serialises the tree as nested Item elements under a ProjectManager root. Any failure is
        /// reported in a confirmation dialog. A Yes answer opens a Save As dialog, and choosing a
        /// file there calls SaveFile again with the new name.
        /// </summary>
        public static void SaveFile(string filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("ProjectManager");
                doc.AppendChild(root);
                SaveItems(root, rootItem.ChildItems);
                // A null encoding makes the writer emit UTF-8 without declaring an encoding.
                XmlTextWriter writer = new XmlTextWriter(filename, null);  // Don't assume the encoding from project to project
                writer.Formatting = System.Xml.Formatting.Indented;
                doc.Save(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                // The exception text is passed through the string lookup as its own key, then
                // shown as detail under the fixed message.
                String exMessage = Global.GetString(typeof(ProjectContents), ex.Message);
                String message = Global.GetString(typeof(ProjectContents), "Unable to save Project Manager file");
                var result = WUException.Show(Gui.Confirmations.Confirmations.ProjectManagerSaveProjectFileError, Gui.Confirmations.ConfirmationButtons.YesNo, SystemIcons.Question, message, exMessage);
                if (result == DialogResult.Yes)
                {
                    //il8n:ignore
                    SaveFileDialog w = new SaveFileDialog();
                    w.FileName = filename;
                    w.Filter = FileAssociations.DialogFilterForClass(typeof(ProjectManagerControl).FullName);
                    // Cancelling leaves the file unsaved with nothing further reported; choosing a
                    // file recurses, so a failing new file prompts again.
                    DialogResult restult = w.ShowDialog();
                    if (restult == DialogResult.OK)
                    {
                        SaveFile(w.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Emits one Item element per item in list order, choosing Type by the location's scheme,
        /// always adding Caption, and nesting children inside their parent's element.
        /// </summary>
        private static void SaveItems(XmlElement root, List<ProjectItem> items)
        {
            foreach (ProjectItem item in items)
            {

                string scheme = TrlParser.GetScheme(item.TrlPath);
                XmlElement childNode = root.OwnerDocument.CreateElement("Item"); //il8n:ignore
                switch (scheme)
                {
                    case "db2":
                    case "oracle":
                    case "odbc":
                    case "sqlserver":
                    case "sybase":
                    case "excel":
                    case "access":
                    case "mysql":
                    case "localdb":
                    case "cloud":
                        {
                            childNode.SetAttribute("Type", "DBObject");  //il8n:ignore
                            childNode.SetAttribute("Value", item.TrlPath);  //il8n:ignore
                            if (item.ConnectNode != null)
                            {
                                XmlCDataSection connOptions = root.OwnerDocument.CreateCDataSection(item.ConnectNode.ConnectOptions.Xml);
                                childNode.AppendChild(connOptions);
                            }
                            // No ImageIndex attribute is written for -1 or 50; invariant
                            // formatting keeps the digits readable by the int.Parse in
                            // LoadElements.
                            if (item.ImageIndex != -1 && item.ImageIndex != 50)
                            {
                                childNode.SetAttribute("ImageIndex", // il8n:ignore
                                                       item.ImageIndex.ToString(CultureInfo.InvariantCulture));  // il8n:ignore
                            }
                        }
                        break;
                    case "view":
                        {
                            childNode.SetAttribute("Type", "ToadView");  //il8n:ignore
                            childNode.SetAttribute("Value", item.TrlPath);  //il8n:ignore
                            childNode.SetAttribute("ViewName", item.Label);  //il8n:ignore
                            // The casts throw InvalidCastException if the item's Trl is not a view
                            // Trl, which SaveFile's catch turns into the error dialog.
                            childNode.SetAttribute("Statement", ((ToadViewTrl)item.Trl).Statement);  //il8n:ignore
                            childNode.SetAttribute("DefaultSchema", ((ToadViewTrl)item.Trl).DefaultSchema);   //il8n:ignore
                            if (item.ConnectNode != null)
                            {
                                XmlCDataSection connOptions = root.OwnerDocument.CreateCDataSection(item.ConnectNode.ConnectOptions.Xml);
                                childNode.AppendChild(connOptions);
                            }
                            if (item.ImageIndex != -1 && item.ImageIndex != 50)
                            {
                                childNode.SetAttribute("ImageIndex", // il8n:ignore
                                                       item.ImageIndex.ToString(CultureInfo.InvariantCulture));  // il8n:ignore
                            }
                        }
                        break;
                    case "file":
                        {
                            string path = TrlParser.GetPath(item.TrlPath);
                            if (Directory.Exists(path))
                            {
                                childNode.SetAttribute("Type", "Directory");  // il8n:ignore
                            }
                            else
                            {
                                childNode.SetAttribute("Type", "File"); // il8n:ignore
                            }
                            childNode.SetAttribute("Value", path); // il8n:ignore
                        }
                        break;
                    case "ftp":
                    case "http":
                    case "https":
                        {
                            childNode.SetAttribute("Type", "Url");  // il8n:ignore
                            childNode.SetAttribute("Value", item.TrlPath);  // il8n:ignore
                        }
                        break;
                    // Project entries get no Value attribute, so on reload their location is
                    // rebuilt from the parent's path plus the encoded Caption.
                    case "project":
                        {
                            string path = TrlParser.GetPath(item.TrlPath);
                            if (item.ProjectItemType == ProjectItemType.ToadView)
                            {
                                childNode.SetAttribute("Type", "ToadView");  // il8n:ignore
                                childNode.SetAttribute("ToadViewName", ((ProjectTrl)item.Trl).ToadViewName); //il8n.ignore
                            }
                            else
                            {
                                // A '/' after the first character marks a nested folder: for "A/B"
                                // the last '/' is at index 1, giving FolderItem with
                                // FolderItemType defaulting to Standard, while "A" or "/A" gives
                                // -1 or 0 and a plain Folder.
                                if (path.LastIndexOf('/') > 0)
                                {
                                    childNode.SetAttribute("Type", "FolderItem");  // il8n:ignore
                                    if (!string.IsNullOrEmpty(((ProjectTrl)item.Trl).FolderItemType))
                                    {
                                        childNode.SetAttribute("FolderItemType", ((ProjectTrl)item.Trl).FolderItemType);
                                    }
                                    else
                                    {
                                        childNode.SetAttribute("FolderItemType", "Standard");
                                    }
                                }
                                else
                                {
                                    childNode.SetAttribute("Type", "Folder");  // il8n:ignore
                                }
                            }
                        }
                        break;
                    case "todo":
                        {
                            childNode.SetAttribute("Type", "ToDoList");  // il8n:ignore
                            childNode.SetAttribute("Value", item.TrlPath);  // il8n:ignore
                            XmlCDataSection cdata = root.OwnerDocument.CreateCDataSection(item.Text);
                            childNode.AppendChild(cdata);
                            childNode.SetAttribute("Completed", item.Completed.ToString());  // il8n:ignore
                            // The date pattern and invariant culture match the ParseExact in
                            // LoadElements, and bool.ToString writes "True" or "False", which the
                            // loader compares against "True".
                            childNode.SetAttribute("DueDate", item.DueDate.ToString("M/d/yyyy", DateTimeFormatInfo.InvariantInfo)); // il8n:ignore
                        }
                        break;
                    // Unknown schemes are saved like database objects but without connection
                    // options.
                    default:
                        {
                            childNode.SetAttribute("Type", "DBObject");  // il8n:ignore
                            childNode.SetAttribute("Value", item.TrlPath);  // il8n:ignore
                            if (item.ImageIndex != -1 && item.ImageIndex != 50)
                            {
                                childNode.SetAttribute("ImageIndex", // il8n:ignore
                                                       item.ImageIndex.ToString(CultureInfo.InvariantCulture));  // il8n:ignore
                            }
                        }
                        break;
                }

                childNode.SetAttribute("Caption", item.Label); // il8n:ignore
                root.AppendChild(childNode);

                if (item.ChildItems != null)
                {
                    SaveItems(childNode, item.ChildItems);
                }
            }
        }

        /// <summary>
        /// Only child elements named Item are read, and anything else is skipped. The root argument
        /// is the parent's location, used to build paths for entries without a Value.
        /// </summary>
        private static void LoadElements(XmlElement rootElem, List<ProjectItem> items, string root)
        {
            foreach (XmlNode node in rootElem.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == "Item")
                {
                    string folderItemType = string.Empty;
                    string newLabel = element.GetAttribute("Caption");  // il8n:ignore
                    string type = element.GetAttribute("Type");  // il8n:ignore
                    string newTrlPath;
                    if (element.HasAttribute("Value"))  // il8n:ignore
                    {
                        newTrlPath = element.GetAttribute("Value");  // il8n:ignore
                        // The application directory placeholder is expanded, so saved paths can
                        // point inside the install folder.
                        newTrlPath = newTrlPath.Replace("%ApplicationDirectory%", Global.ApplicationDirectory);
                    }
                    else
                    {
                        newTrlPath = root + "/" + TrlParser.Encode(newLabel);  // il8n:ignore
                    }
                    if (element.HasAttribute("FolderItemType"))
                        folderItemType = element.GetAttribute("FolderItemType");
                    if (type == "Directory" || type == "File")  // il8n:ignore
                    {
                        newTrlPath = "file:///" + newTrlPath;  // il8n:ignore
                    }

                    string text = null;
                    string connOptions = null;
                    string toadViewName = string.Empty;
                    ConnectMediator connectMediator = null;
                    ConnHostNode cn = null;
                    DateTime dueDate = new DateTime();
                    bool completed = false;

                    // A Text attribute replaces the location entirely, overriding Value and any
                    // file prefix added above.
                    if (element.HasAttribute("Text"))
                        newTrlPath = element.GetAttribute("Text");
                    // The first child's inner text becomes the item text; a missing DueDate leaves
                    // the default DateTime and a missing Completed leaves false.
                    if (type == "ToDoList" || type == "File")
                    {
                        XmlNode childNode = element.FirstChild;
                        if (childNode != null)
                        {
                            text = childNode.InnerText;
                        }
                        if (element.HasAttribute("DueDate"))
                            dueDate = DateTime.ParseExact(element.GetAttribute("DueDate"), "M/d/yyyy",
                                                          DateTimeFormatInfo.InvariantInfo);

                        if (element.HasAttribute("Completed"))
                            completed = element.GetAttribute("Completed") == "True";
                    }

                    if (type == "ToadView")
                    {
                        folderItemType = "ToadView";
                        if (element.HasAttribute("ToadViewName"))
                        {
                            toadViewName = element.GetAttribute("ToadViewName");
                        }
                    }

                    // The first child holds the connection options XML written by SaveItems, from
                    // which a mediator and a host node are built for the leaf.
                    if (type == "DBObject")
                    {
                        XmlNode childNode = element.FirstChild;
                        if (childNode != null)
                        {
                            connOptions = childNode.InnerText;
                            connectMediator = ConnectMediator.CreateInstance(connOptions);
                            cn = new ConnHostNode(connectMediator);
                        }
                    }
                    else if (newTrlPath.StartsWith("namedsql://"))
                    {
                        if (dsSQLRecall == null)
                            LoadSQLRecall();

                        if (dsSQLRecall != null && !toadViewTrls.ContainsKey(newLabel))
                        {
                            for (int i = 0; i < dsSQLRecall.SQLRecallTable.Rows.Count; i++)
                            {
                                SQLRecallDataset.SQLRecallTableRow row = (SQLRecallDataset.SQLRecallTableRow)dsSQLRecall.SQLRecallTable.Rows[i];
                                if (row.NamedSQL && row.Name == newLabel)
                                {
                                    string script = row.SQLText;
                                }
                            }
                        }
                    }

                    if (element.SelectNodes("Item").Count > 0) // il8n:ignore
                    {
                        ProjectItemCollection childItems = new ProjectItemCollection();
                        string childPath;
                        if (type == "Folder" || type == "FolderItem")  // il8n:ignore
                        {
                            childPath = newTrlPath;
                        }
                        else
                        {
                            childPath = root + "/" + TrlParser.Encode(newLabel);  // il8n:ignore
                            childItems.Add(new ProjectItem(id++, newTrlPath, newLabel, text, dueDate,
                                                           completed));
                        }
                        LoadElements(element, childItems, childPath);

                        // The container's id is taken after its children are loaded, so it is
                        // larger than theirs.
                        ProjectItem projectItem = new ProjectItem(id++, childPath, folderItemType, newLabel,
                                                                  childItems);
                        items.Add(projectItem);

                        // Two sibling folders with the same caption and no Value give the same
                        // path, and Add throws ArgumentException. LoadFile does not catch it, so
                        // loading stops with a partly built tree.
                        folderLookup.Add(childPath, projectItem);
                    }
                    else
                    {
                        ProjectItem projectItem;
                        // A view leaf is built from a project Trl carrying the view name rather
                        // than from the location alone.
                        if (folderItemType == "ToadView")
                        {
                            ProjectTrl trl = new ProjectTrl(newTrlPath, folderItemType, toadViewName);
                            projectItem = new ProjectItem(id++, trl);
                        }
                        else
                        {
                            projectItem = new ProjectItem(id++, newTrlPath, folderItemType, newLabel, text,
                                                          dueDate,
                                                          completed, cn);
                        }

                        if (element.HasAttribute("ImageIndex"))  // il8n:ignore
                        {
                            // int.Parse throws FormatException on a non-numeric value, which also
                            // ends the load.
                            projectItem.ImageIndex = int.Parse(element.GetAttribute("ImageIndex"));  // il8n:ignore
                        }
                        items.Add(projectItem);

                        // Childless folders are registered here, and folders with children are
                        // registered in the branch above.
                        if (type == "Folder" || type == "FolderItem")  // il8n:ignore
                        {
                            folderLookup.Add(newTrlPath, projectItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the label changes. The folder map key and location stay as they were until a save
        /// and reload, when a folder without a Value takes a new path from its new caption.
        /// </summary>
        public static void RenameItem(ProjectItem item, string newLabel)
        {
            item.Label = newLabel;
        }
    }
}
