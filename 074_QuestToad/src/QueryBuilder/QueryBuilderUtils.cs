using System;
using Quest.Toad.Db;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Table aliases of the diagram and the database kinds the query builder treats apart (Hive,
	/// OBIEE).
	/// </summary>
	internal static class QueryBuilderUtils
	{
		public static bool IsHIVE(ITrl trl)
		{
			return trl != null && IsHIVE(trl.Connection);
		}

		public static bool IsHIVE(IConnection connection)
		{
			return IsKind(connection, "Hive");
		}

		public static bool IsOBIEE(ITrl trl)
		{
			return trl != null && IsKind(trl.Connection, "OBIEE");
		}

		private static bool IsKind(IConnection connection, string kind)
		{
			if (connection == null)
				return false;
			return connection.Type.IndexOf(kind, StringComparison.OrdinalIgnoreCase) >= 0
				|| (connection.ConnectOptions != null && string.Equals(connection.ConnectOptions.ProviderType, kind, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// No alias for the first table of a name; a further table of the same name gets the name
		/// and the first number no other table uses as alias: orders, orders1, orders2...
		/// </summary>
		public static string DuplicateTableAlias(TableObject tableObject, DiagramControl diagramControl)
		{
			bool duplicate = false;
			foreach (TableObject table in diagramControl.Tables)
			{
				if (table != tableObject && string.Compare(table.Name, tableObject.Name, true) == 0)
					duplicate = true;
			}
			if (!duplicate)
				return string.Empty;
			return UnusedAlias(BaseName(tableObject.Name), tableObject, diagramControl);
		}

		/// <summary>
		/// Hive takes no capitals in aliases: every table gets a lower-case alias, numbered when
		/// the name is on the diagram more than once.
		/// </summary>
		public static string GetTableAliasForHive(TableObject tableObject, DiagramControl diagramControl)
		{
			string alias = string.IsNullOrEmpty(tableObject.Alias) ? BaseName(tableObject.Name) : tableObject.Alias;
			alias = alias.ToLowerInvariant();
			foreach (TableObject table in diagramControl.Tables)
			{
				if (table != tableObject && string.Compare(table.Alias, alias, true) == 0)
					return UnusedAlias(alias, tableObject, diagramControl);
			}
			return alias;
		}

		private static string BaseName(string name)
		{
			int dot = name.LastIndexOf('.');
			return dot >= 0 ? name.Substring(dot + 1) : name;
		}

		private static string UnusedAlias(string baseName, TableObject tableObject, DiagramControl diagramControl)
		{
			for (int i = 1; ; i++)
			{
				string alias = baseName + i;
				bool used = false;
				foreach (TableObject table in diagramControl.Tables)
				{
					if (table != tableObject && string.Compare(table.Alias, alias, true) == 0)
						used = true;
				}
				if (!used)
					return alias;
			}
		}
	}
}
