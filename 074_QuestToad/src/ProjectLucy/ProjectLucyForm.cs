/*
 * Drives a document page that shows every connection from the global connection hierarchy in a
 * tree, where the user edits automatic upload schedules per connection, runs an immediate collect
 * and upload, and opens online reports. Edits go only to m_tempConfig, a dictionary of cloned
 * configurations keyed by ProjectLucySettings.GetKey. The tree cells are rewritten from it, and
 * SetIsModified compares it with the saved settings to set IsModified and enable the Apply and
 * Cancel buttons. Apply turns each differing key into a SetUpOperationInfo for a ProgressDialog;
 * Cancel, or a finished apply, rebuilds the tree and discards the working copies. RunProjectLucy
 * must call Init after creating the form: Init checks the user token, fills the tree and points
 * the static refresh hook at this form.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Quest.Toad.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.Grouping;
using Quest.Toad.WebBrowser;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Editor;

#endregion


namespace Quest.Toad.ProjectLucy
{
    public partial class ProjectLucyForm : ActionDocument, IEditControlEx
    {

        #region Constructors

        public ProjectLucyForm()
        {
            // The help provider calls below set values for the form after InitializeComponent has
            // set them, so they replace the designer values.
            InitializeComponent();
            helpTopicProvider.SetHelpFile(this, "toad.chm");
            helpTopicProvider.SetHelpTopic(this, "1143"); // Href_ProjectLucy
            // The bonus skins are registered before the split container is set to the "Seven"
            // skin, which is taken from them.
            BonusSkins.Register();
            splitContainerHideHeader.LookAndFeel.SetStyle(LookAndFeelStyle.Skin, false, false, "Seven"); // Use 'Seven' theme
            splitContainerHideHeader.Panel1.UseDisabledStatePainter = false;
            splitContainerHideHeader.Panel2.UseDisabledStatePainter = false;
            // The style is applied once now and again on each global look-and-feel change, so the
            // background colors follow skin switches.
            ApplyStyle(this, EventArgs.Empty);
            UserLookAndFeel.Default.StyleChanged += ApplyStyle;
            // Both persisted view options are restored before any tree data is loaded; the
            // checkbox's CheckedChanged writes the same value straight back to the settings.
            cbOpenInToad.Checked = ProjectLucySettings.Instance.OpenReportsInToad;
            splitContainerHideHeader.Collapsed = ProjectLucySettings.Instance.InfoPanelCollapsed;
            // The designer's fixed English items are replaced, so each item's Value is a DayOfWeek
            // that SetListCheckedItems and GetListCheckedItems can look up and cast.
            checkedListWeekDays.Items.Clear();
            foreach (DayOfWeek day in ProjectLucyConfiguration.GetWeekDays())
            {
                // Item text is the current culture's day name, while the stored value stays the
                // culture-neutral DayOfWeek.
                checkedListWeekDays.Items.Add(day, CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day), CheckState.Checked, true);
            }
            checkedListHours.Items.Clear();
            // Builds 24 hour items, 0 through 23. Each Value is a DateTime on the same fixed day,
            // so hour 13 is DateTime.MinValue plus one day plus 13 hours. The schedules stored in
            // UploadPeriodicityDayTimes must use these exact values for the lookup in
            // SetListCheckedItems to find them.
            for (int hour = 0; hour < 24; hour++)
            {
                DateTime dateTime = DateTime.MinValue.AddDays(1).AddHours(hour);
                // The text is the culture's short time plus trailing spaces, for example "1:00 PM"
                // followed by the padding.
                checkedListHours.Items.Add(dateTime, dateTime.ToShortTimeString() + "       ", CheckState.Checked, true);
            }
            picConfigurationHint.Image = Global.ImageList.Images[(int)GlobalImageID.Info];
        }

        #endregion

        private void ApplyStyle(object sender, EventArgs e)
        {
            // One color is assigned to the form, the split container, the popup, its close button
            // and its hint image. The tree's Enabled state decides it: Window when enabled,
            // Control otherwise. This is why the method runs again each time a slider opens or
            // closes.
            picConfigurationHint.BackColor = btnClose.BackColor = popupContainerConfig.BackColor = splitContainerHideHeader.BackColor = BackColor = GetBackColor(treeListConnections.Enabled);
        }


#region IDocument implementation

        public override string Caption
        {
            // The caption is fixed, and the setter discards whatever it is given.
            get
            {
                return "Project Lucy";
            }
            set
            {
                // Ignore
            }
        }

        public override string DocumentCaption()
        {
            return Caption;
        }

        public override string DocumentTitle()
        {
            return Caption;
        }

        public override string DocumentHint()
        {
            // The hint is the fixed caption followed by a localized suffix.
            return Caption + Global.GetString(typeof(ProjectLucyForm), " - Performance Analytics");
        }

        public override string DocumentPreview()
        {
            // Text appears only while working-copy edits differ from the saved settings; otherwise
            // the preview is an empty string.
            if (!IsModified)
            {
                return "";
            }
            return Global.GetString(typeof(ProjectLucyForm), "Configuration changes not applied");
        }


        public override IConnection Connection
        {
            // The getter always returns null and the setter only forwards to the base. Together
            // with CanHandle returning false, this keeps the page from being tied to any one
            // connection.
            get
            {
                return null;
            }
            set
            {
                base.Connection = value;
            }
        }


        public override bool CanHandle(IConnection connection)
        {
            return false;
        }

        public override bool CanClose
        {
            get
            {
                // With no pending edits the form closes without asking. If the user answers Yes,
                // IsModified is cleared and the edits are dropped, so the getter returns true. Any
                // other answer keeps IsModified set, and closing is refused.
                if (IsModified)
                {
                    string text = Global.GetString(typeof(ProjectLucyForm), "Project Lucy configuration changes were not applied, exit without applying them?");
                    DialogResult result = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Question, Global.GetString(typeof(ProjectLucyForm), "Changes Not Applied"), text);
                    if (result == DialogResult.Yes)
                    {
                        IsModified = false;
                    }
                }
                return !IsModified;
            }
        }


        public bool DoFileSaveEx()
        {
            // Saving is treated the same as a close check, so it returns the result of the same
            // confirmation prompt.
            return CanClose;
        }


        public bool Recyclable
        {
            get { return false; }
        }


        public string PreferredExtension
        {
            get
            {
                return "";
            }
        }


        public string SuggestedFileName
        {
            get
            {
                return "";
            }
        }

        #endregion

        public static void RefreshData()
        {
            // DoRefreshData is static and stays null until some form has run Init. The last form
            // to run Init is the one refreshed, so calling this earlier does nothing.
            if (DoRefreshData != null)
            {
                DoRefreshData();
            }
        }

        public static void RunProjectLucy(ActionEntry entry)
        {
            // CreateDocument builds the form from the action entry; Init must follow it to load
            // the token and the tree.
            ProjectLucyForm pl = (ProjectLucyForm)DocumentForm.CreateDocument(entry);
            pl.Init();
        }

        private void Init()
        {
            // A token counts as present only when it is exactly 32 characters long. For example, a
            // pasted 33-character value with a trailing space still opens the token dialog.
            if (string.IsNullOrEmpty(ProjectLucySettings.Instance.UserToken) || ProjectLucySettings.Instance.UserToken.Length != 32)
            {
                UserTokenDialog utd = new UserTokenDialog();
                // The dialog is held by the slider and knows its slider, so it can close itself.
                // Because the close button is hidden, the dialog's own action is the only way out.
                Slider slider = new Slider(this, utd);
                utd.Slider = slider;
                slider.Text = Global.GetString(typeof(ProjectLucyForm), "Specify User Token");
                slider.ShowCloseButton = false;
                slider.Closed += UserTokenDialogClosed;
                slider.Open();
                ApplyStyle(this, EventArgs.Empty);
            }
            else
            {
                txtToken.Text = ProjectLucySettings.Instance.UserToken;
            }

            // The tree is built whether or not a token exists yet; txtToken_TextChanged is what
            // enables or disables it.
            RebuildTree();
            // From here on, a static RefreshData call from elsewhere rebuilds this form's tree.
            DoRefreshData = RefreshConnectionsTree;

            treeListConnections.Focus();
        }

        private void UserTokenDialogClosed(object sender, EventArgs e)
        {
            ApplyStyle(this, EventArgs.Empty);
            // Reloads whatever token the settings now hold and saves it. Setting the text raises
            // TextChanged, which enables the panels when it is 32 characters long. The buttons are
            // disabled because the tree has no edits at this point.
            txtToken.Text = ProjectLucySettings.Instance.UserToken;
            ProjectLucySettings.Instance.Save();
            btnApplyChamges.Enabled = btnCancelChanges.Enabled = false;
        }


        private void txtToken_Enter(object sender, EventArgs e)
        {
            // Entering the box swaps the italic placeholder for the real token so it can be read
            // or edited.
            txtToken.Text = ProjectLucySettings.Instance.UserToken;
            txtToken.Font = new Font(txtToken.Font, FontStyle.Regular);
        }


        private void txtToken_Leave(object sender, EventArgs e)
        {
            // Whatever the box holds is stored and saved at once, an empty value included.
            ProjectLucySettings.Instance.UserToken = txtToken.Text;
            ProjectLucySettings.Instance.Save();

            if (!string.IsNullOrWhiteSpace(txtToken.Text))
            {
                // The handler is detached while the placeholder is shown, so the placeholder's
                // length, which is not 32, does not disable the panels.
                txtToken.TextChanged -= txtToken_TextChanged;
                txtToken.Text = Global.GetString(typeof(ProjectLucyForm), "[Click to view or modify User Token]");
                txtToken.TextChanged += txtToken_TextChanged;
                txtToken.Font = new Font(txtToken.Font, FontStyle.Italic);
            }
        }

        private void txtToken_TextChanged(object sender, EventArgs e)
        {
            // Only a length of exactly 32 counts. For example, 31 characters disables everything
            // below the token box in the top panel except the profile link, and the whole tree
            // panel.
            var tokenSpecified = txtToken.Text == null ? false : txtToken.Text.Length == 32;
            foreach (Control control in splitContainerHideHeader.Panel1.Controls)
            {
                // Selects controls by position: only those whose top edge lies below the token box
                // are switched.
                if (control.Top > txtToken.Bottom && control != hyperLinkProfilePage)
                {
                    control.Enabled = tokenSpecified;
                }
            }
            splitContainerHideHeader.Panel2.Enabled = tokenSpecified;
        }


        private void hyperLinkProfilePage_OpenLink(object sender, OpenLinkEventArgs e)
        {
            // The link editor opens the address put into EditValue here, rather than its displayed
            // text.
            e.EditValue = "https://www.perfanalytics.example/Account/Settings";
        }

        private void hyperLinkViewScript_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            ShowDialogWithDataCollectingScript(false);
        }

        public static void ShowDialogWithDataCollectingScript(bool forJob)
        {
            // Builds a modeless, sizable 800 by 600 window holding a read-only editor filling it.
            BaseDialogForm script = new BaseDialogForm();
            script.StartPosition = FormStartPosition.CenterParent;
            script.Size = new Size(800, 600);
            script.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            script.Text = Global.GetString(typeof(ProjectLucyForm), "Data Collecting Script");
            EditorControl editor = new EditorControl();
            editor.Dock = DockStyle.Fill;
            editor.ReadOnly = true;
            script.Controls.Add(editor);
            script.Show();
        }


        private void RebuildTree()
        {
            // A new dictionary drops all working copies. SetValues then reseeds each key from the
            // saved settings, so this is also how pending edits are discarded.
            m_tempConfig = new Dictionary<string, ProjectLucyConfiguration>();
            // Unbound load mode wraps the clear and refill so the tree processes the new nodes as
            // one batch.
            treeListConnections.BeginUnboundLoad();
            treeListConnections.Nodes.Clear();
            FillConnectionTree(treeListConnections, Global.ConnHierarchy.Root, null, SetValues);
            treeListConnections.ExpandAll();
            treeListConnections.EndUnboundLoad();
            // A fresh tree matches the saved settings, so the modified flag and both buttons are
            // reset together.
            IsModified = btnApplyChamges.Enabled = btnCancelChanges.Enabled = false;
        }


        private void RefreshConnectionsTree()
        {
            // The refresh can be requested from another thread; it is queued to the UI thread, and
            // the queued call repeats the check and then rebuilds.
            if (Global.InvokeRequired)
            {
                Global.BeginInvoke(new Action(RefreshConnectionsTree));
                return;
            }

            // Exceptions during the rebuild are swallowed, so a failed refresh leaves whatever the
            // tree held.
            try
            {
                // Built again from the hierarchy, so a connection made since is listed; each row
                // shows its working copy, so pending edits stay.
                treeListConnections.BeginUnboundLoad();
                treeListConnections.Nodes.Clear();
                FillConnectionTree(treeListConnections, Global.ConnHierarchy.Root, null, SetValues);
                treeListConnections.ExpandAll();
                treeListConnections.EndUnboundLoad();
            }
            catch
            {
                //ignore
            }
        }


        private void SetValues(TreeListNode treeNode, ConnectMediator mediator)
        {
            ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(mediator);
            string key = ProjectLucySettings.GetKey(mediator);
            // Each key is cloned only once per rebuild. Rows that share a key show and edit the
            // same working copy, and later refreshes show edits not yet applied.
            if (!m_tempConfig.ContainsKey(key))
            {
                m_tempConfig[key] = settings.Configuration.Clone();
            }
            treeNode[autoUploadCol] = m_tempConfig[key].AutoUpload;
            treeNode[configCol] = FormatConfigurationDisplayText(m_tempConfig[key]);
            // Last upload and the Reports link come from the saved settings, not the working copy,
            // since uploads are not part of the editable configuration.
            treeNode[lastUploadCol] = FormatLastUploadDisplayText(settings);
            treeNode[reportsCol] = settings.LastUpload > DateTime.MinValue ? Global.GetString(typeof(ProjectLucyForm), "Open") : "";
        }


        private ProjectLucyConfiguration GetTempConfig(TreeListNode treeNode)
        {
            Node node = (Node)treeNode.Tag;
            if (node is ConnGroupNode)
            {
                return null;
            }
            // Assumes the key was seeded by SetValues. An unseeded key throws
            // KeyNotFoundException. Group nodes return null.
            return m_tempConfig[ProjectLucySettings.GetKey(node.ConnectOptions)];
        }

        internal static void FillConnectionTree(DevExpress.XtraTreeList.TreeList treeList, ConnListNode parentNode, TreeListNode parentTreeNode, Action<TreeListNode, ConnectMediator> setValues)
        {
            // Walks the hierarchy depth first: each child gets a row under parentTreeNode, and
            // child lists recurse with that row as parent, so the tree mirrors the hierarchy's
            // nesting and order.
            for (int i = 0; i < parentNode.ChildCount; i++)
            {
                Node childNode = parentNode.Child(i);
                TreeListNode treeNode = treeList.AppendNode(null, parentTreeNode);
                treeNode.Tag = childNode;
                // Only non-group nodes look up a Connection; groups pass null to NodeImage.
                Connection connection = childNode.IsGroup ? null : ConnectionHierarchy.FindConnection(childNode);
                ConnectionControl.NodeImage(treeNode, connection);
                // Column 0 holds the name for any tree passed in, so this static method serves
                // other tree lists with the same first column.
                treeNode.SetValue(treeList.Columns[0], childNode.Name);

                // The callback fills the remaining cells. It runs for every row, group rows
                // included, using the node's ConnectOptions.
                setValues(treeNode, childNode.ConnectOptions);

                ConnListNode childListNode = childNode as ConnListNode;
                if (childListNode != null)
                {
                    FillConnectionTree(treeList, childListNode, treeNode, setValues);
                }
            }
        }


        private void treeListConnections_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            ConnectionControl.DrawConnectionCategory(treeListConnections, e);
        }


        private void treeListConnections_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Rows with an odd index, as GetNodeIndex reports it, are overpainted with the striped
            // color before the cell content is drawn.
            ConnectionControl.PaintOutBackgroudForGroupNodes(e);
            if (IsEvenNode(treeListConnections, e.Node))
            {
                e.Graphics.FillRectangle(new SolidBrush(GetEvenRowBackColor(treeListConnections)), e.Bounds);
            }

            Node node = (Node)e.Node.Tag;
            if (!(node is ConnGroupNode))
            {
                // The check mark is drawn from the saved configuration read through GetSettings,
                // not from the cell value or the working copy.
                ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(node.ConnectOptions);
                if (e.Column == autoUploadCol && settings.Configuration.AutoUpload)
                {
                    Image keepAliveImage = Global.ImageList.Images[(int)GlobalImageID.Check];
                    // The image sits 5 pixels in from the cell's left edge and is centered
                    // vertically. For example, a 20-pixel cell with a 16-pixel image places it 2
                    // pixels down.
                    e.Graphics.DrawImageUnscaled(keepAliveImage, e.Bounds.X + 5, e.Bounds.Y + (e.Bounds.Height - keepAliveImage.Height) / 2);
                }
            }
        }


        private void treeListConnections_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            TreeListHitInfo info = treeListConnections.CalcHitInfo(e.Location);
            // The column is read-only to the editor (AllowEdit is false), so this handler does all
            // toggling itself.
            if (info.Column != autoUploadCol)
            {
                // We allow checking/unchecking only for the Auto Upload column
                return;
            }

            // The steps run in order: toggle the cell or column values, copy them into the working
            // copies, rewrite every row from the working copies so the Configuration text follows,
            // and finally recompute the modified state.
            treeListConnections.BeginUpdate();
            ToggleCheckBoxColumn(treeListConnections, e.Location, info);
            // A header click has already flipped every row, so all rows are copied. A cell click
            // copies only its own row. For any other hit, ToggleCheckBoxColumn changed nothing,
            // and the rows are only redrawn.
            if (info.HitInfoType == HitInfoType.Column)
            {
                treeListConnections.NodesIterator.DoOperation(HandleCheckChanged);
            }
            else if (info.HitInfoType == HitInfoType.Cell)
            {
                HandleCheckChanged(info.Node);
            }
            treeListConnections.NodesIterator.DoOperation(HandleNodeChanged);
            treeListConnections.EndUpdate();
            SetIsModified();
        }


        internal static bool? ToggleCheckBoxColumn(DevExpress.XtraTreeList.TreeList treeList, Point location, TreeListHitInfo hitInfo)
        {
            // A header click uses the value of the first row, descending through groups to their
            // first child, as the shared state. Every row is set to its inverse: if that first
            // connection is checked, the whole column becomes unchecked.
            if (hitInfo.HitInfoType == HitInfoType.Column)
            {
                // Nodes[0] requires the tree to have at least one row.
                var node = treeList.Nodes[0];
                while (node.Tag is ConnGroupNode && node.Nodes.Count > 0)
                {
                    node = node.Nodes[0];
                }
                bool isChecked = (bool)node[hitInfo.Column];
                treeList.NodesIterator.DoOperation((node2) => node2[hitInfo.Column] = !isChecked);
                return !isChecked;
            }
            else
            {
                return ToggleCheckBox(treeList, location, hitInfo);
            }
        }


        /// <summary>
        /// Returns the new checked value, or null when the click missed a checkbox glyph, so the
        /// caller can tell a real toggle apart.
        /// </summary>
        private static bool? ToggleCheckBox(DevExpress.XtraTreeList.TreeList treeList, Point location, TreeListHitInfo hitInfo)
        {
            // Allow check/uncheck only when a cell's checkbox is clicked
            if (hitInfo.HitInfoType != HitInfoType.Cell)
            {
                return null;
            }

            DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo = treeList.ViewInfo.GetRowInfoByPoint(location);
            if (rowInfo == null)
            {
                return null;
            }
            DevExpress.XtraTreeList.ViewInfo.CellInfo ci = rowInfo[hitInfo.Column];
            if (ci == null)
            {
                return null;
            }
            CheckEditViewInfo ee = ci.EditorViewInfo as CheckEditViewInfo;
            if (ee == null)
            {
                return null;
            }
            // Only a click inside the painted check glyph counts, not anywhere in the cell.
            Rectangle rect = ee.CheckInfo.GlyphRect;

            // adding some "padding" pixels to the checkbox itself
            rect.Inflate(2, 2);

            if (!rect.Contains(location))
            {
                return null;
            }

            // The cell value is flipped directly; the working copy is updated afterwards by
            // HandleCheckChanged.
            bool isChecked = (bool)hitInfo.Node[hitInfo.Column];
            hitInfo.Node[hitInfo.Column] = !isChecked;
            return !isChecked;
        }


        private void HandleCheckChanged(TreeListNode treeNode)
        {
            if (treeNode.Tag is ConnGroupNode)
            {
                return;
            }

            // The cell value is written into the shared working copy, so every row with the same
            // key picks it up on the next HandleNodeChanged pass.
            ProjectLucyConfiguration settings = GetTempConfig(treeNode);
            settings.AutoUpload = (bool)treeNode[autoUploadCol];
        }


        private void treeListConnections_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node.Tag is ConnGroupNode)
            {
                return;
            }
            // While displayed, the Configuration cell is a link only when upload is on, and the
            // Reports cell is a link only when it has text, which means after a first upload.
            if (e.Column == configCol && IsUploadChecked(e.Node))
            {
                e.RepositoryItem = repLinkConfig;
            }
            else if (e.Column == reportsCol && !string.IsNullOrEmpty((string)e.Node[e.Column]))
            {
                e.RepositoryItem = repLinkReport;
            }
        }


        private void treeListConnections_CustomNodeCellEditForEditing(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node.Tag is ConnGroupNode)
            {
                return;
            }
            // For editing, the Configuration cell of a checked row opens the schedule popup
            // instead of the display link.
            if (e.Column == configCol && IsUploadChecked(e.Node))
            {
                e.RepositoryItem = repPopupContainerEditConfig;
            }
        }


        private void treeListConnections_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each applicable rule cancels the editor: group rows, Configuration while upload is
            // off, and Reports before the first upload.
            Node node = (Node)treeListConnections.FocusedNode.Tag;
            if (node is ConnGroupNode)
            {
                e.Cancel = true;
            }
            if (treeListConnections.FocusedColumn == configCol && !IsUploadChecked(treeListConnections.FocusedNode))
            {
                e.Cancel = true;
            }
            if (treeListConnections.FocusedColumn == reportsCol && ProjectLucySettings.GetSettings(node.ConnectOptions).LastUpload <= DateTime.MinValue)
            {
                e.Cancel = true;
            }

            // On striped rows, the editor being shown gets the striped color and the other one
            // gets the plain row color, so an open editor does not break the striping.
            if (IsEvenNode(treeListConnections, treeListConnections.FocusedNode))
            {
                if (treeListConnections.FocusedColumn == configCol)
                {
                    repPopupContainerEditConfig.Appearance.BackColor = GetEvenRowBackColor(treeListConnections);
                }
                else
                {
                    repPopupContainerEditConfig.Appearance.BackColor = treeListConnections.ViewInfo.PaintAppearance.Row.BackColor;
                }
                if (treeListConnections.FocusedColumn == reportsCol)
                {
                    repLinkReport.Appearance.BackColor = GetEvenRowBackColor(treeListConnections);
                }
                else
                {
                    repLinkReport.Appearance.BackColor = treeListConnections.ViewInfo.PaintAppearance.Row.BackColor;
                }
            }
        }


        private bool IsUploadChecked(TreeListNode treeNode)
        {
            return (bool)treeNode[autoUploadCol];
        }


        private void repPopupContainerEditConfig_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before the popup opens, both lists are set from the focused row's working copy.
            ProjectLucyConfiguration settings = GetTempConfig(treeListConnections.FocusedNode);
            SetListCheckedItems(checkedListWeekDays, settings.UploadPeriodicityWeekDays);
            SetListCheckedItems(checkedListHours, settings.UploadPeriodicityDayTimes);
        }

        private static void SetListCheckedItems<T>(CheckedListBoxControl cmb, List<T> list)
        {
            // An empty list means no restriction: every item is checked. Otherwise all items are
            // unchecked and then only the listed values are checked. For example, a list of
            // [Monday, Friday] leaves two items checked.
            foreach (CheckedListBoxItem item in cmb.Items)
            {
                item.CheckState = list.Count == 0 ? CheckState.Checked : CheckState.Unchecked;
            }
            foreach (T value in list)
            {
                // The item is looked up by its value, so every stored value must equal one of the
                // values the constructor gave the items.
                cmb.Items[value].CheckState = CheckState.Checked;
            }
        }


        private void repPopupContainerEditConfig_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            // Do not allow un-setting all items
            if (checkedListWeekDays.CheckedItemsCount == 0 || checkedListHours.CheckedItemsCount == 0)
            {
                return;
            }

            ProjectLucyConfiguration settings = GetTempConfig(treeListConnections.FocusedNode);
            settings.UploadPeriodicityWeekDays = GetListCheckedItems<DayOfWeek>(checkedListWeekDays);
            settings.UploadPeriodicityDayTimes = GetListCheckedItems<DateTime>(checkedListHours);
            // Every row is redrawn, not only the focused one, because rows sharing the key show
            // the same working copy.
            RefreshAllNodes();
            SetIsModified();
            // The editor is closed so the cell goes back to its display link.
            treeListConnections.CloseEditor();
        }

        private static List<T> GetListCheckedItems<T>(CheckedListBoxControl checkedList)
        {
            List<T> list = new List<T>();
            foreach (CheckedListBoxItem item in checkedList.Items)
            {
                if (item.CheckState == CheckState.Checked)
                {
                    // The cast needs T to match the values the constructor stored: DayOfWeek for
                    // days and DateTime for hours.
                    list.Add((T)item.Value);
                }
            }
            return list;
        }


        private void btnClose_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Closes the in-place editor, and the schedule popup with it.
            treeListConnections.CloseEditor();
        }


        private void RefreshAllNodes()
        {
            treeListConnections.BeginUpdate();
            treeListConnections.NodesIterator.DoOperation(HandleNodeChanged);
            treeListConnections.EndUpdate();
        }


        private void HandleNodeChanged(TreeListNode treeNode)
        {
            if (treeNode.Tag is ConnGroupNode)
            {
                return;
            }

            // Both the check cell and the summary text are rewritten from the working copy, then
            // the row is repainted.
            ProjectLucyConfiguration settings = GetTempConfig(treeNode);
            treeNode[autoUploadCol] = settings.AutoUpload;
            treeNode[configCol] = FormatConfigurationDisplayText(settings);
            treeListConnections.RefreshNode(treeNode);
        }


        private void repLinkReport_OpenLink(object sender, OpenLinkEventArgs e)
        {
            Node node = (Node)treeListConnections.FocusedNode.Tag;
            // The page address is built with the chosen mode. In-app mode opens it in BrowserForm
            // and returns, leaving EditValue unchanged. Otherwise the address is handed to the
            // link editor through EditValue.
            string href = ProjectLucyController.ProjectLucyInstancePage(node.ConnectOptions, cbOpenInToad.Checked);

            if (cbOpenInToad.Checked)
            {
                BrowserForm.Open(href);
                return;
            }

            e.EditValue = href;
        }


        private void cbOpenInToad_CheckedChanged(object sender, EventArgs e)
        {
            ProjectLucySettings.Instance.OpenReportsInToad = cbOpenInToad.Checked;
        }


        private void lblSetConfigurationForServers_OpenLink(object sender, OpenLinkEventArgs e)
        {
            // The dialog is kept in a field so SelectServersDialogClosed can read NodesToSet after
            // the slider closes.
            m_selectServersDialog = new SelectServersDialog();
            Slider slider = new Slider(this, m_selectServersDialog);
            m_selectServersDialog.Slider = slider;
            slider.Text = Global.GetString(typeof(ProjectLucyForm), "Select Servers to Set Configuration");
            slider.Closed += SelectServersDialogClosed;
            slider.Open();
            ApplyStyle(this, EventArgs.Empty);
        }

        private void SelectServersDialogClosed(object sender, EventArgs e)
        {
            ApplyStyle(this, EventArgs.Empty);

            // Set configuration for all selected servers
            ProjectLucyConfiguration settings = GetTempConfig(treeListConnections.FocusedNode);
            if (settings != null)
            foreach (Node node in m_selectServersDialog.NodesToSet)
            {
                // Each selected server gets its own clone, so a later edit to one of them does not
                // change the others or the source.
                m_tempConfig[ProjectLucySettings.GetKey(node.ConnectOptions)] = settings.Clone();
            }

            RefreshAllNodes();
            SetIsModified();
            treeListConnections.Focus();
            // The field is cleared so a stale dialog is not reused next time.
            m_selectServersDialog = null;
        }

        private void SetIsModified()
        {
            // The flag is reset and then OR-ed over every connection row, so a single difference
            // is enough to mark the page modified.
            m_hasDifferences = false;
            treeListConnections.NodesIterator.DoOperation(CheckIsModified);
            IsModified = btnApplyChamges.Enabled = btnCancelChanges.Enabled = m_hasDifferences;
        }

        private void CheckIsModified(TreeListNode treeNode)
        {
            if (treeNode.Tag is ConnGroupNode)
            {
                return;
            }

            Node node = (Node)treeNode.Tag;
            string key = ProjectLucySettings.GetKey(node.ConnectOptions);
            // The direct dictionary index expects every key in the tree to already have saved
            // settings there.
            ProjectLucyServerSettings settings = (ProjectLucyServerSettings)ProjectLucySettings.Instance.ServersSettingsDic[key];
            // A difference in any setting IsSame compares counts as a change, including AutoUpload
            // alone.
            m_hasDifferences |= !m_tempConfig[key].IsSame(settings.Configuration);
        }

        private void btnApplyChamges_Click(object sender, EventArgs e)
        {
            // The dialog is kept in a field so SetUpDialogClosed can check OperationsEnded after
            // the slider closes.
            m_progressDialog = new ProgressDialog();
            Slider slider = new Slider(this, m_progressDialog);
            m_progressDialog.Slider = slider;
            slider.Text = Global.GetString(typeof(ProjectLucyForm), "Ready to Set Up Automatic Upload for Next Servers");
            slider.Closed += SetUpDialogClosed;
            slider.Open();
            ApplyStyle(this, EventArgs.Empty);

            // Collects info about what is required to do for setting up for specified servers
            m_operationInfoDic = new Dictionary<string, SetUpOperationInfo>();
            treeListConnections.NodesIterator.DoOperation(GetNodeChanges);
            m_progressDialog.RunSetUp(m_operationInfoDic);
        }


        private void SetUpDialogClosed(object sender, EventArgs e)
        {
            ApplyStyle(this, EventArgs.Empty);
            // Only a finished run rebuilds the tree from the now-saved settings. Otherwise the
            // working copies stay, so the user can retry or cancel.
            if (m_progressDialog.OperationsEnded)
            {
                RebuildTree();
            }
            treeListConnections.Focus();
            m_progressDialog = null;
        }


        private void GetNodeChanges(TreeListNode treeNode)
        {
            if (treeNode.Tag is ConnGroupNode)
            {
                return;
            }

            Node node = (Node)treeNode.Tag;
            string key = ProjectLucySettings.GetKey(node.ConnectOptions);
            ProjectLucyServerSettings initialSettings = ProjectLucySettings.GetSettings(node.ConnectOptions);
            ProjectLucyConfiguration initialConfig = initialSettings.Configuration;
            ProjectLucyConfiguration newConfig = m_tempConfig[key];

            // Unchanged keys get no entry. When rows share a changed key, the first row creates
            // the operation and the others are added to its Nodes, so the setup runs once per key.
            if (!newConfig.IsSame(initialConfig))
            {
                if (!m_operationInfoDic.ContainsKey(key))
                {
                    SetUpAction action;
                    bool initialEnable = initialConfig.AutoUpload;
                    bool newOneEnabled = newConfig.AutoUpload;
                    // A second comparison is used to decide whether the schedule itself changed,
                    // as distinct from AutoUpload.
                    bool settingsChanged = !newConfig.IsUploadConfigSame(initialConfig);
                    action = GetSetUpAction(initialEnable, newOneEnabled, settingsChanged);
                    SetUpOperationInfo info = new SetUpOperationInfo(node, action, initialSettings, newConfig);
                    m_operationInfoDic.Add(key, info);
                }
                else
                {
                    m_operationInfoDic[key].Nodes.Add(node);
                }
            }
        }

        private SetUpAction GetSetUpAction(bool initialEnable, bool newOneEnabled, bool settingsChanged)
        {
            // Maps the change to an action: off to on gives Start, on to off gives Stop, and an
            // unchanged state gives Alter when the schedule changed, otherwise None.
            if (!initialEnable && newOneEnabled)
            {
                // "off" ->  "ON"
                return SetUpAction.Start;
            }
            else if (initialEnable && !newOneEnabled)
            {
                // "ON" ->  "off"
                return SetUpAction.Stop;
            }
            else
            {
                // state not changed -> alter only when settings were changed
                if (settingsChanged)
                {
                    return SetUpAction.Alter;
                }
                else
                {
                    return SetUpAction.None;
                }
            }
        }


        private void btnCancelChanges_Click(object sender, EventArgs e)
        {
            // Rebuilding reseeds every working copy from the saved settings, which discards all
            // edits.
            RebuildTree();
        }


        private void btnCollectAndUpload_Click(object sender, EventArgs e)
        {
            CollectAndUploadNowDialog d = new CollectAndUploadNowDialog();
            Slider slider = new Slider(this, d);
            slider.Text = Global.GetString(typeof(ProjectLucyForm), "Select Servers for which to Collect and Upload Data");
            slider.Closed += slider_Closed;
            slider.Open();
            ApplyStyle(this, EventArgs.Empty);
        }

        private void slider_Closed(object sender, EventArgs e)
        {
            ApplyStyle(this, EventArgs.Empty);
            treeListConnections.BeginUpdate();
            // After the dialog closes, the upload columns are reread from the saved settings. Rows
            // still without an upload are left as they were.
            treeListConnections.NodesIterator.DoOperation(SetLastUploadDate);
            treeListConnections.EndUpdate();
            treeListConnections.Focus();
        }

        private void SetLastUploadDate(TreeListNode treeNode)
        {
            Node node = (Node)treeNode.Tag;
            if (node is ConnGroupNode)
            {
                return;
            }
            ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(node.ConnectOptions);
            if (settings.LastUpload > DateTime.MinValue)
            {
                treeNode[lastUploadCol] = FormatLastUploadDisplayText(settings);
                treeNode[reportsCol] = Global.GetString(typeof(ProjectLucyForm), "Open");
            }
        }


        private void toolTipControllerCellInfo_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            TreeListHitInfo hitInfo = treeListConnections.CalcHitInfo(e.ControlMousePosition);
            // A tip is offered only for a Reports cell of a connection that has never uploaded,
            // which is where the link is hidden.
            if (hitInfo == null || hitInfo.HitInfoType != HitInfoType.Cell || hitInfo.Column != reportsCol)
            {
                return;
            }
            Node node = (Node)hitInfo.Node.Tag;
            if (node is ConnGroupNode)
            {
                return;
            }

            ProjectLucyServerSettings settings = ProjectLucySettings.GetSettings(node.ConnectOptions);
            if (settings.LastUpload <= DateTime.MinValue)
            {
                string tipText = Global.GetString(typeof(ProjectLucyForm), "Link to the online report for this server will become available ones the first data is uploaded");
                // The tip object is keyed on the node and column, so moving to another cell counts
                // as a new tip.
                e.Info = new ToolTipControlInfo(new { node, column = hitInfo.Column }, tipText);
            }
        }


        private void linkAutoUploadHint_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            // The long hint text comes from the link's own resource tooltip and is shown through
            // the hint controller, which keeps it up for a very long time.
            toolTipControllerHint.ShowHint(linkAutoUploadHint.ToolTip);
        }


        private void splitContainerHideHeader_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse down on the split container flips the info panel, and the new state is saved
            // right away.
            splitContainerHideHeader.Collapsed = !splitContainerHideHeader.Collapsed;
            ProjectLucySettings.Instance.InfoPanelCollapsed = splitContainerHideHeader.Collapsed;
        }

        private static string FormatConfigurationDisplayText(ProjectLucyConfiguration config)
        {
            // Rows with upload off show an empty summary.
            if (!config.AutoUpload)
            {
                return string.Empty;
            }

            string text = Global.GetString(typeof(ProjectLucyForm), "Upload ");
            // The hour count picks the phrase: 24 gives "each hour", 1 gives "1 time a day", and
            // other counts use the format string. For example, 3 hours on Monday through Friday
            // reads "Upload 3 times a day on Monday - Friday" when IsContinuousRangeOfDays accepts
            // that range.
            text += config.UploadPeriodicityDayTimes.Count == 24 ? Global.GetString(typeof(ProjectLucyForm), "each hour") :
                   config.UploadPeriodicityDayTimes.Count == 1 ? Global.GetString(typeof(ProjectLucyForm), "1 time a day") :
                            Global.GetString(typeof(ProjectLucyForm), "{0} times a day", config.UploadPeriodicityDayTimes.Count);
            text += Global.GetString(typeof(ProjectLucyForm), " on ");
            List<DayOfWeek> uploadPeriodicity = config.UploadPeriodicityWeekDays;
            string str = FormatDaysOfWeek(uploadPeriodicity);
            text += str;
            return text;
        }


        private static string FormatDaysOfWeek(List<DayOfWeek> days)
        {
            string str = "";
            DateTimeFormatInfo dateTime = CultureInfo.CurrentCulture.DateTimeFormat;
            // One day gives its full name, and two days are joined with " and ". More than two
            // days give "first - last" when IsContinuousRangeOfDays accepts them; any other set
            // becomes an abbreviated list.
            if (days.Count == 1)
            {
                str = dateTime.GetDayName(days[0]);
            }
            else if (days.Count == 2)
            {
                str = dateTime.GetDayName(days[0]) + Global.GetString(typeof(ProjectLucyForm), " and ") + dateTime.GetDayName(days[1]);
            }
            else if (days.Count > 2 && ProjectLucyConfiguration.IsContinuousRangeOfDays(days))
            {
                // The range uses the first and last list entries, so its text depends on the order
                // of the list.
                str = dateTime.GetDayName(days[0]) + " - " + dateTime.GetDayName(days[days.Count - 1]);
            }
            else
            {
                string sep = ", ";
                foreach (DayOfWeek day in days)
                {
                    str += dateTime.GetAbbreviatedDayName(day) + sep;
                }
                if (str.Length > sep.Length)
                {
                    // Removes the trailing separator, so "Mon, Wed, Fri, " becomes "Mon, Wed,
                    // Fri". An empty list yields "".
                    str = str.Remove(str.Length - sep.Length);
                }
            }
            return str;
        }


        /// Date and Time must be left-aligned, therefore string concatenation is required
        internal static string FormatLastUploadDisplayText(ProjectLucyServerSettings settings)
        {
            // A LastUpload of DateTime.MinValue means no upload yet and gives "". Otherwise the
            // short date and short time are joined with three spaces.
            return settings.LastUpload <= DateTime.MinValue ? "" : settings.LastUpload.ToString("d") + "   " + settings.LastUpload.ToString("t");
        }


        internal static bool IsEvenNode(DevExpress.XtraTreeList.TreeList treeList, TreeListNode treeNode)
        {
            // Group rows are never striped. Connection rows are striped when the index
            // GetNodeIndex reports is odd, so the second and fourth rows of a level get the tint.
            return !(treeNode.Tag is ConnGroupNode) && treeList.GetNodeIndex(treeNode) % 2 != 0;
        }


        internal static Color GetEvenRowBackColor(DevExpress.XtraTreeList.TreeList treeList)
        {
            // The striped color is the row background mixed with its text color at a 0.03 weight.
            return Global.MixColors(treeList.ViewInfo.PaintAppearance.Row.BackColor, treeList.ViewInfo.PaintAppearance.Row.ForeColor, 0.03f);
        }


        internal static Color GetBackColor(bool enabled)
        {
            // The same rule ApplyStyle uses: the Window color when enabled, the Control color when
            // disabled, each resolved through GetActualSystemColor.
            Color color = enabled ? SystemColors.Window : SystemColors.Control;
            return Global.GetActualSystemColor(color);
        }


        private void treeListConnections_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The overlay is drawn only while no working copy has AutoUpload on and no server
                // has uploaded, so it disappears as soon as either is true.
                if (HasAnyConfigurationOrPerformedUpload)
                {
                    return;
                }

                // The smoothing and text modes are saved so the finally block can restore them for
                // the tree's later painting.
                SmoothingMode oldSmoothingMode = e.Graphics.SmoothingMode;
                System.Drawing.Text.TextRenderingHint oldTextRenderingHint = e.Graphics.TextRenderingHint;
                try
                {

                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    string fontFamilyName = null;
                    // Calibri is used when it is installed, otherwise Tahoma. Each font has its
                    // own sizes and vertical offsets: 24 against 20 points for the hint, and 18
                    // against 21 pixels for the arrow.
                    foreach (FontFamily ff in FontFamily.Families)
                    {
                        if (ff.Name == "Calibri") fontFamilyName = "Calibri";
                    }
                    if (fontFamilyName == null) fontFamilyName = "Tahoma";
                    var largeFont = new Font(fontFamilyName, fontFamilyName == "Calibri" ? 34 : 30, FontStyle.Bold);
                    var hintFont = new Font(fontFamilyName, fontFamilyName == "Calibri" ? 24 : 20, FontStyle.Bold);
                    Color fadedColor = Global.MixColors(treeListConnections.ViewInfo.PaintAppearance.Row.ForeColor, treeListConnections.ViewInfo.PaintAppearance.Row.BackColor, 0.6f);
                    var myBrush = new SolidBrush(fadedColor);
                    var bkColorPen = new Pen(treeListConnections.ViewInfo.PaintAppearance.Row.BackColor, 3.0f);

                    // The first arrow is placed against the right edge of the Auto Upload column
                    // header.
                    var autoUploadRect = treeListConnections.ViewInfo.ColumnsInfo[autoUploadCol].Bounds;
                    int xPos = autoUploadRect.Right;
                    int yPos = fontFamilyName == "Calibri" ? 18 : 21;
                    // polyline
                    int lineLen = 15;
                    int lineStartX = xPos;
                    int lineStartY = yPos + 14;
                    // A 6-pixel-wide chevron, 15 pixels deep and 31 pixels tall, pointing left at
                    // the Auto Upload column.
                    Point[] points =
                        new[]
                        {
                            new Point(lineStartX + lineLen, lineStartY),
                            new Point(lineStartX, lineStartY + 15),
                            new Point(lineStartX, lineStartY + 16),
                            new Point(lineStartX + lineLen, lineStartY + 31)
                        };
                    e.Graphics.DrawLines(new Pen(fadedColor, 6.0f), points);
                    if (treeListConnections.Enabled)
                    {
                        // On an enabled tree, a background-colored vertical stroke over the open
                        // end trims the square ends of the thick line.
                        e.Graphics.DrawLine(bkColorPen, lineStartX + lineLen, points[0].Y - 3, lineStartX + lineLen, points[3].Y + 3);
                    }


                    yPos = fontFamilyName == "Calibri" ? 27 : 30;
                    e.Graphics.DrawString(Global.GetString(typeof(ProjectLucyForm), "Click to set up automatic collection"), hintFont, myBrush, xPos + lineLen + 10, yPos);
                    e.Graphics.DrawString(Global.GetString(typeof(ProjectLucyForm), "and upload of performance data..."), hintFont, myBrush, xPos + lineLen + 15, yPos + 42);


                    // Collect&Upload Now
                    string t1 = Global.GetString(typeof(ProjectLucyForm), "...or click Collect & Upload Now");
                    string t2 = Global.GetString(typeof(ProjectLucyForm), "            to upload data right now");
                    // The first line is measured so both lines end at the tree's right edge and
                    // stack above a baseline 30 pixels from the bottom.
                    SizeF t1_w = e.Graphics.MeasureString(t1, hintFont, treeListConnections.Width, new StringFormat(StringFormatFlags.NoClip));
                    xPos = treeListConnections.ClientSize.Width - (int)t1_w.Width;
                    yPos = treeListConnections.ClientSize.Height - 30;
                    e.Graphics.DrawString(t1, hintFont, myBrush, xPos, yPos - t1_w.Height * 2);
                    e.Graphics.DrawString(t2, hintFont, myBrush, xPos, yPos - t1_w.Height);

                    // The second chevron points down, 105 pixels from the right edge, toward the
                    // collect-and-upload button below the tree.
                    xPos = treeListConnections.ClientSize.Width - 105;
                    points =
                    new[]
                    {
                        new Point(xPos, yPos),
                        new Point(xPos + 15, yPos + 15),
                        new Point(xPos + 16, yPos + 15),
                        new Point(xPos + 31, yPos)
                    };
                    e.Graphics.DrawLines(new Pen(fadedColor, 6.0f), points);
                    if (treeListConnections.Enabled)
                    {
                        // As with the first arrow, a background stroke across the top trims the
                        // line ends.
                        e.Graphics.DrawLine(bkColorPen, points[0].X - 3, yPos, points[3].X + 3, yPos);
                    }

                }
                finally
                {
                    e.Graphics.SmoothingMode = oldSmoothingMode;
                    e.Graphics.TextRenderingHint = oldTextRenderingHint;
                }

            }
            catch
            {
                // To prevent possible "Out of memory" exception
            }
        }


        private bool HasAnyConfigurationOrPerformedUpload
        {
            get
            {
                // Before the first RebuildTree there are no working copies; that counts as nothing
                // configured, so the overlay can show.
                if (m_tempConfig == null)
                {
                    return false;
                }
                foreach (ProjectLucyConfiguration settings in m_tempConfig.Values)
                {
                    if (settings.AutoUpload)
                    {
                        return true;
                    }
                }
                // Uploads are checked across every saved server entry, not only the connections
                // shown in the tree.
                foreach (ProjectLucyServerSettings settings in ProjectLucySettings.Instance.ServersSettingsDic.Values)
                {
                    if (settings.LastUpload > DateTime.MinValue)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Working copies of each connection's configuration, keyed by ProjectLucySettings.GetKey.
        /// Rows that share a key share one entry; RebuildTree replaces the dictionary.
        /// </summary>
        private Dictionary<string, ProjectLucyConfiguration> m_tempConfig;
        /// <summary>
        /// Static hook used by RefreshData, set by Init to the latest initialized form's
        /// RefreshConnectionsTree.
        /// </summary>
        private static Action DoRefreshData;
        private SelectServersDialog m_selectServersDialog;
        /// <summary>
        /// Scratch result of SetIsModified's pass over the rows; it is only valid right after that
        /// pass.
        /// </summary>
        private bool m_hasDifferences;
        /// <summary>
        /// Per-key setup operations built by btnApplyChamges_Click and passed to the progress
        /// dialog.
        /// </summary>
        private Dictionary<string, SetUpOperationInfo> m_operationInfoDic;
        private ProgressDialog m_progressDialog;
    }
}
