/*
 * Main window code for tool windows, tabbed documents, the active document, the busy-cursor stack,
 * status bar messages and the form's construction. Tool-window calls are passed on to
 * mainFormDocManager, which the constructor creates right after InitializeComponent. Each
 * DocumentForm is wrapped in an MdiDocumentForm MDI child; the tabbed view shows that wrapper, and
 * its tab caption, tooltip and category colours are refreshed whenever a document is wrapped or
 * its connection display changes. ActiveDocument reads FocusedChild first and then the active MDI
 * child, and it keeps the open-document and launch-page tabs at the end of the strip. Status
 * messages share messageItem, an optional override item and hideMessageTimer, and non-UI threads
 * are marshalled onto the form's thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ServiceProcess;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraBars;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Notification;
using Quest.Toad.Util.Internal;
using Quest.Toad.Gui.DocumentGroup;
using ActiproSoftware.Products.Docking;
using Quest.Toad.Gui.Session;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Settings;
using System.Runtime.InteropServices;
using Quest.Toad.Cache;
using ActiproSoftware.Products.Docking.Extended;
using DevExpress.XtraBars.Helpers;
using System.Security;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraTab;
using DevExpress.XtraBars.Docking2010.Customization;
using DevExpress.XtraBars.Docking2010.Views.Tabbed.Extended;
using ActiproSoftware.Products.Docking.Rendering;
using DevExpress.LookAndFeel;
using Quest.Elevation;
using Quest.Toad.Db;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Main application form.
    /// </summary>
    public sealed partial class MainForm : BaseForm, IMainForm, IConnectionEventSink, IActionExtensible, IActionConnection, IConnectionHierarchyEventSink, ISettingsEventSink, ILazyIdleEventSink, IContextSimpleExtensible, IUIInvocationPoint, IDocumentGroupEventSink, IMessageFilter
    {
        #region --- IMainForm METHODS

        #region --- IMainForm: ToolWindows ---
        /// <summary>
        /// Closes the ToolWindow of a specific type.
        /// </summary>
        /// <param name="key">The type key.</param>
        public void CloseToolWindow(Guid key)
        {
            mainFormDocManager.CloseToolWindow(key);
        }

        /// <summary>
        /// Finds the tool window of the specified type.
        /// </summary>
        /// <param name="type">The type of tool window to find.</param>
        /// <returns>Null if no instance of the window exists, else the window</returns>
        public Control FindOpenedToolWin(Type type)
        {
            // A type is mapped to its registered action first; if no action is registered for the
            // type, the result is null and the document manager is never asked.
            ActionEntry action = ActionManager.GetActionByType(type);
            if (action == null)
            {
                return null;
            }
            // The search goes on by the action's guid, so the type-based and guid-based lookups
            // find the same window instance.
            return FindOpenedToolWin(action.Guid);
        }

        /// <summary>
        /// Finds the tool window with the specified guid.
        /// </summary>
        /// <param name="guid">The guid of the tool window.</param>
        /// <returns>Null if no instance of the window exists, else the window</returns>
        public Control FindOpenedToolWin(Guid guid)
        {
            return mainFormDocManager.FindOpenedToolWinControl(guid);
        }

        /// <summary>
        /// Show the tool window with the specified guid. If it is not open already, then it will be opened and shown.
        /// </summary>
        /// <param name="guid">The guid of the tool window that must be shown.</param>
        /// <param name="bringToFront">Specify whether the panel must be shown.</param>
        /// <returns>The window.</returns>
        public Control GetToolWin(Guid guid, bool bringToFront)
        {
            // Unlike FindOpenedToolWin, this call opens the window when none exists, so callers
            // always get a control back from the manager rather than a null for "not open".
            return mainFormDocManager.GetOrCreateToolWinControl(guid, bringToFront);
        }
        
        /// <summary>
        /// Show the tool window with the specified type. If it is not open already, then it will be opened and shown.
        /// </summary>
        /// <param name="type">The type of tool window to show.</param>
        /// <param name="bringToFront">Specify whether the panel must be shown.</param>
        /// <returns>The window.</returns>
        public Control GetToolWin(Type type, bool bringToFront)
        {
            // Same as the guid overload, but the manager resolves the window from its type; focus
            // is left to the manager's default.
            return mainFormDocManager.GetOrCreateToolWinControl(type, bringToFront);
        }

        /// <summary>
        /// Show the tool window with the specified type. If it is not open already, then it will be opened and shown.
        /// </summary>
        /// <param name="type">The type of tool window to show.</param>
        /// <param name="bringToFront">Specify whether the panel must be shown.</param>
        /// <param name="focus">Specify whether the public must get focus</param>
        /// <returns>The window.</returns>
        public Control GetToolWin(Type type, bool bringToFront, bool focus)
        {
            return mainFormDocManager.GetOrCreateToolWinControl(type, bringToFront, focus);
        }

        /// <summary>
        /// Shows the tool window.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <param name="focus">Specify whether the public must get focus</param>
        /// <returns>The tool window.</returns>
        public DevExpress.XtraBars.Docking.DockPanel ShowToolWin(string typeName, bool bringToFront, bool focus)
        {
            // Returns the hosting dock panel rather than the inner control, for callers that need
            // to change docking state.
            return mainFormDocManager.ShowToolWin(typeName, bringToFront, focus);
        }

        /// <summary>
        /// Show the tool window with the specified guid. If it is not open already, then it will be opened and shown.
        /// </summary>
        /// <param name="guid">The guid of the tool window that must be shown.</param>
        /// <param name="bringToFront">Specify whether the panel must be shown.</param>
        /// <param name="focus">Specify whether the public must get focus</param>
        /// <returns>The window.</returns>
        public DevExpress.XtraBars.Docking.DockPanel ShowToolWin(Guid guid, bool bringToFront, bool focus)
        {
            return mainFormDocManager.ShowToolWin(guid, bringToFront, focus);
        }

        /// <summary>
        /// Hides all tool windows on the main form.
        /// </summary>
        public void AutoHideAllToolWindowsDockedInHost()
        {
            mainFormDocManager.AutoHideAllToolWindowsDockedInHost();
        }

        #endregion



        #region --- IMainForm: Documents ---
        #region --- IMainForm: Documents - internal management stuff ---

        /// <summary>
        /// Returns a wrapper for the document.
        /// </summary>
        /// <param name="document">The document to create a wrapper for.</param>
        /// <returns>The document wrapper.</returns>
        private MdiDocumentForm CreateTabbedDocument(DocumentForm document)
        {
            // A null argument is a caller error, while a disposed document is quietly treated as
            // "no wrapper" and returns null, which ActiveDocument checks before activating.
            if (document == null) throw new ArgumentNullException("document");
            if (document.IsDisposed) return null;
            
            // If the document already sits inside a live wrapper, that wrapper is reused, so one
            // document never gets two tabs.
            if (document.Parent as MdiDocumentForm != null && !document.Parent.IsDisposed) return (MdiDocumentForm)document.Parent;

            // As a fallback, the MDI children are searched for a wrapper whose first hosted
            // control is this document; only index 0 is checked, since each wrapper hosts one
            // document.
            foreach (Form form in MdiChildren)
            {
                if (form is MdiDocumentForm && ((MdiDocumentForm) form).Controls.Count > 0 && ((MdiDocumentForm)form).Controls[0] == document)
                {
                    return (MdiDocumentForm) form;
                }
            }

            // No wrapper exists yet, so a new one is built. MdiParent is set before Show so the
            // form opens as an MDI child of this window and appears as a tab.
            MdiDocumentForm doc = new MdiDocumentForm(document);
            doc.MdiParent = this;
            doc.Text = document.DocumentCaption();
            document.Dock = DockStyle.Fill;
            // The document fills the wrapper, so resizing the tab resizes the document.
            doc.Controls.Add(document);

            doc.Show();
            // The header update looks for this wrapper among the tabbed view's documents, so it
            // runs only after the wrapper has been shown as an MDI child.
            UpdateDocumentHeader(doc);
            
            return doc;
        }

        private void RefreshToolWindows()
        {
            mainFormDocManager.RefreshToolWindows();
        }

        /// <summary>
        /// Updates the document image.
        /// </summary>
        public static void UpdateDocumentImage(DocumentForm form)
        {
            // Null documents and documents not yet hosted in a wrapper are ignored, because the
            // icon lives on the wrapper.
            if (form == null) return;
            var doc = form.Parent as MdiDocumentForm;
            if (doc == null) return;
            doc.UpdateIcon();
        }

        /// <summary>
        /// Syncs the status bar's current-connection item with the given document. A null document,
        /// or one without a connection, clears both the caption and the glyph.
        /// </summary>
        private void UpdateCurrentConnectionItem(DocumentForm currentdoc)
        {
            IConnection currentConnection = currentdoc != null ? currentdoc.Connection : null;
            UpdateCurrentConnectionList(currentdoc);
            if (currentConnection == null)
            {
                currentConnectionItem.Caption = string.Empty;
                currentConnectionItem.Glyph = null;
            }
            else
            {
                currentConnectionItem.Caption = currentConnection.Name;
                // For an OpenDocumentForm, the connection's own ImageIndex is set to 0 and the
                // item's glyph is left as it was.
                if (currentdoc is Quest.Toad.Analyst.OpenDocumentForm)
                {
                    currentConnection.ImageIndex = 0;
                }
                else
                {
                    // The form's own image lookup comes first; a negative result falls back to the
                    // connection's ImageIndex, and a value that is still negative leaves no glyph.
                    // For example, -1 then 7 gives image 7, while -1 then -1 gives null.
                    int imageIndex = GetConnectionImageIndex(currentConnection);
                    if (imageIndex < 0)
                    {
                        imageIndex = currentConnection.ImageIndex;
                    }
                    currentConnectionItem.Glyph = imageIndex < 0 ? null : Global.ImageList.Images[imageIndex];
                }
            }

            // The tab header also shows connection data, so the wrapper's tab is refreshed after
            // the connection item changes.
            if (currentdoc != null)
            {
                MdiDocumentForm doc = currentdoc.Parent as MdiDocumentForm;
                if (doc != null)
                {
                    UpdateDocumentHeader(doc);
                }
            }
        }

        private void UpdateDocumentHeader(MdiDocumentForm parent)
        {
            // A wrapper that hosts no control has nothing to describe, so the tab is left
            // unchanged.
            if (parent.Controls.Count <= 0) return;

            foreach (DevExpress.XtraBars.Docking2010.Views.BaseDocument document in mainTabbedView.Documents)
            {
                // Tabs are matched by reference to the wrapper, and only the first match is
                // updated, because of the break at the end.
                if (document.Control == parent)
                {
                    document.Image = parent.GetTabImage();
                    document.Caption = parent.GetTabCaption();
                    ((DevExpress.XtraBars.Docking2010.Views.Tabbed.Document)document).Tooltip = parent.GetTabTooltip();
                    ((DevExpress.XtraBars.Docking2010.Views.Tabbed.Document)document).TooltipTitle = parent.GetTabCaption();

                    // A category colour is drawn as a background gradient only when the wrapper is
                    // not set to mark categories on the icon instead; otherwise all four header
                    // states go back to their defaults.
                    Color? color = parent.GetCategoryColor();
                    TabbedViewPageAppearance appearance = ((DevExpress.XtraBars.Docking2010.Views.Tabbed.Document)document).Appearance;
                    try
                    {
                        appearance.BeginUpdate();
                        if (color.HasValue && !MdiDocumentForm.UseConnCategoryIconModifierInsteadOfBackColor())
                        {
                            // The gradient's second colour is the system control colour,
                            // translated through the active skin when skinning is on, so the fade
                            // blends into the skinned tab strip.
                            UserLookAndFeel skin = DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel;
                            Color otherColor = SystemColors.Control;
                            if (skin.ActiveStyle == ActiveLookAndFeelStyle.Skin)
                            {
                                otherColor = DevExpress.Skins.CommonSkins.GetSkin(skin).TranslateColor(SystemColors.Control);
                            }


                            // The text colour is set only when overriding is enabled, and it is
                            // worked out from the category colour so the text stays readable.
                            // Otherwise the text styles are reset before the new back colours are
                            // applied.
                            if (MdiDocumentForm.OverrideTabForeColor())
                            {
                                Color foreColor = MdiDocumentForm.CalculateForeColor(color.Value);

                                appearance.Header.ForeColor = foreColor;
                                appearance.HeaderActive.ForeColor = foreColor;
                                appearance.HeaderSelected.ForeColor = foreColor;
                                appearance.HeaderHotTracked.ForeColor = foreColor;
                            }
                            else
                            {
                                appearance.Header.Reset();
                                appearance.HeaderActive.Reset();
                                appearance.HeaderSelected.Reset();
                                appearance.HeaderHotTracked.Reset();
                            }

                            // All four header states share the same two colours; only the active
                            // header uses a diagonal gradient, which sets it apart from the
                            // vertical fades of the other states.
                            appearance.Header.BackColor = color.Value;
                            appearance.Header.BackColor2 = otherColor;
                            appearance.HeaderActive.BackColor = color.Value;
                            appearance.HeaderActive.BackColor2 = otherColor;
                            appearance.HeaderSelected.BackColor = color.Value;
                            appearance.HeaderSelected.BackColor2 = otherColor;
                            appearance.HeaderHotTracked.BackColor = color.Value;
                            appearance.HeaderHotTracked.BackColor2 = otherColor;

                            appearance.Header.GradientMode = LinearGradientMode.Vertical;
                            appearance.HeaderActive.GradientMode = LinearGradientMode.ForwardDiagonal;
                            appearance.HeaderSelected.GradientMode = LinearGradientMode.Vertical;
                            appearance.HeaderHotTracked.GradientMode = LinearGradientMode.Vertical;
                        }
                        else
                        {
                            appearance.Header.Reset();
                            appearance.HeaderActive.Reset();
                            appearance.HeaderSelected.Reset();
                            appearance.HeaderHotTracked.Reset();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while styling is reported and the tab falls back to default
                        // appearance, so a bad colour or skin cannot leave it half-styled.
                        NotificationManager.PreProcessException(ex);
                        appearance.Header.Reset();
                        appearance.HeaderActive.Reset();
                        appearance.HeaderSelected.Reset();
                        appearance.HeaderHotTracked.Reset();

                    }
                    finally
                    {
                        // EndUpdate runs on every path, so each BeginUpdate is matched and the
                        // appearance is repainted once.
                        appearance.EndUpdate();
                    }
                    break;
                }
            }

        }
        #endregion
        
        /// <summary>
        /// Gets a reference to the document manager.
        /// </summary>
        public DevExpress.XtraBars.Docking2010.DocumentManager DocumentManager => documentManager;

        /// <summary>
        /// Menu bar.
        /// </summary>
        public Bar MenuBar => menuBar;

        /// <summary>
        /// Edit bar.
        /// </summary>
        public Bar EditBar => editBar;

        /// <summary>
        /// File bar.
        /// </summary>
        public Bar FileBar => fileBar;

        /// <summary>
        /// Connection bar.
        /// </summary>
        public Bar ConnectionBar => connectionBar;

        /// <summary>
        /// Refresh button.
        /// </summary>
        public BarButtonItem RefreshButton => refreshButton;
        #endregion

        #region --- Cursor ---
        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the form.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Forms.Cursor"/> that represents the cursor to display when the mouse pointer is over the form.
        /// </returns>
        private Cursor Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }
        /// <summary>
        /// Push a new cursor. Use the handle to pop it.
        /// </summary>
        /// <param name="cursor">The new cursor.</param>
        /// <returns>A handle to the request.</returns>
        public int PushCursor(Cursor cursor)
        {
            // Handles count down from -1. The SortedDictionary orders its keys ascending, so its
            // first entry is always the most recent push still in place.
            cursorIndex--;
            cursors.Add(cursorIndex, cursor);
            // The new cursor takes effect at once, on top of any earlier pushes.
            Cursor = cursor;
            return cursorIndex;
        }
        /// <summary>
        /// Pop the top cursor if it matches the handle.
        /// </summary>
        /// <param name="handle">The return code for the push of the cursor.</param>
        public void PopCursor(int handle)
        {
            // The handle is removed wherever it sits, not only from the top. For example, push A
            // gives -1 and push B gives -2; popping -1 keeps B showing, and popping -2 then
            // empties the stack.
            cursors.Remove(handle);
            if (cursors.Count == 0)
            {
                // Once the stack is empty the default cursor is restored, and numbering starts
                // again at -1 with the next push.
                Cursor = Cursors.Default;
                cursorIndex = 0;
            }
            else
            {
                // The first entry in ascending key order is the newest push that remains, and it
                // becomes the visible cursor.
                foreach (KeyValuePair<int, Cursor> pair in cursors)
                {
                    Cursor = pair.Value;
                    break;
                }
            }
        }
        #endregion

        #region --- Statusbar related stuff ---

        /// <summary>
        /// Gets a reference to the status bar.
        /// </summary>
        public Bar StatusBar => statusBar;

        #region --- BarManager ---
        /// <summary>
        /// Returns a reference to the bar manager.
        /// </summary>
        public BarManager BarManager => barManager;
        #endregion


        #endregion

        public Control CurrentControl
        {
            get
            {
                // A control that works as an edit proxy is looked through, so callers get the
                // control it currently stands for.
                IEditProxyUser prx = currentControl as IEditProxyUser;
                if (prx != null)
                    return prx.CurrentControl;
                else
                    return currentControl;
            }
            // Assigning goes through EditControlChanged instead of setting the field, so the edit
            // state is updated the same way as in other control changes.
            set { EditControlChanged(value, null); }
        }

        public IEditControl CurrentEditControl => currentEditControl;
        #endregion

        #region --- PRIVATE METHODS

        #region --- PRIVATE METHODS: Active document --- 
        internal MdiDocumentForm FocusedChild
        {
            get
            {
                return _focusedChild;
            }
            set
            {
                // The document-changed notification fires only on a real change of reference;
                // assigning the same wrapper again raises no event.
                if (!ReferenceEquals(_focusedChild, value))
                {
                    _focusedChild = value;
                    FireDocumentChanged();
                }
            }
        }

        /// <summary>
        /// Set handle in Global. Called when main form window has been created.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The window handle is published for other code before the base handler runs, and it
            // is published again if the handle is ever recreated.
            Global.TopFormHandle = Handle;
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Free handle in Global when it is destroyed.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The stored handle is cleared when the window is destroyed, so a dead handle is never
            // reused.
            Global.TopFormHandle = IntPtr.Zero;
            base.OnHandleDestroyed(e);
        }

        protected override void OnActivated(EventArgs e)
        {
                base.OnActivated(e);
                // When the main window itself is activated, the focused child is cleared and
                // ActiveDocument falls back to the active MDI child.
                FocusedChild = null;
        }

    #region --- PRIVATE METHODS: Document Management ---
    /// <summary>
    /// Gets or sets the document to show.
    /// </summary>
    public DocumentForm ActiveDocument
    {
        get
        {
            // A focused child takes priority over the MDI child that Windows Forms reports as
            // active.
            if (FocusedChild != null)
            {
                return FocusedChild.DocumentForm;
            }
            MdiDocumentForm doc = base.ActiveMdiChild as MdiDocumentForm;
            // The result is null when nothing is active or when the active MDI child is not a
            // document wrapper.
            return doc == null ? null : doc.DocumentForm;
        }
        set
        {
            if (value == null) throw new ArgumentNullException("value");
            // Activating the document that is already active returns before any suspend call, so
            // no Resume pairing is needed.
            if (ActiveDocument == value) return;
            // Updates and layout are suspended around tab creation and reordering, and resumed at
            // the end in reverse order.
            Global.SuspendUpdate();
            Global.SuspendLayout(value);
            // The wrapper is found or created; a null result, for a disposed document, skips
            // activation but still goes on to the tab bookkeeping.
            Form doc = CreateTabbedDocument(value);
            if (doc != null)
            {
                doc.Activate();
            }

            // The open-document form is remembered when it becomes active. When any other document
            // is activated, its tab is moved to the last position.
            if (value is Analyst.OpenDocumentForm)
                openDocumentForm = value as Analyst.OpenDocumentForm;
            else if (openDocumentForm != null)
            {
                Document activeDoc = null;
                foreach (Document tabDocument in ((TabbedView)mainTabbedView).Documents)
                {
                    if (tabDocument.Form == openDocumentForm.Parent as MdiDocumentForm)
                    {
                        activeDoc = tabDocument;
                        break;
                    }
                }
                if (activeDoc != null)
                {
                    BaseDocument currentDoc = mainTabbedView.ActiveDocument;
                    // The remembered tab goes to the end of the strip, and the tab that was active
                    // just before the move is selected again so the move does not change
                    // selection. For example, [Open, A, B] with B activated becomes [A, B, Open]
                    // with B still selected.
                    mainTabbedView.Controller.Move(activeDoc, mainTabbedView.Documents.Count - 1);
                    mainTabbedView.Controller.Select(currentDoc as Document);
                }
            }

            // The launch page is handled in the same way: it is remembered when activated and
            // moved to the end when another document is activated, so after both moves these
            // special tabs sit last.
            if (value is Analyst.LaunchPageForm)
                LaunchPageForm = value as Analyst.LaunchPageForm;
            else if (LaunchPageForm != null)
            {
                Document activeDoc = null;
                foreach (Document tabDocument in ((TabbedView)mainTabbedView).Documents)
                {
                    if (tabDocument.Form == LaunchPageForm.Parent as MdiDocumentForm)
                    {
                        activeDoc = tabDocument;
                        break;
                    }
                }
                if (activeDoc != null)
                {
                    BaseDocument currentDoc = mainTabbedView.ActiveDocument;
                    mainTabbedView.Controller.Move(activeDoc, mainTabbedView.Documents.Count - 1);
                    mainTabbedView.Controller.Select(currentDoc as Document);
                }
            }

            Global.ResumeLayout(value);
            Global.ResumeUpdate();
        }
    }

    /// <summary>
    /// Gets a listing of all DocumentForms (documents).
    /// </summary>
    public List<DocumentForm> Documents => documents;

    /// <summary>
    /// Gets the document history.
    /// </summary>
    public List<DocumentForm> DocumentHistory => documentHistory;

    /// <summary>
    /// Maps a group to one of five ordering lists. Automation and Startup share a list, as do Query
    /// and SqlDocument, and Report and ReportDesigner; any other value uses the tools list. The
    /// field itself is returned, so changes made by callers show up in it.
    /// </summary>
    public List<DocumentForm> DocumentGroupOrder(DocumentGroup.DocumentGroupEnum documentGroup)
    {
        switch (documentGroup)
        {
            case DocumentGroupEnum.Automation:
            case DocumentGroupEnum.Startup:
                return documentAutomation;
            case DocumentGroupEnum.Tools:
                return documentTool;
            case DocumentGroupEnum.Query:
            case DocumentGroupEnum.SqlDocument:
                return documentQuery;
            case DocumentGroupEnum.Report:
            case DocumentGroupEnum.ReportDesigner:
                return documentReport;
            case DocumentGroupEnum.Understand:
                return documentUnderstand;
            default:
                return documentTool;
        }
    }

    #endregion


    #endregion

    #region --- PUBLIC STATIC METHODS ---

    /// <summary>
    /// Initializes resource strings for tool windows and dock controls.
    /// </summary>
    public static void Init()
    {
        // Each call pairs a fixed text key with its English text for dock and tool-window UI; the
        // keys must match those the docking controls look up.
        SR.SetCustomString("General_CancelButton_Text", "Cancel");
        SR.SetCustomString("General_CloseButton_Text", "Close");
        SR.SetCustomString("General_Error", "Error");
        SR.SetCustomString("General_OkButton_Text", "OK");
        SR.SetCustomString("NextWindowNavForm_ActiveFiles", "Active Documents");
        SR.SetCustomString("NextWindowNavForm_ActiveToolWindows", "Active Tool Windows");
        SR.SetCustomString("ToolWindowListForm_ActivateButton_Text", "Activate");
        SR.SetCustomString("ToolWindowListForm_AutoHideButton_Text", "Auto-Hide");
        SR.SetCustomString("ToolWindowListForm_DockLeftButton_Text", "Dock Left");
        SR.SetCustomString("ToolWindowListForm_HideButton_Text", "Hide");
        SR.SetCustomString("ToolWindowListForm_RemoveButton_Text", "Remove");
        SR.SetCustomString("ToolWindowListForm_Text", "Tool Windows");
        SR.SetCustomString("ToolWindowListForm_ToolWindowsListView_Column0_Text", "Key");
        SR.SetCustomString("ToolWindowListForm_ToolWindowsListView_Column1_Text", "Text");
        SR.SetCustomString("ToolWindowListForm_ToolWindowsListView_Column2_Text", "Controls");
        SR.SetCustomString("ToolWindowListForm_ToolWindowsListView_Column3_Text", "Active");
        SR.SetCustomString("ToolWindowListForm_ToolWindowsListView_Column4_Text", "State");
        SR.SetCustomString("Dock_Command_ActiveFiles_Text", "Active Documents");
        SR.SetCustomString("Dock_Command_AutoHide_Text", "Auto-Hide");
        SR.SetCustomString("Dock_Command_Close_Text", "Close");
        SR.SetCustomString("Dock_Command_Options_Text", "Options");
        SR.SetCustomString("Dock_MenuItem_AutoHide", "Auto-Hide");
        SR.SetCustomString("Dock_MenuItem_Cancel", "Cancel");
        SR.SetCustomString("Dock_MenuItem_Close", "Close");
        SR.SetCustomString("Dock_MenuItem_Dockable", "Dockable");
        SR.SetCustomString("Dock_MenuItem_Floating", "Floating");
        SR.SetCustomString("Dock_MenuItem_Hide", "Hide");
        SR.SetCustomString("Dock_MenuItem_MoveToNextTabbedMdiContainer", "Move to Next Tab Group");
        SR.SetCustomString("Dock_MenuItem_MoveToPreviousTabbedMdiContainer", "Move to Previous Tab Group");
        SR.SetCustomString("Dock_MenuItem_NewHorizontalTabbedMdiContainer", "New Horizontal Tab Group");
        SR.SetCustomString("Dock_MenuItem_NewVerticalTabbedMdiContainer", "New Vertical Tab Group");
        SR.SetCustomString("Dock_MenuItem_TabbedDocument", "Tabbed Document");
        SR.SetCustomString("TabStrip_Command_Close_Text", "Close");
        SR.SetCustomString("TabStrip_Command_Options_Text", "Options");
        SR.SetCustomString("TabStrip_Command_ScrollBackward_Text", "Scroll Backward");
        SR.SetCustomString("TabStrip_Command_ScrollForward_Text", "Scroll Forward");

        // Negative timeout settings are clamped, so a setting of -5 becomes 0, and the elevation
        // idle timeout is never negative.
        Quest.Elevation.Elevation.IdleTimeout = Math.Max(0, Global.Settings.ElevationTimeout);
    }
    #endregion

    #region --- EVENT HANDLERS ---

    #region --- OnClosing Event Handlers ---

    private DateTime lastIdleCall = DateTime.Now;
    /// <summary>
    /// The span is built from a millisecond setting, so 250 gives 0.25 seconds. Field initializers
    /// run before the constructor body, so the setting is read once for each form.
    /// </summary>
    private TimeSpan minimumIdleSpan = new TimeSpan(0, 0, 0, 0, Global.Settings.IdleSpanMilliseconds);

    #endregion

    /// <summary>
    /// All document lists are readonly: the list instances are never replaced, so references handed
    /// out by Documents, DocumentHistory and DocumentGroupOrder stay valid.
    /// </summary>
    private readonly List<DocumentForm> documents = new List<DocumentForm>();
    private readonly List<DocumentForm> documentHistory = new List<DocumentForm>();

    private readonly List<DocumentForm> documentUnderstand = new List<DocumentForm>();
    private readonly List<DocumentForm> documentQuery = new List<DocumentForm>();
    private readonly List<DocumentForm> documentReport = new List<DocumentForm>();
    private readonly List<DocumentForm> documentAutomation = new List<DocumentForm>();
    private readonly List<DocumentForm> documentTool = new List<DocumentForm>();

    #region --- cursors ---
    /// <summary>
    /// Keyed by the negative handles from PushCursor; the ascending order is what lets PopCursor
    /// find the newest remaining cursor first.
    /// </summary>
    private SortedDictionary<int, Cursor> cursors = new SortedDictionary<int, Cursor>();
    #endregion

    #region --- PRIVATE VARIABLES

    #region --- Task bar related variables ---
    private ArrayList backgroundTasks = new ArrayList();
        private uint wmTaskbarCreated = 0xFFFFFFFF;
        private int wmCLOSE = 0x0010;
    #endregion

    /// <summary>
    /// The search engine.
    /// </summary>
    private MainForm.SearchEngine searchEngine = new MainForm.SearchEngine(Global.Settings.DefaultSearchEngine);
    #endregion

    #region --- CONSTRUCTOR ---


    /// <summary>
    /// Constructor.
    /// </summary>
    public MainForm()
    {
        // The global main-form reference is set before anything else, so code run later during
        // construction that reads it finds this form.
        Global.MainForm = this;
        MinimumSize = new Size(640, 480);
        // The form filters application messages itself, since it implements IMessageFilter, and it
        // is registered before the designer-built controls exist.
        Application.AddMessageFilter(this);
        var startupState = Global.Settings.StartupState;
        if (startupState == FormWindowState.Minimized)
        {
            startupState = FormWindowState.Maximized;
        }
        InitializeComponent();
        // The tool-window methods depend on this manager, so it must be created before any of them
        // is called and after InitializeComponent has built the docking controls.
        mainFormDocManager = new MainFormDocumentManager(this);

        // Customize the repository items, edit items should be customized in the designer
        // but it is not possible to update these
        ConnectionPopupControl customControl = new ConnectionPopupControl();
        // The connection drop-down's popup is swapped for a custom control in code.
        repositoryItemCurrentConnection.PopupControl = customControl;

        // The form doesnt need to display when loading from the designer
        if (Global.InDesignMode) return;

        if (Global.Settings.StartWithDefaultSession)
        {
            // The first available session is used as the default session.
            Global.Settings.CurrentSession = (SessionSettings)Global.Settings.AvailableSessions[0];
        }

        // Every bar docked on a row below the document-group bar moves up one row before that bar
        // is disposed, so no empty row is left. For example, with the group bar on row 2, bars on
        // rows 3 and 4 move to rows 2 and 3.
        for (int i = 0; i < barManager.Bars.Count; i++)
        {
            if (barManager.Bars[i].DockRow > barDocumentGroup.DockRow)
            {
                barManager.Bars[i].DockRow--;
            }
        }
        barDocumentGroup.Dispose();
        BarManager.ForceInitialize();

        ActionsRenderer.RenderExternalActions(this);
        // Toolbar customization is turned off when no customize action is registered, so users
        // cannot reach a customization screen with no backing command.
        if (ActionManager.GetActionByName("Preferences.ShowCustomize") == null)
        {
            barManager.AllowCustomization = false;
        }

        DevExpress.XtraBars.Localization.BarLocalizer.Active = new Quest.Toad.Gui.Localization.BarLocalizer();

        foreach (string menu in Global.Settings.ExtraSubMenues)
        {
            Localization.CustomizationControl.CreateSubMenu(menu);
        }

        saveFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;

        // If a connection is already current, the connection-changed handler is run once with a
        // null sender, so the bars reflect it from the start.
        if (Global.CurrentConnection != null)
            ConnectionChangedHandler(null,
            new ConnectionEventArgs((IConnection) Global.CurrentConnection));

        Application.Idle += new EventHandler(Application_Idle);

        // A blank bitmap the size of the image list is kept as the "no icon" glyph;
        // DisplayStatusMessage reuses it when it gets a null image.
        emptyImage = new Bitmap(Global.ImageList.ImageSize.Width, Global.ImageList.ImageSize.Height);
        messageItem.Glyph = emptyImage;
            new StatusbarPublisher();
            new DocumentConnectionFollower();
            persistentCacheEventSink = new PersistentCacheEventSink();

            UpdateRenderer();
            FavIconSettings.IconsUpdated += UpdateSearchIcon;

            // The send-to menu is hidden on Windows versions older than 5.1.
            if ((Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0)
                || Environment.OSVersion.Version.Major < 5)
            {
                sendToMenu.Visibility = BarItemVisibility.Never;
            }

            // The form starts fully transparent; in batch mode it is also left off the taskbar,
            // and in prestart mode it is hidden as well.
            Opacity = 0;
            if(Global.BatchMode)
            {
                ShowInTaskbar = false;
            }
            else if (Global.PreStart)
            {
                Opacity = 0;
                Visible = false;
                ShowInTaskbar = false;
            }

            // Each button gets an image combined from two image-list entries.
            closeConnectionButton.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 18, 39 });
            disconnectAllButton.ImageIndex = CompositeImageManager.CompositeImageIndex(new int[] { 18, 45 });

            // The MDI client area hosting the wrapper forms is fetched from the form.
            mdiClient = DevExpress.Utils.Mdi.MdiClientSubclasser.GetMdiClient(this);

            if(Global.Settings.DocumentTabHeadersLocationLeft)
            {
                // Tab headers move to the left edge only when the setting asks for it; otherwise
                // the designer's location is kept.
                mainTabbedView.DocumentGroupProperties.HeaderLocation = TabHeaderLocation.Left;
            }

            InternalToolsSubItem.InitCoreItems();
    }

    #region --- DISPLAYMESSAGE ---

    #region --- Other delegate and thread calls ---
    internal void DisplayStatusMessage(Image image, string message)
    {
        // Calls from other threads are posted with BeginInvoke and return at once; the message
        // appears later, when the form's thread runs the same method again.
        if (InvokeRequired)
        {
            BeginInvoke(new DisplayStatusMessageDelegate(this.DisplayStatusMessage), new object[] { image, message });
        }
        else
        {
            // A new message takes the slot from any override item: the normal message item is
            // shown again and the override is hidden.
            if (overrideMessageItem != null)
            {
                    messageItem.Visibility = BarItemVisibility.OnlyInRuntime;
                    overrideMessageItem.Visibility = BarItemVisibility.Never;
            }

            messageItem.Caption = message;
            if (image == null)
            {
                // Images of a different size are scaled into a new bitmap of the image list's
                // size, so a 32x32 image is shown at 16x16 when that is the list size; a null
                // image uses the blank glyph.
                image = emptyImage;
            }
            else if (image.Size != Global.ImageList.ImageSize)
            {
                image = new Bitmap(image, Global.ImageList.ImageSize);
            }
            messageItem.Glyph = image;

            // The hide delay is read from settings on each message, so a change to the setting
            // applies to the next message.
            hideMessageTimer.Interval = Global.Settings.HideMessageMilliseconds;
            hideMessageTimer.Start();
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// Sets the override message item.
    /// </summary>
    /// <param name="item">
    /// The item to set.
    /// </param>
    internal void SetOverrideMessageItem(BarMessageItem item)
    {
        // Any earlier override item is hidden before it is replaced, so at most one override is
        // ever visible.
        if (overrideMessageItem != null)
        {
                overrideMessageItem.Visibility = BarItemVisibility.Never;
        }
        overrideMessageItem = item;
        if (overrideMessageItem != null)
        {
            // The new override is made visible only while the hide timer is running, and the
            // normal message item is hidden while it is shown.
            if (hideMessageTimer.Enabled)
            {
                    if (overrideMessageItem != null) overrideMessageItem.Visibility = BarItemVisibility.OnlyInRuntime;
                    messageItem.Visibility = BarItemVisibility.Never;
            }
        }
        else
        {
            // Clearing the override brings back the normal message item.
            messageItem.Visibility = BarItemVisibility.OnlyInRuntime;
                if (overrideMessageItem != null) overrideMessageItem.Visibility = BarItemVisibility.Never;
        }
    }
    #endregion

    #endregion

    #endregion
    }
}
