/*
 * Keeps the criteria grid's GROUP BY and ORDER BY numbering in step with its columns, and saves
 * and restores the whole query model as one XML document. Grouping and ordering positions live in
 * groupingHashTable and orderByHashTable, keyed by grid column and renumbered from 1 whenever a
 * column drops out. GetXml refreshes the helper tables from the live diagram and grid, then
 * GetDiagramXml writes the data set, per-column conditions, options, SQL text and nested union
 * models. SetXml clears the control and runs the loaders in a fixed order. Where-clause cells pass
 * through SerializeWhereClause and DeserializeWhereClause as SOAP text or as encoded sub-model
 * XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Quest.PersistentCache;
using Quest.Toad;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.Plugin;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Summary description for QueryBuilder.
	/// </summary>
	public sealed partial class QueryBuilderControl : BaseUserImageListControl, Toad.Util.ISqlDocument, System.Xml.Serialization.IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
	{
		#region private methods
		/// <summary>
		/// Returns the cell text for a column's group-by entry. A grouped column gets the localized
		/// Group(n) string and an ungrouped one gets an empty string. A column keeps the position
		/// it was first given: with two columns already grouped, a newly grouped one becomes
		/// Group(3), and asking again for a grouped column returns its stored position.
		/// </summary>
		internal string UpdateGrouping(GridColumnWithTagClass column)
		{
			//Based on column state, build list of grouped columns and there order is code order.
			string strGroupitem = Global.GetString(typeof(QueryBuilderControl), "Group({0})");
			if (column.Grouped)
			{
				//Column is grouped.
				int iGroupPos = groupingHashTable.Count + 1;//Assume this grouping is the last.
				if (!groupingHashTable.ContainsKey(column))
				{
					//Add this column to the grouping list.
					groupingHashTable.Add(column, iGroupPos);
				}
				else
				{
					//Grab this columns position.
					iGroupPos = (int)groupingHashTable[column];
				}
				return string.Format(strGroupitem, iGroupPos);
			}
			else if (groupingHashTable.Contains(column))//If we removed this column then we have to keep the order correct.
			{
				//Remove this column for the grouping list.
				groupingHashTable.Remove(column);
				//Get new order.
				int iPos = 1;
				// Removing a column leaves a gap, so the remaining entries are walked in IterSort
				// order and given consecutive positions from 1. Each new number is also written
				// into the group-by row of dataTableCriteria so the grid text matches; removing
				// one of three groups leaves Group(1) and Group(2).
				foreach (DictionaryEntry oDE in new IterSort(groupingHashTable, new GroupingCompare()))
				{
					GridColumnWithTagClass tagcol = (GridColumnWithTagClass)oDE.Key;
					groupingHashTable[tagcol] = iPos;//Update grouping position.
					dataTableCriteria.Rows[rowIndexGroupBy][tagcol.DataColumn] = string.Format(strGroupitem, iPos);// update datasource string
					iPos++;
				}
			}
			return "";//Avoid creating a schema error.
		}

		/// <summary>
		/// Fills orderByHashTable from the saved dataTableOrderBy rows, looking each column up by
		/// field name and skipping names with no tagged grid column. Hashtable.Add throws on a key
		/// already present, so the table is expected not to hold these columns yet. ColumnOrder
		/// must hold a boxed int for the cast to succeed.
		/// </summary>
		internal void LoadOrderBy()
		{
			foreach (DataRow Dr in dataTableOrderBy.Rows)
			{
				GridColumn gridCol = gridViewCriteria.Columns.ColumnByFieldName(Dr["ColumnOrderColumnName"].ToString());
				GridColumnWithTagClass gridColTag = gridCol as GridColumnWithTagClass;
				if (gridColTag != null)
				{
					orderByHashTable.Add(gridColTag, (int)Dr["ColumnOrder"]);
				}
			}
		}

		/// <summary>
		/// Reads the sort text from the sort row of dataTableCriteria and mirrors it onto the grid
		/// column and the diagram. Only the exact strings ASC and DESC set a direction. Any other
		/// non-empty text still keeps the column in the order list, while an empty string removes
		/// it and renumbers the rest through RemoveOrderBy.
		/// </summary>
		internal void UpdateOrderBy(GridColumnWithTagClass column)
		{
			if (column == null)
				return;

			//Base on column state ( asc, desc, none ) build list of orderby columns
			string dir = (string)dataTableCriteria.Rows[rowIndexSort][column.DataColumn];
			switch (dir)
			{
				case "ASC":
					column.Sort = SortOrder.Ascending;
					break;
				case "DESC":
					column.Sort = SortOrder.Descending;
					break;
				default:
					column.Sort = SortOrder.None;
					break;
			}

			// A newly sorted column is appended after the existing ones, so with two columns
			// already ordered it gets position 3. A column already in the list keeps its position.
			if (dir.Length > 0)
			{
				//
				// Sort is being set
				//
				if (!orderByHashTable.Contains(column))
				{
					// Add column to order by order.
					orderByHashTable.Add(column, orderByHashTable.Count + 1);
				}
			}
			else
			{
				//
				// Sort is being removed
				//
				RemoveOrderBy(column);
			}

			// applying sort to diagram 
			diagramControl.BeginLoad();
			// The diagram column's sort is set between BeginLoad and EndLoad, and the finally
			// block makes sure EndLoad runs even if the lookup throws.
			try
			{
				column.ColumnObject.Sort = IsColumnOrdered(column);
			}
			finally
			{
				diagramControl.EndLoad();
			}
		}

		/// <summary>
		/// a method to find if the Whether column in question is already set to order by
		/// </summary>
		/// <param name="gridColumn"></param>
		/// <returns></returns>
		SortOrder IsColumnOrdered(GridColumnWithTagClass gridColumn)
		{
			// Matching is by ColumnObject rather than by grid column, so the first entry in
			// IterSort order whose grid column wraps the same diagram column supplies the
			// direction. The result is None when no ordered column refers to it.
			ColumnObject columnObject = gridColumn.ColumnObject;
			foreach (DictionaryEntry columndictionaryEntry in new IterSort(orderByHashTable, new GroupingCompare()))
			{
				GridColumnWithTagClass gridcolumn = (GridColumnWithTagClass)columndictionaryEntry.Key;
				if (columnObject == gridcolumn.ColumnObject)
					return gridcolumn.Sort;
			}
			return SortOrder.None;
		}
		/// <summary>
		/// Drops a column from the order list, clears its grid sort and renumbers the remaining
		/// entries consecutively from 1 in IterSort order. A column that is not in the list is left
		/// untouched.
		/// </summary>
		internal void RemoveOrderBy(GridColumnWithTagClass column)
		{
			if (orderByHashTable.Contains(column))
			{
				//Set sort to none.
				orderByHashTable.Remove(column);//Remove column from order by list.
				column.Sort = SortOrder.None;
				//Once removed we need to re-number the alias preperly.
				int iPos = 1;
				foreach (DictionaryEntry oDE in new IterSort(orderByHashTable, new GroupingCompare()))
				{
					GridColumnWithTagClass tagcol = (GridColumnWithTagClass)oDE.Key;
					orderByHashTable[tagcol] = iPos++;//Update list with new order.
				}
			}
		}

		/// <summary>
		/// Turns one condition cell into attribute text in one of three forms. A WhereClauseClass
		/// is SOAP-serialized with simple assembly names and read back as a string. A nested
		/// QueryBuilderControl becomes the &lt;SubModel&gt; marker followed by its HTML-encoded
		/// Xml. Anything else, such as an empty DBNull cell, becomes None; DeserializeWhereClause
		/// reverses all three forms.
		/// </summary>
		private static string SerializeWhereClause(object whereClause)
		{
			WhereClauseClass oWhereClause = whereClause as WhereClauseClass;
			if (oWhereClause != null)
			{
				using (MemoryStream msWhereClause = new MemoryStream())
				{
					SoapFormatter sfWhereClause = new SoapFormatter() { AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple };
					sfWhereClause.Serialize(msWhereClause, oWhereClause);
					msWhereClause.Position = 0;
					StreamReader sr = new StreamReader(msWhereClause);
					return sr.ReadToEnd();
				}
			}
			else
			{
				QueryBuilderControl subModel = whereClause as QueryBuilderControl;
				if (subModel != null)
				{
					return string.Format("<SubModel>{0}", HttpUtility.HtmlEncode(subModel.Xml));
				}
			}

			return "None";
		}

		/// <summary>
		/// Rebuilds a condition cell from the text SerializeWhereClause wrote, and None yields
		/// DBNull. error is set to true only when the SOAP text fails to deserialize, in which case
		/// DBNull is also returned.
		/// </summary>
		private object DeserializeWhereClause(string whereClause, GridColumnWithTagClass gridColumn, QueryBuilderControl.SubqueryType subqueryType, out bool error)
		{
			error = false;

			if (whereClause == "None")
			{
				return DBNull.Value;
			}

			if (whereClause.StartsWith("<SubModel>"))
			{
				// The first 10 characters are the <SubModel> marker. The nested document's
				// ParentColumnElement names a parent table and column, which are looked up in this
				// diagram, so the diagram must already be loaded. The sub-model receives this
				// control's SubQueryAdded handler and is registered through AddSubQuery before its
				// Xml is loaded.
				string subModelXml = HttpUtility.HtmlDecode(whereClause.Remove(0, 10));
				QueryBuilderControl subModel = new QueryBuilderControl(true);

				XmlDocument dataDoc = new XmlDocument { InnerXml = subModelXml };
				XmlElement documentElement = dataDoc["SqlModelerElement"];
				XmlElement parentColumnElement = documentElement["ParentColumnElement"];
				string parentColumnName = parentColumnElement.Attributes["ParentColumnName"].Value;
				string parentTableName = parentColumnElement.Attributes["ParentTableName"].Value;
				TableObject foundParentTableObject = diagramControl.Tables.Find(parentTableName);
				ColumnObject parentColumn = foundParentTableObject.Columns.Find(parentColumnName);
				subModel.SubQueryAdded += (SubQueryAddedEventHandler)base.Events[subQueryAddedEvent];
				AddSubQuery(subModel, parentColumn, subqueryType);
				subModel.Xml = subModelXml;
				return subModel;
			}

			SoapFormatter sfWhereClause = new SoapFormatter() {Binder = new LazyTypeBinder(), AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple};

			using (MemoryStream msWhereClause = new MemoryStream())
			{
				using (StreamWriter sw = new StreamWriter(msWhereClause))
				{
					// The text is written and flushed into the memory stream, and the stream is
					// then rewound so Deserialize reads from the start.
					sw.Write(whereClause);
					sw.Flush();
					msWhereClause.Position = 0;
					WhereClauseClass oWhereClause;
					try
					{ oWhereClause = (WhereClauseClass)sfWhereClause.Deserialize(msWhereClause); }
					catch
					{
						error = true;
						return DBNull.Value;
					}
					// Only names travel in the saved text, so the clause is reattached to its grid
					// column and to live column objects found by table and column name. A table
					// that cannot be found leaves the matching column unset.
					oWhereClause.GridColumn = gridColumn;
					string column1ColumnName = oWhereClause.Column1ColumnName;
					string table1Name = oWhereClause.Column1TableName;
					string column2ColumnName = oWhereClause.Column2ColumnName;
					string table2Name = oWhereClause.Column2TableName;
                             
					TableObject tableObject = diagramControl.Tables.Find(table1Name);
					if (tableObject != null)
					{
						oWhereClause.Column1 = tableObject.Columns.Find(column1ColumnName);
					}

					TableObject table2Object = diagramControl.Tables.Find(table2Name);
					if (table2Object != null)
					{
						// When the second table is found it replaces tableObject, so a missing
						// engine comes from the second table's connection. Otherwise it comes from
						// the first table's connection, and it stays null when neither table is
						// found.
						tableObject = table2Object;
						oWhereClause.Column2 = tableObject.Columns.Find(column2ColumnName);
					}

					if (oWhereClause.SqlEngine == null && tableObject != null)
					{
						oWhereClause.SqlEngine = SqlEngine(((ITrl)tableObject.Tag).Connection);
					}

					//this filter is being used in a different connection tha it was created for
					if (heterogeneousQuery)
						oWhereClause.ConnectionHeterogeneous = Connection;

					return oWhereClause;
				}
			}
		}

		/// <summary>
		/// Replaces the whole model with the one held in xml. The grid is kept in an update block
		/// while loading. The finally block always ends that block and marks the document
		/// unmodified, even when loading throws. CheckConnections runs only after a load that did
		/// not throw.
		/// </summary>
		private void SetXml(string xml)
		{
			// Clear stuff.
			Clear();
			ColorDiagramAfterFirstTable();
			gridControlCriteria.SuspendLayout();
			gridControlCriteria.BeginUpdate();
			try
			{
				//There is no connection.
				//----------------------
				Connection = null;
				LoadQueryBuilder(LoadDocument(xml));
			}
			finally
			{
				IsModified = false;
				gridControlCriteria.EndUpdate();
				gridControlCriteria.ResumeLayout(false);
			}

			CheckConnections();
		}

		/// <summary>
		/// Runs the loaders in a fixed order: the diagram, the criteria data set, the connections
		/// and Trls, then the criteria grid. columnsToRestore exists only while the grid is loaded
		/// and its checked state restored, and it is reset to null even on failure.
		/// GenerateSqlStatement runs before LoadSqlStatement, whose modified check compares the
		/// editor text with sqlText.
		/// </summary>
		private void LoadQueryBuilder(XmlElement documentElement)
		{
			try
			{
				LoadDiagramControl(documentElement);
				LoadCriteriaDataSet(documentElement);
				LoadConnections(documentElement);
				LoadAssociatedTrls();
				columnsToRestore = new List<ColumnObject>();
				try
				{
					LoadCriteriaGrid(documentElement);
					RestoreCheckedState(columnsToRestore);
				}
				finally
				{
					columnsToRestore = null;
				}
				LoadUserInterface(documentElement);
				LoadNotes();
				GenerateSqlStatement();
				LoadSqlStatement(documentElement);
			}
			catch (InformationException informationException)
			{
				// Keep the query text so it can still be opened in the editor.
				LoadSqlStatement(documentElement);
				// The original exception becomes the inner exception, and its message is put in
				// front of the localized explanation.
				throw new QueryBuilderException(Global.GetString(typeof(QueryBuilderControl), "{0}Opening query in editor. Please connect to a database and send the query to the Query Builder to be visualized.", informationException.Message), informationException);
			}
		}
        
		/// <summary>
		/// Compares current connection with the original connection that was used to create 
		/// query and if different, shows a dialog warning
		/// </summary>
		private void CheckConnections()
		{
			// Scans connectionSubstitutionMap and stops at the first map whose provider does not
			// match. Only that map's original and substitute provider types appear in the warning.
			bool providerChanged = false;
			ConnectionMap firstMap = null;
			foreach(KeyValuePair<string, ConnectionMap> keyValuePair in connectionSubstitutionMap)
			{
				ConnectionMap map = keyValuePair.Value;
				if(!map.IsProviderMatch())
				{
					firstMap = map;
					providerChanged = true;
					break;
				}
			}

			if(providerChanged)
			{
				ConfirmationForm.Show( ConfirmationButtons.Ok, Global.GetString(typeof (QueryBuilderControl), "Connection Mismatch"), Global.GetString(typeof (QueryBuilderControl), "The query was created for {0} but the selected connection is {1}. The query may need to be edited before it will execute.", firstMap.OriginalProviderType, firstMap.SubstituteProviderType) );
				// After the warning, the previous SQL text is cleared and the editor flagged
				// unmodified, and the statement is generated again for the substituted connection.
				PreviousSqlText = string.Empty;
				if(editorControl != null)
				{
					// Clears the editor control so that the next autoTriggerGenerate won't generate query in text editor.
					editorControl.IsModified = false;
				}
				GenerateSqlStatement();
			}
		}
		/// <summary>
		/// LinkDiagramObjects and SaveOrderByOrder refill the helper tables from the live diagram
		/// and grid before GetDiagramXml writes the document, so these calls must run in this
		/// order.
		/// </summary>
		private string GetXml()
		{
			LinkDiagramObjects();
			//Save the order by columns so in the right order we loose that in the table
			SaveOrderByOrder();
			return GetDiagramXml();
		}

		/// <summary>
		/// Rebuilds dataTableOrderBy from the sort row of dataTableCriteria, numbering sorted
		/// columns in data-column order and skipping columnCriteria. The count is incremented
		/// before use, so the first sorted column gets 1; sort texts of empty, DESC and ASC give
		/// rows numbered 1 and 2. The direction is stored exactly as it appears in the criteria
		/// row.
		/// </summary>
		private void BuildOrderByOrder()
		{
			dataTableOrderBy.Clear();
			int count = 0;
			foreach (DataColumn column in dataTableCriteria.Columns)
			{
				if(column.ColumnName == "columnCriteria")
				{
					continue;
				}
				string order = (string)dataTableCriteria.Rows[rowIndexSort][column];
				if( !string.IsNullOrEmpty(order))
				{
					dataTableOrderBy.Rows.Add(new object[] { column.ColumnName, order, count = count + 1 });
				}
			}
			dataTableOrderBy.AcceptChanges();
		}
		/// <summary>
		/// Writes orderByHashTable into dataTableOrderBy, one row per ordered tagged grid column.
		/// Each row holds the data column name, the enum name of the grid sort (Ascending,
		/// Descending or None) and the stored position. Rows follow grid column order, while the
		/// position keeps the ORDER BY sequence that LoadOrderBy later restores.
		/// </summary>
		private void SaveOrderByOrder()
		{
			dataTableOrderBy.Clear();
			foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in gridViewCriteria.Columns)
			{
				if (orderByHashTable.Contains(gridColumn))
				{
					GridColumnWithTagClass tagClass = gridColumn as GridColumnWithTagClass;
					if (tagClass != null)
					{
						dataTableOrderBy.Rows.Add(new object[] { tagClass.DataColumn.ColumnName, tagClass.Sort.ToString(), (int)orderByHashTable[tagClass] });
					}
				}
			}
			dataTableOrderBy.AcceptChanges();
		}

		// write the whole query model into a single xml document
		private string GetDiagramXml()
		{
			// The root SqlModelerElement carries the diagram id in D format, which
			// GetDocumentElement parses back into diagramId. A comment with the save time comes
			// before it.
			XmlDocument doc = new XmlDocument();
			XmlComment saveComment = doc.CreateComment(string.Format("Query Builder Save File: {0}", DateTime.Now));
			doc.AppendChild(saveComment);
			XmlElement modelerElement = doc.CreateElement("SqlModelerElement");
			modelerElement.SetAttribute("DiagramId", diagramId.ToString("D"));
			doc.AppendChild(modelerElement);

			// criteria data set with its schema
			XmlElement dataSetElement = doc.CreateElement("DataSetElement");
			StringBuilder dataSetXml = new StringBuilder();
			using (StringWriter writer = new StringWriter(dataSetXml))
			{
				dataSetCriteria.WriteXml(writer, XmlWriteMode.WriteSchema);
				dataSetElement.InnerXml = dataSetXml.ToString();
			}
			doc.DocumentElement.AppendChild(dataSetElement);

			XmlElement diagramElement = doc.CreateElement("DiagramElement");
			doc.DocumentElement.AppendChild(diagramElement);

			// where, or-where and having conditions per column
			XmlElement whereClauseElement = doc.CreateElement("WhereClauseElement");
			doc.DocumentElement.AppendChild(whereClauseElement);
			// Every criteria data column except columnCriteria gets a child element named after
			// the column. That element holds the where, or-where and having conditions as
			// attributes, in the text forms of SerializeWhereClause.
			foreach (DataColumn column in dataTableCriteria.Columns)
			{
				if (column.ColumnName == "columnCriteria")
				{
					continue;
				}
				XmlElement columnElement = doc.CreateElement(column.ColumnName);
				whereClauseElement.AppendChild(columnElement);
				object condition = dataTableCriteria.Rows[rowIndexWhereCondition][column];
				columnElement.SetAttribute("WhereCondition", SerializeWhereClause(condition));
				condition = dataTableCriteria.Rows[rowIndexOrWhereCondition][column];
				columnElement.SetAttribute("OrWhereCondition", SerializeWhereClause(condition));
				condition = dataTableCriteria.Rows[rowIndexHavingCondition][column];
				columnElement.SetAttribute("HavingCondition", SerializeWhereClause(condition));
			}

			XmlElement distinctElement = doc.CreateElement("DistinctElement");
			doc.DocumentElement.AppendChild(distinctElement);
			distinctElement.SetAttribute("Distinct", cbxDistinct.Checked.ToString());

			XmlElement parentColumnElement = doc.CreateElement("ParentColumnElement");
			doc.DocumentElement.AppendChild(parentColumnElement);
			parentColumnElement.SetAttribute("ParentColumnName", parentColumnName);
			parentColumnElement.SetAttribute("ParentTableName", ParentTableName);

			XmlElement subQueryConditionElement = doc.CreateElement("SubQueryCondition");
			doc.DocumentElement.AppendChild(subQueryConditionElement);
			subQueryConditionElement.SetAttribute("SubQueryCondition", subQueryCondition);

			XmlElement topRecordElement = doc.CreateElement("TOPRowCountElement");
			doc.DocumentElement.AppendChild(topRecordElement);
			// The TOP count is stored as an integer taken from the spin editor. LoadUserInterface
			// restores it only when both TOP elements are present.
			topRecordElement.SetAttribute("TOPRowCount", Convert.ToInt32(spinEditTOPKeyword.Value).ToString());

			XmlElement topPercentElement = doc.CreateElement("TOPPercentElement");
			doc.DocumentElement.AppendChild(topPercentElement);
			topPercentElement.SetAttribute("TOPPercent", cbxPercent.Checked.ToString());

			XmlElement queryTextElement = doc.CreateElement("QueryTextElement");
			doc.DocumentElement.AppendChild(queryTextElement);
			// The current SQL text is stored encoded in a CDATA section, and LoadSqlStatement
			// decodes it on load.
			XmlCDataSection cdata = doc.CreateCDataSection(SendSql().Encode());
			queryTextElement.AppendChild(cdata);

			XmlElement heterogeneousQueryElement = doc.CreateElement("HeterogeneousQueryElement");
			doc.DocumentElement.AppendChild(heterogeneousQueryElement);
			heterogeneousQueryElement.SetAttribute("HeterogeneousQuery", heterogeneousQuery.ToString());

			XmlElement ansiJoinsElement = doc.CreateElement("AnsiJoinsElement");
			doc.DocumentElement.AppendChild(ansiJoinsElement);
			ansiJoinsElement.SetAttribute("AnsiJoins", ansiJoins.ToString());

			XmlElement statementTypeElement = doc.CreateElement("StatementTypeElement");
			doc.DocumentElement.AppendChild(statementTypeElement);
			statementTypeElement.SetAttribute("StatementType", StatementType.ToString());

			// union operator and union children
			if (IsUnionQuery)
			{
				// The operator is written only for union queries, and its presence is what sets
				// IsUnionQuery on load.
				XmlElement unionOperatorElement = doc.CreateElement("UnionOperatorElement");
				doc.DocumentElement.AppendChild(unionOperatorElement);
				unionOperatorElement.SetAttribute("UnionOperator", unionOperator.ToString());
			}

			// Each union child is saved as its own complete XML document, HTML-encoded into the
			// Model attribute, and rebuilt through AddUnion on load.
			if (unionList.Count > 0)
			{
				XmlElement unionElement = doc.CreateElement("UnionElement");
				doc.DocumentElement.AppendChild(unionElement);
				foreach (QueryBuilderControl unionModel in unionList)
				{
					XmlElement unionChildElement = doc.CreateElement("UnionChildElement");
					unionChildElement.SetAttribute("Model", HttpUtility.HtmlEncode(unionModel.Xml));
					unionElement.AppendChild(unionChildElement);
				}
			}

			// The diagram is written last, into the element that was appended earlier.
			diagramControl.WriteXml(diagramElement);
			return doc.OuterXml;
		}

		// scan through the diagram control and link the appropriate objects together
		private void LinkDiagramObjects()
		{
			// Clears and refills the tables holding table references, notes, connections and grid
			// layout, so each save reflects only the current diagram. connectHashTable makes sure
			// each distinct connection is recorded once.
			dataTableTrl.Clear();
			dataTableNotes.Clear();
			dataTableConnections.Clear();
			dataTableVisibleIndex.Clear();
			Hashtable connectHashTable = new Hashtable();
			// save ids for tables and columns and the Trl associated with each
			foreach (TableObject tableObject in diagramControl.Tables)
			{
				// Tables without a Trl tag are skipped entirely, together with their columns and
				// notes.
				ITrl trl = (ITrl)tableObject.Tag;

				if ( trl == null)
					continue;
				if (!connectHashTable.ContainsKey(trl.Connection))
				{
					// Connect options are taken once per distinct connection, passed through
					// ConvertPassword with null arguments, and written later as HTML-encoded XML.
					ConnectMediator cm = ConnectMediator.CreateInstance( trl.Connection.ConnectOptions.Xml);
					cm.ConvertPassword(null, null);
					connectHashTable.Add(trl.Connection, cm.Xml);
				}

				string trlLocation = trl.Location;
				DataRow dataRow = dataTableTrl.NewRow();
				// Table ids use the B format with braces. A column id is the table id followed by
				// the column id, which keeps column ids distinct across tables.
				dataRow["ID"] = tableObject.ID.ToString("B");
				dataRow["Trl"] = trlLocation;
				// A table built from SQL also saves its sub-query model as HTML-encoded XML.
				if (trl is TableFromSqlTrl)
				{
					QueryBuilderControl subQueryModel = GetSubQueryModel(tableObject);
					if (subQueryModel != null)
					{
						dataRow["Subquery"] = HttpUtility.HtmlEncode(subQueryModel.Xml);
					}
				}
				dataTableTrl.Rows.Add(dataRow); // table

				foreach (ColumnObject columnObject in tableObject.Columns)
				{
					dataRow = dataTableTrl.NewRow();
					dataRow["ID"] = tableObject.ID.ToString("B") + columnObject.ID.ToString("B");
					// A column tagged with a plain string is saved as that string prefixed with ~
					// instead of as a Trl location.
					if (columnObject.Tag is String)
					{
						dataRow["Trl"] = "~" + columnObject.Tag;
					}
					else
					{
						string trlCoulumnLocation = ((ITrl)columnObject.Tag).Location;
						// Only append the datatype if it is not obviously
						ITrlDatatype trlDt = columnObject.Tag as ITrlDatatype; // Parameter Definitions have a datatype
						// For a column with a datatype, /Datatype is appended unless the location
						// already ends with it, comparing encoded forms. A location ending in /COL
						// with datatype INT becomes /COL/INT, while one already ending in /INT is
						// kept as is.
						if(trlDt != null)
						{
							string sfxdt = string.Format("/{0}", trlDt.Datatype);
							if ( !trlCoulumnLocation.Encode().EndsWith(sfxdt.Encode()) )
								trlCoulumnLocation += sfxdt;
						}
						dataRow["Trl"] = trlCoulumnLocation;
					}
					dataTableTrl.Rows.Add(dataRow);// columns
				}
				// save floating notes from PersistentCache
				if (PersistentCache.PersistentCache.Contains(trlLocation.PrepareForSelectParameter(), DimensionTypes.PERSIST))
				{
					// A note cached under the table's Trl location is saved under that location,
					// but only when the note is non-empty.
					var floatingNote = PersistentCache.PersistentCache.GetValue(trlLocation.PrepareForSelectParameter(), DimensionTypes.PERSIST);
					if (!string.IsNullOrEmpty(floatingNote))
					{
						dataRow = dataTableNotes.NewRow();
						dataRow["Id"] = trlLocation;
						dataRow["Notes"] = floatingNote;
						dataTableNotes.Rows.Add(dataRow);// columns
					}
				}
			}
			foreach (DictionaryEntry item in connectHashTable)
			{
				DataRow dataRow = dataTableConnections.NewRow();
				dataRow["Connection"] = item.Key.ToString();
				dataRow["Xml"] = HttpUtility.HtmlEncode(item.Value.ToString());
				dataTableConnections.Rows.Add(dataRow);
			}
			// save Floating notes from PersistentCache
			Dictionary<string, string> floatingDictionary = PersistentCache.PersistentCache.Select(string.Format("{0},*", diagramId.ToString("D")), DimensionTypes.PERSIST);
			foreach (var floatingItem in floatingDictionary)
			{
				DataRow objRow = dataTableNotes.NewRow();
				objRow["ID"] = floatingItem.Key;
				objRow["Notes"] = floatingItem.Value;
				dataTableNotes.Rows.Add(objRow);// columns
			}

			//a floating note attached at diagram level
			if (PersistentCache.PersistentCache.Contains(diagramId.ToString("D"), DimensionTypes.PERSIST))
			{
				var drFloat = dataTableNotes.NewRow();
				var floatingText = PersistentCache.PersistentCache.GetValue(diagramId.ToString("D"), DimensionTypes.PERSIST);
				drFloat["ID"] = diagramId.ToString("D");
				drFloat["Notes"] = floatingText;
				dataTableNotes.Rows.Add(drFloat);
			}
			
			//Retrieve the Column order.
			foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in gridViewCriteria.Columns)
			{
				GridColumnWithTagClass tagClass = gridColumn as GridColumnWithTagClass;
				if( tagClass != null)
				{
					DataRow dataRow = dataTableVisibleIndex.NewRow();
					dataRow["columnName"] = tagClass.DataColumn.ColumnName;
					dataRow["visibleIndex"] = tagClass.VisibleIndex;
					dataRow["width"] = tagClass.Width;
					dataTableVisibleIndex.Rows.Add(dataRow);
				}
			}
		}

		/// <summary>
		/// Parses the saved text after normalizing the case of one Trl scheme prefix in attribute
		/// values, then hands the document to GetDocumentElement.
		/// </summary>
		private XmlElement LoadDocument(string xml)
		{
			XmlDocument dataDoc = new XmlDocument();
			xml = xml.Replace("Trl=\"sybase://", "Trl=\"Sybase://");
			dataDoc.InnerXml = xml;
			return GetDocumentElement(dataDoc);
		}

		private XmlElement GetDocumentElement(XmlDocument dataDoc)
		{
			// When the root SqlModelerElement is missing, the document is passed through
			// ConvertVersionOneXml and looked up again. A non-empty DiagramId attribute replaces
			// diagramId; an empty one keeps the current value.
			XmlElement documentElement = dataDoc["SqlModelerElement"];
			// Try to convert to 3.3.x format if version check failed
			if (documentElement == null)
			{
				dataDoc.InnerXml = ConvertVersionOneXml(dataDoc.OuterXml);
				documentElement = dataDoc["SqlModelerElement"];
			}

			string id = documentElement.GetAttribute("DiagramId");
			if (!String.IsNullOrEmpty(id))
			{
				diagramId = new Guid(id);
			}

			return documentElement;
		}

		/// <summary>
		/// Copies saved notes into the persistent cache under keys prepared with
		/// PrepareForSelectParameter. A key already present keeps its cached text and is not
		/// overwritten.
		/// </summary>
		void LoadNotes()
		{
			// load stored notes
			if (dataTableNotes != null)
			{
				foreach (DataRow dataRow in dataTableNotes.Rows)
				{
					var floatingNoteKey = dataRow["ID"].ToString().PrepareForSelectParameter();
					if (!PersistentCache.PersistentCache.Contains(floatingNoteKey, DimensionTypes.PERSIST))
						PersistentCache.PersistentCache.Insert(floatingNoteKey, DimensionTypes.PERSIST, dataRow["Notes"].ToString());
				}
			}
		}

		/// <summary>
		/// Restores the SQL text from the first child of QueryTextElement when that child is a
		/// CDATA section. The decoded text is always kept in loadSql, but it reaches the editor
		/// only when ValidHeteroSql accepts it.
		/// </summary>
		private void LoadSqlStatement(XmlElement documentElement)
		{
			//Get the query text
			XmlElement queryTextElement = documentElement["QueryTextElement"];
			if (queryTextElement != null)
			{
				XmlCDataSection cdata = queryTextElement.ChildNodes[0] as XmlCDataSection;

				if (cdata != null)
				{
					// Store the SQL
					loadSql = cdata.Value.Decode();
					// show the condition message dialog before opening the sql in the text editor
					if (ValidHeteroSql(loadSql) )
					{
						if (editorControl != null)
						{
							// The editor counts as modified when its text differs from the
							// generated sqlText after white space is stripped, compared
							// case-insensitively. If the editor does not exist yet, the text waits
							// in editorControlText.
							editorControl.LoadString(loadSql);
							editorControl.IsModified = String.Compare(StripWhiteSpace(editorControl.SendSql()), StripWhiteSpace(sqlText), true) != 0;
						}
						else
						{
							//Save until the control is created.
							editorControlText = loadSql;
						}
					}
				}
			}
		}

		/// <summary>
		/// For a heterogeneous query, the SQL is split into chunks by the hetero parser and
		/// rejected as soon as one chunk reports a message. Any other query is always accepted.
		/// </summary>
		private bool ValidHeteroSql(string sql)
		{
			if (heterogeneousQuery)
			{
				var parser = SqlCheck.GetHeteroParser();
				foreach (var chk in parser.Chunks(sql))
				{
					chk.ParseInfo(0);
					if (chk.MessageCount > 0)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Restores the options kept outside the data set and the diagram. DistinctElement must be
		/// present, since its attributes are read directly. The other elements are optional and
		/// fall back to defaults.
		/// </summary>
		private void LoadUserInterface(XmlElement documentElement)
		{
			XmlElement distinctElement = documentElement["DistinctElement"];
			XmlElement parentColumnElement = documentElement["ParentColumnElement"];
			XmlElement subQueryConditionElement = documentElement["SubQueryCondition"];
			XmlElement topRecordElement = documentElement["TOPRowCountElement"];
			XmlElement topPercentElement = documentElement["TOPPercentElement"];
			XmlElement ansiJoinsElement = documentElement["AnsiJoinsElement"];
			XmlElement unionOperatorElement = documentElement["UnionOperatorElement"];
			XmlElement unionElement = documentElement["UnionElement"];
			XmlElement statementTypeElement = documentElement["StatementTypeElement"];

			//Update the distinct checkbox.
			bool isChecked = false; //Assume
			if (distinctElement.Attributes.Count > 0)
			{
				// Text that cannot be parsed leaves Distinct unchecked, because TryParse sets the
				// result to false on failure.
				bool.TryParse(distinctElement.Attributes["Distinct"].Value, out isChecked);
			}
			cbxDistinct.Checked = isChecked;

			if (parentColumnElement != null)
			{
				parentColumnName = parentColumnElement.Attributes["ParentColumnName"].Value;
				ParentTableName = parentColumnElement.Attributes["ParentTableName"].Value;
			}

			if (subQueryConditionElement != null)
			{
				subQueryCondition = subQueryConditionElement.Attributes["SubQueryCondition"].Value;
			}

			// TOP is first reset to 0 and not percent, and the saved values are restored only when
			// both TOP elements exist.
			spinEditTOPKeyword.Value = 0;
			cbxPercent.Checked = false;
			if (topRecordElement != null && topPercentElement != null)
			{
				spinEditTOPKeyword.Value = int.Parse(topRecordElement.Attributes["TOPRowCount"].Value);
				cbxPercent.Checked = bool.Parse(topPercentElement.Attributes["TOPPercent"].Value);
			}

			// AnsiJoins defaults to the current Query Builder setting, and the saved value
			// overrides it when present.
			ansiJoins = QueryBuilderSettings.Instance.AnsiJoins;
			if (ansiJoinsElement != null)
				ansiJoins = bool.Parse(ansiJoinsElement.Attributes["AnsiJoins"].Value);
           
			// check for unions
			if (unionOperatorElement != null)
			{
				IsUnionQuery = true;
				string op = unionOperatorElement.Attributes["UnionOperator"].Value;
				UnionOperator = (SetOperatorEnum)Enum.Parse(typeof(SetOperatorEnum), op);
			}

			// check for unions
			if (unionElement != null)
			{
				// Each child's Model attribute is HTML-decoded back into a full model document and
				// added as a union.
				foreach (XmlNode node in unionElement.ChildNodes)
				{
					AddUnion(HttpUtility.HtmlDecode(node.Attributes["Model"].Value));
				}
			}

			// The saved statement type is applied only when the action bar instance and the parent
			// form both exist, and the enum name is parsed case-sensitively.
			if(statementTypeElement != null && ActionBarStatementType.Instance != null && parentDocumentForm != null)
			{
				ActionBarStatementType.Instance.StatementType = (StatementTypeEnum)Enum.Parse(typeof(StatementTypeEnum), statementTypeElement.Attributes["StatementType"].Value, false);
				parentDocumentForm.StatementType();
			}
		}
		#endregion
	}
}
