/*
 * Tree item for a version-controlled SQL script whose source is read from disk. The local copy is
 * preferred over the repository copy, and null is returned when neither file exists.
 */
using System.IO;
using System.Linq;
using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl.SqlScript
{
	public sealed class SqlScriptTrl : ObjectTrl, ITrlChangeHistory, ITrlSource, ITrlExpandable
	{
		public SqlScriptTrl(TrlParser parser, Quest.Toad.Db.IConnection conn)
			: base(parser, conn)
		{
			ImageIndex = 290;
			Description = TrlParser.Decode(SqlScriptScheme.GetPath(this));
		}

		public SqlScriptTrl(string trl, Quest.Toad.Db.IConnection conn)
			: base(trl, conn)
		{
			ImageIndex = 290;
		}

		public string Source
		{
			get
			{
				if (File.Exists(GetLocalFilePath()))
					return File.ReadAllText(GetLocalFilePath());

				return File.Exists(GetRepositoryFilePath()) ? File.ReadAllText(GetRepositoryFilePath()) : null;
			}
		}

		string ITrlSource.RecreateSource
		{
			get { return Source; }
		}

		bool ITrlExpandable.IsExpandable
		{
			get { return false; }
		}

		public override TrlCollection GetTrls()
		{
			return new TrlCollection(SqlScriptDovControl.CreateTrl(this));
		}

		internal string GetRepositoryFilePath()
		{
			return this.VCGetManager().GetTrlLocation(this);
		}

		internal string GetLocalFilePath()
		{
			// The local path is built from the manager's SQL folder, then the parser's
			// DatabaseObject, then each Extra segment in order, and the extension is set to sql.
			// For example, a folder, DatabaseObject and one Extra segment a give
			// folder/DatabaseObject/a.sql.
			string path = this.VCGetManager().GetLocalSqlPath();
			path = Path.Combine(path, Parser.DatabaseObject);
			if (Parser.Extra!=null)
				path = Parser.Extra.Aggregate(path, Path.Combine);
			path = Path.ChangeExtension(path, "sql");
			return path;
		}
	}
}
