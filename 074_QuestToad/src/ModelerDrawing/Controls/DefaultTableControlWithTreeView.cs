/*
 * A diagram table control that lists the table's columns in a checked tree instead of a flat list,
 * nesting each column under its category path. The constructor puts the tree in the base class's
 * columns slot, so the shared drag-and-drop and popup handling and the calls through
 * IColumnsObjectControl all reach it. Checking a node sets the column's Checked flag while the
 * container's view is locked. GetColumnTop reports where each column sits on screen, and every
 * expand or collapse refreshes the diagram so those positions are read again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// Table control for tables whose columns sit in categories: the columns are listed as a
	/// checked tree, one branch per category path.
	/// </summary>
	public sealed class DefaultTableControlWithTreeView : BaseERTableControl
	{
		private readonly ColumnTreeView m_tree;

		public DefaultTableControlWithTreeView()
		{
			m_tree = new ColumnTreeView();
			m_tree.Dock = DockStyle.Fill;
			m_tree.CheckBoxes = true;
			m_tree.BorderStyle = BorderStyle.None;
			m_tree.AfterCheck += new TreeViewEventHandler(m_tree_AfterCheck);
			// Node positions change when a branch opens or closes, so the diagram is redrawn to
			// move whatever it places by GetColumnTop.
			m_tree.AfterCollapse += delegate { if (Diagram != null) Diagram.RefreshView(); };
			m_tree.AfterExpand += delegate { if (Diagram != null) Diagram.RefreshView(); };
			Controls.Add(m_tree);
			DragDropEnable(m_tree);
			ColumnPopupEnable(m_tree);
			columns = m_tree;
		}

		protected override void AddColumns()
		{
			columns.Clear();
			foreach (ColumnObject column in Table.Columns)
			{
				// Each column starts at the root and walks down its category path.
				TreeNodeCollection nodes = m_tree.Nodes;
				if (column.Categories != null)
				{
					foreach (string category in column.Categories)
					{
						// Branches are added with the category as key, so the next column in the
						// same category finds this branch instead of a duplicate. For example,
						// categories {"Audit", "Dates"} place the column under Audit > Dates.
						TreeNode branch = nodes[category] ?? nodes.Add(category, category);
						nodes = branch.Nodes;
					}
				}
				nodes.Add(new ColumnTreeNode(column));
			}
		}

		/// <summary>
		/// The middle of the column's node, clamped to the tree; a column in a collapsed branch
		/// ends at its nearest visible branch.
		/// </summary>
		public override int GetColumnTop(ColumnObject column)
		{
			TreeNode node = m_tree.FindNode(column);
			// The walk stops at the first ancestor whose own parent is expanded. For example, a
			// column under a collapsed Audit branch reports Audit's position.
			while (node != null && node.Parent != null && !node.Parent.IsExpanded)
				node = node.Parent;
			if (node == null)
				return base.GetColumnTop(column);
			Rectangle rect = node.Bounds;
			// A node scrolled above the tree returns 0, and one below returns the tree height, so
			// positions never leave the control.
			if (rect.Y < 0)
				return 0;
			if (rect.Bottom > m_tree.Height)
				return m_tree.Height;
			return rect.Y + rect.Height / 2;
		}

		private void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			ColumnTreeNode node = e.Node as ColumnTreeNode;
			if (node == null || Table == null)
				return;
			// The view is locked while Checked changes, and the finally block unlocks it even if
			// setting the flag throws.
			Table.GetContainer().LockView = true;
			try
			{
				node.Column.Checked = node.Checked;
			}
			finally
			{
				Table.GetContainer().LockView = false;
			}
		}

		private sealed class ColumnTreeView : TreeView, IColumnsObjectControl
		{
			public TreeNode FindNode(ColumnObject column)
			{
				return FindNode(Nodes, column);
			}

			/// <summary>
			/// A depth-first search that returns the first node whose column is the same object, or
			/// null if none is.
			/// </summary>
			private static TreeNode FindNode(TreeNodeCollection nodes, ColumnObject column)
			{
				foreach (TreeNode node in nodes)
				{
					ColumnTreeNode columnNode = node as ColumnTreeNode;
					if (columnNode != null && columnNode.Column == column)
						return node;
					TreeNode found = FindNode(node.Nodes, column);
					if (found != null)
						return found;
				}
				return null;
			}

			public object GetColumnAtPoint(Point p)
			{
				// Clicks on category branches return null, because only column nodes carry a
				// column.
				ColumnTreeNode node = GetNodeAt(p) as ColumnTreeNode;
				return node == null ? null : node.Column;
			}

			public object GetActiveObject()
			{
				ColumnTreeNode node = SelectedNode as ColumnTreeNode;
				return node == null ? null : node.Column;
			}

			public void SetActiveObject(object column)
			{
				TreeNode node = FindNode(column as ColumnObject);
				if (node != null)
					SelectedNode = node;
			}

			public void BeginUpdateExt()
			{
				BeginUpdate();
			}

			public void EndUpdateExt()
			{
				EndUpdate();
			}

			public void Clear()
			{
				Nodes.Clear();
			}

			public void SetBorderStyle(BorderStyle style)
			{
				BorderStyle = style;
			}

			/// <summary>
			/// Only stores the value; nothing in the tree reads it.
			/// </summary>
			public bool Editable { get; set; }
		}
	}
}
