/*
 * Holds the settings of one foreign key on a MySQL table for a property grid and turns them into a
 * FOREIGN KEY clause. GetScript assembles that clause from the source column list, then the
 * destination table and column list from the description properties, then the ON UPDATE and ON
 * DELETE actions. The owning TableProperties supplies the candidate columns, the schema context
 * and the fallback destination schema. Setters for the name, the column lists and the destination
 * table raise CommonUpdated so listeners can react to edits.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Doe.Table
{
  /// <summary>
  /// Represents a reference constraint.
  /// </summary>
  /// 
  public sealed class ConstraintProperties : GlobalizedObject
  {
    /// <summary>
    /// The owning table. The short constructor leaves the other fields at their defaults, and
    /// DestinationSchema falls back to this table's Schema.
    /// </summary>
    private TableProperties properties;
    private ConstraintActionEnum onDelete;
    private ConstraintActionEnum onUpdate;
    private TrlCollection sourceColumns = new TrlCollection();
    private TrlCollection destinationColumns = new TrlCollection();
    private ITrl destinationSchema;
    private ITrl destinationTable;
    private object tag;
    private string name;

    #region Private methods

    /// <summary>
    /// Wraps a name in MySQL quoting only when MySQLScheme reports that it needs quoting; otherwise
    /// the name is returned unchanged.
    /// </summary>
    private static string Quote(IConnection conn, string name)
    {
      MySQLScheme scheme = new MySQLScheme();
      if (scheme.NeedsQuoteInSql(conn, name))
      {
        return scheme.Quote(conn, name, true);
      }
      else
        return name;
    }

    #endregion

    /// <summary>
    /// Example: with Name "fk1", source columns a and b, destination column x, OnUpdate Cascade and
    /// OnDelete Restrict, and no name needing quotes, the result is "CONSTRAINT fk1 FOREIGN KEY (a,
    /// b) REFERENCES T (x) ON UPDATE CASCADE ON DELETE RESTRICT". Here T is whatever
    /// TrlScheme.ObjectName returns for the table.
    /// </summary>
    public StringBuilder GetScript()
    {
      StringBuilder script = new StringBuilder();
      // The CONSTRAINT clause is left out for an unset name. It is also left out for a user name
      // equal to the localized "Unnamed" text, because Name returns that same text when unset.
      if (!string.IsNullOrEmpty(Name) && Name != DefaultName)
      {
        // The constraint name is quoted with a null connection, whereas column names use each
        // column's own connection.
        script.AppendFormat("CONSTRAINT {0} ", Quote(null, Name));
      }
      script.Append("FOREIGN KEY");
      script.Append(SourceDescription);
      script.Append(" REFERENCES ");
      script.Append(DestinationDescription);
      script.Append(" ON UPDATE ");
      // Only the five listed actions append a keyword after ON UPDATE; the ON DELETE switch below
      // follows the same mapping.
      switch (OnUpdate)
      {
        case ConstraintActionEnum.Cascade:
          script.Append("CASCADE");
          break;
        case ConstraintActionEnum.NoAction:
          script.Append("NO ACTION");
          break;
        case ConstraintActionEnum.Restrict:
          script.Append("RESTRICT");
          break;
        case ConstraintActionEnum.SetDefault:
          script.Append("SET DEFAULT");
          break;
        case ConstraintActionEnum.SetNull:
          script.Append("SET NULL");
          break;

      }
      script.Append(" ON DELETE ");
      switch (OnDelete)
      {
        case ConstraintActionEnum.Cascade:
          script.Append("CASCADE");
          break;
        case ConstraintActionEnum.NoAction:
          script.Append("NO ACTION");
          break;
        case ConstraintActionEnum.Restrict:
          script.Append("RESTRICT");
          break;
        case ConstraintActionEnum.SetDefault:
          script.Append("SET DEFAULT");
          break;
        case ConstraintActionEnum.SetNull:
          script.Append("SET NULL");
          break;

      }
      return script;
    }

    /// <summary>
    /// Gets the collection of the current columns.
    /// </summary>
    /// 
    [Browsable(false)]
    public TrlCollection CurrentColumns
    {
      // Used by the SourceColumns editor attribute as the list of columns to choose from.
      get { return properties.CurrentColumns; }
    }

    /// <summary>
    /// Gets the schema context description.
    /// </summary>
    [Browsable(false)]
    public ITrl SchemaContext
    {
      get { return properties.SchemaContext; }
    }

    /// <summary>
    /// Gets or sets the user information.
    /// </summary>
    /// 
    [Browsable(false)]
    public object Tag
    {
      get { return tag; }
      set { tag = value; }
    }

    /// <summary>
    /// Gets the description of the master columns.
    /// </summary>
    /// 
    [Browsable(false)]
    public string SourceDescription
    {
      get
      {
        StringBuilder script = new StringBuilder();
        GenerateDescriptionScript(ref script, SourceColumns);
        return script.ToString();
      }
    }

    /// <summary>
    /// Gets the description of the detail columns.
    /// </summary>
    /// 
    [Browsable(false)]
    public string DestinationDescription
    {
      get
      {
        // With no destination table, the localized "Need destination table" text is returned in
        // place of the table and column list, and GetScript embeds that text as it is.
        if (DestinationTable == null)
          return Global.GetString(typeof(ConstraintProperties), "Need destination table");
        StringBuilder script = new StringBuilder();

        script.Append(TrlScheme.ObjectName(DestinationTable));
        GenerateDescriptionScript(ref script, DestinationColumns);
        return script.ToString();
      }
    }

    /// <summary>
    /// Appends " (" followed by the quoted column names separated by ", " and then ")". An empty
    /// collection yields " ()".
    /// </summary>
    private void GenerateDescriptionScript(ref StringBuilder script, TrlCollection targetColumns)
    {
      MySQLScheme scheme = new MySQLScheme();
      script.Append(" (");
      bool first = true;
      foreach (ITrl column in targetColumns)
      {
        if (first)
          first = false;
        else
          script.Append(", ");
        script.Append(Quote(column.Connection, column.Name));
      }
      script.Append(")");
    }

    #region Events

    [Browsable(false)]
    public event EventHandler CommonUpdated
    {
      // Handlers are kept in the inherited Events list under the private commonUpdatedEvent key.
      add { Events.AddHandler(commonUpdatedEvent, value); }
      remove { Events.RemoveHandler(commonUpdatedEvent, value); }
    }

    private static readonly object commonUpdatedEvent = new object();

    /// <summary>
    /// Raised by the setters with null event arguments.
    /// </summary>
    private void OnCommonUpdated(object sender, EventArgs args)
    {
      EventHandler handler = Events[commonUpdatedEvent] as EventHandler;
      if (handler != null)
      {
        handler(sender, args);
      }
    }

    #endregion

    /// <summary>
    /// Starts with empty column collections, a null name (so Name reports the default) and the
    /// default value for both action enums.
    /// </summary>
    public ConstraintProperties(TableProperties properties)
    {
      this.properties = properties;

    }

    /// <summary>
    /// The collections and ITrl values are stored as passed, so later changes to them by the caller
    /// show up here too.
    /// </summary>
    public ConstraintProperties(TableProperties properties, ConstraintActionEnum onDelete, ConstraintActionEnum onUpdate, TrlCollection sourceColumns, TrlCollection destinationColumns, ITrl destinationSchema, ITrl destinationTable, object tag, string name)
    {
      this.properties = properties;
      this.onDelete = onDelete;
      this.onUpdate = onUpdate;
      this.sourceColumns = sourceColumns;
      this.destinationColumns = destinationColumns;
      this.destinationSchema = destinationSchema;
      this.destinationTable = destinationTable;
      this.tag = tag;
      this.name = name;
    }

    /// <summary>
    /// Gets or sets cascade type on delete actions.
    /// </summary>
    /// 
    [GlobalizedCategory("Behavior")]
    [GlobalizedName("On Delete")]
    public ConstraintActionEnum OnDelete
    {
      get { return onDelete; }
      set { onDelete = value; }
    }

    /// <summary>
    /// Gets or sets cascade type on update actions.
    /// </summary>
    /// 
    [GlobalizedName("On Update")]
    [GlobalizedCategory("Behavior")]
    public ConstraintActionEnum OnUpdate
    {
      get { return onUpdate; }
      set { onUpdate = value; }
    }

    /// <summary>
    /// User-defined name of this constraint.
    /// </summary>
    /// 
    [GlobalizedCategory("  Source")]
    [GlobalizedName("Constraint name")]
    public string Name
    {
      // A null field reads back as the localized "Unnamed" text, so callers never get null from
      // Name.
      get
      {
        if (name == null)
          return DefaultName;
        else
          return name;
      }
      set
      {
        name = value;
        OnCommonUpdated(this, null);
      }
    }

    #region Default Name
    [Browsable(false)]
    private static String DefaultName
    {
      get
      {
        return Global.GetString(typeof(ConstraintProperties), "Unnamed");
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets a collection of master columns.
    /// </summary>
    /// 
    [Editor(typeof(TrlCollectionEditor), typeof(UITypeEditor))]
    [TrlCollectionEditor(true, "CurrentColumns", TrlDisplayType.UnqualifiedName)]
    [GlobalizedDescription("Select source columns")]
    [GlobalizedName("Source Columns")]
    [GlobalizedCategory("  Source")]
    public TrlCollection SourceColumns
    {
      get { return sourceColumns; }
      set
      {
        sourceColumns = value;
        OnCommonUpdated(this, null);
      }
    }

    /// <summary>
    /// Gets or sets a collection of destination columns.
    /// </summary>
    /// 
    [Editor(typeof(TrlCollectionEditor), typeof(UITypeEditor))]
    [GlobalizedCategory(" Destination")]
    [GlobalizedName("Destination Columns")]
    [GlobalizedDescription("Select destination columns")]
    [TrlCollectionEditor(true, "DestinationTable", TrlDisplayType.UnqualifiedName, null, "/COLUMNS")]
    [PropertyOrder(3)]
    public TrlCollection DestinationColumns
    {
      get { return destinationColumns; }
      set
      {
        destinationColumns = value;
        OnCommonUpdated(this, null);
      }
    }

    /// <summary>
    /// Gets or sets a destination database.
    /// </summary>
    /// 
    [Editor(typeof(TrlEditor), typeof(UITypeEditor))]
    [TrlEditor("SchemaContext", TrlDisplayType.UnqualifiedName)]
    [GlobalizedCategory(" Destination")]
    [GlobalizedName("Destination Database")]
    [PropertyOrder(1)]
    public ITrl DestinationSchema
    {
      get
      {
        // When no schema has been set, the owning table's schema is returned, so a reference
        // defaults to a table in the same database.
        if (destinationSchema != null)
          return destinationSchema;
        else
          return properties.Schema;
      }
      // Unlike the other editable properties, changing the schema does not raise CommonUpdated.
      set
      {
        destinationSchema = value;
      }
    }

    /// <summary>
    /// Gets or sets a destination table.
    /// </summary>
    /// 
    [Editor(typeof(TrlEditor), typeof(UITypeEditor))]
    [TrlEditor("DestinationSchema", TrlDisplayType.UnqualifiedName, "TABLE", null)]
    [GlobalizedCategory(" Destination")]
    [GlobalizedName("Destination Table")]
    [PropertyOrder(2)]
    public ITrl DestinationTable
    {
      get { return destinationTable; }
      set
      {
        destinationTable = value;
        OnCommonUpdated(this, null);
      }
    }
  }
}
