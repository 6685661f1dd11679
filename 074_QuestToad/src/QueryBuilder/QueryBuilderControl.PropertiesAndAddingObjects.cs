using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Xml.Serialization;
using Quest.QP5;
using Quest.Toad.Controls;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Parser;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Editor;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace Quest.Toad.QueryBuilder
{
    #region QueryBuilderControl Class
    ///<summary>
	///Main Control for Assembling the query.
    ///Houses the Query editor,the diagram and the criteria grid.
    ///Gets data from the connection. Gets SQL statement from the query editor.
    ///Validates the statement.
	///</summary>
    public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
    {
        /// <summary>
        /// Without a connection, a new ParserShell is built on every read, so callers should keep
        /// the result rather than read this property repeatedly.
        /// </summary>
        internal Quest.Toad.Parser.IParser Parser
        {
            get
            {
                if (Connection != null)
                    return ((Quest.Toad.Db.Connection)Connection).Parser;

                // Shell.Init and the system message setup run before the Shell is constructed, so
                // the default-language shell starts from an initialised QP5 engine.
                Shell.Init(0);
                ParserShell.SetQp5SystemMessage();

                Shell qp5Shell = new Shell(ParserShell.QP5DefaultLanguage);
                // The parse info asks for both the statement and the parse tree, because the
                // builder reads the tree and not just the statement boundaries.
                qp5Shell.SetParseInfoVersion(ParseInfoVersion.Statement | ParseInfoVersion.ParseTree);
                qp5Shell.SetLanguageExtensions(LanguageExtensions.AddFunc);
                return new ParserShell(qp5Shell);
            }
        }


        #region Schema


        ///<summary>
        ///Which of the possible catalogs to the connection to get the tables from.
        ///If not set the user, identified by the connection,default catalog is used.
        ///</summary>
        [Browsable(false)]
        public string SelectedDatabase
        {
            get
            {
                // A heterogeneous query spans several connections, so no single catalog applies
                // and the stored value is cleared on every read.
                if (heterogeneousQuery)
                {
                    selectedDatabase = String.Empty;
                }
                else
                {
                    // Under unit testing, the palette and global state are skipped and the
                    // connection's default schema is returned directly.
                    if (Global.UnitTesting)
                        return Connection.DefaultSchema;

                    // The object palette's schema is only used when this control's connection is
                    // the current global one; otherwise that schema belongs to another connection.
                    if (Global.InDesignMode == false && Global.CurrentConnection == Connection)
                    {
                        ObjectPaletteControl objPalette = ObjectPaletteControl.ActivePalette;
                        if (objPalette != null)
                            //Pull from the object palette.
                            selectedDatabase = objPalette.CurrentSchema;
                    }
                    // Fallback order is the palette schema, then the connection's last schema,
                    // then an empty string when there is no connection.
                    if (String.IsNullOrEmpty(selectedDatabase))
                        if (Connection == null)
                            selectedDatabase = String.Empty;
                        else
                            selectedDatabase = Connection.LastSchema;
                }
                return selectedDatabase;
            }
            set
            {
                // The editor gets the same value, so statements it parses resolve names against
                // the catalog the diagram uses.
                selectedDatabase = value;
                if (editorControl != null)
                    editorControl.SelectedDatabase = selectedDatabase;
            }
        }

        #endregion

        #region Zoom

        ///<summary>
        ///The zoom shown in the diagram.
        ///</summary>
        public Int32 Zoom
        {
            get { return zoom; }
            set
            {
                // The diagram is redrawn on every assignment, even when the value has not changed.
                zoom = value;
                DoZoom();
            }
        }
        ///<summary>
        ///The count of all tables that has been added to the diagram.
        ///The actual tables added are visible or not.
        ///</summary>
        [Browsable(false)]
        public Int32 Count
        {
            get { return diagramControl.Tables.Count; }
        }
        #endregion

        #region SubQuery

        #region ParentColumn


        ///<summary>
        ///When the control is used in the Predicate submodel
        ///this property holds the column for the main model.
        ///Used when the column is deleted or renamed.
        ///</summary>
        [Browsable(false)]
        public ColumnObject ParentColumn
        {
            get { return parentColumn; }
            set
            {
                parentColumn = value;
                // A null column clears both names to empty strings rather than null, so readers of
                // ParentTableName and ParentColumnName never see null after this setter runs.
                if (parentColumn == null)
                {
                    ParentTableName = "";
                    parentColumnName = "";
                }
                else
                {
                    ParentTableName = parentColumn.Table.Name;
                    parentColumnName = parentColumn.Name;
                }
            }
        }
        #endregion

        ///<summary>
        ///When the control is used as a submodel to another control
        ///this property holds the calling table of the main model.
        ///</summary>

        [Browsable(false)]
        public TableObject ParentTable { get; set; }


        ///<summary>
        ///When the control is used as a submodel to another control
        ///this property holds the table name of the calling column
        ///in the main model.
        ///</summary>
        [Browsable(false)]
        public string ParentTableName { get; private set; }

        ///<summary>
        ///When the control is used in the Predicate submodel
        ///this property holds the column for the main model.
        ///</summary>
        [Browsable(false)]
        public string ParentColumnName
        {
            get { return parentColumnName; }
        }


        ///<summary>
        ///When the control is used as a submodel to another control
        ///this property holds a reference to the control's main model.
        ///</summary>
        [Browsable(false)]
        public QueryBuilderControl ParentModel
        {
            get { return parentModel; }
            set
            {
                // A submodel inherits the parent's connection, host form and heterogeneous flag
                // only when the parent actually changes, so reassigning the same parent keeps any
                // local changes.
                if (parentModel != value)
                {
                    parentModel = value;
                    Connection = parentModel.Connection;
                    ParentDocumentForm = parentModel.ParentDocumentForm;
                    IsHeterogeneousQuery = parentModel.IsHeterogeneousQuery;
                }
            }
        }
        ///<summary>
        ///Gets the SQL engine for passed in connection
        ///</summary>
        public SqlEngine SqlEngine(Quest.Toad.Db.IConnection connection)
        {
            return SqlBuilder.GetEngine(connection);
        }


        ///<summary>
        ///Tells if the model is a subquery model.
        ///</summary>

        [Browsable(false)]
        public SubqueryType SubQueryType
        {
            get { return subQueryType; }
        }

        ///<summary>
        ///The active object in the diagram.
        ///</summary>
        [Browsable(false)]
        public Object DiagramActiveObject
        {
            get { return diagramControl.ActiveObject; }
        }

        ///<summary>
        ///The control holding the diagram control where tables added
        ///are shown and relations between them are managed.
        ///</summary>
        [Browsable(false)]
        public DiagramControl DiagramControl
        {
            get { return diagramControl; }
        }


        ///<summary>
        ///The condition operand used in the Predicate.
        ///</summary>
        [Browsable(false)]
        public String SubQueryCondition
        {
            get { return subQueryCondition; }
            set { subQueryCondition = value; }
        }

        #endregion

        ///<summary>
        ///A reference to the script results control used when there is a need to run a query and
        ///show the results.
        ///</summary>
        [Browsable(false)]
        public Quest.Toad.ScriptResults.ScriptResultsControl ScriptResultsControl
        {
            get
            {
                CreateScriptResult();
                return scriptResultsControl;
            }
        }

        ///<summary>
        /// Returns true if a ScriptResultsControl exists.
        ///</summary>
        [Browsable(false)]
        public Boolean HasScriptResultsControl
        {
            get { return scriptResultsControl != null; }
        }
        ///<summary>
        ///A reference to the mechanism that runs scripts.
        ///</summary>
        [Browsable(false)]
        public CommandResult CommandResult
        {
            get { return commandResult; }
        }
        ///<summary>
        ///A reference to the QueryBuilder host.
        ///</summary>
        [Browsable(false)]
        public QueryBuilder ParentDocumentForm
        {
            get { return parentDocumentForm; }
            set { parentDocumentForm = value; }
        }

        ///<summary>
        ///Indicates if the model is a heterogeneous model inside another control.
        ///</summary>

        [Browsable(false)]
        public bool IsHeterogeneousQuery
        {
            get { return heterogeneousQuery; }
            set
            {
                // The equality guard also ends the propagation: the parent sets this flag back on
                // the child through the property, finds it equal, and stops.
                if (heterogeneousQuery != value)
                {
                    heterogeneousQuery = value;
                    // The flag moves up through the property, so every ancestor updates its own
                    // panels and help topic.
                    if (ParentModel != null)
                        ParentModel.IsHeterogeneousQuery = heterogeneousQuery;
                    // Submodels get the backing field directly, so they neither recurse back up
                    // nor refresh their own panels here.
                    foreach (QueryBuilderControl subModel in modelList)
                        subModel.heterogeneousQuery = heterogeneousQuery;
                    SetPanelModeVisibility();
                    if (editorControl != null)
                        editorControl.ReadOnly = !(statementType == StatementTypeEnum.Select);
                    pnlDifferenceHighlighting.Visible = useDifferenceHighlighting;
                    if (heterogeneousQuery)
                        helpTopicProvider.SetHelpTopic(this, @"Query_Builder/Create_CrossConnection_Queries.htm");
                    else
                        helpTopicProvider.SetHelpTopic(this, @"Query_Builder/Build_Queries_Visually.htm");
                    // The change is announced so that UI depending on the current document's mode
                    // can refresh.
                    NotificationManager.CurrentDocumentChanged(Parent, null, null);
                }
            }
        }

        ///<summary>
        /// The criteria table associated with the criteria grid in the Query Builder diagram pane
        ///</summary>
        [Browsable(false)]
        public DataTable CriteriaTable
        {
            get { return dataTableCriteria; }
        }

        #region Row indexes
        ///<summary>
        ///Row index of the Where row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexWhereCondition
        {
            get { return rowIndexWhereCondition; }
        }
        ///<summary>
        ///Row index of the Or Where row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexOrWhereCondition
        {
            get { return rowIndexOrWhereCondition; }
        }
        ///<summary>
        ///Row index of the Having row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexHavingCondition
        {
            get { return rowIndexHavingCondition; }
        }
        ///<summary>
        ///Row index of the GroupBy row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexGroupBy
        {
            get { return rowIndexGroupBy; }
        }

        ///<summary>
        ///Row index of the Sort row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexOrderBy
        {
            get { return rowIndexSort; }
        }
        ///<summary>
        ///Row index of the AggregateFunctions row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexAggregateFunction
        {
            get { return rowIndexAggregateFunction; }
        }
        ///<summary>
        ///Row index of the Visible row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexVisible
        {
            get { return rowIndexVisible; }
        }
        ///<summary>
        ///Row index of the Alias row in the criteria grid.
        ///</summary>
        [Browsable(false)]
        public int RowIndexAlias
        {
            get { return rowIndexFieldAlias; }
        }
        ///<summary>
        ///The distinct keyword set state.
        ///</summary>
        [Browsable(false)]
        public Boolean Distinct
        {
            get { return cbxDistinct.Checked; }
            set { cbxDistinct.Checked = value; }
        }
        ///<summary>
        ///The row count for the TOP operator set.
        ///</summary>
        [Browsable(false)]
        public Int32 TopRows
        {
            // The spin edit holds a decimal; Convert.ToInt32 rounds it to even, so 2.5 becomes 2
            // and 3.5 becomes 4.
            get { return Convert.ToInt32(this.spinEditTOPKeyword.Value); }
            set { this.spinEditTOPKeyword.Value = Convert.ToDecimal(value); }
        }
        ///<summary>
        ///The percent operator state when using TOP.
        ///</summary>
        [Browsable(false)]
        public Boolean Percent
        {
            get { return cbxPercent.Checked; }
            set { cbxPercent.Checked = value; }
        }
        #endregion

        #region Editor
        ///<summary>
        ///Encoding originally used to read the script from disk.
        ///</summary>
        public Encoding Encoding
        {
            get 
            {
                CreateEditorControl();
                return editorControl.Encoding; 
            }
        }


        ///<summary>
        ///The control where query gets assembled.
        ///</summary>
        public Quest.Toad.Editor.EditorControl EditorControl
        {
            get
            {
                CreateEditorControl();
                return editorControl;
            }
        }


        /// <summary>
        /// Indicates which style needs to be used when creating the SQL statement.
        /// ANSI (left outer join) or Oracle (column(+) = column) predicates.
        /// No efect when using other connections.
        /// </summary>
        public bool AnsiJoins
        {
            get { return ansiJoins; }
            set { ansiJoins = value; }
        }

        /// <summary>
        /// Always use ansi-style joins on generated queries.  If it is false, Toad Suggested Behavior is
        /// used which is to generate the recommended join style for the data source.
        /// </summary>
        public bool ForceAnsiJoins { get; set; }
        #endregion

        internal Quest.Toad.Editor.ScriptEngineManager ScriptEngineManager
        {
            get { return scriptEngineManager; }
        }

        internal string PreviousSqlText { get; set; }

        #region Union
        public bool IsUnionQuery { get; set; }

        public SetOperatorEnum UnionOperator
        {
            get { return unionOperator; }
            set
            {
                unionOperator = value;
                // Subscribers are held in the component's Events list under unionChangedEvent, and
                // each receives this control wrapped in SubQueryEventArgs.
                UnionEventHandler eventHandler = (UnionEventHandler)base.Events[unionChangedEvent];
                if (eventHandler != null)
                {
                    eventHandler(this, new SubQueryEventArgs(this));
                }
            }
        }
        #endregion

        /// <summary>
        /// Indicates if the model is still loading. Either when the diagram control is loading or
        /// the model it self is loading.
        /// </summary>
        public Boolean IsLoading
        {
            // A submodel also counts as loading while any ancestor is loading, so work that is
            // suppressed during loading is suppressed for the whole tree.
            get { return isLoading || (parentModel != null && parentModel.IsLoading); }
        }

        /// <summary>
        /// Loads nest: each BeginLoad must be paired with one EndLoad, which is why callers wrap
        /// them in try/finally.
        /// </summary>
        public void BeginLoad()
        {
            isLoading = true;
            loadCount++;
        }

        public void EndLoad()
        {
            loadCount--;
            // Only the outermost EndLoad clears the flag and re-enables subqueries. The check uses
            // <= so a surplus EndLoad still leaves the control not loading.
            if (loadCount <= 0)
            {
                isLoading = false;
                if (ParentDocumentForm != null)
                    ParentDocumentForm.EnableSubquery();
            }

        }

        /// <summary>
        /// Opens the TRL of the active object in the Database Browser.
        /// </summary>
        public void ViewActiveObject()
        {
            DoViewActiveObject();
        }

        ///<summary>
        ///Removes the model from the parent model.
        ///</summary>
        public void Delete()
        {
            parentModel.RemoveSubModel(this);
        }
        ///<summary>
        ///Removes all tables in the diagram being shown.
        ///Will also remove all submodels in the predicate areas.
        ///</summary>
        public void Clear()
        {
            // The load bracket keeps the removal of each table from triggering per-table work
            // while the diagram is emptied.
            BeginLoad();
            try
            {
                RemoveSubModels();
                // The tables are iterated through an isolated copy, because removing from the live
                // collection during a foreach would invalidate the enumerator.
                foreach (TableObject table in new Quest.Toad.Util.Iterators.IterIsolate(diagramControl.Tables))
                {
                    diagramControl.Tables.Remove(table);
                }
            }
            finally
            {
                EndLoad();
            }
        }

        ///<summary>
        ///Removes all columns from the panes in the criteria grid and unselects the columns in the table objects.
        ///</summary>
        public void ClearAllColumns()
        {
            // The grid and diagram updates are batched so that removing many columns repaints and
            // recalculates once; EndLoad and EndUpdate run in reverse order of the Begin calls.
            gridViewCriteria.BeginUpdate();
            diagramControl.BeginLoad();
            try
            {
                // The columns are iterated through an isolated copy, because
                // RemoveColumnFromCriteriaGrid takes columns out of this same collection.
                foreach (GridColumn column in new Quest.Toad.Util.Iterators.IterIsolate(((ColumnView)gridViewCriteria).Columns))
                {
                    //also remove the column in the diagram.
                    GridColumnWithTagClass gctc = column as GridColumnWithTagClass;
                    // Only columns carrying a tag are tied to diagram columns; the grid's other
                    // columns are left in place.
                    if (gctc != null)
                        RemoveColumnFromCriteriaGrid(gctc);
                }
            }
            finally
            {
                diagramControl.EndLoad();
                gridViewCriteria.EndUpdate();
            }
        }
        /// <summary>
        /// An extension method used by plugins to add database trls to the model.
        /// </summary>
        /// <param name="trls">A list of database tables or views to add to the model.</param>
        /// <returns>Returns true if the trl(s) was allowed to be added.</returns>
        public Boolean AddTrls(ITrl[] trls)
        {
            // DELETE, INSERT and UPDATE statements work on a single table, so once one table is in
            // the diagram no more can be added.
            if (Count >= 1)
            {
                if (statementType == StatementTypeEnum.Delete 
                 || statementType == StatementTypeEnum.Insert
                 || statementType == StatementTypeEnum.Update)
                {
                    return false;
                }

            }
            // Allow multiple tables to be represented by a single TRL.
            ITrlHasColumnList thcl = null;
            ITrlList tl = null;

            if (trls.Length > 0)
            {
                tl = trls[0] as ITrlList;
                thcl = trls[0] as ITrlHasColumnList;
            }

            // A single TRL that carries a column list stands for several objects. The user
            // confirms it, and it is then expanded into its member TRLs.
            if (tl != null && thcl != null && thcl.HasColumnList)
            {
                TrlParser parser = new TrlParser(tl as ITrl);

                if (QueryBuilder.IsTypeSupported(tl as ITrl))
                {
                    if (Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(
                        Confirmations.QueryBuilderAddList, 
                        ConfirmationButtons.YesNo, 
                        Global.GetString(typeof(QueryBuilderControl), "Add List"), 
                        Global.GetString(typeof(QueryBuilderControl), "Add the list of {0}s to the model?", parser.Type.ToLower())
                        ) == DialogResult.No)
                        return false;

                    addTrls = (tl as ITrlList).GetTrls().ToArray();
                }
                else
                    return false;
            }
            else
                addTrls = trls;

            // Every object is validated before any is changed or added, so one rejected object
            // cancels the whole batch. The checks may show their own warning dialogs.
            foreach (ITrl trl in addTrls)
                if (!IsAllowedTrl(trl))
                    return false;

            int addCount = 0;
            // The array is overwritten in place with transformed or freshly created TRLs; the
            // index always equals the loop position, so each slot is replaced once.
            foreach (ITrl trl in addTrls)
            {
                if (trl is VirtualViews.ToadView.ToadViewTrl)
                    addTrls[addCount++] = TransformTrl(trl);
                else
                    addTrls[addCount++] = TrlScheme.CreateTrl(trl.Location, trl.Connection);
            }

            // At or above the configured maximum, Yes trims the batch to the maximum, Cancel
            // aborts, and No keeps every object. For example, 120 objects against a maximum of 100
            // gives 100 on Yes.
            if (addTrls.Length >= QueryBuilderSettings.Instance.MaximumObjects)
            {
                //too many tables selected to add to the model.  Query user if N should be used instead
                DialogResult result = ConfirmationForm.Show(Confirmations.TooManyTablesInERDiagram,
                    ConfirmationButtons.YesNoCancel,
                    Global.GetString(typeof(QueryBuilderControl), "Possible Performance Issue Detected"),
                    Global.GetString(typeof(QueryBuilderControl), "You have selected {0} objects to add to the Query Builder. This is more than the maximum set in the options. Do you want to limit the objects to {1}?", addTrls.Length, QueryBuilderSettings.Instance.MaximumObjects));

                if (result == DialogResult.Yes)
                    addTrls = TrimTrlArray(addTrls, (int)QueryBuilderSettings.Instance.MaximumObjects);
                else if (result == DialogResult.Cancel)
                    return false;
            }

            // The objects are added later from the timer tick, so this method returns before
            // anything appears in the diagram.
            timerAddTrls.Start();

            return true;
        }

        #region SPR8951
        /// <summary>
        /// An extension method used by plugins to allow database trls to be added to the model.
        /// </summary>
        /// <param name="trls">A list of database tables or views to add to the model.</param>
        /// <returns>Returns true if the trl(s) was allowed to be added.</returns>
        public Boolean AllowTrls(Quest.Toad.Trl.ITrl[] trls)
        {
            // A null array is refused, while an empty array is allowed because no element fails.
            if (trls != null)
            {
                foreach (Quest.Toad.Trl.ITrl trl in trls)
                {
                    if (AllowTrl(trl) == false)
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in order and each one that fails shows its own dialog, so the user sees
        /// only the first reason an object is rejected.
        /// </summary>
        private Boolean IsAllowedTrl(ITrl trl)
        {
            string targetType;

            if (QueryBuilder.IsTypeSupported(trl, out targetType))
            {
                if (QueryBuilder.IsOBIEEorHIVETopNode(trl))
                {
                    return false;
                }

                if (IsOracleDirectConnectConnectionConfirmation(trl))
                    return false;

                if (IsSecondJetDBConnectionConfirmation(trl))
                    return false;

                // These checks apply only when the main connection is an Access or Excel
                // heterogeneous connection, as tested inside each one.
                if (IsTdHeterogeneousConfirmation(trl)
                    || IsSybaseHeterogeneousConfirmation(trl)
                    || IsDb2HeterogeneousConfirmation(trl)
                    || IsSybaseAnywhereHeterogeneousConfirmation(trl))
                    return false;

                // Any TRL whose connection differs from this control's connection is rejected
                // after the platform-specific warnings have had their chance to explain why.
                if (IsFullOuterJoinHeterogeneousConfirmation(trl) || IsDisallowedHeterogeneousTrl(trl))
                {
                    return false;
                }

                return true;
            }
            else
            {
                // An unsupported object that needs a data key opens the key control, and it is
                // accepted if it is keyed afterwards. Other unsupported types get a generic
                // message.
                if (trl is ITrlAuthKey && ((ITrlAuthKey)trl).IsDataKeyed == false)
                {
                    ((ITrlAuthKey)trl).InvokeKeyControl();
                    if (((ITrlAuthKey)trl).IsDataKeyed)
                        return true;
                }
                else
                    ConfirmationForm.Show(Confirmations.Generic,
                        ConfirmationButtons.None,
                        Global.GetString(typeof(QueryBuilderControl), "Query Builder"),
                        Global.GetString(typeof(QueryBuilderControl), "The object {0} cannot be added to the Query Builder. {1} type objects cannot be modeled.", trl.Name, targetType));
            }

            return false;
        }

        /// <summary>
        /// This is the silent counterpart of IsAllowedTrl: the same kind of rules are checked
        /// without showing any dialog, so it can be used for drop or enable decisions.
        /// </summary>
        private Boolean AllowTrl(ITrl trl)
        {
            // Saved query builder files are always accepted, before any type or connection rule is
            // checked.
            if (IsQueryBuilderFile(trl))
                return true;

            if (QueryBuilder.IsTypeSupported(trl))
            {
                if (QueryBuilder.IsOBIEEorHIVETopNode(trl))
                {
                    return false;
                }

                if (IsDisallowedHeterogeneousTrl(trl))
                {
                    return false;
                }

                if (IsSecondJetDBConnection(trl)
                   || IsDb2Heterogeneous(trl)
                   || IsFullOuterJoinHeterogeneous(trl)
                   || IsTdHeterogeneous(trl)
                   || IsSybaseIQHeterogeneous(trl)
                   || IsSybaseAnywhereHeterogeneous(trl))
                    return false;

                // Once a table is present, further objects are allowed only for SELECT, CREATE ...
                // AS SELECT and CREATE VIEW statements.
                if (Count >= 1 && (statementType != StatementTypeEnum.Select && statementType != StatementTypeEnum.CreateAsSelect && statementType != StatementTypeEnum.CreateView))
                    return false;

                return true;
            }
            return false;
        }
        #endregion

        private bool IsDisallowedHeterogeneousTrl(ITrl trl)
        {
            // This compares the connection references, not their settings; a separately created
            // connection to the same server counts as a different one.
            return !(Connection == trl.Connection);
        }


        #region Event Handlers
        ///<summary>
        ///Used when multiple tables are selected and added from the ObjectList.
        ///Gives the statement parser a chance to run once, when all tables are added, instead of every one.
        ///</summary>
        void timerAddTrls_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so the batch is handled exactly once, however many
            // objects were queued.
            timerAddTrls.Stop();
            ITrl[] newTrls = addTrls;

            // If any queued object is unsupported, the whole batch is dropped without adding any
            // of it.
            foreach (ITrl trl in newTrls)
                if (QueryBuilder.IsTypeSupported(trl) == false)
                    return;

            Global.MainForm.Cursor = Cursors.WaitCursor;
            try
            {
                foreach (ITrl trl in newTrls)
                {
                    AddTrlToDiagram(trl, Point.Empty);
                }
                // Relations are adjusted and the SQL is generated once, after all tables have been
                // added, rather than once per table.
                AdjustRelations();
                GenerateSqlStatement();
            }
            finally
            {
                Global.MainForm.Cursor = Cursors.Default;
            }
        }
        #endregion

        private ITrl TransformTrl(ITrl trl)
        {
            ProjectManager.ProjectTrl prjTrl = trl as ProjectManager.ProjectTrl;
            // A project TRL is unwrapped to the object it refers to before the view check is made.
            if (prjTrl != null) trl = prjTrl.GetRealTrl();

            VirtualViews.ToadView.ToadViewTrl viewTrl = trl as VirtualViews.ToadView.ToadViewTrl;
            if (viewTrl != null)
            {
                // For SQL Server the connection is switched to the selected database first, so the
                // virtual view is created in that database.
                if (Connection.Provider.Type.Equals("SqlServer"))
                { 
                    string selDB = SelectedDatabase;
                    if (String.IsNullOrEmpty(selDB) == false)
                    {
                        Db.Connection myConn = Connection as Db.Connection;
                        Connection.ChangeSchema(myConn.Db(), selDB);
                    }
                }
                // The virtual view is recreated against this control's connection, whatever
                // connection it was defined on.
                trl = VirtualViews.ToadView.ToadViewScheme.CreateView(viewTrl.Name, viewTrl.Statement, viewTrl.DefaultSchema, viewTrl.OriginalConnectionName, Connection);
            }
            return trl;
        }

        private void AddTrlToDiagram(ITrl trl, Point location)
        {
            diagramControl.BeginLoad();
            try
            {
                // The TRL is transformed again here because this method can also be reached
                // without going through AddTrls.
                trl = TransformTrl(trl);

                // The same checks and dialogs as AddTrls run again per object, and a rejected
                // object is skipped without an error.
                if (IsAllowedTrl(trl))
                {
                    if (setAndCheckConnection(trl) == false)
                        return;

                    ITrl drawTrl = trl;

                    ITrlSynonym trlSynonym = trl as ITrlSynonym;
                    // A synonym is drawn from the object it resolves to, so the columns come from
                    // the real table, while the synonym's name and schema are kept on the table
                    // object.
                    if (trlSynonym != null)
                        drawTrl = trlSynonym.GetRealTrl();

                    TableObject table = CreateTableObject(drawTrl, drawTrl.Parser.DatabaseObject, location);

                    if (trlSynonym != null)
                    {
                        table.SynonymName = trl.Parser.DatabaseObject;
                        table.ToolTip = String.Format("Synonym: {0}.{1}\n{2}", trl.Parser.Schema, trl.Parser.DatabaseObject, table.ToolTip);
                    }

                    // The document is marked modified only when a table was actually created.
                    IsModified = true;
                }
            }
            finally
            {
                diagramControl.EndLoad();
            }
        }

        #region confirmations
        private Boolean IsFullOuterJoinHeterogeneousConfirmation(ITrl trl)
        {
            if (IsHeterogeneousJetDBConnection() && IsFullOuterJoinHeterogeneous(trl))
            {
                Gui.Confirmations.ConfirmationForm.Show(ConfirmationButtons.None,
                    Global.GetString(typeof(QueryBuilderControl), "Full Outer Join"),
                    Global.GetString(typeof(QueryBuilderControl), "A heterogeneous query can not be created when a full outer join exists."));
                return true;
            }
            return false;
        }

        private Boolean IsFullOuterJoinHeterogeneous(ITrl trl)
        {
            // A full outer join blocks adding an object from another connection only while the
            // query is not yet heterogeneous.
            if (Connection != trl.Connection && (heterogeneousQuery == false))
            {
                foreach (RelationObject relation in diagramControl.Relations)
                    if (relation.RelationType == RelationType.FullJoin)
                        return true;
            }

            return false;
        }

        private Boolean IsDb2Heterogeneous(ITrl trl)
        {
            // This is true in a heterogeneous Access or Excel query when a DB2 object comes from
            // another connection or the query is already heterogeneous, or when the main
            // connection is DB2 and the object is not.
            return Connection != null &&
                IsHeterogeneousJetDBConnection()
                && ((trl.Parser.Scheme == "db2" && (heterogeneousQuery || (Connection != trl.Connection && heterogeneousQuery == false))) 
                    || (Connection.Type.Contains("DB2") && trl.Parser.Scheme != "db2"));
        }


        private Boolean IsTdHeterogeneous(ITrl trl)
        {
            // This applies the same rule as the DB2 check, using the Teradata scheme and
            // connection type.
            return Connection != null &&
                IsHeterogeneousJetDBConnection()
                && ((trl.Parser.Scheme == "teradata" && (heterogeneousQuery || (Connection != trl.Connection && heterogeneousQuery == false))) 
                    || (Connection.Type.Contains("Teradata") && trl.Parser.Scheme != "teradata"));
        }
        private Boolean IsSybaseAnywhereHeterogeneous(ITrl trl)
        {
            // This applies the same rule as the DB2 check, using the SQLAnywhere scheme and
            // connection type.
            return Connection != null &&
                IsHeterogeneousJetDBConnection()
                && ((trl.Parser.Scheme == "SQLAnywhere" && (heterogeneousQuery || (Connection != trl.Connection && heterogeneousQuery == false))) 
                    || (Connection.Type.Contains("SQLAnywhere") && trl.Parser.Scheme != "SQLAnywhere"));
        }

        private Boolean IsSybaseIQHeterogeneous(ITrl trl)
        {
            // This applies the same rule as the DB2 check, using the IQ scheme and connection
            // type.
            return Connection != null &&
                IsHeterogeneousJetDBConnection()
                && ((trl.Parser.Scheme == "IQ" && (heterogeneousQuery || (Connection != trl.Connection && heterogeneousQuery == false))) 
                    || (Connection.Type.Contains("IQ") && trl.Parser.Scheme != "IQ"));
        }

        private bool IsTdHeterogeneousConfirmation(ITrl trl)
        {
            if (IsTdHeterogeneous(trl))
            {
                Gui.Confirmations.TdHeterogeneousQueryWarningForm.Show();
                return true;
            }
            return false;
        }

        private bool IsSybaseHeterogeneousConfirmation(ITrl trl)
        {
            if (IsSybaseIQHeterogeneous(trl))
            {
                Gui.Confirmations.TdHeterogeneousQueryWarningForm.ShowSybaseIQWarning();
                return true;
            }
            return false;
        }

        private bool IsSybaseAnywhereHeterogeneousConfirmation(ITrl trl)
        {
            if (IsSybaseAnywhereHeterogeneous(trl))
            {
                Gui.Confirmations.TdHeterogeneousQueryWarningForm.ShowSybaseAnywhereWarning();
                return true;
            }
            return false;
        }

        #region 17179
        private bool isSecondOBIEETable(ITrl trl)
        {
            if (trl != null && trl.Connection != null)
            {
                bool isOBIEEtrl = QueryBuilderUtils.IsOBIEE(trl);
                if (isOBIEEtrl)
                {
                    string newLocation = getLocation(trl.Parser);
                    foreach (TableObject table in diagramControl.Tables)
                    {
                        ITrl curTrl = table.Tag as ITrl;
                        if (curTrl != null && isTheSameConnection(newLocation, curTrl))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private string getLocation(ITrlParser parser)
        {
            string location = string.Format("{0}://{1}", parser.Scheme, parser.HostPort);
            return location;
        }

        private bool isTheSameConnection(string location, ITrl trl) 
        {
            // An empty location never matches, so a parser with no scheme or host cannot be
            // treated as a duplicate.
            return !string.IsNullOrEmpty(location) && trl != null && location.Equals(getLocation(trl.Parser));
        }
        #endregion

        private Boolean IsDb2HeterogeneousConfirmation(ITrl trl)
        {
            if (IsDb2Heterogeneous(trl))
            {
                Gui.Confirmations.Db2HeterogeneousQueryWarningForm.Show();
                return true;
            }
            return false;
        }

        public Boolean IsHeterogeneousJetDBConnection()
        {
            // Heterogeneous queries hosted on an Access provider or an Excel provider type are
            // treated as Jet-based. The two types are read from different properties, and both
            // comparisons ignore case.
            return this.Connection != null &&
                (this.IsHeterogeneousQuery
                && (this.Connection.Provider.Type.Equals("Access", StringComparison.InvariantCultureIgnoreCase)
                || Connection.ConnectOptions.ProviderType.Equals("Excel", StringComparison.InvariantCultureIgnoreCase)));
        }
        private Boolean IsSecondJetDBConnection(ITrl trl)
        {
            return false;
        }

        private Boolean IsSecondJetDBConnectionConfirmation(ITrl trl)
        {
            if (IsSecondJetDBConnection(trl))
            {
                string tableTypes = Connection.Provider.Type;
                // When the two provider types differ, both are named in the message, for example
                // "Access/Excel".
                if (!Connection.Provider.Type.Equals(trl.Connection.Provider.Type, StringComparison.InvariantCultureIgnoreCase))
                {
                    tableTypes = Connection.Provider.Type + '/' + trl.Connection.Provider.Type;
                }
                Gui.Confirmations.ConfirmationForm.Show(ConfirmationButtons.None,
                    Global.GetString(typeof(QueryBuilderControl), "Multiple Connections"),
                    Global.GetString(typeof(QueryBuilderControl), "Cross-Connection queries can only connect to one {0} file at a time.", tableTypes));
                return true;
            }
            return false;
        }

        private Boolean IsOracleDirectConnectConnection(ITrl trl)
        {
            // This treats a connection as Direct Connect when it is an Oracle connection that
            // cannot change its password and has no ODBC driver installed.
            return trl.Connection.Type.Equals("Oracle") &&
                !trl.Connection.CanChangePassword &&
                !((Quest.Toad.Db.Connection)trl.Connection).IsODBCDriverInstalled();
        }

        private Boolean IsOracleDirectConnectConnectionConfirmation(ITrl trl)
        {
            if (IsOracleDirectConnectConnection(trl))
            {
                DirectConnectConfirmation();
                return true;
            }
            return false;
        }

        private DialogResult DirectConnectConfirmation()
        {
            // The dialog is marshalled onto the UI thread when this is called from another thread,
            // and the result is returned to the caller.
            if (Global.InvokeRequired)
            {
                return (DialogResult)Global.Invoke(new DirectConnectDelegate(WarnDirectConnect));
            }
            return WarnDirectConnect();
        }

        private DialogResult WarnDirectConnect()
        {
            string sas_url = string.Empty;
            string link_url = "http://www.oracle.com/technetwork/database/features/instant-client/index-097480.html";
            string linkText = Global.GetString(typeof(QueryBuilderControl), "Oracle Instant Client Download");
            System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
            DevExpress.XtraEditors.PanelControl pnlControl = new DevExpress.XtraEditors.PanelControl();
            pnlControl.Controls.Add(webBrowser);
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            System.Drawing.Font sysfont = pnlControl.Appearance.Font;

            // The HTML text uses the panel's font name and point size, so the link matches the
            // dialog's appearance.
            StringBuilder builder = new StringBuilder("<head><body>\n");
            builder.AppendLine("<style type=\"text/css\">");
            builder.AppendFormat("p {{font-family: {0}, sans-serif; font-size: {1}pt}}\n", sysfont.Name, sysfont.SizeInPoints);
            builder.AppendLine("</style>");
            builder.AppendFormat("<p><a href=\"{0}\">{1}</a><br/>{2}</p>", link_url, linkText, sas_url);
            builder.AppendLine("\n</body></head>");

            webBrowser.DocumentText = builder.ToString();
            // The Navigating handler is attached after DocumentText is set, so that a click on the
            // link goes through the handler.
            webBrowser.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);

            return ConfirmationForm.Show(Confirmations.ConnectionDirectConnect,
                    ConfirmationButtons.None,
                    System.Drawing.SystemIcons.Information,
                    Global.GetString(typeof(QueryBuilderControl), "Cannot Use Oracle Direct Connection"),
                    Global.GetString(typeof(QueryBuilderControl), "You are trying to add a table to a cross-platform query that is from an Oracle Direct Connection. ")
                    + Global.GetString(typeof(QueryBuilderControl), "Oracle client software and ODBC driver are required to perform a cross-platform query. Tables from ")
                    + Global.GetString(typeof(QueryBuilderControl), "an Oracle Direct Connection cannot be used.\r\n\r\n")
                    + Global.GetString(typeof(QueryBuilderControl), "To continue, please install Oracle Instant Client and ODBC driver. See help for more details."),
                    @"Connection_Manager\Create_Oracle_Connections.htm", pnlControl);
        }
        #endregion confirmations
    }
    #endregion
}
