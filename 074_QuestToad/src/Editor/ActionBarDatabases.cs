/*
 * Provides the toolbar combo box that lists the schemas of the current connection and lets the
 * user switch between them. CreateControl creates the single instance, and the current connection
 * and its schema TRL are kept in static fields. Setting Connection moves the Updated subscription
 * to the new schema TRL and rebuilds the list. The list is also rebuilt when browser filter
 * settings change or the filter context changes as a whole. Choosing an entry invokes the action
 * entry; the rebuild detaches that handler so its own value writes do not.
 */
using System;
using System.Text;
using DevExpress.XtraEditors;
using Quest.Toad.ActionManagement;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Global = Quest.Toad.Util.Global;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using DevExpress.XtraGrid.Editors;
using TrlCollection = Quest.Toad.Trl.TrlCollection;

namespace Quest.Toad.Editor
{
	public sealed class ActionBarDatabases : BarEditItem, IActionControl, ISettingsEventSink
	{
        private UIActionEntry entry;
        private RepositoryItemImageComboBox comboRepository;
        /// <summary>
        /// Set once by CreateControl. Connection and UpdateConnectionVisibility use it without a
        /// null check, so CreateControl must run before them; Text returns null or does nothing
        /// while it is null.
        /// </summary>
        private static ActionBarDatabases instance;
        private static IConnection connection;
        /// <summary>
        /// The SchemaTrl of the current connection, kept so the Updated handler can be removed from
        /// it when the connection changes.
        /// </summary>
        private static ITrl schemaTrl;

        /// <summary>
        /// Raised at the end of every PopulateDatabaseList call, whether the list was cleared or
        /// filled.
        /// </summary>
        internal static event EventHandler ListUpdated;

        private ActionBarDatabases(UIActionEntry entry, BarManager manager)
        {
            this.entry = entry;

            this.Manager = manager;
            comboRepository = new RepositoryItemImageComboBox();
            comboRepository.DropDownRows = 16;
            comboRepository.CaseSensitiveSearch = false;
            // The editor shows the selected schema but its text is read-only, so the user can pick
            // a schema but not type one.
            comboRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboRepository.ButtonClick += new ButtonPressedEventHandler(comboRepository_ButtonClick);
            comboRepository.CustomDisplayText += new CustomDisplayTextEventHandler(comboRepository_CustomDisplayText);
            comboRepository.SmallImages = Global.ImageList;
            comboRepository.LargeImages = Global.ImageList;
            this.Edit = comboRepository;
            Width = 235;

            // The refresh button is told apart from the filter buttons by its Tag, which
            // comboRepository_ButtonClick and SettingsChanged match on.
            EditorButton button = new EditorButton(ButtonPredefines.Glyph);
            button.Image = Global.ImageList.Images[12];
            button.Tag = "Refresh";
            comboRepository.Buttons.Add(button);

            // Value changes invoke the action entry, unless the handler is detached as
            // PopulateDatabaseList does.
            EditValueChanged += Edit_EditValueChanged;

            // Both subscriptions are undone in Dispose.
            NotificationManager.AddSubscriber(this);
            Global.Settings.FilterContext.ContextChanged += FilterContext_ContextChanged;
        }

        #region comboRepository_CustomDisplayText
        /// <summary>
        /// Adds the resolved display name to the shown text
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The display text arguments</param>
        private void comboRepository_CustomDisplayText(object sender,
            DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // Only DB2ZOS connections get extra text: the value followed by the schema's resolved
            // display name in parentheses. For other types the default text is kept.
            if (connection != null && connection.Type == "DB2ZOS")
            {
                e.DisplayText = Global.GetString(typeof(ActionBarDatabases),
                    "{0} ({1})", e.Value, connection.Scheme.ResolveDisplayName(connection, connection.SchemaTrl.Parser.Type));
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Global.Settings.FilterContext.ContextChanged -= FilterContext_ContextChanged;
                NotificationManager.RemoveSubscriber(this);
            }

            base.Dispose(disposing);
        }

