using System;
using System.Collections.Generic;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.LocalStorage
{
  /// <summary>
  /// Describes the STOREDQUERYCOLUMNSTABLE table that stores the column definitions of stored cube slice queries.
  /// </summary>
  public class StoredQueryColumnsObject : PermissionTableObject
  {
    private static StoredQueryColumnsObject instance;
    private static Sql sql = new Sql( typeof( StoredQueryColumnsObject ), "StoredQueryColumnsTable", "Local stored cube slice query columns definition table" );

    public static StoredQueryColumnsObject Instance
    {
      get
      {
        if( instance == null )
        {
          instance = new StoredQueryColumnsObject();
        }

        return instance;
      }
    }

    private StoredQueryColumnsObject()
      : base( sql, "_TOADLS", "STOREDQUERYCOLUMNSTABLE" )
    {
    }

    #region Implementation of IServerSideObject

    public override DatabaseVersion Version
    {
      get
      {
        return new DatabaseVersion( 1, 0 );
      }
    }

    /// <summary>
    /// Null means not installed, and any missing dependency gives null. Otherwise the objects of
    /// this type in the schema are listed. A name match returns 1.0 unless that entry has image
    /// index 394.
    /// </summary>
    public override DatabaseVersion ExistingVersion( IConnection connection )
    {
      foreach( IServerSideObject t in this.Dependencies( connection ) )
      {
        if( t.ExistingVersion( connection ) == null )
          return null;
      }
      string name = this.DatabaseObject;
      string type = this.ObjectType;
      string schema = this.Schema;
      object trl = TrlScheme.CreateTrl( connection.TypeTrl.Location + type + "/" + TrlParser.Encode( schema ), connection );

      ITrlList list = trl as ITrlList;
      if( list != null ) // there can't be any overloaded version of the trl if it doesn't exist
      {
        ICollection<ITrl> trls = list.GetTrls();

        foreach( ITrl t in trls )
        {
          // Case is ignored, so storedquerycolumnstable also counts as a match.
          if( string.Compare( t.Name, name, true ) == 0 ) // found a match by name
          {
            ITrlImages img = t as ITrlImages;
            if( img == null || img.ImageIndex != 394 ) // there is a object with that name, but it is not a table
              return new DatabaseVersion( 1, 0 );
          }
        }
      }

      return null;
    }

    public override List<IServerSideObject> Dependencies( IConnection connection )
    {
      return new List<IServerSideObject>( new IServerSideObject[] { ObjectSchemaObject.Instance } );
    }

    #endregion

    /// <summary>
    /// Object availability check
    /// </summary>
    /// <param name="connection">Connection to check</param>
    /// <returns>True if the connection is handled, false otherwise</returns>
    public override bool CanHandle( IConnection connection )
    {
      // The check is on the MySQLConnection type rather than a type string. Version 5.0.3 or later
      // is required, matching the script registered in Init.
      return connection is MySQLConnection && connection.Version >= new DatabaseVersion( 5, 0, 3 );
    }

    /// <summary>
    /// Initializes the object
    /// </summary>
    public static void Init()
    {
      // Columns are keyed by database, query name and position, so one query cannot hold two
      // columns at the same position.
      sql.Add(
"CREATE TABLE _TOADLS.STOREDQUERYCOLUMNSTABLE (\r\n" +
"  Database_Name VARCHAR(64) NOT NULL,\r\n" +
"  Query_Name VARCHAR(64) NOT NULL,\r\n" +
"  Column_Position INTEGER NOT NULL,\r\n" +
"  Column_Trl TEXT NOT NULL,  \r\n" +
"  PRIMARY KEY (Database_Name, Query_Name, Column_Position)\r\n" +
");", "MySQL", "5.0.3" );
    }    
  }
}
