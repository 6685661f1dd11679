using System;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.ProjectManager
{
	/// <summary>
	/// Scheme of the project manager's projects and folders ("project:///My+Project/Folder"):
	/// they need no connection and names are used as they stand.
	/// </summary>
	public class ProjectScheme : TrlScheme
	{
		public override bool NeedConnection
		{
			get { return false; }
		}

		public override ITrl ImplementTrl(string trl, IConnection conn)
		{
			return new ProjectTrl(trl);
		}

		public override string Quote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override string Unquote(IConnection conn, string name, bool objectName)
		{
			return name;
		}

		public override bool NeedsQuoteInSql(IConnection conn, string name)
		{
			return false;
		}

		public override string ResolveDisplayName(IConnection conn, string type)
		{
			return type;
		}

		public override string ResolveTrlName(IConnection conn, ToadObjectType type)
		{
			return type.ToString();
		}
	}
}
