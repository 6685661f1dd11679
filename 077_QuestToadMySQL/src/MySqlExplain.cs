/*
 * Runs MySQL's explain on a statement through a Connection, keeps the returned tables in a
 * DataSet, and turns the first table into an ExplainPlan XML tree of PlanElement nodes. Explain
 * must run before DataSetAsExplainXML is read. It records success in lastRequestSuccessful, and on
 * an exception FormatError stores a one-element error document in PlanAsXml. ConvertToXML then
 * returns that document and copies its message into an "Error" table. Two static properties read
 * XML files from the plugin folder and cache their text in static fields shared by every instance.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.FastData;

namespace Quest.Toad.MySQL
{
  public sealed class MySqlExplain
  {
    #region Fields (4)

    /// <summary>
    /// Empty means not loaded yet, so an empty file is read again on every request.
    /// </summary>
    private static string columnsdefStr = ""; // store contents of col defs file
    /// <summary>
    /// Replaced by each Explain call and holds one DataTable per FastTable from the adapter;
    /// ConvertToXML reads only Tables[0].
    /// </summary>
    DataSet dataset = null;
    private static string metadataStr = ""; // store contents of meta data file
    /// <summary>
    /// Starts false, so reading the XML before any Explain call returns PlanAsXml, which is still
    /// empty.
    /// </summary>
    private bool lastRequestSuccessful;
    string sqlText = ""; // SQL being examined
    /// <summary>
    /// Holds the last document produced, either the plan or the error element.
    /// </summary>
    string PlanAsXml = ""; // The xml produced
    XmlDocument xmlDocument;

    #endregion Fields

    #region Constructors (1)

    public MySqlExplain()
    {
    }

    #endregion Constructors

    #region Properties (5)

    public DataTable RawDataTable
    {
      get
      {
        // Null until Explain has been called; after a failed fill the DataSet may exist with no
        // tables, and null is returned then too.
        if( dataset == null || dataset.Tables.Count == 0 ) { return null; }
        return dataset.Tables[0];
      }
    }

    /// <summary>
    /// Rebuilds the XML on every read, including the Error table step on failure.
    /// </summary>
    public string DataSetAsExplainXML
    {
      get { return ConvertToXML(); }
    }

    /// <summary>
    /// Reads the file on the first non-empty load and serves the cached text afterwards.
    /// </summary>
    public static string ExplainPlanMetaData
    {
      get { return LoadMetaDataFile(); }
    }

    public static string ExplainPlanColDefs
    {
      get { return LoadPlanColDefFile(); }
    }

    /// <summary>
    /// Both this property and Sql read and write the same sqlText field.
    /// </summary>
    public string sql
    {
      get { return sqlText; }
      set { sqlText = value; }
    }

    public string Sql
    {
      get { return sqlText; }
      set { sqlText = value; }
    }

    #endregion Properties

    #region Methods (6)

    // Public Methods (1) 

    /// <summary>
    /// Generate Explain Plan data and store it internally
    /// </summary>
    /// <param name="text">SQL string to explain</param>
    /// <seealso cref="DataSetAsExplainXML"/>
    public void Explain( Connection conn, string text, string currentSchema, object[] parameters )
    {
      try
      {
        MySQLConnection sc = conn as MySQLConnection;

        // Prefixing "explain " makes the server return plan rows instead of running the statement;
        // parameters go to the adapter unchanged.
        ToadDataAdapter da = ( ToadDataAdapter )sc.Adapter( ConnectionType.Default, @"explain " + text, parameters );

        dataset= new DataSet("Explain Plan");

        foreach( FastTable ft in da.Fill() )
        {
          // When the connection asks for hashed translation, each row's "query" value passes
          // through RemoveHashes before the table is copied into the DataSet.
          if( ft.Columns.Contains( "query" ) && sc != null && sc.NeedsHashedTranslation() )
          {
            foreach( FastRow fr in ft )
            {
              fr["query"] = sc.RemoveHashes( fr["query"].ToString() );
            }
          }
          dataset.Tables.Add( ft.GetDataTable( da.Connection ) );
        }

        // Set only after every table has been added; sqlText changes only on success, so a failed
        // call keeps the earlier Sql.
        lastRequestSuccessful = true;
        sqlText = text;
      }
      catch( Exception e )
      {
        // The message becomes PlanAsXml, and whatever tables this call added stay in the DataSet.
        lastRequestSuccessful = false;
        FormatError( e.Message );
      }
    }


    // Private Methods (5) 

    private static string LoadPlanColDefFile()
    {
      // A cached non-empty string short-circuits the file read.
      if( columnsdefStr.Length > 0 ) { return columnsdefStr; }

      string filename = Global.ApplicationDirectory + @"\Plugins\MySQL\coldefsMySQL.xml";

      if( File.Exists( filename ) )
      {
        string text;
        using( StreamReader textReader = new StreamReader( filename ) )
        {
          while( ( text = textReader.ReadLine() ) != null )
          {
            // ReadLine drops line terminators, so the cached text is the file's lines joined with
            // no separator.
            columnsdefStr += text;
          }
        }
      }
      else
      {
        // A missing file throws and leaves the cache empty, so the next request tries again.
        throw new BaseException( Global.GetString( typeof( MySqlExplain ), "File {0} not found.", filename ) );
      }

      return columnsdefStr;
    }

    private static string LoadMetaDataFile()
    {
      if( metadataStr.Length > 0 ) { return metadataStr; }

      string filename = Global.ApplicationDirectory + @"\Plugins\MySQL\MySQLExplainMetadata.xml";

      if( File.Exists( filename ) )
      {
        string text;
        using( StreamReader textReader = new StreamReader( filename ) )
        {
          while( ( text = textReader.ReadLine() ) != null )
          {
            metadataStr += text;
          }
        }
      }
      else
      {
        throw new BaseException( Global.GetString( typeof( MySqlExplain ), "File {0} not found.", filename ) );
      }

      return metadataStr;
    }

    /// <summary>
    /// Produces ExplainPlan with one PlanElement carrying StatementId 1 and the message in error_h;
    /// SetAttribute escapes the message text.
    /// </summary>
    private void FormatError( string msg )
    {
      xmlDocument = new XmlDocument();
      XmlElement r = xmlDocument.CreateElement( "ExplainPlan" );
      xmlDocument.AppendChild( r );
      XmlElement pte = xmlDocument.CreateElement( "PlanElement" );
      pte.SetAttribute( "StatementId", "1" );
      pte.SetAttribute( "error_h", msg );
      r.AppendChild( pte );
      PlanAsXml = xmlDocument.OuterXml;
    }

    /// <summary>
    /// Converts the store Explain Plan into a XML document
    /// </summary>
    /// <returns>the results of the explain plan request</returns>
    private string ConvertToXML()
    {
      try
      {
        // Failure path: no plan is built and the stored error document is returned.
        if( ! lastRequestSuccessful )
        {
          if( dataset != null )
          {
            // Puts the message in an Error table, replacing any earlier one, so RawDataTable can
            // show it when no plan table was filled.
            if( dataset.Tables.Contains( "Error" ) ) { dataset.Tables.Remove( "Error" ); }
            // The Error table has a single column, also named Error, that holds the message as one
            // row.
            DataTable errorTable = dataset.Tables.Add("Error");
            errorTable.Columns.Add("Error");
            XmlDocument doc = new XmlDocument();
            // Reparses the stored XML to read the message back out of the error_h attribute.
            doc.LoadXml( PlanAsXml );
            XmlNode msgNode = doc.SelectSingleNode("//PlanElement" );
            if( msgNode != null && msgNode.Attributes["error_h"] != null )
            {
              errorTable.Rows.Add( new object[] { msgNode.Attributes["error_h"].Value } );
            }
          }
          return PlanAsXml;
        }
        else
        {
          // Success path: the plan document is rebuilt from scratch on each call.
          xmlDocument = new XmlDocument();
          XmlElement rootElem = xmlDocument.CreateElement( "ExplainPlan" );
          xmlDocument.AppendChild( rootElem );

          if( dataset != null )
          {
            DataTable datatable = dataset.Tables[0];
            int index;
            XmlElement CurrentElement = null;
            XmlElement tempElem = null;
            string ptestatementid = string.Empty;
            string strTableName = "";
            string jointype = "";
            // Rows fold into one tree. The first row becomes the anchor, a DERIVED row goes under
            // the element it refers to, and any other row is paired with the current tree under a
            // new join element. Example: plain rows t1, t2, t3 give JOIN(JOIN(t1,t2),t3).
            foreach( DataRow datarow in datatable.Rows )
            {
              XmlElement PlanRowElem = xmlDocument.CreateElement( "PlanElement" );
              index = datatable.Columns.IndexOf( "id" );
              if( index != - 1 )
              {
                // ptestatementid keeps its value across rows; without an "id" column it stays
                // empty even though the attribute is set to "1".
                ptestatementid = datarow.ItemArray[index].ToString();
                PlanRowElem.SetAttribute( "StatementId", ptestatementid );
              }
              else
              {
                PlanRowElem.SetAttribute( "StatementId", "1" );
              }

              index = datatable.Columns.IndexOf( "select_type" );
              jointype = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { jointype = ( string )datarow.ItemArray[index]; }
              if( jointype == "DERIVED" )
              {
                // For a DERIVED row with id 2 the path is //PlanElement[@table='<derived2>'],
                // which finds the earlier row whose table column names that derived table.
                jointype = "//PlanElement[@table='<" + jointype.ToLower() + ptestatementid + ">']";
                tempElem = ( XmlElement )CurrentElement.SelectSingleNode( jointype );
              }

              index = datatable.Columns.IndexOf( "type" );
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "operation", strTableName );

              index = datatable.Columns.IndexOf( "possible_keys" );
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "possible_keys", strTableName );

              index = datatable.Columns.IndexOf( "key" );
              strTableName = "";
              // Key and ref values get a leading underscore when present and are empty when null.
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = "_" + ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "key", strTableName );

              index = datatable.Columns.IndexOf( "key_len" );
              strTableName = "";
              // The unboxing cast only accepts a UInt64 value; any other type throws, and the
              // catch turns the whole plan into error XML.
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( ( ulong )datarow.ItemArray[index] ).ToString(); }
              PlanRowElem.SetAttribute( "key_len", strTableName );

              index = datatable.Columns.IndexOf( "ref");
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = "_" + ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "ref", strTableName );

              index = datatable.Columns.IndexOf( "rows" );
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) )
              { //Uses classname to determine column datatype
                DataColumn col = datatable.Columns[index];
                // The type name is compared as text, and a rows column of any type other than
                // Double or UInt64 leaves the attribute empty.
                if( col.DataType.ToString() == "System.Double" )
                {
                  strTableName = ( ( double )datarow.ItemArray[index] ).ToString();
                }
                else if( col.DataType.ToString() == "System.UInt64" )
                {
                  strTableName = ( ( ulong )datarow.ItemArray[index] ).ToString();
                }
              }
              PlanRowElem.SetAttribute( "rows", strTableName );

              index = datatable.Columns.IndexOf( "extra" );
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "Extra", strTableName );

              index = datatable.Columns.IndexOf( "table" );
              strTableName = "";
              if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( string )datarow.ItemArray[index]; }
              PlanRowElem.SetAttribute( "table", strTableName );
              // The table name is stored twice, as the table attribute and as the text of this
              // child element.
              XmlElement obj = xmlDocument.CreateElement( "ArgumentObject" );
              PlanRowElem.AppendChild( obj );
              obj.InnerText = strTableName;

              //LOGIC IS IF currentElement =NULL, WE DO NOT HAVE HANDLE ON ANCHROR ELEMENT. SET THIS ONE TO THAT ANCHOR
              if( CurrentElement == null )
              {
                CurrentElement = PlanRowElem;
              }
              //if tempelem isn;t null, we have multiple columns of joins, need to add this element to tempElem
              else if( tempElem != null )
              {
                // Clearing tempElem keeps a later non-DERIVED row from being attached under the
                // same element.
                tempElem.AppendChild( PlanRowElem );
                tempElem = null;
              }
              else
              {
                //we have another join, add to our current hierarchy. CurrentElement needs a NEW parent though.
                XmlElement joinElem = xmlDocument.CreateElement( "PlanElement" );
                joinElem.SetAttribute( "StatementId", ptestatementid );
                // The operation is the row's select_type plus " JOIN", for example "SIMPLE JOIN".
                joinElem.SetAttribute( "operation", jointype + " JOIN" );

                index = datatable.Columns.IndexOf( "type" );
                strTableName = "";
                if( index != - 1 && ! datarow.IsNull( index ) ) { strTableName = ( string )datarow.ItemArray[index]; }
                // Object holds the row's type column, the same value as the operation attribute on
                // the row element.
                joinElem.SetAttribute( "Object", strTableName );
                XmlElement cvararmentObj = xmlDocument.CreateElement( "ArgumentObject" );
                joinElem.AppendChild( cvararmentObj );
                cvararmentObj.InnerText = strTableName;

                // The earlier tree is appended before the new row, so the children follow row
                // order.
                joinElem.AppendChild( CurrentElement );
                joinElem.AppendChild( PlanRowElem );
                CurrentElement = joinElem;
              }
            }
            if( CurrentElement != null )
            {
              // An empty result leaves only an empty ExplainPlan root.
              rootElem.AppendChild( CurrentElement );
            }
          }

        }
        PlanAsXml = xmlDocument.OuterXml;
      }
      catch( Exception e )
      {
        // Marking failure here means the next read takes the error path and fills the Error table.
        lastRequestSuccessful = false;
        FormatError( e.Message );
      }
      return PlanAsXml;
    }

    #endregion Methods
  }
}
