/*
 * Runs the modal connection manager dialog, where the user picks, edits, saves and connects
 * database connections from a tree. Static ShowConnectionDialog overloads build the form, show it
 * over Global.MainForm, hand focus back to the main form and dispose it, then return either the
 * DialogResult or the focused connection. Tree focus events set focusedConnection and
 * focusedHierarchyNode, which RefreshUI uses to switch between the information panel and the
 * properties editor. Property edits drive the enabled state of Connect, Save and Undo. Connecting
 * runs through a background connector whose Done event restores the UI, and connectingInProgress
 * gates re-entry, Cancel, Escape and closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Imaging;
using Quest.Toad.ActionManagement;
using Quest.Toad.Grouping;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Notification;
using DevExpress.XtraBars;
using DevExpress.Utils;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.Toad.ConnectionManager
{
    public sealed class ConnectionForm : BaseModalForm, IConnectionEventSink
    {
        /// <summary>
        /// Open connection of the focused tree node, or null when that node has none; null makes
        /// CreateConnection start a new background connect instead of modifying a connection.
        /// </summary>
        private IConnection focusedConnection = null;
        private Node focusedHierarchyNode = null;
        /// <summary>
        /// Set while a connect or modify runs in the background and cleared in
        /// backgroundConnector_Done; cancelButton_Click can only cancel while it is non-null.
        /// </summary>
        private Db.Provider.BackgroundConnector backgroundConnector = null;
        /// <summary>
        /// Save button state saved when connecting starts and restored when it ends, because Save
        /// is forced off during the connect.
        /// </summary>
        private Boolean connectingSaveButtonEnabled;
        /// <summary>
        /// True between SetUIStateforConnecting(true) and (false); CanConnect returns false while
        /// it is set, so a second connect cannot start.
        /// </summary>
        private Boolean connectingInProgress = false;
        private SimpleButton cancelButton;
        private ConnectionControl connectionControl1;
        private ConnectionPropertiesControl connectionPropertiesControl1;
        private SimpleButton saveButton;
        private SimpleButton connectButton;
        private LabelControl labelProperties;
        private SimpleButton gettingStartedButton;
        private PanelControl informationPanel;
        private CheckEdit newConnectionOnStartup;
        private SimpleButton undoButton;
        /// <summary>
        /// When false, the Connect button reads "Select" and choosing a connected node closes the
        /// dialog with OK instead of reconnecting it.
        /// </summary>
        private bool allowReconnect = true;
        private System.ComponentModel.Container components;

        public static DialogResult ShowConnectionDialog()
        {
            return ShowConnectionDialog((ConnectMediator)null, true);
        }

        public static DialogResult ShowConnectionDialog(bool allowReconnect)
        {
            return ShowConnectionDialog((ConnectMediator)null, allowReconnect);
        }

        public static DialogResult ShowConnectionDialog(ActionEntry entry)
        {
            return ShowConnectionDialog((ConnectMediator)null, true);
        }

        public static DialogResult ShowConnectionDialog(ActionEntry entry, bool allowReconnect)
        {
            return ShowConnectionDialog((ConnectMediator)null, allowReconnect);
        }

        /// <summary>
        /// The dialog is disposed after ShowDialog returns, and focus goes back to the main form
        /// only if the dialog still holds it.
        /// </summary>
        public static DialogResult ShowConnectionDialog(ConnectMediator connectInfo, bool allowReconnect)
        {
            ConnectionForm dlg = new ConnectionForm(connectInfo, allowReconnect);
            DialogResult result = dlg.ShowDialog(Global.MainForm);
            if (dlg.ContainsFocus)
            {
                Global.MainForm.Focus();
            }
            dlg.Dispose();
            return result;
        }

        public static IConnection ShowConnectionDialog(ConnectMediator connectInfo, bool allowReconnect, bool hideGroups)
        {
            return ShowConnectionDialog(null, connectInfo, allowReconnect, hideGroups);
        }

        /// <summary>
        /// Returns the focused connection unless the dialog ended with Cancel, in which case it
        /// returns null.
        /// </summary>
        public static IConnection ShowConnectionDialog(String caption, ConnectMediator connectInfo, bool allowReconnect, bool hideGroups)
        {
            if (Global.MainForm != null)
            {
                if (Global.MainForm.InvokeRequired)
                {
                    // Re-enters this same overload on the main form's thread, where InvokeRequired
                    // is false, so the second pass actually shows the dialog.
                    return Global.MainForm.Invoke(new Func<String, ConnectMediator, bool, bool, IConnection>(ShowConnectionDialog), new object[] {caption, connectInfo, allowReconnect, hideGroups }) as IConnection;
                }
            }

            ConnectionForm dlg = new ConnectionForm(connectInfo, allowReconnect, hideGroups);
            if (!String.IsNullOrEmpty(caption))
            {
                dlg.Text = caption;
            }
            dlg.ShowDialog(Global.MainForm);
            if (dlg.ContainsFocus)
            {
                Global.MainForm.Focus();
            }
            dlg.Dispose();
            // Example: backgroundConnector_Done with allowReconnect false sets OK, so the
            // connection read from the tree is returned; Escape sets Cancel and the caller gets
            // null.
            if (dlg.DialogResult != DialogResult.Cancel)
            {
                return dlg.focusedConnection;
            }
            else
            {
                return null;
            }
        }

        private ConnectionForm(ConnectMediator connectInfo, bool allowReconnect, bool hideGroups)
        {
            InitializeComponent();
            InitializeForm(connectInfo, allowReconnect, hideGroups);
        }

        private ConnectionForm(ConnectMediator connectInfo, bool allowReconnect)
        {
            InitializeComponent();
            InitializeForm(connectInfo, allowReconnect, false);
        }

        /// <summary>
        /// Code that touches Global is skipped in design mode. The column and menu setup below runs
        /// in both cases.
        /// </summary>
        private void InitializeForm(ConnectMediator connectInfo, bool allowReconnect, bool hideGroups)
        {
            if (!DesignMode)
            {
                // The minimum width is the properties editor's width plus 250 pixels, so the tree
                // keeps some room when the form is narrowed.
                this.MinimumSize = new System.Drawing.Size(this.connectionPropertiesControl1.Width + 250, this.Size.Height);
                this.newConnectionOnStartup.Checked = Global.Settings.NewConnectionOnStartup;
                this.newConnectionOnStartup.CheckedChanged += new EventHandler(newConnectionOnStartup_CheckedChanged);
                this.connectionControl1.ConnectionTree.OptionsLayout.LayoutVersion = "3.0";
                NotificationManager.AddSubscriber(this);
                // Keeps this dialog's cursor in step with the main form's cursor; the handler is
                // removed again in Dispose.
                Global.MainForm.CursorChanged += new EventHandler(MainForm_CursorChanged);
                // Builds the getting-started button image by combining two entries of the global
                // image list into one composite image.
                int compositeImage = CompositeImageManager.CompositeImageIndex(new int[] { 62, 39 });
                gettingStartedButton.Image = (System.Drawing.Image)Global.ImageList.Images[compositeImage];
            }

            this.allowReconnect = allowReconnect;
            //controls the hiding or unhiding of columns in the connection manager
            connectionControl1.canAutoConnectColumn.VisibleIndex = -1;
            connectionControl1.usesPasswordColumn.VisibleIndex = -1;
            connectionControl1.osAuthenticationColumn.VisibleIndex = -1;
            connectionControl1.hostColumn.VisibleIndex = -1;
            connectionControl1.databaseColumn.VisibleIndex = -1;
            connectionControl1.savePasswordColumn.VisibleIndex = -1;
            connectionControl1.userColumn.VisibleIndex = -1;

            // Hides toolbar and menu entries of the tree control that this dialog does not offer.
            connectionControl1.SelectColumnsVisibility = BarItemVisibility.Never;
            connectionControl1.DocumentsItemVisible = BarItemVisibility.Never;
            connectionControl1.SecurityMigrationVisible = BarItemVisibility.Never;
            connectionControl1.CategorySubMenuVisible = BarItemVisibility.Never;
            // The tree is initialized before BestFitColumns so the widths are fitted to the
            // columns still visible after the hiding above.
            connectionControl1.ConnectionTree.ForceInitialize();
            connectionControl1.ConnectionTree.BestFitColumns();
            connectionControl1.ConnectRequest += new EventHandler<ConnectionControlConnectRequestArgs>(connectionControl1_ConnectRequest);

            connectionPropertiesControl1.PropertiesChanged += new EventHandler<ConnectionPanelEventArgs>(OnPropertiesChangedHandler);
            // With hideGroups and a mediator, only that mediator's group stays in the tree, and
            // the getting-started button is disabled.
            if (hideGroups && connectInfo != null)
            {
                connectionControl1.HideAllGroupsExceptThisOne(connectInfo);
                gettingStartedButton.Enabled = false;
            }
            connectionControl1.SelectTreeNode(connectInfo);
            // focusedHierarchyNode is set only by the FocusChange handler, which also calls
            // RefreshUI. If it is still null after selecting, RefreshUI runs here once so the
            // information panel is laid out.
            if (focusedHierarchyNode == null)
            {
                RefreshUI();
            }
            this.Activated += new EventHandler(ConnectionForm_Activated);
        }

        void newConnectionOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            Global.Settings.NewConnectionOnStartup = newConnectionOnStartup.Checked;
        }

        /// <summary>
        /// Tree connect requests are marked handled and go through CreateConnection only while the
        /// Connect button is enabled, so they follow the same CanConnect rules as the button.
        /// </summary>
        void connectionControl1_ConnectRequest(object sender, ConnectionControlConnectRequestArgs e)
        {
            e.Handled = true;
            if (connectButton.Enabled)
            {
                CreateConnection();
            }
        }

        /// <summary>
        /// The tree layout XML is stored in ConnectionFormSettings before the components are
        /// disposed, and both subscriptions made in InitializeForm are removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConnectionFormSettings.Instance.TreeLayout = connectionControl1.ConnectionTree.LayoutXml;
                NotificationManager.RemoveSubscriber(this);
                if (components != null)
                {
                    components.Dispose();
                }
                if (!Global.InDesignMode)
                {
                    // A new delegate instance removes the handler, because delegate equality
                    // compares target and method.
                    Global.MainForm.CursorChanged -= new EventHandler(MainForm_CursorChanged);
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionForm));
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.connectionPropertiesControl1 = new ConnectionPropertiesControl();
            this.connectionControl1 = new ConnectionControl();
            this.saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.connectButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelProperties = new DevExpress.XtraEditors.LabelControl();
            this.gettingStartedButton = new DevExpress.XtraEditors.SimpleButton();
            this.informationPanel = new DevExpress.XtraEditors.PanelControl();
            this.newConnectionOnStartup = new DevExpress.XtraEditors.CheckEdit();
            this.undoButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.informationPanel)).BeginInit();
            this.informationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newConnectionOnStartup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.globalImageListManager.SetGlobalImages(this.cancelButton, null);
            this.helpTopicProvider.SetHelpFile(this.cancelButton, "");
            this.helpTopicProvider.SetHelpTopic(this.cancelButton, "");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // connectionPropertiesControl1
            // 
            resources.ApplyResources(this.connectionPropertiesControl1, "connectionPropertiesControl1");
            this.connectionPropertiesControl1.Editable = false;
            this.helpTopicProvider.SetHelpFile(this.connectionPropertiesControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.connectionPropertiesControl1, "");
            this.connectionPropertiesControl1.Name = "connectionPropertiesControl1";
            // 
            // connectionControl1
            // 
            resources.ApplyResources(this.connectionControl1, "connectionControl1");
            this.connectionControl1.CategorySubMenuVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.Connection = null;
            this.connectionControl1.DocumentsItemVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.helpTopicProvider.SetHelpFile(this.connectionControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.connectionControl1, "");
            this.connectionControl1.Name = "connectionControl1";
            this.connectionControl1.NewGroupConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.PropertiesVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.ReconnectVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.SecurityMigrationVisible = DevExpress.XtraBars.BarItemVisibility.Never;
            this.connectionControl1.SelectColumnsVisibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.SetCurrentConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControl1.SelectionChange += new System.EventHandler<ConnectionControlSelectionArgs>(this.connectionControl1_SelectionChange);
            this.connectionControl1.FocusChange += new System.EventHandler<ConnectionControlSelectionArgs>(this.connectionControl1_FocusChange);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.globalImageListManager.SetGlobalImages(this.saveButton, null);
            this.helpTopicProvider.SetHelpFile(this.saveButton, "");
            this.helpTopicProvider.SetHelpTopic(this.saveButton, "");
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // connectButton
            // 
            resources.ApplyResources(this.connectButton, "connectButton");
            this.globalImageListManager.SetGlobalImages(this.connectButton, null);
            this.helpTopicProvider.SetHelpFile(this.connectButton, "");
            this.helpTopicProvider.SetHelpTopic(this.connectButton, "");
            this.connectButton.Name = "connectButton";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // labelProperties
            // 
            this.labelProperties.Appearance.Image = global::Quest.Toad.Properties.Resources.Info48x48;
            this.labelProperties.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this.labelProperties, "labelProperties");
            this.helpTopicProvider.SetHelpFile(this.labelProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.labelProperties, "");
            this.labelProperties.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.labelProperties.Name = "labelProperties";
            // 
            // gettingStartedButton
            // 
            this.gettingStartedButton.AllowFocus = false;
            this.gettingStartedButton.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("gettingStartedButton.Appearance.BackColor")));
            this.gettingStartedButton.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("gettingStartedButton.Appearance.Font")));
            this.gettingStartedButton.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("gettingStartedButton.Appearance.ForeColor")));
            this.gettingStartedButton.Appearance.Options.UseBackColor = true;
            this.gettingStartedButton.Appearance.Options.UseFont = true;
            this.gettingStartedButton.Appearance.Options.UseForeColor = true;
            this.gettingStartedButton.Appearance.Options.UseTextOptions = true;
            this.gettingStartedButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gettingStartedButton.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.gettingStartedButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gettingStartedButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.gettingStartedButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.globalImageListManager.SetGlobalImages(this.gettingStartedButton, null);
            this.helpTopicProvider.SetHelpFile(this.gettingStartedButton, "");
            this.helpTopicProvider.SetHelpTopic(this.gettingStartedButton, "");
            resources.ApplyResources(this.gettingStartedButton, "gettingStartedButton");
            this.gettingStartedButton.Name = "gettingStartedButton";
            this.gettingStartedButton.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // informationPanel
            // 
            resources.ApplyResources(this.informationPanel, "informationPanel");
            this.informationPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.informationPanel.Controls.Add(this.labelProperties);
            this.informationPanel.Controls.Add(this.gettingStartedButton);
            this.helpTopicProvider.SetHelpFile(this.informationPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.informationPanel, "");
            this.informationPanel.Name = "informationPanel";
            // 
            // newConnectionOnStartup
            // 
            resources.ApplyResources(this.newConnectionOnStartup, "newConnectionOnStartup");
            this.helpTopicProvider.SetHelpFile(this.newConnectionOnStartup, "");
            this.helpTopicProvider.SetHelpTopic(this.newConnectionOnStartup, "");
            this.newConnectionOnStartup.Name = "newConnectionOnStartup";
            this.newConnectionOnStartup.Properties.Caption = resources.GetString("newConnectionOnStartup.Properties.Caption");
            // 
            // undoButton
            // 
            resources.ApplyResources(this.undoButton, "undoButton");
            this.globalImageListManager.SetGlobalImages(this.undoButton, null);
            this.helpTopicProvider.SetHelpFile(this.undoButton, "");
            this.helpTopicProvider.SetHelpTopic(this.undoButton, "");
            this.undoButton.Name = "undoButton";
            this.undoButton.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // ConnectionForm
            // 
            this.AcceptButton = this.connectButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.undoButton);
            this.Controls.Add(this.newConnectionOnStartup);
            this.Controls.Add(this.informationPanel);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.connectionControl1);
            this.Controls.Add(this.connectionPropertiesControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Connection_Manager\\Customize_Connections.htm");
            this.KeyPreview = true;
            this.Name = "ConnectionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnectionForm_FormClosing);
            this.Resize += new System.EventHandler(this.ConnectionForm_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConnectionForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.informationPanel)).EndInit();
            this.informationPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.newConnectionOnStartup.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Any edit enables Undo. For a node without a connection, Save depends on
        /// ValidateHostName, where a null message means the name is valid; for a connected node,
        /// Save follows ConnectOptionsEquivalent.
        /// </summary>
        private void OnPropertiesChangedHandler(object sender, ConnectionPanelEventArgs e)
        {
            undoButton.Enabled = true;
            connectButton.Enabled = CanConnect(e.ConnectionOptions);
            if (focusedConnection == null)
            {
                String message = Global.ConnHierarchy.ValidateHostName(e.ConnectionOptions.Name);
                saveButton.Enabled = message == null;
            }
            else
            {
                saveButton.Enabled = connectionPropertiesControl1.ConnectOptionsEquivalent;
            }
       }

        private void MainForm_CursorChanged(object sender, EventArgs e)
        {
            this.Cursor = Global.MainForm.Cursor;
        }

        private void CreateConnection()
        {
            // Guards against a second connect from the button, the Enter key through AcceptButton,
            // or a tree ConnectRequest while one is still running.
            if (connectingInProgress)
            {
                return;
            }

            // Pending edits are committed first, so OriginalConnectOptions and ConnectOptions used
            // below include them.
            connectionPropertiesControl1.SaveChanges();
            SetUIStateforConnecting(true);
            if (focusedConnection == null)
            {
                backgroundConnector = Db.Provider.BackgroundConnect(connectionPropertiesControl1.OriginalConnectOptions);
                backgroundConnector.Done += backgroundConnector_Done;
            }
            else
            {
                if (allowReconnect)
                {
                    // FocusChange is unhooked while Modify runs, so tree focus changes during the
                    // modification cannot overwrite the focused fields or call RefreshUI. The
                    // finally block always re-attaches it.
                    connectionControl1.FocusChange -= connectionControl1_FocusChange;
                    try
                    {
                        backgroundConnector = Global.ConnHierarchy.Modify((Connection) focusedConnection, connectionPropertiesControl1.ConnectOptions);
                        // A null connector means Modify started no background work, so the
                        // connecting state is cleared immediately because no Done event will come.
                        if (backgroundConnector == null)
                        {
                            SetUIStateforConnecting(false);
                        }
                        else
                        {
                            backgroundConnector.Done += backgroundConnector_Done;
                        }
                    }
                    catch
                    {
                        // The exception is swallowed; the focused connection is re-read from the
                        // tree and the UI is unlocked.
                        focusedConnection = connectionControl1.Connection;
                        SetUIStateforConnecting(false);
                    }
                    finally
                    {
                        connectionControl1.FocusChange += connectionControl1_FocusChange;
                    }
                }
                else if (!allowReconnect)
                {
                    // Calls the Done handler directly with null args, since the handler does not
                    // read them. It resets the UI and sets OK, closing the dialog with the focused
                    // connection as the selection.
                    backgroundConnector_Done(this, null);
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Clears the connector, unlocks the UI, takes the tree's current connection as the focused
        /// one, and closes the dialog with OK when reconnecting is not allowed.
        /// </summary>
        private void backgroundConnector_Done(Object sender, Db.Provider.ConnectionCreatedArgs e)
        {
            backgroundConnector = null;
            SetUIStateforConnecting(false);
            focusedConnection = connectionControl1.Connection;
            this.Cursor = Cursors.Default;
            if (!allowReconnect)
            {
                this.DialogResult = DialogResult.OK;
            }            
        }

        private void SetUIStateforConnecting(bool connecting)
        {
            // Assigned first because CanConnect at the end reads this flag: while connecting it
            // disables Connect, and afterwards it re-evaluates it.
            connectingInProgress = connecting;
            connectionControl1.Enabled = !connecting;
            connectionPropertiesControl1.Enabled = !connecting;
            if (connecting)
            {
                this.Text = Global.GetString(typeof(ConnectionForm), "Connections - Connecting...");
                connectingSaveButtonEnabled = saveButton.Enabled;
                saveButton.Enabled = false;
                cancelButton.Text = Global.GetString(typeof(ConnectionForm), "Cancel");
            }
            else
            {
                this.Text = Global.GetString(typeof(ConnectionForm), "Connections");
                saveButton.Enabled = connectingSaveButtonEnabled;
            }
            // Reads focusedHierarchyNode.ConnectOptions, so a node must already be focused when
            // connecting starts or ends.
            connectButton.Enabled = CanConnect(focusedHierarchyNode.ConnectOptions);
        }

        private void connectionControl1_FocusChange(object sender, ConnectionControlSelectionArgs e)
        {
            focusedConnection = e.Connection;
            focusedHierarchyNode = e.HierarchyNode;
            RefreshUI();
        }


        private void connectionControl1_SelectionChange(object sender, ConnectionControlSelectionArgs e)
        {
            connectButton.Enabled = CanConnect(e.HierarchyNode.ConnectOptions);
        }
        
        /// <summary>
        /// Example: with two tree nodes selected, Selection.Count is 2 and the result is false,
        /// even for a connectable node.
        /// </summary>
        private bool CanConnect(ConnectMediator mediator)
        {
            return !connectingInProgress && mediator.CanConnect && connectionControl1.ConnectionTree.Selection.Count <= 1;
        }

        private void RefreshUI()
        {
            // No focused node or a group node shows the information panel and hides the editor and
            // its buttons.
            if ((focusedHierarchyNode == null) || focusedHierarchyNode.IsGroup)
            {
                informationPanel.Visible = true; 
                connectionPropertiesControl1.Visible = false;
                connectButton.Visible = false;
                saveButton.Visible = false;
                undoButton.Visible = false;
            }
            else
            {
                informationPanel.Visible = false;
                connectionPropertiesControl1.Visible = true;
                connectButton.Visible = true;
                saveButton.Visible = true;
                undoButton.Visible = true;
                // Save and Undo start disabled for the newly loaded node and are re-enabled by
                // OnPropertiesChangedHandler.
                saveButton.Enabled = false;
                undoButton.Enabled = false;
                if (focusedConnection == null)
                {
                    connectButton.Text = Global.GetString(typeof(ConnectionForm), "Connect");
                }
                else if (allowReconnect)
                {
                    connectButton.Text = Global.GetString(typeof(ConnectionForm), "Reconnect");
                }
                else
                {
                    connectButton.Text = Global.GetString(typeof(ConnectionForm), "Select");
                }
                connectButton.Enabled = CanConnect(focusedHierarchyNode.ConnectOptions);

                ConnectionFormStyle style;
                // A connected node opens the editor in the connected style and an unconnected one
                // in the disconnected style.
                if (focusedConnection == null)
                {
                    style = ConnectionFormStyle.PropertiesDisconnected;
                }
                else
                {
                    style = ConnectionFormStyle.PropertiesConnected;
                }
                connectionPropertiesControl1.AssignConnectOptions(focusedHierarchyNode, style);
            }
            Refresh();
            //update the left tree.
            if (Global.MainForm != null)
            {
                // If the connection manager tool window is open in the main form, it is also
                // refreshed so it shows the same state.
                Control ctl = Global.MainForm.FindOpenedToolWin(typeof(ConnectionManagerControl));
                if (ctl != null)
                {
                    ctl.Refresh();
                }
            }
        }


        private void ConnectionForm_Activated(object sender, EventArgs e)
        {
            // Any open modal form whose first child is a confirmation form is brought in front of
            // this dialog.
            foreach (Form ctl in Application.OpenForms)
            {
                if (ctl is BaseModalForm && ctl.Controls[0] is Quest.Toad.Gui.Confirmations.ConfirmationForm)
                {
                    ctl.BringToFront();
                }
            }

        }


        //control events

        private void connectButton_Click(object sender, EventArgs e)
        {
           
            CreateConnection();
            
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            // Discards the edits, and RefreshUI reloads the node's options and disables Save and
            // Undo again.
            connectionPropertiesControl1.CancelChanges();
            RefreshUI();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // While connecting, Cancel only asks the background connector to cancel and leaves the
            // dialog open; if no connector exists, nothing happens.
            if (connectingInProgress)
            {
                if (backgroundConnector != null)
                {
                    this.Text = Global.GetString(typeof(ConnectionForm), "Connections - Canceling the connection, please wait...");
                    backgroundConnector.Cancel();
                }
            }
            else
            {
                Close();
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Commits the edits, signals the hierarchy with the saved options, and then RefreshUI
            // resets the buttons for the node.
            saveButton.Enabled = false;
            connectionPropertiesControl1.SaveChanges();
            Global.ConnHierarchy.SignalModified(connectionPropertiesControl1.OriginalConnectOptions);
            RefreshUI();
        }

        private void ConnectionForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so the form sees Escape before the focused control; setting
            // DialogResult closes the modal dialog.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                if (connectingInProgress)
                {
                    cancelButton_Click(this, null);
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
        }

        private void ConnectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An OK close keeps the edits committed by CreateConnection. Any other close during a
            // connect turns into a cancel request and is blocked; otherwise pending edits are
            // discarded.
            if (this.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                if (connectingInProgress)
                {
                    cancelButton_Click(this, null);
                    e.Cancel = true;
                }
                else
                {
                    connectionPropertiesControl1.CancelChanges();
                }
            }
        }

        #region IConnectionEventSink Members

        void IConnectionEventSink.ConnectionCreatedHandler(Object sender, Quest.Toad.Notification.ConnectionEventArgs e)
        {
            // A new connection that is not an auto connection closes the dialog with OK, but only
            // while reconnecting is allowed.
            if (!Global.ConnHierarchy.IsAutoConnection((Connection) e.Connection) && allowReconnect)
            {
                //In the VSI we are depending on this connection is added event here to select the connection and close the form.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// The remaining connection notifications need no reaction from this dialog.
        /// </summary>
        void IConnectionEventSink.ConnectionChangedHandler(Object sender, Quest.Toad.Notification.ConnectionEventArgs e)
        {
        }

        void IConnectionEventSink.ConnectionClosingHandler(Object sender, Quest.Toad.Notification.ConnectionClosingEventArgs e)
        {
        }

        void IConnectionEventSink.ConnectionClosedHandler(Object sender, Quest.Toad.Notification.ConnectionEventArgs e)
        {
        }

        void IConnectionEventSink.ReleaseConnectionLocksHandler(Object sender, Quest.Toad.Notification.ConnectionEventArgs e)
        {
        }

        #endregion

        private void ConnectionForm_Resize(object sender, EventArgs e)
        {
            // Keeps the information panel vertically centred; example: client height 500 and panel
            // height 100 give Top = 200.
            informationPanel.Top = (this.ClientSize.Height - informationPanel.Height) / 2;
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            //shows a new connection properties form with the options the same as the selected connection
            TreeListNode tln = connectionControl1.TrueActiveNode;
            if (tln != null)
            {
                Node node = tln.Tag as Node;
                if (node != null)
                {
                    // The new mediator has the same type as the active node's options, so the new
                    // connection starts with the same provider.
                    ConnectMediator cm = ConnectMediator.CreateInstance(node.ConnectOptions.GetType());
                    // A group node passes GroupPathFull and a connection node passes GroupPath as
                    // the new connection's group path.
                    if (node.IsGroup)
                    {
                        cm.GroupPath = node.GroupPathFull;
                    }
                    else
                    {
                        cm.GroupPath = node.GroupPath;
                    }
                    ConnectionPropertiesForm.ShowDialog(cm, ConnectionFormStyle.NewConnection);

                    return;
                }
            }
            // Without an active node that has a Node tag, the plain new connection dialog is
            // shown.
            ConnectionPropertiesForm.ShowDialog();
        }


    }
}
