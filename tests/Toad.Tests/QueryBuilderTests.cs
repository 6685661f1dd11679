using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Map;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

// The core's tests change the program's process-wide state (data folder, settings, main window,
// facilities), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Toad.Tests
{
	/// <summary>
	/// The query builder's model as its control fills it when it loads a query (the diagram in
	/// load mode): tables on the diagram, a relation joining two of their columns, criteria per
	/// query column, and the SELECT that SqlBuilder reads from them; and the diagram saved and read
	/// back as query and diagram files keep it.
	/// The database objects belong to a TRL scheme of the test's own ("qbtest"), declared in a
	/// facilities file in the plug-in folder as the program's schemes are.
	/// </summary>
	public class QueryBuilderTests
	{
		/// <summary>
		/// The test's TRL scheme: names are quoted with back quotes only when they hold a space.
		/// </summary>
		public sealed class TestScheme : TrlScheme
		{
			public override ITrl ImplementTrl(string trl, IConnection conn) { return null; }
			public override bool NeedsQuoteInSql(IConnection conn, string name) { return name != null && name.Contains(" "); }
			public override string Quote(IConnection conn, string name, bool objectName) { return "`" + name + "`"; }
			public override string Unquote(IConnection conn, string name, bool objectName) { return name.Trim('`'); }
			public override string ResolveDisplayName(IConnection conn, string type) { return type; }
			public override string ResolveTrlName(IConnection conn, ToadObjectType type) { return type.ToString().ToUpperInvariant(); }
		}

		/// <summary>
		/// An object of an interface type answering each property from a table of values; other
		/// members answer their type's default.
		/// </summary>
		private sealed class Fake : RealProxy
		{
			private readonly Dictionary<string, object> values;

			private Fake(Type type, Dictionary<string, object> values) : base(type)
			{
				this.values = values;
			}

			public static T Of<T>(Dictionary<string, object> values)
			{
				return (T)new Fake(typeof(T), values).GetTransparentProxy();
			}

			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
				object value;
				if (!values.TryGetValue(name, out value))
				{
					Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
					value = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
				}
				return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
			}
		}

		private static IConnection connection;

		/// <summary>
		/// Settings, licence (none: freeware), the manifests and the main window the query builder
		/// reports to, and the facilities file of the test's scheme (facilities are read once a
		/// process, so the main window tests come here too); then a connection of that scheme
		/// whose database has schemas.
		/// </summary>
		internal static IConnection Connection()
		{
			if (connection != null)
				return connection;
			string plugins = Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar);
			string facilities = Path.Combine(plugins, "QueryBuilderTest.facilities.xml");
			if (!File.Exists(facilities))
			{
				Directory.CreateDirectory(plugins);
				File.WriteAllText(facilities, "<Facilities><Group Type=\"Database\" Name=\"QBTEST\"><Facility Type=\"Scheme\" Name=\"qbtest\" Class=\"" +
					typeof(TestScheme).FullName + "\" Assembly=\"" + typeof(TestScheme).Assembly.Location + "\" /></Group></Facilities>");
			}
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			ToadSettings settings = new ToadSettings();
			settings.SetupDefaults();
			Global.Settings = settings;
			MapValidation.Initialize();
			if (Global.MainForm == null)
			{
				Quest.Toad.ActionManagement.ActionManager.Init();
				new Quest.Toad.Gui.MainForm();
			}
			ITrlScheme scheme = TrlScheme.SchemeHandler("qbtest");
			connection = Fake.Of<IConnection>(new Dictionary<string, object> {
				{ "Type", "QBTEST" }, { "Name", "qb" }, { "Description", "qb" }, { "Scheme", scheme },
				{ "Provider", Fake.Of<IProvider>(new Dictionary<string, object> { { "Type", "QBTEST" } }) },
				{ "Capabilities", new ConnectionCapabilities(false, false, false, false, false, false, false, false, true, false, false, true, false) } });
			return connection;
		}

		private static ITrl Trl(string name, string location, ITrlParser parser)
		{
			return Fake.Of<ITrl>(new Dictionary<string, object> {
				{ "Name", name }, { "Description", name }, { "Location", location }, { "Connection", Connection() }, { "Parser", parser } });
		}

		/// <summary>
		/// A table of schema "shop" as the control puts it on the diagram: named by its object,
		/// its columns tagged with their objects.
		/// </summary>
		private static TableObject Table(string name, string alias, params string[] columns)
		{
			string location = "qbtest://qb/shop/TABLE/" + name;
			ITrlParser parser = Fake.Of<ITrlParser>(new Dictionary<string, object> {
				{ "Scheme", "qbtest" }, { "Schema", "shop" }, { "DatabaseObject", name }, { "Type", "TABLE" } });
			TableObject table = new TableObject(name);
			table.Alias = alias;
			table.Tag = Trl(name, location, parser);
			foreach (string column in columns)
				table.Columns.Add(column, Trl(column, location + "/" + column, parser));
			return table;
		}

		private static ColumnCriteriaClass Criterion(ColumnObject column)
		{
			ColumnCriteriaClass criteria = new ColumnCriteriaClass();
			criteria.ColumnObject = column;
			criteria.FieldName = column.Name;
			criteria.TableTrl = (ITrl)column.Table.Tag;
			criteria.Visible = true;
			return criteria;
		}

		private static QueryBuilderControl NewModel()
		{
			Connection();
			QueryBuilderControl model = new QueryBuilderControl(false);
			model.Connection = Connection();
			model.AnsiJoins = true;
			model.DiagramControl.BeginLoad();
			return model;
		}

		private static string Select(QueryBuilderControl model, ColumnCriteriaCollection criteria)
		{
			bool complete;
			string sql = SqlBuilder.GenerateSqlStatement(criteria, model.DiagramControl, false, 0, false, false, out complete, model);
			return Regex.Replace(sql, @"\s+", " ");
		}

		[Fact]
		public void TablesJoinedOnAColumnWithACriterionGiveTheSelect()
		{
			QueryBuilderControl model = NewModel();
			DiagramControl diagram = model.DiagramControl;
			TableObject orders = Table("orders", "o", "id", "customer_id", "total");
			TableObject customers = Table("customers", "c", "id", "name");
			diagram.Tables.Add(orders);
			diagram.Tables.Add(customers);
			diagram.Relations.Add(new RelationObject(orders, customers,
				new List<ColumnObject> { orders.Columns.Find("customer_id") }, new List<ColumnObject> { customers.Columns.Find("id") }));

			ColumnCriteriaCollection criteria = new ColumnCriteriaCollection();
			criteria.Add(Criterion(customers.Columns.Find("name")));
			ColumnCriteriaClass total = Criterion(orders.Columns.Find("total"));
			WhereClauseClass over100 = new WhereClauseClass();
			over100.GridColumn = new GridColumnWithTagClass { ColumnObject = total.ColumnObject };
			over100.Condition = ">";
			over100.Constant1 = "100";
			total.WhereCondition = over100;
			criteria.Add(total);

			Assert.Equal("SELECT c.name , o.total FROM shop.orders o INNER JOIN shop.customers c ON (o.customer_id = c.id) WHERE o.total > 100",
				Select(model, criteria));
		}

		/// <summary>
		/// A left join keeps every row of the relation's first table, a right join of its second:
		/// as ANSI joins, or in the WHERE clause with the optional side marked (+).
		/// </summary>
		[Fact]
		public void AnOuterJoinKeepsTheRowsOfItsSideAsAnsiJoinOrInTheWhereClause()
		{
			QueryBuilderControl model = NewModel();
			DiagramControl diagram = model.DiagramControl;
			TableObject orders = Table("orders", "o", "id", "customer_id");
			TableObject customers = Table("customers", "c", "id");
			diagram.Tables.Add(orders);
			diagram.Tables.Add(customers);
			RelationObject allCustomers = new RelationObject(customers, orders,
				new List<ColumnObject> { customers.Columns.Find("id") }, new List<ColumnObject> { orders.Columns.Find("customer_id") });
			allCustomers.RelationType = RelationType.LeftJoin;
			diagram.Relations.Add(allCustomers);
			ColumnCriteriaCollection criteria = new ColumnCriteriaCollection();
			criteria.Add(Criterion(orders.Columns.Find("id")));

			Assert.Equal("SELECT o.id FROM shop.customers c LEFT OUTER JOIN shop.orders o ON (c.id = o.customer_id)", Select(model, criteria));

			allCustomers.RelationType = RelationType.RightJoin;
			Assert.Equal("SELECT o.id FROM shop.customers c RIGHT OUTER JOIN shop.orders o ON (c.id = o.customer_id)", Select(model, criteria));

			model.AnsiJoins = false;
			Assert.Equal("SELECT o.id FROM shop.orders o, shop.customers c WHERE (c.id(+) = o.customer_id)", Select(model, criteria));
		}

		/// <summary>
		/// Saved diagrams (in query builder and ER diagram files) come back with the same tables,
		/// columns, joins and boxes, linked to each other again.
		/// </summary>
		[Fact]
		public void ASavedDiagramReadsBackWithItsTablesJoinsAndBoxes()
		{
			QueryBuilderControl model = NewModel();
			DiagramControl diagram = model.DiagramControl;
			TableObject orders = Table("orders", "o", "id", "customer_id");
			TableObject customers = Table("customers", "c", "id");
			diagram.Tables.Add(orders);
			diagram.Tables.Add(customers);
			RelationObject join = new RelationObject(orders, customers,
				new List<ColumnObject> { orders.Columns.Find("customer_id") }, new List<ColumnObject> { customers.Columns.Find("id") });
			diagram.Relations.Add(join);
			join.RelationType = RelationType.LeftJoin;
			orders.Columns.Find("id").Checked = true;
			SubQueryObject box = new SubQueryObject("Where Clause");
			box.Text = "o.id > 1";
			orders.Columns.Find("id").SubQueries.Add(box);

			XmlDocument doc = new XmlDocument();
			XmlElement saved = (XmlElement)doc.AppendChild(doc.CreateElement("DiagramElement"));
			diagram.WriteXml(saved);
			diagram.EndLoad();
			DiagramControl read = new QueryBuilderControl(false).DiagramControl;
			read.ReadXml(saved);

			Assert.Equal(new[] { "orders", "customers" }, read.Tables.ToArray().Select(t => t.Name));
			TableObject readOrders = read.Tables.Find(orders.ID);
			Assert.Equal("o", readOrders.Alias);
			Assert.True(readOrders.Columns.Find(orders.Columns.Find("id").ID).Checked);
			RelationObject readJoin = read.Relations[0];
			Assert.Equal(RelationType.LeftJoin, readJoin.RelationType);
			Assert.Same(readOrders, readJoin.Table1);
			Assert.Same(readOrders.Columns.Find("customer_id"), readJoin.Lines[0].Column1);
			Assert.Same(read.Tables.Find(customers.ID).Columns.Find("id"), readJoin.Lines[0].Column2);
			SubQueryObject readBox = (SubQueryObject)read.Objects[0];
			Assert.Equal("o.id > 1", readBox.Text);
			Assert.Same(readOrders.Columns.Find("id"), readBox.LinkColumn);
		}

		/// <summary>
		/// Every statement's text is evaluated before it runs (Connection's command does it): a date
		/// range call with only one of its two arguments (calendar, label) resolves to no text, and
		/// the rest of the statement stays.
		/// </summary>
		[Fact]
		public void ADateRangeCallWithoutItsLabelLeavesTheRestOfTheStatement()
		{
			Assert.Equal("SELECT id FROM orders WHERE placed ", SqlBuilder.EvaluateSql(null, "SELECT id FROM orders WHERE placed ToadDateRange(Today)"));
		}
	}
}
