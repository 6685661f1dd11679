/*
 * Manages the main form's dock panels (tool windows) and tabbed documents. The nested
 * MainFormDocumentManager looks up panels by the Guid of their ActionEntry. It defers building a
 * panel's real content: a FakeControl placeholder fills the panel, and the first time that
 * placeholder paints, GetOrCreateToolWinControl is called. When a panel closes, its ToolWinControl
 * is disposed and a new placeholder is put in its place. The MainForm part lays out
 * platform-specific default tool windows at startup, opens dropped files, and builds a connection
 * from command-line parameters. Tab and floating events all end in FireDocumentChanged, and a
 * message filter reroutes mouse-wheel messages to whatever control is under the cursor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTab.Buttons;
using Quest.Toad.ActionManagement;
using Quest.Toad.Analyst;
using Quest.Toad.CodeSnippets;
using Quest.Toad.ConnectionManager;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.SQLRecall;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;


namespace Quest.Toad.Gui
{
    public sealed partial class MainForm : BaseForm, IMainForm, IConnectionEventSink,
        IActionExtensible, IActionConnection, IConnectionHierarchyEventSink, ISettingsEventSink, ILazyIdleEventSink,
        IContextSimpleExtensible, IUIInvocationPoint, IDocumentGroupEventSink, IMessageFilter
    {
        #region Internal class MainFormDocumentManager
        private partial class MainFormDocumentManager
        {
            /// <summary>
            /// The owning form; the constructor rejects null because every dock and document
            /// property reads through it.
            /// </summary>
            private readonly MainForm _form;

            private DevExpress.XtraBars.Docking2010.DocumentManager DocumentManager
            {
                get { return _form.documentManager; }
            }

            private DevExpress.XtraBars.Docking.DockManager DockManager
            {
                get { return _form.dockManager; }
            }

            /// <summary>
            /// Creates an ImageList on the dock manager the first time it is needed, so glyphs can
            /// be stored by key; later reads return that same list.
            /// </summary>
            private ImageList ToolWindowImageList
            {
                get
                {
                    if (DockManager.Images == null)
                        DockManager.Images = new ImageList();
                    return (ImageList)DockManager.Images;
                }
            }

            public MainFormDocumentManager(MainForm form)
            {
                if (form == null)
                {
                    throw new ArgumentNullException("form");
                }
                _form = form;
                // Every closed panel, including panels nested inside a closed container, passes
                // through OnPanelClosed, which disposes its content and puts a placeholder back.
                DockManager.ClosedPanel += new DockPanelEventHandler(DockManager_ClosedPanel);
            }

            /// <summary>
            /// Does nothing when no panel has this ID; GetToolWindow may add a placeholder to an
            /// empty panel just before it closes.
            /// </summary>
            public void CloseToolWindow(Guid key)
            {
                DockPanel toolWindow = GetToolWindow(key);

                if (toolWindow != null)
                {
                    toolWindow.Close();
                }
            }

            /// <summary>
            /// Linear search of DockManager.Panels, where the first panel whose ID matches wins;
            /// returns null when none match. A matching panel whose container is empty gets a
            /// placeholder, so it shows as a lazily built window rather than a blank one.
            /// </summary>
            private DockPanel GetToolWindow(Guid key)
            {
                DockPanel toolWindow = DockManager.Panels.Cast<DockPanel>().FirstOrDefault(rootPanel => rootPanel.ID == key);

                if (toolWindow != null && toolWindow.ControlContainer.Controls.Count == 0)
                    CreateToolwinTemp(toolWindow);

                return toolWindow;
            }


            /// <summary>
            /// Maps the entry's dock location to a DockingStyle, e.g. FromRight gives
            /// DockingStyle.Right; FromLeft and any unlisted value fall to Left.
            /// </summary>
            private DockPanel CreateNewToolWindow(ActionEntry entry, bool focus)
            {

                ActionDockLocation position = entry.DockLocation;
                // The Guid goes through its string form and back, so the panel ID equals
                // entry.Guid; that ID is the key used by GetToolWindow, RefreshToolWindows and the
                // image list.
                string guidKey = entry.Guid.ToString();
                DockingStyle style;
                switch (position)
                {
                    case ActionDockLocation.FromBottom:
                        style = DockingStyle.Bottom;
                        break;
                    case ActionDockLocation.FromRight:
                        style = DockingStyle.Right;
                        break;
                    case ActionDockLocation.FromTop:
                        style = DockingStyle.Top;
                        break;
                    default:
                        style = DockingStyle.Left;
                        break;
                }


                // The placeholder is installed before activation, so that once the new panel is
                // shown and painted, toolWindow_Paint builds its real content.
                DockPanel toolWindow = DockManager.AddPanel(style);
                toolWindow.ID = new Guid(guidKey);

                RefreshToolWindowTextAndImage(entry, toolWindow);

                CreateToolwinTemp(toolWindow);

                ActivateToolWindow(toolWindow, focus);

                return toolWindow;
            }

            private void DockManager_ClosedPanel(object sender, DockPanelEventArgs e)
            {
                OnPanelClosed(e.Panel);
            }

            /// <summary>
            /// A panel with more than one child whose first child is a DockPanel is treated as a
            /// container, and each child panel is handled recursively; for example, a closed tab
            /// group holding panels A and B disposes the content of both.
            /// </summary>
            private void OnPanelClosed(DockPanel panel)
            {
                if ((panel.Controls.Count > 1) && (panel.Controls[0] is DockPanel))
                {

                    foreach (Control control in panel.Controls)
                    {
                        DockPanel childPanel = control as DockPanel;
                        if (childPanel != null)
                            OnPanelClosed(childPanel);
                    }
                }
                else
                {
                    // In a leaf panel, only a ToolWinControl is disposed and swapped for a
                    // placeholder, so reopening builds fresh content; a panel holding any other
                    // kind of control is left untouched.
                    ToolWinControl toolwin = FindToolWinControl(panel) as ToolWinControl;
                    if (toolwin != null)
                    {
                        toolwin.Dispose();
                        CreateToolwinTemp(panel);
                    }
                }
            }

            internal void RefreshToolWindows()
            {
                // Panels are walked through IterIsolate, the same wrapper bbiCloseOtherTabs uses
                // for Documents, because the loop body may change panel contents.
                foreach (DockPanel panel in new IterIsolate(DockManager.Panels))
                {
                    Guid dockKey = panel.ID;
                    ActionEntry entry = ActionManager.GetActionByGuid(dockKey);
                    // Panels whose ID matches no registered action are skipped entirely, keeping
                    // both their content and their caption.
                    if (entry != null)
                    {
                        if (panel.Visible && panel.Parent != null)
                            GetOrCreateToolWinControl(panel); //no loss of content if it's docked
                        else
                            CreateToolwinTemp(panel); //min/max and restore as requested only if it's not currently docked.
                        RefreshToolWindowTextAndImage(entry, panel);
                    }
                }
            }

            /// <summary>
            /// Sets the caption without its accelerator marker. A glyph is cached under the panel's
            /// Guid string only the first time, so a later glyph for the same Guid does not replace
            /// the image. A null glyph leaves ImageIndex as it was.
            /// </summary>
            private void RefreshToolWindowTextAndImage(ActionEntry entry, DockPanel toolWindow)
            {
                toolWindow.Text = Plugin.Plugin.StripAccelerator(entry.Caption);
                if (entry.Glyph != null)
                {
                    string imageKey;
                    imageKey = toolWindow.ID.ToString();
                    if (!ToolWindowImageList.Images.ContainsKey(imageKey))
                    {
                        ToolWindowImageList.Images.Add(imageKey, entry.Glyph);
                    }
                    toolWindow.ImageIndex = ToolWindowImageList.Images.IndexOfKey(imageKey);
                }

            }

            /// <summary>
            /// So we don't actually create the user control unless it becomes visible on the desktop.
            /// This keeps it from popping up all over the place during startup as toolwindows are restored.
            /// </summary>
            private void CreateToolwinTemp(DockPanel toolWindow)
            {
                // The placeholder fills the panel, and its Paint handler is the single point where
                // real content gets created, so panels that are never shown never build their
                // control.
                FakeControl fake = new FakeControl();
                fake.Paint += new PaintEventHandler(toolWindow_Paint);
                fake.Dock = DockStyle.Fill;
                fake.Parent = toolWindow;

            }

            private void toolWindow_Paint(object sender, PaintEventArgs e)
            {
                // Destroy the temp and actually create the toolwindow.
                FakeControl fake = ((FakeControl)sender);
                // The fake's first parent is the container that holds it, so two Parent steps are
                // needed to reach the DockPanel.
                DockPanel toolWindow = (DockPanel)fake.Parent.Parent;
                GetOrCreateToolWinControl(toolWindow);
            }



            /// <summary>
            /// Calls Hide on every panel the dock manager holds, with no filter on where or how the
            /// panel is docked.
            /// </summary>
            public void AutoHideAllToolWindowsDockedInHost()
            {
                foreach (DockPanel unpinnedPanel in DockManager.Panels)
                {
                    unpinnedPanel.Hide();
                }
            }


            /// <summary>
            /// Returns null when no action is registered for the type name. A new panel is always
            /// activated; an existing panel is activated only when bringToFront is set, and focus
            /// is passed through in both cases.
            /// </summary>
            public DockPanel ShowToolWin(string typeName, bool bringToFront, bool focus)
            {
              
                ActionEntry entry = ActionManager.GetActionByType(typeName);
                if (entry != null)
                {
                    DockPanel result = GetToolWindow(entry.Guid);
                    if (result == null)
                        result = CreateNewToolWindow(entry, focus);
                    else if (bringToFront)
                        ActivateToolWindow(result, focus);
                    return result;
                }
                return null;
            }


        }
        #endregion

        #region fields
        private static DateTime lastNotification = DateTime.Now;

        #endregion

        /// <summary>
        /// Matches an ImageIndex property element, with any number including -1, together with the
        /// whitespace around it, e.g. a line holding &lt;property
        /// name="ImageIndex"&gt;-1&lt;/property&gt;; Singleline lets \s+ span line breaks.
        /// </summary>
        private static Regex stripImageIndex = new Regex(@"\s+\<property name\=""ImageIndex""\>-?\d+\<\/property\>\s+", RegexOptions.Singleline);


        #region Properties
        /// <summary>
        /// Explicit IMainForm implementation that hands back this same form instance.
        /// </summary>
        Form IMainForm.GetForm()
        {
            return this;
        }

        #endregion

        #region methods
        private void SetPlatformSpecificDefaultLayout()
        {
            // The layout below applies only to the SQL Server, MySQL and cloud platforms; all
            // other platforms keep their saved layout untouched.
            if (!Global.IsSqlServerPlatform && !Global.IsMySQLPlatform && !Global.IsCloudPlatform)
                return;

            if (connectionBar != null)
                connectionBar.Visible = false;
            if (!MapValidation.IsValidFreeware(Connection))
            {
                // For a connection that is not valid freeware, the export bar is hidden by looking
                // it up by name; if the bar is missing, a startup problem is written to output
                // instead of failing.
                DevExpress.XtraBars.Bar bar = Global.MainForm.BarManager.Bars["One Click Export"];
                if (bar != null)
                    bar.Visible = false;
                else
                    NotificationManager.SendOutput(this, new OutputEventArgs.OutputCategory(Global.GetString(typeof(MainForm), "Startup problem", new object[0])), Global.GetString(typeof(MainForm), "Can't find one click export bar manager", new object[0]));
            }
            // Layout is suspended while the panels are created, resized and docked together, and
            // the finally block resumes it even if creating a tool window throws.
            base.SuspendLayout();
            try
            {
                //Instead of using the defined position and size, we are formatting Toad Data Point to open the Connection Manager and Object Palette alongside of each other.
                DockPanel pnlPalette = this.CreateToolWinOnStartup(typeof(ObjectPaletteControl));

                DockPanel pnlConnectionManager = null;
                if (!Global.IsCloudPlatform)
                {
                   pnlConnectionManager = this.CreateToolWinOnStartup(typeof(ConnectionManagerControl));
                }

                // Both panels get a width of 266 before the palette is docked into the connection
                // manager. On the cloud platform no connection manager is created, so the palette
                // keeps its default placement.
                if ((pnlPalette != null) && (pnlConnectionManager != null))
                {
                    pnlPalette.Width = 266;
                    pnlConnectionManager.Width = 266;                    
                    pnlPalette.DockTo(pnlConnectionManager);
                }

                // SQL Recall and Snippets are created but set to Hidden, so they exist in the dock
                // layout without showing at startup.
                if (!MapValidation.IsValidFreeware(Connection))
                {
                    DockPanel pnlSQLRecall = this.CreateToolWinOnStartup(typeof(SQLRecallControl));
                    if (pnlSQLRecall != null)
                        pnlSQLRecall.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                }

                DockPanel pnlSnippets = this.CreateToolWinOnStartup(typeof(SnippetsManagerControl));
                if (pnlSnippets != null)
                    pnlSnippets.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            finally
            {
                base.ResumeLayout();
            }
        }


        /// <summary>
        /// Returns null when this tool window type is already open, so the startup layout is
        /// applied only to windows created here. Otherwise GetToolWin creates the control, and its
        /// Parent.Parent is the DockPanel (control, then container, then panel); a missing control
        /// is reported to output and also yields null.
        /// </summary>
        private DockPanel CreateToolWinOnStartup(Type toolWinType)
        {
            if (Global.MainForm.FindOpenedToolWin(toolWinType) == null)
            {
                Control wctrl = Global.MainForm.GetToolWin(toolWinType, true);

                if (wctrl == null)
                    NotificationManager.SendOutput(this, new OutputEventArgs.OutputCategory(Global.GetString(typeof(MainForm), "Startup problem", new object[0])), Global.GetString(typeof(MainForm), "Can't find tool window: " + toolWinType.Name, new object[0]));
                else
                    return wctrl.Parent.Parent as DevExpress.XtraBars.Docking.DockPanel; ;
            }
            return null;
        }

        #endregion

        #region events for dev ex controlz

        private void toolTip_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (e.SelectedObject is BarManager) //should always be
            {
                ActionEntry action;
                UIActionEntry uiAction = UIActionEntry.GetUIActionEntry(((BarManager)e.SelectedObject).HighlightedLink.Item);
                // Only the add and remove application-code actions get their own tooltip; any
                // other highlighted item keeps its default tooltip.
                if (uiAction != null && (action=uiAction.InvocationPoint.Action) != null)
                {
                    switch (action.ActionID)
                    {
                        case "AddApplicationCode":
                            e.ToolTip = ActionApplicationCodeItem.AddApplicationCodeToolTip;
                            break;
                        case "RemoveApplicationCode":
                            e.ToolTip = ActionApplicationCodeItem.RemoveApplicationCodeToolTip;
                            break;
                    }
                }
            }
        }

        private void bbiCloseOtherTabs_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The saving prompt covers every other document before anything is closed; a cancel
            // there aborts the whole operation.
            DocumentForm active = ActiveDocument;
            // confirm saving before closing the rest
            if (!ConfirmAndSaveAllDocumentsExcept(active))
            {
                // user has cancelled out, abort
                return;
            }
            // Documents is walked through IterIsolate because CloseDocument removes entries; the
            // loop stops at the first document that refuses to close, leaving the rest open.
            foreach (DocumentForm doc in new IterIsolate(Documents))
            {
                if (doc == active)
                    continue;
                if (!CloseDocument(doc))
                    break;
            }
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Check if data includes file drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.All;
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Check if data includes file drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in files)
                {
                    //open the file and add to the history list
                    Global.Settings.RecentFiles.Add(file);  //add before load so that it's not added twice.
                    // Dropped files are opened one by one in the order the drop data lists them.
                    this.OpenFile(file);
                }
            }
        }

        private void bbiRenameTab_ItemClick(object sender, ItemClickEventArgs e)
        {
            RenameDocument(ActiveDocument);
        }

        private void bbiRename_ItemClick(object sender, ItemClickEventArgs e)
        {

            // The focused edit control's own rename is preferred when it supports renaming;
            // otherwise the active document tab is renamed.
            if (currentEditControl != null && currentEditControl.CanRename)
            {
                currentEditControl.DoRename();
            }
            else
            {
                RenameDocument(ActiveDocument);
            }
        }

        public IAsyncResult PerformClick(BarItemLink link)
        {
            // Queues the click through Global.BeginInvoke and returns its IAsyncResult. The event
            // args are built at call time, so the item and link are fixed when PerformClick is
            // called, not when the click runs.
            return Global.BeginInvoke(new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs args)
            {
                args.Item.PerformClick(args.Link);
            }), new object[] { this, new ItemClickEventArgs(link.Item, link) });
        }

        private void bbiReconnectTo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ActiveDocument.LastConnectMediator != null)
            {
                // The three new-connection settings are saved, switched off while GetConnection
                // runs, and restored in finally even if connecting throws.
                bool browser = Global.Settings.NewConnectionBrowser;
                bool editor = Global.Settings.NewConnectionEditor;
                bool qb = Global.Settings.NewConnectionQueryBuilder;
                try
                {
                    Global.Settings.NewConnectionBrowser = false;
                    Global.Settings.NewConnectionEditor = false;
                    Global.Settings.NewConnectionQueryBuilder = false;
                    // The document's connection is replaced only when the result is a Connection;
                    // any other result leaves it unchanged.
                    if (ConnectionFacade.GetConnection((ConnectMediator)(ActiveDocument.LastConnectMediator), true) is Connection conn)
                    {
                        ActiveDocument.Connection = conn;
                    }
                }
                finally
                {
                    Global.Settings.NewConnectionBrowser = browser;
                    Global.Settings.NewConnectionEditor = editor;
                    Global.Settings.NewConnectionQueryBuilder = qb;
                }
            }
        }


        private void ProcessToadForOracleCommandLineArguments()
        {
            bool handled = false;
            string TOADHOME = "";
            
            string TOADHOST = "";
            string TOADUSER = "";
            string TOADPASSWORD = "";
            string TOADFILE = "";

            string item;
            // Keys are compared case-insensitively, and any one of the four recognised keys sets
            // handled. TOADUSER fills both TOADUSER and TOADHOME, and the password is run through
            // Encryption.Encrypt before it is stored.
            foreach (System.Collections.DictionaryEntry arg in Global.CommandLineArguments.Parameters)
            {
                item = arg.Key.ToString();

                if (item.Equals("TOADUSER", StringComparison.InvariantCultureIgnoreCase))
                {
                    TOADUSER = arg.Value.ToString();
                    TOADHOME = TOADUSER;
                    handled = true;
                }
                if (item.Equals("TOADPASSWORD", StringComparison.InvariantCultureIgnoreCase))
                {
                    TOADPASSWORD = Encryption.Encrypt(arg.Value.ToString());
                    handled = true;
                }

                if (item.Equals("TOADDATABASE", StringComparison.InvariantCultureIgnoreCase))
                {
                    TOADHOST = arg.Value.ToString();
                    handled = true;
                }

                if (item.Equals("TOADFILE", StringComparison.InvariantCultureIgnoreCase))
                {
                    TOADFILE = arg.Value.ToString();
                    handled = true;
                }
            }

            if (handled)
            {
                // No connection is built unless at least one of the three parts is non-empty. For
                // example, TOADUSER=a with TOADDATABASE=b gives "aba", so one is built with
                // Database "a", Host "b" and User "a"; TOADFILE alone gives "", so only the file
                // is opened.
                string dbName = TOADHOME + TOADHOST + TOADUSER;
                if (!string.IsNullOrEmpty(dbName))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlElement rootElement = xmlDoc.CreateElement("Connection");
                    xmlDoc.AppendChild(rootElement);

                    XmlUtil.SetAttribute(rootElement, "type", "Oracle");
                    XmlUtil.SetAttribute(rootElement, "autoCommit", "False");

                    XmlUtil.SetElement(rootElement, "Path", "Oracle");
                    XmlUtil.SetElement(rootElement, "AutoConnect", "False");
                    XmlUtil.SetElement(rootElement, "Database", TOADHOME);
                    XmlUtil.SetElement(rootElement, "Host", TOADHOST);
                    XmlUtil.SetElement(rootElement, "User", TOADUSER);
                    if (!string.IsNullOrEmpty(TOADPASSWORD))
                    {
                        // The Password element is written only when a password argument was given.
                        XmlUtil.SetElement(rootElement, "Password", TOADPASSWORD);
                    }
                    XmlUtil.SetElement(rootElement, "WinAuth", "False");
                    XmlUtil.SetElement(rootElement, "LastConnectionDate", "");

                    // DocumentElement is the same rootElement, so these settings become further
                    // children of the Connection element.
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "ConnectionMode", "Default");
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "Port", "");
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "Sid", "");
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "ConnectionType", "Client");
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "Home", "");
                    XmlUtil.SetElement(xmlDoc.DocumentElement, "ExplainPlanTable", "");

                    // The finished XML is passed as a string, the same form as a saved connection.
                    ConnectionControl.ConnectFromFile(xmlDoc.InnerXml);
                }
                if (!string.IsNullOrEmpty(TOADFILE))
                {
                    OpenFile(TOADFILE);
                }
            }


        }

        private void bbNewAutomation_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnalystActionManager.OpenAutomationDocument();
        }

        private void bbNewDiagram_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnalystActionManager.OpenERDiagramDocument();
        }

        private void bbNewBrowser_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnalystActionManager.OpenDatabaseBrowserDocument();
        }

        private void bbQueryBuilder_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnalystActionManager.OpenQueryBuilderDocument();
        }

        private void bbNewEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnalystActionManager.OpenSqlEditorDocument();
        }


        private void fileMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            // to fix toad  against devexpress rendering bug,reset the quicbutton on tabviewlike save,save as prior to show menu popup
            saveFileButton.Visibility = BarItemVisibility.Always;
            saveFileAsButton.Visibility = BarItemVisibility.Always;
        }

        private void fileMenu_Popup(object sender, EventArgs e)
        {
            // to fix toad  against devexpress rendering bug,reset the quicbutton on tabviewlike save,save as prior to show menu popup
            saveFileButton.Visibility = BarItemVisibility.Always;
            saveFileAsButton.Visibility = BarItemVisibility.Always;
        }

        #endregion

        #region Mouse Wheel related methods

        /// <summary>
        /// WARNING: If you must fix this, please test with the Editor, Query Builder, and Browser, because your fix worked for one might not work for others.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // WM_MOUSEWHEEL is the only message handled; every other message returns false and is
            // dispatched normally.
            if (m.Msg == WM_MOUSEWHEEL)
            {
                try
                {
                    IntPtr handle = IntPtr.Zero;

                    // The shared code-completion popup takes priority, but only when it is visible
                    // and the cursor is inside its client area.
                    if ((CodeCompletionControl.SharedControl != null) && CodeCompletionControl.SharedControl.Visible)
                    {
                        if (CodeCompletionControl.SharedControl.ClientRectangle.Contains(CodeCompletionControl.SharedControl.PointToClient(MousePosition)))
                        {
                            handle = CodeCompletionControl.SharedControl.Handle;
                        }
                    }

                    //Begin Window Message Processing
                    IntPtr mouseHandle = WindowFromPoint(MousePosition);
                    Control control = Control.FromHandle(mouseHandle);

                    if (control is DevExpress.XtraEditors.Popup.PopupListBox)
                        handle = mouseHandle;

                    if (handle == IntPtr.Zero && control != null)
                    {
                        Form childForm = control.FindForm();
                        // A control under the cursor that belongs to any form other than MainForm,
                        // such as a floating or separate window, receives the wheel directly.
                        if (childForm != null && !(childForm is MainForm))
                            handle = mouseHandle;
                    }
                    //End Window Message Processing
                    if (handle == IntPtr.Zero) // no popup or separate window is hovered over, do last attempt where we get child within client of this window.
                    {
                        Point clientPos = PointToClient(MousePosition);
                        Control clientControl = GetChildAtPoint(clientPos);
                        if (clientControl != null)
                        {
                            Control child = GetChildControlByCursor(clientControl); // get child under cursor of child
                            if (child != null)
                                handle = child.Handle;
                        }
                    }


                    // The message is forwarded to the chosen window, and true stops the original
                    // from being dispatched; with no target, false lets normal dispatch continue.
                    if (handle != IntPtr.Zero)
                    {
                        ShellApi.SendMessage(handle, m.Msg, unchecked((int)m.WParam.ToInt64()), m.LParam.ToInt32());
                        return true;
                    }

                }
                catch (Exception ex)
                {
                    // Errors are reported, and execution falls through to return false so the
                    // wheel message is still dispatched normally.
                    NotificationManager.Exception(this, ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Given a control, recursively go through all child controls until there are no more child controls
        /// </summary>
        private Control GetChildControlByCursor(Control control)
        {
            // if this control has focus then this is the control to scroll, since we can't get a handle from a browser or really we need to stop at this point
            if (control.Focused)
                return control;

            if (control is Quest.Toad.WebBrowser.BrowserControl)
                return null;
          
            Control child = control.GetChildAtPoint(control.PointToClient(MousePosition),GetChildAtPointSkip.Invisible);
            if (child != null)
                return GetChildControlByCursor(child);
            return control;
        }

        #endregion
    

        #region IConnectionEventSink Members
        private void repositoryItemCurrentConnection_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((ConnectionPopupControl)repositoryItemCurrentConnection.PopupControl).UpdateList();
            // The popup opens only if some visible connection other than the current one exists;
            // for example, visible {A} with A current leaves an empty set and cancels the popup.
            HashSet<IConnection> connections = new HashSet<IConnection>(Global.VisibleConnections);
            if (Global.CurrentConnection != null)
                connections.Remove(Global.CurrentConnection);
            e.Cancel = connections.Count == 0;
        }

        #endregion

        #region IDocumentGroupEventSink members
        private void mainTabbedView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Right-clicks outside a document header keep the default behaviour.
            if (e.HitInfo.Document == null)
                return;
            // A menu with as many items as there are documents, whose first caption matches the
            // first document, is taken to be the built-in document list and is left alone; any
            // other menu is replaced by popupMenuTabs.
            bool isDocumentListMenu = e.Menu.Items.Count == mainTabbedView.Documents.Count
                && e.Menu.Items[0].Caption == mainTabbedView.Documents[0].Caption;
            if (isDocumentListMenu)
                return;
            e.Cancel = true;
            popupMenuTabs.ShowPopup(MousePosition);
        }

        private void mainTabbedView_DocumentActivated(object sender, DocumentEventArgs e)
        {
            FireDocumentChanged();
        }


        private void mainTabbedView_DocumentClosed(object sender, DocumentEventArgs e)
        {
            // Activation already raises the change, so a close needs to raise it only when no
            // active document remains.
            if (ActiveDocument == null)
                FireDocumentChanged();
        }

        private void barManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
        {
            // Shortcuts raised by a bar manager whose form is an MdiDocumentForm are cancelled
            // here.
            if (e.Item.Manager.Form is MdiDocumentForm)
                e.Cancel = true;
        }
        #endregion


        #region Other Methods
        /// <summary>
        /// Switched to this from notifying each component separately because it's much faster and does the same thing.
        /// 
        /// document may be null when last child is closed.
        /// </summary>
        private void FireDocumentChanged()
        {
            // While _documentChangedEventSuspended is set, no UI is updated and no notification is
            // sent.
            if (_documentChangedEventSuspended)
                return;

            // A null document, after the last tab closes, flows through every step and disables
            // the close button.
            DocumentForm doc = ActiveDocument;
            EditControlChanged(doc, null); //will find edit control that's active.

            UpdateCurrentCaption(doc);
            UpdateCurrentConnectionItem(doc);

            // on document change we need to refresh the auto commit panel
            UpdateAutoCommitPanel();


            //the global one is for synchronization purposes.
            NotificationManager.CurrentDocumentChanged(this, doc, doc);
            closeButton.Enabled = doc != null;
        }

        private void mainTabbedView_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            // Acts only for the change-connection header button, and only when more than one
            // connection exists and the current-connection item has links to copy.
            if (e.Button != ChangeConnectionTabControlButton || Global.Connections.Count <= 1 || currentConnectionItem.ItemLinks.Count <= 0)
                return;

            PopupMenu popupMenuChangeConnection = new PopupMenu(barManager);
            foreach (BarButtonItemLink l in currentConnectionItem.ItemLinks)
            {
                // Each entry is a new button copying the link's caption, image index and tag, so
                // connection_ItemClick can read the target connection from the tag.
                BarButtonItem barButtonItemConnection = new BarButtonItem();
                barButtonItemConnection.Caption = l.Caption;
                barButtonItemConnection.ImageIndex = l.ImageIndex;
                barButtonItemConnection.Tag = l.Item.Tag;
                barButtonItemConnection.ItemClick += new ItemClickEventHandler(connection_ItemClick);
                barButtonItemConnection.Visibility = BarItemVisibility.OnlyInRuntime;
                popupMenuChangeConnection.AddItem(barButtonItemConnection);
            }
            popupMenuChangeConnection.ShowPopup(MousePosition);
            popupMenuChangeConnection.CloseUp += new EventHandler(popupMenuChangeConnection_CloseUp);

        }

        /// <summary>
        /// Each connection popup is built fresh on every click, so it is disposed once it closes.
        /// </summary>
        void popupMenuChangeConnection_CloseUp(object sender, EventArgs e)
        {
        ((PopupMenu)sender).Dispose();
        }

        private void mainTabbedView_BeginFloating(object sender, DocumentCancelEventArgs e)
        {
            // Dragging a document out to float is allowed only with the left mouse button.
            if (MouseButtons != MouseButtons.Left)
                e.Cancel = true;
        }
        private void mainTabbedView_EndFloating(object sender, DocumentEventArgs e)
        {
            // Only a document that has actually ended up floating is handled; documents that did
            // not float are ignored.
            MdiDocumentForm doc = e.Document.Form as MdiDocumentForm;
            if (doc == null || !doc.IsFloating)
                return;
            try
            {
                // The floating document becomes the focused child, and its actions and tab image
                // are rebuilt. Failures are reported, but FireDocumentChanged still runs
                // afterwards.
                Global.MainForm.FocusedChild = doc;
                doc.CreateActions();
                UpdateDocumentImage(doc.DocumentForm);
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex);
            }
            //Miscellaneous stuff
            FireDocumentChanged();

        }

        private void mainTabbedView_EndDocking(object sender, DocumentEventArgs e)
        {
            // The counterpart for a document docked back into the tabs: a document that is still
            // floating is ignored; otherwise it is told it has docked, its image is refreshed and
            // it becomes the active control.
            MdiDocumentForm doc = e.Document.Form as MdiDocumentForm;
            if (doc == null || doc.IsFloating)
                return;
            doc.OnEndDocking();
            UpdateDocumentImage(doc.DocumentForm);
            this.ActiveControl = doc;
        }

        protected override void OnMdiChildActivate(EventArgs e)
        {
            // Fix for TOAD for Oracle bug:
            // Fix is to undo the MainForm.OnMdiChildActivate from processing this event
            // Should be fully fixed on their end
            base.OnMdiChildActivate(e);
            try
            {
                // After the base handling, the non-public FormerlyActiveMdiChild property is
                // cleared through reflection; any exception, such as the property not existing, is
                // ignored.
                this.GetType().InvokeMember("FormerlyActiveMdiChild",
                    System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance, null, this, new object[] { null });
            }
            catch(Exception)
            {
            }
        }

        #endregion

        #region Global Notification Events

        /// <summary>
        /// A static object used only for its identity, so one instance is shared by every MainForm.
        /// </summary>
        private static readonly object backgroundTasksChangedEvent = new object();

        #endregion Global Notification Events
    }
}
