/*
 * Handles the query builder's menu and toolbar commands, the enabling of its context menus, the
 * editing of criteria-grid cells, and the creation and removal of union and subquery models.
 * Criteria live in dataTableCriteria: its rows are addressed by the rowIndex fields and its
 * columns match the grid columns by name, and almost every edit ends by calling
 * GenerateSqlStatement to rebuild the SQL. The column context-menu popup stores currentDataColumn,
 * which the column click handlers then read, so those commands depend on the popup having run
 * first. Union and subquery models are child QueryBuilderControl instances that take this control
 * as parent and receive the event handlers stored in its Events list, so nested models notify the
 * same listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using ActiproSoftware.ProductRegistration;
using ActiproSoftware.SyntaxEditor;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.LookAndFeel;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Help;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;

using DevExpress.XtraCharts.Native;
using Quest.Toad.DatabaseBrowser;

namespace Quest.Toad.QueryBuilder {
#region QueryBuilderControl
	public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, IPersistentCacheEventSink, IConnectionControl {
		private void menuItemExecute_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ExecuteSqlStatement();
		}

		private void menuItemEditor_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowEditor();
		}

		private void menuItemArrange_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			AutoArrange();
		}

		private void menuItemOptions_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			QueryBuilder.ShowSettingsInternal();
		}

		private void barButtonItemEditor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowEditor();
		}

		/// <summary>
		/// The button's Tag must hold an ActionEntry: any other type makes the cast throw, and a
		/// null Tag fails when Invoker is read.
		/// </summary>
		private void barButtonItemVisualizeQuery_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ActionEntry action = (ActionEntry)barButtonItemVisualizeQuery.Tag;
			action.Invoker.Invoke();
		}

		/// <summary>
		/// Looks up the action named "&lt;connection type&gt;.&lt;actionName&gt;" and reflects on
		/// its invoker type for a static method, public or not and including inherited statics,
		/// whose signature is (object, ITrl, string). If either the action or the method is
		/// missing, nothing happens and no error is shown.
		/// </summary>
		private void InvokeCreateFromSqlMethod(string actionName, string objectType) {
			ActionEntry action = ActionManager.GetActionByName(string.Format("{0}.{1}", connection.Type, actionName));
			if (action != null) {
				MethodInfo methodInfo = action.Invoker.ActionType.GetMethod(action.InvocationDelegateName, BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(object), typeof(ITrl), typeof(string) }, null);
				if (methodInfo != null) {
					TrlParser trlParser = new TrlParser(connection.SchemaTrl);
					trlParser.Type = objectType;
					// The object name is left empty, so only the type and the selected schema
					// describe the object the TRL stands for.
					trlParser.DatabaseObject = string.Empty;
					trlParser.Schema = SelectedDatabase;

					// Reflection ignores the target instance for a static method, so the action
					// entry, the new TRL and the current editor text travel as the three
					// arguments.
					methodInfo.Invoke(this, new object[] { action, trlParser.CreateTrl(connection), EditorText });
				}
			}
		}

		private void barButtonItemViewDOE_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			InvokeCreateFromSqlMethod("CreateViewFromSql", "VIEW");
		}

		private void barButtonItemMQTableDOE_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			InvokeCreateFromSqlMethod("CreateMQTableFromSql", "MQTABLE");
		}

		/// <summary>
		/// Writes the column's sort position, taken from orderByHashTable, in the sort row only.
		/// For example, a stored value of 2 is measured and drawn as "2" with its left edge at
		/// Bounds.Right minus the text width, so the number sits right-aligned in the cell.
		/// </summary>
		private void gridViewCriteria_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
			if (e.RowHandle == rowIndexSort && (e.Column is GridColumnWithTagClass) && orderByHashTable.Contains((GridColumnWithTagClass) e.Column)) {
				GridColumnWithTagClass column = (GridColumnWithTagClass) e.Column;
				string text = ((int) orderByHashTable[column]).ToString();
				SizeF labelSize = e.Graphics.MeasureString(text, e.Appearance.GetFont());
				e.Graphics.DrawString(text, e.Appearance.GetFont(), e.Appearance.GetForeBrush(e.Cache), e.Bounds.Right - labelSize.Width, e.Bounds.Y);
			}
		}

		private void menuItemAddToOutput_Click(object sender, EventArgs e) {
			ColumnObject columnObject = GetActiveColumnObject();
			if (columnObject != null) {
				AddColumnToCriteriaGrid(columnObject);
			}
		}

		/// <summary>
		/// Grid columns are found by the data column's name, so each criteria DataColumn needs a
		/// grid column of the same name, and the cast expects that column to be a
		/// GridColumnWithTagClass.
		/// </summary>
		internal GridColumnWithTagClass GetGridColumnForDataColumn(DataColumn dataColumn) {
			return (GridColumnWithTagClass) gridViewCriteria.Columns[dataColumn.ColumnName];
		}

		/// <summary>
		/// The where row is focused first because EditWhereClause chooses the clause kind from
		/// FocusedRowHandle alone. currentDataColumn comes from the last column-menu popup.
		/// </summary>
		private void menuItemWhereCondition_Click(object sender, EventArgs e) {
			if (currentDataColumn != null) {
				GridColumnWithTagClass gridColumn = GetGridColumnForDataColumn(currentDataColumn);
				gridViewCriteria.FocusedRowHandle = rowIndexWhereCondition;			
				EditWhereClause(gridColumn);
			}
		}

		/// <summary>
		/// Same as the where command, except that focusing the or-where row makes the dialog edit
		/// an OR condition.
		/// </summary>
		private void menuItemOrCondition_Click(object sender, EventArgs e) {
			if (currentDataColumn != null) {
				GridColumnWithTagClass gridColumn = GetGridColumnForDataColumn(currentDataColumn);
				gridViewCriteria.FocusedRowHandle = rowIndexOrWhereCondition;			
				EditWhereClause(gridColumn);
			}
		}

		private void menuItemGroupBy_Click(object sender, EventArgs e) {
			if (currentDataColumn != null) {
				GridColumnWithTagClass gridColumn = GetGridColumnForDataColumn(currentDataColumn);
				SetGroupBy(gridColumn);
			}
		}

		/// <summary>
		/// Focuses the having row. The popup enables this item only when the column's group-by cell
		/// is non-empty.
		/// </summary>
		private void menuItemHavingCondition_Click(object sender, EventArgs e) {
			if (currentDataColumn != null) {
				GridColumnWithTagClass gridColumn = GetGridColumnForDataColumn(currentDataColumn);
				gridViewCriteria.FocusedRowHandle = rowIndexHavingCondition;			
				EditWhereClause(gridColumn);
			}
		}

		/// <summary>
		/// The check mark flips even when no column is current. The visible cell stores
		/// bool.ToString text ("True" or "False"), which the popup reads back with bool.Parse.
		/// </summary>
		private void menuItemVisible_Click(object sender, EventArgs e) {
			menuItemVisible.Checked = !menuItemVisible.Checked;
			if (currentDataColumn != null) {
				dataTableCriteria.Rows[rowIndexVisible][currentDataColumn] = menuItemVisible.Checked.ToString();

				GenerateSqlStatement();
			}
		}

		/// <summary>
		/// Execute needs a connection, editor text and at least one visible column. Arrange and
		/// calculated fields need at least one table in the diagram.
		/// </summary>
		private void contextMenuDiagramControl_Popup(object sender, EventArgs e) {
			menuItemExecute.Enabled = Connection != null && EditorHasText && ColumnsAreVisible();
			menuItemEditor.Enabled = EditorHasText;
			menuItemArrange.Enabled = (diagramControl.Tables.Count > 0);
			menuItemCalculateFields.Enabled = (diagramControl.Tables.Count > 0);

			BarItemUpdate(barButtonItemGlobalWhereClause);
			GlobalHavingClauseUpdate(barButtonItemGlobalHavingClause);
			AddSubqueryUpdate(menuItemAddSubquery);
		}

		/// <summary>
		/// Expects the active diagram object to be a TableObject; any other object makes the cast
		/// throw.
		/// </summary>
		private void contextMenuColumnObject_Popup(object sender, EventArgs e) {
			TableObject tableObject = (TableObject) diagramControl.ActiveObject;
			ColumnObject columnObject = tableObject.ActiveColumn;

			DataColumn dataColumn = GetDataColumnByColumnObject(columnObject);
			// Columns whose Tag is a string, or that have no criteria data column, get the where,
			// or, group-by and visible items disabled. In that case currentDataColumn keeps its
			// previous value, which is harmless because those items are off.
			bool visibilityObject = !(columnObject.Tag is string) && dataColumn != null;
			bool isGrouped = false;

			if (visibilityObject) {
				currentDataColumn = dataColumn;
				// The group-by and visible cells are read as strings. A non-empty group-by text
				// marks the column as grouped, and only grouped columns enable having.
				string groupBy = (string) dataTableCriteria.Rows[rowIndexGroupBy][dataColumn];
				isGrouped = visibilityObject && (groupBy.Length > 0);

				string checkedText = (string) dataTableCriteria.Rows[rowIndexVisible][dataColumn];
				menuItemVisible.Checked = bool.Parse(checkedText);
			}

			// Cube-slice tables cannot use lookup tables. Every other table enables the lookup
			// item, whose text is then reset below.
			ITrl trl = tableObject.Tag as ITrl;
			if (trl.IsCubeSlice()) {
				menuItemFindLookup.Enabled = false;
			} else {
				menuItemFindLookup.Enabled = true;
			}
			menuItemWhereCondition.Enabled = visibilityObject;
			menuItemOrCondition.Enabled = visibilityObject;
			menuItemGroupBy.Enabled = visibilityObject;
			menuItemHavingCondition.Enabled = isGrouped;
			menuItemVisible.Enabled = visibilityObject;
			menuItemFindLookup.Text = Global.GetString(typeof(QueryBuilderControl), "Find Lookup Table...");
			menuItemFindLookupRemove.Enabled = false;
			// The caption is reset on every popup, then switched to edit mode when the column
			// carries a "lookup" attribute. Only in that case is the remove item enabled.
			if (menuItemFindLookup.Enabled) {
				if (columnObject.GetAttribute("lookup") != null) {
					menuItemFindLookup.Text = Global.GetString(typeof(QueryBuilderControl), "Edit Lookup Info...");
					menuItemFindLookupRemove.Enabled = true;
				}
			}
		}

		/// <summary>
		/// A subquery whose Tag is a model raises subQueryChanged with that model. A null Tag marks
		/// a global where or having clause box, which opens its clause dialog instead.
		/// </summary>
		private void diagramControl_DoubleClick(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null) {
				if (subQueryObject.Tag != null) {
					SubQueryEventHandler subQueryEvent = (SubQueryEventHandler) Events[subQueryChangedEvent];
					if (subQueryEvent != null) {
						subQueryEvent.Invoke(this, new SubQueryEventArgs((QueryBuilderControl) subQueryObject.Tag));
					}
				} else {
					EditGlobalWhereClause(subQueryObject);
				}
			}
		}

		/// <summary>
		/// The dialog title comes from matching the object name against the two global clause
		/// titles; otherwise the dialog keeps its own text. Only OK writes the text back and
		/// regenerates the SQL, and the using block disposes the dialog either way.
		/// </summary>
		private void EditGlobalWhereClause(SubQueryObject subQueryObject) {
			using (GlobalWhereClauseForm dlg = new GlobalWhereClauseForm(this)) {
				if (subQueryObject.Name.Equals(globalWhereClauseTitle)) {
					dlg.Text = globalWhereClauseTitle;
				} else if (subQueryObject.Name.Equals(globalHavingClauseTitle)) {
					dlg.Text = globalHavingClauseTitle;
				}
				dlg.EditValue = subQueryObject.Text;
				if (dlg.ShowDialog() == DialogResult.OK) {
					subQueryObject.Text = dlg.EditValue;
					GenerateSqlStatement();
				}
			}
		}

		private void diagramControl_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
		}

		/// <summary>
		/// Only relation objects (joins) are marked handled and open the join help topic. For any
		/// other object Handled stays false, so help is left to the default handling.
		/// </summary>
		private void diagramControl_ShowHelp(object sender, ShowHelpEventArgs e) {
			e.Handled = false;
			RelationObject relationObject = e.ObjectRequested as RelationObject;
			if (relationObject != null) {
				e.Handled = true;
				HelpSystem.ShowTopic(@"Query_Builder\Joining_Tables.htm");
			}
		}

		private void menuItemDeleteSubQuery_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null) {
				RemoveSubQuery(subQueryObject);
			}
		}

		private void menuItemEditWhereClause_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null) {
				EditGlobalWhereClause(subQueryObject);
			}
		}

		private void menuItemSubQueryExecute_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null && subQueryObject.Tag != null) {
				// The cast assumes only model-backed subqueries get here; a global clause object
				// has a null tag and is skipped.
				QueryBuilderControl subQueryModel = (QueryBuilderControl) subQueryObject.Tag;
				subQueryModel.ExecuteSqlStatement();
			}
		}

		/// <summary>
		/// Uses the same null-Tag guard as execute, because global clause boxes have no model to
		/// act on.
		/// </summary>
		private void menuItemSubQueryOpenInEditor_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null && subQueryObject.Tag != null) {
				QueryBuilderControl subQueryModel = (QueryBuilderControl) subQueryObject.Tag;
				subQueryModel.ShowEditor();
			}
		}

		private void menuItemSubQueryArrangeTables_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null && subQueryObject.Tag != null) {
				QueryBuilderControl subQueryModel = (QueryBuilderControl) subQueryObject.Tag;
				subQueryModel.AutoArrange();
			}
		}

		private void menuItemSubQueryCalculatedFields_Click(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null && subQueryObject.Tag != null) {
				QueryBuilderControl subQueryModel = (QueryBuilderControl) subQueryObject.Tag;
				subQueryModel.CalculatedField();
			}
		}

		/// <summary>
		/// The items are set only when the Tag is a model; for a global clause box they keep
		/// whatever state they had before. Execute checks this control's Connection together with
		/// the subquery's own editor text.
		/// </summary>
		private void contextMenuSubQueryObject_Popup(object sender, EventArgs e) {
			SubQueryObject subQueryObject = diagramControl.ActiveObject as SubQueryObject;
			if (subQueryObject != null) {
				QueryBuilderControl subQueryModel = subQueryObject.Tag as QueryBuilderControl;
				if (subQueryModel != null) {
					menuItemSubQueryExecute.Enabled = (Connection != null) && subQueryModel.EditorHasText;
					menuItemSubQueryOpenInEditor.Enabled = subQueryModel.EditorHasText;
					menuItemSubQueryArrangeTables.Enabled = (subQueryModel.diagramControl.Tables.Count > 0);
					menuItemSubQueryCalculatedFields.Enabled = (subQueryModel.diagramControl.Tables.Count > 0);
				}
			}
		}

		/// <summary>
		/// The percent option only applies when TOP is above 0. At 0 it is disabled and unchecked
		/// before regeneration, so the SQL never gets percent without a count; a value of 10, for
		/// example, enables it.
		/// </summary>
		private void spinEditTOPKeyword_EditValueChanged(object sender, EventArgs e) {
			cbxPercent.Enabled = (spinEditTOPKeyword.Value > 0);
			if (!cbxPercent.Enabled) {
				cbxPercent.Checked = false;
			}
			GenerateSqlStatement();
		}

		private void cbxPercent_CheckedChanged(object sender, EventArgs e) {
			GenerateSqlStatement();
		}

		/// <summary>
		/// This toolbar button always adds a plain UNION model.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			AddUnion(SetOperatorEnum.Union);
		}

		/// <summary>
		/// Matches the two cases DoViewActiveObject acts on: the generated-query window with editor
		/// text, or the diagram window with a table object active.
		/// </summary>
		public bool ViewActiveObjectUpdate() {
			if ((dockManager.FocusedToolWindow == toolWindowGeneratedQuery) && EditorHasText) {
				return true;
			} else if ((dockManager.FocusedToolWindow == toolWindowDiagram) && (DiagramActiveObject != null) && (DiagramActiveObject is TableObject)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// In the diagram window, table types that QueryBuilder does not support return silently.
		/// The editor setting picks the object palette or the viewer form, and any exception while
		/// showing is reported as "Object not found" with the TRL's object name put into the
		/// message.
		/// </summary>
		private void DoViewActiveObject() {
			if (dockManager.FocusedToolWindow == toolWindowGeneratedQuery) {
				editorControl.DoViewObjectAtCursor();
			} else if (dockManager.FocusedToolWindow == toolWindowDiagram) {
				string objectString = Global.GetString(typeof(QueryBuilderControl), "Object {0} not found");
				TableObject tableObject = diagramControl.ActiveObject as TableObject;
				if (tableObject != null) {
					ITrl trl = (ITrl) tableObject.Tag;
					string objectName = TrlScheme.ObjectName(trl);
					if (!QueryBuilder.IsTypeSupported(trl)) {
						return;
					}
					try {
						if (EditorSettings.Instance.ViewObjectAtCursorMode == (int)EditorSettings.ViewObjectAtCursorDisplayMode.InObjectPalette) {
							ObjectDetailsControl.ShowTrl(trl);
						} else {
							ObjectViewerForm.ShowTrl(trl);
						}
					} catch (Exception) {
						ConfirmationForm.Show(Confirmations.EditorObjectNotFound, SystemIcons.Error, Global.GetString(typeof(QueryBuilderControl), "Object not found"), string.Format(objectString, objectName));
					}
				}
			}
		}

		/// <summary>
		/// Toggles grouping on the grid column and stores UpdateGrouping's result in the group-by
		/// row. An empty result means the column is no longer grouped, so its having cell is
		/// cleared: a subquery model there is removed through RemoveSubModel, while plain text is
		/// blanked.
		/// </summary>
		private void SetGroupBy(GridColumnWithTagClass gridColumn) {
			if (gridColumn != null) {
				//Do not use the toggle button on DevXpress because of bugs.
				gridColumn.Grouped = !gridColumn.Grouped;
				dataTableCriteria.Rows[rowIndexGroupBy][gridColumn.DataColumn] = UpdateGrouping(gridColumn);
				if (((string) dataTableCriteria.Rows[rowIndexGroupBy][gridColumn.DataColumn]).Length == 0) {
					//Remove the having clause if removed the group by clause.
					object selection = dataTableCriteria.Rows[rowIndexHavingCondition][gridColumn.DataColumn];
					QueryBuilderControl subqueryModel = selection as QueryBuilderControl;
					if(subqueryModel != null) {
						RemoveSubModel(subqueryModel);
					} else {
						dataTableCriteria.Rows[rowIndexHavingCondition][gridColumn.DataColumn] = "";
					}
				}
				
				// The diagram's Grouped flag is set between BeginLoad and EndLoad, and the finally
				// block makes sure EndLoad runs even if the update throws.
				diagramControl.BeginLoad();
				try {
					gridColumn.ColumnObject.Grouped = IsColumnGrouped(gridColumn);
				} finally {
					diagramControl.EndLoad();
				}

				GenerateSqlStatement();

				gridViewCriteria.CloseEditor();
			}
		}

		/// <summary>
		/// The focused row decides between having, where and or-where, and any other row returns
		/// without showing a dialog. The dialog uses the connection from the column's TRL when
		/// there is one, so each column works against its own source, and falls back to this
		/// control's connection otherwise.
		/// </summary>
		private void EditWhereClause(GridColumnWithTagClass gridColumn) {
			if (gridColumn != null) {
				object selection = null;
				string helpTopic = "";
				string caption = "";
				SubqueryType subqueryType;
				if (gridViewCriteria.FocusedRowHandle == rowIndexHavingCondition) {
					helpTopic = @"Query_Builder\Setting_Having_Conditions.htm";
					caption = Global.GetString(typeof(QueryBuilderControl), "Having Condition");
					selection = dataTableCriteria.Rows[rowIndexHavingCondition][gridColumn.DataColumn];
					subqueryType = SubqueryType.HavingClause;
				} else if (gridViewCriteria.FocusedRowHandle == rowIndexWhereCondition) {
					helpTopic = @"Query_Builder\Setting_Where_Conditions.htm";
					selection = dataTableCriteria.Rows[rowIndexWhereCondition][gridColumn.DataColumn];
					caption = Global.GetString(typeof(QueryBuilderControl), "Where Condition");
					subqueryType = SubqueryType.WhereClause;
				} else if (gridViewCriteria.FocusedRowHandle == rowIndexOrWhereCondition) {
					helpTopic = @"Query_Builder\Adding_Or_Conditions.htm";
					selection = dataTableCriteria.Rows[rowIndexOrWhereCondition][gridColumn.DataColumn];
					caption = Global.GetString(typeof(QueryBuilderControl), "Or Where Condition");
					subqueryType = SubqueryType.OrWhereClause;
				} else {
					return;
				}
				using (WhereClauseForm dlg = new WhereClauseForm()) {
					ColumnObject columnObject = gridColumn.ColumnObject;

					ITrl trl = columnObject.Tag as ITrl;
					if (trl != null) {
						dlg.Connection = trl.Connection;
						dlg.SqlEngine = SqlEngine(trl.Connection);
					} else {
						dlg.Connection = Connection;
						dlg.SqlEngine = SqlEngine(Connection);
					}

					if (heterogeneousQuery) {
						dlg.ConnectionHeterogeneous = Connection;
					}

					dlg.Text = caption;
					dlg.HelpTopic = helpTopic;
					dlg.EditValue = selection;
					dlg.GridColumn = gridColumn;
					dlg.HavingClause = gridViewCriteria.FocusedRowHandle == rowIndexHavingCondition;
					dlg.EnableSubQuery = !IsHeterogeneousJetDBConnection(); //FastData does not support subqueries.
					dlg.DiagramControl = diagramControl;

					BaseEdit baseEdit = gridViewCriteria.ActiveEditor;
					if (dlg.ShowDialog() == DialogResult.OK) {
						QueryBuilderControl fragmentModel = selection as QueryBuilderControl;
						QueryBuilderControl whereClauseModel = dlg.EditValue as QueryBuilderControl;
						// Three outcomes are handled. Plain text replaced by a model registers the
						// model as a subquery. An old model replaced by something else is removed
						// first, and the new value (null becomes DBNull) is registered if it is a
						// model. Every other case just stores the new value, with null again
						// becoming DBNull.
						if (fragmentModel == null && whereClauseModel != null) {
							selection = dlg.EditValue;
							AddSubQuery(whereClauseModel, gridColumn.ColumnObject, subqueryType);
						} else if (fragmentModel != null && fragmentModel != dlg.EditValue) {
							RemoveSubModel(fragmentModel);
							selection = dlg.EditValue;
							if (selection == null) {
								selection = DBNull.Value;
							}
							fragmentModel = selection as QueryBuilderControl;
							if (fragmentModel != null) {
								AddSubQuery(fragmentModel, gridColumn.ColumnObject, subqueryType);								
							}
						} else {
							selection = dlg.EditValue;
							if (selection == null) {
								selection = DBNull.Value;
							}
						}
						// Writes to whichever row is focused, the same row that chose the clause
						// kind. AcceptChanges commits the change so the table holds no pending row
						// state.
						dataTableCriteria.Rows[gridViewCriteria.FocusedRowHandle][gridColumn.DataColumn] = selection;
						dataTableCriteria.AcceptChanges();
						// With an active in-place editor, its value is updated too, and the SQL is
						// regenerated here only for a model whose text is non-blank. Without an
						// editor the SQL is always regenerated.
						if (baseEdit != null) {
							baseEdit.EditValue = selection;
							if (whereClauseModel != null) {
								string clause = whereClauseModel.ToString().Trim();
								if (!string.IsNullOrEmpty(clause)) {
									GenerateSqlStatement();
								}
							}
						} else {
							GenerateSqlStatement();
						}
					}
				}
			}
		}

		/// <summary>
		/// Groups each column with VisibleIndex above 0 (leaving out the first position and hidden
		/// columns at -1), other than "*", that has no aggregate function and is not yet grouped.
		/// For example, with A (no aggregate) and B (COUNT), only A gets grouped. Both load
		/// brackets suspend updates so the SQL is built once at the end.
		/// </summary>
		private void AddGroupBy() {
			BeginLoad();
			diagramControl.BeginLoad();
			try {
				foreach (GridColumn column in gridViewCriteria.Columns) {
					if (column.VisibleIndex > 0 && column.Caption != "*") {
						GridColumnWithTagClass gridColumn = (GridColumnWithTagClass) column;
						if ((dataTableCriteria.Rows[rowIndexAggregateFunction][gridColumn.DataColumn].ToString() == string.Empty) && (!gridColumn.ColumnObject.Grouped)) {
							gridColumn.ColumnObject.Grouped = true;
							dataTableCriteria.Rows[rowIndexGroupBy][gridColumn.DataColumn] = UpdateGrouping(gridColumn);
						}
					}
				}
			} finally {
				diagramControl.EndLoad();
				EndLoad();
			}

			GenerateSqlStatement();
		}


		/// <summary>
		/// Saves the dock layout, creates the union model with the given operator as a user action,
		/// and copies StayHeterogeneous from this control.
		/// </summary>
		public QueryBuilderControl AddUnion(SetOperatorEnum operatorType) {
			SaveDockLayout();
			QueryBuilderControl model = new QueryBuilderControl(true);
			model.StayHeterogeneous = StayHeterogeneous;
			InitializeUnionModel(operatorType, model, SetOperatorAddedSourceEnum.UserAction);
			return model;
		}

		/// <summary>
		/// The model is registered with its own current UnionOperator before the XML is applied. If
		/// loading throws InformationException, the model is removed again and the exception
		/// rethrown, so unionList keeps no half-loaded model.
		/// </summary>
		private void AddUnion(string modelXml) {
			SaveDockLayout();
			QueryBuilderControl model = new QueryBuilderControl(true);
			InitializeUnionModel(model.UnionOperator, model, SetOperatorAddedSourceEnum.UserAction);
			try{
				model.Xml = modelXml;
			}
			catch(InformationException){
				RemoveUnionModel(model);
				throw;
			}
		}

		/// <summary>
		/// Same as AddUnion except for the ReverseEngineer source, which lets unionAdded listeners
		/// tell it apart from user actions.
		/// </summary>
		public QueryBuilderControl AddUnionExternal(SetOperatorEnum operatorType) {
			SaveDockLayout();
			QueryBuilderControl model = new QueryBuilderControl(true);
			InitializeUnionModel(operatorType, model, SetOperatorAddedSourceEnum.ReverseEngineer);
			return model;
		}

		/// <summary>
		/// Links the model to this parent, copies AnsiJoins and the zoom setting, marks it as a
		/// union and adds it to unionList. Each handler found in Events is first removed and then
		/// added, so calling this again never registers it twice. Removal with a new EventHandler
		/// works because delegates with the same target and method compare equal.
		/// </summary>
		private void InitializeUnionModel(SetOperatorEnum operatorType, QueryBuilderControl model, SetOperatorAddedSourceEnum source) {
			model.ParentModel = this;
			model.AnsiJoins = AnsiJoins;
			model.Zoom = QueryBuilderSettings.Instance.ZoomPercentage;

			model.IsUnionQuery = true;
			model.UnionOperator = operatorType;
			unionList.Add(model);

			SubQueryAddedEventHandler addEvent = (SubQueryAddedEventHandler) Events[subQueryAddedEvent];
			if (addEvent != null) {
				model.SubQueryAdded -= addEvent;
				model.SubQueryAdded += addEvent;
			}

			SubQueryEventHandler changeEvent = (SubQueryEventHandler) Events[subQueryChangedEvent];
			if (changeEvent != null) {
				model.SubQueryChanged -= changeEvent;
				model.SubQueryChanged += changeEvent;
			}

			changeEvent = (SubQueryEventHandler) Events[subQueryRemovedEvent];
			if (changeEvent != null) {
				model.SubQueryRemoved -= changeEvent;
				model.SubQueryRemoved += changeEvent;
			}

			model.SubQueryUpdated -= new EventHandler(model_SubQueryUpdated);
			model.SubQueryUpdated += new EventHandler(model_SubQueryUpdated);


			UnionAddedEventHandler addUnionHandler = (UnionAddedEventHandler) Events[unionAddedEvent];
			if (addUnionHandler != null) {
				// unionAdded is raised here for the new model with the operator's icon index and
				// source, and is then attached to the model so unions added inside it reach the
				// same listener.
				addUnionHandler(this, new SetOperatorAddedEventArgs(model, QueryBuilder.OperatorIconIndex(operatorType), source));
				model.UnionAdded -= addUnionHandler;
				model.UnionAdded += addUnionHandler;
			}

			UnionEventHandler eventChangeUnionHandler = (UnionEventHandler) Events[unionChangedEvent];
			if (eventChangeUnionHandler != null) {
				model.UnionChanged -= eventChangeUnionHandler;
				model.UnionChanged += eventChangeUnionHandler;
			}

			eventChangeUnionHandler = (UnionEventHandler) Events[unionRemovedEvent];
			if (eventChangeUnionHandler != null) {
				model.UnionRemoved -= eventChangeUnionHandler;
				model.UnionRemoved += eventChangeUnionHandler;
			}

			model.UnionUpdated -= new EventHandler(model_UnionUpdated);
			model.UnionUpdated += new EventHandler(model_UnionUpdated);
		}

		/// <summary>
		/// The sender is expected to be a QueryBuilderControl; any other sender gives null and
		/// fails. The parent SQL is rebuilt only when the union has a connection.
		/// </summary>
		private void model_UnionUpdated(object sender, EventArgs e) {
			QueryBuilderControl union = sender as QueryBuilderControl;
			if (union.Connection != null) {
				GenerateSqlStatement();
			}
		}

		/// <summary>
		/// unionRemoved fires before the model leaves the list, so listeners get it while it is
		/// still undisposed. A model that is not in unionList still raises the event but is neither
		/// removed nor disposed.
		/// </summary>
		internal void RemoveUnionModel(QueryBuilderControl model) {
			UnionEventHandler unionEvent = (UnionEventHandler) Events[unionRemovedEvent];
			if (unionEvent != null) {
				unionEvent(this, new SubQueryEventArgs(model));
			}
			if (unionList.Contains(model)) {
				unionList.Remove(model);
				if (!model.IsDisposed) {
					model.Dispose(true);
				}
			}
			model = null;
		}

		internal void RemoveUnionModels() {
			// Loops through the IterIsolate wrapper rather than unionList itself, because each
			// RemoveUnionModel call removes an item from unionList during the loop.
			foreach (QueryBuilderControl model in new Util.Iterators.IterIsolate(unionList)) {
				RemoveUnionModel(model);
			}
		}

		/// <summary>
		/// Creates a FROM-clause subquery: a table object at the origin, captioned by formatting
		/// "Subquery" into the subquery type caption, becomes the model's ParentTable and is listed
		/// before the model is initialized.
		/// </summary>
		public QueryBuilderControl AddSubQuery() {
			SaveDockLayout();
			QueryBuilderControl model = new QueryBuilderControl(true);
			string caption = string.Format(SubqueryTypeCaption(SubqueryType.FromClause), "Subquery");
			TableObject tableObject = CreateTableObject(null, caption, Point.Empty);
			model.ParentTable = tableObject;
			subQueryList.Add(tableObject);
			InitializeSubqueryModel(model, SubqueryType.FromClause);
			return model;
		}
	
		/// <summary>
		/// Reuses the given table object or creates one. It is added to subQueryList only after the
		/// XML loads; on InformationException the table is removed again and the exception
		/// rethrown. The subQueryAdded handler is attached last.
		/// </summary>
		public void AddSubQuery(string modelXml, TableObject tableObject) {
			SaveDockLayout();
			QueryBuilderControl model = new QueryBuilderControl(true);
			if (tableObject == null) {
				tableObject = CreateTableObject(null, string.Format(SubqueryTypeCaption(SubqueryType.FromClause), "Subquery"), Point.Empty);
			}
			model.ParentTable = tableObject;
			InitializeSubqueryModel(model, SubqueryType.FromClause);
			try {
				model.Xml = modelXml;
			}
			catch (InformationException) {
				RemoveSubQuery(tableObject);
				throw;
			}
			subQueryList.Add(tableObject);
			model.SubQueryAdded += (SubQueryAddedEventHandler) Events[subQueryAddedEvent];
		}
	
		/// <summary>
		/// Convenience overload that passes an empty string as the final argument.
		/// </summary>
		public void AddSubQuery(QueryBuilderControl model, ColumnObject columnObject, SubqueryType subqueryType) {
			AddSubQuery(model, columnObject, subqueryType, string.Empty);
		}
	}
	#endregion QueryBuilderControl

}
