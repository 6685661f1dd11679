/*
 * Describes a local-storage table of stored query definitions in the _TOADLS schema for MySQL
 * 5.0.3 and later, reached through one lazily created instance. Init registers its CREATE TABLE
 * statement with the shared Sql object, and ExistingVersion reports version 1.0 once the schema
 * dependency exists and the table appears in the server's object list.
 */
using System;
using Quest.Toad.ServerSideObject;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.LocalStorage
{
	public class StoredQueryObject : PermissionTableObject
	{
		private static Sql sql = new Sql(typeof(StoredQueryObject), "StoredQueryTable", "Local stored cube query definition table");
		private static StoredQueryObject instance;

		public static StoredQueryObject Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new StoredQueryObject();
				}
				return instance;
			}
		}

		private StoredQueryObject()
			: base(sql, "_TOADLS", "STOREDQUERYTABLE")
		{ }

		public override DatabaseVersion Version
		{
			get { return new DatabaseVersion(1, 0); }
		}

		/// <summary>
		/// Checks if table exist
		/// </summary>
		public override DatabaseVersion ExistingVersion(IConnection connection)
		{
			// A missing dependency means the table cannot be present, so the object lookup below
			// is skipped.
			foreach (IServerSideObject objekti in Dependencies(connection))
			{
				if (objekti.ExistingVersion(connection) == null)
				{
					return null;
				}
			}
			string objektityyppi = ObjectType;
			string schema = Schema;

			ITrlList tl = TrlScheme.CreateTrl(connection.TypeTrl.Location + objektityyppi + "/" + TrlParser.Encode(schema), connection) as ITrlList;
			if (tl != null)
			{
				foreach (ITrl itrl in tl.GetTrls())
				{
					// Names match case-insensitively; an entry with image index 394 is not counted
					// as the table.
					if (String.Compare(itrl.Name, DatabaseObject, true) == 0)
					{
						ITrlImages itrlIma = itrl as ITrlImages;
						if (itrlIma == null || itrlIma.ImageIndex != 394)
						{
							return new DatabaseVersion(1, 0);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Table depends only on schema
		/// </summary>
		public override List<IServerSideObject> Dependencies(IConnection connection)
		{
			return new List<IServerSideObject>(new IServerSideObject[] { ObjectSchemaObject.Instance });
		}

		public override bool CanHandle(IConnection connection)
		{
			return (connection is MySQLConnection) &&
				(connection.Version >= new DatabaseVersion(5, 0, 3));
		}

		#region Init

		public new static void Init()
		{
			// The primary key on database and query name makes each query name unique within a
			// database.
			sql.Add(@"CREATE TABLE _TOADLS.STOREDQUERYTABLE (
  Database_Name VARCHAR(64) NOT NULL,
  Query_Name VARCHAR(64) NOT NULL, 
  Sql_Statement TEXT,
  Cube_Name VARCHAR(64) NOT NULL,
  Comment TEXT,
  PRIMARY KEY (Database_Name, Query_Name)
);", "MySQL", "5.0.3");
		}

		#endregion
	}
}
