/*
 * Reshapes I/O statistics rows keyed by file type into six-column rows. Each type other than "Data
 * File" keeps its own row, with cells 3+4, 5+6 and 7+8 summed pairwise. Rows named "Data File" are
 * instead totalled into a "Data File Read" row and a "Data File Write" row. The three lazy
 * sequences run only when the ordered union is turned into an array.
 */
namespace Quest.Spotlight.LinqDelegate
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	/// <summary>
	/// shows the total Service Time by file type (Data File, Control File, Redo Log File).
	/// </summary>
	public class LinqIostatFileType : System.MarshalByRefObject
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
			IEnumerable<object[]> result;
			// The let clauses run before the where, so every row, Data File included, needs at
			// least nine cells; requests and service time are repeated in output columns 4 and 5,
			// e.g. cells 5=2 and 6=3 give 5 in columns 2 and 4.
			result = from rowArray in data
					 let fileTypeName = ToString(rowArray[0])
					 let throughputBlocks = ToDouble(rowArray[3]) + ToDouble(rowArray[4])
					 let throughputReqs = ToDouble(rowArray[5]) + ToDouble(rowArray[6])
					 let servicetime = ToDouble(rowArray[7]) + ToDouble(rowArray[8])
					 where fileTypeName != "Data File"
					 select new object[]
				{
					fileTypeName,
					throughputBlocks,
					throughputReqs,
					servicetime,
					throughputReqs,
					servicetime
				};

			IEnumerable<object[]> dataFile1;
			// Grouping by the one matched name yields at most one group, so this emits a single
			// "Data File Read" row only when Data File rows exist, summing cells 3, 5, 7, 9 and 10
			// across them.
			dataFile1 = from rowArray in data
						let fileTypeName = ToString(rowArray[0])
						where fileTypeName == "Data File"
						group rowArray by fileTypeName into fileTypeNames
						select new object[]{
							"Data File Read",
							// fileTypeName = "Data File Read"
							(from ra in fileTypeNames
							 select ToDouble(ra[3])).Sum(),
								// throughputBlocks
							(from ra in fileTypeNames
							 select ToDouble(ra[5])).Sum(),
								// throughputReqs
							(from ra in fileTypeNames
							 select ToDouble(ra[7])).Sum(),
								// servicetime
							(from ra in fileTypeNames
							 select ToDouble(ra[9])).Sum(),
								// throughputReqs2
							(from ra in fileTypeNames
							 select ToDouble(ra[10])).Sum()
								// servicetime2
						};

			IEnumerable<object[]> dataFile2;
			// The write row sums cells 4, 6 and 8, and reuses the sums of cells 6 and 8 for its
			// last two columns.
			dataFile2 = from rowArray in data
						let fileTypeName = ToString(rowArray[0])
						where fileTypeName == "Data File"
						group rowArray by fileTypeName into fileTypeNames
						select new object[]{
							"Data File Write",
							// fileTypeName = "Data File Write"
							(from ra in fileTypeNames
							 select ToDouble(ra[4])).Sum(),
								// throughputBlocks
							(from ra in fileTypeNames
							 select ToDouble(ra[6])).Sum(),
								// throughputReqs
							(from ra in fileTypeNames
							 select ToDouble(ra[8])).Sum(),
								// servicetime
							(from ra in fileTypeNames
							 select ToDouble(ra[6])).Sum(),
								// throughputReqs2
							(from ra in fileTypeNames
							 select ToDouble(ra[8])).Sum()
								// servicetime2
						};

			// Union compares the object[] rows by reference, so no row is merged away; column 0
			// always holds a string, so the rows sort by file type name.
			result = result.Union(dataFile1).Union(dataFile2).OrderBy(ra => ra[0]);

			returnValue = result.ToArray();
			return returnValue;
		}
	}
}
