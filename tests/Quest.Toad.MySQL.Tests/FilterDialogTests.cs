using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Trl;
using Xunit;

namespace Quest.Toad.MySQL.Tests
{
	/// <summary>
	/// The filter dialog of an object list as the browser and the editor open it
	/// (FilterEditor.ShowDialog), on a MariaDB database's tables.
	/// </summary>
	public class FilterDialogTests
	{
		/// <summary>
		/// For the tables list (a server-filtered list) the SQL filter dialog opens; its Preview
		/// tab lists the tables the name filter being edited lets through, and OK returns that
		/// filter, whose condition the list then applies on the server.
		/// </summary>
		[Fact]
		public void TheFilterDialogPreviewsTheTablesItLetsThrough()
		{
			Provider provider = MySqlPluginTests.MySqlProvider();
			string database = "toadmy_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Provider.Connect(MySqlPluginTests.Options(provider, MySqlPluginTests.Password, null));
			try
			{
				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".toadmy_orders (id INT PRIMARY KEY)");
				connection.Execute("CREATE TABLE " + database + ".toadmy_customers (id INT PRIMARY KEY)");
				ITrl tables = TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection);

				string formType = null;
				List<string> preview = new List<string>();
				EventHandler idle = null;
				idle = delegate
				{
					ListFilterForm form = Application.OpenForms.OfType<ListFilterForm>().FirstOrDefault();
					if (form == null || !form.Visible)
						return;
					Application.Idle -= idle;
					formType = form.GetType().Name;
					((SqlFilterInfo)form.GetFilterInfo()).Criteria = "toadmy_o%";
					XtraTabControl tabs = (XtraTabControl)form.Controls.Find("tabs", true).Single();
					tabs.SelectedTabPage = tabs.TabPages[tabs.TabPages.Count - 1];
					preview.AddRange(tabs.SelectedTabPage.Controls.OfType<ListBox>().Single().Items.Cast<string>());
					((Button)form.AcceptButton).PerformClick();
				};
				Application.Idle += idle;
				FilterInfo result = FilterEditor.ShowDialog(tables, null);

				Assert.Equal("SqlFilterForm", formType);
				Assert.Equal(new[] { "toadmy_orders" }, preview.ToArray());
				Assert.Equal(new[] { "toadmy_orders" }, ((ITrlFilter)tables).GetFilteredTrls(result).Cast<ITrl>().Select(t => t.Name).ToArray());

				// A "Contains" name filter (as Object Search's Contains builds it) lets through every
				// table whose name holds the text, not only one named exactly so.
				SimpleFilterInfo contains = (SimpleFilterInfo)Activator.CreateInstance(((ITrlFilter)tables).FilterInfoType);
				contains.Criteria = "order";
				contains.CriteriaType = FilterCriteriaType.ContainsLike;
				Assert.Equal(new[] { "toadmy_orders" }, ((ITrlFilter)tables).GetFilteredTrls(contains).Cast<ITrl>().Select(t => t.Name).ToArray());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}
	}
}
