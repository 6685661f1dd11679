using System;

using Quest.Toad.Db;
using Quest.Toad.Security;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Whether the browser may show a type of object, or one tab of it: the "Browser" security
	/// classes TYPE and TYPE.TAB.
	/// </summary>
	public static class TrlSecurity
	{
		public static bool CheckSecurity(IConnection connection, string type)
		{
			return SecurityProviders.CheckSecurity(connection, "Browser", type);
		}

		public static bool CheckSecurity(IConnection connection, string type, string tab)
		{
			return CheckSecurity(connection, type) && SecurityProviders.CheckSecurity(connection, "Browser", type + "." + tab);
		}
	}
}
