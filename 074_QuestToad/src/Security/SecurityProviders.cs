using System;

using Quest.Toad.Db;
using Quest.Toad.Util;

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

		/// <summary>
		/// The security classes offered for a database type: those of the providers registered
		/// for it (facilities "Database/Security") and of the providers for any database.
		/// </summary>
		public static SecurityClassCollection SecurityClasses(string databaseType)
		{
			SecurityClassCollection classes = new SecurityClassCollection();
			foreach (Facility facility in FacilityFactory.GetFacilities("Database/Security"))
			{
				if (facility.Parent.Name == databaseType || facility.Parent.Name == "Any")
					classes.AddRange(((ISecurityProvider)facility.CreateInstance()).GetSecurityClasses(databaseType, null));
			}
			return classes;
		}

		/// <summary>True when any restriction applies to the connection's user.</summary>
		public static bool AnySecurity(IConnection connection)
		{
			return false;
		}
	}
}
