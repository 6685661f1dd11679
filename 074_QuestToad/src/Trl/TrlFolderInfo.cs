using System;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// A folder an object list shows its objects in: its path (one name, or several parts for
	/// nested folders), the trl it stands for, if any, and whether it opens by itself.
	/// </summary>
	public class TrlFolderInfo
	{
		private readonly string subFolder;
		private readonly string[] pathParts;
		private readonly ITrl folderTrl;

		public TrlFolderInfo(string subFolder, string[] pathParts, ITrl folderTrl)
		{
			this.subFolder = subFolder;
			this.pathParts = pathParts;
			this.folderTrl = folderTrl;
		}

		public string SubFolder { get { return subFolder; } }

		/// <summary>The nested folder names; null for the one SubFolder.</summary>
		public string[] PathParts { get { return pathParts; } }

		public ITrl FolderTrl { get { return folderTrl; } }

		public bool AutoExpand { get; set; }

		public object Tag { get; set; }
	}
}
