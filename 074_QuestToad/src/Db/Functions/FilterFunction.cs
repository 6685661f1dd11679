/*
 * Defines a SQL function named "Filter" whose call always expands to an empty string, with a
 * localized description of that behaviour.
 */
using System;
using System.Text;
using System.Data;
using Quest.Toad.Util;


namespace Quest.Toad.Db.Functions
{
	public sealed class FilterFunction : SqlFunction
	{
		private FilterFunction() : base("Filter")
		{
		}

		public override string ImplementCall(Connection conn, string function, string par)
		{
			return String.Empty;
		}

		public override string DescribeCall(string function)
		{
			return Global.GetString(typeof(FilterFunction), "Placeholder for filter definition. Replaced with nothing if not already replaced.");
		}
    
		public static void Init()
		{
			// The private constructor leaves this as the only way to create an instance; the
			// object is not stored here.
			new FilterFunction();
		}
	}
}
