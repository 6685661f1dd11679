/*
 * Manages the subqueries nested under this query builder and starts the runs and views of its SQL.
 * Each child subquery is another QueryBuilderControl kept in modelList, and its diagram object (a
 * SubQueryObject tied to a column, or a TableObject) is kept in subQueryList. The child and its
 * diagram object point at each other through Tag. When a child is added, it takes this builder's
 * connection, zoom and join settings, and this builder's event handlers are attached to it. When a
 * child is removed, the removed event is raised first, then its criteria cell is cleared, it
 * leaves both lists and it is disposed. The file also builds the criteria grid's table, applies
 * settings, and passes the SQL to a script engine, the explain plan, an editor window or another
 * action.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;

using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Map;
using Quest.Toad.ModelerDrawing;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.ScriptResults;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.QueryBuilder
{
	public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
	{
		#region Public Methods
		public void AddSubQuery(QueryBuilderControl model, ColumnObject columnObject, SubqueryType subqueryType, string subQueryName)
		{
			// The dock layout is saved before anything else, so adding a subquery cannot lose the
			// current layout.
			SaveDockLayout();
			// don't recreate if it exists
			if (modelList.Contains(model))
			{
				// A model already in the list is only updated in place: it gets the new name when
				// one is given, it gets the type, and the changed event is raised.
				SubQueryObject sqo = model.Tag as SubQueryObject;
				if (sqo != null && !string.IsNullOrEmpty(subQueryName))
				{
					sqo.Name = subQueryName;
				}
				model.subQueryType = subqueryType;
				SubQueryEventHandler handler = (SubQueryEventHandler)Events[subQueryChangedEvent];
				if (handler != null)
				{
					handler(this, new SubQueryEventArgs(model));
				}
			}
			else
			{
				// An empty name gets a caption built from the subquery type, so several unnamed
				// subqueries of one type share a name; Find below reuses an object only if no other model owns it.
				if (string.IsNullOrEmpty(subQueryName))
				{
					subQueryName = string.Format(SubqueryTypeCaption(subqueryType), "Subquery");
				}

				if (columnObject != null)
				{
					// A subquery object on this column with the same name is reused when nothing
					// owns it or when it already belongs to this model.
					SubQueryObject subQuery = columnObject.SubQueries.Find(subQueryName);

					if (subQuery == null || (subQuery.Tag != null && subQuery.Tag != model))
					{
						subQuery = new SubQueryObject(subQueryName);

						// BeginLoad/EndLoad bracket the add, and the location is worked out only
						// after the object is in the diagram.
						diagramControl.BeginLoad();
						try
						{
							columnObject.SubQueries.Add(subQuery);
						}
						finally
						{
							diagramControl.EndLoad();
						}
						subQuery.Location = NewSubQueryLocation(subQuery, columnObject);
					}

					// These four links tie the diagram object and the model to each other and to
					// the column, so RemoveSubQuery and SubQueryObjectForColumn can later find one
					// from the other.
					subQuery.Tag = model;
					subQueryList.Add(subQuery);
					model.ParentColumn = columnObject;
					model.Tag = subQuery;
				}
				// When columnObject is null, the model gets no diagram object or parent column,
				// but it is still registered and wired.
				InitializeSubqueryModel(model, subqueryType);
			}
		}

		/// <summary>
		/// Registers a child model, gives it this builder's settings and connection, and attaches
		/// this builder's own stored handlers to the child's events, so events from nested
		/// subqueries reach the same listeners.
		/// </summary>
		private void InitializeSubqueryModel(QueryBuilderControl model, SubqueryType subqueryType)
		{
			modelList.Add(model);

			model.ParentModel = this;
			model.AnsiJoins = AnsiJoins;
			model.Zoom = Zoom;
			model.subQueryType = subqueryType;

			model.Connection = Connection;

			SubQueryAddedEventHandler subQueryAddedEvent = (SubQueryAddedEventHandler)Events[QueryBuilderControl.subQueryAddedEvent];
			if (subQueryAddedEvent != null)
			{
				// SubQueryAdded is raised for this model before the handler is attached to it, so
				// the notice is not raised twice for this model.
				subQueryAddedEvent(this, new SubQueryAddedEventArgs(model, SubqueryTypeImageIndex(subqueryType)));
				// Removing each handler before adding it keeps exactly one subscription, even if
				// the same model is set up again.
				model.SubQueryAdded -= subQueryAddedEvent;
				model.SubQueryAdded += subQueryAddedEvent;
			}

			SubQueryEventHandler subQueryChangedEvent = (SubQueryEventHandler)Events[QueryBuilderControl.subQueryChangedEvent];
			if (subQueryChangedEvent != null)
			{
				model.SubQueryChanged -= subQueryChangedEvent;
				model.SubQueryChanged += subQueryChangedEvent;
			}

			SubQueryEventHandler subQueryRemovedEvent = (SubQueryEventHandler)Events[QueryBuilderControl.subQueryRemovedEvent];
			if (subQueryRemovedEvent != null)
			{
				model.SubQueryRemoved -= subQueryRemovedEvent;
				model.SubQueryRemoved += subQueryRemovedEvent;
			}

			model.SubQueryUpdated -= new EventHandler(model_SubQueryUpdated);
			model.SubQueryUpdated += new EventHandler(model_SubQueryUpdated);

			UnionAddedEventHandler unionAddedEvent = (UnionAddedEventHandler)Events[QueryBuilderControl.unionAddedEvent];
			if (unionAddedEvent != null)
			{
				model.UnionAdded -= unionAddedEvent;
				model.UnionAdded += unionAddedEvent;
			}

			UnionEventHandler unionChangedEvent = (UnionEventHandler)Events[QueryBuilderControl.unionChangedEvent];
			if (unionChangedEvent != null)
			{
				model.UnionChanged -= unionChangedEvent;
				model.UnionChanged += unionChangedEvent;
			}

			UnionEventHandler unionRemovedEvent = (UnionEventHandler)Events[QueryBuilderControl.unionRemovedEvent];
			if (unionRemovedEvent != null)
			{
				model.UnionRemoved -= unionRemovedEvent;
				model.UnionRemoved += unionRemovedEvent;
			}

			model.UnionUpdated -= new EventHandler(model_UnionUpdated);
			model.UnionUpdated += new EventHandler(model_UnionUpdated);
		}

		private QueryBuilderControl GetSubQueryModel(TableObject tableObject)
		{
			// Returns the first listed model whose ParentTable is this table, or null when none
			// matches.
			QueryBuilderControl model = null;
			foreach (QueryBuilderControl m in modelList)
			{
				if (m.ParentTable == tableObject)
				{
					model = m;
					break;
				}
			}
			return model;
		}

		internal void RemoveSubQuery(TableObject tableObject)
		{
			// Removes a subquery that is shown as a table in the diagram.
			QueryBuilderControl model = GetSubQueryModel(tableObject);
			if (model != null)
			{
				tableObject.Tag = 1;

				SubQueryEventHandler subQueryRemovedEvent = (SubQueryEventHandler)Events[QueryBuilderControl.subQueryRemovedEvent];
				if (subQueryRemovedEvent != null)
				{
					// The removed event is raised while the model is still listed and alive, so
					// listeners can still read it.
					subQueryRemovedEvent(this, new SubQueryEventArgs(model));
				}

				modelList.Remove(model);
				subQueryList.Remove(tableObject);
				BeginLoad();
				DiagramControl.Tables.Remove(tableObject);
				EndLoad();

				// Relations that touch the table are removed after the table itself; the loop
				// walks an IterIsolate over the relation set instead of the collection it removes
				// from.
				foreach (RelationObject relation in new IterIsolate(diagramControl.Relations.GetTableRelations(tableObject)))
				{
					diagramControl.Relations.Remove(relation);
				}

				tableObject.Dispose();
				tableObject = null;
				if (! model.IsDisposed)
				{
					// The model is disposed only if it is not disposed already.
					model.Dispose(true);
					model = null;
				}
			}
		}

		private void RemoveSubQuery(SubQueryObject subQuery)
		{
			RemoveSubQuery(subQuery, true);
		}

		/// <summary>
		/// Removes a subquery that is tied to a column. Pass false for notifyDiagramControl when
		/// the caller is already taking the object off the diagram.
		/// </summary>
		private void RemoveSubQuery(SubQueryObject subQuery, bool notifyDiagramControl)
		{
			QueryBuilderControl model = subQuery.Tag as QueryBuilderControl;

			if (model != null)
			{
				SubQueryEventHandler subQueryRemovedEvent = (SubQueryEventHandler)Events[QueryBuilderControl.subQueryRemovedEvent];
				if (subQueryRemovedEvent != null)
				{
					subQueryRemovedEvent(this, new SubQueryEventArgs(model));
				}

				DataColumn dataColumn = GetDataColumnByColumnObject(subQuery.LinkColumn);
				// Only Where, Or Where and Having subqueries (enum values up to HavingClause) own
				// a criteria cell; other types have no cell to clear.
				if (dataColumn != null && (int)model.subQueryType <= (int)SubqueryType.HavingClause)
				{
					// Clears the criteria cell of the subquery's link column in the row for its
					// type, such as the Or row for an Or Where subquery.
					dataTableCriteria.Rows[SubqueryTypeRowIndex(model.subQueryType)][dataColumn] = DBNull.Value;
				}
				if (notifyDiagramControl && model.ParentColumn != null)
				{
					model.ParentColumn.SubQueries.Remove(subQuery);
				}
				modelList.Remove(model);
				subQueryList.Remove(subQuery);
				if (! model.IsDisposed)
				{
					// Clear runs before Dispose. Setting Tag to null below unlinks the diagram
					// object from the disposed model.
					model.Clear();
					model.Dispose(true);
				}
				subQuery.Tag = null;
			}
			else if (notifyDiagramControl)
			{
				// A subquery object with no model is just taken off the diagram.
				DiagramControl.Objects.Remove(subQuery);
			}
		}

		/// <summary>
		/// Picks the removal path by the model's kind: a Tag that is a SubQueryObject means a
		/// column subquery, otherwise a ParentTable means a table subquery. A model with neither is
		/// left as it is.
		/// </summary>
		public void RemoveSubModel(QueryBuilderControl model)
		{
			SubQueryObject subQuery = model.Tag as SubQueryObject;

			if (subQuery != null)
			{
				RemoveSubQuery(subQuery);
			}
			else if (model.ParentTable != null)
			{
				RemoveSubQuery(model.ParentTable);
			}
		}

		internal void RemoveSubModels()
		{
			// subQueryList holds both SubQueryObject and TableObject entries, and each removal
			// also takes its entry out of that list during the loop, hence the IterIsolate
			// wrapper.
			foreach (object subQueryObject in new IterIsolate(subQueryList))
			{
				SubQueryObject subQuery = subQueryObject as SubQueryObject;
				if (subQuery != null)
				{
					RemoveSubQuery(subQuery);
				}
				TableObject tableObject = subQueryObject as TableObject;
				if (tableObject != null)
				{
					RemoveSubQuery(tableObject);
				}
			}
		}

		internal void DoSubQueryUpdated()
		{
			EventHandler handler = (EventHandler)Events[subQueryUpdatedEvent];
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		internal void DoSubQueryChanged()
		{
			SubQueryEventHandler handler = (SubQueryEventHandler)Events[subQueryChangedEvent];
			if (handler != null)
			{
				// Passes this control as the changed model, so a child reports itself.
				handler(this, new SubQueryEventArgs(this));
			}
		}

		/// <summary>
		/// Starts at the parent table's corner and moves the new subquery box past each table or
		/// subquery it overlaps. Example: parent at (100,50), size 200x150, so x becomes
		/// 100+200+20=320.
		/// </summary>
		private Point NewSubQueryLocation(SubQueryObject subQuery, ColumnObject columnObject)
		{
			const int dx = 20;
			const int dy = 10;

			Point parentLocation = columnObject.Table.Location;

			int x = parentLocation.X;
			int y = columnObject.Table.Location.Y;

			ArrayList objects = new ArrayList(diagramControl.Tables);
			objects.AddRange(diagramControl.Objects);

			// check if the location overlaps existing subquery or any table
			// move it right or down if it does
			for (int counter = 0; counter < 2; counter++)
			{
				foreach (object o in objects)
				{
					TableObject table = o as TableObject;
					SubQueryObject sq = o as SubQueryObject;

					bool isParent = false;
					bool includeDistance = false;
					Rectangle rect;
					if (table != null)
					{
						rect = new Rectangle(table.Location, table.Size);
						isParent = subQuery.LinkColumn.Table == o;
						includeDistance = true;
					}
					else if (sq != null)
					{
						rect = new Rectangle(sq.Location, sq.Size);
					}
					else
					{
						continue;
					}

					Rectangle tryRect = new Rectangle(x, y, subQuery.Size.Width, subQuery.Size.Height);
					if (tryRect.Equals(rect) || tryRect.IntersectsWith(rect))
					{
						// For any other table, the smaller of the two candidate coordinates wins.
						// Example: table at (300,40), size 100x80, gives newX 420 and newY 130, so
						// the box moves down to y=130. Overlaps with other subqueries always move
						// the box down.
						int newX = rect.X + rect.Width + dx;
						int newY = rect.Y + rect.Height + dy;
						if (isParent)
						{
							x = newX;
						}
						else
						{
							if (includeDistance)
							{
								if (newX < newY)
								{
									x = newX;
								}
								else
								{
									y = newY;
								}
							}
							else
							{
								y = newY;
							}
						}
					}
				}
			}

			return new Point(x, y);
		}

		/// <summary>
		/// Returns a caption pattern with one {0} placeholder. AddSubQuery fills it with
		/// "Subquery", giving for example "Where Clause Subquery", or just "Subquery" for a From
		/// clause.
		/// </summary>
		public static string SubqueryTypeCaption(SubqueryType subqueryType)
		{
			switch (subqueryType)
			{
				case SubqueryType.WhereClause:
					return Global.GetString(typeof(QueryBuilderControl), "Where Clause {0}");
				case SubqueryType.OrWhereClause:
					return Global.GetString(typeof(QueryBuilderControl), "Or Where Clause {0}");
				case SubqueryType.HavingClause:
					return Global.GetString(typeof(QueryBuilderControl), "Having Clause {0}");
				case SubqueryType.SelectClause:
					return Global.GetString(typeof(QueryBuilderControl), "Select Clause {0}");
				case SubqueryType.FromClause:
					return Global.GetString(typeof(QueryBuilderControl), "{0}");
				default:
					return Global.GetString(typeof(QueryBuilderControl), "Unknown {0}");
			}
		}

		/// <summary>
		/// Returns the image index sent with SubQueryAddedEventArgs; Where and Select subqueries
		/// share one index.
		/// </summary>
		public static int SubqueryTypeImageIndex(SubqueryType subqueryType)
		{
			switch (subqueryType)
			{
				case SubqueryType.WhereClause:
					return 301;
				case SubqueryType.OrWhereClause:
					return 302;
				case SubqueryType.HavingClause:
					return 303;
				case SubqueryType.SelectClause:
					return 301;
				case SubqueryType.FromClause:
					return 524;
				default:
					return 300;
			}
		}

		/// <summary>
		/// Maps a subquery type to its criteria row index. Types without their own row fall back to
		/// the Where row, and RemoveSubQuery calls this only for types up to HavingClause.
		/// </summary>
		private int SubqueryTypeRowIndex(SubqueryType subqueryType)
		{
			switch (subqueryType)
			{
				case SubqueryType.WhereClause:
					return rowIndexWhereCondition;
				case SubqueryType.OrWhereClause:
					return rowIndexOrWhereCondition;
				case SubqueryType.HavingClause:
					return rowIndexHavingCondition;
				default:
					return rowIndexWhereCondition;
			}
		}

		/// <summary>
		/// Finds the subquery object on the column whose Tag is the given model, or returns null.
		/// </summary>
		public static SubQueryObject SubQueryObjectForColumn(QueryBuilderControl model, ColumnObject columnObject)
		{
			foreach (SubQueryObject subQueryObject in columnObject.SubQueries)
			{
				if (subQueryObject.Tag == model)
				{
					return subQueryObject;
				}
			}
			return null;
		}

		internal DataColumn GetDataColumnByColumnObject(ColumnObject columnObject)
		{
			return GetDataColumnByColumnObject(columnObject, 0);
		}

		/// <summary>
		/// Returns the DataColumn of the startColumn-th grid column (counting from zero) bound to
		/// the column object. The counter grows only on matches. Example: with matches in grid
		/// columns 2, 5 and 7 and startColumn 1, the first match is skipped and column 5 is
		/// returned.
		/// </summary>
		internal DataColumn GetDataColumnByColumnObject(ColumnObject columnObject, int startColumn)
		{
			int counter = 0;
			foreach (GridColumn gridColumn in gridViewCriteria.Columns)
			{
				GridColumnWithTagClass gct = gridColumn as GridColumnWithTagClass;
				if (gct != null && gct.ColumnObject != null && gct.ColumnObject == columnObject)
				{
					if (counter++ >= startColumn)
					{
						return gct.DataColumn;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Adds a new criteria column and returns it. A name that is already in the table makes
		/// Columns.Add throw. It is stored as an element with the namespace and prefix of the field
		/// column.
		/// </summary>
		private DataColumn GetDataColumnByColumnObject(string criteriaName, string columnObjectName)
		{
			DataColumn col = dataTableCriteria.Columns.Add(criteriaName, System.Type.GetType("System.Object"));

			col.Caption = columnObjectName;
			col.ColumnMapping = MappingType.Element;
			col.Namespace = dataColumnCriteria.Namespace;
			col.Prefix = dataColumnCriteria.Prefix;
			col.ReadOnly = false;
			return col;
		}

		private ColumnObject GetActiveColumnObject()
		{
			// Returns the active column of the active table, or null when the active diagram
			// object is not a table.
			TableObject tableObject = diagramControl.ActiveObject as TableObject;
			if (tableObject != null)
			{
				return tableObject.ActiveColumn;
			}

			return null;
		}

		private void DoZoom()
		{
			// Sets the diagram zoom only when it differs from the stored value.
			if (diagramControl.Zoom != zoom)
			{
				diagramControl.Zoom = zoom;
			}
		}

		private void DoCalculatedField()
		{
			using (CalculatedFieldsForm cff = new CalculatedFieldsForm(diagramControl, this.SqlEngine(Connection), Connection))
			{
				cff.TopMost = false;
				// SQL is regenerated after any result but Cancel; the using block disposes the
				// form in every case.
				if (cff.ShowDialog(this) != DialogResult.Cancel)
				{
					GenerateSqlStatement();
				}
			}
		}

		#endregion

		#region ScriptEngine stuff
		internal ScriptEngine CreateScriptEngine()
		{
			ScriptEngine scriptEngine = scriptEngineManager.CreateScriptEngine();
			return scriptEngine;
		}

		private void DoExecuteSqlStatement()
		{
			scriptEngine = CreateScriptEngine();
			if (scriptEngine != null)
			{
				// Under unit tests the fetch is fixed at 1000 rows, and the settings-based
				// overrides that follow are skipped.
				if (Global.UnitTesting)
				{
					scriptEngine.ReadRows = 1000;
				}
				DoExecuteSqlStatement(scriptEngine);
			}
		}

		private void DoExecuteSqlStatement(ScriptEngine scriptEngine)
		{
			// PostEditor commits any cell still being edited in the criteria grid, so the SQL sent
			// includes it.
			gridViewCriteria.PostEditor();
			scriptEngine.DefaultSchema = SelectedDatabase;
			if (Global.Settings.ApplyFetchToEditor && !Global.UnitTesting)
			{
				// A fetch setting of 0 becomes -1 for ReadRows, while any other value is used as
				// is. Example: 500 gives 500.
				scriptEngine.ReadRows = Global.Settings.InitialQueryFetch == 0 ? -1 : Global.Settings.InitialQueryFetch;
			}
			if (MapValidation.IsAnalystsApp() && Connection.Type == "Oracle" && !Global.UnitTesting)
			{
				// For Oracle connections in the analysts app, this Oracle fetch setting replaces
				// the general one, because it is applied second.
				scriptEngine.ReadRows = Global.Settings.InitialOracleFetch == 0 ? -1 : Global.Settings.InitialOracleFetch;
			}

			// The handlers are attached to the engine before the statement starts in the
			// background, and timing starts right after.
			scriptEngine.CommandExecuted += scriptEngine_CommandExecuted;
			scriptEngine.PreCommandExecuted += scriptEngine_PreCommandExecuted;
			scriptEngine.ExecutionFinished +=scriptEngine_ExecutionFinished;

			scriptEngine.BackgroundExecuteStatement(SendSql());
			StartExecutionTiming();
		}

		private void DoExecuteExplainPlan()
		{
			DoExecuteExplainPlan(false);
		}

		private void DoExecuteExplainPlan(bool refreshStatement)
		{
			// Commits the pending grid edit and makes sure a results control exists before the
			// results window is shown and asked for the plan.
			gridViewCriteria.PostEditor();
			CreateScriptResult();
			toolWindowResults.Activate(true);
			scriptResultsControl.Explain((Quest.Toad.Db.Connection)Connection, refreshStatement);
		}

		private void DoShowEditor()
		{
			gridViewCriteria.PostEditor();
			EditorForm form = new EditorForm();
			Global.MainForm.AddDocument(form);
			form.SetConnection(Connection);
			string sqlText = EditorText;
			if (string.IsNullOrEmpty(sqlText))
			{
				// When the editor text is empty, the loaded SQL is used, or an empty string if
				// that is empty too.
				sqlText = string.IsNullOrEmpty(loadSql) ? string.Empty : loadSql;
			}
			form.ReceiveSql(sqlText);
			// Existing command results are copied to the new editor window so its results view
			// shows them.
			List<CommandResult> cmdResults = scriptResultsControl != null ? scriptResultsControl.GetCommandResults() : new List<CommandResult>();
			if (cmdResults.Count > 0 && form.ScriptResultControl != null)
			{
				form.ScriptResultControl.AddCommandResult(cmdResults);
			}
		}
		#endregion

		#region SendSqlToAutomationTour

		/// <summary>
		/// Sends sql to the Automation Tour.
		/// </summary>
		public void SendSqlToAutomationTour()
		{
			// Does nothing when the named action is not found or is not licensed.
			ActionEntry entry = ActionManager.GetActionByName("Automation.SendSqlToAutomationTour");

			if (entry != null && !entry.NotLicensed)
			{
				Type actionType = entry.Invoker.ActionType;

				// Looks up a static BeginSql(string, IConnection) on the action's type by exact
				// signature; it is invoked with a null target because it is static.
				System.Reflection.MethodInfo method = actionType.GetMethod("BeginSql",
				                                                           System.Reflection.BindingFlags.FlattenHierarchy |
				                                                           System.Reflection.BindingFlags.Public |
				                                                           System.Reflection.BindingFlags.NonPublic |
				                                                           System.Reflection.BindingFlags.Static |
				                                                           System.Reflection.BindingFlags.ExactBinding,
				                                                           null, new[] { typeof(string), typeof(IConnection) },
				                                                           null);

				string sql = EditorText;

				method.Invoke(null, new object[] {sql, Connection});
			}
		}

		#endregion

		/// <summary>
		/// Reads and writes the editor's text when the editor control exists; before that, the text
		/// is kept in editorControlText.
		/// </summary>
		public string EditorText
		{
			get
			{
				return (editorControl != null)
					       ? editorControl.Editor.Text
					       : editorControlText;
			}
			set
			{
				if (editorControl != null)
				{
					editorControl.Editor.Text = value;
				}
				else
				{
					editorControlText = value;
				}
			}
		}

		#region Private Methods
		private void CreateCriteriaTable()
		{
			// The old table is emptied before being replaced. The data set's table list is then
			// rebuilt with the new criteria table and the six other tables.
			dataTableCriteria.Clear();
			dataTableCriteria.Columns.Clear();

			dataTableCriteria = new DataTable();
			dataColumnCriteria = new DataColumn();

			// 
			// dataTableCriteria
			// 
			dataTableCriteria.BeginInit();
			dataTableCriteria.Columns.AddRange(new[] { dataColumnCriteria });
			dataTableCriteria.Prefix = "tsm";
			dataTableCriteria.TableName = "tableCriteria";
			// 
			// dataColumnCriteria
			// 
			dataColumnCriteria.Caption = "Field";
			// The field-name column is stored as a read-only attribute, while the criteria columns
			// added later are stored as elements.
			dataColumnCriteria.ColumnMapping = MappingType.Attribute;
			dataColumnCriteria.ColumnName = "columnCriteria";
			// The data set's namespace, as the designer gives it: the table's element and this
			// attribute share the tsm prefix, so a saved file reads its criteria rows back.
			dataColumnCriteria.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
			dataColumnCriteria.Prefix = "tsm";
			dataColumnCriteria.ReadOnly = true;

			dataTableCriteria.EndInit();

			dataSetCriteria.Tables.Clear();
			dataSetCriteria.Tables.AddRange(new[] { dataTableCriteria, dataTableTrl, dataTableVisibleIndex, dataTableNotes, dataTableConnections, dataTableOrderBy });
		}

		private void InitializeCriteriaTable()
		{
			criteriaNames = new System.Collections.ArrayList();
			// ArrayList.Add returns the new index, so each row index follows the insertion order:
			// Table 0, Database 1, Aggregate 2, Where 3, Or 4, Group By 5, Having 6, Sort 7,
			// Visible 8, Field Alias 9, Table Alias 10.
			rowIndexTable = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Table"), repositoryItemTextEditReadOnly));
			rowIndexDatabase = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Database"), repositoryItemTextEditReadOnly));
			rowIndexAggregateFunction = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Aggregate"), repositoryItemAggregateFunction));
			rowIndexWhereCondition = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Where"), repositoryItemButtonEditWhereCondition));
			rowIndexOrWhereCondition = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Or"), repositoryItemButtonEditWhereCondition));
			rowIndexGroupBy = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Group By"), repositoryItemGroup));
			rowIndexHavingCondition = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Having"), repositoryItemButtonEditWhereCondition));
			rowIndexSort = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Sort"), repositoryItemSort));
			rowIndexVisible = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Visible"), repositoryItemVisible));
			rowIndexFieldAlias = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Field Alias"), repositoryItemTextEdit));
			rowIndexTableAlias = criteriaNames.Add(new CellEditClass(Global.GetString(typeof(QueryBuilderControl), "Table Alias"), repositoryItemTextEditTableAlias));

			CreateCriteriaTable();

			// One row is added per criteria name in the same order, so each stored row index
			// points at its matching row.
			foreach (CellEditClass ce in criteriaNames)
			{
				DataRow dataRow = dataTableCriteria.NewRow();
				dataRow[dataColumnCriteria] = ce.CriteriaName;
				dataTableCriteria.Rows.Add(dataRow);
			}

			// AcceptChanges marks the starting rows as unchanged before the grid binds to them.
			dataTableCriteria.AcceptChanges();

			gridControlCriteria.DataSource = dataTableCriteria;
			gridControlCriteria.RefreshDataSource();
		}

		private void UpdateSettings()
		{
			BeginLoad();
			try
			{
				GridSettings gridSettings = GridSettings.Instance;
				GridStyleSchemeManager.ApplyStyle(gridSettings.StyleScheme, gridViewCriteria);
				if (QueryBuilderSettings.Instance.RestoreDefaultDocLayout)
				{
					// The restore flag is cleared before the restore runs, so it acts once.
					// isLoading is forced off during the restore and put back in finally, even if
					// the restore throws.
					QueryBuilderSettings.Instance.RestoreDefaultDocLayout = false;
					bool restoreIsLoading = isLoading;
					isLoading = false;
					try
					{
						RestoreDefaultDocLayout();
					}
					finally
					{
						isLoading = restoreIsLoading;
					}
				}

				useDifferenceHighlighting = QueryBuilderSettings.Instance.UseDifferenceHighlighting;
				pnlDifferenceHighlighting.Visible = useDifferenceHighlighting;
				if (editorControl != null)
				{
					// With highlighting on, the colours and styles are read again from the
					// settings, and the line colours, legends and editor are redrawn. With it off,
					// the differences shown so far are cleared.
					if (useDifferenceHighlighting)
					{
						insertColor = QueryBuilderSettings.Instance.DifferenceHighlightInsertColor;
						modificationColor = QueryBuilderSettings.Instance.DifferenceHighlightModificationColor;
						characterDifferenceColor = QueryBuilderSettings.Instance.DifferenceHighlightCharacterColor;

						ResetHighlightingStyle(insertStyle, insertColor,
													QueryBuilderSettings.Instance.DifferenceInsertStyleBold,
													QueryBuilderSettings.Instance.DifferenceInsertStyleItalic,
													QueryBuilderSettings.Instance.DifferenceInsertStyleStrikeOut,
													QueryBuilderSettings.Instance.DifferenceInsertStyleUnderline);

						ResetHighlightingStyle(modifyStyle, modificationColor,
													QueryBuilderSettings.Instance.DifferenceModifyStyleBold,
													QueryBuilderSettings.Instance.DifferenceModifyStyleItalic,
													QueryBuilderSettings.Instance.DifferenceModifyStyleStrikeOut,
													QueryBuilderSettings.Instance.DifferenceModifyStyleUnderline);

						ResetHighlightingStyle(charDiffStyle, characterDifferenceColor,
													QueryBuilderSettings.Instance.DifferenceCharacterStyleBold,
													QueryBuilderSettings.Instance.DifferenceCharacterStyleItalic,
													QueryBuilderSettings.Instance.DifferenceCharacterStyleStrikeOut,
													QueryBuilderSettings.Instance.DifferenceCharacterStyleUnderline);

						ResetAllDocumentLineColors();

						pnlInsLegend.Invalidate();
						pnlModLegend.Invalidate();
						pnlCharLegend.Invalidate();
						editorControl.Editor.Invalidate();
					}
					else
					{
						ClearDifferences();
					}
				}
			}
			finally
			{
				EndLoad();
			}
		}
		#endregion
	}
}
