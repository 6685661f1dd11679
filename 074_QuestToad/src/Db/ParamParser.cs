/*
 * Fills in the database types of command parameters from the bind variables used in a SQL text.
 * GetDBTypes parses the SQL into bind names, each paired with a dotted name. For each bind it
 * first takes a type from the shared bind-variable store, read under a lock. Failing that, it
 * reads the column list of the named table, or of a view of the same name when the table gives no
 * columns. A found type is split into a base name and a bracketed suffix and handed to the
 * connection for each parameter whose name matches the bind, ignoring ':', '@' and case.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Editor;
using Quest.Toad.Editor.Parsers;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{

  public class ParamParser
  {
    /// <summary>
    /// Returns the array it receives, with its parameters changed in place; a null or empty array
    /// comes back at once, before any parsing. The connection is cast to Quest.Toad.Db.Connection
    /// for its parser language and AssignParameterType, and its Scheme to TrlScheme.
    /// </summary>
    public static IDataParameter[] GetDBTypes(IDataParameter[] dataParams, IConnection connection, string sql)
    {
      if (dataParams == null || dataParams.Length == 0)
      {
        return dataParams;
      }
      SqlParser sqlParser = new SqlParser(connection, ((Quest.Toad.Db.Connection)connection).Parser.Language, EditorSettings.Instance.Encoding);
      sqlParser.IncludeMessages = false;
      // Keys are bind names as written in the SQL; values are dotted names that are split on '.'
      // below to find the column behind each bind.
      Dictionary<string, string> paramList = sqlParser.ParseBindParams(sql);
      TrlScheme trlScheme = (TrlScheme)connection.Scheme;
      foreach (KeyValuePair<string, string> theBind in paramList)
      {
        string datatype = null;
        string decimals = null;
        // The lock covers only the read of the shared store; a row found there takes precedence
        // over any catalog lookup.
        lock (Global.BindVariables.Variables)
        {
          DataRow dataRow = Global.BindVariables[connection.TypeTrl, theBind.Key];
          if (dataRow != null)
          {
            datatype = dataRow["DataTypeString"] as string;
            decimals = dataRow["Other"] as string;
          }
        }

        if (datatype == null)
        { //database column name
          string[] lgt = theBind.Value.Split('.');
          string schemaName;
          string tableName;
          string procName;
          string packageName;
          // Four parts are schema.package.table.column. Three parts are package.table.column in
          // the last-used schema when the database has owners, and schema.table.column otherwise.
          // Two parts are table.column in the last-used schema. Any other count, such as a bare
          // name, skips this bind and leaves it untyped.
          switch (lgt.Length)
          {
            case 4:
              schemaName = lgt[0];
              packageName = lgt[1];
              tableName = lgt[2];
              procName = lgt[3];
              break;
            case 3:
              if (connection.Capabilities.HasOwner)
              {
                schemaName = connection.LastSchema;
                packageName = lgt[0];
              }
              else
              {
                schemaName = lgt[0];
                packageName = string.Empty;
              }
              tableName = lgt[1];
              procName = lgt[2];
              break;
            case 2:
              schemaName = connection.LastSchema;
              packageName = string.Empty;
              tableName = lgt[0];
              procName = lgt[1];
              break;
            default:
              continue;
          }

          //Unquote Column Names
          if (procName != null)
          {
            // Unquoted so it can be compared with the catalog column names below.
            procName = connection.Scheme.Unquote(connection, procName, true);
          }

          // A lookup that throws or returns no columns falls back to a view of the same name. If
          // the view lookup also throws, the loop runs over an empty collection and the bind stays
          // untyped.
          ITrl theTable = trlScheme.ImplementTrl("TABLE", schemaName, tableName, "", packageName, connection);
          TrlCollection theColList;
          try
          {
            theColList = TrlScheme.ListColumns(theTable);
          }
          catch
          {
            theColList = null;
          }
          if (theColList == null || theColList.Count <= 0)
          {
            theTable = trlScheme.ImplementTrl("VIEW", schemaName, tableName, "", packageName, connection);
            try
            {
              theColList = TrlScheme.ListColumns(theTable);
            }
            catch
            {
              theColList = new TrlCollection();
            }
          }

          foreach (ITrl theCol in theColList)
          {
            // Column names are compared case-insensitively.
            if (theCol.Name.ToUpper() == procName.ToUpper())
            {
              datatype = ((ITrlDatatype)theCol).Datatype;
              // For example, NUMBER(10,2) gives datatype NUMBER and decimals (10,2), and a type
              // without '(' gets an empty suffix. Because the test is > 0, a type that starts with
              // '(' is kept whole.
              if (datatype.IndexOf('(') > 0)
              {
                decimals = datatype.Substring(datatype.IndexOf('('));
                datatype = datatype.Substring(0, datatype.IndexOf('('));
              }
              else
              {
                decimals = "";
              }

              foreach (IDataParameter bindVariable in dataParams)
              {
                // For example, :empno becomes @EMPNO. ParamNamesMatch strips the prefixes again,
                // so only the bare names have to agree, ignoring case.
                string check = theBind.Key.Replace(":", "@").ToUpper();
                if (!check.StartsWith("@"))
                {
                  check = "@" + check;
                }
                if (ParamNamesMatch(bindVariable.ParameterName, check))
                {
                  ((Quest.Toad.Db.Connection)connection).AssignParameterType(bindVariable, datatype, decimals);
                }
              }
            }
          }
        }
        else
        {
          // A type from the bind-variable store is applied with the same name matching, using the
          // store's Other column as the suffix.
          foreach (IDataParameter bindVariable in dataParams)
          {
            string check = theBind.Key.Replace(":", "@").ToUpper();
            if (!check.StartsWith("@"))
            {
              check = "@" + check;
            }
            if (ParamNamesMatch(bindVariable.ParameterName, check))
            {
              ((Quest.Toad.Db.Connection)connection).AssignParameterType(bindVariable, datatype, decimals);
            }
          }
        }
      }
      return dataParams;
    }

    private static bool ParamNamesMatch(string ParamName, string BindKey)
    {
      return ParamName.Replace(":", "").Replace("@", "").ToUpper() == BindKey.Replace(":", "").Replace("@", "").ToUpper();
    }
  }
}
