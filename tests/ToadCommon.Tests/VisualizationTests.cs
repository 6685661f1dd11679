using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.LocalStorage;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// Visualize on the object palette's table (the action's TABLE point): the table's rows go into
	/// the local storage database (the Local Storage provider of the MySQL plug-in's facilities) and
	/// a visualization document opens on them, while the user's connection stays the current one;
	/// Window > Understand brings it to the front.
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class VisualizationTests
	{
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		private static Connection Connect()
		{
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			// (on a database: the local storage, whose options name none, then opens its own connection)
			options.Database = "mysql";
			return Provider.Connect(options);
		}

		/// <summary>The object palette's node of the database's table.</summary>
		private static ITrl Table(Connection connection, string database, string name)
		{
			ITrlList tables = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection);
			return tables.GetTrls().ToArray().Single(t => t.Name == name);
		}

		[Fact]
		public void VisualizeOnATableOpensItsDocumentAndUnderstandShowsIt()
		{
			ActionEntry visualize = ToadCommonPluginTests.Action("Visualization.CreateStarSchema");
			string database = "vis_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Connect();
			Connection current = Global.CurrentConnection;
			DocumentForm form = null;
			try
			{
				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".sale (id INT PRIMARY KEY, region VARCHAR(10), product VARCHAR(10), amount INT)");
				connection.Execute("INSERT INTO " + database + ".sale VALUES (1, 'east', 'tea', 10), (2, 'west', 'tea', 20), (3, 'east', 'coffee', 30), (4, 'west', 'coffee', 40), (5, 'east', 'tea', 50), (6, 'north', 'milk', 60)");
				ITrl[] sale = { Table(connection, database, "sale") };
				Global.CurrentConnection = connection;

				int before = Global.MainForm.Documents.Count;
				visualize.Invoker.Invoke((object)null, sale);
				Stopwatch wait = Stopwatch.StartNew();
				while (Global.MainForm.Documents.Count == before && wait.Elapsed < TimeSpan.FromSeconds(60))
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
				form = Global.MainForm.Documents.Cast<DocumentForm>().Last();
				Assert.Equal(visualize.Invoker.ActionType, form.GetType());
				// the local storage's connection is the program's own: not listed nor made current
				Assert.Same(connection, Global.CurrentConnection);
				Assert.DoesNotContain((Connection)Provider.GetHeterogeneousConnection(), Global.Connections);
				object setup = form.GetType().GetField("visualizationSetup", Any).GetValue(form);
				dynamic schema = ((dynamic)setup.GetType().GetProperty("Document").GetValue(setup)).StarSchema;
				Assert.Equal("sale", (string)schema.Name);
				Assert.Equal(new[] { "id", "region", "product", "amount" }, ((FastColumn[])schema.Columns).Select(c => c.ColumnName));
				// its measurements in the local storage: amount's count and total by region and product
				using (IDataReader sums = connection.Query("SELECT SUM(camount), SUM(tamount), COUNT(*) FROM _TOADLS." + (string)schema.MeasurementIdentifier))
				{
					Assert.True(sums.Read());
					Assert.Equal(new[] { 6.0, 210.0, 5.0 }, new[] { sums.GetDouble(0), sums.GetDouble(1), Convert.ToDouble(sums.GetValue(2)) });
				}

				// the chart: its query on the local storage runs when the document's change timer ticks
				// (the runner's loop fires no Windows Forms timer: the tick is raised as the timer raises it)
				Timer updated = (Timer)form.GetType().GetField("updatedTimer", Any).GetValue(form);
				Assert.True(updated.Enabled);
				typeof(Timer).GetMethod("OnTick", Any).Invoke(updated, new object[] { EventArgs.Empty });
				DevExpress.XtraCharts.ChartControl chart = null;
				for (wait = Stopwatch.StartNew(); chart == null && wait.Elapsed < TimeSpan.FromSeconds(60); System.Threading.Thread.Sleep(20))
				{
					Application.DoEvents();
					chart = Descendants(form).OfType<DevExpress.XtraCharts.ChartControl>().FirstOrDefault();
				}
				Assert.NotNull(chart);
				// the chart fills the document beside its Define panel
				System.Drawing.Rectangle bounds = chart.Bounds;
				for (Control parent = chart.Parent; parent != form; parent = parent.Parent)
					bounds.Offset(parent.Location);
				Assert.Equal(new[] { form.ClientSize.Width, form.ClientSize.Height }, new[] { bounds.Right, bounds.Bottom });
				// amount's sums by region (the regions grouped by their first character, as a text
				// dimension of many distinct values starts out)
				MethodInfo drawn = typeof(DevExpress.XtraCharts.Series).GetMethod("GetDrawnPoints", Any);
				DevExpress.XtraCharts.Series amounts = chart.Series["amount (Sum)"];
				Assert.NotNull(amounts);
				Assert.Equal(new[] { "e=90", "n=60", "w=60" }, ((System.Collections.Generic.IEnumerable<DevExpress.XtraCharts.SeriesPoint>)drawn.Invoke(amounts, new[] { chart.DataSource })).Select(p => p.Argument + "=" + p.Values[0]).OrderBy(p => p));

				// Window > Understand: the Understand group, whose last document is the visualization
				ActionManager.GetActionByName("Layout.UnderstandDocumentGroup").Invoker.Invoke((object)Global.MainForm);
				Assert.Equal(DocumentGroupEnum.Understand, DocumentGroupMonitor.Instance.CurrentGroup);
				Assert.Same(form, Global.MainForm.DocumentGroupOrder(DocumentGroupEnum.Understand).Last());

				// File > Save and File > Open bring the document back; a file holding another type is refused
				string file = Path.Combine(Path.GetTempPath(), database + ".tvz");
				try
				{
					form.DoFileSave(file);
					form.DoFileOpen(file);
					Assert.Equal("sale", (string)((dynamic)setup.GetType().GetProperty("Document").GetValue(setup)).StarSchema.Name);
					using (FileStream stream = File.Create(file))
						new SoapFormatter().Serialize(stream, new Uri("http://localhost/"));
					Assert.Throws<SerializationException>(() => form.DoFileOpen(file));
				}
				finally
				{
					File.Delete(file);
				}
			}
			finally
			{
				DocumentGroupMonitor.Instance.Notify(DocumentGroupEnum.None);
				// (disposing the document drops its tables from the local storage)
				if (form != null)
					form.Dispose();
				for (Stopwatch wait = Stopwatch.StartNew(); wait.Elapsed < TimeSpan.FromSeconds(1); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				Global.CurrentConnection = current;
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
				// the local storage's own connection is in no list that the runner's end closes
				(Provider.GetHeterogeneousConnection() as Connection)?.Close();
			}
		}

		[Fact]
		public void VisualizeOnATableWithoutRepeatedTextTellsNoDiagramAndRunsOn()
		{
			ActionEntry visualize = ToadCommonPluginTests.Action("Visualization.CreateStarSchema");
			string database = "vis_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Connect();
			Connection current = Global.CurrentConnection;
			bool batch = Global.BatchMode;
			Exception told = null;
			System.Threading.ThreadExceptionEventHandler tell = (s, e) => told = e.Exception;
			DocumentForm form = null;
			try
			{
				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".fruit (id INT PRIMARY KEY, name VARCHAR(20), qty INT)");
				connection.Execute("INSERT INTO " + database + ".fruit VALUES (1, 'apple', 5), (2, 'banana', 0), (3, 'cherry', 7)");
				ITrl[] fruit = { Table(connection, database, "fruit") };
				Global.CurrentConnection = connection;
				Global.BatchMode = true; // ("unable to visualize" is not asked)
				Application.ThreadException += tell;

				int before = Global.MainForm.Documents.Count;
				visualize.Invoker.Invoke((object)null, fruit);
				for (Stopwatch wait = Stopwatch.StartNew(); Global.MainForm.Documents.Count == before && wait.Elapsed < TimeSpan.FromSeconds(60); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				form = Global.MainForm.Documents.Cast<DocumentForm>().Last();
				Assert.Equal(visualize.Invoker.ActionType, form.GetType());
				// the tick raised as Mono's message loop raises it: its exception goes to the program's
				// handler, as on Windows, and the empty document stays
				Timer updated = (Timer)form.GetType().GetField("updatedTimer", Any).GetValue(form);
				typeof(Timer).GetMethod("OnTick", Any).Invoke(updated, new object[] { EventArgs.Empty });
				Assert.StartsWith("No diagram to show", told.Message);
				Assert.Contains(form, Global.MainForm.Documents.Cast<DocumentForm>());
			}
			finally
			{
				Application.ThreadException -= tell;
				Global.BatchMode = batch;
				if (form != null)
					form.Dispose();
				for (Stopwatch wait = Stopwatch.StartNew(); wait.Elapsed < TimeSpan.FromSeconds(1); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				Global.CurrentConnection = current;
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
				(Provider.GetHeterogeneousConnection() as Connection)?.Close();
			}
		}

		/// <summary>
		/// The document's measurement takes the types its star schema lists for it (a numeric
		/// column: count and total); asked for the standard deviation, the local storage gives the
		/// spread of each group's values.
		/// </summary>
		[Fact]
		public void AMeasurementTakesItsSchemasTypesAndItsStandardDeviationIsTheSpread()
		{
			string database = "vis_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Connect();
			Connection current = Global.CurrentConnection;
			DocumentForm form = null;
			try
			{
				object setup = VisualizeSpread(connection, database, out form);
				dynamic document = setup.GetType().GetProperty("Document").GetValue(setup);
				dynamic amount = ((System.Collections.IEnumerable)document.Columns).Cast<dynamic>().Single(c => c.ColumnName == "amount");
				Assert.Equal(MeasurementTypeEnum.Count | MeasurementTypeEnum.Sum, (MeasurementTypeEnum)amount.MeasurementType);

				// the measurement type chosen in the Define panel's property grid
				amount.MeasurementType = MeasurementTypeEnum.StdDev;
				setup.GetType().GetMethod("RefreshSchema").Invoke(setup, null);
				ResultStarSchema schema = document.StarSchema;
				for (Stopwatch wait = Stopwatch.StartNew(); !schema.Clean && wait.Elapsed < TimeSpan.FromSeconds(60); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				FastTable deviations = Quest.Toad.LocalStorage.LocalStorage.Provider.StarSchemaQuery(schema, schema.Dimensions, schema.DimensionSpecifications, schema.Measurements, new[] { MeasurementTypeEnum.StdDev }).Fill()[0];
				Assert.Equal(new[] { "a=1", "b=0" }, deviations.Rows.Cast<FastRow>().Select(r => r[0] + "=" + Convert.ToDouble(r[1])).OrderBy(r => r));
			}
			finally
			{
				CloseSpread(form, current, connection, database);
			}
		}

		/// <summary>
		/// A star schema with a dimension and a distinct measurement: the local storage keeps the
		/// measurement's distinct values of each dimension value.
		/// </summary>
		[Fact]
		public void ADistinctMeasurementKeepsItsDistinctValuesByDimension()
		{
			string database = "vis_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Connect();
			Connection current = Global.CurrentConnection;
			DocumentForm form = null;
			try
			{
				object setup = VisualizeSpread(connection, database, out form);
				ResultStarSchema schema = ((dynamic)setup.GetType().GetProperty("Document").GetValue(setup)).StarSchema;
				schema.DistinctMeasurements = schema.Columns.Where(c => c.ColumnName == "amount").ToArray();
				setup.GetType().GetMethod("RefreshSchema").Invoke(setup, null);
				for (Stopwatch wait = Stopwatch.StartNew(); !schema.Clean && wait.Elapsed < TimeSpan.FromSeconds(20); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				Assert.Equal(new[] { "region" }, schema.Dimensions.Select(c => c.ColumnName));
				FastTable distinct = connection.Adapter("SELECT d.region, x.amount FROM _TOADLS." + schema.DistinctIdentifiers[0] + " x JOIN _TOADLS." + schema.DimensionIdentifiers[0] + " d ON d.id = x.id1").Fill()[0];
				Assert.Equal(new[] { "a=1", "a=3", "b=2" }, distinct.Rows.Cast<FastRow>().Select(r => r[0] + "=" + r[1]).OrderBy(r => r));
			}
			finally
			{
				CloseSpread(form, current, connection, database);
			}
		}

		/// <summary>
		/// A measurement of its maximum and minimum: the chart's range of it, as the document
		/// gathers it from its query's rows, runs from the least minimum to the greatest maximum.
		/// </summary>
		[Fact]
		public void AMeasurementOfMaximumAndMinimumRangesFromTheLeastMinimumToTheGreatestMaximum()
		{
			ToadCommonPluginTests.Action("Visualization.CreateStarSchema"); // (the program laid out before it connects)
			string database = "vis_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Connect();
			Connection current = Global.CurrentConnection;
			DocumentForm form = null;
			try
			{
				object setup = VisualizeSpread(connection, database, out form);
				dynamic document = setup.GetType().GetProperty("Document").GetValue(setup);
				dynamic amount = ((System.Collections.IEnumerable)document.Columns).Cast<dynamic>().Single(c => c.ColumnName == "amount");
				amount.MeasurementType = MeasurementTypeEnum.Max | MeasurementTypeEnum.Min;
				setup.GetType().GetMethod("RefreshSchema").Invoke(setup, null);
				ResultStarSchema schema = document.StarSchema;
				for (Stopwatch wait = Stopwatch.StartNew(); !schema.Clean && wait.Elapsed < TimeSpan.FromSeconds(60); System.Threading.Thread.Sleep(20))
					Application.DoEvents();
				object[] active = { null };
				FastTable rows = new FastTable();
				using (ToadDataAdapter adapter = (ToadDataAdapter)((object)document).GetType().GetMethod("CreateDocumentAdapter").Invoke(document, active))
					adapter.Fill(rows);
				dynamic range = ((System.Collections.IEnumerable)document.GetVisualizationColumns(rows, (dynamic)active[0])).Cast<dynamic>().Single(c => c.Column.ColumnName == "amount");
				Assert.Equal(new[] { 1.0, 3.0 }, new[] { (double)range.MinimumValue, (double)range.MaximumValue });
			}
			finally
			{
				CloseSpread(form, current, connection, database);
			}
		}

		/// <summary>Visualize on a table spread (region, amount) of its own database; gives the document's setup control.</summary>
		private static object VisualizeSpread(Connection connection, string database, out DocumentForm form)
		{
			ActionEntry visualize = ToadCommonPluginTests.Action("Visualization.CreateStarSchema");
			connection.Execute("CREATE DATABASE " + database);
			connection.Execute("CREATE TABLE " + database + ".spread (region VARCHAR(10), amount INT)");
			connection.Execute("INSERT INTO " + database + ".spread VALUES ('a', 1), ('a', 3), ('b', 2), ('b', 2)");
			ITrl[] spread = { Table(connection, database, "spread") };
			Global.CurrentConnection = connection;
			int before = Global.MainForm.Documents.Count;
			visualize.Invoker.Invoke((object)null, spread);
			for (Stopwatch wait = Stopwatch.StartNew(); Global.MainForm.Documents.Count == before && wait.Elapsed < TimeSpan.FromSeconds(60); System.Threading.Thread.Sleep(20))
				Application.DoEvents();
			form = Global.MainForm.Documents.Cast<DocumentForm>().Last();
			object setup = form.GetType().GetField("visualizationSetup", Any).GetValue(form);
			return setup;
		}

		private static void CloseSpread(DocumentForm form, Connection current, Connection connection, string database)
		{
			if (form != null)
				form.Dispose();
			for (Stopwatch wait = Stopwatch.StartNew(); wait.Elapsed < TimeSpan.FromSeconds(1); System.Threading.Thread.Sleep(20))
				Application.DoEvents();
			Global.CurrentConnection = current;
			connection.Execute("DROP DATABASE IF EXISTS " + database);
			connection.Dispose();
			(Provider.GetHeterogeneousConnection() as Connection)?.Close();
		}

		private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in Descendants(c))
					yield return d;
			}
		}
	}
}
