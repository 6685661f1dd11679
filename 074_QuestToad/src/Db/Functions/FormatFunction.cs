/*
 * Implements a SQL function named Format that treats its argument text as a .NET format string
 * followed by comma-separated values. Each value is trimmed and loses one pair of surrounding
 * single quotes. For example, "{0}-{1}, 'a', b" yields "a-b".
 */
namespace Quest.Toad.Db.Functions
{
	using System;
	using Quest.Toad.Util;

	public sealed class FormatFunction : SqlFunction
	{
		private FormatFunction() : base("Format")
		{
		}

		public override string ImplementCall(Connection conn, string function, string parTotal)
		{
			// The first piece is the format string and is used untrimmed; all later pieces become
			// format arguments.
			string[] pars = parTotal.Split(',');

			object[] args = new object[pars.Length - 1];

			for (int i = 1; i < pars.Length; i++)
			{
				string work = pars[i];
				if (work == null)
				{
					args[i - 1] = pars[i];
				}
				else
				{
					work = work.Trim();
					if (work.Length >= 2 && work.StartsWith("'") && work.EndsWith("'"))
					{
						args[i - 1] = work.Substring(1, work.Length - 2);
					}
					else
					{
						args[i - 1] = work;
					}
				}
			}

			return string.Format(pars[0], args);
		}

		public override string DescribeCall(string function)
		{
			return Global.GetString(typeof(FormatFunction), "Insert string with formatting options according to the same way as the .Net String.Format method.");
		}

		public static void Init()
		{
			// Creates one instance, passing the name Format to the SqlFunction base; this method
			// keeps no reference to it.
			new FormatFunction();
		}
	}
}
