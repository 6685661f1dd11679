/*
 * Registers the DEBUGWAIT stored procedure for MySQL 5.0.3 and later through a lazily created
 * singleton. Init adds the procedure text to the shared Sql object that the constructor gives the
 * base class. The procedure polls the named locks that DEBUGENTER takes for a given connection id
 * and returns only once the lock it watches is free.
 */
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using System;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  public class DebugWaitObject : DebugBaseObject
  {
    private static Sql sql = new Sql(typeof(DebugWaitObject), "DebugWaitProcedure", "Debug wait procedure");
    private static DebugWaitObject instance;
    public static DebugWaitObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugWaitObject();
        }
        return instance;
      }
    }

    private DebugWaitObject() :
      base(sql, "DEBUGWAIT")
    {
    }

    public override bool CanHandle(IConnection connection)
    {
      return connection.Type == "MySQL" && connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    protected override string ObjectType
    {
      get { return "STOREDPROC"; }
    }


    public override List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject>() { DebugObjects.Instance };
    }
    public override object GetCustomizationObject(IConnection connection) { return null; }

    public static void Init()
    {
      // cid names the connection being debugged, and the caller is compared through
      // connection_id(). A caller that holds toadbreak_<cid> itself waits for toadbreak2_<cid>;
      // any other caller waits for toadbreak_<cid>. Each wait checks every 0.1 seconds and has no
      // time limit.
      sql.Add(
@"CREATE PROCEDURE lorlefen.DEBUGWAIT(IN cid INT)
READS SQL DATA
BEGIN
  IF IS_USED_LOCK(CONCAT('toadbreak_',cid)) = connection_id() THEN
    WHILE IS_USED_LOCK(CONCAT('toadbreak2_',cid)) IS NOT NULL DO
      DO SLEEP(0.1);
    END WHILE;
  ELSE
    WHILE IS_USED_LOCK(CONCAT('toadbreak_',cid)) IS NOT NULL DO
      DO SLEEP(0.1);
    END WHILE;
  END IF;
END;", "MySQL", "5.0.3");
    }
  }
}