        internal static IConnection Connection
        {
            get { return connection; }
            set
            {
                if (connection != value)
                {
                    // The handler is removed from the old schema TRL before the field is
                    // overwritten, so updates from a previous connection no longer rebuild the
                    // list.
                    if (schemaTrl != null && schemaTrl is ITrlUpdate)
                    {
                        ((ITrlUpdate)schemaTrl).Updated -= Instance.ActionBarDatabases_Updated;
                    }

                    if (value != null)
                    {
                        schemaTrl = value.SchemaTrl;

                        // Background processing is switched on here, unlike in TableListControl,
                        // and each Updated event rebuilds the list.
                        if (schemaTrl is ITrlUpdate)
                        {
                            ((ITrlUpdate)schemaTrl).BackgroundProcessing = true;
                            ((ITrlUpdate)schemaTrl).Updated += Instance.ActionBarDatabases_Updated;
                        }
                    }
                    else
                    {
                        schemaTrl = null;
                    }
                    // Assigned before PopulateDatabaseList because that method reads connection to
                    // choose between clearing and filling the list.
                    connection = value;
                    Instance.PopulateDatabaseList(schemaTrl);
                }
            }
        }

        internal static ActionBarDatabases Instance
        {
            get { return instance; }
        }

        internal static string Text
        {
            get
            {
                if (Instance == null)
                    return null;

                // The combo's value counts only while the item is enabled and not showing the
                // localized "Retrieving..." placeholder. Otherwise the connection's LastSchema is
                // returned, or null when there is no connection.
                if (Instance.Enabled && Global.GetString(typeof(ActionBarDatabases),
                    "Retrieving...") != Instance.EditValue as string)
                    return (string)Instance.EditValue;

                if (connection != null)
                    return connection.LastSchema;

                return null;
            }
            set
            {
                ActionBarDatabases bar = Instance;
                if (bar != null)
                {
                    // Writing EditValue goes through Edit_EditValueChanged, so a changed value
                    // invokes the action entry for the new schema.
                    Instance.Enabled = true;
                    Instance.EditValue = value;
                }
            }
        }

        public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
        {
            // Later calls return the first instance and ignore their arguments.
            if (instance == null)
            {
                instance = new ActionBarDatabases(entry, manager);
            }
            return instance;
        }
        #region GetUIActionEntry
        public UIActionEntry GetUIActionEntry()
        {
            return entry;
        }
        #endregion
        #region Edit_EditValueChanged
        /// <summary>
        /// Trap the ValueChanged
        /// </summary>
        /// <param name="sender"> the object firing the event</param>
        /// <param name="e"> the arguments of the event </param>
        private void Edit_EditValueChanged(object sender, EventArgs e)
        {
            // Invoked with this item and no link, as though the item had been clicked.
            UIActionEntry.Invoke(this, new ItemClickEventArgs(this, null));
        }
        #endregion

