using System;
using System.Data;

namespace Quest.Toad.Db
{
	/// <summary>
	/// A connection type's own reading of the bind parameters of a statement.
	/// </summary>
	public interface ISqlFunctionImplementation
	{
		/// <summary>
		/// The parameters of the statement; false when this implementation leaves it to the
		/// common reading.
		/// </summary>
		bool TryEvaluateParameters(IConnection connection, string sql, out IDataParameter[] parameters);
	}
}
