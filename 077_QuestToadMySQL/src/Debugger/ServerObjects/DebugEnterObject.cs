/*
 * Registers the DEBUGENTER stored procedure as a server-side object for MySQL 5.0.3 and later,
 * reached through one lazily created singleton. Init adds the procedure text to the shared Sql
 * object that the constructor passes to the base class. When the procedure runs, it writes an
 * entry row for the calling connection to DEBUGLOG. It then blocks on a per-connection named lock
 * and removes its DEBUGLOG rows once GET_LOCK returns.
 */
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using System;
using System.Collections.Generic;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  public class DebugEnterObject : DebugBaseObject
  {
    private static Sql sql = new Sql(typeof(DebugEnterObject), "DebugEnterProcedure", "Debug enter procedure");
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static DebugEnterObject instance;
    public static DebugEnterObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugEnterObject();
        }
        return instance;
      }
    }

    private DebugEnterObject() :
      base(sql, "DEBUGENTER")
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
      return new List<IServerSideObject>(){ DebugLogObject.Instance };
    }
    public override object GetCustomizationObject(IConnection connection) { return null; }

    public static void Init()
    {
      // u is 1 when questdebug has no routine named i + 'impl', or when that copy's last_altered
      // is older than d.n's; otherwise u is 0. Routine names and schemas are lowercased before
      // they are compared, so i, d and n match only in lower case. If this connection already
      // holds toadbreak_<cid>, it waits on toadbreak2_<cid> instead. The DEBUGLOG row lives only
      // while GET_LOCK blocks, for up to 1000000 seconds.
      sql.Add(
@"CREATE PROCEDURE lorlefen.DEBUGENTER(t VARCHAR(10), d VARCHAR(64), n VARCHAR(64), i VARCHAR(64))
READS SQL DATA
BEGIN
	DECLARE cid INT;
  DECLARE dlm DATETIME;
  DECLARE olm DATETIME;
  DECLARE u INT;
  SELECT connection_id() INTO cid;
  IF EXISTS (SELECT 'X' FROM information_schema.routines
	            WHERE routine_type = t AND LOWER(routine_schema) = 'questdebug'
							  AND LOWER(routine_name) = CONCAT(i,'impl'))
	THEN
		SELECT last_altered FROM information_schema.routines
	 	 WHERE routine_type = t AND LOWER(routine_schema) = 'questdebug'
	     AND LOWER(routine_name) = CONCAT(i,'impl') INTO dlm;
		SELECT last_altered FROM information_schema.routines
	 	 WHERE routine_type = t AND LOWER(routine_schema) = d
	     AND LOWER(routine_name) = n INTO olm;
		IF dlm < olm THEN
      SELECT 1 INTO u;
    ELSE
      SELECT 0 INTO u;
		END IF;
	ELSE
    SELECT 1 INTO u;
	END IF;
  IF t = 'FUNCTION' THEN
    UPDATE DEBUGSTEPINFO SET step = 'I' WHERE connectionid = cid;
  END IF;
  INSERT INTO DEBUGLOG (connectionid, type, db, name, value) VALUES (cid, t, d, n, u);
  IF IS_USED_LOCK(CONCAT('toadbreak_', cid)) = cid THEN
    DO GET_LOCK(CONCAT('toadbreak2_', cid), 1000000);
  ELSE
    DO GET_LOCK(CONCAT('toadbreak_', cid), 1000000);
  END IF;
  DELETE FROM DEBUGLOG WHERE connectionid = cid;
END;", "MySQL", "5.0.3");
    }
  }
}
