/*
 * Manages a lazily created single instance that stands for the local storage definition table
 * _TOADLS.DEFINITIONTABLE. It registers the table's CREATE script for MySQL 5.0.3 and later and
 * depends on ObjectSchemaObject. It decides whether the table exists by listing objects of its
 * type in its schema through TRLs and looking for its name.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.LocalStorage;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Trl;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.LocalStorage
{
	public class DefinitionTableObject : PermissionTableObject
	{
		private static DefinitionTableObject instance;

		public static DefinitionTableObject Instance
		{
			get
			{
				// The instance is created on first access and reused afterwards.
				if (instance == null)
				{
					instance = new DefinitionTableObject();
				}
				return instance;
			}
		}

		private DefinitionTableObject()
			: base(sql, "_TOADLS", "DEFINITIONTABLE")
		{
		}

		public override DatabaseVersion Version
		{
			get { return new DatabaseVersion(1, 0); }
		}

		public override DatabaseVersion ExistingVersion(IConnection connection)
		{
			// If any dependency reports no version, the table is treated as absent without
			// querying.
			foreach (IServerSideObject ssobject in Dependencies(connection))
			{
				if (ssobject.ExistingVersion(connection) == null)
				{
					return null;
				}
			}

			string name = DatabaseObject;
			string type = ObjectType;
			string owner = Schema;

			// The list TRL path is the connection's type location, the object type, "/" and the
			// encoded schema. If the result is not a list, the as-cast gives null and the method
			// returns null.
			ITrlList list = (TrlScheme.CreateTrl(connection.TypeTrl.Location + type + "/" + TrlParser.Encode(owner), connection) as ITrlList);

			if (list != null)
			{
				foreach (ITrl trl in (List<ITrl>)list.GetTrls())
				{
					// The name comparison ignores case.
					if (String.Compare(trl.Name, name, true) == 0)
					{
						ITrlImages images = trl as ITrlImages;
						// An entry with image index 394 does not count as the table. An entry with
						// no image information does count.
						if (images == null || images.ImageIndex != 394)
						{
							// A found table reports 1.0, the same as Version.
							return new DatabaseVersion(1, 0);
						}
					}
				}
			}

			return null;
		}

		private static Sql sql = new Sql(typeof(DefinitionTableObject), "DefinitionTable", "Local storage definition table");

		public override List<IServerSideObject> Dependencies(IConnection connection)
		{
			return new List<IServerSideObject>() { ObjectSchemaObject.Instance };
		}

		public override bool CanHandle(IConnection connection)
		{
			return connection is MySQLConnection && connection.Version >= new DatabaseVersion(5, 0, 3);
		}
		/// <summary>
		/// Adds the SQL script that creates the local storage definition table.
		/// </summary>
		public static void Init()
		{
			// The script is keyed to MySQL 5.0.3, the same minimum that CanHandle checks. Rows are
			// keyed by the pair (db, id).
			sql.Add(
@"CREATE TABLE _TOADLS.DEFINITIONTABLE (
  db VARCHAR(64) NOT NULL,
  id VARCHAR(64) NOT NULL,
  definition TEXT,
  PRIMARY KEY (db, id)
);", 
			"MySQL", "5.0.3");}
	}
}
