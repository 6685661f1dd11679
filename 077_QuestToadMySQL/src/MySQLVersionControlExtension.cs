/*
 * Extends the base version-control support for MySQL connections. It decides which TRL nodes can
 * be versioned, fills in last-change times read from information_schema, and adds the MySQL object
 * types after the base's types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl;

namespace Quest.Toad.MySQL
{
	public class MySQLVersionControlExtension : BaseVersionControlExtension
	{
		public MySQLVersionControlExtension(MySQLConnection connection)
			: base(connection)
		{
		}

		public override bool GetVCSupported(ITrl trl)
		{
			// For these types only the listed TRL classes qualify. Other nodes of the same type,
			// such as a column node, return false without asking the base. A null TRL and any
			// other type go to the base.
			if (trl != null)
			{
				switch (trl.Parser.Type)
				{
					case "DATABASE":
						return trl is DatabaseListTrl || trl is DatabaseTrl;
					case "TABLE":
					case "VIEW":
						return trl is BaseTableTrl || trl is TableListTrl;
					case "TRIGGER":
						return trl is TriggerTrl || trl is TriggerListTrl;
					case "STOREDPROC":
					case "FUNCTION":
						return trl is CodeTrl || trl is CodeListTrl;
				}
			}
			return base.GetVCSupported(trl);
		}

		/// <summary>
		/// The base's objects with the time their definition last changed, from information_schema:
		/// a table's CREATE_TIME (each ALTER rewrites it), a routine's LAST_ALTERED, a trigger's
		/// CREATED. Views and databases keep no such time and stay without one.
		/// </summary>
		public override IDictionary<ITrl, DateTime?> GetLastModificationStamps(ITrl scopeTrl)
		{
			IDictionary<ITrl, DateTime?> result = base.GetLastModificationStamps(scopeTrl);
			// Keys have the form TYPE/schema/name and ignore case, for example TABLE/shop/orders.
			Dictionary<string, DateTime> stamps = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
			// Rows whose time is NULL are skipped, so those objects keep the base's value.
			using (IDataReader reader = Connection.Query(
				"SELECT 'TABLE', TABLE_SCHEMA, TABLE_NAME, CREATE_TIME FROM information_schema.TABLES WHERE TABLE_TYPE = 'BASE TABLE' " +
				"UNION ALL SELECT IF(ROUTINE_TYPE = 'PROCEDURE', 'STOREDPROC', 'FUNCTION'), ROUTINE_SCHEMA, ROUTINE_NAME, LAST_ALTERED FROM information_schema.ROUTINES " +
				"UNION ALL SELECT 'TRIGGER', TRIGGER_SCHEMA, TRIGGER_NAME, CREATED FROM information_schema.TRIGGERS"))
				while (reader.Read())
					if (!reader.IsDBNull(3))
						stamps[reader.GetString(0) + "/" + reader.GetString(1) + "/" + reader.GetString(2)] = reader.GetDateTime(3);
			// The keys are copied with ToList because entries are overwritten during the loop.
			foreach (ITrl trl in result.Keys.ToList())
			{
				DateTime stamp;
				// A key built from the parser's type and schema and the TRL's name must match the
				// query's key exactly. Otherwise the base value stays.
				if (stamps.TryGetValue(trl.Parser.Type + "/" + trl.Parser.Schema + "/" + trl.Name, out stamp))
					result[trl] = stamp;
			}
			return result;
		}

		public override ArrayList GetVCTypes()
		{
			ArrayList list = base.GetVCTypes();
			// DATABASE and TABLE go through AppendChangeAndCreateItems, while the other four types
			// each get a single item.
			AppendChangeAndCreateItems("DATABASE", list);
			AppendChangeAndCreateItems("TABLE", list);
			AppendSingleItem("VIEW", list);
			AppendSingleItem("STOREDPROC", list);
			AppendSingleItem("FUNCTION", list);
			AppendSingleItem("TRIGGER", list);
			return list;
		}
	}
}
