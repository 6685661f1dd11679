using System;
using System.Collections;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{

	/// <summary>
	/// This class implement SQLServerObject objects collections. This is untyped collection item.
	/// </summary>
	public class SQLServerObjectCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Add new SQLServerObject.
		/// </summary>
		/// <param name="Value">Type of SQLServerObject which will be added.</param>
		/// <returns>SQLServerObject</returns>
		public SQLServerObject Add(SQLServerObject Value) 
		{
			// Nulls and duplicates are accepted, as CollectionBase checks neither.
			List.Add(Value);
			return Value;
		}


		/// <summary>
		/// Add new SQLServerObject. 
		/// </summary>
		/// <param name="Values">Type of SQLServerObject which will be added.</param>
		public void AddRange(SQLServerObject[] Values) 
		{
			// A null array throws NullReferenceException before anything is added; an exception
			// partway through leaves the earlier items added.
			foreach(SQLServerObject servObj in Values) 
			{
				Add(servObj);
			}
		}


		/// <summary>
		/// Colection of SQLServerObject.
		/// </summary>
		public SQLServerObject this[int index] 
		{
			// Returns null, instead of throwing, if the stored item is not a SQLServerObject,
			// because the cast uses "as".
			get{ return List[index] as SQLServerObject; }
			set{ List[index] = value; }
		}


		/// <summary>
		/// Transform array list to SQLServerObject array.
		/// </summary>
		/// <returns>Arraylist of SQLServerObject.</returns>
		public SQLServerObject[] ToArray()
		{
			// Gives a snapshot of the current items; later changes to the collection do not show
			// in the array.
			SQLServerObject[] output = new SQLServerObject[List.Count];
			List.CopyTo(output, 0);
			return output;
		}
	}
}
