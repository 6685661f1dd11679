/*
 * Tests a result set (FastSet), its tables and filtered views (FastView). Orders builds a DataSet
 * of orders and their lines, linked by a relation, and each test wraps a fresh copy of it. The
 * tests save a set to a temporary file and load it back, show that loading refuses a set holding a
 * foreign object, and check a view after its table gains a column and when it is asked for a row's
 * detail rows.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using Quest.FastData;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// A result set saved to a file and opened again, and a filtered view of a table whose columns
	/// change.
	/// </summary>
	public class FastDataTests
	{
		private static DataSet Orders()
		{
			DataSet ds = new DataSet();
			DataTable orders = ds.Tables.Add("orders");
			orders.Columns.Add("id", typeof(int));
			orders.Columns.Add("customer", typeof(string));
			orders.Columns.Add("total", typeof(decimal));
			orders.Columns.Add("placed", typeof(DateTime));
			orders.Columns.Add("took", typeof(TimeSpan));
			orders.Columns.Add("ref", typeof(Guid));
			orders.Rows.Add(1, "Ann", 12.5m, new DateTime(2024, 5, 1), TimeSpan.FromMinutes(3), new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff"));
			// The second order leaves every column but id empty, so the save and load also cover
			// empty decimal, date, time-span and Guid cells.
			orders.Rows.Add(2, null, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
			DataTable lines = ds.Tables.Add("lines");
			lines.Columns.Add("order_id", typeof(int));
			lines.Columns.Add("item", typeof(string));
			lines.Rows.Add(1, "pen");
			// ASavedSetLoadsBack checks this relation's name, and
			// AFilteredViewGivesTheDetailRowsOfItsOwnRow reads detail rows through it.
			ds.Relations.Add("order_lines", orders.Columns["id"], lines.Columns["order_id"]);
			return ds;
		}

		[Fact]
		public void ASavedSetLoadsBack()
		{
			string file = Path.GetTempFileName();
			try
			{
				new FastSet(Orders()).Save(file);
				FastSet set = FastSet.Load(file);

				FastTable orders = set.Tables["orders"];
				Assert.Equal(2, orders.Rows.Count);
				Assert.Equal("Ann", orders.Rows[0]["customer"]);
				Assert.Equal(12.5m, orders.Rows[0]["total"]);
				Assert.Equal(TimeSpan.FromMinutes(3), orders.Rows[0]["took"]);
				Assert.Equal(new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff"), orders.Rows[0]["ref"]);
				Assert.Equal("pen", set.Tables["lines"].Rows[0]["item"]);
				Assert.Equal("order_lines", set.Relations[0].Name);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ASavedSetHoldingAnotherKindOfObjectIsRefused()
		{
			string file = Path.GetTempFileName();
			try
			{
				FastSet set = new FastSet(Orders());
				// A FileInfo is a type that no column of the set holds; the test accepts any
				// exception type from Load.
				set.ExtendedProperties["source"] = new FileInfo(file);
				set.Save(file);

				Assert.ThrowsAny<Exception>(() => FastSet.Load(file));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void AColumnAddedToATableKeepsItsFilteredViewAndItsRows()
		{
			FastTable orders = new FastTable(Orders().Tables["orders"]);
			using (FastView view = new FastView(orders, new[] { 0 }, 1))
			{
				// The column is added after the view exists; the view must still show its one row
				// with its values.
				orders.Columns.Add("note", typeof(string));

				Assert.Equal(1, view.Rows.Count);
				Assert.Equal("Ann", view.Rows[0]["customer"]);
			}
		}

		[Fact]
		public void AFilteredViewGivesTheDetailRowsOfItsOwnRow()
		{
			DataSet ds = Orders();
			// Order 2 gets its own line, so the two orders have different details: "pen" for order
			// 1 and "ink" for order 2.
			ds.Tables["lines"].Rows.Add(2, "ink");
			FastTable orders = new FastSet(ds).Tables["orders"];
			// The grid asks for a master row's details by the row's position in the view.
			using (FastView view = new FastView(orders, new[] { 0 }, 2))
			{
				// Only "ink" is expected, so the details must come from the order the view's row 0
				// stands for.
				IList lines = ((DevExpress.Data.IRelationList)view).GetDetailList(0, 0);

				Assert.Equal("ink", Assert.Single(lines.Cast<FastRow>())["item"]);
			}
		}
	}
}
