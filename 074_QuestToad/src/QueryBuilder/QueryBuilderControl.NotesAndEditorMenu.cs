/*
 * Holds the query builder control's handlers for notes, the SQL editor's context menu, rebuilding
 * the diagram from edited SQL, docked tool windows, and the global WHERE and HAVING clauses. Notes
 * live in the persistent cache under the QueryBuilderNotes dimension. They are keyed by a table's
 * location, by a relation key built in GetRelationNotesId, or by the diagram id, and the add and
 * remove handlers choose the key from the active diagram object in the same order. The editor menu
 * is filled lazily on its first popup and rebuilt in part on every popup while a connection
 * exists, and its items' enabled states are refreshed when it opens. VisualizeQuery rebuilds the
 * diagram from edited SQL and resets the baseline used for difference highlighting.
 */
using System;
using Quest.Toad.Util.Iterators;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using ActiproSoftware.ComponentModel;
using DevExpress.XtraBars;
using Quest.QP5;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Trl;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Highlighting;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.ExplainPlan;
using Quest.Toad.ModelerDrawing;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.ObjectSearch;
using Quest.Toad.QueryBuilder.ReverseEngineerSql;
using Quest.Toad.Util;
using SyntaxEditor = ActiproSoftware.SyntaxEditor.SyntaxEditor;
using ManagedPROGMAN = Quest.PersistentCache;
using DevExpress.XtraGrid.Views.Grid;

namespace Quest.Toad.QueryBuilder
{
    using PersistentCache = Quest.PersistentCache.PersistentCache;

