using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// A report made from nothing, as File/New/Report Designer makes it: the designer's Data page
	/// (its status bar button), a query run there on the current MariaDB connection (View/Refresh),
	/// a field placed on the report, saved as a .tdr.
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class ReportDesignerTests
	{
		private const BindingFlags Instance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		[Fact]
		public void TheDataPageQueryOfANewReportBecomesItsTableAndIsSavedWithIt()
		{
			ActionEntry action = ToadCommonPluginTests.Action("DataReport.DataReport");
			ConnectMediator options = ConnectMediator.CreateInstance(Provider.Instance("MySQL").ConnectMediatorType);
			options.HostName = "127.0.0.1";
			options.UserName = "toad";
			options.Password = "toad";
			Connection connection = Provider.Connect(options);
			string file = Path.Combine(Global.ApplicationDataDirectory, "new.tdr");
			try
			{
				connection.Execute("DROP DATABASE IF EXISTS rpt_new");
				connection.Execute("CREATE DATABASE rpt_new");
				connection.Execute("CREATE TABLE rpt_new.sale (id INT, region VARCHAR(10), amount INT)");
				connection.Execute("INSERT INTO rpt_new.sale VALUES (1, 'North', 5), (2, 'South', 7), (3, 'East', 11)");
				Global.CurrentConnection = connection;
				Global.MainForm.Show(); // the new designer is shown: its panel starts on a blank report
				Application.DoEvents();
				DocumentForm designer = (DocumentForm)action.Invoker.Invoke(action);
				Application.DoEvents();
				XRDesignPanel panel = (XRDesignPanel)designer.GetType().GetProperty("Panel").GetValue(designer, null);
				XtraReport report = panel.Report;
				Assert.Null(report.DataSource);

				// the Data button the designer puts on the panel's status bar
				ReportTabControl tabs = (ReportTabControl)panel.GetService(typeof(ReportTabControl));
				object logic = tabs.GetType().GetProperty("Logic", Instance).GetValue(tabs, null);
				Bar statusBar = (Bar)logic.GetType().GetProperty("StatusBar", Instance).GetValue(logic, null);
				BarItem data = statusBar.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single(i => i.Caption == "Data");
				data.PerformClick();
				Control page = tabs.SelectedTab.Controls[0];
				Assert.Equal("DataDesignerPage", page.GetType().Name);

				object sqlControl = page.GetType().GetField("sqlControl", Instance).GetValue(page);
				Quest.Toad.Editor.EditorControl editor = (Quest.Toad.Editor.EditorControl)sqlControl.GetType().GetProperty("EditorControl").GetValue(sqlControl, null);
				editor.Editor.Document.Text = "SELECT region, amount FROM rpt_new.sale ORDER BY id";
				designer.UpdateStatus();
				Assert.True(designer.CanRefresh);
				designer.DoRefresh();

				DataTable table = Assert.IsType<DataSet>(report.DataSource).Tables[report.DataMember];
				Assert.Equal(new[] { "North", "South", "East" }, table.Rows.Cast<DataRow>().Select(r => (string)r["region"]).ToArray());

				XRLabel region = new XRLabel();
				region.DataBindings.Add(new XRBinding("Text", null, report.DataMember + ".region"));
				panel.AddControl(region);
				designer.UpdateStatus(); // as the main window asks when the focus moves
				Assert.True(designer.IsModified);
				designer.DoFileSaveAs(file);
				Global.MainForm.UpdateEditControlCaption(designer); // as File/Save As does after saving
				Assert.False(designer.IsModified);
				Assert.DoesNotContain("*", designer.Parent.Text);
				Assert.True(Global.MainForm.CloseDocument(designer));

				DataSet saved = new DataSet();
				saved.ReadXml(file);
				Assert.Equal("SELECT region, amount FROM rpt_new.sale ORDER BY id", saved.Tables[report.DataMember].ExtendedProperties["AdapterSQL"]);
				XtraReport layout = XtraReport.FromStream(new MemoryStream(System.Text.Encoding.UTF8.GetBytes((string)saved.ExtendedProperties["Report"])), true);
				layout.DataSource = table.DataSet;
				string text = Path.Combine(Global.ApplicationDataDirectory, "new.txt");
				layout.ExportToText(text);
				Assert.Equal(new[] { "North", "South", "East" }, File.ReadAllLines(text));
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS rpt_new");
				connection.Dispose();
				File.Delete(file);
			}
		}

		/// <summary>
		/// The chart wizard's Y column, validated more than once (each time the editor loses the
		/// focus), is the series' one value column.
		/// </summary>
		[Fact]
		public void TheChartWizardsValueColumnStaysOneHoweverOftenItIsValidated()
		{
			Type wizard = ToadCommonPluginTests.Action("DataReport.DataReport").Invoker.ActionType.Assembly.GetType("Quest.Toad.DataReport.EasyChartWizardForm");
			DataTable sales = new DataTable("sales");
			sales.Columns.Add("region", typeof(string));
			sales.Columns.Add("amount", typeof(int));
			using (Form form = (Form)Activator.CreateInstance(wizard, new XRChart { DataSource = sales }, null))
			{
				DevExpress.XtraEditors.PopupContainerEdit value = (DevExpress.XtraEditors.PopupContainerEdit)wizard.GetField("cbValue", Instance).GetValue(form);
				value.EditValue = "amount";
				for (int i = 0; i < 2; i++)
					wizard.GetMethod("cbValue_Validated", Instance).Invoke(form, new object[] { value, EventArgs.Empty });
				DevExpress.XtraCharts.Series series = (DevExpress.XtraCharts.Series)wizard.GetField("series", Instance).GetValue(form);
				Assert.Equal(new[] { "amount" }, series.ValueDataMembers.ToArray());
			}
		}
	}
}
