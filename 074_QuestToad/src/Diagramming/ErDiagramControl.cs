using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.MasterDetail;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Diagramming
{
	/// <summary>
	/// An entity-relationship diagram of database objects: objects dropped on it become tables
	/// with their columns, and the foreign keys between them become relations. Saved as XML
	/// (.ter): the diagram and the location of each table's object, resolved again on the
	/// connection when the file is opened. The diagram can be sent to a new query builder or to
	/// the data browser.
	/// </summary>
	public class ErDiagramControl : UserControl
	{
		private const string TrlListFormat = "x-application/toad-trl-list";
		private readonly DiagramControl diagramControl;
		private IConnection connection;

		public ErDiagramControl()
		{
			diagramControl = new DiagramControl();
			diagramControl.Dock = DockStyle.Fill;
			diagramControl.BackColor = SystemColors.Window;
			diagramControl.DiagramMode = DiagramMode.Design;
			diagramControl.AllowDrop = true;
			diagramControl.AllowDragDrop = true;
			diagramControl.AllowMultiSelect = true;
			diagramControl.DrawHighQuality = true;
			diagramControl.DefaultTableSize = new Size(DefaultDiagramSettings.Instance.DefaultTableWidth, DefaultDiagramSettings.Instance.DefaultTableHeight);
			diagramControl.DragOver += delegate(object sender, DragEventArgs e)
			{
				e.Effect = e.Data.GetDataPresent(TrlListFormat) ? DragDropEffects.Copy : DragDropEffects.None;
			};
			diagramControl.DragDrop += delegate(object sender, DragEventArgs e)
			{
				ITrlList trlList = e.Data.GetData(TrlListFormat) as ITrlList;
				if (trlList != null)
					AddTrls(trlList.GetTrls().ToArray());
			};
			diagramControl.TablesChanged += delegate { IsModified = true; };
			diagramControl.RelationsChanged += delegate { IsModified = true; };
			diagramControl.ObjectsChanged += delegate { IsModified = true; };
			Controls.Add(diagramControl);
		}

		public DiagramControl DiagramControl
		{
			get { return diagramControl; }
		}

		/// <summary>
		/// The connection new objects are resolved on; the current one until set.
		/// </summary>
		public IConnection Connection
		{
			get { return connection ?? Global.CurrentConnection; }
			set { connection = value; }
		}

		public bool IsModified { get; set; }

		public int Zoom
		{
			get { return diagramControl.Zoom; }
			set { diagramControl.Zoom = value; }
		}

		/// <summary>
		/// Adds the objects the diagram can show (those with rows), then the relations between all
		/// its tables.
		/// </summary>
		public void AddTrls(ITrl[] trls)
		{
			foreach (ITrl trl in trls)
			{
				if (QueryBuilder.QueryBuilder.IsTypeSupported(trl) && FindTable(trl.Location) == null)
					diagramControl.Tables.Add(CreateTable(trl, Point.Empty));
			}
			AddRelations();
		}

		private TableObject FindTable(string location)
		{
			foreach (TableObject table in diagramControl.Tables)
			{
				ITrl trl = table.Tag as ITrl;
				if (trl != null && trl.Location == location)
					return table;
			}
			return null;
		}

		/// <summary>
		/// A table for an object: its columns, key columns in bold with the key image.
		/// </summary>
		private TableObject CreateTable(ITrl trl, Point location)
		{
			TableObject table = new TableObject(trl.Name);
			table.Tag = trl;
			table.ToolTip = Global.GetString(typeof(ErDiagramControl), "Object: {0}", trl.Description);
			table.Location = location;
			table.Size = diagramControl.DefaultTableSize;
			ITrlTypeExtended extended = trl as ITrlTypeExtended;
			table.SupportColumnsCategories = extended != null && extended.SupportsColumnCategories;
			FillColumns(table, trl);
			return table;
		}

		private static void FillColumns(TableObject table, ITrl trl)
		{
			foreach (ITrl columnTrl in TrlScheme.ListColumns(trl))
			{
				ColumnObject column = new ColumnObject(columnTrl.Name);
				column.Tag = columnTrl;
				ITrlColumn trlColumn = columnTrl as ITrlColumn;
				if (trlColumn != null)
				{
					if (trlColumn.Categories != null)
						column.Categories = (string[])trlColumn.Categories.Clone();
					if (trlColumn.PrimaryKey && DefaultDiagramSettings.Instance.ShowPrimaryKey)
					{
						column.Icon = Global.ImageList.Images[57];
						column.FontStyle = FontStyle.Bold;
					}
				}
				table.Columns.Add(column, false);
			}
		}

		/// <summary>
		/// Draws the foreign keys between tables of the diagram, each once.
		/// </summary>
		private void AddRelations()
		{
			if (!DefaultDiagramSettings.Instance.ShowReferences)
				return;
			foreach (TableObject table in new List<TableObject>(diagramControl.Tables.ToArray()))
			{
				ITrlRelation relationTrl = table.Tag as ITrlRelation;
				TrlRelation[] relations = relationTrl == null ? null : relationTrl.GetReferedBy();
				if (relations == null)
					continue;
				foreach (TrlRelation relation in relations)
				{
					TableObject to = FindTable(relation.ReferedTo.Location);
					if (to == null || to == table || relation.ReferedFromItems == null)
						continue;
					List<ColumnObject> columns1 = new List<ColumnObject>();
					List<ColumnObject> columns2 = new List<ColumnObject>();
					for (int i = 0; i < relation.ReferedFromItems.Length && i < relation.ReferedToItems.Length; i++)
					{
						ColumnObject column1 = table.Columns.Find(relation.ReferedFromItems[i].Name);
						ColumnObject column2 = to.Columns.Find(relation.ReferedToItems[i].Name);
						if (column1 != null && column2 != null)
						{
							columns1.Add(column1);
							columns2.Add(column2);
						}
					}
					if (columns1.Count > 0 && diagramControl.Relations.Find(columns1, columns2) == null)
					{
						RelationObject relationObject = new RelationObject(table, to, columns1, columns2);
						relationObject.Name = relation.Name;
						relationObject.ToolTip = relation.Name;
						relationObject.Tag = relation;
						diagramControl.Relations.Add(relationObject);
					}
				}
			}
		}

		public void DoFileSave(string file)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("ErDiagram"));
			XmlElement tables = (XmlElement)root.AppendChild(doc.CreateElement("Objects"));
			foreach (TableObject table in diagramControl.Tables)
			{
				ITrl trl = table.Tag as ITrl;
				XmlElement element = (XmlElement)tables.AppendChild(doc.CreateElement("Object"));
				element.SetAttribute("ID", table.ID.ToString());
				element.SetAttribute("Trl", trl == null ? string.Empty : trl.Location);
			}
			diagramControl.WriteXml((XmlElement)root.AppendChild(doc.CreateElement("DiagramElement")));
			doc.Save(file);
			IsModified = false;
		}

		/// <summary>
		/// Opens a saved diagram; tables whose objects no longer resolve on the connection are
		/// dropped.
		/// </summary>
		public void DoFileOpen(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(file);
			diagramControl.ReadXml(doc.DocumentElement["DiagramElement"]);
			Dictionary<string, string> locations = new Dictionary<string, string>();
			foreach (XmlElement element in doc.DocumentElement["Objects"].ChildNodes)
				locations[element.GetAttribute("ID")] = element.GetAttribute("Trl");
			diagramControl.BeginLoad();
			try
			{
				foreach (TableObject table in diagramControl.Tables.ToArray())
				{
					string location;
					ITrl trl = null;
					if (locations.TryGetValue(table.ID.ToString(), out location) && location.Length > 0 && Connection != null)
						trl = TrlScheme.CreateTrl(location, Connection);
					if (trl == null)
						diagramControl.Tables.Remove(table);
					else
						table.Tag = trl;
				}
			}
			finally
			{
				diagramControl.EndLoad();
			}
			IsModified = false;
		}

		/// <summary>
		/// Opens a query builder with the diagram's tables and relations.
		/// </summary>
		public void ToQueryBuilder()
		{
			QueryBuilder.QueryBuilder form = (QueryBuilder.QueryBuilder)Gui.DocumentForm.CreateDocument(typeof(QueryBuilder.QueryBuilder), Connection);
			if (form != null)
				form.InitialModel.AddDiagramObjects(diagramControl);
		}

		/// <summary>
		/// Opens the data browser on the selected tables, or on all of them.
		/// </summary>
		public void ToDataBrowser()
		{
			TableObject[] tables = diagramControl.Selection.Length > 0 ? diagramControl.Selection : diagramControl.Tables.ToArray();
			List<ITrl> trls = new List<ITrl>();
			foreach (TableObject table in tables)
			{
				ITrl trl = table.Tag as ITrl;
				if (trl != null)
					trls.Add(trl);
			}
			if (trls.Count > 0)
				MasterDetailForm.OpenMasterDetail(this, trls.ToArray());
		}
	}
}
