/*
 * Drives the plug-in's data cleansing and data browsing windows through reflection against a MySQL
 * server on 127.0.0.1. Each test makes rows in a throwaway database, drops that database in a
 * finally block, and hands the rows to a grid or to an action invoked on a table. It then calls
 * the windows' private handlers as their buttons would. A step's tab must be selected before its
 * control's values are set and Apply is called. Global.BatchMode, Global.CurrentConnection and
 * Plugin.UnitTesting are shared static state that the tests save or reset in finally blocks.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// Data cleansing as the program joins it: a core grid's Data Cleansing button opens the window
	/// the .tdc association of the plug-in's facilities names, loaded with the grid's rows; its
	/// steps are applied as its Apply button applies them.
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class DataCleansingTests
	{
		/// <summary>
		/// Lets reflection reach both public and private instance fields, properties and handlers
		/// of the plug-in's forms and engine.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>Customer rows made in a database of the test's own (rpt_...) and read back.</summary>
		private static DataTable Customers()
		{
			// "rpt_" plus the first 8 hex digits of a new GUID, such as rpt_3f9a0c12, so each call
			// gets a database of its own.
			string database = "rpt_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (MySqlConnection cn = new MySqlConnection("Server=127.0.0.1;Port=3306;User Id=toad;Password=toad"))
			{
				cn.Open();
				// The database is created before the try, so the finally block drops only a
				// database this call made.
				new MySqlCommand("CREATE DATABASE " + database, cn).ExecuteNonQuery();
				try
				{
					new MySqlCommand("CREATE TABLE " + database + ".customers (id INT, name VARCHAR(20), city VARCHAR(20))", cn).ExecuteNonQuery();
					MySqlCommand insert = new MySqlCommand("INSERT INTO " + database + ".customers VALUES (@i, @n, @c)", cn);
					// Rows 2 and 3 share the name Bob, which makes them duplicates by name. "  Ann
					// " trims to "Ann", and "N.Y." occurs twice as a city for the replace step.
					foreach (object[] row in new[] { new object[] { 1, "  Ann ", "N.Y." }, new object[] { 2, "Bob", "LA" }, new object[] { 3, "Bob", "N.Y." }, new object[] { 4, "Cy", "Rome" } })
					{
						// The command object is reused for every row, so the previous row's
						// parameters must be removed before the same names are added again.
						insert.Parameters.Clear();
						insert.Parameters.AddWithValue("@i", row[0]);
						insert.Parameters.AddWithValue("@n", row[1]);
						insert.Parameters.AddWithValue("@c", row[2]);
						insert.ExecuteNonQuery();
					}
					DataTable table = new DataTable("customers");
					// Fill copies the rows into a detached DataTable, so the table is still usable
					// after the finally block drops the database.
					new MySqlDataAdapter("SELECT id, name, city FROM " + database + ".customers ORDER BY id", cn).Fill(table);
					return table;
				}
				finally
				{
					// This runs after the table is filled but before the method returns, so the
					// caller never sees the database.
					new MySqlCommand("DROP DATABASE " + database, cn).ExecuteNonQuery();
				}
			}
		}

		/// <summary>Sale rows with a SMALLINT and a text column, read back.</summary>
		private static DataTable Sales()
		{
			string database = "rpt_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (MySqlConnection cn = new MySqlConnection("Server=127.0.0.1;Port=3306;User Id=toad;Password=toad"))
			{
				cn.Open();
				new MySqlCommand("CREATE DATABASE " + database, cn).ExecuteNonQuery();
				try
				{
					new MySqlCommand("CREATE TABLE " + database + ".sales (id INT, qty SMALLINT, city VARCHAR(20))", cn).ExecuteNonQuery();
					// Nice and Napoli begin with N, while Saint-Nazaire has N only inside the
					// word, so a LIKE 'N%' filter can tell the two cases apart. The qty value 2
					// occurs in two rows.
					new MySqlCommand("INSERT INTO " + database + ".sales VALUES (1, 2, 'Nice'), (2, 3, 'Saint-Nazaire'), (3, 2, 'Napoli')", cn).ExecuteNonQuery();
					DataTable table = new DataTable("sales");
					new MySqlDataAdapter("SELECT id, qty, city FROM " + database + ".sales ORDER BY id", cn).Fill(table);
					return table;
				}
				finally
				{
					new MySqlCommand("DROP DATABASE " + database, cn).ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Looks the field up on the object's runtime type. An unknown name makes GetField return
		/// null, so GetValue then throws.
		/// </summary>
		private static object Field(object o, string name)
		{
			return o.GetType().GetField(name, Any).GetValue(o);
		}

		/// <summary>The grid's Data Cleansing button: the window of the tdc association, loaded with the grid.</summary>
		private static DocumentForm OpenCleansing(ToadGridControl grid)
		{
			Type cleansing = ToadCommonPluginTests.Action("DataCleansing.DataCleansing").Invoker.ActionType;
			int before = Global.MainForm.Documents.Count;
			// Calls the button's click handler with a null sender and null arguments, as if the
			// button were pressed.
			typeof(ToadGridControl).GetMethod("bbiDataCleansing_ItemClick", Any).Invoke(grid, new object[] { null, null });
			// Exactly one new document must open, and the last document in the list must be that
			// new window.
			Assert.Equal(before + 1, Global.MainForm.Documents.Count);
			DocumentForm form = Global.MainForm.Documents.Cast<DocumentForm>().Last();
			Assert.Equal(cleansing, form.GetType());
			return form;
		}

		/// <summary>Selects a step's tab and presses Apply (setting up a tab reads the columns anew).</summary>
		private static void Select(DocumentForm form, string tabPage)
		{
			object tabs = Field(form, "cleansingTabControl");
			tabs.GetType().GetProperty("SelectedTabPage").SetValue(tabs, Field(form, tabPage));
			// what the tab control's page change event runs (the window isn't shown)
			form.GetType().GetMethod("cleansingTabControl_SelectedPageChanged", Any).Invoke(form, new object[] { tabs, null });
		}

		private static void Apply(DocumentForm form)
		{
			// Passes the form as the sender and empty event arguments, as a button click would.
			form.GetType().GetMethod("btApply_Click", Any).Invoke(form, new object[] { form, EventArgs.Empty });
		}

		private static FastTable Output(DocumentForm form)
		{
			// SourceData holds the window's current rows after every step applied so far.
			return (FastTable)form.GetType().GetProperty("SourceData").GetValue(form);
		}

		[Fact]
		public void AGridsRowsAreCleansedReplacedTrimmedAndRidOfDuplicates()
		{
			// The returned entry is discarded; the call is made only for its effects before the
			// grid is built.
			ToadCommonPluginTests.Action("DataCleansing.DataCleansing");
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = new FastTable(Customers());
			DocumentForm form = OpenCleansing(grid);
			// All four customer rows reach the window before any step runs.
			Assert.Equal(4, Output(form).Rows.Count);

			Select(form, "tabPageReplace");
			dynamic replace = Field(form, "dataCleansingFindAndReplaceControl1");
			replace.SelectedColumn = "city";
			replace.Find = "N.Y.";
			replace.Replace = "New York";
			// Replaces the city of rows 1 and 3 with "New York".
			Apply(form);

			Select(form, "tabPageColumns");
			dynamic column = Field(form, "dataCleansingAddColumnControl1");
			column.ColumnName = "clean_name";
			// Builds clean_name by trimming both ends of name, so "  Ann " becomes "Ann".
			column.ColumnExpression = "Rtrim(Ltrim([name]))";
			Apply(form);

			Select(form, "tabPageDups");
			dynamic duplicates = Field(form, "cleansingDuplicates1");
			duplicates.KeyColumns = new System.Collections.Generic.List<string> { "clean_name" };
			duplicates.DupOption = 0;
			// With clean_name as the key, rows 2 and 3 (both Bob) match. The expected output below
			// keeps row 2, whose city is LA, and expects row 3 to be the one found.
			Apply(form);

			FastTable output = Output(form);
			Assert.Equal(new[] { "Ann", "Bob", "Cy" }, output.Rows.Cast<FastRow>().Select(r => (string)r["clean_name"]).ToArray());
			Assert.Equal(new[] { "New York", "LA", "Rome" }, output.Rows.Cast<FastRow>().Select(r => (string)r["city"]).ToArray());
			// Reads the private engine field twice: once to find its type and once as the instance
			// the DuplicatesTable property is read from.
			FastTable found = (FastTable)form.GetType().GetField("engine", Any).GetValue(form).GetType().GetProperty("DuplicatesTable", Any).GetValue(Field(form, "engine"));
			Assert.Equal(3, Convert.ToInt32(found.Rows.Cast<FastRow>().Single()["id"]));
		}

		/// <summary>
		/// Find and replace on a SMALLINT column, and a negated LIKE filter with a trailing wildcard,
		/// applied with the window's Apply button.
		/// </summary>
		[Fact]
		public void ReplaceOnASmallintColumnAndANotLikeFilterApply()
		{
			ToadCommonPluginTests.Action("DataCleansing.DataCleansing");
			ToadGridControl grid = new ToadGridControl();
			grid.DataSource = new FastTable(Sales());
			DocumentForm form = OpenCleansing(grid);
			bool batch = Global.BatchMode;
			Global.BatchMode = true; // a failing rule reports without a dialog
			try
			{
				Select(form, "tabPageReplace");
				dynamic replace = Field(form, "dataCleansingFindAndReplaceControl1");
				replace.SelectedColumn = "qty";
				replace.Find = "2";
				replace.Replace = "5";
				Apply(form);
				// Both qty values of 2 become 5; Convert.ToInt32 lets the values be compared
				// whatever numeric type the SMALLINT column holds.
				Assert.Equal(new[] { 5, 3, 5 }, Output(form).Rows.Cast<FastRow>().Select(r => Convert.ToInt32(r["qty"])).ToArray());

				// NOT LIKE 'N%' drops the cities that begin with N
				Select(form, "tabPageFilter");
				dynamic filter = Field(form, "dataCleansingFilterDataControl1");
				// Not applies to the whole Like test, so Nice and Napoli are dropped and only
				// Saint-Nazaire remains.
				filter.FilterEditor.FilterString = "Not [city] Like 'N%'";
				Apply(form);
				Assert.Equal(new[] { "Saint-Nazaire" }, Output(form).Rows.Cast<FastRow>().Select(r => (string)r["city"]).ToArray());
			}
			finally
			{
				Global.BatchMode = batch;
			}
		}

			[Fact]
		public void ABadExpressionFailsWithHintsAndLeavesNoStep()
		{
			Type cleansing = ToadCommonPluginTests.Action("DataCleansing.DataCleansing").Invoker.ActionType;
			Assembly plugin = cleansing.Assembly;
			// The engine is used directly, without a window, and is given the customer rows as its
			// input.
			object engine = Activator.CreateInstance(plugin.GetType("Quest.Toad.DataCleansing.CleansingEngine"));
			engine.GetType().GetMethod("SetInputTable").Invoke(engine, new object[] { new FastTable(Customers()) });
			Type actionType = plugin.GetType("Quest.Toad.DataCleansing.CleansingAction");
			object action = Activator.CreateInstance(actionType);
			actionType.GetProperty("CleansingType").SetValue(action, Enum.Parse(plugin.GetType("Quest.Toad.DataCleansing.CleansingTypes"), "AddColumn"));
			actionType.GetProperty("Column").SetValue(action, "bad");
			// An AddColumn step named "bad" whose expression is missing its closing parenthesis.
			actionType.GetProperty("Options").SetValue(action, new System.Collections.Generic.List<string> { "bad", "Rtrim([name]" });
			bool batch = Global.BatchMode;
			Global.BatchMode = true;
			try
			{
				Exception e = Assert.ThrowsAny<Exception>(() =>
				{
					// Unwraps the reflection wrapper so the assertions below see the exception the
					// engine itself threw.
					try { engine.GetType().GetMethod("Apply").Invoke(engine, new[] { action }); }
					catch (TargetInvocationException t) { throw t.InnerException; }
				});
				Assert.StartsWith("Expression Error", e.Message);
				Assert.Contains("formatted", (string)e.Data["troubleshoot"]);
				Assert.Contains("Rtrim([name]", e.Message);
				// The step that failed must not be recorded in the engine's list of steps.
				Assert.Empty((System.Collections.IList)engine.GetType().GetProperty("ActionsList", Any).GetValue(engine));
			}
			finally
			{
				Global.BatchMode = batch;
			}
		}

		[Fact]
		public void TheActionsJoinTheMethodsTheCoreCalls()
		{
			// the grid's Visualize button and the one-click export call these by reflection
			Type visualization = ToadCommonPluginTests.Action("Visualization.CreateStarSchema").Invoker.ActionType;
			// ExactBinding with these two parameter types requires a static method taking exactly
			// a FastTable and a ToadDataAdapter, whatever its visibility.
			Assert.NotNull(visualization.GetMethod("VisualizeData", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.ExactBinding, null, new[] { typeof(FastTable), typeof(Quest.Toad.Db.ToadDataAdapter) }, null));
			Assert.NotNull(ToadCommonPluginTests.Action("DataCleansing.DataBrowsing").Invoker.ActionType.GetMethod("GetQuickExportTrl"));
		}

		/// <summary>
		/// A query that fails in the Data Browsing window gives its connection back once: the
		/// connection pool keeps only open connections.
		/// </summary>
		[Fact]
		public void AFailedQueryInDataBrowsingLeavesThePoolOpen()
		{
			ActionEntry browsing = ToadCommonPluginTests.Action("DataCleansing.DataBrowsing");
			string database = "dcb_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			// The test connects with its own connection object, separate from the one the program
			// currently uses.
			Connection connection = Provider.Connect(options);
			Connection current = Global.CurrentConnection;
			Exception told = null;
			// Keeps the reported exception for the test and marks it handled.
			Quest.Toad.Notification.ExceptionHandler tell = (s, e) => { told = e.Exception; e.Handled = true; };
			try
			{
				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".sale (id INT PRIMARY KEY)");
				// Builds the location of the new database's table list, from which the table named
				// "sale" is picked.
				ITrlList tables = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection);
				Global.CurrentConnection = connection;
				Quest.Toad.Plugin.Plugin.UnitTesting = true;
				browsing.Invoker.Invoke((object)null, new[] { tables.GetTrls().ToArray().Single(t => t.Name == "sale") });
				DocumentForm browser = Global.MainForm.Documents.Cast<DocumentForm>().Last();
				// Processes window messages until the browsing window has rows, or until 30
				// seconds pass.
				for (Stopwatch wait = Stopwatch.StartNew(); browser.GetType().GetProperty("SourceData").GetValue(browser) == null && wait.Elapsed < TimeSpan.FromSeconds(30); System.Threading.Thread.Sleep(20))
					Application.DoEvents();

				// The handler is subscribed only after the first load, so the exception it records
				// comes from the failing query below.
				Quest.Toad.Notification.NotificationManager.OverrideExceptionEvent += tell;
				((dynamic)Field(browser, "editorControl")).Editor.Text = "SELECT * FROM " + database + ".nothing";
				// DoExecute runs the editor's text as a query; the table "nothing" does not exist
				// in the new database.
				browser.GetType().GetMethod("DoExecute").Invoke(browser, null);
				for (Stopwatch wait = Stopwatch.StartNew(); told == null && wait.Elapsed < TimeSpan.FromSeconds(30); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				// If no exception arrives within the wait, told is null and this call fails the
				// test.
				Assert.Contains("nothing", told.ToString());
				System.Collections.Generic.List<IDbConnection> pool = (System.Collections.Generic.List<IDbConnection>)typeof(Connection).GetField("extraConnections", Any).GetValue(connection);
				// Every connection in the private extraConnections list must still be open; an
				// empty list passes this check.
				Assert.All(pool, c => Assert.Equal(ConnectionState.Open, c.State));
			}
			finally
			{
				// Unsubscribed in the finally block so that later exceptions are not swallowed by
				// this handler.
				Quest.Toad.Notification.NotificationManager.OverrideExceptionEvent -= tell;
				Quest.Toad.Plugin.Plugin.UnitTesting = false;
				Global.CurrentConnection = current;
				// IF EXISTS lets the cleanup run even when creating the database failed.
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		/// <summary>
		/// The object palette's context menu on a table (the actions' TABLE points): Data Browsing and
		/// Data Cleansing open their windows on the table's rows.
		/// </summary>
		[Fact]
		public void DataBrowsingAndDataCleansingOnATableOpenItsRows()
		{
			ActionEntry browsing = ToadCommonPluginTests.Action("DataCleansing.DataBrowsing");
			// Looked up directly; the Action call on the line above comes first.
			ActionEntry cleansing = ActionManager.GetActionByName("DataCleansing.DataCleansing");
			string database = "dcb_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			Connection connection = Provider.Connect(options);
			Connection current = Global.CurrentConnection;
			try
			{
				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".sale (id INT PRIMARY KEY, region VARCHAR(10), amount INT)");
				connection.Execute("INSERT INTO " + database + ".sale VALUES (1, 'east', 10), (2, 'west', 20), (3, 'east', 30)");
				ITrlList tables = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection);
				ITrl[] sale = { tables.GetTrls().ToArray().Single(t => t.Name == "sale") };
				// on the palette's connection: the current one
				Global.CurrentConnection = connection;

				// (a new document takes the current connection, as in the program)
				Quest.Toad.Plugin.Plugin.UnitTesting = true;
				// The action receives the one-element array holding the sale table as its target.
				browsing.Invoker.Invoke((object)null, sale);
				DocumentForm browser = Global.MainForm.Documents.Cast<DocumentForm>().Last();
				Assert.Equal(browsing.Invoker.ActionType, browser.GetType());
				Stopwatch wait = Stopwatch.StartNew();
				while (browser.GetType().GetProperty("SourceData").GetValue(browser) == null && wait.Elapsed < TimeSpan.FromSeconds(30))
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
				FastTable browsed = (FastTable)browser.GetType().GetProperty("SourceData").GetValue(browser);
				// The columns must come back in the table's own order.
				Assert.Equal(new[] { "id", "region", "amount" }, browsed.Columns.Cast<FastColumn>().Select(c => c.ColumnName));
				Assert.Equal(3, browsed.Rows.Count);

				cleansing.Invoker.Invoke((object)null, sale);
				// UnitTesting is turned off once both windows are open; the finally block turns it
				// off again in case an assertion failed first.
				Quest.Toad.Plugin.Plugin.UnitTesting = false;
				DocumentForm form = Global.MainForm.Documents.Cast<DocumentForm>().Last();
				Assert.Equal(cleansing.Invoker.ActionType, form.GetType());
				// The regions are in id order: east, west, east.
				Assert.Equal(new[] { "east", "west", "east" }, Output(form).Rows.Cast<FastRow>().Select(r => (string)r["region"]).ToArray());
			}
			finally
			{
				Quest.Toad.Plugin.Plugin.UnitTesting = false;
				// (the windows' reads on the connection end before it is closed; the windows stay open,
				// as the grid's cleansing window above does)
				for (Stopwatch wait = Stopwatch.StartNew(); wait.Elapsed < TimeSpan.FromSeconds(1); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				// The previous current connection is put back before this test's connection is
				// closed.
				Global.CurrentConnection = current;
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}
	}
}
