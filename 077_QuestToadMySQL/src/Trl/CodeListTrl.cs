/*
 * Lists the stored procedures or functions of a schema, depending on whether the parsed type is
 * STOREDPROC. On 5.0.2+ it queries INFORMATION_SCHEMA.ROUTINES with the schema as a parameter; on
 * older servers it uses SHOW ... STATUS. Each result row becomes a CodeTrl whose location depends
 * on server version.
 */
using System;
using System.Text;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Cache;
using Quest.Toad.Util;
using Quest.Toad.Doe;
using Quest.FastData;

namespace Quest.Toad.MySQL.Trl
{
  public sealed class CodeListTrl : SqlTrl, ITrlList, ITrlImages, ITrlType, ITrlHelpTopic, ITrlListSource
	{
    /// <summary>
    /// True for STOREDPROC; chooses the SQL, names, descriptions and image for procedures rather
    /// than functions.
    /// </summary>
    private bool procedures;

    public CodeListTrl(string trl, TrlParser parser, IConnection conn) : base(parser, conn)
    {
      // Parameters is set only here, and only from 5.0.2 on, matching the query registered with a
      // ? placeholder; InSchema reads this.
      if (conn.Version >= new DatabaseVersion("5.0.2"))
      {
        Parameters = new object[] { parser.Schema };
      }
      procedures = parser.Type == "STOREDPROC";
      if (procedures)
        Sql = CommonSql.ListProcedures;
      else
        Sql = CommonSql.ListFunctions;
      // The schema appears in the description only when the list is filtered by schema; otherwise
      // the plain Name is used.
      if (Parameters != null)
      {
        if (procedures)
          Description = Global.GetString(typeof(CodeListTrl), "Procedures {0}", parser.Schema);
        else
          Description = Global.GetString(typeof(CodeListTrl), "Functions {0}", parser.Schema);
      }
      else
        Description = Name;
    }

    public CodeListTrl(string trl, IConnection conn) : this (trl, new TrlParser(trl), conn)
    {
    }

    protected override object EncapsulateData(object data)
    {
      return new DBObjectLiveCache(this, data);
    }

    #region ITrl Members

    public override string Name
    {
      get
      {
        if (procedures)
          return Global.GetString(typeof(CodeListTrl), "Procedures");
        else
          return Global.GetString(typeof(CodeListTrl), "Functions");
      }
    }

    protected override ITrl CreateTrl(FastRow row)
    {
      // The type is always read from the last column, whatever the column count.
      string type = (string)row[(row.ItemArray).Length - 1];
      string name;
      string schema = null;
      // From 5.0.1, or with no connection, column 0 is the schema and column 1 the name.
      if (PassSchema(Connection))
      {
        schema = (string)row[0];
        name = (string)row[1];
      }
      else
      {
        name = (string)row[0];
      }
      // Below 5.0.1 the location is Location/ANY/name. When filtered by schema it is
      // Location/name; otherwise it is Location/schema/name. For example, a 5.0.1 server passes
      // the schema but has no Parameters, so it yields the three-part form.
      if (!PassSchema(Connection))
      {
        return new CodeTrl(Location + "/ANY/" + name, type, Connection);
      }
      else
      {
        if (this.InSchema)
        {
          return new CodeTrl(Location + "/" + TrlParser.Encode(name), type, Connection);
        }
        else
        {
          return new CodeTrl(Location + "/" + TrlParser.Encode(schema) + "/" + TrlParser.Encode(name), type, Connection);
        }
      }
    }
    #endregion

    /// <summary>
    /// Registers each query variant under its minimum version; 5.0.2+ variants replace SHOW with a
    /// schema-filtered INFORMATION_SCHEMA query.
    /// </summary>
    public static void Init()
    {
      CommonSql.ListProcedures.Add("SHOW PROCEDURE STATUS", "MySQL", "5.0.0");
      CommonSql.ListFunctions.Add("SHOW FUNCTION STATUS", "MySQL", "5.0.0");
      CommonSql.ListProcedures.Add("SELECT {{Count(Start)}} routine_schema, specific_name {{Count(End)}} FROM INFORMATION_SCHEMA.ROUTINES " +
        "WHERE routine_type = 'PROCEDURE' and routine_schema = ?", "MySQL", "5.0.2");
      CommonSql.ListFunctions.Add("SELECT {{Count(Start)}} routine_schema, specific_name {{Count(End)}} FROM INFORMATION_SCHEMA.ROUTINES " +
        "WHERE routine_type = 'FUNCTION' and routine_schema = ?", "MySQL", "5.0.2");
    }

    #region ITrlImages Members

    public int ImageIndex
    {
      get
      {
        // Procedures and functions use different fixed image indices, and the selected image
        // reuses the same index.
        return (procedures) ? 96 : 87;
      }
    }

    public int SelectedImageIndex
    {
      get
      {
        return ImageIndex;
      }
    }

    public int StateImageIndex
    {
      get
      {
        return -1;
      }
    }

    public bool InSchema
    {
      get { return Parameters != null; }
    }
    public string ParentDescription
    {
      get { return null; }
    }
    public string SubFolder
    {
      get { return null; }
    }
    /// <summary>
    /// A null connection counts as passing the schema.
    /// </summary>
    public static bool PassSchema(IConnection conn)
    {
      if (conn == null)
        return true;
      if (conn.Version >= new DatabaseVersion("5.0.1"))
        return true;
      return false;
    }
    #endregion
    
    #region ITrlHelpTopic Members
    public string HelpTopic
    {
      get { return "Code\\Code.htm"; }
    }

    public string HelpFile
    {
      get { return "TS10.chm"; }
    }
    #endregion

    #region ITrlListSource Members

    /// <summary>
    /// Always true for this list.
    /// </summary>
    public bool Sources
    {
      get { return true; }
    }

    /// <summary>
    /// Caption reuses the type-dependent Name.
    /// </summary>
    public string Caption
    {
      get { return Name; }
    }

    public string DeeperTrlLocation
    {
      get { return null; }
    }

    #endregion
  }
}