    public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, System.Xml.Serialization.IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
    {
        #region Private methods

        /// <summary>
        /// Shows the notes form at the mouse pointer, preloaded with any cached notes for the key.
        /// On OK, an empty result deletes the entry and any other text inserts or replaces it, and
        /// the control is marked modified only when the text changed. Cancel leaves the cache
        /// untouched.
        /// </summary>
        private void UpdateNotes(string id)
        {
            string location = Global.PrepareForSelectParameter(id);

            using (NotesForm form = new NotesForm())
            {
                if (PersistentCache.Contains(location, ManagedPROGMAN.DimensionTypes.QueryBuilderNotes))
                    form.Xml = PersistentCache.GetValue(location, ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                // Captured after loading, so the final comparison sees only the user's edits; with
                // no cached entry it is the form's own starting value.
                String oldXml = form.Xml;

                form.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    String newXml = form.Xml;
                    if (String.IsNullOrEmpty(newXml))
                        PersistentCache.Delete(location, ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                    else
                        PersistentCache.InsertUpdate(location, ManagedPROGMAN.DimensionTypes.QueryBuilderNotes, newXml);
                    if (newXml != oldXml)
                        IsModified = true;
                }
            }
        }

        private void menuItemDiagramNotes_Click(object sender, ItemClickEventArgs e)
        {
            // The key is chosen by testing table, then column, then relation, then the whole
            // diagram when nothing is active; a column's notes belong to its owning table, so the
            // two share one key.
            TableObject tableObject = diagramControl.ActiveObject as TableObject;
            if (tableObject != null)
            {
                ITrl trl = (ITrl)tableObject.Tag;
                UpdateNotes(trl.Location);
                // After editing, the table's icon is recomputed and a Modified alert is raised for
                // the table object.
                tableObject.Icon = GetTableIcon(trl);
                NotificationManager.DBObjectAlert(this, trl, ObjectActivity.Modified);
            }
            else
            {
                ColumnObject columnObject = diagramControl.ActiveObject as ColumnObject;
                if (columnObject != null)
                {
                    ITrl tableTrl = (ITrl)columnObject.Table.Tag;
                    UpdateNotes(tableTrl.Location);
                    columnObject.Table.Icon = GetTableIcon(tableTrl);
                    NotificationManager.DBObjectAlert(this, tableTrl, ObjectActivity.Modified);
                }
                else
                {
                    RelationObject relationObject = diagramControl.ActiveObject as RelationObject;
                    if (relationObject != null)
                    {
                        UpdateNotes(GetRelationNotesId(relationObject));
                        // Every line of the relation gets the same marker: a fixed image from the
                        // global image list when notes now exist for the relation, and none
                        // otherwise.
                        foreach (RelationLineObject relationLineObject in relationObject.Lines)
                        {
                            if (PersistentCache.Contains(GetRelationNotesId(relationObject), ManagedPROGMAN.DimensionTypes.QueryBuilderNotes))
                                relationLineObject.SecondPointImage2 = Global.ImageList.Images[455];
                            else
                                relationLineObject.SecondPointImage2 = null;
                        }
                    }
                    else
                        UpdateNotes(diagramId.ToString("D"));
                }
            }
        }

        /// <summary>
        /// Builds the relation's key from the diagram id, the relation's text, each column location
        /// of the first side and then each of the second, all joined by commas. Commas in the
        /// relation text become '+' so that they can't pose as separators: diagram id D, relation
        /// "A,B" and columns c1 and c2 give "D,A+B,c1,c2" before PrepareForSelectParameter is
        /// applied. The key depends on column order.
        /// </summary>
        public string GetRelationNotesId(RelationObject relationObject)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(diagramId.ToString("D"));
            sb.Append(",");
            sb.Append(relationObject.ToString().Replace(',', '+'));
            foreach (ColumnObject columnObject in relationObject.Columns1)
            {
                sb.Append(",");
                sb.Append(((ITrl)columnObject.Tag).Location);
            }
            foreach (ColumnObject columnObject in relationObject.Columns2)
            {
                sb.Append(",");
                sb.Append(((ITrl)columnObject.Tag).Location);
            }
            return Global.PrepareForSelectParameter(sb.ToString());
        }

        /// <summary>
        /// Deletes with the pattern of the diagram id followed by "*". Diagram keys and relation
        /// keys are built starting with the diagram id, while table keys (table locations) are not.
        /// Skipped in design mode and under unit tests.
        /// </summary>
        private void CleanPersistentCache()
        {
            string delete = String.Format("{0}*", diagramId.ToString("D"));

            if (!Global.InDesignMode && !Global.UnitTesting)
                PersistentCache.Delete(delete, ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
        }

        private void menuItemDiagramRemoveNotes_Click(object sender, EventArgs e)
        {
            // Lets an EventArgs menu event share the ItemClickEventArgs body; the arguments are
            // not read there, so null is passed.
            menuItemDiagramRemoveNotes_Click(sender, null);
        }

        private void menuItemDiagramRemoveNotes_Click(object sender, ItemClickEventArgs e)
        {
            // Deletion happens only after a Yes. The key is chosen as in
            // menuItemDiagramNotes_Click, so a column deletes its table's notes.
            if (ConfirmationForm.Show(
                ConfirmationButtons.YesNo,
                Global.GetString(typeof(QueryBuilderControl), "Delete Notes"),
                Global.GetString(typeof(QueryBuilderControl), "Delete the notes associated with the current object.")) == DialogResult.Yes)
            {
                try
                {
                    TableObject tableObject = diagramControl.ActiveObject as TableObject;
                    if (tableObject != null)
                    {
                        ITrl trl = (ITrl)tableObject.Tag;
                        PersistentCache.Delete(Global.PrepareForSelectParameter(trl.Location), ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                        NotificationManager.DBObjectAlert(this, trl, ObjectActivity.Modified);
                    }
                    else
                    {
                        ColumnObject columnObject = diagramControl.ActiveObject as ColumnObject;
                        if (columnObject != null)
                        {
                            ITrl tableTrl = (ITrl)columnObject.Table.Tag;
                            PersistentCache.Delete(Global.PrepareForSelectParameter(tableTrl.Location), ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                            NotificationManager.DBObjectAlert(this, tableTrl, ObjectActivity.Modified);
                        }
                        else
                        {
                            RelationObject relationObject = diagramControl.ActiveObject as RelationObject;
                            if (relationObject != null)
                                PersistentCache.Delete(GetRelationNotesId(relationObject), ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                            else
                                PersistentCache.Delete(diagramId.ToString("D"), ManagedPROGMAN.DimensionTypes.QueryBuilderNotes);
                        }
                    }
                }
                finally
                {
                    // In finally, so table icons are refreshed even when a delete throws.
                    SetTableObjectIcon();
                }
            }
        }

        private void ColorDiagramAfterFirstTable()
        {
            // Runs once per control: the flag is cleared on the first call, and at that point the
            // diagram's background image is removed unless the query is heterogeneous.
            if (firstTable)
            {
                firstTable = false;
                if (!heterogeneousQuery)
                    diagramControl.BackgroundImage = null;
            }
        }

        private void menuItemFindLookup_Click(object sender, EventArgs e)
        {
            LookupHelper.ShowLookupTableWiz(diagramControl);
        }

        private void menuItemFindLookupRemove_Click(object sender, EventArgs e)
        {
            ColumnObject columnObject = LookupHelper.CurrentColumn(diagramControl);
            // Removes lookup information for the column that LookupHelper reports as current in
            // the diagram.
            LookupHelper.DeleteLookupInfo(columnObject, diagramControl);
        }
        #endregion

        #region Private handlers
        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In a read-only editor, a keypress offers to send the query to the SQL editor
            // instead; otherwise the control's modified flag follows the editor's.
            if (editorControl.ReadOnly)
            {
                if (ConfirmationForm.Show(
                    Confirmations.QueryBuilderSendToEditor,
                    ConfirmationButtons.YesNo,
                    Global.GetString(typeof(QueryBuilderControl), "Send to Editor"),
                    Global.GetString(typeof(QueryBuilderControl), "The query cannot be edited in the Query Builder. Do you want to send the query to the SQL Editor?")) == DialogResult.Yes)
                    DoShowEditor();
            }
            else
                IsModified = editorControl.IsModified;
        }

        private void Editor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            // Runs on every text change, so the highlighting tracks each edit against the
            // baseline.
            HighlightDifferences();
        }

        private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            LoadEditorMenu();
        }

        private void editorControl_Enter(object sender, EventArgs e)
        {
            // Assigning the property its own value runs its setter again each time the editor
            // gains focus.
            SelectedDatabase = SelectedDatabase;
        }

        private void editorControl_MouseMove(object sender, MouseEventArgs e)
        {
            SqlBuilder.ShowLinkIfOverDateRange(editorControl);
        }

        private void editorControl_MouseLeave(object sender, EventArgs e)
        {
            SqlBuilder.RemoveDateRangeLink(editorControl);
        }

        private void editorControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored so that MouseUp can tell a click from a drag.
            m_mouseDownLocation = e.Location;
        }

        private void editorControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left click with no movement between down and up opens the date-range info, so
            // dragging to select text does not.
            if ((e.Button == MouseButtons.Left) && (e.Location == m_mouseDownLocation))
                SqlBuilder.ShowDateRangeInfoIfOverLink(editorControl);
        }

