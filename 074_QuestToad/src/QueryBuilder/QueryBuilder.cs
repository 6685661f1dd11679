using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Analyst;
using Quest.Toad.Db;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.ProjectManager;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VirtualViews.ToadView;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// The query builder document. It holds the main query's model and the tree of its
	/// subqueries and set-operator queries; the model picked in the tree is shown beside it.
	/// Saved as the main model's XML (.tsm); SQL text opened in it is read into a diagram.
	/// </summary>
	public class QueryBuilder : DocumentForm, IDocumentRecovery
	{
		private readonly QueryBuilderControl initialModel;
		private readonly DevExpress.XtraTreeList.TreeList queryTree;
		private readonly Panel modelPanel;
		private QueryBuilderControl activeModel;

		public QueryBuilder()
		{
			Caption = Global.GetString(typeof(QueryBuilder), "Query Builder");
			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			split.SplitterDistance = 160;
			split.FixedPanel = FixedPanel.Panel1;
			queryTree = new DevExpress.XtraTreeList.TreeList();
			queryTree.Dock = DockStyle.Fill;
			queryTree.OptionsView.ShowColumns = false;
			queryTree.SelectImageList = Global.ImageList;
			queryTree.Columns.Add().Visible = true;
			queryTree.FocusedNodeChanged += delegate
			{
				if (queryTree.FocusedNode != null)
					ShowModel(queryTree.FocusedNode.Tag as QueryBuilderControl);
			};
			split.Panel1.Controls.Add(queryTree);
			modelPanel = new Panel();
			modelPanel.Dock = DockStyle.Fill;
			split.Panel2.Controls.Add(modelPanel);
			Controls.Add(split);

			initialModel = new QueryBuilderControl(true);
			initialModel.ParentDocumentForm = this;
			initialModel.SubQueryAdded += delegate(object sender, SubQueryAddedEventArgs e) { AddModelNode(sender, e.Model, e.ImageIndex); };
			initialModel.UnionAdded += delegate(object sender, UnionAddedEventArgs e) { AddModelNode(sender, e.Model, e.ImageIndex); };
			initialModel.SubQueryRemoved += delegate(object sender, SubQueryEventArgs e) { RemoveModelNode(e.Model); };
			initialModel.UnionRemoved += delegate(object sender, UnionEventArgs e) { RemoveModelNode(e.Model); };
			initialModel.SubQueryChanged += delegate(object sender, SubQueryEventArgs e) { FocusModel(e.Model); };
			initialModel.UnionChanged += delegate(object sender, UnionEventArgs e) { UpdateCaptions(); FocusModel(e.Model); };
			initialModel.SubQueryUpdated += delegate { UpdateCaptions(); };
			initialModel.UnionUpdated += delegate { UpdateCaptions(); };
			queryTree.AppendNode(new object[] { Global.GetString(typeof(QueryBuilder), "Query") }, null, 300, 300, -1).Tag = initialModel;
			ShowModel(initialModel);
		}

		#region Models
		/// <summary>
		/// The main query.
		/// </summary>
		public QueryBuilderControl InitialModel
		{
			get { return initialModel; }
		}

		/// <summary>
		/// The node of a model in the query tree, or null.
		/// </summary>
		public TreeListNode QueryNodeForModel(QueryBuilderControl model)
		{
			return FindNode(queryTree.Nodes, model);
		}

		private static TreeListNode FindNode(TreeListNodes nodes, QueryBuilderControl model)
		{
			foreach (TreeListNode node in nodes)
			{
				if (node.Tag == model)
					return node;
				TreeListNode found = FindNode(node.Nodes, model);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// True when the main query has set-operator queries.
		/// </summary>
		public bool HasSetOperatorQueries
		{
			get { return initialModel.UnionList.Count > 0; }
		}

		private void AddModelNode(object sender, QueryBuilderControl model, int imageIndex)
		{
			if (QueryNodeForModel(model) != null)
				return;
			TreeListNode parent = QueryNodeForModel(sender as QueryBuilderControl) ?? queryTree.Nodes[0];
			TreeListNode node = queryTree.AppendNode(new object[] { NodeCaption(model) }, parent, imageIndex, imageIndex, -1);
			node.Tag = model;
			parent.Expanded = true;
		}

		private void RemoveModelNode(QueryBuilderControl model)
		{
			TreeListNode node = QueryNodeForModel(model);
			if (node == null || node.Tag == initialModel)
				return;
			if (FindNode(node.Nodes, activeModel) != null || activeModel == model)
				ShowModel(node.ParentNode.Tag as QueryBuilderControl);
			queryTree.DeleteNode(node);
		}

		private void FocusModel(QueryBuilderControl model)
		{
			TreeListNode node = QueryNodeForModel(model);
			if (node != null)
				queryTree.FocusedNode = node;
			ShowModel(model);
		}

		private void UpdateCaptions()
		{
			UpdateCaptions(queryTree.Nodes);
		}

		private void UpdateCaptions(TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				QueryBuilderControl model = node.Tag as QueryBuilderControl;
				if (model != null && model != initialModel)
					node.SetValue(0, NodeCaption(model));
				UpdateCaptions(node.Nodes);
			}
		}

		/// <summary>
		/// A set-operator query is named by its operator, a subquery by its clause and condition.
		/// </summary>
		private static string NodeCaption(QueryBuilderControl model)
		{
			if (model.IsUnionQuery)
				return UnionOperatorName(model.UnionOperator);
			return string.Format(QueryBuilderControl.SubqueryTypeCaption(model.SubQueryType), model.SubQueryCondition).Trim();
		}

		private void ShowModel(QueryBuilderControl model)
		{
			if (model == null || model == activeModel)
				return;
			modelPanel.Controls.Clear();
			activeModel = model;
			model.Dock = DockStyle.Fill;
			modelPanel.Controls.Add(model);
		}
		#endregion

		#region Document
		/// <summary>
		/// A connection given to the document goes to its query. The query clears the document's
		/// connection while it loads a saved file and keeps its own, so a null is not passed on.
		/// </summary>
		public override IConnection Connection
		{
			get { return base.Connection; }
			set
			{
				base.Connection = value;
				if (initialModel != null && value != null && initialModel.Connection != base.Connection)
					initialModel.Connection = base.Connection;
			}
		}

		public EditorControl EditorControl
		{
			get { return (activeModel ?? initialModel).EditorControl; }
		}

		public string EditorText
		{
			get { return initialModel.EditorText; }
			set { initialModel.EditorText = value; }
		}

		public string SelectedDatabase
		{
			get { return initialModel.SelectedDatabase; }
		}

		public ScriptResultsControl ScriptResultsControl
		{
			get { return initialModel.ScriptResultsControl; }
		}

		public bool AnsiJoins
		{
			get { return initialModel.AnsiJoins; }
			set
			{
				initialModel.AnsiJoins = value;
				initialModel.GenerateSqlStatement();
			}
		}

		public void ExecuteSqlStatement()
		{
			initialModel.ExecuteSqlStatement();
		}

		public bool ReceiveSql(string sql)
		{
			return initialModel.ReceiveSql(sql);
		}

		/// <summary>
		/// Models the query typed in the shown query's editor (its context menu's Visualize Query).
		/// </summary>
		public void VisualizeQuery()
		{
			(activeModel ?? initialModel).VisualizeQuery();
		}

		/// <summary>
		/// Sends the query's result on to a report.
		/// </summary>
		public void ReportResults()
		{
			if (initialModel.HasScriptResultsControl)
				AnalystActionManager.ReportFromCommandResult(initialModel.ScriptResultsControl.CommandResult, this);
		}

		/// <summary>
		/// Applies the statement type chosen on the toolbar to the query shown.
		/// </summary>
		public void StatementType()
		{
			if (ActionBarStatementType.Instance != null)
				(activeModel ?? initialModel).StatementType = ActionBarStatementType.Instance.StatementType;
		}

		/// <summary>
		/// Shows the query tree only when there is more than the main query in it.
		/// </summary>
		public void EnableSubquery()
		{
			((SplitContainer)modelPanel.Parent.Parent).Panel1Collapsed = queryTree.Nodes.Count == 0 || queryTree.Nodes[0].Nodes.Count == 0;
		}

		public void BarItemUpdate(BarItem item)
		{
			(activeModel ?? initialModel).BarItemUpdate(item);
		}

		public void CancelRunningQueryUpdate(BarItem item)
		{
			item.Enabled = initialModel.ScriptIsRunning();
		}

		public void AnsiJoinsBarItemUpdate(BarItem item)
		{
			BarButtonItem button = item as BarButtonItem;
			if (button != null)
			{
				button.ButtonStyle = BarButtonStyle.Check;
				button.Down = AnsiJoins;
			}
		}

		/// <summary>
		/// SELECT is always possible.
		/// </summary>
		public void ActionBarStatmentTypeUpdateSelect(BarItem item)
		{
			item.Enabled = true;
		}

		/// <summary>
		/// INSERT, UPDATE and DELETE write to a single table.
		/// </summary>
		public void ActionBarStatmentTypeUpdate(BarItem item)
		{
			item.Enabled = (activeModel ?? initialModel).DiagramControl.Tables.Count == 1;
		}

		public void ActionBarStatementTypeCreateAsUpdate(BarItem item)
		{
			IConnection connection = Connection;
			item.Enabled = connection != null && SqlBuilder.GetEngine(connection).IsCreateTableAsSupported(connection);
		}

		public void ActionBarStatementTypeViewUpdate(BarItem item)
		{
			(activeModel ?? initialModel).CreateViewBarItemUpdate(item);
		}

		public override bool IsModified
		{
			get { return initialModel.IsModified; }
		}

		public override bool CanSaveFile
		{
			get { return true; }
		}

		public override bool CanSaveFileAs
		{
			get { return true; }
		}

		public override string FilterForSave
		{
			get { return Global.GetString(typeof(QueryBuilder), "Query Builder Files (*.tsm)|*.tsm|All Files (*.*)|*.*"); }
		}

		/// <summary>
		/// A .tsm file is a saved query; any other file is SQL text, read into a diagram.
		/// </summary>
		public override void DoFileOpen(string file)
		{
			if (string.Compare(Path.GetExtension(file), ".tsm", true) == 0)
				initialModel.Xml = File.ReadAllText(file);
			else
				initialModel.ReceiveSql(File.ReadAllText(file));
			FileName = file;
		}

		public override void DoFileSave(string file)
		{
			File.WriteAllText(file, initialModel.Xml);
			FileName = file;
			initialModel.IsModified = false;
		}

		public string AutoRecoveryFileName { get; set; }

		public void SaveAutoRecoveryFile(string file)
		{
			File.WriteAllText(file, initialModel.Xml);
		}

		public void LoadAutoRecoveryFile(string file)
		{
			initialModel.Xml = File.ReadAllText(file);
		}

		/// <summary>
		/// Adds the saved query to the project, saving it first when it has no file yet.
		/// </summary>
		public void SaveToProjectManager()
		{
			if (string.IsNullOrEmpty(FileName))
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Title = Global.GetString(typeof(QueryBuilder), "Enter name of file to be added to Project Manager");
					dialog.InitialDirectory = Global.Settings.FileOpenDirectory;
					dialog.Filter = FilterForSave;
					if (dialog.ShowDialog() == DialogResult.OK)
						DoFileSave(dialog.FileName);
				}
			}
			if (!string.IsNullOrEmpty(FileName))
				ProjectManagerControl.Add(FileName, "Queries");
		}
		#endregion

		#region Static
		/// <summary>
		/// Opens a new query builder on the objects' connection with the objects as tables.
		/// </summary>
		public static void OpenQueryBuilder(object sender, ITrl[] trls)
		{
			if (trls == null || trls.Length == 0)
				return;
			QueryBuilder form = (QueryBuilder)CreateDocument(typeof(QueryBuilder), trls[0].Connection);
			if (form != null)
				form.InitialModel.AddTrls(trls);
		}

		public static bool IsTypeSupported(ITrl trl)
		{
			string targetType;
			return IsTypeSupported(trl, out targetType);
		}

		/// <summary>
		/// True for objects with rows the query builder can select from: tables, views,
		/// materialized views, synonyms, aliases, nicknames, SQL statements and Toad Views.
		/// targetType is the object's type name, for messages.
		/// </summary>
		public static bool IsTypeSupported(ITrl trl, out string targetType)
		{
			targetType = trl == null || trl.Parser == null ? string.Empty : trl.Parser.Type;
			if (trl == null)
				return false;
			if (trl is BaseSqlTrl || trl is ToadViewTrl)
				return true;
			if (trl.Connection == null)
				return false;
			foreach (ToadObjectType type in new ToadObjectType[] { ToadObjectType.Table, ToadObjectType.View, ToadObjectType.MaterializedView,
				ToadObjectType.Synonym, ToadObjectType.Alias, ToadObjectType.Nickname })
			{
				if (string.Compare(targetType, TrlScheme.ResolveTrlName(type, trl.Connection), true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The connection or database node of an OBIEE or Hive connection, which holds no rows.
		/// </summary>
		public static bool IsOBIEEorHIVETopNode(ITrl trl)
		{
			return (QueryBuilderUtils.IsOBIEE(trl) || QueryBuilderUtils.IsHIVE(trl)) && string.IsNullOrEmpty(trl.Parser.DatabaseObject);
		}

		/// <summary>
		/// True when the statement holds date range labels or variables that are replaced before
		/// it runs.
		/// </summary>
		public static bool QueryNeedsRewrite(IConnection connection, EditorControl editorControl, string sql)
		{
			Connection conn = connection as Connection;
			return conn != null && !string.IsNullOrEmpty(sql) && SqlBuilder.EvaluateSql(conn, sql) != sql;
		}

		public static string UnionOperatorName(SetOperatorEnum setOperator)
		{
			switch (setOperator)
			{
				case SetOperatorEnum.UnionAll:
					return Global.GetString(typeof(QueryBuilder), "Union All");
				case SetOperatorEnum.UnionDistinct:
					return Global.GetString(typeof(QueryBuilder), "Union Distinct");
				case SetOperatorEnum.Intersect:
					return Global.GetString(typeof(QueryBuilder), "Intersect");
				case SetOperatorEnum.IntersectAll:
					return Global.GetString(typeof(QueryBuilder), "Intersect All");
				case SetOperatorEnum.Minus:
					return Global.GetString(typeof(QueryBuilder), "Minus");
				case SetOperatorEnum.Except:
					return Global.GetString(typeof(QueryBuilder), "Except");
				case SetOperatorEnum.ExceptAll:
					return Global.GetString(typeof(QueryBuilder), "Except All");
				default:
					return Global.GetString(typeof(QueryBuilder), "Union");
			}
		}

		/// <summary>
		/// The image of a set operator, as on the toolbar.
		/// </summary>
		public static int OperatorIconIndex(SetOperatorEnum setOperator)
		{
			switch (setOperator)
			{
				case SetOperatorEnum.UnionAll:
					return 611;
				case SetOperatorEnum.UnionDistinct:
					return 612;
				case SetOperatorEnum.Intersect:
					return 613;
				case SetOperatorEnum.IntersectAll:
					return 614;
				case SetOperatorEnum.Minus:
				case SetOperatorEnum.Except:
					return 615;
				case SetOperatorEnum.ExceptAll:
					return 616;
				default:
					return 610;
			}
		}

		/// <summary>
		/// Shows the query builder's settings for editing.
		/// </summary>
		public static void ShowSettingsInternal()
		{
			using (Form form = new Form())
			{
				form.Text = Global.GetString(typeof(QueryBuilder), "Query Builder Options");
				form.ClientSize = new Size(420, 420);
				form.StartPosition = FormStartPosition.CenterParent;
				PropertyGrid grid = new PropertyGrid();
				grid.Dock = DockStyle.Fill;
				grid.SelectedObject = QueryBuilderSettings.Instance;
				form.Controls.Add(grid);
				form.ShowDialog();
			}
		}

		/// <summary>
		/// The tables and columns a statement reads, as the query builder reads them.
		/// </summary>
		public static ReverseEngineerSql.ReverseEngineerSql.TablesAndColumns GetTablesAndColumns(Connection connection, string sql)
		{
			using (QueryBuilderControl model = new QueryBuilderControl(false))
			{
				model.Connection = connection;
				System.Collections.Generic.List<TableName> tables;
				System.Collections.Generic.List<ColumnName> columns;
				model.ReceiveSqlInternal(sql, out tables, out columns);
				ReverseEngineerSql.ReverseEngineerSql.TablesAndColumns result = new ReverseEngineerSql.ReverseEngineerSql.TablesAndColumns();
				result.Tables.AddRange(tables);
				result.Columns.AddRange(columns);
				return result;
			}
		}
		#endregion
	}
}
