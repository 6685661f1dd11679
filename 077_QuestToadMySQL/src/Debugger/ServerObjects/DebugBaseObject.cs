using System;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Db;
using Quest.Toad.Doe;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
  /// <summary>
  /// Base Class for Debugger Server Side Objects
  /// </summary>
  public class DebugBaseObject : PermissionTableObject
  {
    public DebugBaseObject( Sql sql, string databaseObject )
      : base( sql, databaseObject )
    {
    }

    /// <summary>
    /// Version of the database object
    /// </summary>
    public override DatabaseVersion Version
    {
      get
      {
        return new DatabaseVersion( 2, 0 );
      }
    }

    ///<summary>
    ///<para>Describes the version of an Existing Object on a database.</para>
    ///<para>Used when the object type and name is same, but version is different</para>
    ///<para>
    ///An example is a Package Body with no Specifications in a database.
    ///</para>
    ///</summary>
    /// <param name="connection"></param>
    /// <returns>
    /// 	<strong><see langword="NULL"/></strong> - If the version is the same or is not applicable
    /// </returns>
    public override DatabaseVersion ExistingVersion( IConnection connection )
    {
      DatabaseVersion dv = base.ExistingVersion( connection );

      // The base reports an install, but the DEBUGCALLSTACK table is absent from that schema. In
      // that case 2.0 is returned instead of the base result.
      if( dv != null && // debug version 1.0 exists
          !PermissionTableObject.ObjectExists( connection, "TABLE", "lorlefen", "DEBUGCALLSTACK" ) )
      {
        // version 2 of debugger not installed yet
        return new DatabaseVersion( 2, 0 );
      }
      return dv;
    }

    public override ScriptInfo GetScript( object customizationObject, DatabaseVersion existingVersion, IConnection connection )
    {
      ScriptInfo script = base.GetScript( customizationObject, existingVersion, connection );

      // A DROP is prepended only when the existing version is 1.0. STOREDPROC is rewritten to
      // PROCEDURE for the SQL keyword, e.g. DROP PROCEDURE lorlefen.DEBUGLEAVE;
      if( ExistingVersion( connection ) == new DatabaseVersion( 1, 0 ) )
      {
        string type = ObjectType;
        if( type == "STOREDPROC" ) // switch the type for dropping
          type = "PROCEDURE";

        // Add a DROP statement to the create for any old debugger objects
        script.NotificationInfo[0].Statement.Insert(
          0,
          string.Format( "DROP {0} {1}.{2};\n", type, "lorlefen", DatabaseObject )
        );
      }
      return script;
    }
  }
}