        private void LoadEditorMenu()
        {
            // The fixed items are added once; firstPopup prevents duplicates on later popups.
            if (firstPopup)
            {
                firstPopup = false;

                if (editorControl.PopupMenu.ItemLinks.Count > 0)
                    editorControl.PopupMenu.ItemLinks[0].BeginGroup = true;

                #region Visualize Query
                ActionEntry actionEntry = ActionManager.GetActionByName("QueryBuilder.VisualizeQuery");
                if (actionEntry != null)
                {
                    barButtonItemVisualizeQuery = new BarButtonItem(editorControl.BarManager, actionEntry.Caption);
                    barButtonItemVisualizeQuery.Name = "barButtonItemVisualizeQuery";
                    barButtonItemVisualizeQuery.GroupIndex = 99;
                    barButtonItemVisualizeQuery.Tag = actionEntry;
                    barButtonItemVisualizeQuery.ItemClick += new ItemClickEventHandler(barButtonItemVisualizeQuery_ItemClick);
                    // Each block below inserts at index 0, so later inserts end up higher. When
                    // every item is created, the top reads Execute, Editor, global WHERE, global
                    // HAVING, Visualize Query, then the original items.
                    editorControl.PopupMenu.ItemLinks.Insert(0, barButtonItemVisualizeQuery);
                }
                #endregion

                #region Global having clause menu item
                editorControl.PopupMenu.ItemLinks.Insert(0, barButtonItemGlobalHavingClause);
                #endregion

                #region Global where clause menu item
                editorControl.PopupMenu.ItemLinks.Insert(0, barButtonItemGlobalWhereClause);
                #endregion

                #region Editor
                if (barButtonItemEditor == null)
                {
                    barButtonItemEditor = new BarButtonItem(editorControl.BarManager, menuItemEditor.Caption);
                    barButtonItemEditor.Name = "barButtonItemEditor";
                    barButtonItemEditor.GroupIndex = 99;
                    barButtonItemEditor.ItemClick += new ItemClickEventHandler(barButtonItemEditor_ItemClick);
                    editorControl.PopupMenu.ItemLinks.Insert(0, barButtonItemEditor);
                }
                #endregion

                #region Execute
                if (barButtonItemExecute == null)
                {
                    barButtonItemExecute = new BarButtonItem(editorControl.BarManager, menuItemExecute.Caption);
                    barButtonItemExecute.Name = "barButtonItemExecute";
                    barButtonItemExecute.GroupIndex = 99;
                    barButtonItemExecute.ItemClick += new ItemClickEventHandler(barButtonItemExecute_ItemClick);
                    BarItemLink barItemLink = editorControl.PopupMenu.ItemLinks.Insert(0, barButtonItemExecute);
                    barItemLink.BeginGroup = true;
                }
                #endregion

                #region Statement Type
                // The statement type and set operator submenus are appended at the bottom, the
                // first starting a new group; each is skipped while its toolbar singleton has not
                // been created.
                if (barItemStatementType == null && ActionBarStatementType.Instance != null)
                {
                    barItemStatementType = ActionBarStatementType.Instance.SubMenu;
                    editorControl.PopupMenu.ItemLinks.Add(barItemStatementType, true);
                }
                #endregion

                #region Set Operator
                if (barItemSetOperator == null && ActionBarAddSetOperation.Instance != null)
                {
                    barItemSetOperator = ActionBarAddSetOperation.Instance.SubMenu;
                    editorControl.PopupMenu.ItemLinks.Add(barItemSetOperator, false);
                }
                #endregion
            }

            // These items are rebuilt on every popup while a connection exists, because their
            // action names depend on the connection type.
            if (connection != null)
            {
                #region View DOE Wizard
                if (barButtonItemViewDOE != null)
                {
                    // The old item's handler is detached and its links removed first, so repeated
                    // popups never leave duplicate entries or double click handlers.
                    barButtonItemViewDOE.ItemClick -= barButtonItemViewDOE_ItemClick;
                    foreach (BarItemLink barItemLink in new IterIsolate(barButtonItemViewDOE.Links))
                        editorControl.PopupMenu.ItemLinks.Remove(barItemLink);
                }

                // The action name comes from the connection type: type T looks up
                // "T.CreateViewFromSql", and a type without that action gets no item.
                ActionEntry actionEntry = ActionManager.GetActionByName(String.Format("{0}.CreateViewFromSql", connection.Type));
                if (actionEntry != null)
                {
                    barButtonItemViewDOE = new BarButtonItem(editorControl.BarManager, actionEntry.Caption);
                    barButtonItemViewDOE.Name = "barButtonItemViewDOE";
                    barButtonItemViewDOE.GroupIndex = 99;
                    barButtonItemViewDOE.ItemClick += new ItemClickEventHandler(barButtonItemViewDOE_ItemClick);
                    // Index 4 places the item after the first four items, just below global HAVING
                    // when all first-popup items exist; the MQ table item, inserted next at the
                    // same index, lands just above it.
                    editorControl.PopupMenu.ItemLinks.Insert(4, barButtonItemViewDOE);
                }
                #endregion

                #region MQ Table DOE Wizard
                if (barButtonItemMQTableDOE != null)
                {
                    barButtonItemMQTableDOE.ItemClick -= barButtonItemMQTableDOE_ItemClick;
                    foreach (BarItemLink barItemLink in new IterIsolate(barButtonItemMQTableDOE.Links))
                        editorControl.PopupMenu.ItemLinks.Remove(barItemLink);
                }

                actionEntry = ActionManager.GetActionByName(String.Format("{0}.CreateMQTableFromSql", connection.Type));
                if (actionEntry != null)
                {
                    barButtonItemMQTableDOE = new BarButtonItem(editorControl.BarManager, actionEntry.Caption);
                    barButtonItemMQTableDOE.Name = "barButtonItemMQTableDOE";
                    barButtonItemMQTableDOE.GroupIndex = 99;
                    barButtonItemMQTableDOE.ItemClick += new ItemClickEventHandler(barButtonItemMQTableDOE_ItemClick);
                    editorControl.PopupMenu.ItemLinks.Insert(4, barButtonItemMQTableDOE);
                }
                #endregion

                if (String.IsNullOrEmpty(sqlText))
                {
                    // Only disabled here; contextMenuDiagramControl_BeforePopup sets it from
                    // sqlText in both directions.
                    bbiAddVirtualView.Enabled = false;
                }
            }
        }

