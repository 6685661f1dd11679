/*
 * Generates DB2 data-synchronisation script for a table-like object with columns.
 * ScriptBeforeInserts or ScriptBeforeUpdates must run first: they reset the identity map and the
 * import and XML flags that ScriptInsert, ScriptUpdate and ConvertDataToSQLString read, and
 * ScriptAfterInserts or ScriptAfterUpdates closes the batch with identity restarts or an IMPORT
 * statement. ConvertDataToSQLString writes only a short prefix of long strings and non-bit binary
 * values, and ScriptLOBS appends the rest with extra UPDATE statements. When import is on and an
 * XML column exists, each row's key and XML values also go to a delimited file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.DataCompareOptions;
using Enumerators = Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLDB2
{
  public class CNSDB2ObjectWithColumns : ObjectWithColumns
  {
    #region member data

    /// <summary>
    /// Created in OnCreated; the trigger list drives ScriptDisableTriggers and
    /// ScriptEnableTriggers.
    /// </summary>
    protected DictionaryList m_itreecollTriggers;
    protected DictionaryList m_itreecollIndexes;
    protected DictionaryList m_itreecollConstraints;

    /// <summary>
    /// Set in ScriptBeforeInserts and ScriptBeforeUpdates, and true only when the options ask for
    /// import and the server OS is not zOS; together with m_xmlPresent it switches XML data to the
    /// delimited-file path.
    /// </summary>
    private bool m_useImport = false;
    private bool m_xmlPresent = false;
    /// <summary>
    /// Set by checkForKeyDateTimeValues when a primary-key column has that type;
    /// addDateTimeModifiers turns these flags into format modifiers of the IMPORT statement.
    /// </summary>
    private bool m_dateKeyPresent = false;
    private bool m_timeKeyPresent = false;
    private bool m_timeStampKeyPresent = false;

    private string m_TempFilesFolder = string.Empty;
    /// <summary>
    /// Paths of the delimited import files for the insert and update passes, built from a timestamp
    /// and a GUID so each batch gets its own file.
    /// </summary>
    private string m_ScriptImportInsertFilePath = string.Empty;
    private string m_ScriptImportReplaceFilePath = string.Empty;

    /// <summary>
    /// Keyed by column name, one entry per identity column; recreated by each ScriptBefore call, so
    /// it is null until one of them has run.
    /// </summary>
    private Dictionary<String, IdentityValuesPair> m_listIdentityColumnsValues;

    /// <summary>
    /// Invariant format with '.' as the decimal separator and no group separator, so 1234.5 is
    /// written as 1234.5 whatever the current culture.
    /// </summary>
    private NumberFormatInfo numFormatInfo;
    /// <summary>
    /// Number of leading characters or bytes of a long string or non-bit binary value written into
    /// the main statement; ScriptLOBS appends the remainder.
    /// </summary>
    private const int LARGE_DATA_STUB_SIZE = 10;
    /// <summary>
    /// Chunk size for each UPDATE that ScriptLOBS appends, and for splitting bit-data hex literals.
    /// </summary>
    private const int BYTES_PER_STATEMENT = 16000;
    #endregion

    public CNSDB2ObjectWithColumns()
    {
      numFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
      numFormatInfo.NumberDecimalSeparator = ".";
      numFormatInfo.NumberGroupSeparator = "";

    }

    public DictionaryList Indexes
    {
      get
      {
        return m_itreecollIndexes;
      }
    }
    public DictionaryList Triggers
    {
      get
      {
        return m_itreecollTriggers;
      }
    }

    #region CustomFilter
    /// <summary>
    /// Checks a filter by running it as the WHERE condition of a query on this object. An empty
    /// filter passes without a query, and any exception fails the check and puts the exception
    /// message in errorMessage.
    /// </summary>
    public override bool CheckCustomFilter(string filterText, out string errorMessage)
    {
      errorMessage = String.Empty;
      if (filterText == String.Empty)
        return true;

      string strSQLText = "select * from " + this.Container.NameQuoted + "." + this.NameQuoted + " WHERE 1>0 AND (" + filterText + ")";

      try
      {
        Connection.ExecuteNonQuery(strSQLText);
      }
      catch (Exception exc)
      {
        errorMessage = exc.Message;
        return false;
      }
      return true;
    }
    #endregion

    /// <summary>
    /// Builds warning text from the compared column pairs, using this object's side of each pair. A
    /// generated-value non-key column warns only for updates, and for updates with a column list
    /// only listed columns count. A structured-type column warns in both cases. Returns an empty
    /// string when nothing is found.
    /// </summary>
    private string checkForRefOrStructColumn(bool forUpdate, List<String> columnList)
    {
      bool genValueColumnFound = false;
      bool structTypeFound = false;
      string warnings = string.Empty;

      foreach (ColumnPair pair in PairObject.ColumnPairs)
      {
        if (pair.NeedCompare)
        {
          CNSDB2Column col = PairObject.Target == this ? (CNSDB2Column)pair.Target : (CNSDB2Column)pair.Source;

          if (!forUpdate || columnList == null || columnList.Contains(col.Name))
          {

            if (col != null && col.GeneratedValue && !pair.IsKeyColumn)
              genValueColumnFound = true;
            if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_STRUCTURED)
              structTypeFound = true;
          }
        }
      }
      if (genValueColumnFound)
      {
        if (forUpdate)
          warnings += ResStrHelper.GetResString("ScriptDB2_Identity_Update") + Environment.NewLine;
      }
      if (structTypeFound)
        warnings += ResStrHelper.GetResString("DB2_Script_RefOrStructTypeWarning") + Environment.NewLine;

      return warnings;
    }

    /// <summary>
    /// Generated-value columns are left out of INSERT column lists, and through
    /// ShouldIncludeColumnIntoUpdate out of UPDATE lists as well.
    /// </summary>
    protected override bool ShouldIncludeColumnIntoInsert(SynchOptions syncOptions, ObjectColumn targetCol)
    {
      CNSDB2Column col = (CNSDB2Column)targetCol;
      return !col.GeneratedValue;
    }

    protected override bool ShouldIncludeColumnIntoUpdate(SynchOptions syncOptions, ObjectColumn targetCol)
    {
      return ShouldIncludeColumnIntoInsert(syncOptions, targetCol); //the same values
    }

    #region IDataSchemaObject Members

    public override string ScriptBeforeInserts(SyncContext context, SynchOptions syncOptions)
    {
      // Resets the per-batch state that ScriptInsert and ConvertDataToSQLString read, so this must
      // run before any insert is scripted.
      m_xmlPresent = false;
      m_listIdentityColumnsValues = new Dictionary<String, IdentityValuesPair>();

      m_TempFilesFolder = syncOptions.TempFilesFolder;
      m_useImport = syncOptions.UseImport && ((CNSDB2Connection)Connection).ServerOSType != ServerOS.zOS;

      StringBuilder script = new StringBuilder();

      // Generated-value columns are skipped here, so they get no identity restart and do not count
      // as XML or key date-time columns.
      foreach (CNSDB2Column col in Columns)
        if (!col.GeneratedValue)
        {
          if (col.Identity)
            m_listIdentityColumnsValues.Add(col.Name, new IdentityValuesPair(col));

          if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_XML)
            m_xmlPresent = true;
          checkForKeyDateTimeValues(col);
        }

      script.Append(checkForRefOrStructColumn(false, null));
      // The file path is built only when the import path will be used; ScriptInsert appends rows
      // to it and ScriptAfterInserts imports it.
      if (m_useImport && m_xmlPresent)
        m_ScriptImportInsertFilePath = syncOptions.TempFilesFolder.TrimEnd(new char[] { '\\' }) + "\\ImportXml_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss_ff") + "_" + Guid.NewGuid() + ".del";

      return script.ToString();
    }

    private void checkForKeyDateTimeValues(CNSDB2Column col)
    {
      if (col.IsInPrimaryKey)
      {
        if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_DATE)
          m_dateKeyPresent = true;

        if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_TIME)
          m_timeKeyPresent = true;

        if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_TIMESTAMP)
          m_timeStampKeyPresent = true;
      }
    }

    public override string ScriptAfterInserts(SyncContext context, SynchOptions syncOptions)
    {
      StringBuilder script = new StringBuilder();

      if (m_useImport && m_xmlPresent)
        script.Append(scriptXMLHeader(context, syncOptions, m_ScriptImportInsertFilePath));

      // Each identity column restarts past the pair's value: a value of 40 with an increment of 1
      // gives RESTART WITH 41.
      foreach (IdentityValuesPair pair in m_listIdentityColumnsValues.Values)
      {
        script.Append(Environment.NewLine + "ALTER TABLE " + Parent.NameQuoted + "." + NameQuoted + " ALTER COLUMN " + pair.Column.NameQuoted + " RESTART WITH " + (pair.Value + pair.Column.Increment) + ";");
        script.Append(Environment.NewLine);
      }

      return script.ToString();
    }

    public override string ScriptBeforeUpdates(SyncContext context, SynchOptions syncOptions, List<string> columnList)
    {
      // Unlike ScriptBeforeInserts, this loop examines every column, generated-value ones
      // included.
      m_xmlPresent = false;
      m_useImport = syncOptions.UseImport && ((CNSDB2Connection)Connection).ServerOSType != ServerOS.zOS;
      m_listIdentityColumnsValues = new Dictionary<string, IdentityValuesPair>();
      foreach (CNSDB2Column col in Columns)
      {
        if (col.DataType == (int)COLUMNS_DATA_TYPE.DB2_XML)
          m_xmlPresent = true;
        if (col.Identity)
          m_listIdentityColumnsValues.Add(col.Name, new IdentityValuesPair(col));
        checkForKeyDateTimeValues(col);
      }
      StringBuilder script = new StringBuilder();
      script.Append(checkForRefOrStructColumn(true, columnList));
      if (m_useImport && m_xmlPresent)
      {
        m_TempFilesFolder = syncOptions.TempFilesFolder;
        m_ScriptImportReplaceFilePath = syncOptions.TempFilesFolder.TrimEnd(new char[] { '\\' }) + "\\ImportXml_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss_ff") + "_" + Guid.NewGuid() + ".del";
      }
      return script.ToString();
    }

    public override string ScriptAfterUpdates(SyncContext context, SynchOptions SyncOptions)
    {
      // With the import path, the update batch ends with an IMPORT of the replace file instead of
      // the base class's closing script.
      if (m_useImport && m_xmlPresent)
        return scriptXMLHeader(context, SyncOptions, m_ScriptImportReplaceFilePath);

      return base.ScriptAfterUpdates(context, SyncOptions);
    }

    public override void ScriptInsert(SyncContext context, SynchOptions syncOptions, ScriptKeeper sk)
    {
      // Before the base class scripts the row, each identity column's value in this row is
      // converted to Int64 and passed to its pair's CompareSetValue; ScriptAfterInserts builds the
      // restart from the pair's Value.
      foreach (IdentityValuesPair pair in m_listIdentityColumnsValues.Values)
        foreach (SyncContext.SyncField field in context.Fields)
          if (field.TargetColumn.Name.Equals(pair.Column.Name))
            pair.CompareSetValue(Convert.ToInt64(field.Value.Value));

      base.ScriptInsert(context, syncOptions, sk);

      // The row's key and XML values are also appended to the import file, while the INSERT itself
      // carries a placeholder for each XML value.
      if (m_useImport && m_xmlPresent)
        scriptXML(context, syncOptions, sk, m_ScriptImportInsertFilePath);
    }

    public override void ScriptUpdate(SyncContext context, SynchOptions syncOptions, ScriptKeeper sk)
    {
      foreach (IdentityValuesPair pair in m_listIdentityColumnsValues.Values)
        foreach (SyncContext.SyncField field in context.Fields)
          if (field.TargetColumn.Name.Equals(pair.Column.Name))
            pair.CompareSetValue(Convert.ToInt64(field.Value.Value));

      base.ScriptUpdate(context, syncOptions, sk);
      if (m_useImport && m_xmlPresent)
        scriptXML(context, syncOptions, sk, m_ScriptImportReplaceFilePath);
    }
    /// <summary>
    /// Builds the IMPORT ... INSERT_UPDATE statement that loads the delimited file and reads the
    /// XML documents from the temp folder. Its column list uses the same key-or-XML filter and
    /// field order as scriptXML, so the two must stay in step.
    /// </summary>
    private string scriptXMLHeader(SyncContext context, SynchOptions syncOptions, string filePath)
    {
      StringBuilder script = new StringBuilder();

      script.Append("IMPORT FROM '" + filePath + "' OF del");
      script.Append(" XML FROM '" + syncOptions.TempFilesFolder + "'");

      addDateTimeModifiers(script);

      script.Append(" INSERT_UPDATE INTO " + Parent.NameQuoted + "." + NameQuoted + " (");

      foreach (SyncContext.SyncField field in context.Fields)
        if (field.TargetColumn.IsInPrimaryKey || field.TargetColumn.GetCompatibleType() == Enumerators.CommonDatatype.XML)
          script.Append('"' + field.TargetColumn.Name + "\", ");
      // Drops the comma and space that follow the last column name.
      script.Remove(script.Length - 2, 2);
      script.Append(");");
      script.Append(Environment.NewLine);
      return script.ToString();

    }

    /// <summary>
    /// Adds one format modifier for each key date-time type found: with only a DATE key this
    /// appends MODIFIED BY DATEFORMAT. When no such key was seen, nothing is added.
    /// </summary>
    private void addDateTimeModifiers(StringBuilder script)
    {
      if (m_dateKeyPresent || m_timeStampKeyPresent || m_timeKeyPresent)
      {
        script.Append(" MODIFIED BY");
        if (m_dateKeyPresent)
          script.Append(" DATEFORMAT = \"YYYY-MM-DD\"");
        if (m_timeKeyPresent)
          script.Append(" TIMEFORMAT = \"HH:MM:SS\"");
        if (m_timeStampKeyPresent)
          script.Append(" TIMESTAMPFORMAT = \"YYYY-MM-DD HH:MM:SS\"");
      }
    }
    /// <summary>
    /// Appends one delimited line per row to filePath and creates the file if it is missing. Each
    /// XML value is written as UTF-8 into its own new file named after the column and a GUID, and
    /// the line holds an XDS element that points at it. Key values are formatted by
    /// getValueForImport.
    /// </summary>
    private void scriptXML(SyncContext context, SynchOptions syncOptions, ScriptKeeper sk, string filePath)
    {
      using (FileStream fileData = System.IO.File.Open(filePath, System.IO.FileMode.Append))
      {
        StreamWriter dataWriter = new StreamWriter(fileData);

        bool firstItem = false;
        foreach (SyncContext.SyncField field in context.Fields)
        {
          CNSDB2Column col = (CNSDB2Column)field.TargetColumn;
          if (col.GetCompatibleType() == Enumerators.CommonDatatype.XML || col.IsInPrimaryKey)
          {
            // The flag turns true after the first value, so each later value is preceded by a
            // comma.
            if (firstItem)
              dataWriter.Write(",");
            firstItem = true;
            if (field.TargetColumn.GetCompatibleType() == Enumerators.CommonDatatype.XML)
            {
              string filename = field.TargetColumn.Name + "_" + Guid.NewGuid() + ".xml";

              string path = m_TempFilesFolder + "\\" + filename;
              using (OverflowSafeStream data = new OverflowSafeStream(path, FileMode.CreateNew, (ConfirmRetryHandler)null))
              {
                ScriptWriter dataScriptWriter = new ScriptWriter(data, Encoding.UTF8);
                Object objData = ObjectWithColumns.GetValue(field.Value);
                dataScriptWriter.Write(objData.ToString());

              }
              dataWriter.Write("<XDS FIL='" + filename + "'/>");
            }
            else
            {
              Object objData = ObjectWithColumns.GetValue(field.Value);
              string value = getValueForImport(col, objData);
              dataWriter.Write(value);
            }

          }
        }
        dataWriter.Write(System.Environment.NewLine);
        dataWriter.Flush();

      }

    }

    /// <summary>
    /// Formats a key value for the delimited file. Numbers use the invariant format, and text goes
    /// in double quotes with inner quotes doubled, so a"b becomes "a""b". Dates and times are
    /// quoted. Types without a case give null, which writes nothing.
    /// </summary>
    private string getValueForImport(CNSDB2Column col, object data)
    {
      string value;
      switch (col.GetCompatibleType())
      {
        case Enumerators.CommonDatatype.Bool:
          value = data.ToString();
          break;
        case Enumerators.CommonDatatype.Float:
          try
          {
            value = Convert.ToDouble(data).ToString(numFormatInfo);
          }
          catch (InvalidCastException)
          {
            value = data.ToString();
          }
          break;
        case Enumerators.CommonDatatype.Money:
          try
          {
            value = Convert.ToDecimal(data).ToString(numFormatInfo);
          }
          catch (InvalidCastException)
          {
            value = data.ToString();
          }
          break;
        case Enumerators.CommonDatatype.Char:
          value = "\"" + data.ToString().Replace("\"", "\"\"") + "\"";
          break;
        case Enumerators.CommonDatatype.DateTime:
          if (!(data is DateTime))
            data = Convert.ToDateTime(data);
          value = "\"" + ((DateTime)data).ToString("yyyy-MM-dd") + "\"";
          break;
        case Enumerators.CommonDatatype.Timestamp:
          if (!(data is DateTime))
            data = Convert.ToDateTime(data);
          value = "\"" + ((DateTime)data).ToString(@"yyyy-MM-dd HH\:mm\:ss.FFFFFFF") + "\"";
          break;
        case Enumerators.CommonDatatype.Time:
          if (!(data is TimeSpan))
            data = TimeSpan.Parse(data.ToString());
          TimeSpan time = (TimeSpan)data;
          // A TimeSpan of exactly one day has Hours 0 and is written as 24:00:00 rather than
          // 00:00:00.
          int hours = time.Days == 1 && time.Hours == 0 ? 24 : time.Hours;
          value = "\"" + hours.ToString("00") + ':' + time.Minutes.ToString("00") + ':' + time.Seconds.ToString("00") + "\"";
          break;
        default:
          value = null;
          break;
      }
      return value;
    }

    #endregion

    /// <summary>
    /// A column goes into WHERE clauses only when CanUseAsKeyColumn allows it, including the
    /// clauses ScriptLOBS appends.
    /// </summary>
    protected override bool ShouldIncludeColumnIntoWhere(SynchOptions syncOptions, ObjectColumn targetCol)
    {
      CNSDB2Column col = (CNSDB2Column)targetCol;
      return col.CanUseAsKeyColumn();
    }

    protected override string StatementDelimiter
    {
      get
      {
        return ";";
      }
    }

    #region Script Data

    /// <summary>
    /// Extends long values whose first LARGE_DATA_STUB_SIZE units ConvertDataToSQLString already
    /// wrote. For each long string or non-bit binary value, it emits one UPDATE ... SET col = col
    /// || chunk, followed by the row's WHERE clause, for every BYTES_PER_STATEMENT-sized chunk.
    /// </summary>
    protected override void ScriptLOBS(SyncContext context, SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
    {
      foreach (SyncContext.SyncField field in context.Fields)
      {
        CNSDB2Column col = (CNSDB2Column)field.TargetColumn;
        object data = ObjectWithColumns.GetValue(field.Value);
        if (col != null && data != null && !(data is DBNull))
        {
          if ((col.GetCompatibleType() == Enumerators.CommonDatatype.Binary && !col.ForBitData) || col.IsLargeStringType())
          {
            // A 32020-character string gives chunks starting at 10, 16010 and 32010, and the last
            // chunk is 10 characters long. A value of 10 or fewer units emits nothing.
            for (int i = LARGE_DATA_STUB_SIZE, length = data is byte[] ? ((byte[])data).Length : ((string)data).Length; i < length; i += BYTES_PER_STATEMENT)
            {
              sk.WriteFormat("UPDATE {0}.{1} SET \"{2}\" = \"{2}\" || ", this.Parent.NameQuoted, this.NameQuoted, field.TargetColumn.Name);

              if (data is byte[])
                blobToSqlStr((byte[])data, i, BYTES_PER_STATEMENT, sk);
              else
                strToSqlStr((string)data, i, BYTES_PER_STATEMENT, sk);

              ScriptWhere(context, syncOptions, sk, ref hasErrors, errors);
            }
          }
        }
      }
    }

    public override string GetQueryForRecordCount(string whereClause)
    {
      string strQueryForRecordCount = "SELECT COUNT(*) FROM " + this.Parent.NameQuoted + "." + this.NameQuoted;
      if (!string.IsNullOrEmpty(whereClause))
        strQueryForRecordCount = strQueryForRecordCount + " WHERE " + whereClause;
      return strQueryForRecordCount;
    }

    /// <summary>
    /// Returns true with output set when the value needs no type formatting. With no column, the
    /// output is the value's text. A null or DBNull becomes NULL for a nullable column and the
    /// column default otherwise, with "0" for Bool and Float columns that have no default.
    /// </summary>
    private static bool checkForNullData(object data, CNSDB2Column col, out string output)
    {
      if (col == null)
      {
        output = data.ToString();
        return true;
      }

      if (data == null || data is DBNull)
      {
        if (col.IsNullable)
          output = "NULL";
        else
        {
          Enumerators.CommonDatatype targetType = col.GetCompatibleType();
          if (targetType == Enumerators.CommonDatatype.Bool || targetType == Enumerators.CommonDatatype.Float)
            if (col.DataDefault == null || col.DataDefault == String.Empty)
              output = "0";
            else
              output = col.DataDefault;
          else
            output = col.DataDefault;
        }
        return true;
      }
      output = null;
      return false;
    }

    /// <summary>
    /// Writes BLOB(x'...') for a byte range and clamps the length to what remains: a 4-byte array
    /// with startIndex 0 and length 10 writes 4 bytes.
    /// </summary>
    private void blobToSqlStr(byte[] input, int startIndex, int length, ScriptKeeper sk)
    {
      if (length > input.Length - startIndex)
        length = input.Length - startIndex;

      sk.Write("BLOB(x'");
      sk.Write(input, startIndex, length);
      sk.Write("')");
    }

    /// <summary>
    /// Writes a quoted SQL string of at most length characters starting at startIndex, with single
    /// quotes doubled.
    /// </summary>
    private void strToSqlStr(string input, int startIndex, int length, ScriptKeeper sk)
    {
      length = Math.Min(length, input.Length - startIndex);
      string strData = input.Substring(startIndex, length);

      sk.Write("'");
      sk.Write(strData.Replace("'", "''"));
      sk.Write("'");
    }

    /// <summary>
    /// Writes one value as a DB2 SQL literal. checkForNullData handles null values first, then the
    /// column's compatible type picks the format. Types without a case write nothing.
    /// </summary>
    protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
    {
      CNSDB2Column targetCol = (CNSDB2Column)targetColumn;
      string strOutputText;

      if (checkForNullData(data, targetCol, out strOutputText))
      {
        sk.Write(strOutputText);
        return;
      }

      Enumerators.CommonDatatype targetType = targetCol.GetCompatibleType();

      switch (targetType)
      {
        case Enumerators.CommonDatatype.Bool:
          sk.Write(data.ToString());
          break;
        case Enumerators.CommonDatatype.Float:
          try
          {
            strOutputText = Convert.ToDouble(data).ToString(numFormatInfo);
            sk.Write(strOutputText);
          }
          catch (InvalidCastException)
          {
            sk.Write(data.ToString());
          }
          break;
        case Enumerators.CommonDatatype.Money:
          try
          {
            strOutputText = Convert.ToDecimal(data).ToString(numFormatInfo);
            sk.Write(strOutputText);
          }
          catch (InvalidCastException)
          {
            sk.Write(data.ToString());
          }
          break;
        case Enumerators.CommonDatatype.Char:
          // A large string type gets only its first LARGE_DATA_STUB_SIZE characters here, and
          // ScriptLOBS appends the rest.
          if (targetCol.IsLargeStringType())
            strToSqlStr(data.ToString(), 0, LARGE_DATA_STUB_SIZE, sk);
          else
          {
            sk.Write("'");
            sk.Write(data.ToString().Replace("'", "''"));
            sk.Write("'");
          }
          break;
        case Enumerators.CommonDatatype.DateTime:
          if (!(data is DateTime))
            data = Convert.ToDateTime(data);
          sk.Write("'");
          sk.Write(((DateTime)data).ToString("yyyy-MM-dd"));
          sk.Write("'");
          break;
        case Enumerators.CommonDatatype.Timestamp:
          if (!(data is DateTime))
            data = Convert.ToDateTime(data);
          // The timestamp literal uses dashes and dots, so the time part reads like 13.45.30. The
          // F digits drop trailing zeros of the fraction.
          strOutputText = ((DateTime)data).ToString(@"yyyy-MM-dd-HH.mm.ss.FFFFFFF");
          sk.Write("'");
          sk.Write(strOutputText);
          sk.Write("'");
          break;
        case Enumerators.CommonDatatype.Time:
          if (!(data is TimeSpan))
            data = TimeSpan.Parse(data.ToString());
          TimeSpan time = (TimeSpan)data;
          int hours = time.Days == 1 && time.Hours == 0 ? 24 : time.Hours;
          strOutputText = "'" + hours.ToString("00") + ':' + time.Minutes.ToString("00") + ':' + time.Seconds.ToString("00") + "'";

          sk.Write(strOutputText);
          break;
        case Enumerators.CommonDatatype.XML:
          // While the import path is active, the IMPORT statement loads the real XML, so the row
          // gets only a placeholder document.
          if (m_useImport && m_xmlPresent)
            sk.Write("'<temp/>'");
          else
          {
            sk.Write("'");
            sk.Write(data.ToString().Replace("'", "''"));
            sk.Write("'");
          }
          break;
        case Enumerators.CommonDatatype.Binary:
          StringBuilder sb = new StringBuilder();
          byte[] buffer = (byte[])data;

          // A bit-data column gets its whole value inline as hex literals joined with ||, one part
          // per BYTES_PER_STATEMENT bytes, so 40000 bytes give parts of 16000, 16000 and 8000.
          // Other binary columns get a BLOB prefix of LARGE_DATA_STUB_SIZE bytes that ScriptLOBS
          // extends.
          if (targetCol.ForBitData)
          {
            sk.Write("x'");
            bool multipleParts = false;
            for (int i = 0; i < buffer.Length; i += BYTES_PER_STATEMENT)
            {
              if (multipleParts)
                sk.Write("' || x'");

              multipleParts = true;
              sk.Write(buffer, i, Math.Min(BYTES_PER_STATEMENT, buffer.Length - i));
            }
            sk.Write("'");
          }
          else
            blobToSqlStr(buffer, 0, LARGE_DATA_STUB_SIZE, sk);

          strOutputText = sb.ToString();
          break;
      }
    }
    #endregion

    #region IExportable Members

    /// <summary>
    /// Disables triggers by dropping each enabled one; ScriptEnableTriggers recreates the same set
    /// from their stored text, so both calls must see the same Enabled values.
    /// </summary>
    public override List<string> ScriptDisableTriggers()
    {
      List<string> result = new List<string>();
      foreach (CNSDB2Trigger trigger in m_itreecollTriggers)
      {
        if (trigger.Enabled)
          result.Add("DROP TRIGGER " + Parent.NameQuoted + "." + trigger.NameQuoted + ";" + Environment.NewLine);
      }
      return result;
    }

    public override List<string> ScriptEnableTriggers()
    {
      List<string> result = new List<string>();

      foreach (CNSDB2Trigger trigger in m_itreecollTriggers)
      {
        if (trigger.Enabled)
          result.Add(trigger.Text + ";" + Environment.NewLine);
      }

      return result;
    }

    /// <summary>
    /// Returns an empty list, as do the next three methods, so no primary-key index or foreign-key
    /// steps are scripted for this object.
    /// </summary>
    public override List<string> ScriptDropPrimaryKeyIndexes()
    {
      List<string> result = new List<string>();
      return result;
    }

    public override List<string> ScriptCreatePrimaryKeyIndexes()
    {
      List<string> result = new List<string>();
      return result;
    }
    public override List<string> ScriptDisableForeignKeys()
    {
      List<string> result = new List<string>();
      return result;
    }
    public override List<string> ScriptEnableForeignKeys()
    {
      List<string> result = new List<string>();
      return result;
    }
    #endregion


    #region IComparableObject members implementation
    /// <summary>
    /// The three collections are created before base.OnCreated runs.
    /// </summary>
    public override void OnCreated()
    {
      m_itreecollTriggers = new DictionaryList(Enumerators.SQLObject.DB2_Trigger, true);
      m_itreecollIndexes = new DictionaryList(Enumerators.SQLObject.DB2_Index, true);
      m_itreecollConstraints = new DictionaryList(Enumerators.SQLObject.Constraint, true);
      base.OnCreated();
    }

    #endregion

  }
}
