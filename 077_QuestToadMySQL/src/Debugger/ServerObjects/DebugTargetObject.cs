/*
 * Registers the DEBUGTARGET InnoDB table for MySQL 5.0.3 and later through a lazily created
 * singleton that depends on DebugObjects.Instance. Init adds the CREATE TABLE text to the shared
 * Sql object that the constructor gives the base class.
 */
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using System;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  public class DebugTargetObject : DebugBaseObject
  {
    private static Sql sql = new Sql(typeof(DebugTargetObject), "DebugTargetTable", "Debug target table");
    private static DebugTargetObject instance;
    public static DebugTargetObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugTargetObject();
        }
        return instance;
      }
    }
    
    private DebugTargetObject() :
      base(sql, "DEBUGTARGET")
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
      // The key covers all four columns, so one routine can have many rows, one per line. The same
      // type, db, name and line can appear only once.
      sql.Add(
@"CREATE TABLE lorlefen.DEBUGTARGET (
  type varchar(10) NOT NULL,
  db varchar(64) NOT NULL,
  name varchar(64) NOT NULL,
  line int NOT NULL,
  PRIMARY KEY (type,db,name,line)
) ENGINE=InnoDB;", "MySQL", "5.0.3");
    }
  }
}