        private void PopupMenu_Popup(object sender, EventArgs e)
        {
            #region Visualize Query

            // Disabled first, so the item stays off unless the idle method found below enables it.
            barButtonItemVisualizeQuery.Enabled = false;
            ActionEntry actionEntry = (ActionEntry)barButtonItemVisualizeQuery.Tag;
            // The idle method is looked up by reflection once and cached: any visibility, static
            // or instance, taking one BarItem. If none is found, the lookup repeats on the next
            // popup.
            if (idleDelegate == null)
            {
                Type type = actionEntry.Invoker.GetActionType(actionEntry.IdleClassName);
                idleDelegate = type.GetMethod(
                    actionEntry.IdleDelegateName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy,
                    null, new Type[] { typeof(BarItem) }, null);
            }

            if (idleDelegate != null)
                actionEntry.Invoker.Invoke(idleDelegate, new object[] { barButtonItemVisualizeQuery });

            #endregion

            #region Execute
            // Each remaining item is refreshed only if it exists; the view item gets two updates,
            // BarItemUpdate and then CreateViewBarItemUpdate.
            if (barButtonItemExecute != null)
                BarItemUpdate(barButtonItemExecute);
            #endregion
            #region View DOE
            if (barButtonItemViewDOE != null)
                BarItemUpdate(barButtonItemViewDOE);
            #endregion
            #region Global where clause
            if (barButtonItemGlobalWhereClause != null)
                BarItemUpdate(barButtonItemGlobalWhereClause);
            #endregion
            #region Global having clause
            if (barButtonItemGlobalHavingClause != null)
                GlobalHavingClauseUpdate(barButtonItemGlobalHavingClause);
            #endregion
            #region CreateViewBarItem
            if (barButtonItemViewDOE != null)
                CreateViewBarItemUpdate(barButtonItemViewDOE);
            #endregion
            #region CreateMQTableBarItem
            if (barButtonItemMQTableDOE != null)
                CreateViewBarItemUpdate(barButtonItemMQTableDOE);
            #endregion
        }

