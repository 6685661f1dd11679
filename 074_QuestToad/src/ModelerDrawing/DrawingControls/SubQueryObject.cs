/*
 * Holds one text box of the diagram in plain fields, and builds its frame only when asked: a
 * read-only multiline TextBox inside an ElementContainerControl. Setters write the field first and
 * pass the change to the frame when it exists, so the object works both before and after it is
 * shown. The box may belong to a column's subquery list through LinkColumn. Saving writes that
 * column's ID, and loading finds the column again among the loaded objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// A text box on the diagram: a subquery linked to one column, or a free clause such as the
	/// global WHERE. The location and size are kept at 100 percent zoom.
	/// </summary>
	public class SubQueryObject : IDisposable
	{
		private string m_name = string.Empty;
		private string m_text = string.Empty;
		private bool m_visible = true;
		private Point m_location = Point.Empty;
		/// <summary>
		/// Default size before any is set or read.
		/// </summary>
		private Size m_size = new Size(160, 80);
		private DiagramControl m_diagram;
		/// <summary>
		/// Null until GetContainer runs, and null again after Dispose.
		/// </summary>
		private ElementContainerControl m_container;
		private TextBox m_textBox;

		public SubQueryObject()
		{
		}

		public SubQueryObject(string name)
		{
			m_name = name ?? string.Empty;
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value ?? string.Empty; Redraw(); }
		}

		/// <summary>
		/// The clause text shown in the box.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			// Only the text box is updated; no diagram refresh is asked for.
			set
			{
				m_text = value ?? string.Empty;
				if (m_textBox != null)
					m_textBox.Text = m_text;
			}
		}

		public string ToolTip { get; set; }

		public object Tag { get; set; }

		/// <summary>
		/// Set by the column's subquery list and by ReadXml.
		/// </summary>
		public ColumnObject LinkColumn { get; internal set; }

		public DiagramControl Diagram
		{
			get { return m_diagram; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set
			{
				m_visible = value;
				if (m_container != null)
					m_container.Visible = value;
				Redraw();
			}
		}

		public Point Location
		{
			get { return m_location; }
			set
			{
				// Location and Size only re-place the frame and do not refresh the diagram.
				m_location = value;
				if (m_container != null)
					m_container.PlaceAt(m_location, m_size);
			}
		}

		public Size Size
		{
			get { return m_size; }
			set
			{
				m_size = value;
				if (m_container != null)
					m_container.PlaceAt(m_location, m_size);
			}
		}

		internal void SetDiagram(DiagramControl diagram)
		{
			m_diagram = diagram;
		}

		internal ElementContainerControl GetContainer()
		{
			// Built once, copying the current text, visibility, location and size; later changes
			// reach it through the setters.
			if (m_container == null)
			{
				m_textBox = new TextBox();
				m_textBox.Multiline = true;
				m_textBox.ReadOnly = true;
				m_textBox.BorderStyle = BorderStyle.None;
				m_textBox.Text = m_text;
				m_container = new ElementContainerControl(this);
				m_container.SetContent(m_textBox);
				m_container.Visible = m_visible;
				m_container.PlaceAt(m_location, m_size);
				// Double clicks and mouse presses land on the text box, a child control, so they
				// are passed on to the frame here.
				m_textBox.DoubleClick += delegate { m_container.OnContentDoubleClick(); };
				m_textBox.MouseDown += delegate(object sender, MouseEventArgs e) { m_container.OnContentMouseDown(e); };
			}
			return m_container;
		}

		private void Redraw()
		{
			if (m_container != null)
				m_container.Invalidate();
			if (m_diagram != null && !m_diagram.IsLoadMode)
				m_diagram.RefreshView();
		}

		internal void WriteXml(XmlElement node)
		{
			XmlHelper.WriteString(node, "Name", m_name);
			XmlHelper.WriteString(node, "Text", m_text);
			XmlHelper.WriteBool(node, "Visible", m_visible);
			XmlHelper.WriteInt32(node, "X", m_location.X);
			XmlHelper.WriteInt32(node, "Y", m_location.Y);
			XmlHelper.WriteInt32(node, "Width", m_size.Width);
			XmlHelper.WriteInt32(node, "Height", m_size.Height);
			// The column is saved by its ID; a box with no column writes no element.
			if (LinkColumn != null)
				XmlHelper.WriteGuid(node, "LinkColumn", LinkColumn.ID);
		}

		/// <summary>
		/// Reads the box and links it back to its column through the loaded objects.
		/// </summary>
		internal void ReadXml(XmlElement node, System.Collections.Hashtable context)
		{
			// Fields are set directly, so nothing is redrawn while loading.
			m_name = XmlHelper.ReadString(node, "Name");
			m_text = XmlHelper.ReadString(node, "Text");
			m_visible = XmlHelper.ReadBool(node, "Visible");
			m_location = new Point(XmlHelper.ReadInt32(node, "X"), XmlHelper.ReadInt32(node, "Y"));
			m_size = new Size(XmlHelper.ReadInt32(node, "Width"), XmlHelper.ReadInt32(node, "Height"));
			if (XmlHelper.TestXmlElement(node, "LinkColumn"))
			{
				// The column must already be in the context, and an unknown ID leaves the box
				// unlinked. innerAdd lists the box in the column without putting it on a diagram.
				ColumnObject column = context[XmlHelper.ReadGuid(node, "LinkColumn")] as ColumnObject;
				if (column != null)
				{
					LinkColumn = column;
					column.SubQueries.innerAdd(this);
				}
			}
		}

		public void Dispose()
		{
			// A second call finds nothing to dispose, and a later GetContainer builds a new frame.
			if (m_container != null)
			{
				m_container.Dispose();
				m_container = null;
				m_textBox = null;
			}
			m_diagram = null;
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
