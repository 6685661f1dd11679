/*
 * Registers the DEBUGSTEPINFO InnoDB table for MySQL 5.0.3 and later through a lazily created
 * singleton, with DebugObjects.Instance as its one dependency. Init adds the CREATE TABLE text to
 * the shared Sql object that the constructor gives the base class.
 */
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using System;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  public class DebugStepInfoObject : DebugBaseObject
  {
    private static Sql sql = new Sql(typeof(DebugStepInfoObject), "DebugStepInfoTable", "Debug step info table");
    private static DebugStepInfoObject instance;
    public static DebugStepInfoObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugStepInfoObject();
        }
        return instance;
      }
    }

    private DebugStepInfoObject() :
      base(sql, "DEBUGSTEPINFO")
    {
    }
    public override List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject>() { DebugObjects.Instance };
    }
    public override bool CanHandle(IConnection connection)
    {
      return connection.Type == "MySQL" && connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    public static void Init()
    {
      sql.Add(
@"CREATE TABLE lorlefen.DEBUGSTEPINFO (
  connectionid int NOT NULL,
  step enum('C','S','O','I') NOT NULL,
	stackdepth INT NULL,
  callstackdepth INT NULL,
  PRIMARY KEY (connectionid)
) ENGINE=InnoDB;", "MySQL", "5.0.3");
    }
  }
}
