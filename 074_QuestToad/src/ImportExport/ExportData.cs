/*
 * Holds the settings of one data export and saves them to, or loads them from, an XML node.
 * LoadXML reads the sections in a fixed order. The FileConfiguration section comes first because
 * it replaces formatSettings, which the options loader reads later. Each section loader sets
 * category flags and adds items to TrlList. FieldList caches per-table column options, keyed by
 * location, and PopulateTableFields both fills and reuses it. GenerateXML writes the same sections
 * back from TrlList, the flags and FieldList. The flags also drive Text, IsManyItems and Valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Quest.Toad.Trl;
using System.Data;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport
{
  /// <summary>
  /// One export job's configuration; instances are filled either by a caller setting properties or
  /// by LoadXML, and later serialized by GenerateXML.
  /// </summary>
  internal class ExportData
  {
    /// <summary>
    /// Backing list for TextListItems, created on first read; assigning null through the setter
    /// just means a fresh empty list on the next get.
    /// </summary>
    private List<string> textListItems;
    public List<string> TextListItems
    {
      get 
      {
        if (textListItems == null)
        {
          textListItems = new List<string>();
        }
        return textListItems;
      }
      set { textListItems = value; }
    }

    /// <summary>
    /// Replaced by UpdateCurrentConnection while items are loaded; ResolveTrlName calls in the
    /// loaders compare types against this connection.
    /// </summary>
    public Connection Connection { get; set; }
    public string QueryFilePath { get; set; }
    public string DefaultDatabase { get; set; }
    public ITrl SchemeTrl { get; set; }
    public String FileFilter { get; set; }
    
    /// <summary>
    /// Used only for the caption in Text and, when its ExtendedProperties hold "UnderlyingQuery",
    /// for that attribute in GenerateFileXML.
    /// </summary>
    public FastTable FastTableObject { get; set; }
    public DataView DataViewObject { get; set; }
    /// <summary>
    /// Cleared by LoadXML and then overwritten by each loaded query, so after loading it holds the
    /// text of the last query or query file read.
    /// </summary>
    public String InnerQuery { get; set; }
    /// <summary>
    /// Backing field for Settings, created lazily so loaders can write into it without a prior
    /// assignment.
    /// </summary>
    private ImportExportSettings settings;
    public ImportExportSettings Settings
    {
      get 
      {
        if (settings == null)
        {
          settings = new ImportExportSettings();
        }
        return settings; 
      }
      set { settings = value; }
    }
    public TrlCollection TrlList { get; set; }
    /// <summary>
    /// Maps a table location string to its FieldOptionCollection; result-set exports use
    /// String.Empty as the key.
    /// </summary>
    public Hashtable FieldList { get; set; }
    public String FileName { get; set; }
    public String FileExtension { get; set; }
    /// <summary>
    /// Not created lazily: the default constructor makes a new one, the other constructor keeps the
    /// argument, and LoadFileXML swaps in the instance returned by Settings.GetFormatSettings.
    /// </summary>
    private FormatSettings formatSettings;
    public FormatSettings FormatSettings
    {
      get { return formatSettings; }
      set { formatSettings = value; }
    }

    /// <summary>
    /// Written out by GenerateFileXML; LoadFileXML sends the loaded "Encoding" attribute to
    /// Settings.Encoding instead of this property.
    /// </summary>
    public String Encoding { get; set; }
    /// <summary>
    /// Defaults to "Windows" and is replaced on load by the "LineFeed" attribute, or by an empty
    /// string when that attribute is missing.
    /// </summary>
    private String lineFeed = "Windows";
    public String UnderlyingQuery { get; set; }
    public String TableName { get; set; }
    public String SchemaName { get; set; }
    public String UserName { get; set; }
    public String ZosDB { get; set; }
    public String Tablespace { get; set; }
    public String SPListName { get; set; }
    public Boolean TableScript { get; set; }
    /// <summary>
    /// Stored inverted relative to the XML "Overwrite" attribute: Overwrite="True" loads as false,
    /// and GenerateFileXML inverts it again on save.
    /// </summary>
    private Boolean checkFileExists = true;

    /// <summary>
    /// Starts with empty item and field collections and a fresh FormatSettings.
    /// </summary>
    public ExportData() 
    {
      TrlList = new TrlCollection();
      FieldList = new Hashtable();
      ExcelExportOptions = new ExcelExportInstanceOptions();
      formatSettings = new FormatSettings();
    }

    /// <summary>
    /// Same as the default constructor but uses the given format settings, which LoadFileXML later
    /// replaces if a FileConfiguration section is loaded.
    /// </summary>
    public ExportData(FormatSettings defaultFormatSettings)
    {
      TrlList = new TrlCollection();
      FieldList = new Hashtable();
      ExcelExportOptions = new ExcelExportInstanceOptions();
      formatSettings = defaultFormatSettings;
    }

    /// <summary>
    /// Loads a whole export definition; each section loader skips a missing section except
    /// LoadFieldXML, which needs the Options element to be present.
    /// </summary>
    public void LoadXML(XmlNode expNode)
    {
      // Items and the last query are reset, but the Is* flags and FieldList are not, so loading
      // into a used instance keeps earlier flags and cached field options.
      TrlList.Clear();
      InnerQuery = string.Empty;
      // Must run before LoadFieldXML, which reads FormatSettings.FormatType from the settings
      // loaded here.
      LoadFileXML(expNode.SelectSingleNode("FileConfiguration"));
      LoadTableXML(expNode.SelectSingleNode("Tables"));
      // Runs after the tables loader and clears TrlList, so a definition with a TextList section
      // keeps only the list items, not the table items.
      LoadTextListXml(expNode.SelectSingleNode("TextList"));
      LoadQueryXML(expNode.SelectSingleNode("Queries"));
      LoadQueryFileXML(expNode.SelectSingleNode("QueryFiles"));
      LoadUserXML(expNode.SelectSingleNode("Schemas"));
      LoadFieldXML(expNode.SelectSingleNode("Options"));
    }

    /// <summary>
    /// Turns each child's text into an item via TrlScheme.CreateTrl and sets a category flag by
    /// comparing the parser type with the type name that ResolveTrlName returns for the current
    /// connection. Flags accumulate across children, and LastCategory keeps the last match.
    /// </summary>
    private void LoadTableXML(XmlNode tables)
    {
      if (tables != null)
      {
        foreach (XmlNode table in tables.ChildNodes)
        {
          if (table != null)
          {
            ITrl trl = TrlScheme.CreateTrl(table.InnerText, true);
            if (trl != null)
            {
              // Runs before the type checks because ResolveTrlName is passed this.Connection,
              // which this call may switch to the item's connection.
              UpdateCurrentConnection(trl);
              if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.Table, Connection))
              {
                IsTable = true;
                this.Settings.LastCategory = "Tables";
              }
              else if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.View, Connection))
              {
                // On a connection whose Type is "Cloud Database" a view is flagged and categorized
                // as a table.
                if(this.Connection != null && this.Connection.Type.Equals("Cloud Database"))
                {
                  IsTable = true;
                  this.Settings.LastCategory = "Tables";
                }
                else
                {
                  isView = true;
                  this.Settings.LastCategory = "Views";
                }
              }
              else if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.DbSnapshot, Connection))
              {
                IsSnapshot = true;
                this.Settings.LastCategory = "Snapshots";
              }
              else if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.Synonym, Connection))
              {
                IsSynonym = true;
                this.Settings.LastCategory = "Synonyms";
              }
              else if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.PublicSynonym, Connection))
              {
                IsPublicsynonym = true;
                this.Settings.LastCategory = "Pubic Synonyms";
              }
              // Added whether or not any of the type checks matched.
              TrlList.Add(trl);
            }
          }
        }
        if (TrlList.Count > 0)
        {
          // The schema of the first loaded item becomes DefaultDatabase; with no items it is left
          // unchanged.
          DefaultDatabase = TrlList[0].Parser.Schema;
        }
      }
    }

    /// <summary>
    /// Appends each child's text to TextListItems without clearing earlier items, then drops any
    /// loaded table items so only the list is exported.
    /// </summary>
    private void LoadTextListXml(XmlNode list)
    {
      if (list != null)
      {
        foreach (XmlNode item in list.ChildNodes)
        {
          this.TextListItems.Add(item.InnerText);
        }
        TrlList.Clear();
        IsTextList = true;
        this.Settings.LastCategory = "TextList";
      }
    }

    /// <summary>
    /// Reads the file and format attributes. Attributes read through GetNamedItem(...).Value
    /// without a null check must be present, because a missing one gives a null node and throws.
    /// bool.Parse accepts only "True" or "False", case-insensitively. Optional attributes are
    /// guarded or go through getStringAttribute and ImportExportHelper, which receive the current
    /// setting.
    /// </summary>
    private void LoadFileXML(XmlNode node)
    {
      if (node == null)
      {
        return;
      }

      // Enum.Parse throws ArgumentException when the attribute does not name a FileFormatType
      // member.
      FileFormatType fType = (FileFormatType)Enum.Parse(typeof(FileFormatType), node.Attributes.GetNamedItem("FileFormatType").Value);

      // Later assignments in this method go to the settings object returned for this format type.
      formatSettings = Settings.GetFormatSettings(fType);

      FileName = getStringAttribute(node, "FileName");
      // The literal "Overwrite" is skipped, leaving Settings.FileOverwrite unchanged; any other
      // value must parse as a bool.
      if (node.Attributes.GetNamedItem("FileOverwrite").Value != "Overwrite")
      {
        Settings.FileOverwrite = bool.Parse(node.Attributes.GetNamedItem("FileOverwrite").Value);
      }
      Settings.FileSuffix = getStringAttribute(node, "FileSuffix");
      Settings.FileFolder = getStringAttribute(node, "FileDirectory");
      // Guarantees a trailing backslash: "C:\Out" becomes "C:\Out\", and a missing or empty
      // FileDirectory becomes "\".
      if (!Settings.FileFolder.EndsWith("\\"))
      {
        Settings.FileFolder = Settings.FileFolder + @"\";
      }
      FileExtension = formatSettings.FileExtension = getStringAttribute(node, "FileExtension");
      // XML Overwrite="True" gives checkFileExists false; see the field.
      checkFileExists = !bool.Parse(node.Attributes.GetNamedItem("Overwrite").Value);
      formatSettings.Delimiter = getStringAttribute(node, "Delimiter");
      formatSettings.QuoteChar = getStringAttribute(node, "QuoteChar");
      formatSettings.HeaderRow = bool.Parse(node.Attributes.GetNamedItem("HeaderRow").Value);
      formatSettings.AlwaysQuoteStrings = bool.Parse(node.Attributes.GetNamedItem("AlwaysQuoteString").Value);
      // Decimal.Parse(string) uses the current culture, so a value saved under one culture's
      // decimal separator may not parse under another.
      Settings.RowsIncrement = Decimal.Parse(node.Attributes.GetNamedItem("RowsIncrement").Value);
      lineFeed = getStringAttribute(node, "LineFeed");
      formatSettings.ColumnWidth = int.Parse(node.Attributes.GetNamedItem("Width").Value);
      Settings.OutputToClipboard = bool.Parse(node.Attributes.GetNamedItem("Clipboard").Value);
      TableName = getStringAttribute(node, "TableName");
      SchemaName = getStringAttribute(node, "SchemaName");
      Tablespace = getStringAttribute(node, "Tablespace");
      UserName = getStringAttribute(node, "UserName");
      ZosDB = getStringAttribute(node, "ZosDB");
      TableScript = bool.Parse(node.Attributes.GetNamedItem("TableScript").Value);
      if (node.Attributes.GetNamedItem("IncludeSQL") != null)
      {
        formatSettings.IncludeSQL = bool.Parse(node.Attributes.GetNamedItem("IncludeSQL").Value);
      }
      if (node.Attributes.GetNamedItem("AppendDelimiterAtEnd") != null)
      {
        formatSettings.AppendDelimiterAtEnd = bool.Parse(node.Attributes.GetNamedItem("AppendDelimiterAtEnd").Value);
      }
      if (node.Attributes.GetNamedItem("UseCurrentLocale") != null)
      {
        formatSettings.UseCurrentLocale = bool.Parse(node.Attributes.GetNamedItem("UseCurrentLocale").Value);
      }
      formatSettings.SchemaAppend = bool.Parse(node.Attributes.GetNamedItem("SchemaAppend").Value);
      // The text is mapped by ExportWizard.GetEncodingFromText into Settings.Encoding; the
      // Encoding property of this class is not set here.
      Settings.Encoding = ExportWizard.GetEncodingFromText(node.Attributes.GetNamedItem("Encoding").Value);
      formatSettings.BlockInsert = Boolean.Parse(node.Attributes.GetNamedItem("BlockInsert").Value);
      formatSettings.BlockInsertValue = Decimal.Parse(node.Attributes.GetNamedItem("BlockInsertValue").Value);
      formatSettings.IdentityInsert = Boolean.Parse(node.Attributes.GetNamedItem("IdentityInsert").Value);
      if (node.Attributes.GetNamedItem("OnlyQuoteWhenNeeded") != null)
      {
        formatSettings.OnlyQuoteWhenNeeded = Boolean.Parse(node.Attributes.GetNamedItem("OnlyQuoteWhenNeeded").Value);
      }
      formatSettings.UpperKeywords = Boolean.Parse(node.Attributes.GetNamedItem("UpperKeywords").Value);
      formatSettings.ExcelUseOpen = Boolean.Parse(node.Attributes.GetNamedItem("ExcelUseOpen").Value);
      formatSettings.ExcelAddSheet = Boolean.Parse(node.Attributes.GetNamedItem("AddExcelWorksheetsAsNeeded").Value);
      formatSettings.HeaderBackColor = getStringAttribute(node, "HeaderBackColor");
      if (node.Attributes.GetNamedItem("ExcelAutoFitColumns") != null)
      {
        formatSettings.ExcelAutoFitColumns = bool.Parse(node.Attributes.GetNamedItem("ExcelAutoFitColumns").Value);
      }
      formatSettings.ExcelAtType = (ExcelAtType)Enum.Parse(typeof(ExcelAtType), node.Attributes.GetNamedItem("ExcelAtType").Value);
      // Required: read without a null check, unlike the Excel flags guarded just above.
      formatSettings.ExcelAtLocation = node.Attributes.GetNamedItem("ExcelAtLocation").Value;
      formatSettings.ExcelBeforeExportMacros = getStringAttribute(node, "ExcelBeforeExportMacros");
      formatSettings.ExcelAfterExportMacros = getStringAttribute(node, "ExcelAfterExportMacros");
      formatSettings.WorksheetName = getStringAttribute(node, "Worksheet");
      formatSettings.Column = getStringAttribute(node, "Column");
      formatSettings.Row = getStringAttribute(node, "Row");

      // Copies the loaded file settings into ExcelExportOptions, which populateXmlDocumentExcel
      // reads when saving an Excel format.
      ExcelExportOptions.FileDirctory = Settings.FileFolder;
      ExcelExportOptions.FileName = FileName;
      ExcelExportOptions.FileSuffix = Settings.FileSuffix;
      ExcelExportOptions.FileOverwrite = Settings.FileOverwrite;
      ExcelExportOptions.FormatSettings.FormatType = fType;
      ExcelExportOptions.FormatSettings = formatSettings;
      // The optional value is written to both ExcelExportOptions and Settings in one assignment
      // chain.
      if (node.Attributes.GetNamedItem("ClearWorksheet") != null)
      {
        ExcelExportOptions.ClearWorksheet = Settings.ClearWorksheet = bool.Parse(node.Attributes.GetNamedItem("ClearWorksheet").Value);
      }
      if (node.Attributes.GetNamedItem("AppendTimeStampToNamedWorksheet") != null)
      {
        ExcelExportOptions.AppendTimeStampToNamedWorksheet = Settings.AppendTimeStampToNamedWorksheet = bool.Parse(node.Attributes.GetNamedItem("AppendTimeStampToNamedWorksheet").Value);
      }
      Settings.SingleAccessTableName = getStringAttribute(node, "SingleAccessTableName");
      // The helper receives the current Settings value along with the node and attribute name.
      Settings.AppendExistingAccessTable = ImportExportHelper.LoadBoolAttribute(Settings.AppendExistingAccessTable, node, "AppendExistingAccessTable");
      Settings.AccessRecreate = ImportExportHelper.LoadBoolAttribute(Settings.AccessRecreate, node, "AccessRecreate");
      Settings.AccessTruncate = ImportExportHelper.LoadBoolAttribute(Settings.AccessTruncate, node, "AccessTruncate");

      SPListName = getStringAttribute(node, "SPListName");
      Settings.CreateNewSPList = ImportExportHelper.LoadBoolAttribute(Settings.CreateNewSPList, node, "CreateNewSPList");
      Settings.DeleteSPList = ImportExportHelper.LoadBoolAttribute(Settings.DeleteSPList, node, "DeleteSPList");
      Settings.ExportSPListBlockSize = ImportExportHelper.LoadIntAttribute(Settings.ExportSPListBlockSize, node, "ExportSPListBlockSize");
    }

    /// <summary>
    /// Setting IsQuery does not depend on the connection; queries are only added when the
    /// "ConnectionTypeTrl" attribute exists and yields an item, since that item supplies the
    /// connection.
    /// </summary>
    private void LoadQueryXML(XmlNode queries)
    {
      if (queries != null)
      {
        IsQuery = true;
        this.Settings.LastCategory = "Query";
        XmlNode con = queries.Attributes.GetNamedItem("ConnectionTypeTrl");
        ITrl trl = (con != null) ? TrlScheme.CreateTrl(con.Value, true) : null;
        if (trl != null)
        {
          UpdateCurrentConnection(trl);
          foreach (XmlNode node in queries.SelectNodes("Query"))
          {
            if (node != null)
            {
              // The schema is read from the Queries element's own attribute, so every query in the
              // section gets the same default schema, or an empty string when the attribute is
              // absent.
              XmlNode schemaNode = queries.Attributes.GetNamedItem("DefaultSchema");
              String defaultSchema = String.Empty;
              if (schemaNode != null)
              {
                defaultSchema = schemaNode.Value;
              }
              InnerQuery = node.InnerText;
              // Each query becomes a QueryTrl bound to the connection of the ConnectionTypeTrl
              // item.
              QueryTrl queryTrl = new QueryTrl(defaultSchema, node.InnerText, trl.Connection);
              TrlList.Add(queryTrl);
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads queries stored as file paths. The SQL is read from disk here by ExportWizard.GetSql,
    /// so the file must exist when the definition is loaded. Each QueryFile element needs a
    /// "FilePath" attribute.
    /// </summary>
    private void LoadQueryFileXML(XmlNode queries)
    {
      if (queries != null)
      {
        IsQueryFile = true;
        this.Settings.LastCategory = "QueryFile";
        XmlNode con = queries.Attributes.GetNamedItem("ConnectionTypeTrl");
        ITrl trl = (con != null) ? TrlScheme.CreateTrl(con.Value, true) : null;
        
        if (trl != null)
        {
          UpdateCurrentConnection(trl);
          foreach (XmlNode node in queries.SelectNodes("QueryFile"))
          {
            if (node != null)
            {
              XmlNode filePath = node.Attributes.GetNamedItem("FilePath");
              String defaultSchema = String.Empty;

              // The local named defaultSchema holds the SQL text returned by GetSql, which is used
              // as the query and as InnerQuery below.
              defaultSchema = ExportWizard.GetSql(filePath.Value);
              // The schema comes from Connection.LastSchema, the connection chosen by
              // UpdateCurrentConnection above, not from the XML.
              QueryTrl queryTrl = new QueryTrl(Connection.LastSchema, defaultSchema, trl.Connection);
              TrlList.Add(queryTrl);
              // With several QueryFile elements, QueryFilePath and InnerQuery end up holding the
              // last one.
              this.QueryFilePath = filePath.Value;
              InnerQuery = defaultSchema;
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads whole-schema exports. IsSchema is set as soon as the section exists, and missing
    /// Tables/Views/Synonyms attributes count as false. Children with empty text are skipped.
    /// LastCategory becomes "Databases" only when an item's type is a schema or database.
    /// </summary>
    private void LoadUserXML(XmlNode schemas)
    {
      if (schemas != null)
      {
        IsSchema = true;
        XmlNode tables = schemas.Attributes.GetNamedItem("Tables");
        XmlNode views = schemas.Attributes.GetNamedItem("Views");
        XmlNode synonyms = schemas.Attributes.GetNamedItem("Synonyms");
        IsTablesForUser = (tables != null) ? bool.Parse(tables.Value) : false;
        IsViewsForUser = (views != null) ? bool.Parse(views.Value) : false;
        IsSynonymsForUser = (synonyms != null) ? bool.Parse(synonyms.Value) : false;
        foreach (XmlNode node in schemas.ChildNodes)
        {
          if (node != null && !String.IsNullOrEmpty(node.InnerText))
          {
            ITrl trl = TrlScheme.CreateTrl(node.InnerText, true);
            if (trl != null)
            {
              UpdateCurrentConnection(trl);
              TrlList.Add(trl);
              if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.Schema, Connection))
              {
                IsSchema = true;
                this.Settings.LastCategory = "Databases";
              }
              else if (trl.Parser.Type == TrlScheme.ResolveTrlName(ToadObjectType.Database, Connection))
              {
                IsSchema = true;
                this.Settings.LastCategory = "Databases";
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Keeps this.Connection unless it is null or has a different TypeTrlPath, so the first
    /// connection of a given type is reused for later items. Global.CurrentConnection is then
    /// switched to match.
    /// </summary>
    private void UpdateCurrentConnection(ITrl trl)
    {
      if (this.Connection == null ||
          this.Connection.TypeTrlPath != trl.Connection.TypeTrlPath)
      {
        this.Connection = trl.Connection as Connection;
      }

      if (Global.CurrentConnection.TypeTrlPath != this.Connection.TypeTrlPath)
      {
        Global.CurrentConnection = this.Connection;
      }
    }

    /// <summary>
    /// For each TableOption that names a table, builds that table's default field options (width
    /// 50), which also caches them in FieldList. It then overlays the saved Include and FixedWidth
    /// values, matched by ColumnLocation. Saved fields with no matching column are ignored, and
    /// columns absent from the XML keep their defaults.
    /// </summary>
    private void LoadFieldXML(XmlNode node)
    {
      foreach (XmlNode table in node.ChildNodes)
      {
        if (table.Attributes.GetNamedItem("TableLocation") != null)
        {
          ITrl t = TrlScheme.CreateTrl(table.Attributes.GetNamedItem("TableLocation").Value, true);
          XmlNode fields = table.SelectSingleNode("Fields");
          if (fields != null)
          {
            // Uses the format type just loaded by LoadFileXML; the 50 becomes the default width
            // for columns without a CHAR length.
            ArrayList optionList = PopulateTableFields(this.FormatSettings.FormatType, t, 50);
            foreach (FieldOption option in optionList)
            {
              XmlNode field = fields.SelectSingleNode(String.Format("Field[@ColumnLocation=\"{0}\"]", option.Location));
              if (field != null)
              {
                XmlNode attr = field.Attributes.GetNamedItem("Include");
                if (attr != null)
                {
                  // The option objects are the ones stored in FieldList, so these overrides
                  // persist in the cache that GenerateFieldXml writes.
                  option.IsIncluded = Boolean.Parse(attr.Value);
                }
                XmlNode widthNode = field.Attributes.GetNamedItem("FixedWidth");
                if (widthNode != null)
                {
                  option.FixedWidth = int.Parse(widthNode.Value);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the field options for a table item. A synonym is first replaced by its real item. If
    /// FieldList already holds options for that location, the cached objects are returned.
    /// Otherwise the child whose location ends in "/COLUMNS" is enumerated, and a new collection is
    /// registered and filled with one included option per column. Anything that is not an ITrlList
    /// yields an empty list.
    /// </summary>
    public ArrayList PopulateTableFields(FileFormatType selectedFormat, ITrl table, int fixedLength)
    {
      // Only the NewTable format marks every option as AlwaysSupport.
      Boolean forceNotBlank = selectedFormat == FileFormatType.NewTable;
      ArrayList returnData = new ArrayList();
      if (table is ITrlSynonym)
      {
        table = (table as ITrlSynonym).GetRealTrl();
      }
      ITrlList columnTrl = table as ITrlList;
      if (columnTrl != null)
      {
        if(this.FieldList.ContainsKey(table.Location))
        {
          FieldOptionCollection foCollection = (FieldOptionCollection)this.FieldList[table.Location];
          foreach(FieldOption fo in foCollection)
          {
            returnData.Add(fo);
          }
        }
        else
        {
          foreach (ITrl trl in columnTrl.GetTrls())
          {
            if (trl.Location.EndsWith("/COLUMNS"))
            {
              ITrlList columnsTrl = trl as ITrlList;
              if (columnsTrl != null)
              {
                FieldOptionCollection list = new FieldOptionCollection(table);
                // Registered before it is filled; Hashtable.Add throws on a duplicate key, so this
                // path relies on the table having only one "/COLUMNS" child.
                this.FieldList.Add(table.Location, list);
                foreach (ITrl columnTableTrl in columnsTrl.GetTrls())
                {
                  FieldOption option = new FieldOption(columnTableTrl);
                  option.AlwaysSupport = forceNotBlank;
                  int tFixedLength = fixedLength;

                  // Alias columns skip datatype parsing and keep the caller's fixedLength.
                  if(!columnTableTrl.Parser.Type.Equals("ALIAS", StringComparison.InvariantCultureIgnoreCase))
                  {
                    // Non-alias columns are cast to ITrlDatatype to read the datatype, which is
                    // upper-cased before the checks.
                    string ftype = (columnTableTrl as ITrlDatatype).Datatype.ToUpper();
                    if (!String.IsNullOrEmpty(ftype) && ftype.Contains("CHAR") && ftype.Contains("("))
                    {
                      // Splitting on both parentheses takes the text between them: "VARCHAR2(30)"
                      // gives ["VARCHAR2","30",""] and a length of 30. "CHAR(10 BYTE)" gives "10
                      // BYTE", which fails TryParse and sets the length to 0.
                      string[] fLengths = ftype.Split('(', ')');
                      int.TryParse(fLengths[1], out tFixedLength);
                    }
                  }
                
                  // The width must fit the column name: "CUSTOMER_NAME" (13 chars) with
                  // VARCHAR2(10) gets 14, while "CITY" with VARCHAR2(30) gets 30. A length of 0
                  // from a failed parse falls back to name length plus one.
                  if (columnTableTrl.Name.Length > tFixedLength)
                  {
                    option.FixedWidth = columnTableTrl.Name.Length + 1;
                  }
                  else
                  {
                    option.FixedWidth = tFixedLength;
                  }
                  option.IsIncluded = true;
                  list.Add(option);
                  returnData.Add(option);
                }
              }
            }
          }
        }
      }
      return returnData;
    }

    /// <summary>
    /// Builds options for a query result. Each column gets the given width, is included and goes
    /// into a collection stored under the String.Empty key. Because Hashtable.Add throws on an
    /// existing key, a second call needs the empty-key entry removed first.
    /// </summary>
    public ArrayList PopulateTableFieldsFromResultSet(FileFormatType selectedFormat, FastTable table, int fixedLength)
    {
      Boolean forceNotBlank = selectedFormat == FileFormatType.NewTable;
      ArrayList returnData = new ArrayList();
      FieldOptionCollection list = new FieldOptionCollection();
      this.FieldList.Add(String.Empty, list);
      foreach (FastColumn column in table.Columns)
      {
        FieldOption option = new FieldOption(column, Connection);
        option.AlwaysSupport = forceNotBlank;
        option.FixedWidth = fixedLength;
        option.IsIncluded = true;
        list.Add(option);
        returnData.Add(option);
      }
      return returnData;
    }

    /// <summary>
    /// Returns the attribute's value, or String.Empty when the attribute is missing, so optional
    /// text attributes never throw here.
    /// </summary>
    private String getStringAttribute(XmlNode node, String attributeName)
    {
      if (node.Attributes.GetNamedItem(attributeName) != null)
      {
        return node.Attributes.GetNamedItem(attributeName).Value.ToString();
      }
      return String.Empty;
    }

    /// <summary>
    /// Category flags set by the loaders or callers and never cleared by LoadXML; Text checks them
    /// in a fixed precedence and GenerateXML branches on IsSchema, IsQuery and IsQueryFile.
    /// </summary>
    public Boolean IsTable { get; set; }
    public Boolean isView { get; set; }
    public Boolean IsSynonym { get; set; }
    public Boolean IsPublicsynonym { get; set; }
    public Boolean IsSchema { get; set; }
    public Boolean IsTablesForUser { get; set; }
    public Boolean IsViewsForUser { get; set; }
    public Boolean IsSynonymsForUser { get; set; }
    public Boolean IsQuery { get; set; }
    public Boolean IsQueryFile { get; set; }
    public Boolean IsSnapshot { get; set; }
    public Boolean IsTextList { get; set; }

    /// <summary>
    /// True when exactly one item is loaded and it is a QueryTrl; GenerateXML uses it to choose a
    /// query section over a Tables section.
    /// </summary>
    public Boolean IsSingleQueryTrl
    {
      get
      {
        return TrlList != null && TrlList.Count == 1 && TrlList[0] is QueryTrl;
      }
    }

    /// <summary>
    /// A schema export always counts as many items; otherwise more than one item counts only when
    /// not exporting to Excel. Three tables with ToExcel false gives true, and with ToExcel true
    /// gives false.
    /// </summary>
    public Boolean IsManyItems
    {
      get
      {
        return (TrlList.Count > 1 && !ToExcel) || IsSchema;
      }
    }

    /// <summary>
    /// Builds a caption template with a {0} placeholder, fills it with a noun chosen by flag
    /// precedence, appends " to " plus the format type, and passes the result to Global.GetString.
    /// A single table "EMP" exported as ExcelFile gives "Export {0} EMP", then "Export table EMP to
    /// ExcelFile".
    /// </summary>
    public String Text
    {
      get
      {
        String caption = String.Empty;
        if (IsSchema)
        {
          caption = "Export schema {0}s";
        }
        else if (IsManyItems)
        {
          caption = "Export multiple {0}s";
        }
        else if (TrlList != null && TrlList.Count > 0)
        {
          if (TrlList[0] is QueryTrl)
          {
            // This template has no placeholder, so the String.Format below leaves it unchanged.
            caption = "Export query";
          }
          else
          {
            caption = "Export {0} " + TrlList[0].Name;
          }
        }
        else if (FastTableObject != null)
        {
          caption = "Export table data ";
        }
        else if (DataViewObject != null)
        {
          caption = "Export view data ";
        }

        if (IsTable || IsTablesForUser)
        {
          caption = String.Format(caption, "table");
        }
        else if (isView || IsViewsForUser)
        {
          caption = String.Format(caption, "view");
        }
        else if (IsSynonym || IsSynonymsForUser)
        {
          caption = String.Format(caption, "synonym");
        }
        else if (IsPublicsynonym)
        {
          caption = String.Format(caption, "public synonym");
        }
        else if (IsQuery)
        {
          caption = String.Format(caption, "query");
        }
        else if (IsQueryFile)
        {
          caption = String.Format(caption, "query file");
        }
        else if (IsTextList)
        {
          caption = String.Format(caption, "list");
        }
        else
        {
          // When no flag matches, the placeholder is removed, e.g. "Export multiple {0}s" becomes
          // "Export multiple s".
          caption = String.Format(caption, "");
        }
        caption = caption + " to " + this.FormatSettings.FormatType.ToString();
        return Global.GetString(typeof(ExportData), caption, new object[0]);
      }
    }

    public Boolean Valid
    {
      get
      {
        // A multi-item export is valid without a file name; otherwise a file name or ToExcel is
        // needed, along with a non-null TrlList.
        return (TrlList != null && (!String.IsNullOrEmpty(FileName) || ToExcel)) || IsManyItems;
      }
    }

    /// <summary>
    /// Appends one element named after ExportEngine's full type name under the document element, so
    /// xDoc must already have a root. It writes the file configuration, then one item section, then
    /// the field options. A single query that is neither from a file nor flagged IsQuery writes no
    /// item section unless forAutomation is true.
    /// </summary>
    public void GenerateXML(XmlDocument xDoc, Boolean forAutomation)
    {
      XmlNode parentNode = xDoc.DocumentElement.AppendChild(xDoc.CreateElement(typeof(ExportEngine).FullName));
      GenerateFileXML(parentNode, xDoc);
      if (!IsSchema)
      {
        if (!IsSingleQueryTrl)
        {
          // Multi-item and table exports, including text lists, go through GenerateTableXML.
          GenerateTableXML(parentNode, xDoc);
        }
        else if (IsQueryFile)
        {
          GenerateQryFileXML(parentNode, xDoc);
        }
        else if (forAutomation || IsQuery)
        {
          GenerateQueryXML(parentNode, xDoc);
        }
      }
      else if (IsSchema)
      {
        GenerateUserXML(parentNode, xDoc);
      }
      GenerateFieldXml(parentNode, xDoc);
    }

    /// <summary>
    /// Writes every file and format attribute that LoadFileXML reads, so a saved node can be loaded
    /// back. XmlAttributeCollection.Append replaces an existing attribute with the same name, so a
    /// later Append overrides what populateXmlDocumentExcel wrote for FileFormatType or FileName.
    /// </summary>
    private void GenerateFileXML(XmlNode root, XmlDocument xDoc)
    {
      XmlNode fileNode = root.AppendChild(xDoc.CreateElement("FileConfiguration"));
      fileNode.Attributes.Append(xDoc.CreateAttribute("FileFormatType")).Value = formatSettings.FormatType.ToString();
      switch (formatSettings.FormatType)
      {
        case FileFormatType.ExcelInstance:
        case FileFormatType.ExcelFile:
        case FileFormatType.ExcelFile2007:
          // Only Excel formats get Worksheet, Column, Row and the Excel file location attributes.
          populateXmlDocumentExcel(xDoc, fileNode);
          fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelFile")).Value = true.ToString();
          fileNode.Attributes.Append(xDoc.CreateAttribute("Clipboard")).Value = false.ToString();
          break;
        case FileFormatType.AccessDatabase:
        case FileFormatType.AccessDatabase2007:
        case FileFormatType.SharePointList:
          fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelFile")).Value = false.ToString();
          fileNode.Attributes.Append(xDoc.CreateAttribute("Clipboard")).Value = false.ToString();
          break;
        default:
          fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelFile")).Value = false.ToString();
          // Only non-Excel, non-Access, non-SharePoint formats save the real clipboard setting;
          // the others always save False.
          fileNode.Attributes.Append(xDoc.CreateAttribute("Clipboard")).Value = Settings.OutputToClipboard.ToString();
          break;
      }
      // && binds tighter than ||, so FileName is written for a single-item export, or for a
      // multi-item export to ExcelFile.
      if (!IsManyItems || IsManyItems && formatSettings.FormatType == FileFormatType.ExcelFile)
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("FileName")).Value = FileName;
      }
      fileNode.Attributes.Append(xDoc.CreateAttribute("FileOverwrite")).Value = Settings.FileOverwrite.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("FileSuffix")).Value = Settings.FileSuffix;
      fileNode.Attributes.Append(xDoc.CreateAttribute("FileDirectory")).Value = Settings.FileFolder;
      fileNode.Attributes.Append(xDoc.CreateAttribute("FileExtension")).Value = FileExtension;
      fileNode.Attributes.Append(xDoc.CreateAttribute("Delimiter")).Value = formatSettings.Delimiter;
      fileNode.Attributes.Append(xDoc.CreateAttribute("QuoteChar")).Value = formatSettings.QuoteChar;
      fileNode.Attributes.Append(xDoc.CreateAttribute("HeaderRow")).Value = formatSettings.HeaderRow.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("AlwaysQuoteString")).Value = formatSettings.AlwaysQuoteStrings.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("RowsIncrement")).Value = Settings.RowsIncrement.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("LineFeed")).Value = lineFeed;
      fileNode.Attributes.Append(xDoc.CreateAttribute("Width")).Value = formatSettings.ColumnWidth.ToString();
      if (!String.IsNullOrEmpty(TableName))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("TableName")).Value = TableName;
      }
      if (!String.IsNullOrEmpty(SchemaName))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("SchemaName")).Value = SchemaName;
      }
      if (!string.IsNullOrEmpty(Tablespace))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("Tablespace")).Value = this.Tablespace;
      }
      if (!String.IsNullOrEmpty(UserName))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("UserName")).Value = UserName;
      }
      if (!String.IsNullOrEmpty(ZosDB))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("ZosDB")).Value = ZosDB;
      }

      if (FastTableObject != null && FastTableObject.ExtendedProperties.Contains("UnderlyingQuery"))
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("UnderlyingQuery")).Value = FastTableObject.ExtendedProperties["UnderlyingQuery"].ToString();
      }
      fileNode.Attributes.Append(xDoc.CreateAttribute("OnlyQuoteWhenNeeded")).Value = formatSettings.OnlyQuoteWhenNeeded.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("UpperKeywords")).Value = formatSettings.UpperKeywords.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("TableScript")).Value = TableScript.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("IncludeSQL")).Value = formatSettings.IncludeSQL.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("AppendDelimiterAtEnd")).Value = formatSettings.AppendDelimiterAtEnd.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("UseCurrentLocale")).Value = formatSettings.UseCurrentLocale.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("SchemaAppend")).Value = formatSettings.SchemaAppend.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("Encoding")).Value = this.Encoding;
      fileNode.Attributes.Append(xDoc.CreateAttribute("BlockInsert")).Value = formatSettings.BlockInsert.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("BlockInsertValue")).Value = formatSettings.BlockInsertValue.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("IdentityInsert")).Value = formatSettings.IdentityInsert.ToString();
      Boolean tempB = !checkFileExists;
      fileNode.Attributes.Append(xDoc.CreateAttribute("Overwrite")).Value = tempB.ToString();
      // Always saved as True, whatever formatSettings.ExcelUseOpen holds.
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelUseOpen")).Value = true.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("AddExcelWorksheetsAsNeeded")).Value = formatSettings.ExcelAddSheet.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("HeaderBackColor")).Value = formatSettings.HeaderBackColor.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelAutoFitColumns")).Value = formatSettings.ExcelAutoFitColumns.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelBeforeExportMacros")).Value = formatSettings.ExcelBeforeExportMacros;
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelAfterExportMacros")).Value = formatSettings.ExcelAfterExportMacros;

      // A multi-item export whose target is a fixed Location is saved as NewWorksheet; every other
      // combination saves the current ExcelAtType.
      if (!IsManyItems || formatSettings.ExcelAtType != ExcelAtType.Location)
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelAtType")).Value = formatSettings.ExcelAtType.ToString();
      }
      else
      {
        fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelAtType")).Value = ExcelAtType.NewWorksheet.ToString();
      }
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExcelAtLocation")).Value = formatSettings.ExcelAtLocation;
      fileNode.Attributes.Append(xDoc.CreateAttribute("ClearWorksheet")).Value = Settings.ClearWorksheet.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("AppendTimeStampToNamedWorksheet")).Value = Settings.AppendTimeStampToNamedWorksheet.ToString();

      fileNode.Attributes.Append(xDoc.CreateAttribute("AppendExistingAccessTable")).Value = Settings.AppendExistingAccessTable.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("SingleAccessTableName")).Value = this.Settings.SingleAccessTableName;
      fileNode.Attributes.Append(xDoc.CreateAttribute("AccessRecreate")).Value = Settings.AccessRecreate.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("AccessTruncate")).Value = Settings.AccessTruncate.ToString();

      fileNode.Attributes.Append(xDoc.CreateAttribute("SPListName")).Value = SPListName;
      fileNode.Attributes.Append(xDoc.CreateAttribute("CreateNewSPList")).Value = Settings.CreateNewSPList.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("DeleteSPList")).Value = Settings.DeleteSPList.ToString();
      fileNode.Attributes.Append(xDoc.CreateAttribute("ExportSPListBlockSize")).Value = Settings.ExportSPListBlockSize.ToString();
    }

    /// <summary>
    /// Writes Excel-specific attributes from ExcelExportOptions. FileName is written only for a
    /// single-item export that is not ExcelFile. The directory is written only for ExcelFile and
    /// the instance name only for ExcelInstance.
    /// </summary>
    private void populateXmlDocumentExcel(XmlDocument xDoc, XmlNode node)
    {
      node.Attributes.Append(xDoc.CreateAttribute("FileFormatType")).Value = ExcelExportOptions.FormatSettings.FormatType.ToString();
      if (!IsManyItems && formatSettings.FormatType != FileFormatType.ExcelFile)
      {
        node.Attributes.Append(xDoc.CreateAttribute("FileName")).Value = ExcelExportOptions.FileName;
      }
      if (ExcelExportOptions.FormatSettings.FormatType == FileFormatType.ExcelFile)
      {
        node.Attributes.Append(xDoc.CreateAttribute("FileDirectory")).Value = ExcelExportOptions.FileDirctory;
      }
      else if (ExcelExportOptions.FormatSettings.FormatType == FileFormatType.ExcelInstance)
      {
        node.Attributes.Append(xDoc.CreateAttribute("InstanceName")).Value = ExcelExportOptions.InstanceName;
      }
      node.Attributes.Append(xDoc.CreateAttribute("IsRunFromExportWizard")).Value = true.ToString();
      node.Attributes.Append(xDoc.CreateAttribute("Worksheet")).Value = ExcelExportOptions.FormatSettings.WorksheetName;
      node.Attributes.Append(xDoc.CreateAttribute("Column")).Value = ExcelExportOptions.FormatSettings.Column;
      node.Attributes.Append(xDoc.CreateAttribute("Row")).Value = ExcelExportOptions.FormatSettings.Row;
    }

    /// <summary>
    /// Saves each item's Location as a Table element. Text-list items also go into a TextList
    /// section, which on reload clears these table items again.
    /// </summary>
    private void GenerateTableXML(XmlNode root, XmlDocument xDoc)
    {
      XmlNode tableList = root.AppendChild(xDoc.CreateElement("Tables"));
      foreach (ITrl trl in TrlList)
      {
        tableList.AppendChild(xDoc.CreateElement("Table")).InnerText = trl.Location;
      }
      if (IsTextList)
      {
        tableList = root.AppendChild(xDoc.CreateElement("TextList"));
        foreach (String item in TextListItems)
        {
          tableList.AppendChild(xDoc.CreateElement("ListItem")).InnerText = item;
        }
      }
    }

    /// <summary>
    /// Saves queries with the connection type taken from the first item, which must exist. Each
    /// entry is cast to QueryTrl; this is reached only when IsSingleQueryTrl holds. The query text
    /// comes from the item's Name and is written as CDATA.
    /// </summary>
    private void GenerateQueryXML(XmlNode root, XmlDocument xDoc)
    {
      XmlNode tableList = root.AppendChild(xDoc.CreateElement("Queries"));
      XmlNode attr = tableList.Attributes.Append(xDoc.CreateAttribute("ConnectionTypeTrl"));

      attr.Value = TrlList[0].Connection.TypeTrl.Location;
      foreach (QueryTrl queryTrl in TrlList)
      {
        if (queryTrl != null)
        {
          XmlNode queryNode = tableList.AppendChild(xDoc.CreateElement("Query"));
          XmlNode srcAttr = queryNode.Attributes.Append(xDoc.CreateAttribute("DefaultSchema"));
          srcAttr.Value = queryTrl.Parser.Schema;
          queryNode.AppendChild(xDoc.CreateCDataSection(queryTrl.Name));
        }
      }
    }

    /// <summary>
    /// Saves only the connection type and QueryFilePath; the SQL itself is re-read from that file
    /// by LoadQueryFileXML.
    /// </summary>
    private void GenerateQryFileXML(XmlNode root, XmlDocument xDoc)
    {
      XmlNode tableList = root.AppendChild(xDoc.CreateElement("QueryFiles"));
      XmlNode attr = tableList.Attributes.Append(xDoc.CreateAttribute("ConnectionTypeTrl"));
      attr.Value = TrlList[0].Connection.TypeTrl.Location;
      XmlNode queryNode = tableList.AppendChild(xDoc.CreateElement("QueryFile"));
      XmlNode srcAttr = queryNode.Attributes.Append(xDoc.CreateAttribute("FilePath"));
      srcAttr.Value = this.QueryFilePath;
    }

    /// <summary>
    /// Writes the three object-kind flags as attributes and each item's Location as a Schema
    /// element, matching what LoadUserXML reads.
    /// </summary>
    private void GenerateUserXML(XmlNode root, XmlDocument xDoc)
    {
      XmlNode tableList = root.AppendChild(xDoc.CreateElement("Schemas"));
      XmlAttribute tablesAtt = xDoc.CreateAttribute("Tables");
      tablesAtt.Value = IsTablesForUser.ToString();
      XmlAttribute viewsAtt = xDoc.CreateAttribute("Views");
      viewsAtt.Value = IsViewsForUser.ToString();
      XmlAttribute synonymsAtt = xDoc.CreateAttribute("Synonyms");
      synonymsAtt.Value = IsSynonymsForUser.ToString();
      tableList.Attributes.Append(tablesAtt);
      tableList.Attributes.Append(viewsAtt);
      tableList.Attributes.Append(synonymsAtt);
      foreach (ITrl trl in TrlList)
      {
        tableList.AppendChild(xDoc.CreateElement("Schema")).InnerText = trl.Location;
      }
    }

    /// <summary>
    /// Writes every collection in FieldList, including ones for tables no longer in TrlList, in
    /// Hashtable enumeration order, which is unspecified. LoadFieldXML reads back only Include and
    /// FixedWidth, matched by ColumnLocation.
    /// </summary>
    private void GenerateFieldXml(XmlNode root, XmlDocument xDoc)
    {
      XmlNode tableList = root.AppendChild(xDoc.CreateElement("Options"));
      foreach(FieldOptionCollection coll in this.FieldList.Values)
      {
        XmlNode tableOption = tableList.AppendChild(xDoc.CreateElement("TableOption"));
        tableOption.Attributes.Append(xDoc.CreateAttribute("TableLocation")).Value = coll.TableLocation;
        XmlNode fields = tableOption.AppendChild(xDoc.CreateElement("Fields"));
        foreach(FieldOption field in coll)
        {
          XmlNode xField = fields.AppendChild(xDoc.CreateElement("Field"));
          xField.Attributes.Append(xDoc.CreateAttribute("ColumnName")).Value = field.ColumnName;
          xField.Attributes.Append(xDoc.CreateAttribute("ColumnLocation")).Value = field.Location;
          xField.Attributes.Append(xDoc.CreateAttribute("Include")).Value = field.IsIncluded.ToString();
          xField.Attributes.Append(xDoc.CreateAttribute("FixedWidth")).Value = field.FixedWidth.ToString();
          xField.Attributes.Append(xDoc.CreateAttribute("AlwaysSupport")).Value = field.AlwaysSupport.ToString();
        }
      }
    }

    /// <summary>
    /// Not saved or loaded here; it changes IsManyItems and Valid.
    /// </summary>
    public Boolean ToExcel { get; set; }
    /// <summary>
    /// Created by both constructors, filled from the file configuration in LoadFileXML, and read by
    /// populateXmlDocumentExcel.
    /// </summary>
    public ExcelExportInstanceOptions ExcelExportOptions { get; set; }
  }
}
