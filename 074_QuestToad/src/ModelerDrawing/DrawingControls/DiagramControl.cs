using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// A scrollable drawing of tables, the relations joining their columns and free boxes
	/// (subqueries, clauses). Each collection change is offered to listeners before it happens
	/// and reported after, except in load mode, which changes the collections quietly and puts
	/// the boxes on the drawing when it ends.
	/// </summary>
	public class DiagramControl : UserControl
	{
		private readonly TableObjectCollection m_tables;
		private readonly RelationObjectCollection m_relations;
		private readonly DiagramObjectCollection m_objects;
		private readonly ArrayList m_selection = new ArrayList();
		private object m_activeObject;
		private int m_loadCount;
		private int m_zoom = 100;
		private Type m_defaultTableControl = typeof(Quest.Toad.ModelerDrawing.Controls.DefaultTableControl);
		private readonly ToolTip m_toolTip = new ToolTip();

		/// <summary>
		/// The surface the boxes sit on and the relation lines are drawn on.
		/// </summary>
		internal readonly Control paintControl;

		public event CollectionChangingEventHandler TablesChanging;
		public event CollectionChangeEventHandler TablesChanged;
		public event CollectionChangingEventHandler RelationsChanging;
		public event CollectionChangeEventHandler RelationsChanged;
		public event CollectionChangingEventHandler ObjectsChanging;
		public event CollectionChangeEventHandler ObjectsChanged;
		public event CollectionChangingEventHandler ColumnsChanging;
		public event CollectionChangeEventHandler ColumnsChanged;
		public event CollectionChangeEventHandler ColumnSelected;
		public event ShowHelpEventHandler ShowHelp;
		public event ShowPopupEventHandler ShowPopup;
		public event ShowPropertiesEventHandler ShowProperties;

		public DiagramControl()
		{
			m_tables = new TableObjectCollection(this);
			m_relations = new RelationObjectCollection(this);
			m_objects = new DiagramObjectCollection(this);
			AutoScroll = true;
			Canvas canvas = new Canvas(this);
			paintControl = canvas;
			Controls.Add(canvas);
			DefaultTableSize = new Size(150, 150);
			DefaultTableInterval = new Size(50, 20);
			AllowEdit = true;
			ShowToolTips = true;
		}

		#region Properties
		public TableObjectCollection Tables
		{
			get { return m_tables; }
		}

		public RelationObjectCollection Relations
		{
			get { return m_relations; }
		}

		public DiagramObjectCollection Objects
		{
			get { return m_objects; }
		}

		/// <summary>
		/// The selected table, relation or box; a column's table while one of its columns is used.
		/// </summary>
		[Browsable(false)]
		public object ActiveObject
		{
			get { return m_activeObject; }
			set { SelectObject(value, false); }
		}

		/// <summary>
		/// The selected tables.
		/// </summary>
		[Browsable(false)]
		public TableObject[] Selection
		{
			get
			{
				List<TableObject> tables = new List<TableObject>();
				foreach (object o in m_selection)
				{
					if (o is TableObject)
						tables.Add((TableObject)o);
				}
				return tables.ToArray();
			}
		}

		public bool AllowDragDrop { get; set; }
		public bool AllowEdit { get; set; }
		public bool AllowMultiSelect { get; set; }
		public bool ConfirmDelete { get; set; }
		public Size DefaultTableInterval { get; set; }
		public Size DefaultTableSize { get; set; }
		public Size DiagramMinimumSize { get; set; }
		public DiagramMode DiagramMode { get; set; }
		public DiagramAction DoubleClickAction { get; set; }
		public bool DragBorderOnly { get; set; }
		public bool DrawHighQuality { get; set; }
		public bool MinimizeToIcon { get; set; }
		public bool ShowToolTips { get; set; }

		/// <summary>
		/// The control type a table added without one gets.
		/// </summary>
		[Browsable(false)]
		public Type DefaultTableControl
		{
			get { return m_defaultTableControl; }
			set { m_defaultTableControl = value; }
		}

		/// <summary>
		/// Zoom in percent; the boxes are scaled from their places at 100 percent.
		/// </summary>
		public int Zoom
		{
			get { return m_zoom; }
			set
			{
				int zoom = Math.Max(10, Math.Min(500, value));
				if (m_zoom == zoom)
					return;
				m_zoom = zoom;
				foreach (TableObject table in m_tables)
					table.Location = table.Location;
				foreach (SubQueryObject item in m_objects)
					item.Location = item.Location;
				RefreshView();
			}
		}

		[Browsable(false)]
		public bool IsLoadMode
		{
			get { return m_loadCount > 0; }
		}
		#endregion

		#region Load mode
		public void BeginLoad()
		{
			m_loadCount++;
		}

		/// <summary>
		/// Ends one BeginLoad; the last one puts the boxes added meanwhile on the drawing.
		/// </summary>
		public void EndLoad()
		{
			if (m_loadCount > 0)
				m_loadCount--;
			if (m_loadCount > 0)
				return;
			foreach (TableObject table in m_tables)
			{
				if (table.GetContainer().Parent != paintControl)
					addControl(table.GetContainer());
			}
			foreach (SubQueryObject item in m_objects)
			{
				if (item.GetContainer().Parent != paintControl)
					addControl(item.GetContainer());
			}
			RefreshView();
		}
		#endregion

		#region Layout
		/// <summary>
		/// The next free place for a table: right of the last one, or on a new row below when
		/// the row is full.
		/// </summary>
		public Point GetNextLocation(IList tables)
		{
			int x = DefaultTableInterval.Width;
			int y = DefaultTableInterval.Height;
			int rowBottom = y;
			int width = Math.Max(ClientSize.Width * 100 / m_zoom, DefaultTableSize.Width * 3);
			foreach (TableObject table in tables)
			{
				if (table.Location.IsEmpty)
					continue;
				Rectangle rect = new Rectangle(table.Location, table.Size);
				if (rect.Top >= y || rect.Right + DefaultTableInterval.Width > x)
				{
					if (rect.Top > y)
					{
						y = rect.Top;
						x = DefaultTableInterval.Width;
					}
					x = Math.Max(x, rect.Right + DefaultTableInterval.Width);
					rowBottom = Math.Max(rowBottom, rect.Bottom);
				}
			}
			if (x + DefaultTableSize.Width > width)
			{
				x = DefaultTableInterval.Width;
				y = rowBottom + DefaultTableInterval.Height;
			}
			return new Point(x, y);
		}

		/// <summary>
		/// The first place from the given one, moving right then down, where a box of the size
		/// overlaps no table and no other box.
		/// </summary>
		public Point GetLocation(Size size, Point start)
		{
			Point pt = start;
			for (int tries = 0; tries < 1000; tries++)
			{
				Rectangle rect = new Rectangle(pt, size);
				Rectangle hit = Rectangle.Empty;
				foreach (TableObject table in m_tables)
				{
					Rectangle r = new Rectangle(table.Location, table.Size);
					if (r.IntersectsWith(rect))
						hit = r;
				}
				foreach (SubQueryObject item in m_objects)
				{
					Rectangle r = new Rectangle(item.Location, item.Size);
					if (r.IntersectsWith(rect))
						hit = r;
				}
				if (hit.IsEmpty)
					return pt;
				pt = new Point(hit.Right + DefaultTableInterval.Width, pt.Y);
				if (pt.X + size.Width > Math.Max(ClientSize.Width * 100 / m_zoom, size.Width * 4))
					pt = new Point(start.X, hit.Bottom + DefaultTableInterval.Height);
			}
			return pt;
		}

		/// <summary>
		/// Lays the tables out again in rows, joined tables next to each other.
		/// </summary>
		public void AutoArrange()
		{
			List<TableObject> order = new List<TableObject>();
			foreach (TableObject table in m_tables)
			{
				if (!order.Contains(table))
					Visit(table, order);
			}
			ArrayList placed = new ArrayList();
			foreach (TableObject table in order)
			{
				table.Location = Point.Empty;
				table.Location = GetNextLocation(placed);
				placed.Add(table);
			}
			int y = 0;
			foreach (TableObject table in m_tables)
				y = Math.Max(y, table.Location.Y + table.Size.Height);
			foreach (SubQueryObject item in m_objects)
			{
				item.Location = Point.Empty;
				item.Location = GetLocation(item.Size, new Point(DefaultTableInterval.Width, y + DefaultTableInterval.Height));
			}
			RefreshView();
			OnObjectsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		private void Visit(TableObject table, List<TableObject> order)
		{
			order.Add(table);
			foreach (RelationObject relation in m_relations.GetTableRelations(table))
			{
				TableObject other = relation.Table1 == table ? relation.Table2 : relation.Table1;
				if (other != null && !order.Contains(other))
					Visit(other, order);
			}
		}

		/// <summary>
		/// Makes the surface big enough for every box and draws it again.
		/// </summary>
		public void RefreshView()
		{
			if (IsLoadMode)
				return;
			Size size = ClientSize;
			size.Width = Math.Max(size.Width, DiagramMinimumSize.Width * m_zoom / 100);
			size.Height = Math.Max(size.Height, DiagramMinimumSize.Height * m_zoom / 100);
			foreach (Control control in paintControl.Controls)
			{
				if (control.Visible)
				{
					size.Width = Math.Max(size.Width, control.Right + DefaultTableInterval.Width);
					size.Height = Math.Max(size.Height, control.Bottom + DefaultTableInterval.Height);
				}
			}
			if (paintControl.Size != size)
				paintControl.Size = size;
			paintControl.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (paintControl != null)
				RefreshView();
		}

		internal void addControl(Control control)
		{
			control.Font = new Font(Font.FontFamily, Math.Max(1f, Font.Size * m_zoom / 100));
			paintControl.Controls.Add(control);
			control.BringToFront();
		}

		internal void removeControl(Control control)
		{
			paintControl.Controls.Remove(control);
		}

		internal void clearControls()
		{
			paintControl.Controls.Clear();
		}

		/// <summary>
		/// A relation is drawn when both of its tables are on the diagram and shown.
		/// </summary>
		internal bool testVisible(RelationObject relation)
		{
			return relation.Table1 != null && relation.Table2 != null && m_tables.Contains(relation.Table1) && m_tables.Contains(relation.Table2);
		}

		/// <summary>
		/// Drops the selection of objects no longer on the diagram.
		/// </summary>
		internal void testActiveObject()
		{
			for (int i = m_selection.Count - 1; i >= 0; i--)
			{
				if (!IsOnDiagram(m_selection[i]))
					m_selection.RemoveAt(i);
			}
			if (m_activeObject != null && !IsOnDiagram(m_activeObject))
				m_activeObject = m_selection.Count > 0 ? m_selection[m_selection.Count - 1] : null;
		}

		private bool IsOnDiagram(object o)
		{
			return (o is TableObject && m_tables.Contains((TableObject)o)) || (o is RelationObject && m_relations.Contains((RelationObject)o)) || m_objects.Contains(o);
		}

		/// <summary>
		/// A picture of the whole diagram.
		/// </summary>
		public Bitmap GetDiagramImage()
		{
			Bitmap bmp = new Bitmap(Math.Max(1, paintControl.Width), Math.Max(1, paintControl.Height));
			paintControl.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
			return bmp;
		}
		#endregion

		#region Selection and actions
		internal bool IsSelected(object o)
		{
			return m_selection.Contains(o);
		}

		/// <summary>
		/// Makes the object the active one; with add (and multi-select allowed) it joins the
		/// selection instead of replacing it.
		/// </summary>
		internal void SelectObject(object o, bool add)
		{
			if (!(add && AllowMultiSelect))
				m_selection.Clear();
			if (o != null && !m_selection.Contains(o))
				m_selection.Add(o);
			m_activeObject = o;
			foreach (Control control in paintControl.Controls)
				control.Invalidate();
			paintControl.Invalidate();
		}

		public void OnShowPopup(ShowPopupEventArgs e)
		{
			if (ShowPopup != null)
				ShowPopup(this, e);
		}

		/// <summary>
		/// Shows the object's menu: the diagram's own menu for it, as the listeners leave it.
		/// </summary>
		internal bool ShowPopupFor(object o, Control control, Point location)
		{
			ShowPopupEventArgs args = new ShowPopupEventArgs(o);
			args.PopupMenu = getDefaultPopup(o);
			OnShowPopup(args);
			if (args.PopupMenu == null)
				return false;
			args.PopupMenu.Show(control, location);
			return true;
		}

		/// <summary>
		/// The diagram's own menu for an object: remove for tables and boxes; for relations
		/// remove, keeping all rows of either table, and properties.
		/// </summary>
		public ContextMenu getDefaultPopup(object o)
		{
			ContextMenu menu = new ContextMenu();
			RelationObject relation = o as RelationObject;
			if (relation != null)
			{
				menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Remove"), delegate { m_relations.Remove(relation); });
				menu.MenuItems.Add("-");
				MenuItem left = menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Select All Rows from {0}", relation.Table1), delegate { ToggleSide(relation, true); });
				MenuItem right = menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Select All Rows from {0}", relation.Table2), delegate { ToggleSide(relation, false); });
				left.Checked = relation.RelationType == RelationType.LeftJoin || relation.RelationType == RelationType.FullJoin;
				right.Checked = relation.RelationType == RelationType.RightJoin || relation.RelationType == RelationType.FullJoin;
				menu.MenuItems.Add("-");
				menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Properties..."), delegate { PerformAction(relation, DiagramAction.ShowProperties); });
			}
			else if (o is TableObject || o is SubQueryObject)
			{
				menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Properties..."), delegate { PerformAction(o, DiagramAction.ShowProperties); });
				menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Remove"), delegate { RemoveObject(o); });
			}
			else if (o is ColumnObject)
			{
				menu.MenuItems.Add(Util.Global.GetString(typeof(DiagramControl), "Add to Query"), delegate { OnColumnSelected(new CollectionChangeEventArgs(CollectionChangeAction.Add, o)); });
			}
			return menu;
		}

		/// <summary>
		/// Keeping all rows of one table turns an inner join into an outer join from that table,
		/// and an outer join from the other table into a full join; dropping it does the reverse.
		/// </summary>
		private static void ToggleSide(RelationObject relation, bool first)
		{
			bool left = relation.RelationType == RelationType.LeftJoin || relation.RelationType == RelationType.FullJoin;
			bool right = relation.RelationType == RelationType.RightJoin || relation.RelationType == RelationType.FullJoin;
			if (first)
				left = !left;
			else
				right = !right;
			relation.RelationType = left && right ? RelationType.FullJoin : left ? RelationType.LeftJoin : right ? RelationType.RightJoin : RelationType.InnerJoin;
		}

		/// <summary>
		/// Asks the listeners to show the object's properties; a box they leave alone is
		/// reported as a double click on the diagram.
		/// </summary>
		public void PerformAction(object o, DiagramAction action)
		{
			SelectObject(o, false);
			ShowPropertiesEventArgs args = new ShowPropertiesEventArgs(o);
			if (ShowProperties != null)
				ShowProperties(this, args);
			if (!args.Handled)
				OnDoubleClick(EventArgs.Empty);
		}

		private void RemoveObject(object o)
		{
			if (!AllowEdit || o == null)
				return;
			if (ConfirmDelete && MessageBox.Show(this, Util.Global.GetString(typeof(DiagramControl), "Remove {0}?", o), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			if (o is TableObject)
				m_tables.Remove((TableObject)o);
			else if (o is RelationObject)
				m_relations.Remove((RelationObject)o);
			else if (o is SubQueryObject)
				m_objects.Remove((SubQueryObject)o);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Delete && m_activeObject != null && !(ActiveControl is TextBoxBase))
			{
				RemoveObject(m_activeObject);
				return true;
			}
			if (keyData == Keys.F1 && ShowHelp != null)
			{
				ShowHelpEventArgs args = new ShowHelpEventArgs(m_activeObject, WindowType.Diagram);
				ShowHelp(this, args);
				if (args.Handled)
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Joins two columns of different tables: a line is added to the relation already joining
		/// the tables in this direction, or a new relation is made.
		/// </summary>
		internal void JoinColumns(ColumnObject column1, ColumnObject column2)
		{
			if (m_relations.Find(column1, column2) != null)
				return;
			foreach (RelationObject relation in m_relations.GetTableRelations(column1.Table))
			{
				if (relation.Table1 == column1.Table && relation.Table2 == column2.Table)
				{
					relation.AddColumns(column1, column2, RelationCondition.Equal);
					return;
				}
			}
			m_relations.Add(new RelationObject(column1.Table, column2.Table, new List<ColumnObject> { column1 }, new List<ColumnObject> { column2 }));
		}

		internal void OnObjectMoved(object o)
		{
			RefreshView();
			OnObjectsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, o));
		}
		#endregion

		#region Events
		public void OnTablesChanging(CollectionChangingEventArgs e)
		{
			if (TablesChanging != null)
				TablesChanging(this, e);
		}

		public void OnTablesChanged(CollectionChangeEventArgs e)
		{
			if (TablesChanged != null)
				TablesChanged(this, e);
		}

		public void OnRelationsChanging(CollectionChangingEventArgs e)
		{
			if (RelationsChanging != null)
				RelationsChanging(this, e);
		}

		public void OnRelationsChanged(CollectionChangeEventArgs e)
		{
			if (RelationsChanged != null)
				RelationsChanged(this, e);
		}

		public void OnObjectsChanging(CollectionChangingEventArgs e)
		{
			if (ObjectsChanging != null)
				ObjectsChanging(this, e);
		}

		public void OnObjectsChanged(CollectionChangeEventArgs e)
		{
			if (ObjectsChanged != null)
				ObjectsChanged(this, e);
		}

		public void OnColumnsChanging(CollectionChangingEventArgs e)
		{
			if (ColumnsChanging != null)
				ColumnsChanging(this, e);
		}

		public void OnColumnsChanged(CollectionChangeEventArgs e)
		{
			if (ColumnsChanged != null)
				ColumnsChanged(this, e);
		}

		public void OnColumnSelected(CollectionChangeEventArgs e)
		{
			if (ColumnSelected != null)
				ColumnSelected(this, e);
		}
		#endregion

		#region Xml
		public void WriteXml(XmlElement node)
		{
			XmlHelper.WriteInt32(node, "Zoom", m_zoom);
			XmlElement tables = XmlHelper.AddElement(node, "Tables");
			foreach (TableObject table in m_tables)
				table.WriteXml(XmlHelper.AddElement(tables, "Table"));
			XmlElement relations = XmlHelper.AddElement(node, "Relations");
			foreach (RelationObject relation in m_relations)
				relation.WriteXml(XmlHelper.AddElement(relations, "Relation"));
			XmlElement objects = XmlHelper.AddElement(node, "Objects");
			foreach (SubQueryObject item in m_objects)
				item.WriteXml(XmlHelper.AddElement(objects, "SubQuery"));
		}

		/// <summary>
		/// Replaces the diagram with the one written by WriteXml.
		/// </summary>
		public void ReadXml(XmlElement node)
		{
			BeginLoad();
			try
			{
				m_objects.Clear();
				m_tables.Clear();
				clearControls();
				m_selection.Clear();
				m_activeObject = null;
				if (XmlHelper.TestXmlElement(node, "Zoom"))
					m_zoom = XmlHelper.ReadInt32(node, "Zoom");
				Hashtable context = new Hashtable();
				foreach (XmlElement element in Children(node, "Tables", "Table"))
				{
					TableObject table = new TableObject(string.Empty);
					table.ReadXml(element, context);
					if (table.ManagedControl == null)
						table.ManagedControl = (ElementBaseControl)Activator.CreateInstance(table.SupportColumnsCategories ? typeof(Quest.Toad.ModelerDrawing.Controls.DefaultTableControlWithTreeView) : m_defaultTableControl);
					m_tables.innerAdd(table);
				}
				foreach (XmlElement element in Children(node, "Relations", "Relation"))
				{
					RelationObject relation = new RelationObject();
					relation.ReadXml(element);
					relation.RestoreLinks(context);
					if (relation.Table1 != null && relation.Table2 != null)
						m_relations.innerAdd(relation);
				}
				foreach (XmlElement element in Children(node, "Objects", "SubQuery"))
				{
					SubQueryObject item = new SubQueryObject();
					item.ReadXml(element, context);
					m_objects.innerAdd(item);
				}
			}
			finally
			{
				EndLoad();
			}
			foreach (TableObject table in m_tables)
				table.RefreshView();
		}

		private static IEnumerable<XmlElement> Children(XmlElement node, string listName, string itemName)
		{
			XmlElement list = node[listName];
			if (list == null)
				yield break;
			foreach (XmlNode child in list.ChildNodes)
			{
				if (child.Name == itemName)
					yield return (XmlElement)child;
			}
		}
		#endregion

		/// <summary>
		/// The drawing surface: paints the relation lines under the boxes, selects a relation
		/// clicked on, and passes its mouse, drag and click events on as the diagram's own.
		/// </summary>
		private sealed class Canvas : Panel
		{
			private readonly DiagramControl m_diagram;

			public Canvas(DiagramControl diagram)
			{
				m_diagram = diagram;
				DoubleBuffered = true;
				ResizeRedraw = true;
				Location = Point.Empty;
			}

			private RelationObject RelationAt(Point pt)
			{
				foreach (RelationObject relation in m_diagram.m_relations)
				{
					if (m_diagram.testVisible(relation) && relation.TestPoint(pt))
						return relation;
				}
				return null;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				if (m_diagram.m_tables.Count == 0 && m_diagram.BackgroundImage != null)
				{
					Image image = m_diagram.BackgroundImage;
					e.Graphics.DrawImage(image, (m_diagram.ClientSize.Width - image.Width) / 2, (m_diagram.ClientSize.Height - image.Height) / 2, image.Width, image.Height);
				}
				if (m_diagram.DrawHighQuality)
					e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				foreach (RelationObject relation in m_diagram.m_relations)
				{
					if (m_diagram.testVisible(relation))
						relation.Draw(e.Graphics, m_diagram.IsSelected(relation));
				}
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				Focus();
				RelationObject relation = RelationAt(e.Location);
				m_diagram.SelectObject(relation, false);
				if (relation != null && e.Button == MouseButtons.Right)
					m_diagram.ShowPopupFor(relation, this, e.Location);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (e.Button == MouseButtons.Right && m_diagram.m_activeObject == null)
				{
					if (!m_diagram.ShowPopupFor(m_diagram, this, e.Location))
						m_diagram.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + Left, e.Y + Top, e.Delta));
				}
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				RelationObject relation = m_diagram.ShowToolTips ? RelationAt(e.Location) : null;
				string text = relation == null ? string.Empty : relation.ToolTip ?? relation.ToString();
				if (m_diagram.m_toolTip.GetToolTip(this) != text)
					m_diagram.m_toolTip.SetToolTip(this, text);
			}

			protected override void OnClick(EventArgs e)
			{
				base.OnClick(e);
				m_diagram.OnClick(e);
			}

			protected override void OnDoubleClick(EventArgs e)
			{
				base.OnDoubleClick(e);
				RelationObject relation = m_diagram.m_activeObject as RelationObject;
				if (relation != null)
					m_diagram.PerformAction(relation, m_diagram.DoubleClickAction);
				else
					m_diagram.OnDoubleClick(e);
			}

			protected override void OnDragOver(DragEventArgs e)
			{
				base.OnDragOver(e);
				m_diagram.OnDragOver(e);
			}

			protected override void OnDragDrop(DragEventArgs e)
			{
				base.OnDragDrop(e);
				m_diagram.OnDragDrop(e);
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			paintControl.Enabled = Enabled;
		}

		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set
			{
				base.AllowDrop = value;
				if (paintControl != null)
					paintControl.AllowDrop = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
