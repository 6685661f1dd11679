using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// One column of a diagram table: its name and alias, the check that puts it into the query,
	/// the sort, filter and grouping marks drawn beside it and the subqueries linked to it.
	/// </summary>
	public class ColumnObject : IDisposable
	{
		private Guid m_id = Guid.NewGuid();
		private TableObject m_table;
		private string m_name = string.Empty;
		private string m_alias = string.Empty;
		private bool m_checked;
		private SortOrder m_sort = SortOrder.None;
		private string m_filter = string.Empty;
		private bool m_grouped;
		private Hashtable m_attributes;
		private SubQueryObjectCollection m_subQueries;

		public ColumnObject()
		{
			m_subQueries = new SubQueryObjectCollection(this);
		}

		public ColumnObject(string name) : this()
		{
			m_name = name ?? string.Empty;
		}

		public Guid ID
		{
			get { return m_id; }
		}

		public TableObject Table
		{
			get { return m_table; }
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value ?? string.Empty; Changed(); }
		}

		public string Alias
		{
			get { return m_alias; }
			set { m_alias = value ?? string.Empty; Changed(); }
		}

		/// <summary>
		/// A checked column is part of the query; changing the check is reported through the
		/// diagram's ColumnsChanged event.
		/// </summary>
		public bool Checked
		{
			get { return m_checked; }
			set
			{
				if (m_checked != value)
				{
					m_checked = value;
					Changed();
				}
			}
		}

		public SortOrder Sort
		{
			get { return m_sort; }
			set { m_sort = value; Redraw(); }
		}

		public string Filter
		{
			get { return m_filter; }
			set { m_filter = value ?? string.Empty; Redraw(); }
		}

		public bool Grouped
		{
			get { return m_grouped; }
			set { m_grouped = value; Redraw(); }
		}

		public string[] Categories { get; set; }

		public Image Icon { get; set; }

		public FontStyle FontStyle { get; set; }

		public Color FontColor { get; set; }

		public string ToolTip { get; set; }

		public object Tag { get; set; }

		public XmlNode XmlNode { get; set; }

		public SubQueryObjectCollection SubQueries
		{
			get { return m_subQueries; }
		}

		public object GetAttribute(string name)
		{
			return m_attributes == null ? null : m_attributes[name];
		}

		public void SetAttribute(string name, object value)
		{
			if (m_attributes == null)
				m_attributes = new Hashtable();
			m_attributes[name] = value;
		}

		internal void setTable(TableObject table)
		{
			m_table = table;
		}

		/// <summary>
		/// A column change is offered to the diagram's listeners first; when one refuses, the
		/// change stays in the column but is not reported.
		/// </summary>
		private void Changed()
		{
			if (m_table == null || m_table.Diagram == null || m_table.Diagram.IsLoadMode)
			{
				Redraw();
				return;
			}
			CollectionChangingEventArgs args = new CollectionChangingEventArgs(CollectionChangeAction.Refresh, this);
			m_table.OnColumnsChanging(args);
			Redraw();
			if (!args.Cancel)
				m_table.OnColumnsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, this));
		}

		private void Redraw()
		{
			if (m_table != null)
				m_table.Update();
		}

		internal void WriteXml(XmlElement node)
		{
			XmlHelper.WriteGuid(node, "ID", m_id);
			XmlHelper.WriteString(node, "Name", m_name);
			XmlHelper.WriteString(node, "Alias", m_alias);
			XmlHelper.WriteBool(node, "Checked", m_checked);
			XmlHelper.WriteEnum(node, "Sort", m_sort);
			XmlHelper.WriteString(node, "Filter", m_filter);
			XmlHelper.WriteBool(node, "Grouped", m_grouped);
			XmlHelper.WriteEnum(node, "FontStyle", FontStyle);
			if (Categories != null)
				XmlHelper.WriteString(node, "Categories", string.Join("\n", Categories));
			if (ToolTip != null)
				XmlHelper.WriteString(node, "ToolTip", ToolTip);
			if (Tag is string)
				XmlHelper.WriteString(node, "Tag", (string)Tag);
		}

		internal void ReadXml(XmlElement node)
		{
			m_id = XmlHelper.ReadGuid(node, "ID");
			m_name = XmlHelper.ReadString(node, "Name");
			m_alias = XmlHelper.ReadString(node, "Alias");
			m_checked = XmlHelper.ReadBool(node, "Checked");
			m_sort = (SortOrder)XmlHelper.ReadEnum(node, "Sort", typeof(SortOrder));
			m_filter = XmlHelper.ReadString(node, "Filter");
			m_grouped = XmlHelper.ReadBool(node, "Grouped");
			FontStyle = (FontStyle)XmlHelper.ReadEnum(node, "FontStyle", typeof(FontStyle));
			if (XmlHelper.TestXmlElement(node, "Categories"))
				Categories = XmlHelper.ReadString(node, "Categories").Split('\n');
			if (XmlHelper.TestXmlElement(node, "ToolTip"))
				ToolTip = XmlHelper.ReadString(node, "ToolTip");
			if (XmlHelper.TestXmlElement(node, "Tag"))
				Tag = XmlHelper.ReadString(node, "Tag");
		}

		public void Dispose()
		{
			m_subQueries.Clear();
			m_table = null;
		}

		/// <summary>
		/// The alias when there is one, otherwise the name: the text the table lists.
		/// </summary>
		public override string ToString()
		{
			return string.IsNullOrEmpty(m_alias) ? m_name : m_alias;
		}
	}
}
