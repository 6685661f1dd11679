using System;

namespace Quest.Toad.Db
{
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// Contains all the predefined parameters with their values.
	/// </summary>
	public sealed class PredefinedParameterCollection : Dictionary<string, IDataParameter>
	{
		/// <summary>
		/// Initializes a new instance of the PredefinedParameterCollection class.
		/// </summary>
		public PredefinedParameterCollection() : base(StringComparer.InvariantCultureIgnoreCase)
		{
		}
	}
	
}
