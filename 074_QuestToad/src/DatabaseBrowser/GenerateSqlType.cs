using System;

namespace Quest.Toad.DatabaseBrowser
{
	public enum GenerateSqlType
	{
	}
}
