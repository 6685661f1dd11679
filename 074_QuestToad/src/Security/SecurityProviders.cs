using System;

using Quest.Toad.Db;

namespace Quest.Toad.Security
{
	/// <summary>
	/// Answers whether the user of a connection may use a security class. This build holds no
	/// restrictions (nothing in it defines any), so every class is allowed.
	/// </summary>
	public static class SecurityProviders
	{
		/// <summary>True when the connection's user may use the class.</summary>
		public static bool CheckSecurity(IConnection connection, string type, string name)
		{
			return true;
		}

		/// <summary>True when any restriction applies to the connection's user.</summary>
		public static bool AnySecurity(IConnection connection)
		{
			return false;
		}
	}
}