        #region PopulateDatabaseList
        /// <summary>
        /// Populates the database list.
        /// </summary>
        /// <param name="schemaTrl">The schema Trl</param>
        private void PopulateDatabaseList(ITrl schemaTrl)
        {
            // Filter buttons are brought in line with the settings first. SettingsChanged may call
            // back into this method when it adds or removes them. The nested call finds the
            // buttons already in place, so recursion stops after one level, and this call then
            // rebuilds the list again.
            SettingsChanged(null, null);

            if (connection == null)
            {
                comboRepository.BeginUpdate();
                comboRepository.Items.Clear();
                EditValue = string.Empty;
                comboRepository.EndUpdate();
            }
            else
            {
                // Detached for the whole rebuild so the placeholder and LastSchema writes below do
                // not invoke the action; the outer finally reattaches it even if listing throws.
                EditValueChanged -= Edit_EditValueChanged;
                try
                {
                    EditValue = Global.GetString(typeof(ActionBarDatabases),
                        "Retrieving...");
                    if (Manager.ActiveEditor != null && Manager.ActiveEditor.Tag == Edit)
                        Manager.ActiveEditor.EditValue = "Retrieving...";
                    // Refreshing the dock control that holds the bar paints the placeholder before
                    // the list is fetched.
                    if (Links.Count > 0)
                    {
                        Bar bar = Links[0].Bar;
                        if (bar.DockStyle != BarDockStyle.None)
                            Manager.DockControls[bar.DockStyle].Refresh();
                    }
                    comboRepository.BeginUpdate();
                    try
                    {

                        comboRepository.Items.Clear();
                        TrlCollection trlCollection = null;
                        // A filtered list is used only when browser filters are on and the schema
                        // TRL supports them. A null result, or a TRL that is not filterable, falls
                        // back to the full list. An empty filtered collection is kept and leaves
                        // the list empty.
                        if (EditorSettings.Instance.ApplyBrowserFilters)
                        {
                            ITrlFilter iTrlFilter = schemaTrl as ITrlFilter;
                            if (iTrlFilter != null)
                            {
                                FilterInfo filter = Global.Settings.FilterContext[schemaTrl];
                                trlCollection = iTrlFilter.GetFilteredTrls(filter);
                            }
                        }
                        if (trlCollection == null)
                        {
                            ITrlList iTrlList = schemaTrl as ITrlList;
                            if (iTrlList != null)
                                trlCollection = iTrlList.GetTrls();
                        }
                        if (trlCollection != null && trlCollection.Count > 0)
                        {
                            foreach (ITrl trl in trlCollection)
                            {
                                comboRepository.Items.Add(new ImageComboBoxItem(
                                    trl.Name, trl.ImageIndex()));
                            }
                        }
                        // The selection is restored from the connection's LastSchema, not from the
                        // previous combo value.
                        if (connection != null)
                            EditValue = connection.LastSchema;
                        else
                            EditValue = null;

                        // An editor open on this item holds its own item list, so the new items
                        // and value are copied into it.
                        if (Manager.ActiveEditor != null && Manager.ActiveEditor.Tag == Edit)
                        {
                            ComboBoxEdit edit = Manager.ActiveEditor as ComboBoxEdit;
                            if (edit != null)
                            {
                                edit.Properties.Items.Clear();
                                foreach (object obj in comboRepository.Items)
                                    edit.Properties.Items.Add(obj);
                            }
                            if (connection != null)
                                Manager.ActiveEditor.EditValue = connection.LastSchema;
                            else
                                Manager.ActiveEditor.EditValue = null;

                        }
                    }
                    finally
                    {
                        comboRepository.EndUpdate();
                    }
                    if (Manager.ActiveEditor != null
                        && Global.MainForm.ActiveDocument != null)
                    {
                        // This weird bit of code puts the focus back to the correct place 
                        // after loading a schema object
                        Global.MainForm.ActiveDocument.Focus();
                    }
                }
                finally
                {
                    EditValueChanged += Edit_EditValueChanged;
                }
            }



            if (ListUpdated != null)
                ListUpdated(this, null);
        }
        #endregion

        #region UpdateConnectionVisibility
        /// <summary>
        /// Updates the connection visibility
        /// </summary>
        public void UpdateConnectionVisibility()
        {
            // With no connection the item stays visible. For a connection whose capabilities
            // report no schemas, it is shown only while customizing.
            Instance.Visibility =
                (connection == null || connection.Capabilities.HasSchema) ? BarItemVisibility.Always : BarItemVisibility.OnlyInCustomizing;
        }
        #endregion

        #region ActionBarDatabases_Updated
        /// <summary>
        /// Connections updating event 
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the arguments of the event event</param>
        private void ActionBarDatabases_Updated(object sender, EventArgs e)
        {
            // Reached through the schema TRL's Updated event, which the Connection setter
            // subscribes.
            PopulateDatabaseList(schemaTrl);
        }
        #endregion

        #region ISettingsEventSink Members

