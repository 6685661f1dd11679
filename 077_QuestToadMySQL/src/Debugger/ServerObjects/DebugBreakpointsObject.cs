/*
 * A single shared server-side object stands for a table named DEBUGBREAKPOINTS. It is created on
 * first use of Instance, and it depends on DebugObjects. It handles MySQL connections from version
 * 5.0.3 on. Init adds the MySQL 5.0.3 CREATE TABLE text to the same static Sql object that the
 * constructor hands to the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Quest.Toad.Util;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Db;
using Quest.Toad;
using Quest.Toad.Debugger;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
	public class DebugBreakpointsObject : DebugBaseObject
	{
		private static DebugBreakpointsObject instance;
		private static Sql sql = new Sql(typeof(DebugBreakpointsObject),
			"DebugBreakpointsTable", "Debug breakpoints table");

		/// <summary>
		/// Built on first read and returned on every later read, so all callers share one object.
		/// </summary>
		public static DebugBreakpointsObject Instance
		{
			get
			{
				if (instance == null)
					instance = new DebugBreakpointsObject();
				return instance;
			}
		}

		private DebugBreakpointsObject()
			: base(sql, "DEBUGBREAKPOINTS")
		{

		}

		public override List<IServerSideObject> Dependencies(IConnection connection)
		{
			List<IServerSideObject> deps = new List<IServerSideObject>();

			deps.Add(DebugObjects.Instance);

			return deps;
		}

		public override bool CanHandle(IConnection connection)
		{
			// The 5.0.3 floor matches the version under which Init registers the CREATE TABLE
			// statement.
			return connection.Type == "MySQL" &&
				connection.Version >= new DatabaseVersion(5, 0, 3);
		}

		public static void Init()
		{
			// The primary key spans every column, so each breakpoint is unique per connection id,
			// type, db, name and line, and an exact duplicate insert is rejected.
			sql.Add(@"CREATE TABLE lorlefen.DEBUGBREAKPOINTS (
  connectionid int NOT NULL,
  type varchar(10) NOT NULL,
  db varchar(64) NOT NULL,
  name varchar(64) NOT NULL,
  line int NOT NULL,
  PRIMARY KEY (connectionid,type,db,name,line)
) ENGINE=InnoDB;",
				"MySQL", "5.0.3");
		}
	}
}
