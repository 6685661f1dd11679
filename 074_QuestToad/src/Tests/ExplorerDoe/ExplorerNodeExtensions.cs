/*
 * Extension methods that let tests read, expand, search and focus tree-list nodes, with each UI
 * change run through AutoTester.InvokeAction.
 */
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Trl;

namespace Quest.Toad.Tests.ExplorerDoe
{
	static class ExplorerNodeExtensions
	{
		public static string Text(this TreeListNode node)
		{
			return node.GetDisplayText(0);
		}

		public static TreeListNode TryGetChild(this TreeListNode node, string text)
		{
			// The node is expanded first so its children are loaded. The method then returns the
			// first child whose first-column text matches exactly, or null if none does.
			node.ReadChildrenAndExpand();
			var result = node.Nodes.Cast<TreeListNode>().FirstOrDefault(listNode => listNode.Text() == text);
			return result;
		}

		public static void Focus(this TreeListNode node)
		{
			AutoTester.InvokeAction(
					() =>
						{
							node.TreeList.FocusedNode = node;
							node.TreeList.Selection.Clear();
							node.Selected = true;
							node.TreeList.Refresh();
						}
				);
		}

		public static void ReadChildrenAndExpand(this TreeListNode node)
		{
			AutoTester.InvokeAction(
					() =>
						{
							var trl = node.Tag as ITrl;
							// Children are read only for ITrlList tags; nodes with any other tag
							// are just expanded.
							if (trl is ITrlList)
								((ITrlList)trl).GetTrls();
							node.Expanded = true;
						}
				);
		}
	}

}
