using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl.SqlScript
{
	/// <summary>
	/// A folder of version-controlled SQL scripts; its location ends in '/'. Its children are
	/// the folders and scripts in the repository and in the local scripts folder.
	/// </summary>
	public sealed class SqlScriptFolderTrl : BaseTrl, ITrlImages, ITrlList, ITrlChangeHistory, ITrlExpandable
	{
		public SqlScriptFolderTrl(ITrlParser parser, IConnection connection)
			: base(parser, connection)
		{
			// The trailing '/' is skipped, so "a/b/c/" is named "c".
			int index = Location.LastIndexOf('/', Location.Length - 2);
			if (index >= 0)
				Name = TrlParser.Decode(Location.Substring(index + 1, Location.Length - index - 2));
			Description = TrlParser.Decode(SqlScriptScheme.GetPath(this));
		}

		public SqlScriptFolderTrl(string location, IConnection connection)
			: this(new TrlParser(location), connection)
		{
		}

		public int ImageIndex
		{
			get { return 36; }
		}

		public int SelectedImageIndex
		{
			get { return ImageIndex; }
		}

		public int StateImageIndex
		{
			get { return -1; }
		}

		public bool IsExpandable
		{
			get { return true; }
		}

		public TrlCollection GetTrls()
		{
			TrlCollection result = new TrlCollection();
			foreach (ITrl trl in VersionControlInstance.GetFoldersAndScripts(this))
				result.Add(trl);
			return result;
		}

		/// <summary>
		/// The folder's relative path under a scripts root: its object part and the extra
		/// parts, decoded, e.g. "Scripts\Daily".
		/// </summary>
		internal string GetPathToken()
		{
			string result = Parser.DatabaseObject ?? string.Empty;
			if (Parser.Extra != null)
			{
				foreach (string part in Parser.Extra)
					result = Path.Combine(result, part);
			}
			return result;
		}

		/// <summary>The folder in the local (not yet committed) scripts folder.</summary>
		internal string GetLocalFolderPath()
		{
			return Path.Combine(this.VCGetManager().GetLocalSqlPath(), GetPathToken());
		}

		/// <summary>The folder in the repository's working directory.</summary>
		internal string GetRepositoryFolderPath()
		{
			return this.VCGetManager().GetTrlLocation(this);
		}
	}
}