        /// <summary>
        /// Drops every whitespace character, including tabs and line breaks, so "SELECT a  FROM t"
        /// becomes "SELECTaFROMt"; a null value throws.
        /// </summary>
        private static string StripWhiteSpace(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value.ToCharArray())
            {
                if (!Char.IsWhiteSpace(ch))
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        private void HighlightDifferences()
        {
            // Requires highlighting to be switched on, a non-empty baseline in unmodifiedSqlText,
            // and an editor with text; otherwise the current highlighting is left as it is.
            if (useDifferenceHighlighting && !String.IsNullOrEmpty(unmodifiedSqlText) && editorControl != null && !String.IsNullOrEmpty(editorControl.Editor.Text))
                HighlightDifferences(unmodifiedSqlText, editorControl.Editor);
        }

        public void VisualizeQuery()
        {
            // Runs only while the editor reports modified text, and the reversing flag blocks a
            // nested call while a rebuild is under way.
            if (editorControl != null && editorControl.IsModified && !reversing)
            {
                reversing = true;
                // BeginLoad and EndLoad bracket the rebuild; finally restores both the load state
                // and the flag even if reverse engineering throws.
                BeginLoad();
                try
                {
                    ReverseEngineerSql.ReverseEngineerSql reverseEngineerSql = ReverseEngineerSql.ReverseEngineerSql.ReverseEngineer(this);
                    // Under unit tests the first error is thrown, so the test fails instead of
                    // showing a dialog.
                    if (Global.UnitTesting && reverseEngineerSql.HasErrors && reverseEngineerSql.Errors != null && reverseEngineerSql.Errors.Count > 0)
                        throw new Exception(reverseEngineerSql.Errors[0].ToString());

                    if (reverseEngineerSql.HasErrors)
                    {
                        ConfirmationForm.Show(
                            Confirmations.QueryBuilderReverseEngineerHasErrors,
                            ConfirmationButtons.OK,
                            Global.GetString(typeof(QueryBuilderControl), "Modeling Query"),
                            Global.GetString(typeof(QueryBuilderControl), "The query cannot be modeled. You can execute the query without modeling it or correct the flagged problems to continue."));
                        // The errors are sent to the output window later through BeginInvoke, not
                        // inside this call.
                        Global.BeginInvoke(new OutputControlHandler(this.UpdateOutputControl), this, reverseEngineerSql.Errors);
                    }
                    else
                    {
                        // On success, the regenerated SQL becomes PreviousSqlText and the editor's
                        // current text becomes the new baseline, so highlighting restarts with no
                        // differences and the editor counts as unmodified.
                        PreviousSqlText = SendSql();
                        unmodifiedSqlText = editorControl.Editor.Text;
                        ClearDifferences();
                        editorControl.IsModified = false;
                    }
                }
                finally
                {
                    EndLoad();
                    reversing = false;
                }
            }
        }

        private void UpdateOutputControl(object sender, List<object> errorList)
        {
            IConnection conn = Connection;
            IDbConnection idbConnection = null;
            // Without a connection, the category carries null for both the connection and its
            // database connection.
            if (conn != null)
                idbConnection = conn.Db();
            OutputEventArgs.OutputCategory bcOutputWindowCategory = new OutputEventArgs.OutputCategory(
                Global.GetString(typeof(QueryBuilderControl), "Query"), conn, idbConnection);

            // The earlier "Query" category is removed first, so each run's errors replace those of
            // the last run.
            if (this.HasScriptResultsControl)
                this.ScriptResultsControl.RemoveOutputCategory(bcOutputWindowCategory.Caption);

            foreach (object error in errorList)
            {
                // An OutputNotification supplies its own model, icon and text; any other error is
                // sent as its string, with this control and a fixed icon index.
                OutputNotification notification = error as OutputNotification;
                if (notification != null)
                    NotificationManager.SendOutput(notification.Model, notification.Icon, bcOutputWindowCategory, notification.Text);
                else
                    NotificationManager.SendOutput(this, 330, bcOutputWindowCategory, error.ToString());
            }

            // The generated query window is brought forward only while it belongs to a dock
            // manager.
            if (toolWindowGeneratedQuery.DockManager != null)
                toolWindowGeneratedQuery.Activate(true);
        }
        #endregion

        public void PersistentCacheChange(object sender, PersistentCacheArgs args)
        {
            // Cache changes are passed on to LookupHelper together with the diagram.
            LookupHelper.PersistentCacheChange(sender, args, diagramControl);
        }

        internal void Cancel()
        {
            // Does nothing when no script engine exists.
            if (scriptEngine != null)
                scriptEngine.Cancel();
        }

        internal bool ScriptIsRunning()
        {
            // Running means that an engine exists and reports itself alive.
            return ((scriptEngine != null) && (scriptEngine.IsAlive));
        }

        #region Context Menu
        private void contextMenuDiagramControl_BeforePopup(object sender, CancelEventArgs e)
        {
            // If user right-clicks on an object then they are most likely trying to access 
            // an action relating to the object like Edit Table.
            if (diagramControl.ActiveObject != null)
            {
                e.Cancel = true;
            }
            
            // These updates run whether or not the popup was cancelled above.
            ParentDocumentForm.CancelRunningQueryUpdate(CancelQueryButton);
            ParentDocumentForm.AnsiJoinsBarItemUpdate(ANSIJoinToggle);
            // Explain is only switched off here, never on.
            if (!ExplainPlanControl.IsExplainSupported(Connection))
                ExplainButton.Enabled = false;
            // The caption wording depends on the platform flag.
            ExplainButton.Caption = Global.GetString(typeof(QueryBuilderControl), (Global.IsSybasePlatform ? "Execute Query Plan" : "Execute Explain Plan"));
            ParentDocumentForm.BarItemUpdate(ExplainButton);

            // The virtual view item is enabled exactly when there is SQL text.
            if (String.IsNullOrEmpty(sqlText))
            {
                bbiAddVirtualView.Enabled = false;
            }
            else
            {
                bbiAddVirtualView.Enabled = true;
            }
        }
        #endregion

        #region Editor Control
        private void gridViewCriteria_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Right-clicking the criteria grid opens the diagram's context menu at the same spot,
            // converted from grid coordinates to screen coordinates.
            contextMenuDiagramControl.ShowPopup(gridControlCriteria.PointToScreen(e.Point));
        }

