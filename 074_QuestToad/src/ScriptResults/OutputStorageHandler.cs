/*
 * Collects output messages, statement execution results and, optionally, the rows of a returned
 * result set into one in-memory table of log entries, and keeps a sorted set of the category
 * captions present in it. Instances created with a selection callback register themselves in a
 * static list. The static output-event hook offers each notification to every registered handler
 * in turn, and anything no handler claims goes to a lazily created default instance. Category
 * additions and removals raise CategoriesChanged asynchronously through Global.BeginInvoke. When
 * IncludeResult is on, the handler follows the ListChanged events of the last result table and
 * appends each newly fetched row as text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Web;

using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Grid;
using Quest.Toad.Parser;

namespace Quest.Toad.ScriptResults {
  /// <summary>
  /// Passed to every registered selection callback; a callback sets Handled to claim the entry, and
  /// may set Entry to null to claim it without having it stored.
  /// </summary>
  public class OutputSelectionArgs {
    public OutputEventArgs Entry;
    public bool Handled;

    internal OutputSelectionArgs(OutputEventArgs entry) {
      Entry = entry;
    }
  }

  public class OutputStorageHandler : IDisposable {
    private static OutputStorageHandler defaultInstance;
    private FastTable fastTable;
    private bool includeResult;
    private Connection resultConnection;
    private FastTable resultTable;
    private int resultTableIndex;
    private OutputSelectionHandler selectionDelegate;
    private EventHandler rs;

    private SortedDictionary<string, bool> categories = new SortedDictionary<string, bool>();

    private static List<OutputStorageHandler> handlers = new List<OutputStorageHandler>();

    /// <summary>
    /// Writes Image cells as a tag byte followed by data: 0 for null, 1 for DBNull, 2 for a
    /// length-prefixed PNG byte block; reading an unknown tag yields null.
    /// </summary>
    [Serializable]
    private class FastImageSerialize : FastSerialize {
      public override object Deserialize(System.IO.BinaryReader inStream) {
        switch (inStream.ReadByte()) {
          case 0:
            return null;
          case 1:
            return DBNull.Value;
          case 2:
            // The Int32 length written by Serialize comes before the PNG bytes, so ReadBytes
            // consumes exactly one image.
            byte[] buf = inStream.ReadBytes(inStream.ReadInt32());
            System.IO.MemoryStream stream = new System.IO.MemoryStream(buf);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return Image.FromStream(stream);
        }
        return null;
      }
      public override bool Serialize(System.IO.BinaryWriter outStream, object obj) {
        if (obj == null)
          outStream.Write((byte)0);
        else if (obj is DBNull)
          outStream.Write((byte)1);
        else {
          Image img = (Image)obj;
          System.IO.MemoryStream stream = new System.IO.MemoryStream();
          // If the image cannot be encoded as PNG, false is returned before any byte is written,
          // so the stream gets no partial entry.
          try {
            img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
          } catch {
            return false;
          }
          outStream.Write((byte)2);
          stream.Seek(0, System.IO.SeekOrigin.Begin);
          byte[] read = stream.ToArray();
          outStream.Write(read.Length);
          outStream.Write(read);
        }
        return true;
      }
    }

    /// <summary>
    /// Column order is load-bearing: every AddRowAccepted call passes its 13 values by position in
    /// this order, and RemoveCategory filters on column index 1 (category). This constructor does
    /// not add the instance to the handlers list, so the default instance receives only unclaimed
    /// entries.
    /// </summary>
    private OutputStorageHandler() {
      fastTable = new FastTable(true);
      fastTable.Columns.Add(new FastColumn("icon", typeof(Image)));
      fastTable.Columns.Add(new FastColumn("category", typeof(string)));
      fastTable.Columns.Add(new FastColumn("timestamp", typeof(DateTime)));
      fastTable.Columns.Add(new FastColumn("duration", typeof(string)));
      fastTable.Columns.Add(new FastColumn("connection", typeof(string)));
      fastTable.Columns.Add(new FastColumn("message", typeof(string)));
      fastTable.Columns.Add(new FastColumn("linkLocation", typeof(string)));
      fastTable.Columns.Add(new FastColumn("sql", typeof(string)));
      fastTable.Columns.Add(new FastColumn("line", typeof(int)));
      fastTable.Columns.Add(new FastColumn("position", typeof(int)));
      fastTable.Columns.Add(new FastColumn("filename", typeof(string)));
      fastTable.Columns.Add(new FastColumn("delegate", typeof(OutputHandler)));
      fastTable.Columns.Add(new FastColumn("tag", typeof(object)));
    }

    /// <summary>
    /// Registers the handler so the static output hook offers it each notification; Dispose removes
    /// it again.
    /// </summary>
    public OutputStorageHandler(OutputSelectionHandler selection)
      : this() {
      selectionDelegate = selection;
      handlers.Add(this);
    }

    public bool IncludeResult {
      get {
        return includeResult;
      }
      set {
        if (includeResult != value) {
          includeResult = value;
          // Turning the option off detaches from the current result table and deletes every row
          // already logged under the Result category.
          if (!includeResult) {
            if (resultTable != null) {
              resultConnection = null;
              resultTable.ListChanged -= AddResultEntries;
              resultTable = null;
            }
            RemoveCategory(Global.GetString(typeof(OutputStorageHandler), "Result"));
          }
        }
      }
    }

    public FastTable FastTable {
      get {
        return fastTable;
      }
    }

    public static OutputStorageHandler DefaultInstance {
      get {
        if (defaultInstance == null)
          defaultInstance = new OutputStorageHandler();
        return defaultInstance;
      }
    }

    /// <summary>
    /// Returns a copy taken under the lock, sorted by the dictionary's key order, so callers can
    /// enumerate it while entries keep arriving.
    /// </summary>
    public string[] Categories {
      get {
        string[] res;
        lock (categories) {
          res = new string[categories.Count];
          categories.Keys.CopyTo(res, 0);
        }
        return res;
      }
    }

    public void Dispose() {
      selectionDelegate = null;
      rs = null;
      fastTable.Dispose();
      handlers.Remove(this);
    }

    /// <summary>
    /// Must run before output events are expected; it also registers how the table's image and
    /// delegate columns are serialized.
    /// </summary>
    internal static void Init() {
      NotificationManager.OutputEvent += new OutputHandler(NotificationManager_OutputEvent);
      FastSerialize.RegisterTypeSerializer(typeof(OutputHandler), new FastCantSerialize());
      FastSerialize.RegisterTypeSerializer(typeof(Image), new FastImageSerialize());
    }

    /// <summary>
    /// Handlers are asked in registration order and share one args object. Handled is reset after
    /// each claim, and Entry is restored to the event args so the next handler sees it again. If no
    /// handler claims the entry, the default instance stores it.
    /// </summary>
    private static void NotificationManager_OutputEvent(object sender, OutputEventArgs args) {
      bool def = false;
      OutputSelectionArgs selArgs = new OutputSelectionArgs(args);
      foreach (OutputStorageHandler handler in handlers) {
        handler.selectionDelegate(handler, selArgs);
        if (selArgs.Handled) {
          selArgs.Handled = false;
          if (selArgs.Entry != null)
            handler.AddEntry(args);
          selArgs.Entry = args;
          def = true;
        }
      }
      if (!def)
        DefaultInstance.AddEntry(args);
    }

    /// <summary>
    /// Yields the connection name alone when no database connection is given, and name, provider ID
    /// label and connection identifier when both are present; null when there is no connection.
    /// </summary>
    internal static string ConnectionString(IConnection connection, IDbConnection dbConnection) {
      if (connection != null) {
        if (dbConnection != null)
          return Global.GetString(typeof(OutputStorageHandler), "{0} {1} {2}", connection.Name,
                ((Connection)connection).Provider.ConnectionIDName, connection.
                ConnectionIdentifier(dbConnection));
        return connection.Name;
      }
      return null;
    }

    /// <summary>
    /// Does nothing for an unknown category. Matching rows are found through a view on column 1 and
    /// removed one at a time, accepting changes after each removal, all inside a Begin/EndLoadData
    /// pair.
    /// </summary>
    public void RemoveCategory(string category) {
      FastView category_rows;
      lock (categories) {
        if (categories.ContainsKey(category)) {
          fastTable.BeginLoadData();
          using (category_rows = new FastView(fastTable,
              new int[] { 1 }, category))
            foreach (FastRow row in category_rows.Rows) {
              fastTable.Rows.Remove(row);
              fastTable.AcceptChanges();
            }
          categories.Remove(category);
          fastTable.EndLoadData();
          if (rs != null)
            Global.BeginInvoke(rs, new object[2]);
        }
      }
    }

    public void Clear() {
      lock (categories) {
        if (categories.Count > 0) {
          categories.Clear();
          fastTable.Clear();
          if (rs != null)
            Global.BeginInvoke(rs, new object[2]);
        }
      }
    }

    /// <summary>
    /// Logs a notification entry; duration, sql and filename stay null, and line and position are 0
    /// when the entry has no navigation point.
    /// </summary>
    private void AddEntry(OutputEventArgs args) {
      lock(categories)
        if (!categories.ContainsKey(args.Category.Caption)) {
          categories[args.Category.Caption] = true;
          if (rs != null)
            Global.BeginInvoke(rs, new object[2]);
        }
      int line = 0, pos = 0;
      if (args.NavPoint != null) {
        line = args.NavPoint.Line;
        pos = args.NavPoint.Position;
      }
      fastTable.AddRowAccepted(args.Image, args.Category.Caption, DateTime.Now,
          null, ConnectionString(args.Category.Connection,
          args.Category.DbConnection), args.Text, args.LinkLocation,
          null, line, pos, null, args.LinkHandler, args.Tag);
    }

    /// <summary>
    /// The delegate is swapped with a compare-exchange loop so concurrent add and remove calls
    /// cannot lose a subscriber; if another thread changes rs in between, the combine is retried.
    /// </summary>
    public event EventHandler CategoriesChanged {
      add {
        for (; ; ) {
          EventHandler oldrs = rs;
          EventHandler newrs = (EventHandler)Delegate.Combine(oldrs, value);
          if (oldrs == System.Threading.Interlocked.CompareExchange(ref rs, newrs, oldrs))
            break;
        }
      }
      remove {
        for (; ; ) {
          EventHandler oldrs = rs;
          EventHandler newrs = (EventHandler)Delegate.Remove(oldrs, value);
          if (oldrs == System.Threading.Interlocked.CompareExchange(ref rs, newrs, oldrs))
            break;
        }
      }
    }

    public int AddEntry(CommandResult command) {
      return AddEntry(command, false);
    }

    /// <summary>
    /// Builds one log row for a finished command and returns its row index; when justResult is true
    /// no row is written, 0 is returned, and only the result-set rows are appended. imageIndex
    /// picks the row icon from Global.ImageList and later decides the category: 199 gives Warning,
    /// 331 Information, any other value with an exception gives Error.
    /// </summary>
    public int AddEntry(CommandResult command, bool justResult) {
      IDbConnection dbConn;
      if (command.Adapter != null && command.Adapter.DbDataAdapter.SelectCommand != null)
        dbConn = command.Adapter.DbDataAdapter.SelectCommand.Connection;
      else
        dbConn = null;
      StringBuilder buff = new StringBuilder();
      int errorLine = 0, errorPosition = 0;
      int imageIndex = 117;
      string linkLocation = String.Empty;
      if (!justResult) {
        if (command.Exception != null) {
          imageIndex = 330;
          if (command.Exception is Exceptions.DatabaseException) {
            errorLine = ((Exceptions.DatabaseException)command.Exception).ErrorLine;
            errorPosition = ((Exceptions.DatabaseException)command.Exception).ErrorPosition;
            // The database-reported location is refined by reparsing the statement text; a parser
            // message, if any, overrides it.
            GetErrorLocationFromDeepParse(command.Connection, command.Command,
                ref errorLine, ref errorPosition);
          } else if (command.Exception is Exceptions.InformationException) {
            System.Drawing.Icon icon = ((Exceptions.InformationException)command.Exception).Icon;
            if (icon == System.Drawing.SystemIcons.Warning)
              imageIndex = 199;
            else if (icon == System.Drawing.SystemIcons.Information)
              imageIndex = 331;
            else if (icon == System.Drawing.SystemIcons.Hand)
              imageIndex = 65;
          }
          if (command.Connection != null)
            buff.Append(command.Connection.EnhanceDbErrorMessage(command.Exception,
                out linkLocation));
        } else if (command.Result is FastTable) {
          // A positive affected-row count is reported as "{n} rows affected", otherwise "Query
          // OK".
          if (command.Adapter != null && ((ToadDataAdapter)command.Adapter).RecordsAffected > 0)
            buff.Append(Global.GetString(typeof(OutputStorageHandler), "{0} rows affected",
                ((ToadDataAdapter)command.Adapter).RecordsAffected));
          else
            buff.Append(Global.GetString(typeof(OutputStorageHandler), "Query OK"));
        } else {
          string mess = command.Result as string;
          if (String.IsNullOrEmpty(mess))
            mess = Global.GetString(typeof(OutputStorageHandler), "Executed Successfully");
          buff.Append(mess);
        }
        // Each parameter goes on its own tab-indented line, separated by commas, e.g. "Query OK.
        // Output parameters data:\r\n\tP1 = 5,\r\n\tP2 = {null}". notFirst starts true and is
        // cleared on the first pass, so no comma is written before the first parameter.
        if (command.OutputParameters != null && command.OutputParameters.Length > 0) {
          bool notFirst = true;
          buff.Append(Global.GetString(typeof(OutputStorageHandler), ". Output parameters data:"));
          foreach (IDataParameter dataParam in command.OutputParameters) {
            if (notFirst)
              notFirst = false;
            else
              buff.Append(",");
            buff.Append("\r\n\t");
            string str = null;
            // Reading Value is only a probe: a parameter whose value cannot be read throws
            // InvalidOperationException and is shown as "{Can't be obtained}".
            try {
              Object.ReferenceEquals(dataParam.Value, null);
            } catch (InvalidOperationException) {
              str = "{Can't be obtained}";
            }
            if (str == null) {
              if (Object.ReferenceEquals(dataParam.Value, DBNull.Value) || Object.ReferenceEquals(dataParam.Value, null))
                str = "{null}";
              else if (dataParam.Value is string)
                str = "\"" + dataParam.Value + "\"";
              else if (dataParam.Value is byte[]) {
                byte[] val = (byte[])dataParam.Value;
                str = Global.BinaryToHexString(val, true);
              } else {
                bool quoted;
                // Other types are rendered as SQL literals by the connection; if it cannot convert
                // the value, Convert.ToString is used instead.
                if (!((Connection)command.Connection).ValueToSQLLiteral(dataParam.Value,
                    out quoted, out str, true))
                  str = Convert.ToString(dataParam.Value);
              }
            }
            buff.Append(String.Format("{0} = {1}", dataParam.ParameterName, str));
          }
        }
      }
      string category;
      if (command.Exception == null)
        category = Global.GetString(typeof(OutputStorageHandler), "Statement");
      else {
        switch (imageIndex) {
          case 199: category = Global.GetString(typeof(OutputStorageHandler), "Warning"); break;
          case 331: category = Global.GetString(typeof(OutputStorageHandler), "Information"); break;
          default:
            category = Global.GetString(typeof(OutputStorageHandler), "Error");
            break;
        }
      }
      // A newly seen category is recorded and listeners are notified before the row is added.
      lock (categories) {
        if (!categories.ContainsKey(category)) {
          categories[category] = true;
          if (rs != null)
            Global.BeginInvoke(rs, new object[2]);
        }
      }
      int resultIndex = 0;
      if (!justResult) {
        string navTag = Global.GetString(typeof(OutputStorageHandler), "Lookup Error");
        resultIndex = fastTable.AddRowAccepted(Global.ImageList.Images[imageIndex], category, command.ExecutionTime, FormatDuration(command.ExecutionDuration),
            ConnectionString(command.Connection, dbConn), buff.ToString(), navTag,
            (command.Connection == null ? command.Command :
            SqlBuilder.EvaluateSql((Connection)command.Connection, command.Command)),
            command.Line + errorLine + 1, errorPosition, command.FileName,
            (linkLocation == String.Empty ? null : (OutputLinkHandler)NavigateLink), linkLocation);
      }
      // Any previously followed result table is detached first, so only the latest result set
      // feeds rows.
      if (includeResult) {
        if (resultTable != null) {
          resultConnection = null;
          resultTable.ListChanged -= AddResultEntries;
          resultTable = null;
        }
        resultTable = command.Result as FastTable;
        if (resultTable != null) {
          lock (categories) {
            string resultCategory = Global.GetString(typeof(OutputStorageHandler), "Result");
            if (!categories.ContainsKey(resultCategory)) {
              categories[resultCategory] = true;
              if (rs != null)
                Global.BeginInvoke(rs, new object[2]);
            }
          }
          // Restarting at index 0 makes AddResultEntries write the header lines first; the direct
          // call copies rows already loaded, and ListChanged appends the rest as they arrive.
          resultTableIndex = 0;
          resultConnection = (Connection)command.Connection;
          resultTable.ListChanged += AddResultEntries;
          AddResultEntries(null, null);
        }
      }
      return resultIndex;
    }

    /// <summary>
    /// Empty SQL gives position 1,1. Otherwise every chunk is parsed and the first message of each
    /// chunk that has one is taken, so a message in a later chunk replaces an earlier one; the
    /// 1-based line and column become 0-based.
    /// </summary>
    private void GetErrorLocationFromDeepParse(IConnection conn, string sql,
        ref int errorLine, ref int errorPosition) {
      if (String.IsNullOrEmpty(sql)) {
        errorLine = 1;
        errorPosition = 1;
        return;
      }
      foreach (IParserChunk chunk in ((Connection)conn).Parser.Chunks(sql)) {
        chunk.Parse();
        foreach (IParserMessage message in chunk.Messages) {
          errorLine = message.Line - 1;
          errorPosition = message.Column - 1;
          break;
        }
      }
    }

    internal FastTable InternalData {
      get {
        return fastTable;
      }
    }

    /// <summary>
    /// Opens the row's link location, stored as the tag, through the shell; non-string tags are
    /// ignored.
    /// </summary>
    private static void NavigateLink(object sender, OutputLinkArgs args) {
      string url = args.Tag as string;
      if (url != null)
        System.Diagnostics.Process.Start(url);
    }

    /// <summary>
    /// resultTableIndex counts the rows already copied, so each call appends only rows added since
    /// the last one. Columns are tab-separated; the first call also writes a caption line and a
    /// line of '=' matching each caption length, e.g. "ID\tNAME" over "==\t====".
    /// </summary>
    private void AddResultEntries(object sender, System.ComponentModel.ListChangedEventArgs e) {
      if (resultTableIndex == 0) {
        StringBuilder header = new StringBuilder(), underline = new StringBuilder();
        bool first = true;
        foreach (FastColumn col in resultTable.Columns) {
          if (first)
            first = false;
          else {
            header.Append("\t");
            underline.Append("\t");
          }
          header.Append(col.Caption);
          underline.Append('=', col.Caption.Length);
        }
        fastTable.AddRowAccepted(null, Global.GetString(typeof(OutputStorageHandler), "Result"),
            null, null, null, header.ToString(), null, null, null, null, null, null, null);
        fastTable.AddRowAccepted(null, Global.GetString(typeof(OutputStorageHandler), "Result"),
            null, null, null, underline.ToString(), null, null, null, null, null, null, null);
      }
      using (DevExpress.XtraEditors.Repository.PersistentRepository pers = new DevExpress.XtraEditors.Repository.
          PersistentRepository()) {
        Dictionary<FastColumn, DevExpress.XtraEditors.Repository.RepositoryItem> repmap =
            new Dictionary<FastColumn, DevExpress.XtraEditors.Repository.RepositoryItem>();
        // Display editors are looked up once per call for all columns; a column without one falls
        // back to the grid settings formatting for date, integer and numeric types.
        foreach (FastColumn col in resultTable.Columns)
          repmap[col] = resultConnection.GetRepositoryItem(col, pers);
        while (resultTableIndex < resultTable.Rows.Count) {
          FastRow val = resultTable.Rows[resultTableIndex];
          bool first = true;
          StringBuilder effVal = new StringBuilder();
          int i = 0;
          foreach (FastColumn col in resultTable.Columns) {
            if (first)
              first = false;
            else
              effVal.Append("\t");
            object cval = val[i++];
            DevExpress.XtraEditors.Repository.RepositoryItem rep;
            if (repmap.TryGetValue(col, out rep) && rep != null)
              effVal.Append(rep.GetDisplayText(cval));
            else if (Connection.IsDateTime(col.DataType, null))
              effVal.Append(GridSettings.Instance.DateTimeToDisplay(cval));
            else if (Connection.IsIntegerType(col.DataType, null))
              effVal.Append(GridSettings.Instance.IntegerToDisplay(cval));
            else if (Connection.IsNumericType(col.DataType, null))
              effVal.Append(GridSettings.Instance.NumberToDisplay(cval));
            else if (cval != null) {
              System.Data.SqlTypes.INullable dbNull = cval as System.Data.SqlTypes.INullable;
              if (dbNull == null || !dbNull.IsNull) {
                PropertyInfo prop = cval.GetType().GetProperty("Value");
                if (prop != null)
                  cval = prop.GetValue(cval, null);
                effVal.Append(cval);
              } else
                effVal.Append("{null}");
            } else
              effVal.Append("{null}");
          }
          fastTable.AddRowAccepted(null, Global.GetString(typeof(OutputStorageHandler), "Result"),
              null, null, null, effVal.ToString(), null, null, null, null, null, null, null);
          resultTableIndex++;
        }
      }
    }

    /// <summary>
    /// Days are not included: TimeSpan.Hours is 0–23, so 1 min 2.5 s prints "0:01:02.500" and 25 h
    /// prints "1:00:00.000".
    /// </summary>
    internal static string FormatDuration(TimeSpan duration) {
      return String.Format(DateTimeFormatInfo.InvariantInfo, "{0}:{1:00}:{2:00}.{3:000}",
          duration.Hours, duration.Minutes, duration.Seconds, duration.Milliseconds);
    }

  }
}
