/*
 * Describes the DEBUGLEAVE stored procedure through one lazily created instance. Init registers
 * its CREATE text for MySQL 5.0.3 and later. The debug log object must be installed first.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Db;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  public class DebugLeaveObject : DebugBaseObject
  {
    private static DebugLeaveObject instance;
    /// <summary>
    /// Shared by every instance and empty until Init adds the create statement.
    /// </summary>
    private static Sql sql = new Sql( typeof( DebugLeaveObject ), "DebugLeaveFunction", "Debug leave function" );

    public static DebugLeaveObject Instance
    {
      get
      {
        if( instance == null )
        {
          instance = new DebugLeaveObject();
        }
        return instance;
      }
    }

    private DebugLeaveObject()
      : base( sql, "DEBUGLEAVE" )
    {
    }

    public override bool CanHandle( IConnection connection )
    {
      return connection.Type == "MySQL" && connection.Version >= new DatabaseVersion( 5, 0, 3 );
    }

    /// <summary>
    /// Type of the database object
    /// </summary>
    protected override string ObjectType
    {
      get
      {
        return "STOREDPROC";
      }
    }

    /// <summary>
    /// DEBUGLOG has to exist first, since the procedure inserts into it and deletes from it.
    /// </summary>
    public override List<IServerSideObject> Dependencies( IConnection connection )
    {
      return new List<IServerSideObject>( new IServerSideObject[]{
        DebugLogObject.Instance});
    }

    public override object GetCustomizationObject( IConnection connection )
    {
      return null;
    }

    public static void Init()
    {
      // Logs a Leave row, then waits up to 1000000 seconds on a lock keyed by the connection id:
      // toadbreak2_<id> if this connection already holds toadbreak_<id>, else toadbreak_<id>. It
      // then deletes this connection's log rows.
      sql.Add(
"CREATE PROCEDURE lorlefen.DEBUGLEAVE()\r\n" +
"READS SQL DATA\r\n" +
"BEGIN\r\n" +
"\tDECLARE cid INT;\r\n" +
"\r\n" +
"  SELECT connection_id() INTO cid;\r\n" +
"  INSERT INTO DEBUGLOG (connectionid, type) VALUES (cid, 'Leave');\r\n" +
"\r\n" +
"  IF IS_USED_LOCK(CONCAT('toadbreak_', cid)) = cid THEN\r\n" +
"    DO GET_LOCK(CONCAT('toadbreak2_', cid), 1000000);\r\n" +
"  ELSE\r\n" +
"    DO GET_LOCK(CONCAT('toadbreak_', cid), 1000000);\r\n" +
"  END IF;\r\n" +
"\r\n" +
"  DELETE FROM DEBUGLOG WHERE connectionid = cid;\r\n" +
"END;", "MySQL", "5.0.3" );
    }
  }
}
