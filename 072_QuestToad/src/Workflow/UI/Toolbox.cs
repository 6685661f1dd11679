/*
 * Hosts the workflow designer's toolbox as a navigation-bar control, and also acts as the
 * designer's toolbox service and the snippet store. At construction it reflects over its own
 * assembly for activity types marked with a toolbox item attribute and sorts them into database,
 * file and system groups by their order attribute. Saved snippets are read from files in
 * SnippetsDirectory into a fourth group. A click or Enter on a link records the chosen type in
 * currentSelection and straight away adds a new activity (or the snippet's activity) to the root
 * sequential workflow of the host that ServiceProvider supplies. Drag handlers wrap the same items
 * as serialized ToolboxItem data objects.
 */
namespace Quest.Toad.Workflow.UI {
    using DevExpress.Utils;
    using DevExpress.XtraNavBar;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Automation;
    using Quest.Toad.FTP;
    using Quest.Toad.Gui;
    using Quest.Toad.Map;
    using Quest.Toad.Notification;
    using Quest.Toad.Util;
    using Quest.Toad.Workflow.Activities.Database;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Hidden from other toolboxes by its own ToolboxItem(false) attribute; the services it
    /// implements are reached through ServiceProvider, which must be set before any link is
    /// clicked, since the insert path calls provider.GetService without a null check.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class Toolbox:UserControl, IToolboxService, ISnippetManagerService {
        private IContainer components;
        private NavBarControl navBarControl;
        private NavBarGroup databaseActivitiesGroup;
        private NavBarGroup systemActivitiesGroup;
        private NavBarGroup snippetsGroup;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem deleteSnippetToolStripMenuItem;
        private NavBarGroup fileGroup;
        /// <summary>
        /// Image list filled from the resource stream; the keys set on it name each image by file
        /// name, and some names occur twice, so lookups by key may not find the later index.
        /// </summary>
        private ImageList activityimages;
        private Quest.Toad.Controls.ToadToolTipController toadToolTipController1;

