/*
 * Holds the editable parts of a MySQL trigger: name, database, table, event, timing and body. It
 * can be filled from an existing trigger node by FromTrl and turned into DROP and CREATE
 * statements. Every setter except Statement calls OnPropertiesUpdated, so changing the body alone
 * raises no update. Clone copies all values, including the connection, into a new instance.
 */
using System;
using System.ComponentModel;

using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;
using System.Drawing.Design;
using Quest.Toad.Trl;
using Quest.Toad.MySQL.Trl;

namespace Quest.Toad.MySQL.Doe.Trigger
{
  public sealed class TriggerProperties : FilteredObject, ICloneable
  {
    /// <summary>
    /// Set only by the constructors; SchemaContext reads its schema node.
    /// </summary>
    private IConnection connection;

    private string name;
    private ITrl schema;
    private ITrl table;
    private TriggerEventEnum triggerEvent;
    private TriggerTimingEnum triggerTiming;
    private string statement;

    /// <summary>
    /// Named by the TrlEditor attribute on Schema, so the database picker starts from the
    /// connection's schema node.
    /// </summary>
    [Browsable( false )]
    public ITrl SchemaContext
    {
      get
      {
        return connection.SchemaTrl;
      }
    }

    [Browsable( false )]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
        OnPropertiesUpdated( this, null );
      }
    }

    [GlobalizedName( "Database" )]
    [GlobalizedCategory( " General" )]
    [PropertyOrder( 1 )]
    [TrlEditor( "SchemaContext", TrlDisplayType.Database )]
    [Editor( typeof( TrlEditor ), typeof( UITypeEditor ) )]
    public ITrl Schema
    {
      get
      {
        return schema;
      }
      set
      {
        schema = value;
        OnPropertiesUpdated( this, null );
      }
    }

    /// <summary>
    /// The editor attribute names the Schema property, so the table picker is scoped to whichever
    /// database is currently selected.
    /// </summary>
    [Editor( typeof( TrlEditor ), typeof( UITypeEditor ) )]
    [TrlEditor( "Schema", TrlDisplayType.Database, "TABLE", null, true )]
    [GlobalizedCategory( " General" )]
    [GlobalizedName( "Table" )]
    [PropertyChange( true )]
    [PropertyOrder( 2 )]
    public ITrl Table
    {
      get
      {
        return table;
      }
      set
      {
        table = value;
        OnPropertiesUpdated( this, null );
      }
    }

    [GlobalizedCategory( " General" )]
    [GlobalizedName( "Event" )]
    [PropertyChange( true )]
    public TriggerEventEnum TriggerEvent
    {
      get
      {
        return triggerEvent;
      }
      set
      {
        triggerEvent = value;
        OnPropertiesUpdated( this, null );
      }
    }

    [GlobalizedCategory( " General" )]
    [GlobalizedName( "Timing" )]
    [PropertyChange( true )]
    public TriggerTimingEnum TriggerTiming
    {
      get
      {
        return triggerTiming;
      }
      set
      {
        triggerTiming = value;
        OnPropertiesUpdated( this, null );
      }
    }

    [Browsable( false )]
    public string Statement
    {
      get
      {
        return statement;
      }
      set
      {
        statement = value;
      }
    }

    /// <summary>
    /// Quotes database and trigger names with backticks, e.g. db and trg give DROP TRIGGER
    /// `db`.`trg`;
    /// </summary>
    public string GenerateDropString()
    {
      return string.Format( "DROP TRIGGER `{0}`.`{1}`;\n",
          schema.Name,
          Name );
    }

    /// <summary>
    /// Placeholders are filled out of argument order: timing {3} and event {4} come before ON {2}.
    /// For example, db, trg, Before, Insert and body SET NEW.a=1 give CREATE TRIGGER `db`.`trg`
    /// BEFORE INSERT, then ON &lt;table&gt; FOR EACH ROW, then SET NEW.a=1; on its own line.
    /// </summary>
    public string GenerateCreateString()
    {
      string stmt = statement;
      // Adds a closing semicolon only when the body lacks one, so the statement is terminated
      // exactly once.
      if( !statement.EndsWith( ";" ) )
      {
        stmt += ";";
      }
      return string.Format( "CREATE TRIGGER `{0}`.`{1}` {3} {4}\n    ON {2} FOR EACH ROW\n{5}\n",
          schema.Name,
          Name,
          TrlScheme.ObjectName( table ),
          triggerTiming.ToString().ToUpper(),
          triggerEvent.ToString().ToUpper(),
          stmt );
    }


    public TriggerProperties( IConnection connection )
    {
      this.connection = connection;
    }

    #region ICloneable Members

    public object Clone()
    {
      return new TriggerProperties( connection, name, schema, table, triggerEvent, triggerTiming, statement );
    }

    #endregion

    /// <summary>
    /// The trigger node's extra part holds the trigger name. Clearing it and switching the type to
    /// TABLE yields the owning table's address. Switching to DATABASE and dropping the object name
    /// then yields the database's address.
    /// </summary>
    public static TriggerProperties FromTrl( ITrl trl )
    {
      TriggerProperties triggerProperties = new TriggerProperties( trl.Connection );

      TrlParser p = new TrlParser( trl );

      triggerProperties.name = p.Extra[0];

      p.Extra = null;
      p.Type = "TABLE";
      TableTrl tableTrl = new TableTrl( p.Trl, trl.Connection );
      p.Type = "DATABASE";
      p.DatabaseObject = null;

      triggerProperties.schema = new DatabaseTrl( p.Trl, trl.Connection );
      triggerProperties.table = tableTrl;

      // Reads the first row of the node's data: column 1 holds the event, column 3 the body and
      // column 4 the timing.
      Quest.FastData.FastTable table = ( Quest.FastData.FastTable ) ( ( TriggerTrl ) trl ).Data;
      Quest.FastData.FastRow row = table.Rows[0];

      // Matching is case-insensitive. Any other value leaves the enum at its default.
      switch( row[1].ToString().ToUpper() )
      {
        case "DELETE":
          triggerProperties.triggerEvent = TriggerEventEnum.Delete;
          break;

        case "INSERT":
          triggerProperties.triggerEvent = TriggerEventEnum.Insert;
          break;

        case "UPDATE":
          triggerProperties.triggerEvent = TriggerEventEnum.Update;
          break;
      }

      switch( row[4].ToString().ToUpper() )
      {
        case "AFTER":
          triggerProperties.triggerTiming = TriggerTimingEnum.After;
          break;

        case "BEFORE":
          triggerProperties.triggerTiming = TriggerTimingEnum.Before;
          break;
      }

      triggerProperties.statement = row[3].ToString();

      return triggerProperties;
    }

    private TriggerProperties( IConnection connection, string name, ITrl schema, ITrl table, TriggerEventEnum triggerEvent, TriggerTimingEnum triggerTiming, string statement )
    {
      this.connection = connection;
      this.name = name;
      this.schema = schema;
      this.table = table;
      this.triggerEvent = triggerEvent;
      // Goes through the TriggerTiming setter, so OnPropertiesUpdated is raised while the clone is
      // being built.
      this.TriggerTiming = triggerTiming;
      this.statement = statement;
    }
  }
}
