using System;
using Quest.Toad.Trl;
using Quest.Toad.VirtualViews;

namespace Quest.Toad.ProjectManager
{
	/// <summary>
	/// A project or project folder of the project manager (scheme "project"), of a folder kind
	/// ("Standard", "ToDoList", "ToadView" for a folder standing for a saved view).
	/// </summary>
	public class ProjectTrl : BaseTrl
	{
		private readonly string folderItemType;
		private readonly string toadViewName;

		public ProjectTrl(string trl)
			: this(trl, null, null)
		{
		}

		public ProjectTrl(string trl, string folderItemType)
			: this(trl, folderItemType, null)
		{
		}

		public ProjectTrl(string trl, string folderItemType, string toadViewName)
			: base(trl)
		{
			this.folderItemType = folderItemType;
			this.toadViewName = toadViewName;
		}

		public string FolderItemType
		{
			get { return folderItemType; }
		}

		/// <summary>The saved view a "ToadView" folder stands for.</summary>
		public string ToadViewName
		{
			get { return toadViewName; }
		}

		/// <summary>The item of this folder in the project contents; the root for none.</summary>
		private ProjectItem Item
		{
			get { return ProjectContents.ProjectLookup(this) ?? ProjectContents.RootItem; }
		}

		/// <summary>Adds an object to the folder.</summary>
		public ProjectItem AddTrl(ITrl trl)
		{
			return ProjectContents.AddItem(trl, Item);
		}

		/// <summary>Adds an object to a sub-folder of this folder, adding the sub-folder first when missing.</summary>
		public ProjectItem AddTrl(ITrl trl, ITrl folderTrl)
		{
			ProjectItem folder = ProjectContents.ProjectLookup(folderTrl.Location) ?? ProjectContents.AddItem(folderTrl, Item);
			return ProjectContents.AddItem(trl, folder);
		}

		public void RemoveItem(ProjectItem item)
		{
			ProjectContents.RemoveItem(this, item);
		}

		public ProjectItemCollection GetProjectItems()
		{
			return Item.ChildItems;
		}

		/// <summary>What the folder stands for: the saved view of a "ToadView" folder, else itself.</summary>
		public ITrl GetRealTrl()
		{
			if (folderItemType == "ToadView")
				return VirtualViewsContents.FindToadView(toadViewName);
			return this;
		}
	}
}
