using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MasterDetail
{
	/// <summary>
	/// The master/detail browser's definition: a diagram of the tables to browse and the
	/// relations drawn between their columns. CreateRelationSet turns it into a set of empty
	/// tables (each knowing the SQL that reads it) joined by those relations, the diagram kept
	/// in the set so SetToadSet can show it again.
	/// </summary>
	public class RelationDefinitionControl : BaseUserControl
	{
		private const string DiagramKey = "Diagram";
		private readonly DiagramControl diagramControl = new DiagramControl();
		private bool loading;

		/// <summary>Raised when a set's diagram has been shown.</summary>
		public event EventHandler OnEndLoad;

		public RelationDefinitionControl()
		{
			diagramControl.Dock = DockStyle.Fill;
			// relations are drawn by dragging a column onto another table's column
			diagramControl.AllowDragDrop = true;
			Controls.Add(diagramControl);
			diagramControl.TablesChanged += delegate { Changed(); };
			diagramControl.RelationsChanged += delegate { Changed(); };
			diagramControl.ShowProperties += delegate(object sender, ShowPropertiesEventArgs e)
			{
				if (Grid != null)
					Grid.SelectedObject = e.ObjectRequested;
			};
		}

		public DiagramControl DiagramControl
		{
			get { return diagramControl; }
		}

		/// <summary>Shows the properties of the diagram's object the user picks.</summary>
		public LivePropertyGrid Grid { get; set; }

		/// <summary>The connection tables are added from when their trl has none.</summary>
		public IConnection Connection { get; set; }

		/// <summary>The diagram changed since the set was made or loaded.</summary>
		public bool IsModified { get; set; }

		/// <summary>The objects on the diagram.</summary>
		public TrlCollection IncludedObjects
		{
			get
			{
				TrlCollection result = new TrlCollection();
				foreach (TableObject table in diagramControl.Tables)
				{
					ITrl trl = table.Tag as ITrl;
					if (trl != null)
						result.Add(trl);
				}
				return result;
			}
		}

		/// <summary>Puts a table with its columns on the diagram at the location, selected when asked.</summary>
		public void AddTableToDiagram(ITrl trl, Point location, bool select)
		{
			List<ColumnObject> columns = new List<ColumnObject>();
			foreach (FastColumn column in ReadSchema(trl).Columns)
				columns.Add(new ColumnObject(column.ColumnName));
			TableObject table = diagramControl.Tables.Add(TrlScheme.ObjectName(trl), columns.ToArray());
			table.Tag = trl;
			table.Location = location;
			if (select && Grid != null)
				Grid.SelectedObject = table;
			IsModified = true;
		}

		public void AutoArrange()
		{
			diagramControl.AutoArrange();
		}

		/// <summary>
		/// One empty table per diagram table, holding the SQL that reads it and its trl, and a
		/// relation per diagram relation from its first table's columns to its second's.
		/// </summary>
		public FastSet CreateRelationSet()
		{
			FastSet set = new FastSet();
			Dictionary<TableObject, FastTable> tables = new Dictionary<TableObject, FastTable>();
			foreach (TableObject tableObject in diagramControl.Tables)
			{
				ITrl trl = (ITrl)tableObject.Tag;
				FastTable table = ReadSchema(trl);
				table.TableName = tableObject.Name;
				table.ExtendedProperties["SQL"] = SelectSql(trl);
				table.ExtendedProperties["TRL"] = trl.Location;
				table.ExtendedProperties["OfflineLimitFetch"] = Global.Settings.InitialQueryFetch.ToString();
				set.Tables.Add(table);
				tables[tableObject] = table;
			}
			foreach (RelationObject relation in diagramControl.Relations)
			{
				FastTable parent = tables[relation.Table1];
				FastTable child = tables[relation.Table2];
				set.Relations.Add(new FastRelation(relation.Name ?? parent.TableName + "_" + child.TableName,
					parent, relation.Columns1.ConvertAll(c => parent.Columns[c.Name]).ToArray(),
					child, relation.Columns2.ConvertAll(c => child.Columns[c.Name]).ToArray()));
			}
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement(DiagramKey));
			diagramControl.WriteXml(doc.DocumentElement);
			set.ExtendedProperties[DiagramKey] = doc.OuterXml;
			IsModified = false;
			return set;
		}

		/// <summary>Shows the diagram a set was made from; false for a set made otherwise.</summary>
		public bool SetToadSet(FastSet set, MasterDetailForm form)
		{
			string xml = set.ExtendedProperties[DiagramKey] as string;
			if (xml == null)
				return false;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			loading = true;
			try
			{
				diagramControl.BeginLoad();
				diagramControl.ReadXml(doc.DocumentElement);
				diagramControl.EndLoad();
				foreach (FastTable table in set.Tables)
				{
					foreach (TableObject tableObject in diagramControl.Tables)
					{
						if (tableObject.Name == table.TableName && table.ExtendedProperties.Contains("TRL"))
							tableObject.Tag = TrlScheme.CreateTrl((string)table.ExtendedProperties["TRL"]);
					}
				}
			}
			finally
			{
				loading = false;
			}
			IsModified = false;
			EventHandler handler = OnEndLoad;
			if (handler != null)
				handler(this, EventArgs.Empty);
			return true;
		}

		private void Changed()
		{
			if (!loading)
				IsModified = true;
		}

		private IConnection ConnectionOf(ITrl trl)
		{
			return trl.Connection ?? Connection ?? Global.CurrentConnection;
		}

		private string SelectSql(ITrl trl)
		{
			IConnection connection = ConnectionOf(trl);
			return "SELECT * FROM " + connection.Scheme.GetObjectName(trl, connection.Scheme);
		}

		/// <summary>The table's columns, from a query that reads no rows' data.</summary>
		private FastTable ReadSchema(ITrl trl)
		{
			using (ToadDataAdapter adapter = ((Connection)ConnectionOf(trl)).Adapter(SelectSql(trl), null))
			{
				List<FastTable> schema = adapter.FillSchema();
				return schema.Count > 0 ? schema[0] : new FastTable();
			}
		}
	}
}