        #region SettingsChanged
        public void SettingsChanged(object sender, EventArgs args)
        {
            // The filter buttons are found by Tag, so their position among the buttons does not
            // matter.
            EditorButton filterButton = null;
            EditorButton clearFilterButton = null;
            foreach (EditorButton button in comboRepository.Buttons)
            {
                string tag = button.Tag as string;
                if (tag == "Define Filter")
                    filterButton = button;
                else if (tag == "Clear Filter")
                    clearFilterButton = button;
            }

            if (EditorSettings.Instance.ApplyBrowserFilters)
            {
                // Both buttons are added together and only when the filter button is missing, so
                // both exist or neither does. The list is rebuilt because adding them means
                // filters have just been switched on.
                if (filterButton == null)
                {
                    filterButton = new EditorButton(ButtonPredefines.Glyph, Global.GetString(typeof(ActionBarDatabases),
                        "Define filter"));
                    filterButton.Tag = "Define Filter";
                    comboRepository.Buttons.Add(filterButton);

                    clearFilterButton = new EditorButton(ButtonPredefines.Glyph, Global.GetString(typeof(ActionBarDatabases),
                        "Clear all filters"));
                    clearFilterButton.Tag = "Clear Filter";
                    clearFilterButton.Image = Global.ImageList.Images[79];
                    comboRepository.Buttons.Add(clearFilterButton);

                    if (schemaTrl != null)
                        PopulateDatabaseList(schemaTrl);
                }

                FilterInfo filter = null;
                ITrlFilter iTrlFilter = schemaTrl as ITrlFilter;
                if (iTrlFilter != null)
                {
                    filter = Global.Settings.FilterContext[schemaTrl];
                    // An unfiltered filter is treated like no filter, so the button shows the same
                    // image as when none is set.
                    if (filter != null && filter.Unfiltered)
                        filter = null;

                    // The button is enabled only when the schema TRL supports filtering; a null
                    // schema TRL leaves it disabled.
                    filterButton.Enabled = true;
                }
                else
                {
                    filterButton.Enabled = false;
                }
                filterButton.Image = Global.ImageList.Images[FilterInfo.FilterImageIndex(filter)];
            }
            else
            {
                if (filterButton != null)
                {
                    // Index is read at each removal, so the second index already reflects the
                    // shift caused by the first removal.
                    comboRepository.Buttons.RemoveAt(filterButton.Index);
                    comboRepository.Buttons.RemoveAt(clearFilterButton.Index);

                    // The list is rebuilt without filtering now that filters are off.
                    if (schemaTrl != null)
                        PopulateDatabaseList(schemaTrl);
                }
            }
        }
        #endregion

        #region RevertSettings
        public void RevertSettings(object sender, EventArgs args)
        {
        }
        #endregion
        #endregion
        #region comboRepository_ButtonClick
        /// <summary>
        /// Trapping the buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboRepository_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Tag != null)
            {
                string tag = e.Button.Tag as string;
                if (tag == "Refresh")
                {// refresh button
                    // Refresh does nothing without a schema TRL. Otherwise it invalidates the
                    // cache for that TRL and moves focus back to the bar manager's form.
                    if (schemaTrl != null)
                    {
                        LiveCache.InvalidateCache(schemaTrl);
                        Manager.Form.Focus();
                    }
                }
                else if (tag == "Define Filter")
                {// filter button
                    FilterEditor.ShowDialog(schemaTrl);
                }
                else if (tag == "Clear Filter")
                {
                    // Clears the filters of Global.CurrentConnection, which comes from global
                    // state and not from the static connection field.
                    Global.Settings.FilterContext.ClearCollection(Global.CurrentConnection);
                }
            }
        }
        #endregion
        #region FilterContext_ContextChanged
        private void FilterContext_ContextChanged(object sender, TrlContextCollection.TrlContextChangedArgs args)
        {
            // Only a change tied to no specific TRL rebuilds the list; changes for a single TRL
            // are ignored here.
            if (args.Trl == null && schemaTrl != null)
                PopulateDatabaseList(schemaTrl);
        }
        #endregion
    }
}
