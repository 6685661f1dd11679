using System;
using System.Collections;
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

		/// <summary>
		/// Both the list node and the single-object node of each type are supported. A node of any
		/// other class with the same type falls through to the base.
		/// </summary>
		public override bool GetVCSupported(ITrl trl)
		{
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

		public override ArrayList GetVCTypes()
		{
			// Append order sets list order. DATABASE and TABLE get change and create entries; the
			// rest get a single entry.
			ArrayList list = base.GetVCTypes();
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
