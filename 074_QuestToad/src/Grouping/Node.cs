using System;
using System.Collections.Generic;

using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// A node of the connection tree: a group (folder) or a connection. Each node carries the
	/// options of its provider; a group's path is the names of the groups from the provider's
	/// group down to it, joined by "\".
	/// </summary>
	public abstract class Node {
		private Node parent;
		private readonly List<Node> children = new List<Node>();

		public abstract string Name { get; set; }

		public abstract bool IsGroup { get; }

		public abstract ConnectMediator ConnectOptions { get; }

		public Node Parent {
			get { return parent; }
		}

		public int ChildCount {
			get { return children.Count; }
		}

		public Node Child(int index) {
			return children[index];
		}

		/// <summary>
		/// The path of the group that holds this node; null for the provider groups.
		/// </summary>
		public virtual string GroupPath {
			get { return parent == null ? null : parent.GroupPathFull; }
		}

		/// <summary>
		/// The path of this node: the group path with this node's name added (a connection's tells
		/// it from the others of its group).
		/// </summary>
		public string GroupPathFull {
			get {
				if (parent == null)
					return null;
				string path = GroupPath;
				return path == null ? Name : path + "\\" + Name;
			}
		}

		/// <summary>
		/// Appends a node, taking it from its former parent.
		/// </summary>
		public void Add(Node node) {
			Insert(node, children.Count);
		}

		public void Insert(Node node, int index) {
			for (Node above = this; above != null; above = above.parent)
				if (above == node)
					throw new ArgumentException("A node cannot go under itself.", "node");
			if (node.parent != null) {
				int oldIndex = node.parent.children.IndexOf(node);
				node.parent.children.RemoveAt(oldIndex);
				if (node.parent == this && oldIndex < index)
					--index;
			}
			children.Insert(Math.Min(index, children.Count), node);
			node.parent = this;
			node.UpdateGroupPath();
		}

		public void Remove(Node node) {
			if (children.Remove(node))
				node.parent = null;
		}

		protected IEnumerable<Node> Children {
			get { return children; }
		}

		/// <summary>
		/// Keeps the options' group path on the node's place in the tree, so that the tree saves
		/// and reloads as shown.
		/// </summary>
		protected void UpdateGroupPath() {
			if (ConnectOptions != null)
				ConnectOptions.GroupPath = IsGroup ? GroupPathFull : GroupPath;
			foreach (Node child in children)
				child.UpdateGroupPath();
		}

		public override string ToString() {
			return Name;
		}
	}
}