        /// <summary>
        /// Releases the components container when disposing, then lets UserControl release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nav bar with four groups in fixed order (database, file, system, snippets),
        /// attaches the context menu and tooltip controller to it, and wires the drag, key, menu
        /// and tooltip handlers used further down.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Toolbox));
            this.navBarControl = new DevExpress.XtraNavBar.NavBarControl();
            this.databaseActivitiesGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.deleteSnippetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.systemActivitiesGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.snippetsGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.activityimages = new System.Windows.Forms.ImageList();
            this.toadToolTipController1 = new Quest.Toad.Controls.ToadToolTipController();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // navBarControl
            // 
            this.navBarControl.ActiveGroup = this.databaseActivitiesGroup;
            this.navBarControl.AllowSelectedLink = true;
            this.navBarControl.ContentButtonHint = null;
            this.navBarControl.ContextMenuStrip = this.contextMenu;
            resources.ApplyResources(this.navBarControl, "navBarControl");
            this.navBarControl.DragDropFlags = ((DevExpress.XtraNavBar.NavBarDragDrop)(DevExpress.XtraNavBar.NavBarDragDrop.ItemDrag));
            this.navBarControl.EachGroupHasSelectedLink = true;
            this.navBarControl.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.databaseActivitiesGroup,
            this.fileGroup,
            this.systemActivitiesGroup,
            this.snippetsGroup});
            this.navBarControl.Name = "navBarControl";
            this.navBarControl.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.navBarControl.ToolTipController = this.toadToolTipController1;
            this.navBarControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.navBarControl_DragDrop);
            this.navBarControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.navBarControl_DragEnter);
            this.navBarControl.DragOver += new System.Windows.Forms.DragEventHandler(this.navBarControl_DragOver);
            this.navBarControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.navBarControl_KeyPress);
            // 
            // databaseActivitiesGroup
            // 
            resources.ApplyResources(this.databaseActivitiesGroup, "databaseActivitiesGroup");
            this.databaseActivitiesGroup.Expanded = true;
            this.databaseActivitiesGroup.GroupCaptionUseImage = DevExpress.XtraNavBar.NavBarImage.Large;
            this.databaseActivitiesGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsList;
            this.databaseActivitiesGroup.Name = "databaseActivitiesGroup";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSnippetToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // deleteSnippetToolStripMenuItem
            // 
            this.deleteSnippetToolStripMenuItem.Name = "deleteSnippetToolStripMenuItem";
            resources.ApplyResources(this.deleteSnippetToolStripMenuItem, "deleteSnippetToolStripMenuItem");
            this.deleteSnippetToolStripMenuItem.Click += new System.EventHandler(this.deleteSnippetToolStripMenuItem_Click);
            // 
            // fileGroup
            // 
            resources.ApplyResources(this.fileGroup, "fileGroup");
            this.fileGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsList;
            this.fileGroup.Name = "fileGroup";
            // 
            // systemActivitiesGroup
            // 
            resources.ApplyResources(this.systemActivitiesGroup, "systemActivitiesGroup");
            this.systemActivitiesGroup.Expanded = true;
            this.systemActivitiesGroup.GroupCaptionUseImage = DevExpress.XtraNavBar.NavBarImage.Large;
            this.systemActivitiesGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsList;
            this.systemActivitiesGroup.Name = "systemActivitiesGroup";
            // 
            // snippetsGroup
            // 
            resources.ApplyResources(this.snippetsGroup, "snippetsGroup");
            this.snippetsGroup.Expanded = true;
            this.snippetsGroup.GroupCaptionUseImage = DevExpress.XtraNavBar.NavBarImage.Large;
            this.snippetsGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsList;
            this.snippetsGroup.Name = "snippetsGroup";
            // 
            // activityimages
            // 
            this.activityimages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("activityimages.ImageStream")));
            this.activityimages.TransparentColor = System.Drawing.Color.Magenta;
            this.activityimages.Images.SetKeyName(0, "VariableActivityImage.png");
            this.activityimages.Images.SetKeyName(1, "ArchiveActivityImage.png");
            this.activityimages.Images.SetKeyName(2, "CopyFileActivityImage.png");
            this.activityimages.Images.SetKeyName(3, "DefaultDescriptionImage2.JPG");
            this.activityimages.Images.SetKeyName(4, "DeleteFilesActivityImage.png");
            this.activityimages.Images.SetKeyName(5, "LogActivityImage.png");
            this.activityimages.Images.SetKeyName(6, "Run.png");
            this.activityimages.Images.SetKeyName(7, "RunActivityImage.png");
            this.activityimages.Images.SetKeyName(8, "SendEmailActivityImage.png");
            this.activityimages.Images.SetKeyName(9, "Settings.bmp");
            this.activityimages.Images.SetKeyName(10, "ToadReportActivityImage.png");
            this.activityimages.Images.SetKeyName(11, "DatabaseConnectionActivityImage.png");
            this.activityimages.Images.SetKeyName(12, "ExecuteToEditorActivityImage.png");
            this.activityimages.Images.SetKeyName(13, "ExportWizardActivityImage.png");
            this.activityimages.Images.SetKeyName(14, "ImportWizardActivityImage.png");
            this.activityimages.Images.SetKeyName(15, "RefreshPivotReportActivityImage.png");
            this.activityimages.Images.SetKeyName(16, "SelectDataActivityImage.png");
            this.activityimages.Images.SetKeyName(17, "SelectToExcelActivityImage.png");
            this.activityimages.Images.SetKeyName(18, "FindAndReplaceFileActivityImage.png");
            this.activityimages.Images.SetKeyName(19, "VariableActivityImage.png");
            this.activityimages.Images.SetKeyName(20, "VariableIfElseActivityImage.png");
            this.activityimages.Images.SetKeyName(21, "VariableLoopDatasetActivityImage.png");
            this.activityimages.Images.SetKeyName(22, "VariableWhileActivityImage.png");
            this.activityimages.Images.SetKeyName(23, "0128-LogFile.png");
            // 
            // toadToolTipController1
            // 
            this.toadToolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toadToolTipController1_GetActiveObjectInfo);
            // 
            // Toolbox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navBarControl);
            this.Name = "Toolbox";
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Folder that AddSnippet, RemoveSnippet, RefreshSnippets and SnippetExists all read; only
        /// the SnippetsDirectory setter changes it.
        /// </summary>
        private string snippetsDirectory = string.Empty;

        public Toolbox() {
            this.InitializeComponent();
            // a little bit of a hack to make double-clicks work
            // ToolStrip is overriding our double-click handler
            navBarControl.MouseClick += new MouseEventHandler(this.navBarControl_Click);
            // Runs after InitializeComponent so the groups and navBarControl.Items exist before
            // links are added to them.
            addToolboxEntries();
        }

        /// <summary>
        /// Each SortedList maps an order number to its NavBarItem, so GetValueList later yields the
        /// items in ascending order; for example orders 3, 1, 2 become links in the order 1, 2, 3.
        /// </summary>
        private SortedList databaseActivities = new SortedList();
        private SortedList fileActivities = new SortedList();
        private ArrayList snippetAtivites = new ArrayList();
        private SortedList systemActivities = new SortedList();

        /// <summary>
        /// Fills the three activity groups; it clears the lists first, but links already added to
        /// the groups are not removed here, so it is called only from the constructor.
        /// </summary>
        private void addToolboxEntries() {
            databaseActivities.Clear();
            fileActivities.Clear();
            systemActivities.Clear();

            // Only types in the assembly that defines Toolbox are scanned; activity types from
            // other assemblies never show up except the ParallelActivity added later.
            foreach (Type type in this.GetType().Assembly.GetTypes()) {
                if (typeof(Activity).IsAssignableFrom(type)) {
                    ToolboxItemAttribute[] tia = (ToolboxItemAttribute[])type.GetCustomAttributes(typeof(ToolboxItemAttribute), true);
                    // A type needs a ToolboxItemAttribute with a non-null item type to be listed,
                    // and the type named BaseActivity is excluded by name even when it carries
                    // one.
                    if (tia.Length != 0 && tia[0].ToolboxItemType != null && type.Name != "BaseActivity") {
                        // The item is created before the edition checks below, so a skipped type
                        // still leaves an item in navBarControl.Items, just with no link in any
                        // group.
                        NavBarItem navBarItem = navBarControl.Items.Add();
                        navBarItem.Caption = getItemCaption(type);
                        navBarItem.SmallImage = getActivityImage(type);
                        navBarItem.LargeImage = navBarItem.SmallImage;
                        navBarItem.Tag = type;

                        // Types without a ToolBoxOrder attribute get 9. SortedList.Add throws on a
                        // duplicate key, so two listed types in one category must not share an
                        // order value, including the default.
                        int order = 9;
                        object[] attributes = type.GetCustomAttributes(typeof(ToolBoxOrderAttribute), false);
                        if (attributes != null && attributes.Length > 0) {
                            order = ((ToolBoxOrderAttribute)attributes[0]).ToolBoxOrder;
                        }

                        // The category is chosen by the simple name of the toolbox item class, not
                        // by its full type; any other name leaves the item unlinked.
                        switch (tia[0].ToolboxItemType.Name) {
                            case "DatabaseToolBoxItem":
                                if (type.Name == "DataCleansingActivity") {
                                    if (!MapValidation.IsAnalystProEdition) {
                                        // continue here skips to the next type in the outer
                                        // foreach, not just out of the switch.
                                        continue;
                                    }
                                    databaseActivities.Add(order, navBarItem);
                                } else if (type.Name == "RefreshSnapshotActivity") {
                                    if (!MapValidation.IsAnalystProEdition) {
                                        continue;
                                    }
                                    databaseActivities.Add(order, navBarItem);
                                } else if (type.Name == "ImportWizardActivity") {
                                    if (MapValidation.IsAppReadOnly()) {
                                        continue;
                                    }
                                    databaseActivities.Add(order, navBarItem);
                                } else if (type.Name == "DataVisualizationActivity") {
                                    if (!MapValidation.IsAnalystProEdition) {
                                        continue;
                                    }
                                    databaseActivities.Add(order, navBarItem);
                                } else if (type.Name == "SchemaCompareActivity") {
                                    // SchemaCompareActivity is listed only when IsSqlServerApp is
                                    // true and the application identity is not Agile.
                                    if (MapValidation.IsSqlServerApp() == false || MapValidation.ApplicationIdentityType == ApplicationIdentityType.Agile) {
                                        continue;
                                    }
                                    databaseActivities.Add(order, navBarItem);
                                } else {
                                    databaseActivities.Add(order, navBarItem);
                                }
                                break;
                            case "FileToolBoxItem":
                                fileActivities.Add(order, navBarItem);
                                break;
                            case "SystemToolBoxItem":
                                systemActivities.Add(order, navBarItem);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // The groups are filled only after the whole scan, so every SortedList is already in
            // its final order.
            AddDatabaseActivites();
            AddFileActivities();
            AddSystemActivities();
        }

        /// <summary>
        /// Links the database items in order, then selects the link at index 1, the second one.
        /// </summary>
        private void AddDatabaseActivites() {
            foreach (NavBarItem navBarItem in databaseActivities.GetValueList()) {
                databaseActivitiesGroup.ItemLinks.Add(navBarItem);
            }
            // Setting index 1 expects at least two database links; the other groups select index
            // 0.
            databaseActivitiesGroup.SelectedLinkIndex = 1;
            databaseActivitiesGroup.Expanded = true;
        }

        /// <summary>
        /// Links the file items in ascending order and selects the first link.
        /// </summary>
        private void AddFileActivities() {
            foreach (NavBarItem navBarItem in fileActivities.GetValueList()) {
                fileGroup.ItemLinks.Add(navBarItem);
            }
            fileGroup.SelectedLinkIndex = 0;
            fileGroup.Expanded = true;
        }

        /// <summary>
        /// Links the ordered system items, then appends the extra types after them, and also
        /// expands the snippets group.
        /// </summary>
        private void AddSystemActivities() {
            foreach (NavBarItem navBarItem in systemActivities.GetValueList()) {
                systemActivitiesGroup.ItemLinks.Add(navBarItem);
            }
            // now insert any we have not specifically placed into a group
            List<Type> typesToAdd = new List<Type>();
            // ParallelActivity lives in the workflow framework assembly, so the reflection scan
            // never finds it; it is added here at the end of the system group, outside the order
            // numbers.
            typesToAdd.Add(typeof(System.Workflow.Activities.ParallelActivity));

            foreach (Type type in typesToAdd) {
                NavBarItem navBarItem = navBarControl.Items.Add();
                navBarItem.Caption = getItemCaption(type);
                navBarItem.SmallImage = getActivityImage(type);
                navBarItem.LargeImage = navBarItem.SmallImage;
                navBarItem.Tag = type;
                systemActivitiesGroup.ItemLinks.Add(navBarItem);
            }
            systemActivitiesGroup.SelectedLinkIndex = 0;
            systemActivitiesGroup.Expanded = true;
            snippetsGroup.Expanded = true;
        }

        /// <summary>
        /// Builds a link caption from the type. For SelectDataActivity the suffix is cut to give
        /// SelectData; a ToolboxCaptionAttribute, if present, replaces that with its
        /// CaptionTypeName.
        /// </summary>
        private static string getItemCaption(Type type) {
            string caption = type.Name;
            // Only a trailing "Activity" is removed; a name without it is used whole.
            if (caption.EndsWith("Activity")) {
                caption = caption.Substring(0, caption.Length - "Activity".Length);
            }

            try {
                // Any exception while reading the attribute is swallowed, leaving the name-based
                // caption in place.
                ToolboxCaptionAttribute attr = (ToolboxCaptionAttribute)TypeDescriptor.GetAttributes(type)[typeof(ToolboxCaptionAttribute)];
                if (attr != null) {
                    caption = attr.CaptionTypeName;
                }
            } catch { }

            return caption;
        }

        /// <summary>
        /// Returns the small image from the type's ToolboxBitmapAttribute, or null when the
        /// attribute lookup yields nothing; the same image is reused for the large image by every
        /// caller.
        /// </summary>
        private static Image getActivityImage(Type type) {
            Image image = null;

            ToolboxBitmapAttribute attr = (ToolboxBitmapAttribute)TypeDescriptor.GetAttributes(type)[typeof(ToolboxBitmapAttribute)];
            if (attr != null) {
                image = attr.GetImage(type, false);
            }

            return image;
        }

        /// <summary>
        /// Looks for a registered creator whose format the data object carries. Keys are either
        /// "format" or "format, hash" as built by AddCreator; the part before the first comma is
        /// the clipboard format and the part after is the host's hash code. For key "MyFormat, 42",
        /// a match needs the data to contain MyFormat and host.GetHashCode() to be 42.
        /// </summary>
        private ToolboxItemCreatorCallback findToolboxItemCreator(IDataObject dataObj, IDesignerHost host, out string foundFormat) {
            foundFormat = string.Empty;
            ToolboxItemCreatorCallback creator = null;

            if (customCreators != null) {
                // Support a hint in the format stating that associated Host's hash code.
                // This helps when multiple designers are on the clipboard that correspond
                // to components declared in the same file.
                System.Collections.IEnumerator enumerator = customCreators.Keys.GetEnumerator();
                while (enumerator.MoveNext()) {
                    string format = (string)enumerator.Current;
                    // A format name that itself contains a comma would be split here, so such a
                    // key only ever matches on its first part.
                    string[] formatProperties = format.Split(',');

                    string nonHintFormat = formatProperties[0];

                    if (dataObj.GetDataPresent(nonHintFormat) == true) {
                        // A key with a host hint is skipped when no host is given or the hash
                        // differs; a key without a hint matches any host.
                        if (formatProperties.Length != 1) {
                            if (host == null) {
                                continue;
                            }
                            else if (host.GetHashCode().ToString().Equals(formatProperties[1].Trim()) == false) {
                                continue;
                            }
                        }
                        // The first matching key in dictionary enumeration order wins, and
                        // foundFormat gets the bare format so the creator is called with the name
                        // the data object uses.
                        creator = customCreators[format];
                        foundFormat = nonHintFormat;
                        break;
                    }
                }
            }

            return creator;
        }

        /// <summary>
        /// Builds a ToolboxItem for an activity type. Public, non-abstract components go through
        /// their ToolboxItemAttribute; everything else is tried as a ToolboxItem subclass itself.
        /// Returns null when nothing fits.
        /// </summary>
        private static ToolboxItem GetToolboxItem(Type toolType) {
            if (toolType == null) {
                throw new ArgumentNullException("toolType");
            }

            ToolboxItem item = null;
            // IsNestedPublic lets public nested types through, which IsPublic alone reports as
            // false.
            if (toolType.IsPublic || toolType.IsNestedPublic) {
                if (typeof(IComponent).IsAssignableFrom(toolType)) {
                    if (!toolType.IsAbstract) {
                        // A type with no ToolboxItemAttribute gets the attribute's default value
                        // from TypeDescriptor, which counts as the default attribute, so such a
                        // type ends in the plain new ToolboxItem(toolType) branch.
                        ToolboxItemAttribute attrib = (ToolboxItemAttribute)TypeDescriptor.GetAttributes(toolType)[typeof(ToolboxItemAttribute)];
                        if ((attrib != null) && !attrib.IsDefaultAttribute()) {
                            Type itemType = attrib.ToolboxItemType;
                            if (itemType != null) {
                                // A constructor taking the tool type is preferred; the
                                // parameterless one is the fallback and then needs Initialize to
                                // bind the type. If neither exists, item stays null.
                                ConstructorInfo ctor = itemType.GetConstructor(new Type[] { typeof(Type) });
                                if (ctor != null) {
                                    item = (ToolboxItem)ctor.Invoke(new object[] { toolType });
                                }
                                else {
                                    ctor = itemType.GetConstructor(new Type[] { });
                                    if (ctor != null) {
                                        item = (ToolboxItem)ctor.Invoke(new object[] { });
                                        item.Initialize(toolType);
                                    }
                                }
                            }
                        }
                        else if (attrib.Equals(ToolboxItemAttribute.None)) {
                            return item;
                        }
                        else {
                            item = new ToolboxItem(toolType);
                        }
                        return item;
                    }
                }
            }

            // Reached for non-public, abstract or non-component types; nonPublic true allows a
            // private constructor, and any failure in creation leaves the result null.
            if (typeof(ToolboxItem).IsAssignableFrom(toolType)) {
                try {
                    item = (ToolboxItem)Activator.CreateInstance(toolType, true);
                }
                catch {
                }
            }

            return item;
        }

        /// <summary>
        /// Same attribute-driven lookup as the Type overload, but the attribute is read from the
        /// snippet's own class while the item is built for the snippet's ActivityType.
        /// </summary>
        private static ToolboxItem GetToolboxItem(Snippet snippet) {
            Type snippetType = snippet.GetType();
            Type actType = snippet.ActivityType;

            ToolboxItem item = null;
            if (snippetType.IsPublic || snippetType.IsNestedPublic) {
                if (!snippetType.IsAbstract) {
                    ToolboxItemAttribute attrib = (ToolboxItemAttribute)TypeDescriptor.GetAttributes(snippetType)[typeof(ToolboxItemAttribute)];
                    if ((attrib != null) && !attrib.IsDefaultAttribute()) {
                        Type itemType = attrib.ToolboxItemType;
                        if (itemType != null) {
                            // The preferred constructor receives both the activity type and the
                            // snippet so the item can carry the stored activity; the parameterless
                            // fallback only knows the activity type.
                            ConstructorInfo ctor = itemType.GetConstructor(new Type[] { typeof(Type), typeof(Snippet) });
                            if (ctor != null) {
                                item = (ToolboxItem)ctor.Invoke(new object[] { actType, snippet });
                            }
                            else {
                                ctor = itemType.GetConstructor(new Type[] { });
                                if (ctor != null) {
                                    item = (ToolboxItem)ctor.Invoke(new object[] { });
                                    item.Initialize(actType);
                                }
                            }
                        }
                    }
                    else if (attrib.Equals(ToolboxItemAttribute.None)) {
                        return item;
                    }
                    else {
                        item = new ToolboxItem(actType);
                    }
                    return item;
                }
            }

            // Here the activity type, not the snippet class, is tried as a ToolboxItem subclass.
            if (typeof(ToolboxItem).IsAssignableFrom(actType)) {
                try {
                    item = (ToolboxItem)Activator.CreateInstance(actType, true);
                }
                catch {
                }
            }

            return item;
        }


        #region Global private members

        /// <summary>
        /// Supplies the designer host, selection, identifier and UI services used when inserting
        /// activities.
        /// </summary>
        private IServiceProvider provider;
        /// <summary>
        /// Created lazily by the first AddCreator call, so it is null until then and every reader
        /// checks for that.
        /// </summary>
        private Dictionary<string, ToolboxItemCreatorCallback> customCreators;
        /// <summary>
        /// The activity type of the last clicked link; it is null when the clicked link holds a
        /// snippet, which is how the insert code tells the two apart.
        /// </summary>
        private Type currentSelection;

        public IServiceProvider ServiceProvider {
            get { return provider; }
            set { provider = value; }
        }

        /// <summary>
        /// Gives other code the image list built in InitializeComponent.
        /// </summary>
        public ImageList ActivityImages {
            get {
                return activityimages;
            }
        }

        #endregion

        #region IToolboxService Implementation

        /// <summary>
        /// Registers a creator for a clipboard format. With a host the key becomes "format, hash",
        /// for example "MyFormat, 42", so the same format can have one creator per host;
        /// registering the same key twice throws.
        /// </summary>
        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) {
            if (creator == null || format == null) {
                throw new ArgumentNullException(creator == null ? "creator" : "format");
            }
            string key = format;
            // Support a hint in the format stating that associated Host's hash code. 
            if (host != null) {
                // The ", " separator matches the Split(',') and Trim() in findToolboxItemCreator.
                key = key + ", " + host.GetHashCode();
            }
            if (customCreators == null) {
                customCreators = new Dictionary<string, ToolboxItemCreatorCallback>();
            }
            else {
                // The duplicate check runs only once the dictionary exists; on the very first call
                // it cannot contain the key anyway.
                if (customCreators.ContainsKey(key)) {
                    throw new Exception("There is already a creator registered for the format '" + format + "'.");
                }
            }

            customCreators[key] = creator;
        }

        /// <summary>
        /// Registers a host-free key, which findToolboxItemCreator matches for any host.
        /// </summary>
        public void AddCreator(ToolboxItemCreatorCallback creator, string format) {
            AddCreator(creator, format, null);
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) {
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) {
        }

        public void AddToolboxItem(ToolboxItem toolboxItem, string category) {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddToolboxItem(ToolboxItem toolboxItem) {
        }

        /// <summary>
        /// A single fixed category is reported whatever groups the nav bar shows.
        /// </summary>
        public CategoryNameCollection CategoryNames {
            get { return new CategoryNameCollection(new string[] { "General Activities" }); }
        }

        /// <summary>
        /// Returns the ToolboxItem stored directly in a data object; only when there is none does
        /// it ask a registered creator to build one from its format. Non-data-object input gives
        /// null.
        /// </summary>
        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) {

            IDataObject obj = serializedObject as IDataObject;
            if (obj == null)
                return null;

            // SerializeToolboxItem stores items under typeof(ToolboxItem), so objects it produced
            // are read back here.
            ToolboxItem item = (ToolboxItem)(obj.GetData(typeof(ToolboxItem)));

            // Check to see if there is a custom creator that can deserialize the
            //dataobject that was passed in.
            if (item == null) {
                string foundFormat;
                // Creator lookup uses the host hint, so a creator registered for another host is
                // not used.
                ToolboxItemCreatorCallback creator = findToolboxItemCreator(obj, host, out foundFormat);
                if (creator != null) {
                    return creator(obj, foundFormat);
                }
            }

            return item;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject) {
            return DeserializeToolboxItem(serializedObject, null);
        }

        /// <summary>
        /// The host is ignored; the selection is shared by all hosts.
        /// </summary>
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) {
            return GetSelectedToolboxItem();
        }

        /// <summary>
        /// Builds a fresh ToolboxItem from currentSelection on each call; a TypeLoadException while
        /// building it is treated as no selection.
        /// </summary>
        public ToolboxItem GetSelectedToolboxItem() {
            ToolboxItem item = null;
            if (currentSelection != null) {
                try {
                    item = GetToolboxItem(currentSelection);
                }
                catch (TypeLoadException) {
                }
            }
            return item;
        }

        /// <summary>
        /// Each overload returns a new empty collection whatever the category or host, so the nav
        /// bar's items are not listed through this service.
        /// </summary>
        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) {
            return new ToolboxItemCollection(new ToolboxItem[] { });
            }

        public ToolboxItemCollection GetToolboxItems(string category) {
            return new ToolboxItemCollection(new ToolboxItem[] { });
            }

        public ToolboxItemCollection GetToolboxItems(IDesignerHost host) {
            return new ToolboxItemCollection(new ToolboxItem[] { });
            }

        public ToolboxItemCollection GetToolboxItems() {
            return new ToolboxItemCollection(new ToolboxItem[] { });
            }

        /// <summary>
        /// Every object is reported as supported, regardless of its content or filter.
        /// </summary>
        public bool IsSupported(object serializedObject, ICollection filterAttributes) {
            return true;
        }

        public bool IsSupported(object serializedObject, IDesignerHost host) {
            return true;
        }

        /// <summary>
        /// Recognises data objects that hold a ToolboxItem directly or carry a format with a
        /// registered creator for this host; anything else, including non-data-objects, is false.
        /// </summary>
        public bool IsToolboxItem(object serializedObject, IDesignerHost host) {
            IDataObject obj = serializedObject as IDataObject;
            if (obj == null)
                return false;

            if (obj.GetDataPresent(typeof(ToolboxItem)))
                return true;

            string foundFormat;
            ToolboxItemCreatorCallback creator = findToolboxItemCreator(obj, host, out foundFormat);
            if (creator != null)
                return true;

            return false;
        }

        public bool IsToolboxItem(object serializedObject) {
            return IsToolboxItem(serializedObject, null);
        }

        /// <summary>
        /// Removes a creator using the key AddCreator built, so the same host (or null) must be
        /// passed to remove it; an unknown key is ignored.
        /// </summary>
        public void RemoveCreator(string format, IDesignerHost host) {
            if (format == null) {
                throw new ArgumentNullException("format");
            }

            if (customCreators != null) {
                string key = format;
                // Support a hint in the format stating that associated Host's hash code. 

                if (host != null) {
                    // Rebuilds the "format, hash" key exactly as AddCreator does.
                    key = key + ", " + host.GetHashCode();
                }

                customCreators.Remove(key);
            }
        }

        public void RemoveCreator(string format) {
            RemoveCreator(format, null);
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category) {
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem) {
        }

        /// <summary>
        /// The setter does nothing, so the category always reads back as the fixed name.
        /// </summary>
        public string SelectedCategory {
            get { return "General Activities"; }
            set { }
        }

        /// <summary>
        /// Clears the highlighted link through SetSelectedToolboxItem(null); currentSelection
        /// itself is not reset by that path.
        /// </summary>
        public void SelectedToolboxItemUsed() {
            SetSelectedToolboxItem(null);
        }

        /// <summary>
        /// Wraps the item in a WinForms DataObject under the ToolboxItem type key, the form
        /// DeserializeToolboxItem and IsToolboxItem look for first.
        /// </summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem) {
            DataObject dataObj = new DataObject();
            dataObj.SetData(typeof(ToolboxItem), toolboxItem);
            return dataObj;
        }

        /// <summary>
        /// Shows a cross cursor while an activity type is selected and reports whether it changed
        /// the cursor.
        /// </summary>
        public bool SetCursor() {
            if (currentSelection != null) {
                Cursor.Current = Cursors.Cross;
                return true;
            }

            return false;
            }

        /// <summary>
        /// Only null is acted on: the nav bar's selected link is cleared, then the click handler
        /// runs with no sender so it can re-sync the highlight; a non-null item is ignored.
        /// </summary>
        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) {
            if (toolboxItem == null) {
                navBarControl.SelectedLink = null;
                navBarControl_Click(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles a mouse click (wired in the constructor) and the sync call from
        /// SetSelectedToolboxItem. With a pressed link it records the selection and inserts at
        /// once; with none it re-highlights the link whose Tag equals currentSelection.
        /// </summary>
        private void navBarControl_Click(object sender, EventArgs e) {
            NavBarItemLink link = navBarControl.PressedLink;
            if (link != null) {
                // The as cast yields null for snippet links, which routes the insert code to the
                // snippet branch.
                currentSelection = link.Item.Tag as Type;
                navBarControl.SelectedLink = link;
                navBarControl.ActiveGroup = link.Group;
                // A single click therefore adds the activity; the same method serves Enter and
                // drop.
                navBarControl_DoubleClick(sender, e);
            }
            else {
                // we are just syncing a change through the toolbox or someone just set
                // a tootlbox item, so we need to update our current selection
                if (currentSelection != null) {
                    bool foundSelection = false;

                    // Stops at the first matching link in group order, so if a type were linked
                    // twice only the first is highlighted.
                    foreach (NavBarGroup group in navBarControl.Groups) {
                        foreach (NavBarItemLink groupLink in group.ItemLinks) {
                            if (currentSelection == groupLink.Item.Tag) {
                                group.SelectedLink = groupLink;
                                navBarControl.SelectedLink = groupLink;
                                navBarControl.ActiveGroup = group;
                                foundSelection = true;
                                break;
                            }
                        }
                        if (foundSelection) {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an activity to the host's root workflow for the current selection. A Type selection
        /// is instantiated, a Snippet tag is loaded, and a string tag is opened as a file; nothing
        /// happens without a host or a selection.
        /// </summary>
        private void navBarControl_DoubleClick(object sender, EventArgs e) {
            IToolboxUser toolUser = null;

            Snippet snippet = null;
            string snippetPath = null;
            // Snippet and path tags are read only when no activity type is selected and a link is
            // pressed.
            if (currentSelection == null && navBarControl.PressedLink != null) {
                snippet = navBarControl.PressedLink.Item.Tag as Snippet;
                snippetPath = navBarControl.PressedLink.Item.Tag as string;
            }

            // provider must be set before this runs; the host comes from it, and without a host
            // the method does nothing.
            IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            if (host != null) {
                if ((currentSelection != null) || (snippet != null) || (snippetPath != null)) {
                    // The root designer is asked for IToolboxUser so it can approve the tool
                    // before anything is added.
                    IDesigner designer = host.GetDesigner(host.RootComponent);
                    toolUser = designer as IToolboxUser;
                    if (toolUser != null) {
                        ToolboxItem toolItem;
                        if (currentSelection != null) {
                            toolItem = GetToolboxItem(currentSelection);
                        }
                        else if (snippet != null) {
                            toolItem = GetToolboxItem(snippet);
                        }
                        else {
                            toolItem = null;
                            SequentialWorkflowActivity mainSequentialWorkflowActivity = host.RootComponent as SequentialWorkflowActivity;
                            // With fewer than three activities in the root, the file is opened
                            // directly in the active AutomationForm; otherwise the action with the
                            // fixed GUID is invoked first and then the file is opened.
                            if (mainSequentialWorkflowActivity.Activities.Count < 3) {
                                AutomationForm af = Global.MainForm.ActiveDocument as AutomationForm;
                                if (af != null) {
                                    af.DoFileOpen(snippetPath);
                                }
                            }
                            else {
                                // GetActionByGuid's result is used without a null check, so that
                                // action must be registered.
                                ActionEntry e1 = ActionManager.GetActionByGuid(new Guid("31a9390f-44c7-423d-bd9a-592ee4e440e9"));
                                e1.Invoker.Invoke(e1);
                                AutomationForm af = Global.MainForm.ActiveDocument as AutomationForm;
                                if (af != null) {
                                    af.DoFileOpen(snippetPath);
                                }
                            }

                        }

                        // For a path tag toolItem is null, so after the file open no activity is
                        // inserted here.
                        if (toolItem != null && toolUser.GetToolSupported(toolItem)) {
                            try {
                                object activity = null;
                                if (currentSelection != null) {
                                    // A new instance of the selected type, or the activity a
                                    // snippet loads, becomes the activity to insert.
                                    activity = Activator.CreateInstance(currentSelection);
                                }
                                else if (snippet != null) {
                                    activity = snippet.Load();
                                }
                                if (activity != null) {
                                    SequentialWorkflowActivity mainSequentialWorkflowActivity = host.RootComponent as SequentialWorkflowActivity;
                                    // Unique names are assigned against the root before the
                                    // activity is added, so its name does not clash with existing
                                    // activities in the workflow.
                                    IIdentifierCreationService serv = (IIdentifierCreationService)provider.GetService(typeof(IIdentifierCreationService));
                                    serv.EnsureUniqueIdentifiers(mainSequentialWorkflowActivity, new List<Activity>(new Activity[] { activity as Activity }));
                                    mainSequentialWorkflowActivity.Activities.Add(activity as Activity);
                                    // Adding the activity to the root's site container gives it a
                                    // site in the designer; selectActivity then focuses it.
                                    host.RootComponent.Site.Container.Add(activity as IComponent);
                                    selectActivity(activity as Activity);
                                }
                            }
                            catch (Exception ex) {
                                // Errors from creating, loading or adding the activity are shown
                                // through IUIService when available, else in a message box, and
                                // are not rethrown.
                                IUIService ui = (IUIService)provider.GetService(typeof(IUIService));
                                if (ui != null) {
                                    ui.ShowError(ex);
                                }
                                else {
                                    MessageBox.Show("Error: " + ex.ToString());
                                }
                            }
                        }
                    }
                    else {
                        // This branch runs when the root designer is not an IToolboxUser and
                        // inserts currentSelection the same way, without the tool check or error
                        // handling.
                        ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
                        object ui = selSvc.PrimarySelection;
                        HitTestInfo hti = ui as HitTestInfo;
                        if (hti != null) {
                            IDesigner ds = hti.AssociatedDesigner;
                        }
                        // Activator.CreateInstance needs a public parameterless constructor on the
                        // selected type.
                        object activity = Activator.CreateInstance(currentSelection);
                        {
                            SequentialWorkflowActivity mainSequentialWorkflowActivity = host.RootComponent as SequentialWorkflowActivity;
                            IIdentifierCreationService serv = (IIdentifierCreationService)provider.GetService(typeof(IIdentifierCreationService));
                            serv.EnsureUniqueIdentifiers(mainSequentialWorkflowActivity, new List<Activity>(new Activity[] { activity as Activity }));
                            mainSequentialWorkflowActivity.Activities.Add(activity as Activity);
                            host.RootComponent.Site.Container.Add(activity as IComponent);
                            selectActivity(activity as Activity);
                        }
                    }
                }
            }
        }

        #endregion

        #region Drag/Drop
        /// <summary>
        /// Remembers what was selected before the insert in AutomationForm.PiorSelectedActivity,
        /// then selects the new activity.
        /// </summary>
        private void selectActivity(Activity activity) {
            ISelectionService sel = (ISelectionService)provider.GetService(typeof(ISelectionService));
            if (sel != null) {
                ArrayList l = new ArrayList(sel.GetSelectedComponents());
                // When the first selected object is a connector hit, the activity of its designer
                // is stored instead of the hit object itself.
                if (l.Count > 0 && l[0] != null && l[0] is ConnectorHitTestInfo) {
                    AutomationForm.PiorSelectedActivity = new ArrayList { (l[0] as ConnectorHitTestInfo).AssociatedDesigner.Activity };
                }
                else {
                    AutomationForm.PiorSelectedActivity = l;
                }
                if (activity != null) {
                    ArrayList o = new ArrayList();
                    // The flag is set before SetSelectedComponents, so code reacting to the
                    // selection change can see the activity came from the toolbox.
                    AutomationForm.AddedActivityFromToolBox = true;
                    o.Add(activity);
                    sel.SetSelectedComponents(o);
                }
            }
        }

        /// <summary>
        /// Enter inserts the current selection as a click would, and marks the key handled so it is
        /// not processed further.
        /// </summary>
        private void navBarControl_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                navBarControl_DoubleClick(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds a ToolboxItem for the pressed link's tag (activity type or snippet), starts a
        /// drag carrying it, and after DoDragDrop returns also runs the insert handler.
        /// </summary>
        private void navBarControl_DragDrop(object sender, DragEventArgs e) {
            if (navBarControl.PressedLink != null) {
                NavBarItemLink link = navBarControl.PressedLink;
                ToolboxItem item = null;
                Type itemType = link.Item.Tag as Type;
                if (itemType != null) {
                    item = GetToolboxItem(itemType);
                }
                else {
                    Snippet s = link.Item.Tag as Snippet;
                    if (s != null) {
                        item = GetToolboxItem(s);
                    }
                }

                if (item != null) {
                    // The serialized form is the ToolboxItem-keyed data object, which the designer
                    // recognises as a toolbox item.
                    IDataObject obj = SerializeToolboxItem(item) as IDataObject;
                    DoDragDrop(obj, DragDropEffects.Copy | DragDropEffects.Move);
                    navBarControl_DoubleClick(sender, e);
                }
            }
        }

        /// <summary>
        /// When the entering data carries a NavBarItemLink (from the bar's own item drag), it is
        /// rewrapped as a ToolboxItem data object and a new drag starts with it; other data gets no
        /// effect.
        /// </summary>
        private void navBarControl_DragEnter(object sender, DragEventArgs e) {
            NavBarItemLink link = e.Data.GetData(typeof(NavBarItemLink)) as NavBarItemLink;
            if (link != null) {
                ToolboxItem item = null;
                Type itemType = link.Item.Tag as Type;
                if (itemType != null) {
                    item = GetToolboxItem(itemType);
                }
                else {
                    Snippet s = link.Item.Tag as Snippet;
                    if (s != null) {
                        item = GetToolboxItem(s);
                    }
                }

                if (item != null) {
                    IDataObject obj = SerializeToolboxItem(item) as IDataObject;
                    DoDragDrop(obj, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
            else {
                // Foreign data is refused on entry.
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Every drag over the bar shows the copy effect, whatever it carries.
        /// </summary>
        private void navBarControl_DragOver(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// The menu opens only for a selected link in the snippets group, with its text showing
        /// that snippet's caption; for any other link, or none, opening is cancelled.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e) {
            if (navBarControl.SelectedLink != null && navBarControl.SelectedLink.Group == snippetsGroup) {
                contextMenu.Items[0].Text = Global.GetString(this.GetType(), "Delete template {0}", navBarControl.SelectedLink.Caption);
            }
            else {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Opening is limited to snippet links, so the tag here is a Snippet.
        /// </summary>
        private void deleteSnippetToolStripMenuItem_Click(object sender, EventArgs e) {
            Snippet snippet = navBarControl.SelectedLink.Item.Tag as Snippet;
            RemoveSnippet(snippet);
        }

        /// <summary>
        /// Tooltips come from the DescriptionAttribute of the hovered link's activity type.
        /// </summary>
        private void toadToolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
            NavBarHitInfo hitInfo = navBarControl.CalcHitInfo(e.ControlMousePosition);
            // Snippet links are skipped because their tags are Snippet objects and the (Type)
            // casts below would throw on them.
            if (hitInfo.InGroup && hitInfo.Group.Name != "snippetsGroup") {
                if (hitInfo.InLink) {
                    NavBarItemLink link = hitInfo.Link;
                    DescriptionAttribute descriptionAttribute = (DescriptionAttribute)TypeDescriptor.GetAttributes((Type)link.Item.Tag)[typeof(DescriptionAttribute)];
                    if (descriptionAttribute != null) {
                        string toolTip = descriptionAttribute.Description;
                        // Under the IsAnalystProEdition check, two activity types get extra text
                        // appended to their description.
                        if (MapValidation.IsAnalystProEdition) {
                            if (((Type)(link.Item.Tag)).Name.Equals("SelectDataActivity")) {
                                toolTip = toolTip + " or export result to Local Storage or Toad Intelligence Central";
                            }
                            else if (((Type)(link.Item.Tag)).Name.Equals("DataCleansingActivity")) {
                                toolTip = toolTip + " or Local Storage";
                            }
                        }
                        e.Info = new ToolTipControlInfo(link, toolTip, null);
                    }
                }
            }
        }
        #endregion

        #region ISnippetManagerService Implementation
        /// <summary>
        /// Changing the folder does not reload links by itself; RefreshSnippets reads the new
        /// folder.
        /// </summary>
        public string SnippetsDirectory {
            get {
                return snippetsDirectory;
            }
            set {
                snippetsDirectory = value;
            }
        }

        /// <summary>
        /// Saves an activity as a snippet file named after snippetName and adds a link for it. Only
        /// activity types with a SnippetAttribute are saved; others are ignored without error. An
        /// existing snippet with the same caption is replaced.
        /// </summary>
        public void AddSnippet(Activity activity, string snippetName) {
            if (Directory.Exists(this.SnippetsDirectory) == false) {
                Directory.CreateDirectory(this.SnippetsDirectory);
            }
            // Get the snippet path
            string snippetFilename = Path.Combine(this.SnippetsDirectory, snippetName + ".snippet");

            // The attribute names the Snippet subclass to create; that class needs a constructor
            // taking the file name.
            SnippetAttribute[] snippetAttributes = (SnippetAttribute[])activity.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
            if (snippetAttributes.Length > 0) {
                // Remove any duplicate snippets first
                foreach (NavBarItemLink navBarItemLink in this.snippetsGroup.ItemLinks) {
                    // Only the first link with the same caption is removed, and the loop breaks
                    // because RemoveSnippet changes the collection being enumerated.
                    if (navBarItemLink.Caption == snippetName) {
                        RemoveSnippet(navBarItemLink.Item.Tag as Snippet);
                        break;
                    }
                }
                Snippet snippet = null;

                // The old file was deleted above, so Save writes the new content to the same name:
                // "Nightly" becomes "Nightly.snippet" in the folder.
                snippet = (Snippet)Activator.CreateInstance(snippetAttributes[0].SnippetType, new object[] { snippetFilename });
                snippet.Save(activity);

                NavBarItem navBarItem = navBarControl.Items.Add();
                navBarItem.Caption = snippetName;
                navBarItem.SmallImage = getActivityImage(activity.GetType());
                navBarItem.LargeImage = navBarItem.SmallImage;
                navBarItem.Tag = snippet;
                this.snippetsGroup.ItemLinks.Add(navBarItem);
                // The group becomes visible as soon as it holds a link.
                this.snippetsGroup.Visible = this.snippetsGroup.ItemLinks.Count > 0;
            }
        }

        /// <summary>
        /// Deletes the snippet's file and removes its link from the group, then hides the group if
        /// it is empty. Nothing happens when the folder does not exist.
        /// </summary>
        public void RemoveSnippet(Snippet snippet) {
            if (Directory.Exists(this.SnippetsDirectory)) {
                if (File.Exists(snippet.FileName)) {
                    File.Delete(snippet.FileName);
                }

                NavBarItem snippetItem = null;
                foreach (NavBarItemLink snippetLink in snippetsGroup.ItemLinks) {
                    // Matches by reference, so only the exact Snippet object stored as the tag is
                    // found.
                    if (snippetLink.Item.Tag == snippet) {
                        snippetItem = snippetLink.Item;
                        break;
                    }
                }
                if (snippetItem != null) {
                    snippetsGroup.ItemLinks.Remove(snippetItem);
                }
                // Keeps the group hidden whenever it has no links.
                snippetsGroup.Visible = snippetsGroup.ItemLinks.Count > 0;
            }
        }

        /// <summary>
        /// Rebuilds the snippets group from the .snippet files in the folder; a file that fails to
        /// load is reported to the output and skipped, so one bad file does not stop the rest.
        /// </summary>
        public void RefreshSnippets() {
            snippetsGroup.ItemLinks.Clear();

            if (Directory.Exists(this.snippetsDirectory)) {
                foreach (string file in Directory.GetFiles(this.snippetsDirectory, "*.snippet")) {
                    try {
                        // Each snippet file contains an attribute representing the path to the snippet's type.
                        // This can not be serialized by the base Snippet object because it is generic, so we have to
                        // derive it out by hand and then re-create a serialized object using the correct type.
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, loading does not fetch external resources such as DTDs
                        // or external entities referenced by the file.
                        doc.XmlResolver = null;
                        doc.Load(file);

                        // Get the snippet type from the XML document.
                        XmlNode nodeSnippetType = doc.SelectSingleNode("//SnippetType");
                        // Type.GetType needs an assembly-qualified name for types outside the
                        // calling assembly and the core library; an unknown name gives null and
                        // the serializer constructor then throws, landing in the catch.
                        Type snippetType = System.Type.GetType(nodeSnippetType.InnerText);

                        // Serialize the XML again as the correct snippet mode
                        XmlSerializer serializer = new XmlSerializer(snippetType);
                        Snippet snippet = null;
                        // Only the DatabaseConnectionActivitySnippet element is deserialized for
                        // this type, and the whole document is kept in CompositeXml so the stored
                        // activity is not lost.
                        if (snippetType == typeof(DatabaseConnectionActivitySnippet)) {
                            // has to special handled, since it contains additional information, the entire
                            // activity
                            XmlNode snippetNode = doc.SelectSingleNode("//DatabaseConnectionActivitySnippet");
                            XmlReader reader = XmlReader.Create(new System.IO.StringReader(snippetNode.OuterXml));
                            snippet = (Snippet)serializer.Deserialize(reader);
                            ((DatabaseConnectionActivitySnippet)snippet).CompositeXml = doc.OuterXml;
                        }
                        else {
                            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read)) {
                                snippet = (Snippet)serializer.Deserialize(stream);
                            }
                        }
                        // FileName is set after deserializing, so RemoveSnippet deletes the file
                        // the snippet was actually read from.
                        snippet.FileName = file;

                        Type activityType = snippet.ActivityType;
                        NavBarItem navBarItem = navBarControl.Items.Add();
                        // The caption is the file name without extension, for example
                        // Nightly.snippet shows as Nightly, matching the name AddSnippet was
                        // given.
                        navBarItem.Caption = Path.GetFileNameWithoutExtension(file);
                        navBarItem.SmallImage = getActivityImage(activityType);
                        navBarItem.LargeImage = navBarItem.SmallImage;
                        navBarItem.Tag = snippet;
                        snippetsGroup.ItemLinks.Add(navBarItem);
                    }
                    catch (Exception ex) {
                        // Errors go to the output channel under the logging category and the loop
                        // moves on to the next file.
                        NotificationManager.SendOutput(this, 486,
                        new OutputEventArgs.OutputCategory(Global.GetString(typeof(Toolbox), "Automation Logging")),
                        Global.GetString(typeof(Toolbox), "Loading Snippet {0} gave the following error: {1}", Path.GetFileName(file), ex.Message)
                        );
                    }
                }
            }
            else {
                // When the folder is missing the group is hidden; when it exists, visibility is
                // left as it was even if no file loaded.
                snippetsGroup.Visible = false;
            }
        }

        /// <summary>
        /// Checks for the file under the same name rule AddSnippet uses, without looking at the
        /// loaded links.
        /// </summary>
        public bool SnippetExists(string snippetName) {
            string snippetFilename = Path.Combine(this.SnippetsDirectory, snippetName + ".snippet");
            return File.Exists(snippetFilename);
        }

        #endregion
    }
}
