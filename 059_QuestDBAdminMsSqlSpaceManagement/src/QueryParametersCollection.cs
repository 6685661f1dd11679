/*
 * A list of IDataParameter objects with lookup by exact, case-sensitive name and replacement of a
 * same-named entry.
 */
using System.Collections.Generic;
using System.Data;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	public class QueryParametersCollection : List<IDataParameter>
	{
		/// <summary>
		/// The replacement is appended at the end rather than kept at the old position; the
		/// parameter must not be null.
		/// </summary>
		public void AddOrReplace(IDataParameter parameter)
		{
			IDataParameter toRemove = this[parameter.ParameterName];
			if (toRemove != null)
				Remove(toRemove);
			Add(parameter);
		}
		/// <summary>
		/// Linear search with an exact, case-sensitive match; null when no name matches.
		/// </summary>
		public IDataParameter this[string name]
		{
			get
			{
				foreach (IDataParameter parameter in this)
					if (parameter.ParameterName == name)
						return parameter;
				return null;
			}
		}
	}
}
