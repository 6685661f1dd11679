/*
 * Selects the rows whose second cell matches the "event_category" parameter, returning the first
 * cell as text and cells 2 to 4 as doubles. Null, DBNull or unconvertible cells become "" or 0
 * rather than failing.
 */
namespace Quest.Spotlight.LinqDelegate
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class SystemEventDetailCategory : System.MarshalByRefObject
	{
		private double ToDouble(object obj)
		{
			double returnValue = 0;
			try
			{
				if (obj != null && !DBNull.Value.Equals(obj))
				{
					returnValue = Convert.ToDouble(obj);
				}
			}
			catch { }
			return returnValue;
		}

		private string ToString(object obj)
		{
			string returnValue = "";
			try
			{
				if (obj != null && !DBNull.Value.Equals(obj))
				{
					returnValue = Convert.ToString(obj);
				}
			}
			catch { }
			return returnValue;
		}

		public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
		{
			object[][] returnValue = null;
			// For non-empty data, a missing "event_category" key throws KeyNotFoundException; a
			// null or DBNull category becomes "" and matches rows with empty categories.
			returnValue = (from rowArray in data
						   where ToString(rowArray[1]) == ToString(parameters["event_category"])
						   select new object[]
						{
						    ToString(rowArray[0]),
						  	ToDouble(rowArray[2]),
						    ToDouble(rowArray[3]),
							ToDouble(rowArray[4])
						}).ToArray();
			return returnValue;
		}
	}
}
