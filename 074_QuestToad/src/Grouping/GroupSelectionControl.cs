using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Util;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// Picks a folder of the connection tree (by its path) whose connections a group execution
	/// runs on; with SinglePlatform only the provider folders are offered.
	/// </summary>
	public class GroupSelectionControl : ComboBoxEdit
	{
		private bool singlePlatform;

		public GroupSelectionControl()
		{
			Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			Properties.QueryPopUp += delegate { FillGroups(); };
		}

		/// <summary>Offer only the top folder of each provider.</summary>
		public bool SinglePlatform
		{
			get { return singlePlatform; }
			set { singlePlatform = value; }
		}

		/// <summary>The folder chosen; null for none.</summary>
		public Node CurrentGroup
		{
			get
			{
				GroupItem item = SelectedItem as GroupItem;
				return item == null ? null : item.Group;
			}
			set
			{
				FillGroups();
				foreach (GroupItem item in Properties.Items)
					if (item.Group == value)
						SelectedItem = item;
			}
		}

		private void FillGroups()
		{
			Node current = CurrentGroup;
			Properties.Items.Clear();
			AddGroups(Global.ConnHierarchy.Root);
			foreach (GroupItem item in Properties.Items)
				if (item.Group == current)
					SelectedItem = item;
		}

		private void AddGroups(ConnListNode parent)
		{
			foreach (Node node in parent)
			{
				ConnGroupNode group = node as ConnGroupNode;
				if (group == null)
					continue;
				Properties.Items.Add(new GroupItem(group));
				if (!singlePlatform)
					AddGroups(group);
			}
		}

		private sealed class GroupItem
		{
			public readonly ConnGroupNode Group;

			public GroupItem(ConnGroupNode group)
			{
				Group = group;
			}

			public override string ToString()
			{
				return Group.GroupPathFull;
			}
		}
	}
}