        private void statementType_Popup(object sender, EventArgs e)
        {
            BarSubItem barSubItem = sender as BarSubItem;
            if ((barSubItem != null) && (parentDocumentForm != null))
            {
                StatementTypeEnum statementTypeValue;
                foreach (BarItemLink barItemLink in barSubItem.ItemLinks)
                {
                    // Tags hold enum names set by ActionBarStatementType.AddType, so parsing gets
                    // the type back; a tag that is not a name would make Enum.Parse throw.
                    statementTypeValue = ((StatementTypeEnum)Enum.Parse(typeof(StatementTypeEnum), barItemLink.Item.Tag.ToString()));
                    switch (statementTypeValue)
                    {
                        case StatementTypeEnum.Select:
                            // Select, create-table-as and create-view each have their own update
                            // on the parent form, while Insert, Update and Delete share one.
                            parentDocumentForm.ActionBarStatmentTypeUpdateSelect(barItemLink.Item);
                            break;
                        case StatementTypeEnum.Insert:
                            parentDocumentForm.ActionBarStatmentTypeUpdate(barItemLink.Item);
                            break;
                        case StatementTypeEnum.Update:
                            parentDocumentForm.ActionBarStatmentTypeUpdate(barItemLink.Item);
                            break;
                        case StatementTypeEnum.Delete:
                            parentDocumentForm.ActionBarStatmentTypeUpdate(barItemLink.Item);
                            break;
                        case StatementTypeEnum.CreateAsSelect:
                            parentDocumentForm.ActionBarStatementTypeCreateAsUpdate(barItemLink.Item);
                            break;
                        case StatementTypeEnum.CreateView:
                            parentDocumentForm.ActionBarStatementTypeViewUpdate(barItemLink.Item);
                            break;
                    }
                }
            }
        }
        #endregion

