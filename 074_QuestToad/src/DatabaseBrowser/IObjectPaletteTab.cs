using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.TreeList;

namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// A left-pane tab of the database browser that is not a list of database objects (an
	/// object list, the script folders of version control...): it fills the tree, shows the
	/// details of its nodes and tells when it changed.
	/// </summary>
	public interface IObjectPaletteTab
	{
		event PaletteTabUpdateEventHandler Updated;

		void InitializeObjectPalette(ObjectPaletteControl control, ToadTreeList treeList);

		ObjectPaletteTabType GetTabType(BrowserSettings.LeftPaneType type);

		string GetTabCaption(ObjectPaletteTabType type);

		int GetImageIndex(ObjectPaletteTabType type);

		void CreateNodes(TreeListNode parentNode, ObjectPaletteTabType type, BrowserSettings.LeftPaneType paneType, string schema);

		Control Show(TreeListNode node, Control previous);

		/// <summary>Runs the node's default action; false to leave it to the browser.</summary>
		bool DefaultAction(TreeListNode node, bool hasDov);

		string ViewerCaption(TreeListNode node);
	}
}
