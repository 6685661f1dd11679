using System;

namespace Quest.Toad.Db
{
	public enum IncludePasswordEnum
	{
	}
}
