/*
 * Loads an .xsd file into a DataSet and repairs SqlString cells that have no locale. The file is
 * read twice: first to capture the schema element's XML text, then in full through ReadXml, with
 * DTDs ignored and no resolver. If the schema text names SqlString, every table is walked and the
 * affected cells are rebuilt. The static HasSqlString flag is overwritten by each load that passes
 * the file checks, so it reflects only the most recent such call.
 */
using System;
using System.Linq;
using System.Xml;
using System.Data;

namespace Quest.Toad.ImportExport.Xsd
{
  public static class XsdDataSetLoader
  {
    private static bool hasSqlString = false;

    public static DataSet LoadXsdFile(string fileName)
    {
      DataSet data = null;
      // Returns null, not an empty DataSet, when the file is missing or its extension is not .xsd.
      // The comparison ignores case, so .XSD passes.
      if (!System.IO.File.Exists(fileName) || string.Compare(System.IO.Path.GetExtension(fileName), ".xsd", true) != 0)
        return data;
      data = new DataSet();
      string schemaNode = ReadSchemaNode(fileName);
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.DtdProcessing = DtdProcessing.Ignore;
      settings.XmlResolver = null;
      using (XmlReader xmlReader = XmlReader.Create(fileName, settings))
        data.ReadXml(xmlReader);
      hasSqlString = !string.IsNullOrEmpty(schemaNode) && schemaNode.Contains("System.Data.SqlTypes.SqlString");
      if (hasSqlString)
        ConvertTables(data.Tables);
      return data;
    }

    private static string ReadSchemaNode(string fileName)
    {
      XmlNodeType nodeType;
      string schemaNode = string.Empty;
      string name;

      using (System.IO.FileStream stm = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
      {
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stm);
        if (reader == null)
          return schemaNode;
        if (!reader.Read() && (reader.NodeType != XmlNodeType.XmlDeclaration))
        {
          return schemaNode;
        }
        string version = reader.Value;
        nodeType = reader.MoveToContent();
        if (nodeType != XmlNodeType.Element)
        {
          return schemaNode;
        }
        name = reader.Name;
        reader.Read();
        nodeType = reader.MoveToContent();
        name = reader.Name;
        if (nodeType != XmlNodeType.Element && !name.Contains("schema"))
        {
          return schemaNode;
        }
        // Captures the whole element at this position as text; LoadXsdFile only searches it for
        // the SqlString type name.
        schemaNode = reader.ReadOuterXml();
        reader.Close();
      }
      return schemaNode;
    }

    internal static void ConvertTables(DataTableCollection tables)
    {
      foreach (DataTable table in tables)
        FixCellLCID(table);
    }

    internal static void FixCellLCID(DataTable table)
    {
      foreach (DataRow dr in table.Rows)
      {
        for (int i = 0; i < dr.ItemArray.Length; i++)
        {
          object value = dr[i];
          if (value != null && value.GetType().Equals(typeof(System.Data.SqlTypes.SqlString)))
          {
            System.Data.SqlTypes.SqlString sqlString = (System.Data.SqlTypes.SqlString)value;
            // Null SqlStrings and those with a nonzero LCID are kept as they are. For example,
            // LCID 0 in a table whose Locale.LCID is 1033 becomes a new SqlString with the same
            // value and compare options but LCID 1033. A table LCID of zero or less falls back to
            // the current thread culture.
            if (!sqlString.IsNull && sqlString.LCID == 0)
            {
              int lcid = table.Locale.LCID;
              if (lcid <= 0)
                lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
              System.Data.SqlTypes.SqlString cellText = new System.Data.SqlTypes.SqlString(sqlString.Value, lcid, sqlString.SqlCompareOptions);
              dr[i] = cellText;
            }
          }
        }
      }
    }

    public static bool HasSqlString
    {
      get { return hasSqlString; }
    }
  }
}
