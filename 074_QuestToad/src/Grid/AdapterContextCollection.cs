using System;
using System.Collections;
using System.Data;

using Quest.Toad.Db;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// The user's edit settings (<see cref="CustomAdapter"/>) of each query, kept with the grid
	/// settings. A query is known by its connection and the text of its select command; setting
	/// null forgets it.
	/// </summary>
	[Serializable]
	public sealed class AdapterContextCollection
	{
		private Hashtable adapters = new Hashtable();

		public CustomAdapter this[IConnection connection, IDbDataAdapter adapter]
		{
			get
			{
				return (CustomAdapter)adapters[Key(connection, adapter)];
			}
			set
			{
				if (value == null)
					adapters.Remove(Key(connection, adapter));
				else
					adapters[Key(connection, adapter)] = value;
			}
		}

		private static string Key(IConnection connection, IDbDataAdapter adapter)
		{
			string sql = adapter != null && adapter.SelectCommand != null ? adapter.SelectCommand.CommandText : string.Empty;
			return (connection != null ? connection.Description : string.Empty) + "\n" + sql;
		}
	}
}
