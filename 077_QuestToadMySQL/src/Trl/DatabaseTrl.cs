/*
 * Represents one database node in the MySQL object tree. Its query lists tables with SHOW TABLE
 * STATUS, with a SHOW TABLES form registered for version 2.0, and binds the schema parsed from the
 * node path as its parameter. GetTrls builds the child folders for tables, views, indexes,
 * routines and triggers according to server version. GetDropSql builds the DROP DATABASE
 * statement. Init must run before any instance is created, because the constructor and GetDropSql
 * read the static Sql objects that Init builds.
 */
using System;
using System.Text;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Cache;
using Quest.Toad.MySQL.Dov;

namespace Quest.Toad.MySQL.Trl
{
	public class DatabaseTrl : ShowTrl, ITrlList, ITrlType, ITrlImages, ITrlDrop, ITrlObject
	{
		// Database Trl -> list of tables, views, procedures, functions
		// Sql for getting list of tables(by MySQL version)
		private static Sql TableList;
		// Sql for droping schema
		private static Sql DropDatabase;
		private string displayName;

		public DatabaseTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
			Sql = TableList;
			TrlParser tp = new TrlParser(trl);
			// The schema segment of the path is the only parameter, bound to the ? in the query
			// text.
			Parameters = new object[] { tp.Schema };
			Description = Global.GetString(typeof(DatabaseTrl), "Database {0}", tp.Schema);
		}

		protected override object EncapsulateData(object data)
		{
			return new DBObjectLiveCache(this, data);
		}

		#region ITrlList Members

		public virtual TrlCollection GetTrls()
		{
			// One parser is reused for every child, and each child reads t.Trl right after its
			// Type is set.
			TrlParser t = new TrlParser(this);
			TrlCollection ret = new TrlCollection();
			t.Type = "TABLE";
			ret.Add(new TableListTrl(t.Trl, t, Connection));
			if (Connection.Version >= new DatabaseVersion("5.0.2"))
			{
				t.Type = "VIEW";
				ret.Add(new TableListTrl(t.Trl, Connection));
			}
			// The index folder is built as IndexSchemaListTrl on 5.0.3 and later, and as
			// IndexListTrl on older servers.
			t.Type = "INDEX";
			if (Connection.Version >= new DatabaseVersion("5.0.3"))
				ret.Add(new IndexSchemaListTrl(t.Trl, Connection));
			else
				ret.Add(new IndexListTrl(t.Trl, Connection));
			// Procedures and functions need 5.0.1, and triggers also need 5.0.10. A 5.0.5 server
			// gets procedure and function folders but no trigger folder.
			if (Connection.Version >= new DatabaseVersion("5.0.1"))
			{
				t.Type = "STOREDPROC";
				ret.Add(new CodeListTrl(t.Trl, Connection));
				t.Type = "FUNCTION";
				ret.Add(new CodeListTrl(t.Trl, Connection));
				// triggers are available from 5.0.10
				if (Connection.Version >= new DatabaseVersion("5.0.10"))
				{
					t.Type = "TRIGGER";
					ret.Add(new TriggerListTrl(t.Trl, Connection));
				}
			}
			return ret;
		}
		#endregion

		#region ITrlShow Members

		public override System.Windows.Forms.Control Show(System.Windows.Forms.Control oldControl)
		{
			return new DatabaseViewControl(Connection, this);
		}
		#endregion

		#region ITrlObject Members

		public bool InSchema { get { return false; } }
		public string ParentDescription { get { return null; } }
		public bool SystemObject { get; set; }
		public string SubFolder
		{
			get
			{
				if (SystemObject)
					return ObjectTrl.SystemFolderString;
				return null;
			}
		}

		#endregion

		public static void Init()
		{
			TableList = new Sql
				(
				typeof(DatabaseTrl),
				"TableList",
				"Display contents of a database",
				"SHOW TABLE STATUS FROM {{Quote(?)}}",
				"MySQL", // Provider
				"3.23"	 // Version
			);
			TableList.Add("SHOW TABLES FROM {{Quote(?)}}", "MySQL", "2.0");
			DropDatabase = new Sql
				(
				typeof(DatabaseTrl),
				"DropDatabase",
				"Drop database",
				"DROP DATABASE `{0}`;",
				"MySQL", // Provider
				"2.0"	 // Version
			);
		}
		#region ITrlImages Members

		public virtual int ImageIndex { get { return 206; } }
		public int SelectedImageIndex { get { return ImageIndex; } }
		public int StateImageIndex { get { return -1; } }

		#endregion

		#region ITrlDrop Members

		public virtual string DisplayName
		{
			// Falls back to Name until a display name is assigned.
			get { return displayName ?? Name; }
			set { displayName = value; }
		}
		public virtual string GetDropSql(object options)
		{
			// Backticks are doubled so the name stays inside the backquoted identifier. For
			// example, a`b becomes a``b, giving DROP DATABASE `a``b`;.
			string name = Name == null ? null : Name.Replace("`", "``");
			return String.Format(DropDatabase.String(Connection), name);
		}

		public ITrl[] GetDropExtraTrls(object options)
		{
			// Null means there are no extra nodes to drop along with this database.
			return null;
		}

		public string FilterName
		{
			get { return Name; }
		}

		#endregion
	}
}
