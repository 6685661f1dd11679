/*
 * Wires the query builder's diagram, criteria grid and generated SQL together, and sets up and
 * tears down the control. Diagram events for columns and tables add, update or remove criteria
 * grid columns, and the grid's events pick an editor for each cell, block edits on read-only cells
 * and apply alias, aggregate and sort changes. Most paths end in GenerateSqlStatement. The
 * criteria data lives in dataTableCriteria, one row per rowIndex* field and one data column per
 * selected column, so handlers read and write cells by those indexes. Every constructor except the
 * parameterless one must run InitializeQueryBuilderControl, and Dispose unhooks what it hooked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.VirtualViews.ToadView;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraEditors;
using System.Text.RegularExpressions;
using Quest.Toad.Notification;
using System.IO;
using ActiproSoftware.Windows.Extensions;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Settings;

namespace Quest.Toad.QueryBuilder
{
    /// <summary>
    /// Summary description for QueryBuilderControl.
    /// </summary>
    public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
    {
        #region Fields (142) 

        private readonly Hashtable groupingHashTable = new Hashtable();
        private readonly Hashtable orderByHashTable = new Hashtable();
        /// <summary>
        /// When false, selecting tab index 1 of the script results tab control shows
        /// groupByMessage; see tabControl_SelectedIndexChanged.
        /// </summary>
        private bool groupByOrAggregateComplete = true;
        /// <summary>
        /// Subquery controls. Dispose unhooks model_SubQueryUpdated from each one, so anything that
        /// subscribes a control must also add it here.
        /// </summary>
        private readonly ArrayList modelList = new ArrayList();
        /// <summary>
        /// Subquery controls kept separately from modelList; nothing in this part of the class
        /// reads it.
        /// </summary>
        private readonly ArrayList subQueryList = new ArrayList();
        /// <summary>
        /// A new Guid is generated for each control instance when it is constructed.
        /// </summary>
        private Guid diagramId = Guid.NewGuid();

        private bool ansiJoins = true;
        /// <summary>
        /// Relations removed from the diagram are kept here and disposed only when this control is
        /// disposed.
        /// </summary>
        private readonly List<RelationObject> deletedRelations = new List<RelationObject>();
        /// <summary>
        /// Controls combined by a set operation. Dispose unhooks model_UnionUpdated from each one.
        /// </summary>
        private readonly List<QueryBuilderControl> unionList = new List<QueryBuilderControl>();
        private bool firstPopup = true;
        private bool firstTable = true;
        private Point m_mouseDownLocation = Point.Empty;
        /// <summary>
        /// Connections keyed by a string id; nothing in this part of the class reads it.
        /// </summary>
        private Dictionary<string, IConnection> connectionMap = new Dictionary<string, IConnection>();

        // maps connectionId of original diagram connection to substituted Connection
        private Dictionary<string, ConnectionMap> connectionSubstitutionMap =
            new Dictionary<string, ConnectionMap>();

        private string selectedDatabase = string.Empty;
        /// <summary>
        /// These three flags are readonly and set only here, so they stay true for the life of the
        /// control.
        /// </summary>
        private readonly bool trimSpaces = true;
        private readonly bool ignoreSpaces = true;
        private readonly bool ignoreCase = true;

        #endregion Fields 

        #region Constructors (3) 

        /// <summary>
        /// Does not call InitializeQueryBuilderControl, so the designer components, status bar
        /// items and script engine manager are not created.
        /// </summary>
        public QueryBuilderControl()
        {
        }

        /// <summary>
        /// When visual is false the control is created hidden and skips the context menu and
        /// diagram activation setup. AutoScroll is turned on only by this constructor.
        /// </summary>
        public QueryBuilderControl(bool visual)
        {
            InitializeQueryBuilderControl(visual);
            AutoScroll = true;
        }

        /// <summary>
        /// Always builds a visual control, and stores the subquery condition only after
        /// initialization has finished.
        /// </summary>
        public QueryBuilderControl(string subQueryCondition)
        {
            InitializeQueryBuilderControl(true);
            this.subQueryCondition = subQueryCondition;
        }

        #endregion Constructors 

        #region Properties (12) 

        /// <summary>
        /// When true, removing a table from the diagram does not call ResetConnections, so the
        /// query stays heterogeneous even if every remaining table shares one connection.
        /// </summary>
        internal bool StayHeterogeneous { get; set; }
        #endregion Properties 

        #region Methods (156) 

        /// <summary>
        /// Shared setup for the public constructors. InitializeComponent must come first because
        /// the later steps use controls it creates, such as the dock manager, the diagram context
        /// menu and the criteria grid.
        /// </summary>
        private void InitializeQueryBuilderControl(bool visual)
        {
            InitializeComponent();
            LoadDockLayout();
            InitializeStatusBarControls();
            InitializeCriteriaTable();
            // Paired with NotificationManager.RemoveSubscriber in Dispose, which runs even when
            // disposing is false.
            NotificationManager.AddSubscriber(this);
            scriptEngineManager = new ScriptEngineManager(this);
            Visible = visual;

            // Menu wiring and diagram activation are skipped for hidden controls and inside the
            // designer.
            if (visual && !Global.InDesignMode)
            {
                if (ActionBarStatementType.Instance != null)
                {
                    // The statement type submenu comes from a shared ActionBarStatementType
                    // instance, so this control adds its own Popup handler. Dispose removes that
                    // handler, which would otherwise stay attached to the shared item.
                    BarItem statementTypeItem = ActionBarStatementType.Instance.SubMenu;
                    ((BarSubItem)statementTypeItem).Popup += statementType_Popup;
                    contextMenuDiagramControl.ItemLinks.Add(statementTypeItem, true);
                }

                if (ActionBarAddSetOperation.Instance != null)
                {
                    BarItem setOperationItem = ActionBarAddSetOperation.Instance.SubMenu;
                    // The set operation submenu is forced visible and enabled before it is linked
                    // into this control's diagram context menu.
                    setOperationItem.Visibility = BarItemVisibility.Always;
                    setOperationItem.Enabled = true;
                    contextMenuDiagramControl.ItemLinks.Add(setOperationItem, false);
                }

                dockManager.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;
                // ActivateDiagram is queued through Global.BeginInvoke, so the diagram tool window
                // is activated after the constructor returns rather than during it.
                Global.BeginInvoke(new ActivateDiagramHandler(ActivateDiagram), new object[] { this, new EventArgs() });
            }
        }

        /// <summary>
        /// Builds the status bar message item and the execution duration item in code rather than
        /// in the designer. Dispose releases both of them explicitly.
        /// </summary>
        private void InitializeStatusBarControls()
        {
            bsiMessage = new BarMessageItem();
            bsiCurrentQuery = new BarStaticItem();
            // AutoSize is turned off so the fixed width of 100 holds, and StringAlignment.Far
            // right-aligns the duration text inside it.
            bsiCurrentQuery.AutoSize = BarStaticItemSize.None;
            bsiCurrentQuery.Width = 100;
            bsiCurrentQuery.TextAlignment = StringAlignment.Far;
            bsiCurrentQuery.Hint = Global.GetString(typeof(EditorForm), "Shows duration of current execution");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Everything in this block runs only for an explicit dispose. The notification
            // unsubscribe below runs in both cases.
            if (disposing)
            {
                bsiMessage.Dispose();
                bsiCurrentQuery.Dispose();

                // The dock layout is saved before the components are disposed, so the layout is
                // read while the dock manager still exists.
                SaveDockLayout();
                CleanPersistentCache();

                if (components != null)
                {
                    components.Dispose();
                }

                if (scriptResultsControl != null)
                {
                    // Detaches this control from the script results tab control so that tab
                    // changes no longer reach a disposed control.
                    scriptResultsControl.InnerTabControl.SelectedIndexChanged -= tabControl_SelectedIndexChanged;
                }


                if (ActionBarStatementType.Instance != null)
                {
                    BarItem bi = ActionBarStatementType.Instance.SubMenu;
                    (((DevExpress.XtraBars.BarSubItem)(bi))).Popup -= statementType_Popup;
                }

                // Removes the handlers on the embedded editor control and its popup menu and
                // editor. The matching subscriptions are not in this part of the class, so any
                // handler added there must also be removed here.
                if (editorControl != null)
                {
                    editorControl.PopupMenu.BeforePopup -= PopupMenu_BeforePopup;
                    editorControl.PopupMenu.Popup -= PopupMenu_Popup;
                    editorControl.Editor.KeyPress -= Editor_KeyPress;
                    editorControl.Editor.DocumentTextChanged -= Editor_DocumentTextChanged;
                    editorControl.Enter -= editorControl_Enter;
                    editorControl.Editor.MouseDown -= editorControl_MouseDown;
                    editorControl.Editor.MouseUp -= editorControl_MouseUp;
                    editorControl.Editor.MouseMove -= editorControl_MouseMove;
                    editorControl.Editor.MouseLeave -= editorControl_MouseLeave;
                }

                if (menuItemLeftJoin != null)
                {
                    menuItemLeftJoin.Click -= menuItemJoin_Click;
                }

                if (menuItemRightJoin != null)
                {
                    menuItemRightJoin.Click -= menuItemJoin_Click;
                }

                if (barButtonItemVisualizeQuery != null)
                {
                    barButtonItemVisualizeQuery.ItemClick -= barButtonItemVisualizeQuery_ItemClick;
                }

                if (barButtonItemEditor != null)
                {
                    barButtonItemEditor.ItemClick -= barButtonItemEditor_ItemClick;
                }

                if (barButtonItemExecute != null)
                {
                    barButtonItemExecute.ItemClick -= barButtonItemExecute_ItemClick;
                }

                if (barButtonItemViewDOE != null)
                {
                    barButtonItemViewDOE.ItemClick -= barButtonItemViewDOE_ItemClick;
                }

                if (barButtonItemMQTableDOE != null)
                {
                    barButtonItemMQTableDOE.ItemClick -= barButtonItemMQTableDOE_ItemClick;
                }


                // Unhooks from every subquery and union control so they no longer hold references
                // back to this disposed control.
                foreach (QueryBuilderControl model in modelList)
                {
                    model.SubQueryUpdated -= model_SubQueryUpdated;
                }

                foreach (QueryBuilderControl model in unionList)
                {
                    model.UnionUpdated -= model_UnionUpdated;
                }

                foreach (RelationObject rel in deletedRelations)
                {
                    rel.Dispose();
                }

                // The script engine manager was created with this control as its argument in
                // InitializeQueryBuilderControl and is released last in the disposing block.
                scriptEngineManager.Dispose();
            }

            NotificationManager.RemoveSubscriber(this);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when a subquery control changes. It regenerates this query's SQL, takes the
        /// subquery's column-list SQL, builds a TableFromSqlTrl from it on the subquery's
        /// connection, and refreshes the subquery's ParentTable in this diagram from that result.
        /// </summary>
        private void model_SubQueryUpdated(object sender, EventArgs e)
        {
            //recreate visual representation
            QueryBuilderControl qb = sender as QueryBuilderControl;

            if (qb.Connection != null)
            {
                GenerateSqlStatement();
                string sqlColumns = qb.GetSqlToListColumns().Trim();

                // Nothing is refreshed when the subquery has no parent table or its column SQL is
                // empty after trimming.
                if (qb != null && qb.ParentTable != null && qb.Connection != null && !string.IsNullOrEmpty(sqlColumns))
                {
                    TableObject destinationTable = qb.ParentTable;
                    TableFromSqlTrl vTable = TableFromSqlTrl.Create(sqlColumns, qb.Connection, null);

                    try
                    {
                        // A DbException from building or reading the derived table is caught and
                        // ignored, so a subquery that fails to parse does not stop this control.
                        RefreshTableObject(vTable, destinationTable);
                    }
                    catch (System.Data.Common.DbException)
                    {}
                }
            }
        }

        internal void ActivateQuery()
        {
            // Brings the generated-query tool window to the front.
            toolWindowGeneratedQuery.Activate(true);
        }


        /// <summary>
        /// Its signature matches ActivateDiagram so the call can be queued through
        /// Global.BeginInvoke with the sender and EventArgs as arguments.
        /// </summary>
        private delegate void ActivateDiagramHandler(object sender, EventArgs e);

        private void ActivateDiagram(object sender, EventArgs e)
        {
            // Suppress when unit testing becasue this steals the focus from other unit testing windows
            if (!Global.UnitTesting)
            {
                toolWindowDiagram.Activate(true);
            }
        }


        private void barButtonItemExecute_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExecuteSqlStatement();
        }


        private void repositoryItemButtonEditWhereCondition_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Opens the where-clause editor for the focused criteria column. When that column is
            // not a GridColumnWithTagClass, the cast yields null and that null is passed on.
            EditWhereClause(gridViewCriteria.FocusedColumn as GridColumnWithTagClass);
        }

        private void menuItemCalculateFields_Click(object sender, ItemClickEventArgs e)
        {
            DoCalculatedField();
        }

        private void barButtonItemGlobalWhereClause_ItemClick(object sender, ItemClickEventArgs e)
        {
            GlobalWhereClauseEdit();
        }


        private void barButtonItemGlobalHavingClause_ItemClick(object sender, ItemClickEventArgs e)
        {
            GlobalHavingClauseEdit();
        }


        /// <summary>
        /// Shows groupByMessage only when the tab at index 1 is selected while
        /// groupByOrAggregateComplete is false. Other tab changes do nothing here.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((TabControl) sender).SelectedIndex == 1 && !groupByOrAggregateComplete)
            {
                ConfirmationForm.Show(groupByMessage);
            }
        }

        /// <summary>
        /// Event handler for changes to the group.
        /// </summary>
        private void repositoryItemGroup_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            //get current column
            GridColumnWithTagClass column = gridViewCriteria.FocusedColumn as GridColumnWithTagClass;

            // SetGroupBy updates the column's grouping. The button is then drawn pressed (Down)
            // when column.Grouped is true and raised (Up) when it is false.
            SetGroupBy(column);

            //apply the proper button color
            if (column.Grouped)
            {
                e.Button.Kind = ButtonPredefines.Down;
            }
            else
            {
                e.Button.Kind = ButtonPredefines.Up;
            }
        }

        /// <summary>
        /// The grid-cell button and the toolbar button both lead to GlobalWhereClauseEdit; the
        /// having-clause buttons below do the same for GlobalHavingClauseEdit.
        /// </summary>
        private void repositoryItemButtonEditGlobalWhereClause_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            GlobalWhereClauseEdit();
        }


        private void repositoryItemButtonEditGlobalHavingClause_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            GlobalHavingClauseEdit();
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            // Posts the editor's value to the grid as soon as it changes, so CellValueChanged and
            // SQL generation run while the cell is still being edited.
            gridViewCriteria.PostEditor();
        }

        /// <summary>
        /// Handles an edit in a criteria cell according to its row, then always regenerates the
        /// SQL.
        /// </summary>
        private void gridViewCriteria_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.RowHandle == rowIndexTableAlias)
            {
                GridColumnWithTagClass column = (GridColumnWithTagClass)e.Column;
                dataTableCriteria.Rows[rowIndexTableAlias][column.DataColumn].ToString();

                TableObject tableObject = column.ColumnObject.Table;
                // The references are rewritten before Alias is overwritten, because
                // tableObject.Alias still holds the old alias that the search must find.
                AdjustGlobalClauseAndCalculatedFields(tableObject.Alias, (string)e.Value);

                tableObject.Alias = (string)e.Value;
            }
            else if (e.RowHandle == rowIndexAggregateFunction)
            {
                if ((string)e.Value == "<none>")
                {
                    GridColumnWithTagClass column = (GridColumnWithTagClass)e.Column;
                    dataTableCriteria.Rows[rowIndexAggregateFunction][column.DataColumn] = "";
                }
            }
            else if (e.RowHandle == rowIndexSort)
            {
                GridColumnWithTagClass column = (GridColumnWithTagClass)e.Column;
                // A change in the sort row rebuilds the ORDER BY state for that column.
                UpdateOrderBy(column);
            }

            GenerateSqlStatement();
        }


        // finds the string oldAlias (surrounded by word boundaries) and replaces it with newAlias in
        // the global where and having clauses (if needed.) Also replaces matches in temporary calculated
        // fields to fix alias references in calculation equations.
        private void AdjustGlobalClauseAndCalculatedFields(string oldAlias, string newAlias)
        {
            // suport case where table name gets quoted
            string quotedString = connection.Scheme.Quote(connection, "AAA", true);
            string quote1 = quotedString.Substring(0, 1);
            string quote2 = quotedString.Substring(quotedString.Length - 1, 1);
            string findString;

            // A quoted alias starts and ends with quote characters, which are not word characters.
            // A \b boundary placed next to them would not match when a space or comma comes before
            // the alias, so the escaped alias is searched without boundaries.
            if (oldAlias.StartsWith(quote1) && oldAlias.EndsWith(quote2))
            {
                findString = "{0}";
            }
            else
            {
                // For a plain alias the boundaries keep partial words untouched. Renaming t1 to x
                // with \bt1\b changes "t1.id" to "x.id" but leaves "t10.id" as it is.
                findString = "\\b{0}\\b";
            }

            SubQueryObject wc = GetGlobalWhereClause();
            if (wc != null)
            {
                wc.Text = Regex.Replace(wc.Text, string.Format(findString, Regex.Escape(oldAlias)), newAlias);
            }
            wc = GetGlobalHavingClause();
            if (wc != null)
            {
                wc.Text = Regex.Replace(wc.Text, string.Format(findString, Regex.Escape(oldAlias)), newAlias);
            }

            // change alias references in calculated fields
            string findstring = findString;
            // Calculated fields are recognised by the CalculatedColumnName prefix on their column
            // name. Their Tag holds the equation text, which is rewritten with the same pattern.
            foreach (GridColumn gridColumn in gridViewCriteria.Columns)
            {
                GridColumnWithTagClass column = gridColumn as GridColumnWithTagClass;
                if (column != null && column.ColumnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                {
                    column.ColumnObject.Tag = Regex.Replace((string)column.ColumnObject.Tag, string.Format(findstring, Regex.Escape(oldAlias)), newAlias);
                }
            }
        }

        /// <summary>
        /// Whenever the grid's layout changes, criteria columns that are no longer visible are
        /// dropped and the SQL is rebuilt. This is skipped in the designer.
        /// </summary>
        private void gridViewCriteria_Layout(object sender, EventArgs e)
        {
            if (!Global.InDesignMode)
            {
                RemoveUnusedCriteriaDataColumns();
                GenerateSqlStatement();
            }
        }

        private void RemoveUnusedCriteriaDataColumns()
        {
            // A column counts as unused when its VisibleIndex is negative, which means it is
            // hidden. RemoveColumnFromCriteriaGrid is called inside the loop, so the loop goes
            // through IterIsolate instead of enumerating gridViewCriteria.Columns directly.
            foreach (GridColumn column in new IterIsolate(gridViewCriteria.Columns))
            {
                if (column.VisibleIndex < 0)
                {
                    GridColumnWithTagClass gridColumn = column as GridColumnWithTagClass;
                    if (gridColumn != null)
                    {
                        RemoveColumnFromCriteriaGrid(gridColumn);
                    }
                }
            }
        }


        private void gridViewCriteria_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            // The sort row is drawn 45 pixels high and every other row keeps the default height.
            if (e.RowHandle == rowIndexSort)
            {
                e.RowHeight = 45;
            }
        }

        /// <summary>
        /// Decides whether the focused cell may be edited, and sets up the aggregate dropdown and
        /// the group button state before the editor opens.
        /// </summary>
        private void gridViewCriteria_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridColumnWithTagClass column = gridViewCriteria.FocusedColumn as GridColumnWithTagClass;
            if (column != null)
            {
                string fieldName = column.ColumnObject.Tag as string;

                // The table and database rows are never editable. For the column whose Tag is
                // "All", only the alias row can be edited.
                if (gridViewCriteria.FocusedRowHandle == this.rowIndexTable
                    || gridViewCriteria.FocusedRowHandle == this.rowIndexDatabase
                    || (fieldName != null && fieldName == "All" && gridViewCriteria.FocusedRowHandle != this.rowIndexTableAlias))
                {
                    e.Cancel = true;
                }
                else if (gridViewCriteria.FocusedRowHandle == this.rowIndexAggregateFunction)
                {
                    // Columns with a non-empty string Tag other than "*", such as calculated
                    // fields, cannot take an aggregate function.
                    if (!string.IsNullOrEmpty(fieldName) && fieldName != "*")
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        ColumnObject column1 = column.ColumnObject;
                        if (column1.Name != "All")
                        {
                            repositoryItemAggregateFunction.BeginUpdate();
                            repositoryItemAggregateFunction.Items.Clear();

                            if (column1.Name == "*")
                            {
                                repositoryItemAggregateFunction.Items.Add("<none>");
                                repositoryItemAggregateFunction.Items.Add("Count");
                            }
                            else
                            {
                                bool useQuotes = true;
                                // The quoting flag comes from the column's datatype when its Tag
                                // is an ITrlDatatype, and defaults to true otherwise. The engine's
                                // aggregate list is built for the table's own connection, which
                                // can differ from this control's connection in a heterogeneous
                                // query.
                                ITrlDatatype datatype = column1.Tag as ITrlDatatype;
                                if (datatype != null)
                                {
                                    useQuotes = datatype.QuoteInSql;
                                }

                                IConnection dbCon = ((ITrl) column1.Table.Tag).Connection;
                                repositoryItemAggregateFunction.Items.AddRange(
                                    (object[])SqlEngine(dbCon).AggregateFunctions(dbCon, useQuotes).ToArray(typeof (string)));
                            }
                            repositoryItemAggregateFunction.EndUpdate();
                        }
                    }
                }
                else if (gridViewCriteria.FocusedRowHandle == rowIndexGroupBy)
                {
                    // The group button's look is set from the stored cell value: an empty string
                    // shows it raised and any other text shows it pressed.
                    string groupBy = (string)dataTableCriteria.Rows[rowIndexGroupBy][column.DataColumn];
                    if (groupBy.Length == 0)
                        repositoryItemGroup.Buttons[0].Kind = ButtonPredefines.Up;
                    else
                        repositoryItemGroup.Buttons[0].Kind = ButtonPredefines.Down;
                }
            }
        }

        /// <summary>
        /// Chooses the repository editor for each criteria cell. "columnCriteria" is the label
        /// column, and every other data column takes its row's editor from criteriaNames by row
        /// handle.
        /// </summary>
        private void gridViewCriteria_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // ColumnEdit is cleared so the editor chosen here for each row is the one used, not a
            // single editor set on the whole column.
            e.Column.ColumnEdit = null;
            if (e.Column.FieldName != "columnCriteria")
            {
                e.RepositoryItem =
                    (RepositoryItem)((CellEditClass)criteriaNames[e.RowHandle]).Editor;

                string fieldName =
                 ((GridColumnWithTagClass)e.Column).ColumnObject.Tag as string;

                // For the "*" and "All" columns each editable item is swapped for its read-only
                // twin. The "*" column keeps the live aggregate editor so Count can still be
                // chosen.
                if (fieldName != null && (fieldName == "*" || fieldName == "All"))
                {
                    if (e.RepositoryItem == repositoryItemSort)
                    {
                        e.RepositoryItem = repositoryItemSortReadOnly;
                    }
                    else if (e.RepositoryItem == repositoryItemGroup)
                    {
                        e.RepositoryItem = repositoryItemGroupReadOnly;
                    }
                    else if (e.RepositoryItem == repositoryItemVisible)
                    {
                        e.RepositoryItem = repositoryItemVisibleReadOnly;
                    }
                    else if (e.RepositoryItem == repositoryItemTextEdit)
                    {
                        e.RepositoryItem = repositoryItemTextEditReadOnlyDisabled;
                    }
                    else if (e.RepositoryItem == repositoryItemAggregateFunction)
                    {
                        if (fieldName != "*")
                        {
                            e.RepositoryItem = repositoryItemAggregateFunctionReadOnly;
                        }
                    }
                    else if (e.RepositoryItem == repositoryItemButtonEditWhereCondition)
                    {
                        e.RepositoryItem = repositoryItemButtonEditWhereConditionReadOnly;
                    }
                }
                else if (e.RowHandle == rowIndexHavingCondition)
                {
                    // The having cell stays editable only while at least one criteria column has a
                    // non-empty group-by cell. The label column is left out of this check.
                    bool foundGroup = false;
                    foreach (DataColumn dc in dataTableCriteria.Columns)
                    {
                        if (
                            (dc.ColumnName != "columnCriteria")
                            && (!string.IsNullOrEmpty(dataTableCriteria.Rows[rowIndexGroupBy][dc].ToString()))
                            )
                        {
                            foundGroup = true;
                        }
                    }

                    if (!foundGroup)
                    {
                        e.RepositoryItem = repositoryItemButtonEditWhereConditionReadOnly;
                    }
                }
                else if (e.RepositoryItem == repositoryItemAggregateFunction)
                {
                    // Any other column with a non-empty string Tag, such as a calculated field,
                    // gets the read-only aggregate editor, which matches the check in
                    // gridViewCriteria_ShowingEditor.
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        e.RepositoryItem = repositoryItemAggregateFunctionReadOnly;
                    }
                }

                // The database cell is hidden for tables whose connection reports no schema
                // support.
                if (e.RowHandle == rowIndexDatabase)
                {
                    TableObject table = ((GridColumnWithTagClass)e.Column).ColumnObject.Table;
                    if (table != null)
                    {
                        ITrl trl = table.Tag as ITrl;

                        if (trl != null && !trl.Connection.Capabilities.HasSchema)
                        {
                            e.RepositoryItem = repositoryItemHidden;
                        }
                    }
                }
            }
            else
            {
                // In the label column, only the where and having rows get global clause buttons.
                // Every other row gets a disabled editor.
                if (e.RowHandle == rowIndexWhereCondition)
                {
                    e.RepositoryItem = repositoryItemButtonEditGlobalWhereClause;
                }
                else if (e.RowHandle == rowIndexHavingCondition)
                {
                    e.RepositoryItem = repositoryItemButtonEditGlobalHavingClause;
                }
                else
                {
                    e.RepositoryItem = repositoryItemButtonEditFieldColumnDisabled;
                }
            }
        }

        /// <summary>
        /// Only additions are handled here. Removals and check changes arrive through
        /// diagramControl_ColumnsChanged.
        /// </summary>
        private void diagramControl_ColumnSelected(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                AddColumnToCriteriaGrid((ColumnObject)e.Element);
            }
        }

        private void diagramControl_ColumnsChanging(object sender, CollectionChangingEventArgs e)
        {
            ColumnObject columnObject = (ColumnObject)e.Element;
            // A change is cancelled for a column that has no table, or whose table has no Tag
            // holding its data source.
            e.Cancel = (columnObject.Table == null) || (columnObject.Table.Tag == null);
        }

        /// <summary>
        /// A removed column leaves the criteria grid, and any other change is applied according to
        /// the column's Checked state. Either way the query is marked modified.
        /// </summary>
        private void diagramControl_ColumnsChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                RemoveColumnFromCriteriaGrid((ColumnObject)e.Element);
            }
            else
            {
                UpdateColumnInCriteriaGrid((ColumnObject)e.Element);
            }

            IsModified = true;
        }

        private delegate void CheckAllThreadRunHandler(object sender, ColumnObject columnObject);

        /// <summary>
        /// Clicking the column whose Tag is "All" does not change the grid directly. CheckAllRun is
        /// queued through Global.BeginInvoke and runs later with this control and that column.
        /// </summary>
        private void UpdateColumnInCriteriaGrid(ColumnObject columnObject)
        {
            if (columnObject.Tag as string == "All")
            {
            Quest.Toad.Util.Global.BeginInvoke(new CheckAllThreadRunHandler(CheckAllRun), new object[] { this, columnObject });
            }
            else if (columnObject.Checked)
            {
                AddColumnToCriteriaGrid(columnObject);
            }
            else
            {
                RemoveColumnFromCriteriaGrid(columnObject);
            }
        }

        /// <summary>
        /// Runs before a table leaves the diagram. Setting e.Cancel keeps the table in place.
        /// </summary>
        private void diagramControl_TablesChanging(object sender, CollectionChangingEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                TableObject tableObject = (TableObject)e.Element;
                ITrl vTable = tableObject.Tag as ITrl;

                // Confirmation is asked only when the table's Tag is an ITrl and the query is not
                // loading. Any answer other than Yes cancels the removal.
                if ((vTable != null) && (!IsLoading)
                    && (ConfirmationForm.Show(Confirmations.QueryBuilderRemoveTable,
                        ConfirmationButtons.YesNo,
                        Global.GetString(typeof(QueryBuilderControl), "Remove"),
                        Global.GetString(typeof(QueryBuilderControl), "Remove the {0} {1} from query?",
                            vTable.Parser.Type.ToLower(),
                            tableObject.Name)) != DialogResult.Yes)
                    )
                {
                    e.Cancel = true;
                }
                else
                {
                    // SQL generation is switched off while the criteria, linked clauses and
                    // subquery are being cleared, and the finally block turns it back on even if a
                    // step throws. The SQL is then rebuilt once.
                    supressSqlGeneration = true;
                    try
                    {
                        RemoveLinkedWhereClause(tableObject);
                        RemoveTableFromCriteriaGrid(tableObject);
                        TableFromSqlTrl table = tableObject.Tag as TableFromSqlTrl;

                        // A table built from SQL, or one with no Tag at all, is treated as a
                        // subquery and removed from the subquery list.
                        if (table != null || tableObject.Tag == null)
                        {
                            RemoveSubQuery(tableObject);
                        }
                        tableObject.Tag = null;

                        // in case we are going to all same connection, then need to reset connection
                        if (!StayHeterogeneous)
                        {
                            ResetConnections(tableObject);
                        }
                    }
                    finally
                    {
                        supressSqlGeneration = false;
                    }
                    GenerateSqlStatement();
                }
            }
        }

        /// <summary>
        /// Switches a heterogeneous query back to one connection when every remaining table shares
        /// it. It returns early when the query is not heterogeneous, when fewer than two tables
        /// exist, or when the sample table's Tag is not an ITrl.
        /// </summary>
        private void ResetConnections(TableObject tableToRemove)
        {
            if (!heterogeneousQuery)
            {
                return;
            }

            if (diagramControl.Tables.Count < 2)
            {
                return;
            }

            // The first table is taken as the sample, or the second one when the first is the
            // table being removed.
            TableObject test = diagramControl.Tables[0];
            // get first one
            if (test == tableToRemove)
            {
                test = diagramControl.Tables[1];
            }
            ITrl tableTrl = test.Tag as ITrl;

            if (tableTrl == null)
            {
                return;
            }
            IConnection connTest = tableTrl.Connection;
            bool foundOther = false;
            // Tables without an ITrl are skipped. The loop stops at the first table on a different
            // connection, or at the first same-connection table whose Tag is a ToadViewTrl. For
            // example, removing a table on c2 from tables A(c1), B(c1) and C(c2) leaves only c1,
            // so the query's connection becomes c1.
            foreach (TableObject tableObject in diagramControl.Tables)
            {
                if (tableObject == tableToRemove)
                {
                    continue;
                }
                tableTrl = tableObject.Tag as ITrl;

                if (tableTrl == null)
                {
                    continue;
                }
                IConnection tableConn = tableTrl.Connection;
                if (tableConn == connTest)
                {
                    test = tableObject; // can be representative
                }
                else
                {
                    foundOther = true;
                    break;
                }
                ToadViewTrl view = tableObject.Tag as ToadViewTrl;
                if (view != null)
                {
                    foundOther = true;
                    break;
                }
            }
            if (!foundOther)
            {
                ITrl tested = test.Tag as ITrl;
                if (tested != null)
                {
                    // The shared connection is also pushed to the parent document form when there
                    // is one, and the query is then marked as no longer heterogeneous.
                    Connection = tested.Connection;
                    if (parentDocumentForm != null)
                    {
                        parentDocumentForm.Connection = Connection;
                    }
                }
                IsHeterogeneousQuery = false;
            }
        }

        /// <summary>
        /// After any table change, the affected table's alias is updated when an element is given
        /// and the SQL is rebuilt. The query counts as modified only while at least one table
        /// remains.
        /// </summary>
        private void diagramControl_TablesChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Element != null)
            {
                UpdateAliasForTable((TableObject)e.Element);
            }

            GenerateSqlStatement();
            IsModified = diagramControl.Tables.Count > 0;
        }

        /// <summary>
        /// Clears the having, where and or-where cells whose condition refers to a column of the
        /// removed table. This runs only for criteria columns that belong to other tables, compared
        /// by table name. Cells that do not hold a WhereClauseClass, including those in the label
        /// column, are left alone.
        /// </summary>
        private void RemoveLinkedWhereClause(TableObject tableObject)
        {
            foreach (DataColumn dataColumn in dataTableCriteria.Columns)
            {
                if (tableObject.Name != dataTableCriteria.Rows[rowIndexTable][dataColumn].ToString())
                {
                    if (WhereClauseLinkedToTable(dataTableCriteria.Rows[rowIndexHavingCondition][dataColumn] as WhereClauseClass, tableObject))
                    {
                        dataTableCriteria.Rows[rowIndexHavingCondition][dataColumn] = DBNull.Value;
                    }

                    if (WhereClauseLinkedToTable(dataTableCriteria.Rows[rowIndexWhereCondition][dataColumn] as WhereClauseClass, tableObject))
                    {
                        dataTableCriteria.Rows[rowIndexWhereCondition][dataColumn] = DBNull.Value;
                    }

                    if (WhereClauseLinkedToTable(dataTableCriteria.Rows[rowIndexOrWhereCondition][dataColumn] as WhereClauseClass, tableObject))
                    {
                        dataTableCriteria.Rows[rowIndexOrWhereCondition][dataColumn] = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null clause. Otherwise it is true when either side of the condition
        /// is a column of the given table.
        /// </summary>
        private static bool WhereClauseLinkedToTable(WhereClauseClass whereClause, TableObject tableObject)
        {
            return (whereClause != null)
                && (ColumnInTable(whereClause.Column1, tableObject) || ColumnInTable(whereClause.Column2, tableObject));
        }

        private static bool ColumnInTable(ColumnObject columnObject, TableObject tableObject)
        {
            // Membership is tested against the table's own Columns collection, so a column is only
            // matched through that collection.
            return tableObject.Columns.Contains(columnObject);
        }
        #endregion Methods 
    }
}
