/*
 * Filters a table of object rows down to those whose first cell contains the text "flash cache".
 * Each kept row is rebuilt as the name string followed by cells 1 and 2 as doubles. The private
 * converters turn null, DBNull or unconvertible cells into "" or 0 instead of throwing.
 */
namespace Quest.Spotlight.LinqDelegate
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class LinqFlashCacheStats : System.MarshalByRefObject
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
		/// <summary>
		/// Populate a new array that contains the flash cache statistics from the old array.
		/// </summary>
		public object[][] Execute(object[][] data, Dictionary<string, object> parameters)
		{
			object[][] returnValue = null;
			// The match is ordinal and case-sensitive, so a row named "Flash Cache Hits" is
			// dropped; every row needs at least three cells, since indexing sits outside the
			// converters' try blocks.
			returnValue = (from rowArray in data
						   where ToString(rowArray[0]).Contains("flash cache")
						   select new object[]
						{
						    ToString(rowArray[0]),
						  	ToDouble(rowArray[1]),
						    ToDouble(rowArray[2])
						}).ToArray();
			return returnValue;
		}

	}
}
