/*
 * Fetches query results, checks that cleansing rules still fit the SQL, saves and opens the
 * document, and routes exports in the data-cleansing browser. A normal run delivers rows through
 * exeAdapter_PausingRead. DoExecuteAll instead starts a background fill whose SchemaReady handler
 * takes over the grid and whose Done handler checks the rules and starts reloadThreadPlus. The
 * handlers share the engine, SourceData, currentQuery and the eu, et and isOpening fields, which
 * postReload handlers reset after a reload. Every export entry point first refuses to start while
 * engine.isExporting is set.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;
using DevExpress.XtraPrinting;
using System.Xml.Serialization;
using Quest.Toad.DataCleansing;
using DevExpress.XtraBars;

using Quest.Toad.Db;
using Quest.FastData;
using Quest.Toad.Gui;
using Quest.Toad.Editor;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Controls;
using Quest.Toad.ProjectManager;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Parser;
using Quest.Toad.QueryBuilder;
using Quest.Toad.QueryBuilder.ReverseEngineerSql;

namespace Quest.Toad.DataCleansing
{
	public partial class DataBrowsingForm : ActionDocument, Grid.ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
	{
		/// <summary>
		/// Handles each pause in a streaming read. When RowsRead equals the InitialQueryFetch
		/// setting, the first batch becomes SourceData and a reload thread starts. Every other
		/// pause feeds its rows into the engine and the grid one by one.
		/// </summary>
		private void exeAdapter_PausingRead(object sender, FastTableArgs args)
		{
			ToadDataAdapter adapter = ((ToadDataAdapter)sender);
			
			// The rules are checked before SourceData and the grid adapter change, so a query that
			// no longer covers the rules' tables drops them before the reload.
			if (adapter.RowsRead == Global.Settings.InitialQueryFetch)
			{
				CheckRuleValidity();

				this.SourceData = args.Table;
				outputGrid.Adapter = adapter;

				// Runs after the reload and resets eu, et and isOpening; isOpening is set by
				// DoFileOpen, so this ends the opening state.
				postReload += (sender2, e2) => {
					eu = null;
					et = null;
					isOpening = false;
				};
				
				Thread t = new Thread(new ThreadStart(reloadThread));
				t.Start();

				args.Table.Clear();

				// Detaches the handler that executeAllAdapter_SchemaReady attaches to hide the
				// grid's popup menu.
				outputGrid.PopupMenu.BeforePopup -= new System.ComponentModel.CancelEventHandler(PopupMenu_BeforePopup_Hide);
			}
			else
			{
				foreach (FastRow row in args.Table.Rows)
				{
					// The copy is sized to the column count. It is converted against the engine's
					// original table before being added to the grid's source as an accepted row.
					object[] values = new object[columns.Count];
					engine.AddRows((object[])row.ItemArray, (FastTable)args.Table);

					((object[])row.ItemArray).CopyTo(values, 0);

					((FastTable)outputGrid.DataSource).AddRowAccepted((object[])SystemDatatypeConversion.DatatypeLoadFastRow(engine.GetOriginalTable(), (FastTable)args.Table, values));
				}

				// Consumed rows are removed so the next pause holds only newly fetched rows.
				args.Table.Clear();
			}
		}

		//this function will check to make sure that any rule built can still be fully satisfied
		//by the SQLquery.  If not, the Rules will be removed from the Engine.
		private void CheckRuleValidity()
		{
			// Compares the tables read by the editor's SQL with those read by currentQuery; only
			// the first parsed chunk of each text is used, and the loops break after it.
			QueryAnalyzer qa = new QueryAnalyzer((Quest.Toad.Db.Connection)Connection);

			IParserChunk firstSQLQueryChunk = null;
			IParserChunk secondSQLQueryChunk = null;

			foreach (IParserChunk chunk in ((Quest.Toad.Db.Connection)Connection).Parser.Chunks(editorControl.Editor.Text))
			{
				firstSQLQueryChunk = chunk;

				break;
			}

			foreach (IParserChunk chunk in ((Quest.Toad.Db.Connection)Connection).Parser.Chunks(currentQuery))
			{
				secondSQLQueryChunk = chunk;

				break;
			}

			// Sits outside the try, so a failure analyzing the editor's SQL propagates to the
			// caller instead of showing the message below.
			ReverseEngineerSql.TablesAndColumns tables1 = qa.GetTablesAndColumns(firstSQLQueryChunk, engine.CurrentSchema);

			bool valid = true;

			try
			{

				ReverseEngineerSql.TablesAndColumns tables2 = qa.GetTablesAndColumns(secondSQLQueryChunk, engine.CurrentSchema);

				// Every table in currentQuery must appear among the editor's tables, matched with
				// string ==. For example, if currentQuery reads EMP and DEPT and the editor reads
				// only EMP, DEPT finds no match and the rules are invalid.
				foreach (TableName t2 in tables2.Tables)
				{
					if (valid)
					{
						string s = t2.ToString();
						bool contains = false;

						foreach (TableName t1 in tables1.Tables)
						{
							if (!contains)
							{
								string s1 = t1.ToString();

								if (s1 == s)
								{
									contains = true;
								}
							}
						}

						if (!contains)
						{
							valid = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// If the analysis fails, valid stays true, so the rules are kept and the user is
				// told that they are assumed valid.
				NotificationManager.PreProcessException(ex);
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Unable to analyze original query, assuming that rules are still valid"));
			}

			if (!valid)
			{
				// Drops every rule, detaches the duplicates grid and resets its label.
				engine.ActionsList.Clear();
				duplicatesGrid.DataSource = null;
				toadLabel1.Text = "Duplicates";
			}
		}

		public void DoExecuteAll()
		{
			Connection c = (Connection)Connection;
			IDbConnection cn = c.Db(ConnectionType.Exe);

			// This reduces to: take the connection's LastSchema unless DoFileOpen set
			// doNotRefreshSchema and the engine already has a schema.
			if (!doNotRefreshSchema || (doNotRefreshSchema && engine.CurrentSchema == String.Empty))
			{
				engine.CurrentSchema = c.LastSchema;
			}

			// The flag lasts for one run only; later runs take the connection's schema again.
			doNotRefreshSchema = false;

			try
			{
				// If not a heterogeneous connection (heterogeneous connections will error if they are changed to nothing)
				if (!c.Capabilities.Heterogeneous)
				{
					c.ChangeSchema(cn, engine.CurrentSchema);
				}

				object[] p = Global.StatementParameters(c, editorControl.Editor.Text);
				ToadDataAdapter adapter = c.AdapterSpecialExecute(cn, editorControl.Editor.Text, p);

				adapter.ReadRows = -1;

				// Both handlers are removed again in executeAllAdapter_Done.
				adapter.SchemaReady += new FastTableHandler(executeAllAdapter_SchemaReady);
				adapter.Done += new EventHandler(executeAllAdapter_Done);

				// Results arrive through SchemaReady, which stores the table in adapter.Tag, and
				// then Done.
				adapter.FillBackground(new FastTable(true), new CommandResult());
			}
			catch (Exception ex)
			{
				// If setup fails, the Exe connection is released here; after a successful start,
				// executeAllAdapter_Done releases it.
				c.Release(cn);
				throw ex;
			}
		}

		private void executeAllAdapter_Done(object sender, EventArgs e)
		{
			ToadDataAdapter adapter = (ToadDataAdapter)sender;

			// Unsubscribes first, so these handlers stay attached only for this run.
			adapter.SchemaReady -= new FastTableHandler(executeAllAdapter_SchemaReady);
			adapter.Done -= new EventHandler(executeAllAdapter_Done);

			try
			{
				if (adapter.CommandResult.Exception != null)
				{
					// There is no catch, so the command's error reaches whoever raised Done, after
					// the finally block has released the connection and reset the grid.
					throw adapter.CommandResult.Exception;
				}

				CheckRuleValidity();

				// Tag holds the table that SchemaReady stored; it is null if no schema arrived,
				// and then no reload starts.
				FastTable t = (FastTable)adapter.Tag;
				
				if (t != null)
				{
					// The table carries the SQL that produced it, and reloadThreadPlus receives
					// the table as its argument.
					t.ExtendedProperties["SQL"] = editorControl.Editor.Text;
					et = null;

					Thread reload = new Thread(new ParameterizedThreadStart(reloadThreadPlus));
					reload.Start(t);
				}
			}
			finally
			{
				if (adapter.DbDataAdapter != null)
				{
					adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
				}

				// The form may have been closed while the background fill ran.
				if (!this.IsDisposed)
				{
					outputGrid.ForceReadAll = false;

					outputGrid.PopupMenu.BeforePopup -= new System.ComponentModel.CancelEventHandler(PopupMenu_BeforePopup_Hide);
				}
			}
		}

		private void executeAllAdapter_SchemaReady(object sender, FastTableArgs args)
		{
			ToadDataAdapter adapter = (ToadDataAdapter)sender;

			// Stores the table so executeAllAdapter_Done can get it back from the adapter.
			adapter.Tag = args.Table;

			if (outputGrid.Adapter != null)
			{
				// Stop the adapter that is loading the grid
				outputGrid.Adapter.Cancel();
			}

			outputGrid.Adapter = adapter;

			// The popup stays hidden while the full read runs; executeAllAdapter_Done and
			// exeAdapter_PausingRead detach this handler again.
			outputGrid.PopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu_BeforePopup_Hide);

			((FastTable)adapter.Tag).ExtendedProperties["SQL"] = editorControl.Editor.Text;
		}

		#region IDocument and IEditableDocument Members

		public override void DoRefresh()
		{
			// The rules are rerun only when there is data to apply them to.
			if (SourceData != null)
			{
				RefreshRule();
			}

			editorControl.Refresh();
			outputGrid.Refresh();
			duplicatesGrid.Refresh();
		}

		public override void DoFileSaveAs(string file)
		{
			this.DoFileSave(file);
		}

		/// <summary>
		/// Writes the engine as XML in place of query text, plus two results: the original table
		/// first, then the input table stub. DoFileOpen reads this layout back, taking results[0]
		/// as SourceData.
		/// </summary>
		public override void DoFileSave(string file)
		{
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			string cleansingRule = string.Empty;
			FastTable t = engine.OriginalTable;
			FastTable rt = engine.GetInputTableStub();

			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				XmlSerializer ser = new XmlSerializer(typeof(CleansingEngine));
				ser.Serialize(stream, engine);
				// Rewinds the stream so the reader returns the whole serialized text.
				stream.Position = 0;

				System.IO.StreamReader rs = new System.IO.StreamReader(stream);
				cleansingRule = rs.ReadToEnd();
			}
			List<CommandResult> results = new List<CommandResult>();
			results.Add(new CommandResult((IConnection)engine.Connection, (IFastDataAdapter)engine.Adapter, t));
			results.Add(new CommandResult((IConnection)engine.Connection, (IFastDataAdapter)engine.Adapter, rt));
			ToadEditorFormat.SaveFile(file, cleansingRule, (IConnection)engine.Connection, results, null);
			IsModified = false;
			FileName = file;
		}

		public override void DoFileOpen(string file)
		{
			// Cleared by the postReload handler that exeAdapter_PausingRead adds once the first
			// batch reloads.
			isOpening = true;

			List<CommandResult> results;
			string qry;
			string info;

			// qry receives the engine XML that DoFileSave stored as the document text.
			ToadEditorFormat.OpenFile(null, null, file, out results, out qry, out info, null);

			XmlSerializer ser = new XmlSerializer(typeof(CleansingEngine));

			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// DTDs are rejected and no external resources are resolved while reading the engine
			// XML.
			readerSettings.DtdProcessing = DtdProcessing.Prohibit;
			readerSettings.XmlResolver = null;

			using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(qry), readerSettings))
			{
				engine = (CleansingEngine)ser.Deserialize(reader);
			}
			
			// we need to subscribe again on deserialization
			engine.actionListChanged += new ActionListChanged(UpdateActionMap);

			// Resolves the connection named by the engine's stored TRL. An exception is swallowed
			// and leaves Connection as it was. A null result falls back to the current global
			// connection, or else to a dialog; if that is cancelled, the open ends with an
			// IgnoredException.
			TrlScheme scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(engine.ConnectTrl));
			try
			{
				Connection = scheme.NeedConnection ? TrlScheme.ResolveConnection(engine.ConnectTrl, true) : null;
			} catch (Exception)
			{
			}

			if (Connection == null)
			{
				if (Global.CurrentConnection == null)
				{
					Connection = Quest.Toad.ConnectionManager.ConnectionForm.ShowConnectionDialog(Global.GetString(typeof(SqlCheck), "The previous connection could not be found. Please choose another connection."), null, false, true);
				}
				else
				{
					Connection = Global.CurrentConnection;
				}
			}

			if (Connection == null)
			{
				throw new Quest.Toad.Exceptions.IgnoredException("User didn't select a conneciton");
			}

			// We use data from file, if a file is choosen
			this.SourceData = results[0].Result;

			UpdateActionMap();

			this.FileName = file;

			// Don't let the scheme get changed too
			doNotRefreshSchema = true;

			try
			{
				// Under unit testing the document loads without running the query.
				if (!Global.UnitTesting)
				{
					DoExecute();
				}
			}
			catch (Exception ex)
			{
				DatabaseException dbEx = ex as DatabaseException;

				// Only this heterogeneous-connection error offers remapping. Any other error is
				// reported, and the user is asked to remake the query.
				if (dbEx != null && dbEx.Connection != null && dbEx.Connection.Capabilities.Heterogeneous && dbEx.ErrorNumber == -999)
				{
					// server does not exist in xquery
					if (ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(EditorForm), "The cross query you are executing is containing connections that you do not currently have. Would you like to remap them?")) == System.Windows.Forms.DialogResult.Yes)
					{
						string s = SqlCheck.FixXQueryConnections(editorControl.Editor.Text, editorControl);
						
						if(!String.IsNullOrEmpty(s))
						{
							// The remapped SQL replaces currentQuery, the engine's SQL and the
							// editor text together, so CheckRuleValidity compares matching texts
							// on the rerun; an empty result skips the rerun.
							currentQuery = engine.SQL = editorControl.Editor.Text = s;
							DoExecute();
						}
					}
				}
				else
				{
					Quest.Toad.Notification.NotificationManager.Exception(this, ex);
					ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please remake the SQL Query"));
				}
			}
		}
		#endregion
		public bool SqlVisible
		{
			get
			{
				return sqlVisible;
			}
			set
			{
				// The layout is touched only on a real change; the field is assigned either way.
				if (sqlVisible != value)
				{
					this.SuspendLayout();

					if (value)
					{
						splitContainerControl1.SetPanelCollapsed(false);

						btnSql.ImageIndex = 52;
						btnSql.ToolTip = "Hide sql editor";
					}
					else
					{
						splitContainerControl1.SetPanelCollapsed(true);

						btnSql.ImageIndex = 51;
						btnSql.ToolTip = "Show sql editor";
					}

					this.ResumeLayout();
				}

				sqlVisible = value;
			}
		}

		public bool DupeVisible
		{
			get
			{
				return dupeVisible;
			}
			set
			{
				// Like SqlVisible, this works through the splitter and button only when the value
				// actually changes.
				if (dupeVisible != value)
				{
					this.SuspendLayout();

					if (value)
					{
						collapsibleSplitter1.Expand();

						simpleButton1.ImageIndex = 51;
						simpleButton1.ToolTip = "Hide Duplicates";
					}
					else
					{
						collapsibleSplitter1.Collapse();

						simpleButton1.ImageIndex = 52;
						simpleButton1.ToolTip = "Show Duplicates";
					}

					this.ResumeLayout();
				}

				dupeVisible = value;
			}
		}

		public void ExportToCsv()
		{
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			if (engine.isExporting)
			{
				ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
				return;
			}

			String fileName = String.Empty;

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Title = Global.GetString(typeof(CleansingForm), "Enter name of CSV file");
				dlg.InitialDirectory = Global.Settings.FileOpenDirectory;
				dlg.Filter = "CSV File (*.csv)|*.csv";

				if (dlg.Filter == null || dlg.Filter.Length == 0)
				{
					dlg.Filter = FilterForSave;
				}

				DialogResult result = dlg.ShowDialog();

				if (result == DialogResult.OK)
				{
					fileName = dlg.FileName;

					List<ExportType> types = new List<ExportType>();
					types.Add(ExportType.Csv);

					// A single CSV export to the chosen file runs through the engine. A cancelled
					// dialog exports nothing.
					engine.ExportActions = new ExportActions(types, LocalStorageAction.Replace, "test", "test", true, fileName, null);
					engine.Export();
				}
			}
		}

		public void SendToQuickExport(ItemClickEventArgs e)
		{
			if (engine.isExporting)
			{
				ConfirmationForm.Show(Global.GetString(typeof(CleansingForm), "Can't Perform Export Now"), Global.GetString(typeof(CleansingForm), "Export is already in progress. Please wait until it finishes"));
				return;
			}

			// Unlike the CSV and local-storage paths, no SourceData check is made here. The temp
			// table is dropped before each export.
			DropTempTable();

			List<ExportType> types = new List<ExportType>();
			types.Add(ExportType.QuickExport);

			// The clicked bar item's Name is passed through to the export.
			engine.ExportActions = new ExportActions(types, LocalStorageAction.Replace, "temp", "temp", false, String.Empty, null, e.Item.Name);

			engine.Export();
		}

		public void SendToExportWizard()
		{
			if (engine.isExporting)
			{
				ConfirmationForm.Show(Global.GetString(typeof(CleansingForm), "Can't Perform Export Now"), Global.GetString(typeof(CleansingForm), "Export is already in progress. Please wait until it finishes"));
				return;
			}

			DropTempTable();

			List<ExportType> types = new List<ExportType>();
			types.Add(ExportType.ExportWizard);

			engine.ExportActions = new ExportActions(types, LocalStorageAction.Replace, "temp", "temp", false, String.Empty, null, null);

			engine.Export();
		}

		public void SaveToLocalStorage()
		{
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			try
			{
				if (engine.isExporting)
				{
					ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
					return;
				}

				string destinationName, transformationScript;
				Boolean dumpTrailingSideTable;
				FastTable dumpTempTable;
				LocalStorageAction existingTableAction;
				IActiveStorageSource ds;

				// The dialog supplies the destination name, the action for an existing table, the
				// transformation script and the temp-table options through its out parameters.
				DialogResult result = LocalStorageDestinationForm.Show(Connection, null, engine.GetInputTable(), out existingTableAction, out destinationName, out transformationScript, out dumpTrailingSideTable, out dumpTempTable, out ds);

				if (result == DialogResult.OK)
				{
					List<ExportType> types = new List<ExportType>();
					types.Add(ExportType.LocalStorage);

					if (dumpTempTable != null)
						dumpTempTable = dumpTempTable.Clone();

					engine.DestinationTable = dumpTempTable;
					engine.ExportActions = new ExportActions(types, existingTableAction, destinationName, transformationScript, dumpTrailingSideTable,
																			String.Empty, String.Empty);
					engine.Export();
				}
			}
			catch (OutOfMemoryException)
			{
				ConfirmationForm.Show("Cannot process rule: Not enough resources");
				// On memory exhaustion, the engine's tables are dumped and the query is rerun to
				// rebuild the data.
				engine.dumpTables();
				DoExecute();
			}
		}

		public void SendToDocument(ExportType type)
		{
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			try
			{
				if (engine.isExporting)
				{
					ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
					return;
				}

				// Cancelling here stops before any destination dialog; OK continues into the same
				// local-storage dialog as SaveToLocalStorage.
				DialogResult dr = ConfirmationForm.Show(ConfirmationButtons.OKCancel, "Export Needed!", "WARNING: In order to procede, the table must be exported to local storage. Do you want to continue?");

				if (dr == System.Windows.Forms.DialogResult.Cancel)
				{
					return;
				}
				
				string destinationName, transformationScript;
				Boolean dumpTrailingSideTable;
				FastTable dumpTempTable;
				LocalStorageAction existingTableAction;
				IActiveStorageSource ds;

				DialogResult result = LocalStorageDestinationForm.Show(Connection, null, engine.GetInputTable(), out existingTableAction, out destinationName, out transformationScript, out dumpTrailingSideTable, out dumpTempTable, out ds);

				if (result == DialogResult.OK)
				{
					List<ExportType> types = new List<ExportType>();
					// The caller's type is the only export type. Unlike SaveToLocalStorage, the
					// temp table is emptied instead of cloned.
					types.Add(type);

					if (dumpTempTable != null)
						dumpTempTable.Clear();

					engine.DestinationTable = dumpTempTable;
					engine.ExportActions = new ExportActions(types, existingTableAction, destinationName, transformationScript, dumpTrailingSideTable,
																			String.Empty, String.Empty);
					engine.Export();
				}
			}
			catch (OutOfMemoryException)
			{
				ConfirmationForm.Show("Cannot process rule: Not enough resources");
				engine.dumpTables();
				DoExecute();
			}
		}

		/// <summary>
		/// Saves the sql to file and sends that file to the Project Manager.
		/// </summary>
		public void SaveToProjectManager()
		{
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			String chosenFileName = String.Empty;

			// An unsaved document is saved first; cancelling the dialog leaves FileName empty, so
			// nothing is added to the Project Manager.
			if (String.IsNullOrEmpty(this.FileName))
			{
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.Title = Global.GetString(typeof(DataBrowsingForm), "Enter name of file to be added to Project Manager");
					dlg.InitialDirectory = Global.Settings.FileOpenDirectory;
					dlg.Filter = FileAssociations.DialogFilterForClass(this.GetType().FullName);

					if (dlg.Filter == null || dlg.Filter.Length == 0)
					{
						dlg.Filter = FilterForSave;
					}

					DialogResult result = dlg.ShowDialog();

					if (result == System.Windows.Forms.DialogResult.OK)
					{
						chosenFileName = dlg.FileName;
					}
				}

				if (!String.IsNullOrEmpty(chosenFileName))
				{
					DoFileSave(chosenFileName);
					this.FileName = chosenFileName;
				}
			}

			if (!String.IsNullOrEmpty(this.FileName))
			{
				ProjectManagerControl.Add(this.FileName, "Browser");
			}
		}

		#region Custom Drawing
		private static Image CloseImage
		{
			get
			{
				// The image is loaded once into a static field and shared by every instance.
				if (closeimage == null)
				{
					closeimage = Quest.Toad.Properties.Resources.Reject;
				}

				return closeimage;
			}
		}
		#endregion

		private void toadTreeList1_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			// Checking a node deletes the action it carries and reruns the rules on a new thread;
			// unlike the first-batch handler, isOpening is left untouched.
			engine.ActionsList.Remove((CleansingAction)e.Node.Tag);

			postReload += (sender2, e2) =>
			{
				eu = null;
				et = null;
			};

			Thread reload = new Thread(new ThreadStart(reloadThread));
			reload.Start();
		}

		private void toadTreeList1_CustomDrawNodeCheckBox(object sender, DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventArgs e)
		{
			Point p = new Point(e.Bounds.X, e.Bounds.Y);
			Rectangle r = new Rectangle(p, e.Bounds.Size);

			using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
			{
				attributes.ClearColorKey();

				// Draws the close image stretched to the checkbox bounds; Handled stops the
				// default checkbox from being painted.
				e.Cache.Paint.DrawImage(e.Graphics, CloseImage, r, 0, 0, CloseImage.Width, CloseImage.Height, GraphicsUnit.Pixel, attributes);
			}

			e.Handled = true;
		}

		private void DataBrowsingForm_ConnectionChanged(object sender, ConnectionEventArgs e)
		{
			// The document closes when its connection is taken away.
			if (e.Connection == null)
			{
				this.Close();
			}
		}
	}
}
