/*
 * Represents a MySQL table or view in the object browser and supplies its tabs, description,
 * comment, script, foreign-key relations and drop SQL; TableTrl adds rename and the static
 * maintenance actions. The table type and comment come lazily from SHOW TABLE STATUS: the
 * two-argument constructor leaves ImageIndex at -1, and the first read of it runs UpdateData,
 * which also stores the comment. Foreign keys are found by parsing the generated CREATE script and
 * reading CONSTRAINT nodes from the parser's XML, then cached. The maintenance actions group the
 * chosen tables by connection and run one statement per connection in a new editor.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.MySQL.Dov;
using Quest.Toad.MySQL.Trl;



namespace Quest.Toad.MySQL.Trl {
  public abstract class BaseTableTrl : ObjectTrl, ITrlComment, ITrlSource, ITrlRelation, ITrlColumnList, ITrlDrop {
    /// <summary>
    /// A VIEW type in the Trl marks the object as a view, which changes the description, the tabs
    /// and the drop statement.
    /// </summary>
    protected virtual bool View {
      get {
        return Parser.Type == "VIEW";
      }
    }

    #region SQL
    /// <summary>
    /// Built in Init; GenerateData depends on Init having run first.
    /// </summary>
    static Sql TableTypeSql;
    #endregion

    void Setup() {
      // Schema mysql and schema system are matched exactly; INFORMATION_SCHEMA and
      // hub_information_schema are matched without regard to case, the latter only under a scheme
      // other than mysql, and system only when the connection reports IsClustrix.
      if (Parser.Schema == "mysql" || //helps identify it as a system object since they don't show each other in the table list
          String.Compare(Parser.Schema, "INFORMATION_SCHEMA", true) == 0 ||
          ((Parser.Scheme != "mysql") && (String.Compare(Parser.Schema, "hub_information_schema", true) == 0)) ||
          (((MySQLConnection)Connection).IsClustrix && Parser.Schema == "system"))
      {
        SystemObject = true;
      }
    }

    /// <summary>
    /// Matches backquoted names: `a` gives group 1 = a and an empty group 2; `s`.`t` gives group 1
    /// = s and group 2 = t.
    /// </summary>
    Regex unquoteRe = new Regex("^`([^`]+)`(?:\\.`([^`]+)`)?$");
    /// <summary>
    /// Splits an unquoted name at its first dot: s.t.u gives group 1 = s and group 2 = t.u.
    /// </summary>
    Regex parseOwner = new Regex("^([^\\.]+)\\.(.*)$");
    public BaseTableTrl(int typeIndex, string trl, string comment, IConnection conn)
      : base(trl, conn) {
      OnlyMemory = false;
      ImageIndex = typeIndex;
      Setup();
      CachedComment = comment;
    }

    public BaseTableTrl(int typeIndex, string trl, IConnection conn)
      : base(trl, conn) {
      OnlyMemory = false;
      ImageIndex = typeIndex;
      Setup();
    }

    public BaseTableTrl(string trl, IConnection conn)
      : base(trl, conn) {
      OnlyMemory = false;
      // -1 defers the type lookup: the first ImageIndex read runs UpdateData.
      ImageIndex = -1;
      Setup();
    }

    public static void Init() {
      CommonSql.TruncateTable.Add("TRUNCATE TABLE {0}", "MySQL", "0.0");
      // The whole table, by schema and name: an export's rows and an unlimited data tab.
      CommonSql.SelectTableData.Add("SELECT * FROM {{Quote(?)}}.{{Quote(?)}}", "MySQL", "0.0");
      CommonSql.SelectTableDataLimited.Add("SELECT * FROM {{Quote(?)}}.{{Quote(?)}} LIMIT {{Unquote(?)}}", "MySQL", "0.0");
      CommonSql.TableRowCount.Add("SELECT COUNT(1) FROM {{Quote(?)}}.{{Quote(?)}}", "MySQL", "0.0");

      // The status query filters by schema and then by the table name as a LIKE pattern;
      // UpdateData reads only the first row of the result.
      TableTypeSql = new Sql(typeof(BaseTableTrl), "TableType",
      "Get the table type for this table",
      "SHOW TABLE STATUS FROM {{Quote(?)}} LIKE {{StringQuote(?)}}",
      "MySQL", "3.12");
    }

    /// <summary>
    /// Runs SHOW TABLE STATUS for this object on every read; the result holds the table type and,
    /// from 4.1 on, the comment in its Comment column.
    /// </summary>
    protected override object GenerateData {
      get {
        TrlParser p = new TrlParser(this);
        // Schema and object name fill the two placeholders in order, giving FROM schema LIKE
        // 'name'.
        IFastDataAdapter ida = Connection.Adapter(ConnectionType.Long, TableTypeSql.String(Connection), new object[] { p.Schema, p.DatabaseObject });
        FastTable ft = new FastTable();
        ida.Fill(ft); 
        return ft;
      }
    }
    public override string Description {
      get {
        // Schema-aware connections get a qualified label, for example Table shop.orders; otherwise
        // the label uses just the object name.
        if (Connection.Capabilities.HasSchema) {
          if (View) {
            return Global.GetString(typeof(BaseTableTrl), "View {0}.{1}", Parser.Schema, Parser.DatabaseObject);
          }
          return Global.GetString(typeof(BaseTableTrl), "Table {0}.{1}", Parser.Schema, Parser.DatabaseObject);
        }
        if (View) {
          return Global.GetString(typeof(BaseTableTrl), "View {0}", Parser.DatabaseObject);
        }

        return Global.GetString(typeof(BaseTableTrl), "Table {0}", Parser.DatabaseObject);
      }
      // Assignments are ignored; the text is always derived from the Trl.
      set { }
    }

    void UpdateData() {
      // Data may be the status table itself or a cache wrapper; in the second case the table is
      // fetched fresh through the wrapped Trl's GenerateData.
      FastTable dt = Data as FastTable;
      if (dt == null) {
        SimpleObjectCache cache = Data as SimpleObjectCache;
        if (cache != null) {
          BaseTableTrl btt = cache.Trl as BaseTableTrl;
          if (btt != null) {
            dt = btt.GenerateData as FastTable;
          }
        }
      }

      // An empty result falls back to a fixed image index, so ImageIndex leaves -1 and the lookup
      // is not repeated.
      if ((dt != null) && (dt.Rows.Count > 0)) {
        FastRow row = dt.Rows[0];
        ImageIndex = TableListTrl.DecodeType(Connection, row);
        // The comment is taken from the Comment column only from 4.1 on, so older servers keep
        // their cached comment.
        if (Connection.Version >= new DatabaseVersion("4.1")) {
          CachedComment = row["Comment"] as string;
        }
      } else {
        ImageIndex = 111;
      }
    }

    public override int ImageIndex {
      get {
        // Lazy: -1 means the type has not been looked up yet.
        if (base.ImageIndex == -1) {
          UpdateData();
        }
        return base.ImageIndex;
      }
      set {
        base.ImageIndex = value;
      }
    }

    public override TrlCollection GetTrls() {
      string description = Description;
      // Views get only the columns, data, properties and script tabs, all built on the full
      // Location.
      if (View) {
        return new TrlCollection(new ITrl[] {
          ColumnListTrl.CreateTrl(Location + "/COLUMNS", Connection, Description),
          CreateDataTrl(),
          CreatePropertiesTrl(),
          (ITrl)ScriptViewControl.CreateViewTrl(Location + "/SCRIPT", Connection, Description)
        });
      }

      TrlParser p2 = new TrlParser(this);
      // Table tab locations come from the Trl with Extra cleared; the data and properties tabs
      // still use the full Location.
      p2.Extra = null;
      string t = p2.Trl;
      // Created first because the constraint tab is built from the script Trl, and the same object
      // becomes the last tab.
      ITrl scriptTrl = CreateTableScriptTrl();

      TrlCollection trls = new TrlCollection();
      trls.Add(ColumnListTrl.CreateTrl(t + "/COLUMNS", Connection, description));
      trls.Add(CreateDataTrl());
      trls.Add(CreatePropertiesTrl());
      trls.Add(IndexColumnViewTrl.CreateTrl(t + "/INDEXES", Connection, description));
      // Constraint and trigger tabs are added only for the mysql scheme; constraints are skipped
      // under unit testing, and triggers need server 5.0.10 or later.
      if (Parser.Scheme == "mysql") {
        if( !Global.UnitTesting ) {
          trls.Add(new ConstraintListTrl(scriptTrl, t + "/CONSTRAINT", Connection, Description));
        }

        if (Connection.Version >= new DatabaseVersion(5, 0, 10)) {
          trls.Add(TriggerViewTrl.CreateTrl(t + "/TRIGGERS", Connection, description));
        }
      }
      trls.Add(scriptTrl);

      return trls;
    }

    protected virtual ITrl CreateTableScriptTrl() {
      TrlParser p2 = new TrlParser(this);
      string t = p2.Trl;
      return ScriptViewControl.CreateTableTrl(t + "/SCRIPT", Connection, Description);
    }

    protected virtual ITrl CreatePropertiesTrl() {
      return TableInfoTrl.CreateTrl(Location + "/PROPERTIES", Connection, Description);
    }

    protected virtual ITrl CreateDataTrl() {
      return new DataTabTrl(Location + "/DATA", Connection, "Toad.chm", @"Database_Browser\Data.htm");
    }

    #region ITrlComment Members

    /// <summary>
    /// Queries table status only when no comment is cached; on servers before 4.1, UpdateData
    /// leaves the cached comment as it was.
    /// </summary>
    public virtual string Comment {
      get {
        if (!HasCachedComment) {
          UpdateData();
        }
        return CachedComment;
      }
    }

    #endregion

    #region ITrlSource Members

    public string Source {
      get {
        // Regenerates the table script on each read through a new script Trl; RecreateSource
        // returns the same text.
        return ScriptViewControl.Source(ScriptViewControl.CreateTableTrl(Location + "/SCRIPT", Connection, Description));
      }
    }

    public string RecreateSource {
      get { return Source; }
    }

    #endregion

    /// <summary>
    /// Refresh Object reads the table again with its script, so that a change made elsewhere is
    /// in the script a check-in writes.
    /// </summary>
    public override void InvalidateCache() {
      // Drops the script's live cache entry before the base invalidation, so the next Source read
      // or relation lookup regenerates the script.
      Cache.LiveCache.InvalidateCache(Location + "/SCRIPT", false);
      base.InvalidateCache();
    }

    #region ITrlRelation Members

    /// <summary>
    /// Lets subclasses choose the Trl type used for the table that a foreign key references.
    /// </summary>
    protected abstract ITrl OtherTableTrl(string refLocation);

    /// <summary>
    /// Turns each QNAME value into a column Trl under location/COLUMNS; a backquoted `col` is
    /// unquoted first, and any other text is encoded as it stands.
    /// </summary>
    ITrl[] FindColumns(string location, XmlNodeList list) {
      ArrayList al = new ArrayList();
      string columnName;
      foreach (XmlElement element in list) {
        columnName = element.GetAttribute("value");
        Match m = unquoteRe.Match(columnName);
        if (m.Success) {
          columnName = m.Groups[1].Value;
        }
        al.Add(new BaseTrl(location + "/COLUMNS/" + TrlParser.Encode(columnName), Connection));
      }
      return (ITrl[])al.ToArray(typeof(ITrl));     
    }

    public TrlRelation[] GetReferedTo() {
      return new TrlRelation[] { };
    }

    /// <summary>
    /// Foreign keys declared in this table's own CREATE script; they are computed once, then served
    /// from the cache.
    /// </summary>
    public TrlRelation[] GetReferedBy() {
      if (HasCachedReferedBy) {
        return CachedReferedBy;
      }
      ArrayList outList = new ArrayList();
      
      string sourceSql = Source;
      if (sourceSql != null && sourceSql.Length > 0) {
        XmlDocument parseInfo;
        TrlParser tpp;
        ITrl[] thisTrls;
        string referedTrlName;
        string constraintName;
        Match m2;
        string tpph;
        ITrl[] otherTrls;
        // The script may hold several statements; each parsed chunk is read, then disposed.
        foreach (IParserChunk ipc in ((Connection)Connection).Parser.Chunks(sourceSql)) {
          parseInfo = ((Quest.QP5.IParsable)ipc).ParseInfo(default(Quest.QP5.ParseInfoFlag));
          // Only foreign_key CONSTRAINT nodes under CREATE TABLE are used; each one yields one
          // relation.
          foreach (XmlElement xe in parseInfo.SelectNodes(@"/PARSEINFO/CHUNK/CREATE/TABLE/CONSTRAINT[@type='foreign_key']")) {
            tpp = new TrlParser(this);
            thisTrls = FindColumns(Location, xe.SelectNodes(@"COLUMN_LIST/COLUMN/QNAME"));
            referedTrlName = ((XmlElement)xe.SelectSingleNode(@"REFERENCES/QNAME")).GetAttribute("value");
            constraintName = ((XmlElement)xe.SelectSingleNode(@"QNAME")).GetAttribute("value");
            // Referenced name forms: `t` keeps this table's schema and sets only the object;
            // `s`.`t` sets both; s.t splits at the first dot; any other text becomes the object
            // name under this schema.
            m2 = unquoteRe.Match(referedTrlName);
            if (m2.Success) {
              if (m2.Groups[2].Value.Length == 0) {
                tpp.DatabaseObject = m2.Groups[1].Value;
              } else {
                tpp.DatabaseObject = m2.Groups[2].Value;
                tpp.Schema = m2.Groups[1].Value;
              }
            } else {
              m2 = parseOwner.Match(referedTrlName);
              if (m2.Success) {
                tpp.DatabaseObject = m2.Groups[2].Value;
                tpp.Schema = m2.Groups[1].Value;
              } else {
                tpp.DatabaseObject = referedTrlName;
              }
            }
            tpph = tpp.ToString();
            otherTrls = FindColumns(tpph, xe.SelectNodes(@"REFERENCES/COLUMN_LIST/COLUMN/QNAME"));
            // The relation takes the constraint name, then the referenced table and its columns,
            // then this table and its columns.
            outList.Add(new TrlRelation(constraintName, OtherTableTrl(tpph), otherTrls, this, thisTrls));
          }
          ((IDisposable)ipc).Dispose();
        }
      }

      // An empty array is cached too when the script is empty or has no foreign keys.
      return CachedReferedBy = (TrlRelation[])outList.ToArray(typeof(TrlRelation));
    }

    #endregion

    #region ITrlColumnList

    public TrlCollection GetColumnTrls() {
      ShowListTrl stl = (ShowListTrl)ColumnListTrl.CreateTrl(Location + "/COLUMNS", Connection, Description);
      return stl.GetTrls();
    }
    #endregion

    #region ITrlDrop Members

    /// <summary>
    /// Produces, for example, DROP TABLE `shop`.`orders`; or DROP VIEW for views, with the names
    /// placed inside backquotes exactly as they stand.
    /// </summary>
    public virtual string GetDropSql(object options) {
      TrlParser parse = new TrlParser(this);
      StringBuilder builder = new StringBuilder();
      if (View) {
        builder.Append("DROP VIEW `");
      } else {
        builder.Append("DROP TABLE `");
      }
      builder.Append(parse.Schema);
      builder.Append("`.`");
      builder.Append(parse.DatabaseObject);
      builder.Append("`;");
      return builder.ToString();
    }

    public virtual ITrl[] GetDropExtraTrls(object options) {
      return null;
    }

    #endregion
  }

  public class TableTrl : BaseTableTrl, ITrlRename {
    public TableTrl(int typeIndex, string trl, string comment, IConnection conn)
      : base(typeIndex, trl, comment, conn) {
    }

    public TableTrl(int typeIndex, string trl, IConnection conn)
      : base(typeIndex, trl, conn) {
    }

    public TableTrl(string trl, IConnection conn)
      : base(trl, conn) {
    }

    #region BaseTableTrl Members

    protected override ITrl OtherTableTrl(string refLocation) {
      return new TableTrl(refLocation, Connection);
    }

    #endregion
    /// <summary>
    /// Groups tables by connection into one statement each; for example, tables a and b on one
    /// connection give ANALYZE TABLE a, b. The prefix is trimmed and a single space is appended, so
    /// OPTIMIZE TABLE and ANALYZE TABLE with its trailing space are both joined the same way. Items
    /// that are not BaseTableTrl are ignored.
    /// </summary>
    private static void ProcessTable(string initialsql, ITrl[] trls) {
      Hashtable h = new Hashtable();
      foreach (ITrl trl in trls) {
        if (trl is BaseTableTrl) {
          string name = TrlScheme.ObjectName(trl);
          StringBuilder script = (StringBuilder)h[trl.Connection];
          if (script == null) {
            script = new StringBuilder(initialsql.Trim() + " ");
          } else {
            script.Append(", ");
          }
          script.Append(name);
          h[trl.Connection] = script;
        }
      }

      // Each connection's queries are cancelled before its script opens in a new editor and runs.
      foreach (DictionaryEntry de in h) {
        Connection conn = (Connection)de.Key;
        StringBuilder script = (StringBuilder)de.Value;
        conn.Cancel(); // Cancels any queries, including background ones
        EditorForm editor = new EditorForm();
        editor.Connection = conn;
        editor.ReceiveSql(script.ToString());
        Global.MainForm.AddDocument(editor);
        editor.ExecuteSqlScript();
      }
    }

    private static bool promptToProcessTable(string op) {
      Enum image = Confirmations.Question;
      ConfirmationButtons affirm = ConfirmationButtons.YesNo;
      string capt = Global.GetString(typeof(TableTrl), "Continue to {0}?", op);
      string msg = Global.GetString(typeof(TableTrl), "Before processing the {0} operation, all background queries must be cancelled.\r\nDo you wish to continue?", op);
      System.Windows.Forms.DialogResult dr = ConfirmationForm.Show(image, affirm, capt, msg);

      // Only Yes continues; any other answer cancels the action.
      return dr == System.Windows.Forms.DialogResult.Yes;
    }

    public static void AnalyzeTable(object sender, ITrl[] trls) {
      if (promptToProcessTable(Global.GetString(typeof(TableTrl), "analyze"))) {
        ProcessTable("ANALYZE TABLE ", trls);
      }
    }

    public static void CheckTable(object sender, ITrl[] trls) {
      if (promptToProcessTable(Global.GetString(typeof(TableTrl), "check"))) {
        ProcessTable("CHECK TABLE ", trls);
      }
    }

    public static void OptimizeTable(object sender, ITrl[] trls) {
      if (promptToProcessTable(Global.GetString(typeof(TableTrl), "optimize"))) {
        ProcessTable("OPTIMIZE TABLE", trls);
      }
    }

    public static void RepairTable(object sender, ITrl[] trls) {
      if (promptToProcessTable(Global.GetString(typeof(TableTrl), "repair"))) {
        ProcessTable("REPAIR TABLE", trls);
      }
    }

    public static void FlushTable(object sender, ITrl[] trls) {
      if (promptToProcessTable(Global.GetString(typeof(TableTrl), "flush"))) {
        ProcessTable("FLUSH TABLES", trls);
      }
    }

    /// <summary>
    /// Only ShowListTrl items are sent; each opens in its own editor with the selected database set
    /// to the Trl's schema.
    /// </summary>
    public static void SendScriptToEditor(object sender, ITrl[] trls) {
      foreach (ITrl trl in trls) {
        if (trl is ShowListTrl) {
          EditorForm ef = new EditorForm();
          ef.ReceiveSql(ScriptViewControl.Source(trl));
          ef.Connection = trl.Connection;
	        TrlParser p = new TrlParser(trl);
	        ef.SelectedDatabase = p.Schema;
          Global.MainForm.AddDocument(ef);
        }
      }
    }


    public static void NewView(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
      EditorForm editor = new EditorForm();
      editor.ReceiveSql("CREATE VIEW view_name AS\r\n  SELECT column FROM table;\r\n");
      IConnection conn = ActionsRenderer.ResolveConnection(e);
      // The connection is set only when one can be resolved from the click; otherwise the editor
      // opens without one.
      if (conn != null)
      {
        editor.Connection = conn;
      }
      Global.MainForm.AddDocument(editor);
    }

    public static void EditView(object sender, ITrl[] trls) {
      foreach (ITrl trl in trls) {
        BaseTableTrl ttrl = trl as BaseTableTrl;
        if (ttrl != null) {
          EditorForm ef = new EditorForm();
          string source = ttrl.Source;
          // Turning CREATE ALGORITHM into ALTER ALGORITHM makes the script change the existing
          // view when it runs.
          source = source.Replace("CREATE ALGORITHM", "ALTER ALGORITHM");
          ef.ReceiveSql(source);
          ef.Connection = trl.Connection;
          Global.MainForm.AddDocument(ef);
        }
      }
    }

    #region ITrlRename Members

    public string GetRenameSQL(string newName) {
      // Gives, for example, RENAME TABLE old TO new, with both names formatted by
      // TrlScheme.ObjectName.
      return String.Format("RENAME TABLE {0} TO {1};", TrlScheme.ObjectName(this), TrlScheme.ObjectName(GetRenamedTrl(newName)));
    }

    /// <summary>
    /// Builds the same location with only the object name changed (trimmed), keeping the image
    /// index, comment and connection; reading Comment here may run the status query.
    /// </summary>
    public ITrl GetRenamedTrl(string newName) {
      TrlParser parse = new TrlParser(this);
      parse.DatabaseObject = newName.Trim();
      return new TableTrl(ImageIndex, parse.Trl, Comment, Connection);
    }

    #endregion
  }
}
