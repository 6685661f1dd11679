/*
 * Puts tables on the query diagram and moves SQL text between the designer, its editor and other
 * editors. CreateTableObject and CloneTable build a table's column list with the "All" and "*"
 * pseudo-columns first, RefreshTableObject resyncs that list with the schema, and GetTableIcon
 * picks each table's icon from the heterogeneous flag and the favorites cache. Text arrives
 * through AddFile, AddSql and the ReceiveSql overloads, which load the editor and then rebuild the
 * diagram with VisualizeQuery; ToString and SendSql hand text back, and WriteXml serializes
 * ToString. When a table from another connection joins a non-empty design, setAndCheckConnection
 * and ConnectForHeterogeneousQuery move the whole query onto one heterogeneous connection.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Quest.PersistentCache;
using Quest.Toad.Animation;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Help;
using Quest.Toad.ModelerDrawing;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Notification;
using Quest.Toad.ObjectSearch;
using Quest.Toad.Parser;
using Quest.Toad.Plugin;
using Quest.Toad.QueryBuilder.ReverseEngineerSql;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.VirtualViews;
using Quest.Toad.VirtualViews.ToadView;
using Quest.QP5;
using Syncfusion.XlsIO;
using DevExpress.Data;
using DevExpress.Printing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Design;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using Quest.Toad.Formatting;

#endregion

namespace Quest.Toad.QueryBuilder
{
	public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, IPersistentCacheEventSink, IConnectionControl
	{
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Every navigation in the embedded browser is cancelled, so the page itself never
            // changes; the link is only dispatched elsewhere.
            e.Cancel = true;

            // The match is case-sensitive against the lowercased tag, so a link must carry the tag
            // in lower case to count as help.
            if (e.Url.OriginalString.Contains(helpTag.ToLower()))
            {
                // Leading slashes are stripped so that a path such as "/topic.htm" is passed on as
                // "topic.htm".
                HelpSystem.ShowTopic(e.Url.AbsolutePath.TrimStart('/'));
            }
            else
            {
                // Any other link goes to the operating system's default handler for that URL.
                Process.Start(e.Url.OriginalString);
            }
        }

        /// <summary>
        /// Picks the diagram icon for a table: the connection's image when the query is
        /// heterogeneous, otherwise the object's own image if it supplies one, otherwise the
        /// default index; a null trl gets the fallback image at the end.
        /// </summary>
        private Image GetTableIcon(ITrl trl)
        {
            if (trl != null)
            {
                int index = 111;

                if (heterogeneousQuery)
                {
                    index = trl.Connection.ImageIndex;
                }
                else
                {
                    ITrlImages trlImages = trl as ITrlImages;
                    if (trlImages != null)
                        index = trlImages.ImageIndex;
                }

                // Under unit tests the icon is returned before the favorites cache is consulted.
                if (Global.UnitTesting)
                    return Global.ImageList.Images[index];

                if (PersistentCache.PersistentCache.Contains(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Favorites))
                {
                    // Favorited objects get a composite image built from the overlay index and the
                    // base index; if that composite comes back as -1, the fallback image below is
                    // used instead.
                    index = CompositeImageManager.CompositeImageIndex(new[] { 455, index });
                }

                if (index != -1)
                    return Global.ImageList.Images[index];
            }

            return Global.ImageList.Images[264];
        }

		/// <summary>
		/// Builds a table box for the diagram, adds it to diagramControl and returns it, or returns
		/// null without adding anything when a Toad View has no usable columns.
		/// </summary>
		internal TableObject CreateTableObject(ITrl trl, string tableName, System.Drawing.Point location)
		{
			ColorDiagramAfterFirstTable();

			TableObject tableObject = new TableObject(tableName);
			ITrlTypeExtended trlObj1 = trl as ITrlTypeExtended;
			if (trlObj1 != null)
			{
				tableObject.SupportColumnsCategories = trlObj1.SupportsColumnCategories;
			}

			tableObject.BorderStyle = BorderStyle.Fixed3D;
			// The alias is derived against the tables already on the diagram, so it is set before
			// this table is added to diagramControl.Tables.
			tableObject.Alias = QueryBuilderUtils.DuplicateTableAlias(tableObject, diagramControl);
			tableObject.ToolTip = tableName;

			if (trl != null)
			{
				tableObject.ToolTip = tableObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Object: {0}", trl.Description);
				if (trl.Connection != null)
					tableObject.ToolTip += Global.GetString(typeof(QueryBuilderControl), "\nConnection: {0}", trl.Connection.Description);
			}
			ITrlComment comment = trl as ITrlComment;
			if (comment != null && !string.IsNullOrEmpty(comment.Comment))
			{
				if (string.IsNullOrEmpty(tableObject.ToolTip))
				{
					tableObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Comment: {0}", comment.Comment);
				}
				else
				{
					tableObject.ToolTip += "\n" + Global.GetString(typeof(QueryBuilderControl), "Comment: {0}", comment.Comment);
				}
			}
			tableObject.Size = diagramControl.DefaultTableSize;
			tableObject.Location = location;
			tableObject.Tag = trl;
			tableObject.Icon = GetTableIcon(trl);

			// The two pseudo-columns go in before any real column, so they stay at the top
			// whatever sort order is chosen below.
			ColumnObject columnObject = new ColumnObject("All");
			columnObject.Alias = Global.GetString(typeof(QueryBuilderControl), "(Add All Columns)");
			columnObject.Tag = "All";
			columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");
			tableObject.Columns.Add(columnObject);

			columnObject = new ColumnObject("*");
			columnObject.Alias = Global.GetString(typeof(QueryBuilderControl), "* (Wildcard)");
			columnObject.Tag = "*";
			columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");
			tableObject.Columns.Add(columnObject);

			if (trl != null)
			{
				// Real columns come from the schema; with no columns, a Toad View is rejected
				// below and any other object keeps only the two pseudo-columns.
				TrlCollection columns = TrlScheme.ListColumns(trl);
				if (columns.Count > 0)
				{
					// The dictionary exists only for the sorted modes; keyed by column name, it
					// orders columns by name, and two columns with the same name would make Add
					// throw an ArgumentException.
					SortedDictionary<string, ColumnObject> columnList = null;
					if (QueryBuilderSettings.Instance.ColumnSortOrder != ColumnSortOrderEnum.Original)
						columnList = new SortedDictionary<string, ColumnObject>();

					foreach (ITrl subTrl in columns)
					{
						columnObject = new ColumnObject(subTrl.Name);
						ITrlColumn column = subTrl as ITrlColumn;
						if (column != null)
						{
							if (column.Categories != null)
								columnObject.Categories = column.Categories.Clone() as string[];
						}
						columnObject.Tag = subTrl;
						columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");

						ITrlColumn trlcolumn = subTrl as ITrlColumn;
						if (trlcolumn != null)
							if (trlcolumn.PrimaryKey)
							{
								// Primary-key columns are marked with a fixed icon, whose index is
								// kept in the icon's Tag, and a bold font.
								columnObject.Icon = Global.ImageList.Images[57];
								columnObject.Icon.Tag = 57;
								columnObject.FontStyle = System.Drawing.FontStyle.Bold;
							}

						if (QueryBuilderSettings.Instance.ColumnSortOrder != ColumnSortOrderEnum.Original)
						{
							columnList.Add(columnObject.Name, columnObject);
						}
						else
						{
							tableObject.Columns.Add(columnObject);
						}
						if (!Global.UnitTesting)
						{
							// Lookup details for the column are restored only outside unit tests.
							LookupHelper.RestoreColumnLookupInfo(columnObject);
						}
					}

					// Example: schema columns b, a, c give "All", "*", a, b, c in ascending mode
					// and "All", "*", c, b, a in descending mode, the latter by walking the sorted
					// dictionary in reverse.
					if (QueryBuilderSettings.Instance.ColumnSortOrder == ColumnSortOrderEnum.Ascending)
					{
						foreach (var column in columnList)
						{
							tableObject.Columns.Add(column.Value);
						}
					}
					if (QueryBuilderSettings.Instance.ColumnSortOrder == ColumnSortOrderEnum.Descending)
					{
						foreach (KeyValuePair<string, ColumnObject> column in new IterReverse(columnList))
						{
							tableObject.Columns.Add(column.Value);
						}
					}
				}
				else
				{
					ToadViewTrl toadViewTrl = trl as ToadViewTrl;
					if (toadViewTrl != null)
					{
						string message = "This Toad View cannot be used with the {0} connection. The tables in the this view are not available.";

						// The wording names the original or the current connection depending on
						// useOriginal.
						var text = useOriginal ? string.Format(message, "original") : string.Format(message, "current");
						ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Toad View Usage", text);

						return null;
					}
				}
			}
			// Added before the Hive alias is computed, so that alias is worked out with this table
			// already on the diagram.
			diagramControl.Tables.Add(tableObject);
			tableObject.ManagedControl.ShowColumnDetails = true;
			// Hive does not support Alias names with capital letters.
			if (QueryBuilderUtils.IsHIVE(this.Connection as Connection))
			{
				tableObject.Alias = QueryBuilderUtils.GetTableAliasForHive(tableObject, diagramControl);
			}
			return tableObject;
		}

		/// <summary>
		/// True only for a visible mediator whose name equals the input, ignoring case.
		/// </summary>
		private bool FindConnection(ConnectMediator mediator, string input)
		{
			if (mediator.Visible && string.Compare(mediator.Name, input, true) == 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Resyncs an existing table box with the schema: columns found by name get the new ITrl as
		/// their Tag, unknown names are appended at the end regardless of the sort setting, and
		/// columns whose ITrl location is no longer listed are removed.
		/// </summary>
		internal static void RefreshTableObject(ITrl trl, TableObject tableObject)
		{
			tableObject.Tag = trl;
			if (trl != null)
			{
				TrlCollection newList = TrlScheme.ListColumns(trl);
				ColumnObject columnObject;

				foreach (ITrl subTrl in newList)
				{
					string name = subTrl.Name;
					if (tableObject.Columns.Contains(name))
					{
						columnObject = tableObject.Columns.Find(name);
						columnObject.Tag = subTrl;
					}
					else
					{
						columnObject = new ColumnObject(name);
						columnObject.Tag = subTrl;
						columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");
						tableObject.Columns.Add(columnObject);
						LookupHelper.RestoreColumnLookupInfo(columnObject);
					}
				}

				// Removal is done in a separate pass after all additions; the "All" and "*"
				// pseudo-columns carry string tags, so the ITrl cast yields null and they are
				// always kept.
				foreach (ColumnObject column in new IterIsolate(tableObject.Columns))
				{
					ITrl subTrl = column.Tag as ITrl;
					if (subTrl != null)
						if (!newList.Contains(subTrl.Location))
						{
							tableObject.Columns.Remove(column);
						}
				}
			}
		}

		private bool ConnectForHeterogeneousQuery()
		{
			return ConnectForHeterogeneousQuery(null);
		}

		/// <summary>
		/// Switches the whole query onto a single heterogeneous connection, preferring the local
		/// storage provider's connection and falling back to a hidden Access database; returns
		/// false if the Connection setter did not take the new connection.
		/// </summary>
		private bool ConnectForHeterogeneousQuery(ITrl trl)
		{
			IConnection connection = null;
			if (LocalStorage.LocalStorage.Provider != null)
				connection = Provider.GetHeterogeneousConnection();
			if (connection == null)
				connection = GetAccessConnection();

			bool saveHeterogeneousQuery = IsHeterogeneousQuery;
			// The flag is raised before Connection is assigned, and it is put back to its saved
			// value if the assignment did not hold.
			IsHeterogeneousQuery = true;
			Connection = connection;
			if (Connection != connection)
			{
				IsHeterogeneousQuery = saveHeterogeneousQuery;
				return false;
			}
			if (parentDocumentForm != null)
			{
				parentDocumentForm.Connection = connection;
				MainForm.UpdateDocumentImage(parentDocumentForm);
			}
			// Set operations stay disabled while the query is heterogeneous.
			ActionBarAddSetOperation.Instance.SubMenu.Enabled = !IsHeterogeneousQuery;
			// Icons depend on the heterogeneous flag in GetTableIcon, so every table already on
			// the diagram is redrawn.
			SetTableObjectIcon();
			return true;
		}

		private IConnection GetAccessConnection()
		{
			Provider provider = Provider.Instance("Access");
			ConnectMediator mediator = provider.ConnectToHiddenDatabase();
			IConnection connection = ConnectionFacade.NewConnection(mediator, false);
			return connection;
		}

		private void SetTableObjectIcon()
		{
			foreach (TableObject tableObject in diagramControl.Tables)
			{
				tableObject.Icon = GetTableIcon(tableObject.Tag as ITrl);
			}
		}

		/// <summary>
		/// Keeps the first length entries. Example: five entries with length 3 remove two from
		/// index 3; a length above the count makes RemoveRange throw ArgumentOutOfRangeException.
		/// </summary>
		private static ITrl[] TrimTrlArray(ITrl[] trls, int length)
		{
			ArrayList newList = new ArrayList(trls);
			newList.RemoveRange(length, (newList.Count - length));
			newList.TrimToSize();
			return (ITrl[])newList.ToArray(typeof(ITrl));
		}

		public void CalculatedField()
		{
			DoCalculatedField();
		}

		public void AutoArrange()
		{
			// The flag marks the auto-arrange pass; the finally block clears it, marks the
			// document modified and regenerates the SQL even if arranging throws.
			autoArrangine = true;
			try
			{
				diagramControl.AutoArrange();
			}
			finally
			{
				autoArrangine = false;
				IsModified = true;
				GenerateSqlStatement();
			}
		}

		public void ExecuteSqlStatement()
		{
			DoExecuteSqlStatement();
		}

		public void ExecuteSqlStatement(ScriptEngine scriptEngine)
		{
			DoExecuteSqlStatement(scriptEngine);
		}

		public void ExecuteExplainPlan()
		{
			DoExecuteExplainPlan();
		}

		/// <summary>
		/// Subqueries are offered only with a connection, editor text and at least one visible
		/// column, outside heterogeneous Jet connections, and never for INSERT, DELETE or UPDATE
		/// statements.
		/// </summary>
		public void AddSubqueryUpdate(BarItem item)
		{
			item.Enabled = connection != null && EditorHasText &&
				ColumnsAreVisible() && !IsHeterogeneousJetDBConnection() &&
				statementType != StatementTypeEnum.Insert &&
				statementType != StatementTypeEnum.Delete &&
				statementType != StatementTypeEnum.Update;
		}

		/// <summary>
		/// Only .TSM and .SQL files, matched ignoring case, are handled; any other extension is
		/// silently ignored.
		/// </summary>
		public void AddFile(string filePath)
		{
			string extension = Path.GetExtension(filePath);
			if (string.Compare(extension, ".TSM", true) == 0)
			{
				var modelerFile = new XmlDocument();
				var isSqlFile = false;
				try
				{
					// A .TSM file that fails to load as XML is treated as plain SQL text.
					modelerFile.Load(filePath);
				}
				catch
				{
					isSqlFile = true;
				}
				if (isSqlFile)
				{
                    // It is a .TSM extension file, but contains an SQL file. 
					// Most likely the user was trying to associate the .TSM 
					// file type to open as SQL. 
					// It is really an sql file, just read the text in AS SQL.

				    try
				    {
				        // The flag is raised only while the file's text is added, and the finally
				        // block clears it even if AddSubQuery throws.
				        addSubqueryFromFile = true;
				        string fileText = ToadEditorFormat.ReadFile(filePath);
				        AddSubQuery(fileText, null);
				    }
				    finally
				    {
				        addSubqueryFromFile = false;
				    }
				}
				else
				{
                    // It is a TSM XML file.
					AddSubQuery(modelerFile.OuterXml, null);
					return;
				}
			}
			else if (string.Compare(extension, ".SQL", true) == 0)
			{
				// The connection is looked up in order: this control's own, then the global
				// current one, then whatever the user picks in the connection dialog.
				Connection connection = (Connection) Connection;
				if (connection == null)
				{
					connection = Global.CurrentConnection;
				}
				if (connection == null)
				{
					// Connection documents are disabled while the dialog is open and enabled again
					// even if the dialog throws.
					Global.CreateConnectionDocumentsEnabled = false;
					try
					{
						ConnectionForm.ShowConnectionDialog(false);
						connection = Global.CurrentConnection;
					}
					finally
					{
						Global.CreateConnectionDocumentsEnabled = true;
					}
				}
				if (connection != null)
				{
					string buffer = File.ReadAllText(filePath);
					string sqlData = string.Empty;
                    // Only the first query chunk that the parser can parse is used, trimmed; any
                    // later statements in the file are ignored.
                    foreach (IParserChunk chunk in connection.Parser.Chunks(buffer))
                    {
                        if (chunk.ChunkType == ChunkTypes.QueryChunk && chunk.CanBeParsed)
                        {
							sqlData = chunk.Text.Trim();
							break;
                        }
                    }
                    if (sqlData != string.Empty)
					{
						// A diagram that already has tables gets the SQL in a new subquery; an
						// empty diagram takes it directly.
						if (diagramControl.Tables.Count > 0)
						{
							QueryBuilderControl queryBuilderControl = AddSubQuery();
							
							queryBuilderControl.AddSql(sqlData);
						}
						else
						{
							AddSql(sqlData);
						}
					}
					else
					{
						// Reached when no usable query chunk was found or that chunk was only
						// whitespace.
						throw new InformationException(Global.GetString(typeof(QueryBuilderControl),
							"SQL statement could not be modeled. The script file must include a select statement.\r\n\r\nThe query syntax should match the database provider \"{0}\" for the current connection \"{1}.\"",
							connection.Provider.DisplayName,
							connection.Name));
					}
				}
			}
		}

		/// <summary>
		/// Sends SQL into the editor and rebuilds the diagram through ReceiveSql.
		/// </summary>
		public void AddSql(string sqlText)
		{
            var parser = (Connection as Connection).Parser;
            //"Format" is here for backward compatibility
            SqlFormatter.FormatText(parser, sqlText);

			ReceiveSql(sqlText);
		}

		internal void BarItemUpdate(BarItem item)
		{
			// The same result enables the global WHERE button, while the HAVING button
			// additionally requires a SELECT or CREATE AS SELECT statement.
			item.Enabled = (connection != null && EditorHasText && ColumnsAreVisible());
			repositoryItemButtonEditGlobalWhereClause.Buttons[0].Enabled = item.Enabled;
			repositoryItemButtonEditGlobalHavingClause.Buttons[0].Enabled = (connection != null && EditorHasText && ColumnsAreVisible() && (statementType == StatementTypeEnum.Select || statementType == StatementTypeEnum.CreateAsSelect));
		}

		internal void GlobalHavingClauseUpdate(BarItem item)
		{
			// Mirrors the HAVING button rule in BarItemUpdate.
			item.Enabled = (connection != null && EditorHasText && ColumnsAreVisible() && (statementType == StatementTypeEnum.Select || statementType == StatementTypeEnum.CreateAsSelect));
		}

		internal void CreateViewBarItemUpdate(BarItem item)
		{
			// Creating a view is offered only for a plain SELECT statement.
			item.Enabled = (Connection != null && EditorHasText && ColumnsAreVisible() && statementType == StatementTypeEnum.Select);
		}

		public bool EditorHasText
		{
			get
			{
				// Before the editor is created, the cached editorControlText stands in for its
				// content.
				if (editorControl != null)
				{
					return editorControl.EditorHasText();
				}
				return !String.IsNullOrEmpty(editorControlText);
			}
		}

		/// <summary>
		/// Scans the criteria row at rowIndexVisible for a true value; each non-null cell other
		/// than "columnCriteria" holds a string that Boolean.Parse must accept, and a table with no
		/// such cells gives false.
		/// </summary>
		internal bool ColumnsAreVisible()
		{
			foreach (DataColumn column in dataTableCriteria.Columns)
			{
				if (column.ColumnName != "columnCriteria" &&
					dataTableCriteria.Rows[rowIndexVisible][column] !=
					DBNull.Value)
				{
					string columnValue =
						(string)dataTableCriteria.Rows[rowIndexVisible][
							column];
					bool boolValue = Boolean.Parse(columnValue);
					if (boolValue)
					{
						// Need at least one column visible
						return true;
					}
				}
			}

			return false;
		}

		public void ShowEditor()
		{
			DoShowEditor();
		}

		public void SettingsChanged(object sender, EventArgs args)
		{
			UpdateSettings();
		}

		/// <summary>
		/// Renders the criteria grid to a bitmap through the DevExpress printing system and merges
		/// it with the diagram image drawn on a white background.
		/// </summary>
		public Image GetPrintImage()
		{
			using (PrintingSystem printingSystem = new PrintingSystem())
			{
				PrintableComponentLink link = new PrintableComponentLink {Component = gridControlCriteria};

				PrintableComponentLink printableComponentLink = link;
				printableComponentLink.CreateDocument(printingSystem);

				Stream stream = new MemoryStream();
				printingSystem.ExportToImage(stream, System.Drawing.Imaging.ImageFormat.Bmp);
				Bitmap gridControlImage = new Bitmap(stream);

				Color saveColor = diagramControl.BackColor;
				// The diagram's own background color is saved and put back once its image has been
				// taken.
				diagramControl.BackColor = System.Drawing.Color.White;
				Image finalImage = Gdi.MergeImages(diagramControl.GetDiagramImage(),
				                                     gridControlImage);
				diagramControl.BackColor = saveColor;

				return finalImage;
			}
		}

		public PrintDocument GetPrintDocument()
		{
			PrintDocument printDocument = PrintServices.GetPrintDocument(GetPrintImage(), true);
			return printDocument;
		}

		/// <summary>
		/// Besides returning the text, this overwrites groupByOrAggregateComplete through its out
		/// argument.
		/// </summary>
		private string GetSqlToListColumns()
		{
			// Builds the current design with its real WHERE clause: the text also becomes the
			// parent table's statement, which the outer query selects from.
			return SqlBuilder.GenerateSqlStatementWithFalseWhere(ColumnCriteria(),
				diagramControl, cbxDistinct.Checked,
				Convert.ToInt32(spinEditTOPKeyword.Value),
				cbxPercent.Checked, heterogeneousQuery, out groupByOrAggregateComplete, this);
		}

		public override string ToString()
		{
			string retVal;
			// An editor that the user has not edited is regenerated from the design; otherwise the
			// editor text, or the cached text when no editor exists, is returned.
			if (editorControl != null && !editorControl.IsModified)
			{
				retVal = SqlBuilder.GenerateSqlStatement(ColumnCriteria(),
					diagramControl, cbxDistinct.Checked,
					Convert.ToInt32(spinEditTOPKeyword.Value),
					cbxPercent.Checked, heterogeneousQuery, out groupByOrAggregateComplete, this);
			}
			else
			{
				retVal = SendSql();
			}
			// An empty result becomes a single space, so callers such as WriteXml never get an
			// empty string.
			if (String.IsNullOrEmpty(retVal))
				retVal = " ";
			return retVal;
		}

		public string SendSql()
		{
			// Lines are joined with carriage return and line feed.
			if (editorControl != null && editorControl.Editor.Document != null)
				return editorControl.Editor.Document.GetText(ActiproSoftware.SyntaxEditor.LineTerminator.CarriageReturnNewline);
			return editorControlText ?? string.Empty;
		}

		public IConnection SetConnection(IConnection conn)
		{
			return null;
		}

		/// <summary>
		/// Creates the editor on demand, loads the SQL, then rebuilds the diagram from it; the
		/// return value is the editor's own result.
		/// </summary>
		public bool ReceiveSql(string sql)
		{
			CreateEditorControl();
			bool selectTopFirst = editorControl.ReceiveSql(sql);
			VisualizeQuery();
			return selectTopFirst;
		}

        /// <summary>
        /// Loads the SQL into the editor and reverse engineers it into the design while the
        /// reversing flag and BeginLoad are in force; both are undone in the finally block, even on
        /// error.
        /// </summary>
        internal void ReceiveSqlInternal(string sql, out List<TableName> tables, out List<ColumnName> columns) 
        {
            CreateEditorControl();
            editorControl.ReceiveSql(sql);

            reversing = true;
            BeginLoad();

            try
            {
                ReverseEngineerSql.ReverseEngineerSql reverseEngineerSql = ReverseEngineerSql.ReverseEngineerSql.ReverseEngineer(this);
                // Only the first error that is an OutputNotification is raised, as a
                // DatabaseException; errors of any other type leave the tables and columns to be
                // returned.
                if (reverseEngineerSql.HasErrors)
                {
                    foreach (var error in reverseEngineerSql.Errors)
                    {
                        var notification = error as OutputNotification;
                        if (notification != null)
                        {
                            throw new DatabaseException(notification.Text, Connection);
                        }
                    }
                }
                tables = reverseEngineerSql.Tables;
                columns = reverseEngineerSql.Columns;
            }
            finally
            {
                reversing = false;
                EndLoad();
            }
        }

		/// <summary>
		/// Remote document of the WYSIWYG editor that we were called from.
		/// we expect this document to outlive us, but take precautions to protect
		/// against the remote document disappearing
		/// </summary>
		public EditorControl RemoteEditorControl{get;set;}

		/// <summary>
		/// Takes the query from another editor and keeps that editor so ReturnRemoteQuery can send
		/// the result back.
		/// </summary>
		public bool ReceiveSql(EditorControl editorControl, int imageIndex)
		{
			RemoteEditorControl = editorControl;
			// The reference is cleared when the remote editor is disposed, so this control does
			// not keep a disposed editor.
			RemoteEditorControl.Disposed += new EventHandler(RemoteEditorControl_Disposed);
			bool selectTopFirst = EditorControl.ReceiveSql(RemoteEditorControl.Editor.Text);
			VisualizeQuery();
			// Clearing the flag marks the freshly loaded design as matching the remote editor.
			isModifiedForReturn = false;
			return selectTopFirst;
		}

		void RemoteEditorControl_Disposed(object sender, EventArgs e)
		{
			RemoteEditorControl = null;
		}

		/// <summary>
		/// Sends the query back to the WYSIWYG editor it came from
		/// </summary>
		internal void ReturnRemoteQuery()
		{
			// The remote text is emptied first, so the returned query replaces it instead of being
			// added to it.
			RemoteEditorControl.Editor.Text = string.Empty;
			RemoteEditorControl.ReceiveSql(EditorText);
			isModifiedForReturn = false;
		}


		public bool ReceiveSqlResetCursor(string sql)
		{
			return ReceiveSql(sql);
		}

		/// <summary>
		/// Unlike ReceiveSql, a snippet goes into the editor without rebuilding the diagram.
		/// </summary>
		public bool ReceiveSnippet(string shortcut)
		{
			CreateEditorControl();
			return editorControl.ReceiveSql(shortcut);
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{

		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// The control serializes as the SQL text given by ToString.
			writer.WriteString(ToString());
		}

		/// <summary>
		/// Add the tables and relations from another diagram control
		/// </summary>
		/// <param name="diagramControl"></param>
		internal void AddDiagramObjects(DiagramControl diagramControl)
		{
			TableObject[] tables;
			if (diagramControl.Selection.Length > 1)
				tables = diagramControl.Selection;
			else
				tables = diagramControl.Tables.ToArray();
			// Measured before any clone is added: on an empty canvas clones keep their positions,
			// otherwise each is placed at Point.Empty.
			var newEmptyCanvas = (this.diagramControl.Tables.Count == 0);
			foreach (TableObject tableObject in tables)
			{
				TableObject clonedTable = CloneTable(tableObject);
				if (!newEmptyCanvas)
				{
					clonedTable.Location = Point.Empty;
				}
				ITrl trl = clonedTable.Tag as ITrl;
				if (trl != null)
				{
					setAndCheckConnection(trl);
					// Not on the diagram yet, so a switch to a heterogeneous query above left its icon as copied.
					clonedTable.Icon = GetTableIcon(trl);
				}
				this.diagramControl.Tables.Add(clonedTable);
			}
			// All source relations are tried; CloneRelation returns null for those whose two ends
			// cannot be found here by name and alias, and those are skipped.
			foreach (RelationObject relationObject in diagramControl.Relations)
			{
				RelationObject clone = CloneRelation(relationObject);
				if (clone != null)
				{
					this.diagramControl.Relations.Add(clone);
				}
			}
			GenerateSqlStatement();
		}

		/// <summary>
		/// Adopts the table's connection when none is set or the canvas is empty; a different
		/// connection on a non-empty, non-heterogeneous design switches to a heterogeneous query,
		/// and false means that switch was refused.
		/// </summary>
		private bool setAndCheckConnection(ITrl trl)
		{
			if (Connection == null || (diagramControl.Tables.Count == 0 && Connection != trl.Connection && !heterogeneousQuery))
			{
				Connection = trl.Connection;
				if (parentDocumentForm.Connection == null || parentDocumentForm.Connection != Connection)
				{
					parentDocumentForm.Connection = Connection;
				}
			}
			else if (Connection != trl.Connection && !heterogeneousQuery)
			{
				if (!ConnectForHeterogeneousQuery(trl))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies a table box without adding it to the diagram; the pseudo-columns are rebuilt
		/// fresh, while the Tag and icon are taken from the source.
		/// </summary>
		private TableObject CloneTable(TableObject tableObject)
		{
			ColorDiagramAfterFirstTable();

			TableObject newTableObject = new TableObject(tableObject.Name);
			newTableObject.Tag = tableObject.Tag;
			newTableObject.Icon = tableObject.Icon;
			newTableObject.Location = new Point(tableObject.Location.X, tableObject.Location.Y);
			newTableObject.Size = new Size(tableObject.Size.Width, tableObject.Size.Height);
			newTableObject.Alias = tableObject.Alias;
			newTableObject.SupportColumnsCategories = tableObject.SupportColumnsCategories;

			ColumnObject columnObject = new ColumnObject("All");
			columnObject.Alias = Global.GetString(typeof(QueryBuilderControl), "(Add All Columns)");
			columnObject.Tag = "All";
			columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");
			newTableObject.Columns.Add(columnObject);

			columnObject = new ColumnObject("*");
			columnObject.Alias = Global.GetString(typeof(QueryBuilderControl), "* (Wildcard)");
			columnObject.Tag = "*";
			columnObject.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Double click or drag to grid to add column to query");
			newTableObject.Columns.Add(columnObject);
			UpdateColumnInCriteriaGrid(columnObject);
			// The source's own "All" and "*" columns are skipped, since the two created above
			// take their place.
			foreach (ColumnObject child in tableObject.Columns)
			{
				if (child.Tag as string == "All" || child.Tag as string == "*")
					continue;
				columnObject = new ColumnObject(child.Name);
				columnObject.Alias = child.Alias;
				columnObject.Filter = child.Filter;
				columnObject.Grouped = child.Grouped;
				columnObject.Sort = child.Sort;
				columnObject.Tag = child.Tag;
				if (child.Categories != null)
				{
					// The categories array is cloned, so the copy does not share the source array.
					columnObject.Categories = (string[])child.Categories.Clone();
				}
				// Tooltip, icon and lookup attribute are copied only for columns that carry a
				// lookup.
				string lookup = (string)child.GetAttribute("lookup");
				if (lookup != null)
				{
					columnObject.ToolTip = child.ToolTip;
					columnObject.Icon = child.Icon;
					columnObject.SetAttribute("lookup", lookup);
				}
				newTableObject.Columns.Add(columnObject);
			}

			return newTableObject;
		}

		/// <summary>
		/// Maps relation columns by name onto the given table, in the same order and count; each
		/// entry is whatever Find returns for that name.
		/// </summary>
		private static List<ColumnObject> MatchRelationColumns(TableObject tableObject, List<ColumnObject> relationColumns)
		{
			var matched = new List<ColumnObject>();
			foreach (ColumnObject relationColumn in relationColumns)
			{
				matched.Add(tableObject.Columns.Find(relationColumn.Name));
			}
			return matched;
		}

		/// <summary>
		/// Rebuilds a relation between the tables here that match the source ends by name and
		/// alias; returns null if either end is missing or both ends resolve to the same table.
		/// </summary>
		private RelationObject CloneRelation(RelationObject relationObject)
		{
			TableObject t1 = diagramControl.Tables.Find(relationObject.Table1.Name, relationObject.Table1.Alias);
			TableObject t2 = diagramControl.Tables.Find(relationObject.Table2.Name, relationObject.Table2.Alias);
			if (t1 != null && t2 != null && t1 != t2)
			{
				RelationObject relation = new RelationObject(t1, t2, MatchRelationColumns(t1, relationObject.Columns1),
				                                             MatchRelationColumns(t2, relationObject.Columns2));
				relation.Alias = relationObject.Alias;
				relation.Name = relationObject.Name;
				relation.ToolTip = relationObject.ToolTip;
				int i = 0;
				// Connection point types are copied line by line, matching source and new lines by
				// position.
				foreach (RelationLineObject relationLineObject in relationObject.Lines)
				{
					var lineObject = relation.Lines[i++];
					lineObject.PointType1 = relationLineObject.PointType1;
					lineObject.PointType2 = relationLineObject.PointType2;
				}
			    return relation;
			}
			return null;
		}

		#endregion
	}
}
