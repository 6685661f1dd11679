/*
 * Turns the query-builder diagram into SQL text and keeps the criteria grid in step with the
 * diagram's checked columns. Each checked diagram column gets a grid column backed by a DataColumn
 * in dataTableCriteria. The table's fixed rows (table, database, aggregate, where, or-where, group
 * by, having, sort, visible, aliases) hold that column's settings, and ColumnCriteria reads them
 * back in visible order into a ColumnCriteriaCollection. GenerateSqlStatement first regenerates
 * nested and union builders, then hands that collection to the SqlBuilder method for the statement
 * type, may format the result, and loads it into the editor after asking before overwriting manual
 * edits. With auto-join on, diagram relations are added from the tables' relation metadata, and
 * relations the user deleted are not re-created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using Quest.PersistentCache;
using Quest.Toad.Editor;
using Quest.Toad.ModelerDrawing;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Parser;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Processing;
using DevExpress.XtraPrinting;
using Quest.Toad.Trl;
using Quest.Toad.Formatting;

namespace Quest.Toad.QueryBuilder
{
    public sealed partial class QueryBuilderControl
        : 
        BaseUserImageListControl, ISqlDocument
    {
        /// <summary>
        /// Builds one ColumnCriteriaClass per grid column, ordered left to right, by reading every
        /// row of dataTableCriteria for that column's DataColumn; the SqlBuilder calls in
        /// GenerateSqlStatement consume the result.
        /// </summary>
        internal ColumnCriteriaCollection ColumnCriteria()
        {
            // Keyed by VisibleIndex, so enumerating the SortedList yields columns in on-screen
            // order rather than collection order.
            SortedList sortedList = new SortedList();
            foreach (GridColumn gridColumn in gridViewCriteria.Columns)
            {
                // Hidden columns (VisibleIndex -1) and the column at visible index 0 are both
                // skipped. For indexes -1, 0, 1, 2, only the columns at 1 and 2 become criteria.
                if (gridColumn.VisibleIndex > 0)
                    sortedList.Add(gridColumn.VisibleIndex, gridColumn);
            }
            ColumnCriteriaCollection columnCriteriaCollection = new ColumnCriteriaCollection();
            // Paired with EndLoad in the finally block, so the diagram's load bracket is closed
            // even if reading a cell or translating an aggregate throws.
            diagramControl.BeginLoad();
            try
            {
            foreach (DictionaryEntry entry in sortedList)
            {
                // Only tagged grid columns carry the ColumnObject and DataColumn needed below; any
                // other column type is passed over.
                GridColumnWithTagClass tag = entry.Value as GridColumnWithTagClass;
                if (tag != null)
                {
                    ColumnObject columnObject = tag.ColumnObject;
                    ColumnCriteriaClass columnCriteriaClass = new ColumnCriteriaClass();
                    columnCriteriaCollection.Add(columnCriteriaClass);
                    columnCriteriaClass.FieldName = tag.Caption;
                    columnCriteriaClass.ColumnObject = columnObject;
                    // The diagram table's Tag must be an ITrl, or this cast throws; its Connection
                    // is what the aggregate translation further down uses.
                    columnCriteriaClass.TableTrl = (ITrl) columnObject.Table.Tag;
                    // rowIndex is the row's position in dataTableCriteria and is compared with the
                    // rowIndex* fields to decide which property the cell fills.
                    int rowIndex = 0;
                    DataColumn dataColumn = tag.DataColumn;
                    foreach (DataRow row in dataTableCriteria.Rows)
                    {
                        if (!row.IsNull(dataColumn))
                        {
                            // A cell holds a plain string, a WhereClauseClass or a nested
                            // QueryBuilderControl, so at most one of these three casts yields
                            // non-null.
                            string cellValueString = row[dataColumn] as string;
                            WhereClauseClass cellValueWhereClauseClass = row[dataColumn] as WhereClauseClass;
                            QueryBuilderControl cellValueSubQuery = row[dataColumn] as QueryBuilderControl;
                            if (rowIndex == rowIndexTable)
                                columnCriteriaClass.TableName = cellValueString;
                            else if (rowIndex == rowIndexDatabase)
                                columnCriteriaClass.Database = cellValueString;
                            else if (rowIndex == rowIndexAggregateFunction)
                                columnCriteriaClass.AggregateFunction =
                                    SqlEngine(columnCriteriaClass.TableTrl.Connection).
                                        AggregateFunctionDisplayToSql(columnCriteriaClass.TableTrl.Connection,
                                                                      cellValueString);
                            else if (rowIndex == rowIndexWhereCondition)
                            {
                                // A nested subquery in the cell takes precedence. Otherwise the
                                // WhereClauseClass is stored, which is null when the cell holds
                                // only a string.
                                if (cellValueSubQuery != null)
                                    columnCriteriaClass.SubQuery = cellValueSubQuery;
                                else
                                    columnCriteriaClass.WhereCondition = cellValueWhereClauseClass;
                            }
                            else if (rowIndex == rowIndexOrWhereCondition)
                            {
                                if (cellValueSubQuery != null)
                                    columnCriteriaClass.OrSubQuery = cellValueSubQuery;
                                else
                                    columnCriteriaClass.OrWhereCondition = cellValueWhereClauseClass;
                            }
                            else if (rowIndex == rowIndexGroupBy)
                            {
                                // The group-by cell's text is not used here. Group position comes
                                // from groupingHashTable (filled by LoadGrouping), and a column
                                // missing from that table gets no GroupBy even when its cell is
                                // non-empty.
                                if (groupingHashTable.ContainsKey(tag))
                                    columnCriteriaClass.GroupBy =
                                        ((int)groupingHashTable[tag]).ToString();
                            }
                            else if (rowIndex == rowIndexHavingCondition)
                            {
                                if (cellValueSubQuery != null)
                                    columnCriteriaClass.HavingSubQuery = cellValueSubQuery;
                                else
                                    columnCriteriaClass.HavingCondition =
                                        cellValueWhereClauseClass;
                            }
                            else if (rowIndex == rowIndexSort)
                            {
                                columnCriteriaClass.OrderBy = cellValueString;
                                // The sort position comes from orderByHashTable, with -1 marking a
                                // column that has a sort cell but no recorded position.
                                columnCriteriaClass.OrderByOrder = orderByHashTable.Contains(tag) ? (int) orderByHashTable[tag] : -1;
                            }
                            else if (rowIndex == rowIndexVisible)
                                columnCriteriaClass.Visible = bool.Parse(cellValueString);
                            else if (rowIndex == rowIndexFieldAlias)
                                columnCriteriaClass.FieldAlias = cellValueString;
                            else if (rowIndex == rowIndexTableAlias)
                                columnCriteriaClass.TableAlias = cellValueString;
                        }
                        // Advanced outside the null check, so a null cell still moves the counter
                        // and later rows keep matching their rowIndex* positions.
                        rowIndex++;
                    }
                }
            }
            }
            finally
            {
                diagramControl.EndLoad();
            }
            return columnCriteriaCollection;
        }

        /// <summary>
        /// Changing the statement type updates the editor's read-only state, then clause
        /// visibility, then regenerates the SQL; setting the same value does nothing.
        /// </summary>
        public StatementTypeEnum StatementType
        {
            get { return statementType; }
            set
            {
                if (statementType != value)
                {
                    statementType = value;
                    if (editorControl != null)
                    {
                        // Only SELECT text is left editable in the SQL editor. Every other
                        // statement type is shown read-only.
                        editorControl.ReadOnly = !(statementType == StatementTypeEnum.Select);
                    }
                    CheckGlobalClauseVisibility();
                    GenerateSqlStatement();
                }
            }
        }

        /// <summary>
        /// Finds the global WHERE and HAVING boxes among the diagram objects by their title. WHERE
        /// is hidden only for Insert; HAVING is shown only for Select and CreateAsSelect.
        /// </summary>
        private void CheckGlobalClauseVisibility()
        {
            foreach (Object diagramObject in diagramControl.Objects)
            {
                if (diagramObject is SubQueryObject)
                {
                    SubQueryObject subQueryObject = (SubQueryObject) diagramObject;
                    if (subQueryObject.Name == globalWhereClauseTitle)
                    {
                        subQueryObject.Visible = !(statementType == StatementTypeEnum.Insert);
                    }
                    else if (subQueryObject.Name == globalHavingClauseTitle)
                    {
                        subQueryObject.Visible = statementType == StatementTypeEnum.Select ||
                                                 statementType == StatementTypeEnum.CreateAsSelect;
                    }
                }
            }
        }

        /// <summary>
        /// Regenerates this builder's SQL and, when it changed, pushes it into the editor and
        /// notifies subquery and union listeners; child builders are regenerated first.
        /// </summary>
        internal void GenerateSqlStatement()
        {
            // Returns before the main form's connection list is touched, whereas the isLoading
            // check below still lets that update run.
            if (supressSqlGeneration)
            {
                return;
            }
            Global.MainForm.UpdateCurrentConnectionList(ParentDocumentForm);
            if (!isLoading)
            {
                // While children regenerate, this instance's isLoading is true. Any call back into
                // this method during that time therefore returns without generating, and the
                // single pass below runs afterwards.
                GenerateSubSqlStatement();
                // Insert, Update and Delete builders get only the criteria. The select-shaped
                // types also get the diagram, DISTINCT, TOP value, PERCENT and heterogeneous
                // flags, and report back groupByOrAggregateComplete.
                switch (statementType)
                {
                    case StatementTypeEnum.Insert:
                        sqlText = SqlBuilder.GenerateInsertStatement(ColumnCriteria(), this);

                        break;
                    case StatementTypeEnum.Update:
                        sqlText = SqlBuilder.GenerateUpdateStatement(ColumnCriteria(), this);

                        break;
                    case StatementTypeEnum.Delete:
                        sqlText = SqlBuilder.GenerateDeleteStatement(ColumnCriteria(), this);

                        break;
                    case StatementTypeEnum.CreateAsSelect:
                        sqlText = SqlBuilder.GenerateCreateAsStatement(ColumnCriteria(), diagramControl,
                                                                       cbxDistinct.Checked,
                                                                       Convert.ToInt32(spinEditTOPKeyword.Value),
                                                                       cbxPercent.Checked, heterogeneousQuery,
                                                                       out groupByOrAggregateComplete, this);

                        break;
                    case StatementTypeEnum.CreateView:
                        sqlText = SqlBuilder.GenerateCreateViewAsStatement(ColumnCriteria(), diagramControl,
                                                                           cbxDistinct.Checked,
                                                                           Convert.ToInt32(spinEditTOPKeyword.Value),
                                                                           cbxPercent.Checked, heterogeneousQuery,
                                                                           out groupByOrAggregateComplete, this);

                        break;
                    default:
                        sqlText = SqlBuilder.GenerateSqlStatement(ColumnCriteria(), diagramControl,
                                                                  cbxDistinct.Checked,
                                                                  Convert.ToInt32(spinEditTOPKeyword.Value),
                                                                  cbxPercent.Checked, heterogeneousQuery,
                                                                  out groupByOrAggregateComplete, this);
                        break;
                }
                // Nothing below runs unless the builder's raw output differs from the last
                // accepted output.
                if (PreviousSqlText != sqlText)
                {
                    // When the user has edited the SQL by hand, a Yes/No confirmation decides
                    // whether to overwrite it. Answering No returns before PreviousSqlText is
                    // updated, so the next regeneration with the same text asks again.
                    if (editorControl != null && editorControl.IsModified)
                    {
                        bool confirmUpdate = ConfirmationForm.Show(Confirmations.QueryBuilderTextChanged,
                                                                   ConfirmationButtons.YesNo,
                                                                   Global.GetString(typeof (QueryBuilderControl),
                                                                                    "Query Has Changed"),
                                                                   Global.GetString(typeof (QueryBuilderControl),
                                                                                    "The query has been modified. Do you want to update the edited query from the diagram?"))
                                            == DialogResult.Yes;
                        if (!confirmUpdate)
                        {
                            return;
                        }
                    }
                    // Stored before formatting, so the comparison above is always against raw
                    // builder output rather than the formatted editor text.
                    PreviousSqlText = sqlText;
                    IsModified = true;
                    // Formatting is skipped for empty text, a missing connection, heterogeneous
                    // queries, CreateAsSelect, and the Odbc, Access and Excel provider types
                    // (matched ignoring case). Otherwise the connection's parser formats the text
                    // and the result is trimmed.
                    if (!string.IsNullOrEmpty(sqlText) && Connection != null && !heterogeneousQuery &&
                        !Connection.ConnectOptions.ProviderType.Equals("Odbc",
                                                                       StringComparison.
                                                                           InvariantCultureIgnoreCase)
                        && !Connection.ConnectOptions.ProviderType.Equals("Access", StringComparison.InvariantCultureIgnoreCase)
                        && !Connection.ConnectOptions.ProviderType.Equals("Excel",
                                                                          StringComparison.InvariantCultureIgnoreCase)
                        && statementType != StatementTypeEnum.CreateAsSelect)
                        sqlText = SqlFormatter.FormatText(((Db.Connection)Connection).Parser, sqlText).Trim();
                    if (editorControl != null)
                    {
                        // unmodifiedSqlText is cleared while the editor loads, then set to the
                        // editor's actual text. Resetting IsModified afterwards keeps the next
                        // regeneration from raising the overwrite prompt.
                        unmodifiedSqlText = string.Empty;
                        editorControl.LoadString(sqlText);
                        unmodifiedSqlText = editorControl.Editor.Text;
                        editorControl.IsModified = false;
                    }
                    else
                    {
                        // With no editor yet, the text is kept in fields so it can be shown when
                        // an editor exists.
                        editorControlText = unmodifiedSqlText = sqlText;
                    }
                    DoSubQueryUpdated();
                    // The union-updated handler is fetched from the control's Events list and
                    // raised only if something subscribed.
                    EventHandler eventHandler = (EventHandler) Events[unionUpdatedEvent];
                    if (eventHandler != null)
                    {
                        eventHandler(this, new EventArgs());
                    }
                    // When this builder is the subquery of a parent's column, that parent's
                    // subquery box shows the new SQL as its tooltip.
                    if (parentColumn != null)
                    {
                        SubQueryObject subQueryObject = SubQueryObjectForColumn(this, parentColumn);
                        if (subQueryObject != null)
                        {
                            subQueryObject.ToolTip = sqlText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Regenerates every builder in modelList, then every builder in unionList, with this
        /// instance marked as loading. The earlier isLoading value is restored even if a child
        /// throws, so nested calls keep their caller's state.
        /// </summary>
        private void GenerateSubSqlStatement()
        {
            bool wasLoading = isLoading;
            isLoading = true;
            try
            {
                foreach (QueryBuilderControl tableObject in modelList)
                    tableObject.GenerateSqlStatement();
                foreach (QueryBuilderControl tableObject in unionList)
                    tableObject.GenerateSqlStatement();
            }
            finally
            {
                isLoading = wasLoading;
            }
        }

        /// <summary>
        /// Only triggers regeneration; nothing here changes state itself.
        /// </summary>
        public void ToggleAnsiJoins()
        {
            GenerateSqlStatement();
        }

        /// <summary>
        /// Height is (zoom/100 × font height + 2.4) × column count + round(26 × zoom/100), and
        /// width is unchanged. At zoom 100, font height 13 and 5 columns: (13 + 2.4) × 5 + 26 =
        /// 103.
        /// </summary>
        private static void AdjustTableSize(TableObject tableObject)
        {
            DiagramControl diagram = tableObject.Diagram;
            decimal zoom = diagram.Zoom / 100m;
            decimal width = 26 * zoom;
            zoom *= diagram.Font.Height;
            zoom += 24 * 0.1m;
            decimal height = (zoom * tableObject.Columns.Count) + Decimal.Round(width, 0);
            // Decimal.ToInt16 throws OverflowException if the computed height exceeds 32767.
            tableObject.Size = new Size(tableObject.Size.Width, Decimal.ToInt16(Decimal.Round(height, 0)));
        }

        public void AutoResizeTables()
        {
            foreach (TableObject tableObject in diagramControl.Tables)
            {
                AdjustTableSize(tableObject);
            }
        }

        /// <summary>
        /// Does nothing unless the AutoJoin setting is on. When it is, each diagram table adds the
        /// relations its metadata reports.
        /// </summary>
        private void AdjustRelations()
        {
            if (QueryBuilderSettings.Instance.AutoJoin)
            {
                foreach (TableObject tableObject in diagramControl.Tables)
                {
                    AddRelations(tableObject);
                }
            }
        }

        /// <summary>
        /// Adds a diagram relation for each relation the table's ITrlRelation reports through
        /// GetReferedBy, with this table as the referring side. A NullReferenceException from that
        /// call, like a null result, simply means no relations are added.
        /// </summary>
        private void AddRelations(TableObject tableObject)
        {
            ITrlRelation parentTableTrl = tableObject.Tag as ITrlRelation;
            if (parentTableTrl != null)
            {
                TrlRelation[] relationArray = null;
                try
                {
                    relationArray = parentTableTrl.GetReferedBy();
                }
                catch (NullReferenceException)
                {
                }
                if (relationArray == null)
                {
                    return;
                }
                foreach (TrlRelation relationTo in relationArray)
                {
                    TableObject referredFromTable = tableObject;
                    // The target table is matched by location; it is null when that table is not
                    // on the diagram, and AddRelation then does nothing.
                    TableObject referredToTable = FindReferedToTableObject(relationTo.ReferedTo);
                    AddRelation(relationTo, referredFromTable, referredToTable);
                }
            }
        }

        /// <summary>
        /// Requires two distinct tables that are both present and whose connections share a schema
        /// location. It then maps metadata column pairs to displayed columns and adds one relation
        /// unless a deleted or identical one already exists.
        /// </summary>
        private void AddRelation(TrlRelation relationTo, TableObject referredFromTable, TableObject referredToTable)
        {
            if (referredFromTable != null && referredToTable != null && referredFromTable != referredToTable
                && ReferenceOnConnection(referredFromTable, referredToTable))
            {
                ITrl[] parentTrlItems = relationTo.ReferedFromItems;
                ITrl[] referTrlItems = relationTo.ReferedToItems;
                List<ColumnObject> columns1 = new List<ColumnObject>();
                List<ColumnObject> columns2 = new List<ColumnObject>();
                // Items are paired by position, so ReferedToItems must be at least as long as
                // ReferedFromItems; each item must be a BaseTrl, or the casts throw.
                for (int i = 0; i < parentTrlItems.Length; i++)
                {
                    BaseTrl parentTrlItem = (BaseTrl) parentTrlItems[i];
                    BaseTrl referTrlItem = (BaseTrl) referTrlItems[i];
                    if (parentTrlItem != null && referTrlItem != null)
                    {
                        ColumnObject columnObject1 = referredFromTable.Columns.Find(parentTrlItem.Name);
                        ColumnObject columnObject2 = referredToTable.Columns.Find(referTrlItem.Name);
                        // A pair is kept only when both columns appear in their diagram tables, so
                        // the two lists always stay the same length and aligned.
                        if (columnObject1 != null && columnObject2 != null)
                        {
                            columns1.Add(columnObject1);
                            columns2.Add(columnObject2);
                        }
                    }
                }
                if (columns1.Count > 0 && columns2.Count > 0)
                {
                    // A match among the user's deleted relations wins, and nothing is added, so a
                    // join the user removed is not restored by auto-join.
                    RelationObject relationObject = FindDeletedRelation(columns1, columns2);
                    if (relationObject == null)
                    {
                        // An existing relation over the same columns is reused rather than
                        // duplicated.
                        relationObject = diagramControl.Relations.Find(columns1, columns2);
                        if (relationObject == null)
                        {
                            relationObject = new RelationObject(referredFromTable, referredToTable, columns1, columns2);
                            diagramControl.Relations.Add(relationObject);
                            relationObject.LineWidth = 1;
                            relationObject.ShowCaption = true;
                            // Tag keeps the metadata relation, and the tooltip shows its name.
                            relationObject.Tag = relationTo;
                            relationObject.ToolTip = relationTo.Name;
                            foreach (RelationLineObject relationLineObject in relationObject.Lines)
                            {
                                relationLineObject.PointType2 = RelationLinePointType.ArrowSolid;
                                // Lines of a relation that has an entry in the persistent cache
                                // under its notes id get an extra image at the second point.
                                if (PersistentCache.PersistentCache.Contains(GetRelationNotesId(relationObject), DimensionTypes.Miscellaneous))
                                {
                                    relationLineObject.SecondPointImage2 = Global.ImageList.Images[455];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches loosely: a deleted relation qualifies when any one of its first-side columns is
        /// in columns1 and any one of its second-side columns is in columns2. A deleted A.x,A.y→B.z
        /// therefore matches a candidate A.y→B.z.
        /// </summary>
        private RelationObject FindDeletedRelation(List<ColumnObject> columns1, List<ColumnObject> columns2)
        {
            foreach (RelationObject deletedRelation in deletedRelations)
            {
                bool lookingForIt = false;
                foreach (ColumnObject columnObject in deletedRelation.Columns1)
                {
                    lookingForIt = columns1.Contains(columnObject);
                    if (lookingForIt)
                    {
                        break;
                    }
                }
                if (lookingForIt)
                {
                    foreach (ColumnObject columnObject in deletedRelation.Columns2)
                    {
                        lookingForIt = columns2.Contains(columnObject);
                        if (lookingForIt)
                        {
                            break;
                        }
                    }
                    if (lookingForIt)
                    {
                        return deletedRelation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first diagram table whose ITrl tag has a location equal to the given one, or
        /// null; tables without an ITrl tag never match.
        /// </summary>
        private TableObject FindReferedToTableObject(ITrl iTrl)
        {
            foreach (TableObject tableObject in diagramControl.Tables)
            {
                ITrl tableTrl = tableObject.Tag as ITrl;
                if (tableTrl != null && iTrl.Location.Equals(tableTrl.Location))
                {
                    return tableObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Two tables may be joined only when their connections' schema locations are equal; a
        /// table without an ITrl tag makes this false.
        /// </summary>
        private static bool ReferenceOnConnection(TableObject referredFromTable, TableObject referredToTable)
        {
            ITrl TrlTableObject1 = referredFromTable.Tag as ITrl;
            ITrl TrlTableObject2 = referredToTable.Tag as ITrl;
            if(TrlTableObject1==null||TrlTableObject2==null)
                return false;
            DbObjectLocation locationTableObject1 =
                TrlTableObject1.Connection.SchemaTrl.Location;
            DbObjectLocation locationTableObject2 =
                TrlTableObject2.Connection.SchemaTrl.Location;
            return locationTableObject1.Equals(locationTableObject2);
        }

        /// <summary>
        /// Copies the "All" column's Checked state to every sibling column whose Tag is not a
        /// string, which skips the "All" column itself. It runs under a Busy scope with grid
        /// updates batched.
        /// </summary>
        private void CheckAllRun(object sender, ColumnObject columnObject)
        {
            gridViewCriteria.BeginUpdate();
            if (columnObject.Table != null)
            {
                using(new Busy())
                {
                    foreach(ColumnObject childColumnObject in columnObject.Table.Columns)
                    {
                        string str = childColumnObject.Tag as string;
                        if(str == null)
                        {
                            childColumnObject.Checked=columnObject.Checked;
                        }
                    }
                }
            }
            gridViewCriteria.EndUpdate();
        }

        /// <summary>
        /// Returns while AddGridColumn is setting Checked, which it brackets with suppressUpdate,
        /// so a check-change that comes back here adds no second grid column.
        /// </summary>
        public void AddColumnToCriteriaGrid(ColumnObject columnObject)
        {
            if (suppressUpdate)
            {
                return;
            }
            AddColumnToCriteriaGrid(columnObject, -1);
        }

        /// <summary>
        /// A position of -1 appends at the end, and a non-negative position inserts there; this
        /// overload does not check suppressUpdate.
        /// </summary>
        public void AddColumnToCriteriaGrid(ColumnObject columnObject,int position)
        {
            gridViewCriteria.BeginUpdate();
            try
            {
                string key = columnObject.Tag as string;
                // Checking the "All" pseudo-column adds no grid column; instead CheckAllRun is
                // queued through Global.BeginInvoke to check or uncheck the table's other columns.
                // The finally block still ends the grid update on this return.
                if ((key != null) && key.Equals("All"))
                {
                    Global.BeginInvoke(new CheckAllThreadRunHandler(CheckAllRun), new object[]
                                                                                  	{
                                                                                  		this,
                                                                                  		columnObject
                                                                                  	});
                    return;
                }

                // The new data column must exist before InitializeCriteriaRows can seed its cells.
                InitializeCriteriaRows(AddGridColumn(columnObject, position), columnObject);
            }
            finally
            {
                gridViewCriteria.EndUpdate();
            }
        }

        /// <summary>
        /// Creates a grid column and a backing data column for the diagram column and returns the
        /// data column; it also marks the diagram column checked and refreshes its icon.
        /// </summary>
        private DataColumn AddGridColumn(ColumnObject columnObject,int position)
        {
            suppressUpdate = true;
            try
            {
                columnObject.Checked = true;
            }
            finally
            {
                suppressUpdate = false;
            }
            SetColumnIcon(columnObject);
            // Starts from "column" plus the ID and adds _0, _1, … until unused, so one diagram
            // column may appear more than once. With ID 7, when column7 and column7_0 exist the
            // result is column7_1.
            string columnName = "column" + columnObject.ID;
      		int index = 0;
			while (dataTableCriteria.Columns.Contains(columnName))
				columnName = String.Format("column{0}_{1}", columnObject.ID, index++);

            DataColumn dataColumn = null;
            GridColumnWithTagClass gridColumn = null;
            bool newColumn = !dataTableCriteria.Columns.Contains(columnName);
            if (newColumn)
            {
                dataColumn = GetDataColumnByColumnObject(columnName, columnObject.Name);
                gridColumn = new GridColumnWithTagClass();
                gridColumn.DataColumn = dataColumn;
                gridColumn.ColumnObject = columnObject;
                // Calculated fields are captioned with the localized "Calculated" rather than
                // their internal name.
                if (columnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                {
                    gridColumn.Caption = Global.GetString(typeof (QueryBuilderControl), "Calculated");
                }
                else
                {
                    gridColumn.Caption = columnObject.Name;
                }
                gridColumn.FieldName = dataColumn.ColumnName;
                gridColumn.Name = string.Format("grid{0}", dataColumnCriteria.ColumnName);
                gridColumn.MinWidth = 90;
                // BestFit measures at most three rows, and MinWidth keeps the column at 90 or
                // wider.
                gridViewCriteria.BestFitMaxRowCount = 3;
                gridColumn.BestFit();
                gridColumn.ToolTip = Global.GetString(typeof (QueryBuilderControl),
                                                      "Drag column off grid to remove column");
                // In the append path every column is best-fitted, then all columns that existed
                // before are restored to their saved widths. The net effect is that only the new
                // column is sized to content, plus 10 of spare width.
                if (position < 0)
                {
                    //Get first the width of each column because its not set by adding columns first and bestfit later.
                    List<int> widths = new List<int>();
                    for (int i = 0; i < gridViewCriteria.Columns.Count; i++)
                    {
                        widths.Add(gridViewCriteria.Columns[i].Width);
                    }

                    gridViewCriteria.Columns.Add(gridColumn);
                    // The visible index is set to the column count after the add, which places the
                    // column last.
                    gridColumn.VisibleIndex = gridViewCriteria.Columns.Count;

                    gridViewCriteria.BestFitColumns();
                    //Add some spare
                    gridColumn.Width = gridColumn.Width + 10;

                    //Reset the widths before the added column
                    for (int i = 0; i < widths.Count; i++)
                    {
                        gridViewCriteria.Columns[i].Width = widths[i];
                    }
                }
                else
                {
                    //Insert a column on a specific position if required.
                    gridViewCriteria.Columns.Insert(position, gridColumn);
                    // The insert path skips best-fitting and takes the requested visible index
                    // directly.
                    gridColumn.VisibleIndex = position;
                }
            }
            else
            {
                dataColumn = dataTableCriteria.Columns[columnName];
                dataColumn.Caption = columnObject.Name;
                gridColumn = (GridColumnWithTagClass) gridViewCriteria.Columns[dataColumn.ColumnName];
            }
            return dataColumn;
        }

        /// <summary>
        /// A bold column gets image 57 of the global image list whether or not it is checked; any
        /// other column has its icon cleared.
        /// </summary>
        private static void SetColumnIcon(ColumnObject columnObject)
        {
            if (columnObject.Checked && columnObject.FontStyle == FontStyle.Bold)
            {
                columnObject.Icon = Global.ImageList.Images[57];
            }
            else if (columnObject.FontStyle == FontStyle.Bold)
            {
                columnObject.Icon = Global.ImageList.Images[57];
            }
            else
            {
                columnObject.Icon = null;
            }
        }

        /// <summary>
        /// Fills the new column's cells row by row: the database row gets the schema from
        /// TrlParser, the table row the table name, the visible row "True" when empty, and the
        /// alias rows the column and table aliases.
        /// </summary>
        private void InitializeCriteriaRows(DataColumn dataColumn, ColumnObject columnObject)
        {
            int rowIndex = 0;
            foreach (DataRow dataRow in dataTableCriteria.Rows)
            {
                // DBNull becomes an empty string, so the later (string) cast on the visible row
                // succeeds and ColumnCriteria sees a non-null cell.
                if (dataRow[dataColumn] is DBNull)
                    dataRow[dataColumn] = "";
                ITrl tableTrl = (ITrl) columnObject.Table.Tag;
                if (rowIndex == rowIndexDatabase)
                {
                    TrlParser parser = new TrlParser(tableTrl);
                    dataRow[dataColumn] = parser.Schema;
                }
                else if (rowIndex == rowIndexTable)
                    dataRow[dataColumn] = columnObject.Table.Name;
                else if (rowIndex == rowIndexVisible && ((string) dataRow[dataColumn]).Length == 0)
                    dataRow[dataColumn] = bool.TrueString;
                else if (rowIndex == rowIndexFieldAlias)
                    dataRow[dataColumn] = columnObject.Alias;
                else if (rowIndex == rowIndexTableAlias)
                    dataRow[dataColumn] = columnObject.Table.Alias;
                rowIndex++;
            }
        }

        /// <summary>
        /// Removes every grid column that shows any column of the table, with grid and diagram
        /// updates batched until the end.
        /// </summary>
        private void RemoveTableFromCriteriaGrid(TableObject tableObject)
        {
            gridViewCriteria.BeginUpdate();
            diagramControl.BeginLoad();
            try
            {
                foreach (ColumnObject columnObject in tableObject.Columns)
                {
                    // The loop removes grid columns while it enumerates them, so it goes through
                    // IterIsolate rather than the live collection.
                    foreach (GridColumn gridColumn in new IterIsolate(gridViewCriteria.Columns))
                    {
                        GridColumnWithTagClass gridColumnWithTag = gridColumn as GridColumnWithTagClass;
                        if (gridColumnWithTag != null && gridColumnWithTag.ColumnObject == columnObject)
                        {
                            RemoveColumnFromCriteriaGrid(gridColumnWithTag);
                        }
                    }
                }
            }
            finally
            {
                diagramControl.EndLoad();
                gridViewCriteria.EndUpdate();
            }
        }

        /// <summary>
        /// Undoes a grid column's grouping, sort and filter, then drops its data column and grid
        /// column and unchecks the diagram column. The data column is removed by FieldName before
        /// the grid column leaves the view.
        /// </summary>
        private void RemoveColumnFromCriteriaGrid(GridColumnWithTagClass gridColumn)
        {
            gridViewCriteria.BeginUpdate();
            diagramControl.BeginLoad();
            try
            {
                //reverse updates if column was previousely grouped
                gridColumn.Grouped = false;
                UpdateGrouping(gridColumn);
                // IsColumnGrouped still returns true if another grid column for the same diagram
                // column remains grouped.
                gridColumn.ColumnObject.Grouped = IsColumnGrouped(gridColumn);

                //reverse updates if column was previousely in order by
                RemoveOrderBy(gridColumn);
                gridColumn.Sort = IsColumnOrdered(gridColumn);
                gridColumn.ColumnObject.Sort = gridColumn.Sort;

                //reset critera so next drag/drop has no previously set critera
                gridColumn.ColumnObject.Filter = "";

                dataTableCriteria.Columns.Remove(gridColumn.FieldName);
                gridViewCriteria.Columns.Remove(gridColumn);
                gridColumn.ColumnObject.Checked = false;
                SetColumnIcon(gridColumn.ColumnObject);
            }
            finally
            {
                diagramControl.EndLoad();
                gridViewCriteria.EndUpdate();
            }
        }

        private bool IsColumnInGridViewCriteria(ColumnObject columnObject)
        {
            foreach (GridColumn gridColumn in gridViewCriteria.Columns)
            {
                GridColumnWithTagClass gridColumnWithTag = gridColumn as GridColumnWithTagClass;
                if (gridColumnWithTag != null && gridColumnWithTag.ColumnObject == columnObject)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the first grid column showing this diagram column, with the same undo steps
        /// as the grid-column overload. Checked then stays true if a duplicate grid column for it
        /// remains.
        /// </summary>
        private void RemoveColumnFromCriteriaGrid(ColumnObject columnObject)
        {
            gridViewCriteria.BeginUpdate();
            diagramControl.BeginLoad();
            try
            {
                foreach (GridColumn gridColumn in gridViewCriteria.Columns)
                {
                    GridColumnWithTagClass gridColumnWithTag = gridColumn as GridColumnWithTagClass;
                    if (gridColumnWithTag != null && gridColumnWithTag.ColumnObject == columnObject)
                    {
                        //reverse updates if column was previousely grouped
                        gridColumnWithTag.Grouped = false;
                        UpdateGrouping(gridColumnWithTag);
                        columnObject.Grouped = IsColumnGrouped(gridColumnWithTag);
                        //Make sure that if the column is already group to leave its check box marked
                        //              add yet again another reverse update
                        //              so that next update will not mark or unmark check box wrongly
                        gridColumnWithTag.Grouped = columnObject.Grouped; 

                        //reverse updates if column was previousely in order by
                        RemoveOrderBy(gridColumnWithTag);
                        columnObject.Sort = IsColumnOrdered(gridColumnWithTag);
                        gridColumnWithTag.Sort = columnObject.Sort;

                        //reset critera so next drag/drop has no previously set critera
                        columnObject.Filter = "";

                        dataTableCriteria.Columns.Remove(gridColumn.FieldName);
                        gridViewCriteria.Columns.Remove(gridColumn);
                        SetColumnIcon(columnObject);
                        // Leaving the loop right after removal avoids continuing to enumerate the
                        // collection that was just changed.
                        break;
                    }
                }
                bool columnFoundInGridView = false;
                foreach (GridColumn gridColumn in gridViewCriteria.Columns)
                {
                    GridColumnWithTagClass gridColumnWithTag = gridColumn as GridColumnWithTagClass;
                    if (gridColumnWithTag != null && gridColumnWithTag.ColumnObject == columnObject)
                    {
                        columnFoundInGridView = true;
                        break;
                    }
                }
                columnObject.Checked = columnFoundInGridView;
            }
            finally
            {
                diagramControl.EndLoad();
                gridViewCriteria.EndUpdate();
            }
        }

        /// <summary>
        /// Copies the table's current alias into the table-alias row for every grid column
        /// belonging to that table.
        /// </summary>
        private void UpdateAliasForTable(TableObject tableObject)
        {
            DataRow dataRow = dataTableCriteria.Rows[rowIndexTableAlias];
            foreach (GridColumn gridColumn in gridViewCriteria.Columns)
            {
                GridColumnWithTagClass gridColumnWithTag = gridColumn as GridColumnWithTagClass;
                if (gridColumnWithTag != null)
                {
                    ColumnObject columnObject = gridColumnWithTag.ColumnObject;
                    if (columnObject != null && columnObject.Table == tableObject)
                    {
                        dataRow[gridColumnWithTag.DataColumn] = tableObject.Alias;
                    }
                }
            }
        }

        /// <summary>
        /// Compares by diagram column, not grid column, so any grouped duplicate of the same
        /// diagram column counts.
        /// </summary>
        private bool IsColumnGrouped(GridColumnWithTagClass gridColumn)
        {
            ColumnObject columnObject = gridColumn.ColumnObject;
            foreach (DictionaryEntry entry in groupingHashTable)
            {
                GridColumnWithTagClass gridColumnWithTag = (GridColumnWithTagClass)entry.Key;
                if (columnObject == gridColumnWithTag.ColumnObject)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the number between parentheses in the group-by cell into groupingHashTable. "Group
        /// (2)" splits into "Group ", "2", "" and stores 2; text without a parenthesis, or a
        /// non-numeric value, is ignored.
        /// </summary>
        private void LoadGrouping(GridColumnWithTagClass gridColumn)
        {
            DataColumn dataColumn = gridColumn.DataColumn;
            string grouping = dataTableCriteria.Rows[rowIndexGroupBy][dataColumn].ToString();
            if (!string.IsNullOrEmpty(grouping))
            {
                string[] columns = grouping.Split(new[] {'(', ')'} );
                if (columns.Length > 1)
                {
                    int column;
                    bool canParse = int.TryParse(columns[1], out column);
                    if (canParse)
                    {
                        // Hashtable.Add throws ArgumentException if this grid column already has
                        // an entry, so a column must not be loaded twice without first being
                        // cleared.
                        groupingHashTable.Add(gridColumn,column);
                    }
                }
            }
        }
    }
}
