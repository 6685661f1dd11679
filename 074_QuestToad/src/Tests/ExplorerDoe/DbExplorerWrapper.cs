/*
 * Test helper that finds the explorer's object palette on the UI thread and takes its popup menu
 * and tree list by reflection. It then walks that tree from Schemas to the schema, the type's
 * collection and finally the object. If the schema is missing, the schema list is refreshed once
 * before the helper gives up.
 */
using System;
using System.Reflection;
using System.Threading;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

using Quest.Toad.Trl;
using System.Windows.Forms;

namespace Quest.Toad.Tests.ExplorerDoe
{
	partial class DbExplorerWrapper
	{
		public PopupMenu popupMenu { get; private set; }
		public ToadTreeList treeList { get; private set; }
		public ObjectPaletteControl objectPaletteControl { get; private set; }
		public DbExplorerWrapper()
		{
			GetTreeList();
		}

		private void GetTreeList()
		{
			if (Global.MainForm.InvokeRequired)
			{
				// Invoke blocks until the call on the UI thread finishes, so the properties are
				// set by the time the constructor returns. The re-entered call then takes the else
				// branch.
				Global.MainForm.Invoke(new Action(GetTreeList));
			}
			else
			{
				var documentForm = Global.MainForm.ActiveDocument as DatabaseBrowserForm;
				// When the active document is not a database browser, the active palette is used
				// and focused instead. With no palette open, the wrapper cannot be built.
				if (documentForm == null)
				{
					objectPaletteControl = ObjectPaletteControl.ActivePalette;
					if (objectPaletteControl == null)
						throw new InvalidOperationException("Explorer must be opened.");
					Global.MainForm.CurrentControl = objectPaletteControl;
					objectPaletteControl.Focus();
				}
				else
				{
					objectPaletteControl = documentForm.ObjectPalette;
				}


				// leftList is a field read by name, and its PopupMenu and List properties are also
				// read by reflection. Renaming any of these breaks the lookup only at run time.
				object leftList = AutoTester.GetFieldValue<object>(objectPaletteControl, "leftList");
				popupMenu = (PopupMenu)leftList.GetType().GetProperty("PopupMenu", BindingFlags.Instance | BindingFlags.Public).GetValue(leftList, null);
				treeList = (ToadTreeList)leftList.GetType().GetProperty("List", BindingFlags.Instance | BindingFlags.Public).GetValue(leftList, null);
			}
		}

		private TreeListNode FocusSchemasNode()
		{
			var schemasNode = treeList.Nodes[0];
			if (schemasNode.GetDisplayText(0) != "Schemas")
				throw new ApplicationException("Cannot find \"Schemas\" node");

			schemasNode.ReadChildrenAndExpand();
			schemasNode.Focus();
			return schemasNode;
		}

		public TreeListNode FocusNode(string type, string schema, string name)
		{
			TreeListNode schemasNode = FocusSchemasNode();
			var schemaNode = schemasNode.TryGetChild(schema);
			if (schemaNode == null)
			{
				RefreshSchemasNode();
				// The pause gives the refreshed node time to load before the second lookup.
				Thread.Sleep(3000);
				schemasNode = FocusSchemasNode();
				schemaNode = schemasNode.TryGetChild(schema);
				if (schemaNode == null)
					throw new ApplicationException("Cannot find schema " + schema);
			}

			// GetCollectionName accepts only TABLE, which it maps to the Tables node. Any other
			// type throws NotSupportedException.
			var collectionNode = schemaNode.TryGetChild(GetCollectionName(type));
			var objectNode = collectionNode.TryGetChild(name);
			if (objectNode == null)
				throw new ApplicationException("Cannot find " + type + " " + name);
			System.Threading.Thread.Sleep(300);
			treeList.FocusedNode = objectNode;
			treeList.Selection.Clear();
			treeList.Selection.Add(objectNode);
			return objectNode;
		}

		/// <summary>Reads the schemas again: the node is collapsed and its children read anew.</summary>
		private void RefreshSchemasNode()
		{
			TreeListNode schemasNode = treeList.Nodes[0];
			AutoTester.InvokeAction(() => schemasNode.Expanded = false);
			schemasNode.ReadChildrenAndExpand();
		}

		private string GetCollectionName(string trlType)
		{
			switch (trlType)
			{
				case "TABLE":
					return "Tables";
			}
			throw new NotSupportedException("Type " + trlType + " is not supported.");
		}
	}
}
