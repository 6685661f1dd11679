using System;

namespace Quest.Toad.Db
{
	/// <summary>How a connection string built for others (ODBC, logs, bundles) carries the password.</summary>
	public enum IncludePasswordEnum
	{
		none,
		forLogging,
		actual,
		Bundle
	}
}