        #region Diagram control
        private void menuItemRelationNotes_Click(object sender, EventArgs e)
        {
            // Relation notes reuse the diagram notes handler, which works from the active object;
            // null is passed because the arguments are not read.
            menuItemDiagramNotes_Click(sender, null);
        }
        #endregion
        #region Dock manager
        private void dockManager_WindowFocused(object sender, TabbedMdiWindowEventArgs e)
        {
            // Tool window contents are created lazily, when a window is focused or slides out from
            // auto-hide.
            CreateDockWindow(e.TabbedMdiWindow);
        }

        private void dockManager_AutoHideToolWindowDisplaying(object sender, TabbedMdiWindowEventArgs e)
        {
            RefreshTitleBars();
            CreateDockWindow(e.TabbedMdiWindow);
        }

        private void CreateDockWindow(TabbedMdiWindow tabbedMdiWindow)
        {
            // Only the generated query and results windows have content built here; other windows
            // are ignored.
            if (tabbedMdiWindow == toolWindowGeneratedQuery)
                CreateEditorControl();
            else if (tabbedMdiWindow == toolWindowResults)
                CreateScriptResult();
        }

        private void dockManager_ToolWindowDragged(object sender, EventArgs e)
        {
            RefreshTitleBars();
        }

        private void RefreshTitleBars()
        {
            foreach (ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow in dockManager.ToolWindows)
            {
                // A title bar is shown only on a window that is not auto-hidden and shares its
                // container with at least one other window: two windows tabbed together both get
                // one, and a window alone gets none.
                if ((toolWindow.State != ToolWindowState.AutoHide) && (toolWindow.ToolWindowContainer != null) && (toolWindow.ToolWindowContainer.ToolWindows.Count > 1))
                    toolWindow.HasTitleBar = DefaultableBoolean.True;
                else
                    toolWindow.HasTitleBar = DefaultableBoolean.False;
            }
        }
        #endregion

