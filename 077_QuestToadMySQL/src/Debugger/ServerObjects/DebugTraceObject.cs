/*
 * Defines three MySQL stored procedures that the server-side debugger calls, each wrapped in a
 * lazily created singleton that applies only to MySQL 5.0.3 or later. DEBUGTRACE runs at each
 * traced line. It reads the current connection's step state from DEBUGSTEPINFO and decides whether
 * to stop. When it stops, it writes a 'Trace' row to DEBUGLOG and blocks on a named lock.
 * DEBUGENABLE takes the per-connection lock and clears the log, and DEBUGDELETE logs a 'Delete'
 * row. Each class's static Init fills the Sql object that its private constructor passes to the
 * base class.
 */
using System;
using System.Collections.Generic;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  /// <summary>
  /// This is the procedure that is called by the server side code when either a trace occurs or
  /// when a breakpoint is hit.
  /// </summary>
  public class DebugTraceObject : DebugBaseObject
  {
    private static DebugTraceObject instance;
    /// <summary>
    /// Built on first access; every later call returns that same object.
    /// </summary>
    public static DebugTraceObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugTraceObject();
        }
        return instance;
      }
    }

    /// <summary>
    /// The static sql field is initialized when the type is first used, before Instance can run
    /// this constructor, so the base receives a non-null Sql.
    /// </summary>
    private DebugTraceObject() : base(sql, "DEBUGTRACE")
    {
    }

    /// <summary>
    /// The 5.0.3 minimum matches the version under which Init registers the procedure text.
    /// </summary>
    public override bool CanHandle(IConnection connection)
    {
      return connection.Type == "MySQL" &&
        connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    protected override string ObjectType
    {
      get { return "STOREDPROC"; }
    }
    /// <summary>
    /// Lists the objects for the three tables that the procedure body reads or writes: breakpoints,
    /// step info and the log.
    /// </summary>
    public override List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject> { DebugBreakpointsObject.Instance,
          DebugStepInfoObject.Instance, DebugLogObject.Instance }; 
    }

    public override object GetCustomizationObject(IConnection connection)
    {
      return null;
    }

    private static Sql sql =
       new Sql(typeof(DebugTraceObject), "DebugTraceFunction",
       "Debug trace function");
    /// <summary>
    /// The procedure stops on step mode 'I', on 'O' when the call depth drops below the stored
    /// depth, or on 'S' when it is at or below it. It also stops on a breakpoint matching type,
    /// database, name and line. For example, with stsd = 3, sd = 2 stops under 'O' and sd = 3 stops
    /// only under 'S'. If this connection already holds toadbreak_cid, it waits on toadbreak2_cid
    /// instead. Once GET_LOCK returns, the connection's log rows are deleted.
    /// </summary>
    public static void Init()
    {
      sql.Add("CREATE PROCEDURE lorlefen.DEBUGTRACE(t VARCHAR(10), d VARCHAR(64), n VARCHAR(64), IN l INT)" +
@"
READS SQL DATA
BEGIN
  DECLARE cid INT;
	DECLARE st ENUM('C','S','O','I');
	DECLARE stsd INT;
  DECLARE sd INT;
	SELECT connectionid, step, stackdepth, callstackdepth FROM DEBUGSTEPINFO
	 WHERE connectionid = connection_id() INTO cid, st, stsd, sd;
	IF (st = 'I') OR (st = 'O' AND sd < stsd) OR (st = 'S' AND sd <= stsd) OR
	   EXISTS (SELECT 'X' FROM DEBUGBREAKPOINTS a
		          WHERE connectionid = cid AND type = t
								AND db = d AND name = n AND line = l) THEN
    INSERT INTO DEBUGLOG (connectionid, type, name) VALUES (cid, 'Trace', l);
    IF IS_USED_LOCK(CONCAT('toadbreak_',cid)) = cid THEN
      DO GET_LOCK(CONCAT('toadbreak2_', cid), 1000000);
    ELSE
      DO GET_LOCK(CONCAT('toadbreak_', cid), 1000000);
    END IF;
    DELETE FROM DEBUGLOG WHERE connectionid = cid;
	END IF;
END;", 
"MySQL", "5.0.3");
 
    }
  }

  /// <summary>
  /// Follows the same singleton and version pattern; its procedure takes this connection's
  /// toadbreak_ lock with a 10-second wait, then clears its DEBUGLOG rows.
  /// </summary>
  public class DebugEnableObject : DebugBaseObject
  {
    private static DebugEnableObject instance;
    public static DebugEnableObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugEnableObject();
        }
        return instance;
      }
    }

    private DebugEnableObject() : base(sql, "DEBUGENABLE")
    {
    }

    public override bool CanHandle(IConnection connection)
    {
      return connection.Type == "MySQL" &&
        connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    protected override string ObjectType
    {
      get { return "STOREDPROC"; }
    }
    /// <summary>
    /// Only DEBUGLOG is touched by the procedure body.
    /// </summary>
    public override List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject> { DebugLogObject.Instance };
    }

    public override object GetCustomizationObject(IConnection connection)
    {
      return null;
    }

    private static Sql sql =
       new Sql(typeof(DebugEnableObject), "DebugEnableProcedure",
       "Debug enable procedure");
    public static void Init()
    {
      sql.Add("CREATE PROCEDURE lorlefen.DEBUGENABLE()" +
@"
READS SQL DATA
BEGIN
  DECLARE cid INT;
	SELECT connection_id() INTO cid;
	DO GET_LOCK(CONCAT('toadbreak_',cid),10);
  DELETE FROM DEBUGLOG WHERE connectionid = cid;
END;",
"MySQL", "5.0.3");

    }
  }

  /// <summary>
  /// Its procedure records the given name in DEBUGLOG as a 'Delete' row for the calling connection.
  /// </summary>
  public class DebugDeleteObject : DebugBaseObject
  {
    private static DebugDeleteObject instance;
    public static DebugDeleteObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new DebugDeleteObject();
        }
        return instance;
      }
    }

    private DebugDeleteObject() : base(sql, "DEBUGDELETE")
    {
    }

    public override bool CanHandle(IConnection connection)
    {
      return connection.Type == "MySQL" &&
        connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    protected override string ObjectType
    {
      get { return "STOREDPROC"; }
    }
    public override List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject> { DebugLogObject.Instance };
    }

    public override object GetCustomizationObject(IConnection connection)
    {
      return null;
    }

    private static Sql sql =
       new Sql(typeof(DebugDeleteObject), "DebugDeleteFunction",
       "Debug update function");
    public static void Init()
    {
      sql.Add("CREATE PROCEDURE lorlefen.DEBUGDELETE(IN n VARCHAR(64))" +
@"
READS SQL DATA
BEGIN
  INSERT INTO DEBUGLOG (connectionid, type, name) VALUES (connection_id(), 'Delete', n);
END;",
"MySQL", "5.0.3");

    }
  }
}
