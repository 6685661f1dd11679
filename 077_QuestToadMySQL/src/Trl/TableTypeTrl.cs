/*
 * Lists a server's storage engines, each as a child node, or is one of those children. From 4.1.0
 * the list comes from a query, keeping only supported, non-alias engines sorted by name. Older
 * servers get a fixed set of five. Init must run first, because the list constructor copies the
 * shared query.
 */
using System;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.Trl
{
  public sealed class TableTypeTrl : SqlTrl
  {
    private static Sql ListTableTypesSql;

    private bool useSql;
    private bool defaultType;
    private bool list;

    /// <summary>
    /// Creates the list node. Connections of 4.1.0 or later, or none at all, decide whether the
    /// query or the fixed list is used.
    /// </summary>
    public TableTypeTrl( string uri, IConnection conn )
      : base( uri, conn )
    {
      this.Sql = ListTableTypesSql;
      if( conn != null && conn.Version >= new DatabaseVersion( "4.1.0" ) )
        useSql = true;
      list = true;
    }

    /// <summary>
    /// Creates a leaf: list stays false, so GetTrls returns null.
    /// </summary>
    public TableTypeTrl( bool def, string uri, IConnection conn )
      : base( uri, conn )
    {
      defaultType = def;
    }

    public bool Default
    {
      get
      {
        return defaultType;
      }
    }

    /// <summary>
    /// Column 0 is the name, column 1 the support flag and column 2 the comment. For example,
    /// InnoDB, DEFAULT, or a plain comment, yields a default child at Location/InnoDB. Rows marked
    /// NO, or with comments starting Alias, yield null.
    /// </summary>
    protected override ITrl CreateTrl( FastRow row )
    {
      string table_type = MySQLConnection.DecodeRaw( Connection, row, 1 );
      string table_type_name = MySQLConnection.DecodeRaw( Connection, row, 0 );
      string table_type_comment = MySQLConnection.DecodeRaw( Connection, row, 2 );

      bool defaultTable = table_type.Equals( "DEFAULT" );
      if( defaultTable || table_type.Equals( "YES" ) )
      {
        if( !table_type_comment.StartsWith( "Alias" ) ) // filter Alias types
        {
          return new TableTypeTrl( defaultTable, Location + "/" + TrlParser.Encode( table_type_name ), Connection );
        }
      }

      return null;
    }

    public override TrlCollection GetTrls()
    {
      if( !list )
        return null;

      if( useSql ) // no need to add known types since we extended the types
      {
        // Keyed by name, so children come out alphabetically, and a later child with the same name
        // replaces an earlier one.
        System.Collections.SortedList sorted = new System.Collections.SortedList();
        foreach( ITrl t in base.GetTrls() )
        {
          sorted[t.Name] = t;
        }

        TrlCollection tc = new TrlCollection();
        foreach( ITrl t in sorted.Values )
          tc.Add( t );
        return tc;
      }
      else
      {
        IConnection conn = this.Connection;
        return new TrlCollection(
            // default
            new TableTypeTrl( true, Location + "/MyISAM", conn ),
           // The ISAM storage engine was removed in MySQL 5.0 and can no longer be used.
            new TableTypeTrl( false, Location + "/ISAM", conn ),
            new TableTypeTrl( false, Location + "/InnoDB", conn ),
            new TableTypeTrl( false, Location + "/HEAP", conn ),
            // The Merge storage engine was formerly known as MRG_MyISAM.
            new TableTypeTrl( false, Location + "/MERGE", conn )
        );
      }
    }

    /// <summary>
    /// Registers SHOW TABLE TYPES for 4.1 and SHOW ENGINES for 4.1.2.
    /// </summary>
    public static void Init()
    {
      ListTableTypesSql = new Sql( typeof( TableTypeTrl ), "TableType", "List the available supported table types",
@"SHOW TABLE TYPES", "MySQL", "4.1" );

      ListTableTypesSql.Add(
@"SHOW ENGINES", "MySQL", "4.1.2" );
    }
  }
}