        public SubQueryObject GetGlobalWhereClause()
        {
            SubQueryObject globalWhereClause = null;
            // Returns the first sub-query object whose name equals the global WHERE title, or null
            // when the diagram has none.
            foreach (object o in DiagramControl.Objects)
            {
                SubQueryObject sqo = o as SubQueryObject;
                if (sqo != null && sqo.Name == globalWhereClauseTitle)
                {
                    globalWhereClause = sqo;
                    break;
                }
            }

            return globalWhereClause;
        }

        public void GlobalWhereClauseEdit()
        {
            using (GlobalWhereClauseForm form = new GlobalWhereClauseForm(this))
            {
                form.Text = globalWhereClauseTitle;
                // This may be a new object not yet in the diagram. It is added only after OK, so
                // cancelling leaves the diagram unchanged, and the SQL is regenerated after the
                // change.
                SubQueryObject globalWhereClause = GlobalWhereClause();
                form.EditValue = globalWhereClause.Text;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    globalWhereClause.Text = form.EditValue;
                    DiagramControl.Objects.Add(globalWhereClause);
                    GenerateSqlStatement();
                }
            }
        }

        public void GlobalHavingClauseEdit()
        {
            using (GlobalWhereClauseForm form = new GlobalWhereClauseForm(this))
            {
                form.Text = globalHavingClauseTitle;
                // Same flow as the WHERE editor, for the object that GlobalHavingClause returns.
                SubQueryObject globalHavingClause = GlobalHavingClause();
                form.EditValue = globalHavingClause.Text;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    globalHavingClause.Text = form.EditValue;
                    DiagramControl.Objects.Add(globalHavingClause);
                    GenerateSqlStatement();
                }
            }
        }

        /// <summary>
        /// Returns the existing global WHERE object, or a new one named with its title. A new one
        /// is placed by asking the diagram for a location from its size and half that size (200 by
        /// 100 gives the point 100, 50), but it is not added to the diagram here.
        /// </summary>
        public SubQueryObject GlobalWhereClause()
        {
            SubQueryObject globalWhereClause = GetGlobalWhereClause();
            if (globalWhereClause == null)
            {
                globalWhereClause = new SubQueryObject(globalWhereClauseTitle);
                globalWhereClause.Location = diagramControl.GetLocation(globalWhereClause.Size, new Point(globalWhereClause.Size.Width / 2, globalWhereClause.Size.Height / 2));
            }
            return globalWhereClause;
        }
    }
}
