/*
 * Fills the export wizard's object-selection lists and handles its folder and save-file dialogs.
 * UpdateParentList reads the object-type check boxes and either rebuilds the schema combo through
 * UpdateSchema, reloads the child list through UpdateChildrenListTables, or puts the connection's
 * single instance entry in the combo. When a trl list loads in the background, its Updated event
 * reaches ExportWizard_Updated_Schemas or ExportWizard_Updated_Tables, which rebuild the list and
 * unsubscribe themselves. cbParent and clbChildren double as lock objects shared by these paths.
 * The dialog methods split the chosen path into folder, base name and extension in settings and
 * currentExport, and two checks set the wizard's Next button for the current page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout.Utils;

using Quest.Toad.Controls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    public sealed partial class ExportWizard : BaseDialogForm
    {
        /// <summary>
        /// Returns true if you can successfuly retrieve the DDL
        /// that will create this table in DBMS_METADATA
        /// </summary>
        private bool CanGetDDLScript()
        {
            // A single query export counts only when its first trl, cast to QueryTrl, has an
            // originating trl; any exception here, such as a failed cast or an empty list, gives
            // false.
            if (currentExport.IsSingleQueryTrl)
            {
                try
                {
                    if (((QueryTrl)currentExport.TrlList[0]).OriginatingTrl != null)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }

                return false;
            }
            else if (currentExport.TrlList != null && currentExport.TrlList.Count >= 1)
            {
                // With several trls, every entry must be non-null; one null entry makes the whole
                // export answer false.
                for (int i = 0; i < currentExport.TrlList.Count; i++)
                {
                    if (currentExport.TrlList[i] == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // With no trl list, a fast table qualifies only when its extended properties hold
                // the export name and that name yields a trl; a null result or a thrown exception
                // falls through to false.
                if (currentExport.FastTableObject != null && currentExport.FastTableObject.ExtendedProperties.ContainsKey(ExportNameLocation))
                {
                    try
                    {
                        // fake the good names so this returns true!
                        ITrl t = TrlScheme.CreateTrl((string)currentExport.FastTableObject.ExtendedProperties[ExportNameLocation], true);
                        if (t != null)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Runs under the cbParent lock, which UpdateChildrenListTables and the schema Updated
        /// handler also take; the monitor is re-entrant, so the nested lock on the same thread does
        /// not block. The child list is always emptied first and refilled by the branch taken.
        /// </summary>
        private void UpdateParentList(bool refreshSchema)
        {
            lock (cbParent)
            {
                clbChildren.Items.Clear();
                clbChildren.DisplayMember = "";
                // Schema-bound object types: refreshSchema rebuilds the schema combo, otherwise
                // only the children of the schema already selected are reloaded.
                if (ceTables.Checked || ceViews.Checked || ceSynonyms.Checked || cePublicSyn.Checked || ceSnapshot.Checked)
                {
                    if (refreshSchema)
                    {
                        UpdateSchema();
                    }
                    else
                    {
                        UpdateChildrenListTables();
                    }
                }
                else if (ceDatabases.Checked || ceTextList.Checked)
                {
                    // Databases and text lists are not under a schema, so the combo holds a single
                    // entry naming the connection and is disabled.
                    cbParent.Properties.Items.Clear();
                    cbParent.Text = "";
                    labelParent.Text = Global.GetString(typeof(ExportWizard), "Server instance:");
                    ResourceManager rm = new ResourceManager(typeof(ExportWizard));
                    // MySQL connections show their short description; DB2 and every other type
                    // show the connection name.
                    switch (connection.Type)
                    {
                        case "MySQL":
                            cbParent.Properties.Items.Add(connection.ConnectOptions.DescriptionShort);
                            break;
                        case "DB2":
                            cbParent.Properties.Items.Add(connection.ConnectOptions.Name);
                            break;
                        default:
                            cbParent.Properties.Items.Add(connection.ConnectOptions.Name);
                            break;
                    }

                    cbParent.Enabled = false;
                }

                // The child list label takes the caption of the checked type box; query and query
                // file both use the query caption.
                if (ceTables.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceTables.Text);
                }
                else if (ceViews.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceViews.Text);
                }
                else if (ceSynonyms.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceSynonyms.Text);
                }
                else if (cePublicSyn.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", cePublicSyn.Text);
                }
                else if (ceDatabases.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceDatabases.Text);
                }
                else if (ceTextList.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceTextList.Text);
                }
                else if (ceQuery.Checked || ceQryFile.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceQuery.Text);
                }
                else if (ceSnapshot.Checked)
                {
                    labelChildren.Text = Global.GetString(typeof(ExportWizard), "{0}:", ceSnapshot.Text);
                }

                // When the combo has entries but nothing selected, the first is selected; in every
                // other case the file and script information is refreshed here directly.
                if (cbParent.Properties.Items.Count > 0 && cbParent.SelectedIndex == -1)
                {
                    cbParent.SelectedIndex = 0;
                }
                else
                {
                    UpdateFileAndScriptInformation();
                }

                CheckSelectPageNextEnabled();
            }
        }

        /// <summary>
        /// Rebuilds the schema combo from the connection's schema trl and stores that trl in
        /// schemeTrl, which UpdateChildrenListUsers also reads. A list still loading in the
        /// background gets a placeholder text and an Updated subscription to
        /// ExportWizard_Updated_Schemas, which refills the combo when loading ends.
        /// </summary>
        private void UpdateSchema()
        {
            cbParent.Properties.Items.Clear();
            cbParent.Text = "";
            cbParent.Enabled = true;
            labelParent.Text = connection.Scheme.SchemaLabel + Global.GetString(typeof(ExportWizard), ":");
            labelSchema.Text = connection.Scheme.SchemaLabel + Global.GetString(typeof(ExportWizard), ":");
            schemeTrl = connection.SchemaTrl;
            ITrlList tl = schemeTrl as ITrlList;
            if (tl != null)
            {
                // start updating...
                if (schemeTrl is ITrlUpdate && (schemeTrl as ITrlUpdate).BackgroundProcessing)
                {
                    cbParent.Text = Global.GetString(typeof(ExportWizard), "Retrieving information...");
                    (schemeTrl as ITrlUpdate).Updated += new EventHandler(ExportWizard_Updated_Schemas);
                }

                // Fall back to the connection's current schema (the one last chosen on it, else its
                // default) only when none was set, so an earlier choice is kept.
                if (defaultDatabase == null || defaultDatabase.Length == 0)
                {
                    if (connection != null)
                    {
                        defaultDatabase = connection.LastSchema;
                    }
                }

                // Entries come through the user's filter when the schema trl supports filtering,
                // else as the full list.
                TrlCollection rowItemsTrlTable;
                ITrlFilter tf = schemeTrl as ITrlFilter;
                if (tf != null)
                {
                    rowItemsTrlTable = tf.GetFilteredTrls(Global.Settings.FilterContext[schemeTrl]);
                }
                else
                {
                    rowItemsTrlTable = tl.GetTrls();
                }

                foreach (ITrl trl in rowItemsTrlTable)
                {
                    cbParent.Properties.Items.Add(new TrlNameHolder(trl));
                    // The entry named like defaultDatabase is selected; e.g. with defaultDatabase
                    // "HR" as the third entry, SelectedIndex becomes 2. If two entries match, the
                    // later one wins.
                    if (trl.Name == defaultDatabase)
                    {
                        int i = cbParent.Properties.Items.Count - 1;
                        // Skips assigning an index that is already selected.
                        if (cbParent.SelectedIndex != i)
                        {
                            cbParent.SelectedIndex = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless a schema is selected in cbParent. It builds a TrlParser path from
        /// the connection type, the object type chosen by the check boxes and the schema, then
        /// lists the objects under it in clbChildren.
        /// </summary>
        private void UpdateChildrenListTables()
        {
            lock (cbParent)
            {
                if (cbParent.SelectedIndex >= 0)
                {
                    lock (clbChildren)
                    {
                        TrlHolder trlParent = cbParent.SelectedItem as TrlHolder;
                        TrlParser tp = new TrlParser(connection.TypeTrl);
                        // On "Cloud Database" connections the views box resolves the table type
                        // and the default branch resolves the view type, so the two are swapped
                        // there.
                        if (ceViews.Checked)
                        {
                            if (connection.Type != "Cloud Database")
                            {
                                tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.View);
                            }
                            else
                            {
                                tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.Table);
                            }
                        }
                        else if (ceSnapshot.Checked)
                        {
                            tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.DbSnapshot);
                        }
                        else if (ceSynonyms.Checked)
                        {
                            tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.Synonym);
                            // A scheme without a synonym type leaves the list empty and stops.
                            if (tp.Type == null)
                            {
                                clbChildren.Items.Clear();
                                return;
                            }

                            // DB2 synonyms are listed under the type name "ALIAS".
                            if (connection.Type == "DB2")
                            {
                                tp.Type = "ALIAS";
                            }
                        }
                        else if (cePublicSyn.Checked)
                        {
                            // DB2ZOS public synonyms use "ALIAS"; other connections resolve the
                            // scheme's public synonym type, which may be null and then empties the
                            // list.
                            if (connection.Type == "DB2ZOS")
                            {
                                tp.Type = "ALIAS";
                            }
                            else
                            {
                                tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.PublicSynonym);
                            }

                            if (tp.Type == null)
                            {
                                clbChildren.Items.Clear();
                                return;
                            }
                        }
                        else if (connection.Type != "Cloud Database")
                        {
                            tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.Table);
                        }
                        else
                        {
                            tp.Type = connection.Scheme.ResolveTrlName(connection, ToadObjectType.View);
                        }

                        // A trl built from the type alone holds the rows itself when its type is
                        // not schema-bound; otherwise the schema is added to the path and a second
                        // trl is built.
                        ITrl trl = TrlScheme.CreateTrl(tp.ToString(), connection);
                        ITrlType tt = trl as ITrlType;
                        ITrl rowHolder = null;
                        if (tt != null && !tt.InSchema)
                        {
                            rowHolder = trl;
                        }
                        else
                        {
                            // With no schema holder selected, UpdateSchema refills the combo and
                            // its selection is read again; if still none, the current global
                            // connection's default schema is used.
                            if (trlParent == null)
                            {
                                UpdateSchema();
                                trlParent = cbParent.SelectedItem as TrlHolder;
                            }
                            if (trlParent != null)
                            {
                                tp.Schema = trlParent.Trl.Name;
                            }
                            else
                            {
                                tp.Schema = Global.CurrentConnection.DefaultSchema;
                            }
                            rowHolder = TrlScheme.CreateTrl(tp.ToString(), connection);
                        }

                        clbChildren.Items.Clear();
                        clbChildren.Text = Global.GetString(typeof(ExportWizard), "Retrieving information...");
                        // Removing before adding keeps a single subscription of the table handler,
                        // however often this method runs.
                        ITrlUpdate tu = rowHolder as ITrlUpdate;
                        if (tu != null)
                        {
                            tu.Updated -= new EventHandler(ExportWizard_Updated_Tables);
                            tu.Updated += new EventHandler(ExportWizard_Updated_Tables);
                        }
                        // Objects are read through the user's filter when supported, else from the
                        // plain list, else the list stays empty.
                        ITrl[] trls = null;
                        ITrlFilter tf = rowHolder as ITrlFilter;
                        if (tf != null)
                        {
                            trls = tf.GetFilteredTrls(Global.Settings.FilterContext[rowHolder]).ToArray();
                        }
                        else
                        {
                            ITrlList tl = rowHolder as ITrlList;
                            if (tl != null)
                            {
                                trls = tl.GetTrls().ToArray();
                            }
                            else
                            {
                                trls = new ITrl[] { };
                            }
                        }

                        // The list may have loaded while it was read, and its Updated handler has then
                        // filled the box already: cleared again so each object is listed once.
                        clbChildren.Items.Clear();
                        for (int i = 0; i < trls.Length; i++)
                        {
                            // ITrlObject entries show their display name; others show their plain
                            // name.
                            string name = trls[i] is ITrlObject ? ((ITrlObject)trls[i]).DisplayName : trls[i].Name;

                            // For both synonym kinds only the trls that the query builder supports
                            // are listed.
                            if (ceSynonyms.Checked || cePublicSyn.Checked)
                            {
                                if (QueryBuilder.QueryBuilder.IsTypeSupported(trls[i])) // filtering out types you cannot build delete statements for in the tool...
                                {
                                    clbChildren.Items.Add(new CheckedListBoxItem(trls[i], name));
                                }
                            }
                            else
                            {
                                clbChildren.Items.Add(new CheckedListBoxItem(trls[i], name));
                            }
                        }

                        // Items are checked by their own position in the list, since the synonym
                        // filter may have skipped some trls.
                        if (currentExport != null && currentExport.TrlList != null && currentExport.TrlList.Count > 0)
                        {
                            for (int i = 0; i < clbChildren.Items.Count; i++)
                            {
                                if (currentExport.TrlList.Contains((ITrl)clbChildren.Items[i].Value))
                                {
                                    clbChildren.SetItemChecked(i, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the entries of schemeTrl itself in the child list, checking those already in the
        /// export's trl list. Every trl is added, so an index in trls is also its item index when
        /// checking.
        /// </summary>
        private void UpdateChildrenListUsers()
        {
            lock (clbChildren)
            {
                clbChildren.Items.Clear();
                clbChildren.DisplayMember = "";
                ITrlList tl = schemeTrl as ITrlList;
                if (tl != null)
                {
                    clbChildren.Text = Global.GetString(typeof(ExportWizard), "Retrieving information...");
                    // The table Updated handler is attached once, so a background load rebuilds
                    // this list when it ends.
                    ITrlUpdate tu = schemeTrl as ITrlUpdate;
                    if (tu != null)
                    {
                        tu.Updated -= new EventHandler(ExportWizard_Updated_Tables);
                        tu.Updated += new EventHandler(ExportWizard_Updated_Tables);
                    }
                    ITrl[] trls = tl.GetTrls().ToArray();
                    for (int i = 0; i < trls.Length; i++)
                    {
                        ITrlObject trlObj = trls[i] as ITrlObject;
                        if (trlObj != null)
                        {
                            clbChildren.Items.Add(new CheckedListBoxItem(trls[i], trlObj.DisplayName));
                        }
                        else
                        {
                            clbChildren.Items.Add(new CheckedListBoxItem(trls[i], trls[i].Name));
                        }
                    }

                    if (currentExport.TrlList != null && currentExport.TrlList.Count > 0)
                    {
                        for (int i = 0; i < trls.Length; i++)
                        {
                            if (currentExport.TrlList.Contains(trls[i]))
                            {
                                clbChildren.SetItemChecked(i, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a background schema list finishes loading: rebuilds the combo from the
        /// sender, selects its first entry and then detaches itself, so each subscription refreshes
        /// the combo only once.
        /// </summary>
        private void ExportWizard_Updated_Schemas(object sender, EventArgs e)
        {
            lock (cbParent)
            {
                ITrlList tl = sender as ITrlList;
                if (tl != null)
                {
                    cbParent.Properties.Items.Clear();
                    TrlCollection rowItemsTrlTable;
                    // The same filter rule as in UpdateSchema applies, using the sender's filter
                    // context.
                    ITrlFilter tf = sender as ITrlFilter;
                    if (tf != null)
                    {
                        rowItemsTrlTable = tf.GetFilteredTrls(Global.Settings.FilterContext[(ITrl)sender]);
                    }
                    else
                    {
                        rowItemsTrlTable = tl.GetTrls();
                    }
                    foreach (ITrl trl in rowItemsTrlTable)
                    {
                        cbParent.Properties.Items.Add(new TrlNameHolder(trl));
                    }
                    // An empty result selects nothing, so the file and script information is
                    // refreshed directly instead.
                    if (cbParent.Properties.Items.Count > 0)
                    {
                        cbParent.SelectedIndex = 0;
                    }
                    else
                    {
                        UpdateFileAndScriptInformation();
                    }

                    CheckSelectPageNextEnabled();
                }

                // Forces a repaint so the placeholder text is replaced at once.
                cbParent.Invalidate();
                cbParent.Refresh();

                ITrlUpdate tu = sender as ITrlUpdate;
                if (tu != null)
                {
                    tu.Updated -= new EventHandler(ExportWizard_Updated_Schemas);
                }
            }
        }

        /// <summary>
        /// Called when a background object list finishes loading: rebuilds the child list from the
        /// sender and re-checks objects already in the export. The finally block repaints and
        /// detaches the handler even if building the list throws.
        /// </summary>
        private void ExportWizard_Updated_Tables(object sender, EventArgs e)
        {
            lock (clbChildren)
            {
                try
                {
                    ITrlList tl = sender as ITrlList;
                    ITrl[] trls = null;
                    if (tl != null)
                    {
                        clbChildren.Items.Clear();
                        trls = tl.GetTrls().ToArray();
                        for (int i = 0; i < trls.Length; i++)
                        {
                            ITrlParser parser = trls[i].Parser;
                            // SQL Server names are prefixed with the parser's second extra part
                            // and Sybase names with its first; e.g. extra part "dbo" and name
                            // "Orders" show as "dbo.Orders". Both type checks ignore case.
                            if (connection != null && connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase)
                                && parser.Extra != null)
                            {
                                string name = string.Format("{0}.{1}", parser.Extra[1], trls[i].Name);
                                clbChildren.Items.Add(new CheckedListBoxItem(trls[i], name));
                            }
                            else if (connection != null && connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase)
                                && parser.Extra != null)
                            {
                                string name = string.Format("{0}.{1}", parser.Extra[0], trls[i].Name);
                                clbChildren.Items.Add(new CheckedListBoxItem(trls[i], name));
                            }
                            else
                            {
                                clbChildren.Items.Add(new CheckedListBoxItem(trls[i], trls[i].Name));
                            }
                        }

                        if (currentExport.TrlList != null && currentExport.TrlList.Count > 0)
                        {
                            // Every trl is added to the list, so its index in trls matches its
                            // item index.
                            for (int i = 0; i < trls.Length; i++)
                            {
                                if (currentExport.TrlList.Contains(trls[i]))
                                {
                                    clbChildren.SetItemChecked(i, true);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    clbChildren.Invalidate();
                    clbChildren.Refresh();
                    ITrlUpdate tu = sender as ITrlUpdate;
                    if (tu != null)
                    {
                        tu.Updated -= new EventHandler(ExportWizard_Updated_Tables);
                    }
                }
            }
        }


        /// <summary>
        /// Opens at the folder or file text in the box. On OK the folder gets a trailing backslash,
        /// e.g. "D:\Exports" becomes "D:\Exports\", and is stored in both the wizard settings and
        /// the export settings before the file information is refreshed.
        /// </summary>
        private void OpenFolderDialog()
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = beFolderFileName.Text;
            fbd.Description = Global.GetString(typeof(ExportWizard), "Select directory to export files into");
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                settings.FileFolder = fbd.SelectedPath;
                if (!settings.FileFolder.EndsWith("\\"))
                {
                    settings.FileFolder += "\\"; // make sure it ends with backslash but dont force initially empty path to it
                }

                currentExport.Settings.FileFolder = settings.FileFolder;
                this.UpdateFileInformation();
                // Cleared because the folder was just chosen in the dialog.
                checkFileExists = false;
            }
            fbd.Dispose();
        }

        /// <summary>
        /// Builds the save dialog for the current format and seeds its file name; the caller owns
        /// and disposes the dialog.
        /// </summary>
        private SaveFileDialog getSaveFileDialog(string tmpFileName)
        {
            string notSet = Global.GetString(typeof(ExportWizard), "unknown");
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = Global.GetString(typeof(ExportWizard), "Save File");
            if ((currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase) ||
                (currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase2007))
            {
                // The Access 2007 filter is offered only when an ODBC driver of that exact name is
                // installed; otherwise only .mdb can be chosen.
                if (Connection.IsODBCDriverInstalled("Microsoft Access Driver (*.mdb, *.accdb)"))
                {
                    sfd.Filter = Global.GetString(typeof(ExportWizard), "Access (2007) Files (*.accdb)|*.accdb|Access Files (*.mdb)|*.mdb");
                }
                else
                {
                    sfd.Filter = Global.GetString(typeof(ExportWizard), "Access Files (*.mdb)|*.mdb");
                }

            }
            else
            {
                // Every non-Access format uses the filter stored in fileFilter.
                sfd.Filter = fileFilter;
            }
            sfd.AddExtension = true;
            sfd.DefaultExt = currentExport.FormatSettings.FileExtension;
            string tableName = String.Empty;
            try
            {
                if (currentExport.FileName == null)
                {
                    // With no file name yet, the name comes from the data view's table, else the
                    // fast table, else the localized "unknown", plus the default extension; e.g.
                    // table "EMP" and extension "csv" give "EMP.csv".
                    tableName = currentExport.DataViewObject != null ?
                       currentExport.DataViewObject.Table.TableName : (currentExport.FastTableObject != null ?
                            currentExport.FastTableObject.TableName : notSet);

                    if (!string.IsNullOrEmpty(sfd.DefaultExt))
                    {
                        tableName += "." + sfd.DefaultExt;
                    }
                }
                else
                {
                    // With a file name set, tmpFileName is used only when rooted; a folder-only
                    // path, whose file part is empty, gets the export's file name appended. A
                    // relative or empty tmpFileName leaves the name empty.
                    if (!string.IsNullOrEmpty(tmpFileName)
                    && System.IO.Path.IsPathRooted(tmpFileName))
                    {
                        if (string.IsNullOrEmpty(Path.GetFileName(tmpFileName)))
                        {
                            tableName = Path.Combine(tmpFileName, currentExport.FileName);
                        }
                        else
                        {
                            tableName = tmpFileName;
                        }
                    }
                }

                // A value with no file part leaves the dialog's name blank.
                if (String.IsNullOrEmpty(Path.GetFileName(tableName)))
                {
                    sfd.FileName = String.Empty;
                }
                else
                {
                    sfd.FileName = tableName;
                }
            }
            catch (ArgumentException)
            {
                sfd.FileName = String.Empty;
            }

            return sfd;
        }

        /// <summary>
        /// Splits a full path from the save dialog into folder, base name and extension on the
        /// export. E.g. "D:\Out\emp.accdb" gives folder "D:\Out\", name "emp", extension "accdb",
        /// and switches an Access export to the 2007 format.
        /// </summary>
        private void updateSaveFile(string nameofFile)
        {
            currentExport.FileName = nameofFile;
            int i = currentExport.FileName.LastIndexOf("\\");
            // A name without a backslash is kept whole and nothing else is updated.
            if (i != -1)
            {
                settings.FileFolder = currentExport.FileName.Substring(0, i + 1);
                if (!settings.FileFolder.EndsWith("\\"))
                {
                    settings.FileFolder += "\\"; // make sure it ends with backslash but dont force initially empty path to it
                }

                currentExport.FileName = currentExport.FileName.Substring(i + 1);

                // if they changed the filter, change the extension..
                i = currentExport.FileName.LastIndexOf(".");
                // A name without a dot keeps the current extension and format unchanged.
                if (i != -1)
                {
                    string ext = currentExport.FileName.Substring(i + 1);
                    // The Access format follows the extension picked in the dialog's filter, in
                    // both directions.
                    if (ext == "mdb" && currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase2007)
                    {
                        currentExport.FormatSettings.FormatType = FileFormatType.AccessDatabase;
                    }
                    else if (ext == "accdb" && currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase)
                    {
                        currentExport.FormatSettings.FormatType = FileFormatType.AccessDatabase2007;
                    }

                    // The extension is written to the format settings, the fileExtension field and
                    // the export, which then agree.
                    currentExport.FormatSettings.FileExtension = fileExtension = ext;

                    // it gets reset somehow
                    currentExport.FileExtension = ext;

                    currentExport.FileName = currentExport.FileName.Substring(0, i);
                }

                // Exports of one data view, fast table or single query also store the base name as
                // the data table file name, in both settings objects.
                if (currentExport.DataViewObject != null || currentExport.FastTableObject != null
                    || currentExport.IsSingleQueryTrl)
                {
                    settings.FileNameDataTable = currentExport.Settings.FileNameDataTable = currentExport.FileName;
                }
            }
        }

        /// <summary>
        /// Shows the save dialog seeded from the box text; on OK stores the folder, lets
        /// updateSaveFile split the chosen name, and shows the full path in the box. The finally
        /// block disposes the dialog whatever happens.
        /// </summary>
        private void OpenFileDialog()
        {
            SaveFileDialog sfd = getSaveFileDialog(beFolderFileName.Text);
            try
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The folder is set here first and then set again by updateSaveFile from the
                    // same path, with the same trailing backslash.
                    settings.FileFolder = Path.GetDirectoryName(sfd.FileName);
                    if (!settings.FileFolder.EndsWith("\\"))
                    {
                        settings.FileFolder += "\\"; // make sure it ends with backslash but dont force initially empty path to it
                    }

                    currentExport.Settings.FileFolder = settings.FileFolder;
                    updateSaveFile(sfd.FileName);
                    beFolderFileName.Text = sfd.FileName;
                    this.UpdateFileInformation();
                    checkFileExists = false;
                }
            }
            finally
            {
                sfd.Dispose();
            }
        }

        /// <summary>
        /// On the file format page, insert statements need a table name unless many items are
        /// exported; every other format allows Next. On any other page Next is enabled whenever a
        /// page is shown.
        /// </summary>
        private void CheckTableNameForNext()
        {
            if (wizardExport.Page == wizardPageFileFormat)
            {
                if (currentExport.FormatSettings.FormatType == FileFormatType.InsertStatements)
                {
                    wizardExport.NextEnabled = currentExport.IsManyItems || !string.IsNullOrEmpty(teTableName.Text);
                }
                else
                {
                    wizardExport.NextEnabled = true;
                }
            }
            else
            {
                wizardExport.NextEnabled = wizardExport.Page != null;
            }
        }

        private void UnecessaryFunction()
        {
            fileFilter = Global.GetString(typeof(ExportWizard), "Comma Separated Values Files (*.csv)|*.csv");
            fileExtension = "csv";

            fileFilter = Global.GetString(typeof(ExportWizard), "Text files (*.txt)|*.txt");
            fileExtension = "txt";

            fileFilter = Global.GetString(typeof(ExportWizard), "Flat Files (*.fil)|*.fil");
            fileExtension = "fil";

            fileFilter = Global.GetString(typeof(ExportWizard), "Html Files (*.html)|*.html");
            fileExtension = "html";

            fileFilter = Global.GetString(typeof(ExportWizard), "Sql Files (*.sql)|*.sql");
            fileExtension = "sql";

            fileFilter = Global.GetString(typeof(ExportWizard), "Xml Files (*.xml)|*.xml");
            fileExtension = "xml";

            fileFilter = Global.GetString(typeof(ExportWizard), "Xml Schema Definition Files (*.xsd)|*.xsd");
            fileExtension = "xsd";

            fileFilter = Global.GetString(typeof(ExportWizard), "Excel Files (*.xls)|*.xls");
            fileExtension = "xls";
        }

        /// <summary>
        /// Acts only on the file location page; elsewhere NextEnabled is left as it is. Excel
        /// instance output needs no file.
        /// </summary>
        private void CheckToEnableFinishButton()
        {
            if (wizardExport.Page == wizardPageFileLocation)
            {
                if (currentExport.FormatSettings.FormatType == FileFormatType.ExcelInstance)
                {
                    wizardExport.NextEnabled = true;
                }
                else
                {
                    if (currentExport.IsManyItems)
                    {
                        // Many items need only a folder, because each item gets its own file;
                        // output option 1 needs neither folder nor file name.
                        wizardExport.NextEnabled = radioGroupOutput.SelectedIndex == 1 || (!string.IsNullOrEmpty(settings.FileFolder));
                    }
                    else
                    {
                        // A single item needs a file name that outputControl accepts, unless
                        // output option 1 is selected.
                        wizardExport.NextEnabled = radioGroupOutput.SelectedIndex == 1 || outputControl.CheckIfFileNameOK(beFolderFileName.Text);
                    }
                }
            }
        }
    }
}
