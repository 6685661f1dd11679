/*
 * Holds the data of one diagram table in plain fields and shows it through a frame, an
 * ElementContainerControl made on first use that hosts the column-list control. Setters update the
 * field and then, if the frame exists, move or repaint it and refresh the diagram. Outside load
 * mode, column changes are passed on to the diagram's column events. Saving writes the table, its
 * columns and the type name of the column-list control. Loading rebuilds them and registers the
 * table and each column by ID in a shared context, so relations and subqueries can find them
 * later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// One table of a diagram: its name, alias and columns, and the control that shows it. The
	/// location and size are kept at 100 percent zoom; the frame on the diagram is scaled.
	/// </summary>
	public class TableObject : IDisposable
	{
		/// <summary>
		/// Replaced by the saved value in ReadXml; relations and subqueries refer to the table and
		/// its columns by these IDs.
		/// </summary>
		private Guid m_id = Guid.NewGuid();
		private string m_name = string.Empty;
		private string m_alias = string.Empty;
		private DiagramControl m_diagram;
		private ColumnObjectCollection m_columns;
		private ElementBaseControl m_control;
		private ElementContainerControl m_container;
		private Point m_location = Point.Empty;
		private Size m_size = new Size(150, 150);
		private Image m_icon;
		private BorderStyle m_borderStyle = BorderStyle.FixedSingle;

		public TableObject(string name)
		{
			m_name = name ?? string.Empty;
			m_columns = new ColumnObjectCollection(this);
		}

		public TableObject(string name, ColumnObject[] columns) : this(name)
		{
			// Columns given here are added through innerAdd, without column events.
			foreach (ColumnObject column in columns)
			{
				m_columns.innerAdd(column);
			}
		}

		public Guid ID
		{
			get { return m_id; }
		}

		public string Name
		{
			get { return m_name; }
			// Name, Alias, Icon and BorderStyle repaint through Update; Location and Size only
			// move the frame.
			set { m_name = value ?? string.Empty; Update(); }
		}

		public string Alias
		{
			get { return m_alias; }
			set { m_alias = value ?? string.Empty; Update(); }
		}

		public string SynonymName { get; set; }

		public string ToolTip { get; set; }

		public object Tag { get; set; }

		public XmlNode XmlNode { get; set; }

		public bool NeedsRefresh { get; set; }

		public bool SupportColumnsCategories { get; set; }

		public ColumnObjectCollection Columns
		{
			get { return m_columns; }
		}

		public DiagramControl Diagram
		{
			get { return m_diagram; }
		}

		public Image Icon
		{
			get { return m_icon; }
			set { m_icon = value; Update(); }
		}

		public BorderStyle BorderStyle
		{
			get { return m_borderStyle; }
			set { m_borderStyle = value; Update(); }
		}

		public Point Location
		{
			get { return m_location; }
			set
			{
				m_location = value;
				if (m_container != null)
					m_container.PlaceAt(value, m_size);
			}
		}

		public Size Size
		{
			get { return m_size; }
			set
			{
				m_size = value;
				if (m_container != null)
					m_container.PlaceAt(m_location, value);
			}
		}

		/// <summary>
		/// The control that lists the columns; the diagram picks one when the table is added
		/// without one.
		/// </summary>
		public ElementBaseControl ManagedControl
		{
			get { return m_control; }
			set
			{
				// SetTable binds the control to this table, and an existing frame takes it as its
				// content. Setting null only clears the field and leaves the frame's content as it
				// was.
				m_control = value;
				if (m_control != null)
				{
					m_control.SetTable(this);
					if (m_container != null)
						m_container.SetContent(m_control);
				}
			}
		}

		public ColumnObject ActiveColumn
		{
			// Null while no control is set.
			get { return m_control == null ? null : m_control.ActiveColumn; }
		}

		/// <summary>
		/// The frame that shows the table on the diagram, made on first use.
		/// </summary>
		public ElementContainerControl GetContainer()
		{
			if (m_container == null)
			{
				m_container = new ElementContainerControl(this);
				// The frame starts with whatever control has been set so far, possibly none, and
				// with the stored location and size.
				m_container.SetContent(m_control);
				m_container.PlaceAt(m_location, m_size);
			}
			return m_container;
		}

		public void BringToFront()
		{
			if (m_container != null)
				m_container.BringToFront();
		}

		public List<RelationObject> GetRelations()
		{
			// Off a diagram there are no relations, so a new empty list is returned.
			if (m_diagram == null)
				return new List<RelationObject>();
			return m_diagram.Relations.GetTableRelations(this);
		}

		public void SetDiagram(DiagramControl diagram)
		{
			m_diagram = diagram;
			// The frame is placed again with the stored values once the diagram changes.
			if (m_container != null)
				m_container.PlaceAt(m_location, m_size);
		}

		internal void OnColumnsChanging(CollectionChangingEventArgs e)
		{
			// Column events reach the diagram only while it is set and not loading.
			if (m_diagram != null && !m_diagram.IsLoadMode)
				m_diagram.OnColumnsChanging(e);
		}

		internal void OnColumnsChanged(CollectionChangeEventArgs e)
		{
			if (m_diagram != null && !m_diagram.IsLoadMode)
				m_diagram.OnColumnsChanged(e);
		}

		/// <summary>
		/// Redraws the table and the diagram's lines after a change of the table or its columns.
		/// </summary>
		public void Update()
		{
			// Does nothing before the frame exists. The frame and its children are repainted, but
			// the diagram, with its lines, is refreshed only when the frame's LockView is off.
			if (m_container != null)
			{
				m_container.Invalidate(true);
				if (m_diagram != null && !m_container.LockView)
					m_diagram.RefreshView();
			}
		}

		/// <summary>
		/// Fills the column list again from the columns.
		/// </summary>
		public void RefreshView()
		{
			// The control refills first, then Update repaints.
			if (m_control != null)
				m_control.RefreshView();
			Update();
		}

		internal void WriteXml(XmlElement node)
		{
			XmlHelper.WriteGuid(node, "ID", m_id);
			XmlHelper.WriteString(node, "Name", m_name);
			XmlHelper.WriteString(node, "Alias", m_alias);
			XmlHelper.WriteInt32(node, "X", m_location.X);
			XmlHelper.WriteInt32(node, "Y", m_location.Y);
			XmlHelper.WriteInt32(node, "Width", m_size.Width);
			XmlHelper.WriteInt32(node, "Height", m_size.Height);
			XmlHelper.WriteBool(node, "SupportColumnsCategories", SupportColumnsCategories);
			if (ToolTip != null)
				XmlHelper.WriteString(node, "ToolTip", ToolTip);
			// The control is saved by its full type name so ReadXml can recreate it; Icon,
			// BorderStyle and SynonymName are not written.
			if (m_control != null)
				XmlHelper.WriteString(node, "Control", m_control.GetType().FullName);
			foreach (ColumnObject column in m_columns)
			{
				column.WriteXml(XmlHelper.AddElement(node, "Column"));
			}
		}

		internal void ReadXml(XmlElement node, System.Collections.Hashtable context)
		{
			// Fields are set directly, so Update does not run while loading.
			m_id = XmlHelper.ReadGuid(node, "ID");
			m_name = XmlHelper.ReadString(node, "Name");
			m_alias = XmlHelper.ReadString(node, "Alias");
			m_location = new Point(XmlHelper.ReadInt32(node, "X"), XmlHelper.ReadInt32(node, "Y"));
			m_size = new Size(XmlHelper.ReadInt32(node, "Width"), XmlHelper.ReadInt32(node, "Height"));
			SupportColumnsCategories = XmlHelper.ReadBool(node, "SupportColumnsCategories");
			if (XmlHelper.TestXmlElement(node, "ToolTip"))
				ToolTip = XmlHelper.ReadString(node, "ToolTip");
			if (XmlHelper.TestXmlElement(node, "Control"))
			{
				// The type is looked up only in this assembly and must derive from
				// ElementBaseControl; an unknown name gives null and no control. An accepted type
				// is created through its parameterless constructor.
				Type type = typeof(TableObject).Assembly.GetType(XmlHelper.ReadString(node, "Control"));
				if (type != null && typeof(ElementBaseControl).IsAssignableFrom(type))
					ManagedControl = (ElementBaseControl)Activator.CreateInstance(type);
			}
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "Column")
				{
					ColumnObject column = new ColumnObject();
					column.ReadXml((XmlElement)child);
					m_columns.innerAdd(column);
					// Each column, and then the table, is registered by ID for
					// RelationObject.RestoreLinks and SubQueryObject.ReadXml.
					context[column.ID] = column;
				}
			}
			context[m_id] = this;
		}

		public void Dispose()
		{
			if (m_container != null)
			{
				m_container.Dispose();
				m_container = null;
			}
			m_diagram = null;
		}

		public override string ToString()
		{
			// The alias wins when it is set: a table named EMP with alias e shows as e.
			return string.IsNullOrEmpty(m_alias) ? m_name : m_alias;
		}
	}
}
