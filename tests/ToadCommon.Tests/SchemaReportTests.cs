using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// The schema report as the program joins it: the database browser's Add to Schema Report
	/// action on a table and a view of a MariaDB database (schrpt) of the MySQL plug-in's
	/// connection, then Tools/Generate Schema Report, which builds the report in the background
	/// and opens it in a report viewer.
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class SchemaReportTests
	{
		private static ITrl Object(Connection connection, string type, string name)
		{
			ITrlList list = (ITrlList)TrlScheme.CreateTrl(connection.TypeTrl.Location + type + "/" + TrlParser.Encode("schrpt"), connection);
			return list.GetTrls().ToArray().Single(trl => trl.Name == name);
		}

		[Fact]
		public void ATableAndAViewAddedFromTheBrowserAreReportedWithTheirColumns()
		{
			ActionEntry add = ToadCommonPluginTests.Action("SchemaReport.AddToSchemaReport");
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			Connection connection = Provider.Connect(options);
			// OK to the notes that come up: the report's being made in the background, and the
			// viewer's print preview finding no printer here
			Timer answer = new Timer { Interval = 100 };
			answer.Tick += delegate
			{
				// closed after the tick: a close that repaints the preview opens the next note
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
					dialog.BeginInvoke(new Action(() => dialog.DialogResult = DialogResult.OK));
			};
			answer.Start();
			try
			{
				connection.Execute("DROP DATABASE IF EXISTS schrpt");
				connection.Execute("CREATE DATABASE schrpt");
				connection.Execute("CREATE TABLE schrpt.customers (id INT PRIMARY KEY, name VARCHAR(30) NOT NULL, city VARCHAR(20) DEFAULT 'Rome') COMMENT 'stock'");
				connection.Execute("CREATE VIEW schrpt.romans AS SELECT id, name FROM schrpt.customers WHERE city = 'Rome'");

				// the browser's context menu on the two objects, in the shown main window (the
				// active document is its active tab; the result comes back through its messages)
				Global.MainForm.Show();
				Application.DoEvents();
				add.Invoker.Invoke((object)null, new ITrl[] { Object(connection, "TABLE", "customers"), Object(connection, "VIEW", "romans") });
				Assert.Equal("SchemaReportForm", Global.MainForm.ActiveDocument.GetType().Name);

				ActionManager.GetActionByName("SchemaReport.GenerateReport").Invoker.Invoke(null);
				Stopwatch wait = Stopwatch.StartNew();
				while (Global.MainForm.ActiveDocument?.GetType().Name != "ReportForm" && wait.Elapsed < TimeSpan.FromSeconds(60))
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
				DocumentForm viewer = Global.MainForm.ActiveDocument;
				Assert.Equal("ReportForm", viewer.GetType().Name);

				object report = viewer.GetType().GetProperty("Report").GetValue(viewer);
				DataSet data = (DataSet)report.GetType().GetProperty("DataSet").GetValue(report);
				DataRow[] objects = data.Tables["DatabaseObject"].Select("", "Enumeration");
				Assert.Equal(new[] { "Table schrpt.customers", "View schrpt.romans" }, objects.Select(o => (string)o["Caption"]).ToArray());
				Assert.Equal(new[] { "1.1.", "1.2." }, objects.Select(o => (string)o["Enumeration"]).ToArray());
				// the table's comment (SHOW TABLE STATUS has columns after Comment on MariaDB)
				Assert.Equal("stock", objects[0]["Comment"]);
				Assert.Equal(objects[0]["CategoryID"], data.Tables["Category"].Rows.Cast<DataRow>().Single()["CategoryID"]);
				foreach (DataRow o in objects)
					Assert.Single(o.GetChildRows("ObjectPropertyGroups"));
				DataRow[] customers = objects[0].GetChildRows("ObjectPropertyGroups")[0].GetChildRows("ObjectPropertyContentsCOLUMNS");
				Assert.Equal(new[] { "id", "name", "city" }, customers.Select(c => (string)c["ID"]).ToArray());
				Assert.Equal(new[] { "Yes", "", "" }, customers.Select(c => (string)c["PRIMARYKEY"]).ToArray());
				Assert.Equal(new[] { "No", "No", "Yes" }, customers.Select(c => (string)c["NULLABLE"]).ToArray());
				Assert.StartsWith("varchar(30)", ((string)customers[1]["DATATYPE"]).ToLowerInvariant());
				DataRow[] romans = objects[1].GetChildRows("ObjectPropertyGroups")[0].GetChildRows("ObjectPropertyContentsCOLUMNS");
				Assert.Equal(new[] { "id", "name" }, romans.Select(c => (string)c["ID"]).ToArray());

				// the report the viewer shows lists each object under its category, with its columns'
				// rows (name, type, key, nullable, default)
				string text = Path.Combine(Path.GetTempPath(), "schrpt-" + Guid.NewGuid().ToString("N") + ".txt");
				((DevExpress.XtraReports.UI.XtraReport)report).ExportToText(text);
				string[] lines = File.ReadAllLines(text);
				File.Delete(text);
				int table = Array.FindIndex(lines, l => l.Contains("\t1.1.\tTable schrpt.customers"));
				int view = Array.FindIndex(lines, l => l.Contains("\t1.2.\tView schrpt.romans"));
				Assert.True(table > 0 && view > table, string.Join("\n", lines));
				Assert.Equal("Name\tType\tPrimary Key\tNullable\tDefault", lines[table + 3]);
				Assert.Equal("name\tvarchar(30)\t\tNo\t", lines[table + 5]);
				Assert.Equal("city\tvarchar(20)\t\tYes\tRome", lines[table + 6]);
				Assert.Equal("name\tvarchar(30)\t\tNo\t", lines[view + 5]);
			}
			finally
			{
				foreach (DocumentForm document in Global.MainForm.Documents.Cast<DocumentForm>().Where(d => d.GetType().Namespace == "Quest.Toad.SchemaReport" || d.GetType().Name == "ReportForm").ToArray())
				{
					document.IsModified = false;
					Global.MainForm.CloseDocument(document);
				}
				Global.MainForm.Hide();
				answer.Stop();
				connection.Execute("DROP DATABASE IF EXISTS schrpt");
				connection.Dispose();
			}
		}
	}
}
