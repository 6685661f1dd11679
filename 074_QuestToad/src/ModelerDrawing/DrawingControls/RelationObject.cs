/*
 * Models one join of the diagram and keeps three parallel lists in step: for each index i,
 * Columns1[i] from Table1 and Columns2[i] from Table2 are joined by Lines[i]. Changes to the pairs
 * or to the join type are reported to the owning diagram as a Refresh of this relation, unless the
 * diagram is loading; changes that only affect display just redraw. Loading takes two steps:
 * ReadXml keeps the table IDs and reads the lines, then RestoreLinks resolves the tables and
 * columns from the loaded objects and fills the column lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// A join between two diagram tables: one line per pair of joined columns, Columns1 from
	/// Table1 and Columns2 from Table2 at the same positions. A left join keeps every row of
	/// Table1, a right join every row of Table2.
	/// </summary>
	public class RelationObject : IDisposable
	{
		/// <summary>
		/// Kept across saves: ReadXml replaces this new value with the saved one.
		/// </summary>
		private Guid m_id = Guid.NewGuid();
		private DiagramControl m_diagram;
		private TableObject m_table1;
		private TableObject m_table2;
		/// <summary>
		/// Table IDs read by ReadXml and resolved into m_table1 and m_table2 by RestoreLinks.
		/// </summary>
		private Guid m_gtable1;
		private Guid m_gtable2;
		private readonly List<ColumnObject> m_columns1 = new List<ColumnObject>();
		private readonly List<ColumnObject> m_columns2 = new List<ColumnObject>();
		private readonly List<RelationLineObject> m_lines = new List<RelationLineObject>();
		private RelationType m_relationType = RelationType.InnerJoin;
		private string m_alias = string.Empty;
		private int m_lineWidth = 3;

		/// <summary>
		/// Used by loading; the tables and lines come from ReadXml and RestoreLinks.
		/// </summary>
		internal RelationObject()
		{
		}

		public RelationObject(TableObject table1, TableObject table2, IList<ColumnObject> columns1, IList<ColumnObject> columns2)
		{
			m_table1 = table1;
			m_table2 = table2;
			ShowJoin = true;
			// Pairs columns by position up to the shorter list: 3 and 2 columns give 2 lines, and
			// the third column is ignored. No diagram is set yet, so AddColumns raises nothing
			// here.
			for (int i = 0; i < columns1.Count && i < columns2.Count; i++)
			{
				AddColumns(columns1[i], columns2[i], RelationCondition.Equal);
			}
		}

		public TableObject Table1
		{
			get { return m_table1; }
		}

		public TableObject Table2
		{
			get { return m_table2; }
		}

		public List<ColumnObject> Columns1
		{
			get { return m_columns1; }
		}

		public List<ColumnObject> Columns2
		{
			get { return m_columns2; }
		}

		public List<RelationLineObject> Lines
		{
			get { return m_lines; }
		}

		/// <summary>
		/// Counts the lines, which matches the column lists as long as all three are kept in step.
		/// </summary>
		public int ColumnCount
		{
			get { return m_lines.Count; }
		}

		public DiagramControl Diagram
		{
			get { return m_diagram; }
		}

		public string Name { get; set; }

		public string Alias
		{
			get { return m_alias; }
			set { m_alias = value ?? string.Empty; Redraw(); }
		}

		public string ToolTip { get; set; }

		public object Tag { get; set; }

		public XmlNode XmlNode { get; set; }

		public bool ShowCaption { get; set; }

		public bool ShowJoin { get; set; }

		public int LineWidth
		{
			get { return m_lineWidth; }
			set
			{
				// The width is pushed into every existing line, followed by one redraw.
				m_lineWidth = value;
				foreach (RelationLineObject line in m_lines)
					line.m_lineWidth = value;
				Redraw();
			}
		}

		/// <summary>
		/// Changing the join type is reported through the diagram's RelationsChanged event, so
		/// the query is built again.
		/// </summary>
		public RelationType RelationType
		{
			get { return m_relationType; }
			set
			{
				// Setting the same type again raises nothing.
				if (m_relationType != value)
				{
					m_relationType = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// The three lists grow together, keeping index i aligned; the same pair may be added
		/// twice.
		/// </summary>
		public RelationLineObject AddColumns(ColumnObject column1, ColumnObject column2, RelationCondition condition)
		{
			RelationLineObject line = new RelationLineObject(this, column1, column2, condition);
			m_columns1.Add(column1);
			m_columns2.Add(column2);
			m_lines.Add(line);
			Changed();
			return line;
		}

		public void RemoveColumns(ColumnObject column1, ColumnObject column2)
		{
			// Walks backward so that RemoveAt does not skip the entry sliding into place. Every
			// line with this pair in this direction is removed, and Changed is raised even when
			// none matched.
			for (int i = m_lines.Count - 1; i >= 0; i--)
			{
				if (m_lines[i].Column1 == column1 && m_lines[i].Column2 == column2)
				{
					m_lines.RemoveAt(i);
					m_columns1.RemoveAt(i);
					m_columns2.RemoveAt(i);
				}
			}
			Changed();
		}

		internal void SetDiagram(DiagramControl diagram)
		{
			m_diagram = diagram;
		}

		/// <summary>
		/// True when both columns of the pair are the ends of one of the lines, in either order.
		/// </summary>
		internal bool Joins(ColumnObject column1, ColumnObject column2)
		{
			foreach (RelationLineObject line in m_lines)
			{
				if ((line.Column1 == column1 && line.Column2 == column2) || (line.Column1 == column2 && line.Column2 == column1))
					return true;
			}
			return false;
		}

		internal void Draw(Graphics g, bool active)
		{
			// A relation whose tables were not resolved draws nothing.
			if (m_table1 == null || m_table2 == null)
				return;
			foreach (RelationLineObject line in m_lines)
				line.drawLine(g, active);
		}

		internal bool TestPoint(Point pt)
		{
			foreach (RelationLineObject line in m_lines)
			{
				if (line.testPoint(pt))
					return true;
			}
			return false;
		}

		private void Changed()
		{
			// Silent while off a diagram or while the diagram loads.
			if (m_diagram != null && !m_diagram.IsLoadMode)
			{
				m_diagram.OnRelationsChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, this));
				m_diagram.RefreshView();
			}
		}

		private void Redraw()
		{
			if (m_diagram != null && !m_diagram.IsLoadMode)
				m_diagram.RefreshView();
		}

		internal void WriteXml(XmlElement node)
		{
			XmlHelper.WriteGuid(node, "ID", m_id);
			// Both tables must be set, since their IDs are written.
			XmlHelper.WriteGuid(node, "Table1", m_table1.ID);
			XmlHelper.WriteGuid(node, "Table2", m_table2.ID);
			XmlHelper.WriteEnum(node, "RelationType", m_relationType);
			XmlHelper.WriteString(node, "Alias", m_alias);
			if (Name != null)
				XmlHelper.WriteString(node, "Name", Name);
			if (ToolTip != null)
				XmlHelper.WriteString(node, "ToolTip", ToolTip);
			XmlHelper.WriteBool(node, "ShowCaption", ShowCaption);
			XmlHelper.WriteBool(node, "ShowJoin", ShowJoin);
			XmlHelper.WriteInt32(node, "LineWidth", m_lineWidth);
			foreach (RelationLineObject line in m_lines)
			{
				line.WriteXml(XmlHelper.AddElement(node, "Line"));
			}
		}

		internal void ReadXml(XmlElement node)
		{
			// Fields are assigned directly, so no Changed or Redraw runs during loading. Missing
			// elements read as empty, false or zero; for example, no LineWidth element gives a
			// width of 0.
			m_id = XmlHelper.ReadGuid(node, "ID");
			m_gtable1 = XmlHelper.ReadGuid(node, "Table1");
			m_gtable2 = XmlHelper.ReadGuid(node, "Table2");
			m_relationType = (RelationType)XmlHelper.ReadEnum(node, "RelationType", typeof(RelationType));
			m_alias = XmlHelper.ReadString(node, "Alias");
			// Name and ToolTip stay null when they were not saved.
			if (XmlHelper.TestXmlElement(node, "Name"))
				Name = XmlHelper.ReadString(node, "Name");
			if (XmlHelper.TestXmlElement(node, "ToolTip"))
				ToolTip = XmlHelper.ReadString(node, "ToolTip");
			ShowCaption = XmlHelper.ReadBool(node, "ShowCaption");
			ShowJoin = XmlHelper.ReadBool(node, "ShowJoin");
			m_lineWidth = XmlHelper.ReadInt32(node, "LineWidth");
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == "Line")
				{
					// Lines are added here, but Columns1 and Columns2 stay empty until
					// RestoreLinks.
					RelationLineObject line = new RelationLineObject();
					line.setRelation(this);
					line.ReadXml((XmlElement)child);
					m_lines.Add(line);
				}
			}
		}

		/// <summary>
		/// Links the tables and the lines' columns read by ReadXml to the loaded objects.
		/// </summary>
		internal void RestoreLinks(Hashtable context)
		{
			// The context maps saved IDs to the loaded tables and columns, and an ID not found in
			// it gives null. Run this once after ReadXml and after all tables are read, since each
			// call appends to the column lists.
			m_table1 = context[m_gtable1] as TableObject;
			m_table2 = context[m_gtable2] as TableObject;
			foreach (RelationLineObject line in m_lines)
			{
				line.RestoreLinks(context);
				m_columns1.Add(line.Column1);
				m_columns2.Add(line.Column2);
			}
		}

		public void Dispose()
		{
			// Only drops the diagram, so later changes redraw and report nothing.
			m_diagram = null;
		}

		public override string ToString()
		{
			// Without a Name, tables named EMP and DEPT, the second with alias d, show as "EMP -
			// d".
			return string.IsNullOrEmpty(Name) ? string.Format("{0} - {1}", m_table1, m_table2) : Name;
		}
	}
}
