/*
 * Adapts the shared connection base to MySQL servers through two client libraries, the Devart
 * driver and MySql.Data, choosing between them with UsesDevArt and branching driver-specific calls
 * on it. DoBeforeConnect first probes with MySql.Data; on a NotSupportedException or
 * TimeoutException it switches this object to Devart, and a probe that succeeds is handed to the
 * next CreateConnection call. OpenConnection records each connection's server id in identifiers.
 * SetupImplicitTransaction keeps the server's autocommit mode in step with the setting and records
 * it in implicitTransactions, which CommitTransaction and RollbackTransaction read to decide
 * whether an implicit commit or rollback is sent. Server calls on a connection run under the lock
 * from SyncObject, usually after a Ping. The rest supplies parameter typing, command builders,
 * value-to-literal conversion, batched multi-row INSERT imports, ODBC connection strings,
 * explain-plan saving and error-message translation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Quest.FastData;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.Processing;
using Quest.Toad.SupportBundle;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;
using Quest.QP5;
using Devart.Data.MySql;
using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.MySQL
{
  public partial class MySQLConnection : Connection
  {
    /// <summary>
    /// Driver names that IsODBCDriverInstalled and GetODBCString try, in this order, after the
    /// driver stored with the connection and the default from settings; GetODBCStringForTeamServer
    /// looks for them in the list it is given.
    /// </summary>
    private const string MYSQL_ODBC51 = "MySQL ODBC 5.1 Driver";
    private const string MYSQL_ODBC351 = "MySQL ODBC 3.51 Driver";
    private const string MYSQL_MYODBC = "mySQL";

    /// <summary>
    /// Matches the summary notice a driver posts with code 0, such as "Got 3 warning(s)"; both
    /// InfoMessage handlers drop such a notice instead of sending it to output.
    /// </summary>
    private static Regex warningRegex = new Regex(@"^Got (\d+) warning\(s\)$");

    /// <summary>
    /// Holds the result of the most recent GenerateExplainPlan call; the explain properties and
    /// SaveExplainPlan read from it, so they reflect the last plan generated.
    /// </summary>
    private MySqlExplain mySqlExplain;
    /// <summary>
    /// Set by DoBeforeConnect when the MySql.Data probe fails with a NotSupportedException or
    /// TimeoutException; while it is true, UsesDevArt returns true whatever the provider decides.
    /// </summary>
    private bool forceDevArt = false;
    /// <summary>
    /// Probe connection opened by DoBeforeConnect; CreateConnection returns it once on the
    /// MySql.Data path and clears the field, so the probe is reused instead of opening a second
    /// connection.
    /// </summary>
    private IDbConnection forceDevArtTestConnection = null;

    /// <summary>
    /// Nothing is shown unless connection output is enabled. A code-0 warning-count summary is
    /// dropped, a nonzero code goes out as a database error formatted "code: message", and any
    /// other code-0 message goes out as plain output.
    /// </summary>
    private void dconn_InfoMessage(object sender, MySqlInfoMessageEventArgs args)
    {
      if (!Global.Settings.OutputShowConnection)
      {
        return;
      }

      OutputEventArgs.OutputCategory category = new OutputEventArgs.OutputCategory(Global.GetString(typeof(MySQLConnection), "Connection"), this, (IDbConnection)sender);
      if (args.Code == 0 && warningRegex.IsMatch(args.Message))
      {
        return;
      }

      if (args.Code != 0)
      {
        NotificationManager.SendOutput(this, ToadErrorCode.DatabaseError, category, string.Format("{0}: {1}", args.Code, args.Message));
      }
      else
      {
        NotificationManager.SendOutput(this, category, args.Message);
      }
    }

    /// <summary>
    /// MySql.Data counterpart of dconn_InfoMessage, walking every entry of the event. When
    /// MapValidation.IsCloudsApp() holds, a nonzero-code entry at level Note or Warning ends
    /// handling of the event, so neither it nor any later entry is sent; break and return have the
    /// same effect here because nothing follows the loop.
    /// </summary>
    private void mconn_InfoMessage(object sender, MySql.Data.MySqlClient.MySqlInfoMessageEventArgs args)
    {
      if (!Global.Settings.OutputShowConnection)
      {
        return;
      }

      OutputEventArgs.OutputCategory category = new OutputEventArgs.OutputCategory(Global.GetString(typeof(MySQLConnection), "Connection"), this, (IDbConnection)sender);
      foreach (MySql.Data.MySqlClient.MySqlError error in args.errors)
      {
        if (error.Code == 0 && warningRegex.IsMatch(error.Message))
        {
          continue;
        }

        if (error.Code != 0)
        {
          if (MapValidation.IsCloudsApp())  // Only do this for Clouds App
          {
            // Check to see if the message is a Note or a Warning as they will be posted with a severity of Error,
            // but are only Notes or Warnings.
            if (error.Level == "Note")
            {
              // If this is a note it can be treated as an Information so skip out of the for.
              break;
            }
            if (error.Level == "Warning")
            {
              // Warnings are not reported
              return;
            }
          }
          NotificationManager.SendOutput(this, ToadErrorCode.DatabaseError, category, string.Format("{0}: {1}", error.Code, error.Message));
        }
        else
        {
          NotificationManager.SendOutput(this, category, error.Message);
        }
      }
    }

    /// <summary>
    /// Server connection id for each connection opened through OpenConnection; read by
    /// ConnectionIdentifier and removed by CloseConnection, with every access locking the
    /// dictionary itself.
    /// </summary>
    private Dictionary<IDbConnection, string> identifiers = new Dictionary<IDbConnection, string>();

    /// <summary>
    /// Autocommit state last applied to each connection by SetupImplicitTransaction; true means the
    /// server commits each statement on its own, so implicit commits and rollbacks for that
    /// connection are skipped.
    /// </summary>
    private Dictionary<IDbConnection, bool> implicitTransactions = new Dictionary<IDbConnection, bool>();

    /// <summary>
    /// When the new-connection script setting is on, its script is queued through the base class as
    /// a startup script for connections.
    /// </summary>
    public MySQLConnection(MySQLProvider connectionProvider, MySqlConnectMediator mediator)
      : base(connectionProvider, mediator)
    {
      if (MySQLSettings.Instance.NewConnectionScriptEnabled)
      {
        AddStartupScript(MySQLSettings.Instance.NewConnectionScript);
      }
      mySqlExplain = new MySqlExplain();
    }

    /// <summary>
    /// Registers MySQL forms of shared SQL templates, each tagged with the database name and a
    /// minimum server version string. In the histogram templates {0} is the row limit, {1} the
    /// column and {2} the table; the top form sorts the counts descending, the bottom form
    /// ascending.
    /// </summary>
    public static void Init()
    {
      Quest.Toad.Db.CommonSql.ChangeCurrentDatabase.Add(
        "USE `{0}`",
        "MySQL", "4.0"
      );
      Quest.Toad.Db.CommonSql.ColumnHistogramTop.Add(
        "SELECT count({1}) AS cnt, {1} FROM {2} GROUP BY {1} ORDER BY 1 DESC LIMIT {0}",
        "MySQL", "4.0"
      );
      Quest.Toad.Db.CommonSql.ColumnHistogramBottom.Add(
        "SELECT count({1}) AS cnt, {1} FROM {2} GROUP BY {1} ORDER BY 1 LIMIT {0}",
        "MySQL", "4.0"
      );
      // The privileges a table the program creates on the server (the debugger's) can be granted
      // to others, as the server-side objects' dialog offers them.
      Quest.Toad.Db.CommonSql.TableManipulationPrivileges.Add(
        "SELECT,INSERT,UPDATE,DELETE",
        "MySQL", "3.12"
      );
    }

    /// <summary>
    /// The database named in the connect options serves as the default schema.
    /// </summary>
    public override string DefaultSchema
    {
      get { return ConnectOptions.Database; }
    }

    public override ITrl TypeTrl
    {
      get { return new Trl.TypeListTrl(TypeTrlPath, this); }
    }

    /// <summary>
    /// Evaluated on every call rather than cached, so it follows forceDevArt as soon as
    /// DoBeforeConnect sets it; the casts require the provider and the connect options to be the
    /// MySQL types.
    /// </summary>
    public bool UsesDevArt
    {
      get { return forceDevArt || ((MySQLProvider)Provider).UsesDevArt((MySqlConnectMediator)ConnectOptions); }
    }

    /// <summary>
    /// Schemas are listed as databases, from the DATABASE entry under the type translation path.
    /// </summary>
    public override ITrl SchemaTrl
    {
      get { return new Trl.DatabaseListTrl(TypeTrlPath + "DATABASE", this); }
    }

    /// <summary>
    /// Null until IsClustrix first runs; after that it holds the cached answer for this object.
    /// </summary>
    private bool? isClustrix;

    public bool IsClustrix
    {
      get
      {
        if (!isClustrix.HasValue)
        {
          // Set to false before querying, so a query that throws leaves a cached false and is not
          // retried on later calls.
          isClustrix = false;

          IDbConnection dbconn = Db();
          try
          {
            using (IDbCommand cmd = dbconn.CreateCommand())
            {
              // The result has a name column and a value column; column 1 is the version text, and
              // a case-insensitive match of the substring below anywhere in it sets the flag.
              cmd.CommandText = @"show global variables like 'version'";
              using (IDataReader reader = cmd.ExecuteReader())
              {
                if (reader.Read() && reader.GetString(1).IndexOf("clustrix", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                  isClustrix = true;
                }
              }
            }
          }
          catch
          {
          }
          finally
          {
            Release(dbconn);
          }
        }

        return isClustrix.Value;
      }
    }

    /// <summary>
    /// Builds a new parser shell on every access, configured for the MySQL language; Shell.Init(0)
    /// is called each time before the shell is created.
    /// </summary>
    public override IParser Parser
    {
      get
      {
        Shell.Init(0);
        Shell shell = new Shell(Language.QP5LANGUAGE_MySql);
        shell.SetParseInfoVersion(ParseInfoVersion.QP5PIV_8);
        shell.SetLanguageExtensions(LanguageExtensions.QP5EX_SPECIAL_GRAMMAR);

        // Matches a whole line that starts, after optional blanks and an optional case-insensitive
        // keyword from the first group, with a colon; the shell uses it as its user batch pattern,
        // and SQL parameters are written with a leading colon.
        shell.UserBatchRegexp = @"^([ \t]*[tT][oO][aA][dD])?[ \t]*:.*$";
        shell.ParameterPrefix = ":";
        return new ParserShell(shell);
      }
    }

    /// <summary>
    /// A size of -1 means no length: -1 gives "VARCHAR", while 50 gives "VARCHAR(50)".
    /// </summary>
    public override string GetSimpleStringDatatype(int size)
    {
      if (size == -1)
      {
        return "VARCHAR";
      }
      return string.Format("VARCHAR({0})", size);
    }

    /// <summary>
    /// Returns null without waiting when the connection is closed or another thread holds its sync
    /// object. Otherwise it makes sure the connection is open, asks SELECT DATABASE(), and also
    /// returns null when no database is selected.
    /// </summary>
    public override string CurrentSchema(IDbConnection connection)
    {
      if (connection.State == ConnectionState.Closed)
      {
        return null;
      }

      object conSync = SyncObject(connection);
      if (!Monitor.TryEnter(conSync))
      {
        return null;
      }

      try
      {
        // The ping and any autocommit statement issued here run while this thread already holds
        // the monitor taken above.
        EnsureOpenConnection(connection, true);
        using (IDbCommand cmd = connection.CreateCommand())
        {
          cmd.CommandText = @"SELECT DATABASE()";
          using (IDataReader reader = cmd.ExecuteReader())
          {
            if (reader.Read() && !reader.IsDBNull(0))
            {
              return reader.GetString(0);
            }
            return null;
          }
        }
      }
      finally
      {
        Monitor.Exit(conSync);
      }
    }

    /// <summary>
    /// Error code 2013 from either driver counts as a lost connection straight away. For other
    /// errors, a MySql.Data connection is pinged under its sync lock before the base class decides.
    /// </summary>
    protected override bool CheckConnectionLost(IDbConnection conn, Exception exc)
    {
      MySqlException myExc = exc as MySqlException;
      if (myExc != null && myExc.Code == 2013)
      {
        return true;
      }
      MySql.Data.MySqlClient.MySqlException myExc2 = exc as MySql.Data.MySqlClient.MySqlException;
      if (myExc2 != null && myExc2.Number == 2013)
      {
        return true;
      }

      MySql.Data.MySqlClient.MySqlConnection myConn = conn as MySql.Data.MySqlClient.MySqlConnection;
      if (myConn != null)
      {
        object syncObject = SyncObject(myConn);
        Lock.Acquire(syncObject);
        try
        {
          myConn.Ping();
        }
        finally
        {
          Lock.Release(syncObject);
        }
      }

      return base.CheckConnectionLost(conn, exc);
    }

    /// <summary>
    /// No transaction object is opened; the returned value is only a marker, because transaction
    /// scope here follows the autocommit mode that SetupImplicitTransaction applies.
    /// </summary>
    protected override object BeginTransaction(IDbConnection connection)
    {
      return true;
    }

    /// <summary>
    /// Explicit commits always run. Implicit ones run only when autocommit is off, taken from
    /// implicitTransactions or, if nothing is recorded for the connection, from AutoCommitEnabled.
    /// Example: a recorded true means each statement has already been committed, so done is false
    /// and nothing is sent. The transaction argument is not read.
    /// </summary>
    protected override void CommitTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
    {
      bool done;

      if (!explicitOrigin)
      {
        done = !AutoCommitEnabled(connection);
        bool acquired = false;
        try
        {
          Monitor.Enter(implicitTransactions, ref acquired);
          if (implicitTransactions.ContainsKey(connection))
          {
            done = !implicitTransactions[connection];
          }
        }
        finally
        {
          if (acquired) Monitor.Exit(implicitTransactions);
        }
      }
      else
      {
        done = true;
      }

      if (done)
      {
        // The commit runs under the connection's sync lock after a ping; Devart commits through
        // its connection object, and MySql.Data by sending COMMIT as text.
        object syncObject = SyncObject(connection);
        Lock.Acquire(syncObject);
        try
        {
          Ping(connection, syncObject);

          if (UsesDevArt)
          {
            ((Devart.Data.MySql.MySqlConnection)connection).Commit();
          }
          else
          {
            using (IDbCommand spCommand = connection.CreateCommand())
            {
              spCommand.CommandText = "COMMIT";
              spCommand.ExecuteNonQuery();
            }
          }
        }
        finally
        {
          Lock.Release(syncObject);
        }
      }
    }

    /// <summary>
    /// Decides whether to act with the same implicit-versus-explicit rule as CommitTransaction.
    /// </summary>
    protected override void RollbackTransaction(IDbConnection connection, object transaction, bool explicitOrigin)
    {
      bool done;

      if (!explicitOrigin)
      {
        done = !AutoCommitEnabled(connection);
        bool acquired = false;
        try
        {
          Monitor.Enter(implicitTransactions, ref acquired);
          if (implicitTransactions.ContainsKey(connection))
          {
            done = !implicitTransactions[connection];
          }
        }
        finally
        {
          if (acquired) Monitor.Exit(implicitTransactions);
        }
      }
      else
      {
        done = true;
      }

      if (done)
      {
        // The lock taken here is released exactly once on each path: in the catch if the ping
        // throws, in the finally of whichever rollback runs, or in the else when the connection is
        // no longer open, in which case no rollback is sent.
        object syncObject = SyncObject(connection);
        Lock.Acquire(syncObject);
        try
        {
          Ping(connection, syncObject);
        }
        catch
        {
          Lock.Release(syncObject);
          throw;
        }
        if (connection.State == ConnectionState.Open)
        {
          if (UsesDevArt)
          {
            try
            {
              ((Devart.Data.MySql.MySqlConnection)connection).Rollback();
            }
            catch (MySqlException me)
            {
              // Error code 1196 from the rollback is swallowed and any other error is rethrown;
              // the MySql.Data branch below applies the same rule to Number.
              if (me.Code != 1196)
              {
                throw;
              }
            }
            finally
            {
              Lock.Release(syncObject);
            }
          }
          else
          {
            try
            {
              using (IDbCommand spCommand = connection.CreateCommand())
              {
                try
                {
                  spCommand.CommandText = "ROLLBACK";
                  spCommand.ExecuteNonQuery();
                }
                catch (MySql.Data.MySqlClient.MySqlException me)
                {
                  if (me.Number != 1196)
                  {
                    throw;
                  }
                }
              }
            }
            finally
            {
              Lock.Release(syncObject);
            }
          }
        }
        else
        {
          Lock.Release(syncObject);
        }
      }
    }

    /// <summary>
    /// Named parameters are written with a leading @, as in the SET PASSWORD command in
    /// ChangePassword.
    /// </summary>
    public override string ParameterMarker
    {
      get { return "@"; }
    }

    public override bool CanChangePassword
    {
      get { return true; }
    }

    /// <summary>
    /// Prompts for a new password with the current decrypted one filled in; a null reply returns
    /// false with no server call. Otherwise a fresh connection runs SET PASSWORD with the new value
    /// bound as a parameter, and then the stored password and connect string are updated so later
    /// connections log in with it.
    /// </summary>
    public override bool ChangePassword()
    {
      bool changed = false;
      string newPwd = Gui.Dialogs.LineInputForm.ShowPassword(
        Global.ApplicationTitle,
        Global.GetString(typeof(MySQLConnection), "Please enter a new password."),
        Encryption.Decrypt(ConnectOptions.Password)
      );
      if (newPwd != null)
      {

        try
        {
          IDbConnection conn = CreateConnection();
          conn.Open();
          using (IDbCommand cmd = conn.CreateCommand())
          {
            cmd.CommandText = "SET PASSWORD = PASSWORD(@newPassword)";
            IDbDataParameter pwdParam = cmd.CreateParameter();
            pwdParam.ParameterName = "@newPassword";
            pwdParam.Value = newPwd;
            cmd.Parameters.Add(pwdParam);
            cmd.ExecuteNonQuery();
          }
          // Calls the base OpenConnection directly, so this class's override does not run for this
          // connection: no id is recorded and no autocommit mode is applied.
          base.OpenConnection(conn);

          MySqlConnectMediator mediator = ConnectOptions as MySqlConnectMediator;
          mediator.Password = newPwd;
          ConnectString = Provider.ConnectString(ConnectOptions);
          changed = true;
        }
        catch (Devart.Data.MySql.MySqlException me)
        {
          throw new DatabaseException(string.Empty, this, me);
        }
      }
      return changed;
    }

    /// <summary>
    /// A null or empty name does nothing. Backquotes inside the name are doubled so it stays one
    /// quoted identifier: my`db becomes USE `my``db`.
    /// </summary>
    public override void ChangeSchema(IDbConnection conn, string database)
    {
      if (String.IsNullOrEmpty(database))
      {
        return;
      }

      object syncObject = SyncObject(conn);
      Lock.Acquire(syncObject);
      try
      {
        EnsureOpenConnection(conn, false);
        try
        {
          using (IDbCommand cmd = conn.CreateCommand())
          {
            cmd.CommandText = string.Format("USE `{0}`", database.Replace("`", "``"));
            cmd.ExecuteNonQuery();
          }
        }
        catch (Exception exc)
        {
          // When CheckRestartConnectionException, called with false, accepts the failure, the
          // switch is retried through the driver's own ChangeDatabase; otherwise the original
          // error is rethrown.
          if (CheckRestartConnectionException(false, exc, conn))
          {
            if (UsesDevArt)
            {
              ((Devart.Data.MySql.MySqlConnection)conn).ChangeDatabase(database);
            }
            else
            {
              ((MySql.Data.MySqlClient.MySqlConnection)conn).ChangeDatabase(database);
            }
          }
          else
          {
            throw;
          }
        }
      }
      finally
      {
        Lock.Release(syncObject);
      }
    }

    /// <summary>
    /// Pings first, then lets the base class open or check the connection, then reapplies the
    /// autocommit mode, which reaches the server only when it differs from the value last recorded.
    /// </summary>
    protected override void EnsureOpenConnection(IDbConnection connection, bool transaction)
    {
      Ping(connection, SyncObject(connection));
      base.EnsureOpenConnection(connection, transaction);
      SetupImplicitTransaction(connection);
    }

    /// <summary>
    /// Pings with whichever driver the connection belongs to while holding the given sync object; a
    /// connection of any other type is left untouched.
    /// </summary>
    private static void Ping(IDbConnection connection, object syncObject)
    {
      MySql.Data.MySqlClient.MySqlConnection mySqlDataConnection = connection as MySql.Data.MySqlClient.MySqlConnection;
      if (mySqlDataConnection != null)
      {
        Lock.Acquire(syncObject);
        try
        {
          mySqlDataConnection.Ping();
        }
        finally
        {
          Lock.Release(syncObject);
        }
      }
      else
      {
        Devart.Data.MySql.MySqlConnection devartConnection = connection as Devart.Data.MySql.MySqlConnection;
        if (devartConnection != null)
        {
          Lock.Acquire(syncObject);
          try
          {
            devartConnection.Ping();
          }
          finally
          {
            Lock.Release(syncObject);
          }
        }
      }
    }

    /// <summary>
    /// Records AutoCommitEnabled for the connection. Only when the value is new or differs from the
    /// one recorded, and the capabilities report transaction support, it sends SET autocommit = 1
    /// or 0. Example: the first call with autocommit on records true and sends SET autocommit = 1;
    /// a second call with the same setting sends nothing.
    /// </summary>
    private void SetupImplicitTransaction(IDbConnection connection)
    {
      bool ac = AutoCommitEnabled(connection);
      bool changed = false;
      bool done = false;
      try
      {
        Monitor.Enter(implicitTransactions, ref done);
        if (!implicitTransactions.ContainsKey(connection) ||
            implicitTransactions[connection] != ac)
        {
          implicitTransactions[connection] = ac;
          changed = true;
        }
      }
      finally
      {
        if (done)
        {
          Monitor.Exit(implicitTransactions);
        }
      }

      if (Capabilities.SupportTransactions)
      {
        if (changed)
        {
          object sync = null;
          // From here on, changed serves as the lock-taken flag for Monitor.Enter, so it is reset
          // to false before the lock attempt.
          changed = false;
          try
          {
            Monitor.Enter(sync = SyncObject(connection), ref changed);
            using (IDbCommand acCmd = connection.CreateCommand())
            {
              if (ac)
              {
                acCmd.CommandText = "SET autocommit = 1";
              }
              else
              {
                acCmd.CommandText = "SET autocommit = 0";
              }
              acCmd.ExecuteNonQuery();
            }
          }
          finally
          {
            if (changed)
            {
              Monitor.Exit(sync);
            }
          }
        }
      }
    }

    /// <summary>
    /// Types the parameter for whichever driver created it, starting from DbType.String. datatype
    /// is matched case-insensitively against the driver's type enum, whose names GetDataTypeNames
    /// lists; an unknown name leaves String in place. other holds size, precision and scale
    /// separated by the invariant list separator, a comma: "10,5,2" sets Size 10, Precision 5 and
    /// Scale 2, "20" alone sets only Size, and an empty or unparsable part is skipped.
    /// </summary>
    public override void AssignParameterType(IDataParameter par, string datatype, string other)
    {
      IDbDataParameter dataParam = (IDbDataParameter)par;
      MySqlParameter myParam = dataParam as MySqlParameter;
      if (myParam != null)
      {
        myParam.DbType = System.Data.DbType.String;
        if (datatype != null)
        {
          try
          {
            myParam.MySqlType = (MySqlType)Enum.Parse(typeof(MySqlType), datatype, true);
          }
          catch (ArgumentException)
          {
          }
        }
      }
      else
      {
        // A parameter that is not a Devart parameter must be a MySql.Data one; a parameter of any
        // other type makes this cast throw.
        MySql.Data.MySqlClient.MySqlParameter nonDevArtParam = (MySql.Data.MySqlClient.MySqlParameter)dataParam;
        nonDevArtParam.DbType = System.Data.DbType.String;
        if (datatype != null)
        {
          try
          {
            nonDevArtParam.MySqlDbType = (MySql.Data.MySqlClient.MySqlDbType)Enum.Parse(typeof(MySql.Data.MySqlClient.MySqlDbType), datatype, true);
          }
          catch (ArgumentException)
          {
          }

        }
      }

      if (other != null)
      {
        string[] attributes = other.Split(new string[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator }, StringSplitOptions.None);
        int size;
        if (attributes.Length > 0 && attributes[0].Length > 0 &&
            Int32.TryParse(attributes[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
        {
          dataParam.Size = size;
        }
        byte precision;
        // Precision and scale are parsed as bytes, so a value outside 0 to 255 fails to parse and
        // is skipped.
        if (attributes.Length > 1 && attributes[1].Length > 0 &&
            byte.TryParse(attributes[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out precision))
        {
          dataParam.Precision = precision;
        }
        byte scale;
        if (attributes.Length > 2 && attributes[2].Length > 0 &&
            byte.TryParse(attributes[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out scale))
        {
          dataParam.Scale = scale;
        }
      }
    }

    /// <summary>
    /// Creates a nullable parameter for the active driver and types it through AssignParameterType,
    /// so both drivers follow the same datatype and other rules.
    /// </summary>
    public override IDataParameter CreateParameter(string datatype, string other)
    {
      IDbDataParameter dataParam;
      if (UsesDevArt)
      {
        dataParam = new MySqlParameter { IsNullable = true };
      }
      else
      {
        dataParam = new MySql.Data.MySqlClient.MySqlParameter { IsNullable = true };
      }
      AssignParameterType(dataParam, datatype, other);
      return dataParam;
    }

    public override string[] GetDataTypeNames()
    {
      if (UsesDevArt)
      {
        return Enum.GetNames(typeof(MySqlType));
      }
      else
      {
        return Enum.GetNames(typeof(MySql.Data.MySqlClient.MySqlDbType));
      }
    }

    /// <summary>
    /// Reads back the driver type name, the form AssignParameterType accepts as datatype; the cast
    /// assumes the parameter came from the active driver.
    /// </summary>
    public override string GetDataTypeName(IDataParameter parameter)
    {
      if (UsesDevArt)
      {
        MySqlParameter myParameter = (MySqlParameter)parameter;
        return myParameter.MySqlType.ToString();
      }
      else
      {
        MySql.Data.MySqlClient.MySqlParameter myParameter = (MySql.Data.MySqlClient.MySqlParameter)parameter;
        return myParameter.MySqlDbType.ToString();
      }
    }

    /// <summary>
    /// Formats Size, Precision and Scale in the layout AssignParameterType parses: Size 10,
    /// Precision 5 and Scale 2 give "10,5,2", so parameter settings round-trip through these two
    /// methods.
    /// </summary>
    public override string GetOtherInformation(IDataParameter parameter)
    {
      IDbDataParameter dataParam = (IDbDataParameter)parameter;
      StringBuilder other = new StringBuilder();
      other.AppendFormat(CultureInfo.InvariantCulture, "{1}{0}{2}{0}{3}", CultureInfo.InvariantCulture.TextInfo.ListSeparator, dataParam.Size, dataParam.Precision, dataParam.Scale);
      return other.ToString();
    }

    protected override DbDataAdapter Adapter()
    {
      if (UsesDevArt)
      {
        return new MySqlDataAdapter();
      }
      else
      {
        return new MySql.Data.MySqlClient.MySqlDataAdapter();
      }
    }

    /// <summary>
    /// Returns the command builder used to write back edited rows. For Devart, a second adapter on
    /// its own connection, switched to the source connection's database, gets the same SELECT so
    /// its update command can be inspected. If that command has an Original-version parameter with
    /// no Proposed-version parameter for the same column, UpdatingFields on the returned builder is
    /// set to every source column in the update command.
    /// </summary>
    protected override object CommandBuilder(IDbDataAdapter adapter)
    {
      if (UsesDevArt)
      {
        MySqlConnection baseConn = (Devart.Data.MySql.MySqlConnection)adapter.SelectCommand.Connection;

        MySqlCommandBuilder b = new MySqlCommandBuilder((MySqlDataAdapter)adapter);
        b.Quoted = true;
        b.SetAllValues = false;
        b.ConflictOption = ConflictOption.OverwriteChanges;

        // Adapter("") supplies a new adapter whose connection, nc, is used in place of the source
        // connection; the source SELECT text and its parameters are attached to it.
        ToadDataAdapter a = Adapter("");
        MySqlConnection nc = (Devart.Data.MySql.MySqlConnection)a.DbDataAdapter.SelectCommand.Connection;
        a.DbDataAdapter.SelectCommand = new Devart.Data.MySql.MySqlCommand(adapter.SelectCommand.CommandText, nc);
        foreach (IDataParameter p in adapter.SelectCommand.Parameters)
        {
          a.DbDataAdapter.SelectCommand.Parameters.Add(p);
        }

        object syncObject = SyncObject(nc);
        Lock.Acquire(syncObject);
        try
        {
          // Without this switch the SELECT on nc would resolve table names against whatever
          // database nc starts in.
          if (baseConn.Database != null && baseConn.Database.Length > 0)
          {
            nc.ChangeDatabase(baseConn.Database);
          }

          using (MySqlCommandBuilder nb = new MySqlCommandBuilder((MySqlDataAdapter)a.DbDataAdapter))
          {
            nb.Quoted = true;
            nb.SetAllValues = false;
            nb.ConflictOption = ConflictOption.OverwriteChanges;
            MySqlCommand cm = nb.GetUpdateCommand();
            // Collects Original-version parameters, then drops each one whose column also has a
            // Proposed-version parameter; columns left over appear only with their Original value.
            List<MySqlParameter> paramsToRemove = new List<MySqlParameter>();
            foreach (MySqlParameter myParm in cm.Parameters)
            {
              if (myParm.SourceVersion == DataRowVersion.Original)
              {
                paramsToRemove.Add(myParm);
              }
            }
            foreach (MySqlParameter myParm in paramsToRemove.ToArray())
            {
              foreach (MySqlParameter candidateParm in cm.Parameters)
              {
                if (candidateParm.SourceColumn == myParm.SourceColumn && candidateParm.SourceVersion == DataRowVersion.Proposed)
                {
                  paramsToRemove.Remove(myParm);
                  break;
                }
              }
            }
            if (paramsToRemove.Count > 0)
            {
              // Now get the correct list of UpdatingFields for the "SET" values
              HashSet<string> fields = new HashSet<string>();
              foreach (MySqlParameter myParm in cm.Parameters)
              {
                fields.Add(myParm.SourceColumn);
              }
              // Each source column is written once, joined by semicolons, as in "id;name".
              StringBuilder sb = new StringBuilder();
              foreach (string field in fields)
              {
                if (sb.Length > 0)
                {
                  sb.Append(";");
                }
                sb.Append(field);
              }
              b.UpdatingFields = sb.ToString();
            }
          }
        }
        finally
        {
          Lock.Release(syncObject);
        }

        return b;
      }
      else
      {
        // MySql.Data branch: the returned builder gets the same SetAllValues and ConflictOption
        // settings, without Quoted, and the second adapter is prepared on its own connection as in
        // the Devart branch.
        MySql.Data.MySqlClient.MySqlConnection baseConn = (MySql.Data.MySqlClient.MySqlConnection)adapter.SelectCommand.Connection;

        MySql.Data.MySqlClient.MySqlCommandBuilder b = new MySql.Data.MySqlClient.MySqlCommandBuilder((MySql.Data.MySqlClient.MySqlDataAdapter)adapter);
        b.SetAllValues = false;
        b.ConflictOption = ConflictOption.OverwriteChanges;

        ToadDataAdapter a = Adapter("");
        MySql.Data.MySqlClient.MySqlConnection nc = (MySql.Data.MySqlClient.MySqlConnection)a.DbDataAdapter.SelectCommand.Connection;
        a.DbDataAdapter.SelectCommand = new MySql.Data.MySqlClient.MySqlCommand(adapter.SelectCommand.CommandText, nc);
        foreach (IDataParameter p in adapter.SelectCommand.Parameters)
        {
          a.DbDataAdapter.SelectCommand.Parameters.Add(p);
        }

        object syncObject = SyncObject(nc);
        Lock.Acquire(syncObject);
        try
        {
          if (baseConn.Database != null && baseConn.Database.Length > 0)
          {
            nc.ChangeDatabase(baseConn.Database);
          }

          MySql.Data.MySqlClient.MySqlCommandBuilder nb = new MySql.Data.MySqlClient.MySqlCommandBuilder((MySql.Data.MySqlClient.MySqlDataAdapter)a.DbDataAdapter);
          nb.SetAllValues = false;
          nb.ConflictOption = ConflictOption.OverwriteChanges;
        }
        finally
        {
          Lock.Release(syncObject);
        }

        return b;
      }
    }

    /// <summary>
    /// Parsed from VersionString, which borrows a foreground connection on each call.
    /// </summary>
    protected override DatabaseVersion DatabaseVersion()
    {
      return new DatabaseVersion(VersionString);
    }

    /// <summary>
    /// Borrows a foreground connection, reads the server version string through the active driver,
    /// and releases the connection in finally even when the read throws.
    /// </summary>
    public string VersionString
    {
      get
      {
        if (UsesDevArt)
        {
          Devart.Data.MySql.MySqlConnection c = (Devart.Data.MySql.MySqlConnection)Db(ConnectionType.Foreground);
          try
          {
            return ((Devart.Data.MySql.MySqlConnection)c).ServerVersion;
          }
          finally
          {
            Release(c);
          }
        }
        else
        {
          MySql.Data.MySqlClient.MySqlConnection c = (MySql.Data.MySqlClient.MySqlConnection)Db(ConnectionType.Foreground);
          try
          {
            return c.ServerVersion;
          }
          finally
          {
            Release(c);
          }
        }
      }
    }

    /// <summary>
    /// Returns the server connection id recorded by OpenConnection, or null for a connection not
    /// opened through it or already closed.
    /// </summary>
    public override string ConnectionIdentifier(IDbConnection dbConnection)
    {
      bool locked = false;
      try
      {
        Monitor.Enter(identifiers, ref locked);
        if (identifiers.ContainsKey(dbConnection))
        {
          return identifiers[dbConnection];
        }
      }
      finally
      {
        if (locked)
          Monitor.Exit(identifiers);
      }

      return null;
    }

    /// <summary>
    /// Devart connections get dconn_InfoMessage attached. On the MySql.Data path a pending probe
    /// from DoBeforeConnect is returned once, already open and with its handler attached, and the
    /// field is cleared; later calls create new connections with mconn_InfoMessage attached.
    /// </summary>
    protected override IDbConnection CreateConnection()
    {
      if (UsesDevArt)
      {
        MySqlConnection dc = new MySqlConnection(ConnectString);
        dc.InfoMessage += dconn_InfoMessage;
        return dc;
      }
      if (forceDevArtTestConnection != null)
      {
        IDbConnection conn = forceDevArtTestConnection;
        forceDevArtTestConnection = null;
        return conn;
      }
      MySql.Data.MySqlClient.MySqlConnection mc = new MySql.Data.MySqlClient.MySqlConnection(ConnectString);
      mc.InfoMessage += mconn_InfoMessage;
      return mc;
    }

    /// <summary>
    /// Copies one reader row into the fast table. The array is sized by the table's columns but
    /// filled up to the reader's field count. Byte-array columns stay null unless the options ask
    /// for LOBs, and a value the driver cannot convert is reported to output and left null, so the
    /// rest of the row is still read.
    /// </summary>
    public override void ReadRow(IDataReader reader, FastTable datatable, FastReadOptions options, ToadDataAdapter.PrePostProcessHandler prePostProcessHandler)
    {

      object[] row = new object[datatable.Columns.Count];
      for (int i = 0; i < reader.FieldCount; i++)
      {

        if (options.ReadLobs || datatable.Columns[i].DataType != typeof(byte[]))
        {
          try
          {
            row[i] = reader.GetValue(i);
          }
          catch (MySql.Data.Types.MySqlConversionException ex)
          {
            OutputEventArgs.OutputCategory category = new OutputEventArgs.OutputCategory(Global.GetString(typeof(MySQLConnection), "Connection"), this, null);
            NotificationManager.SendOutput(this, ToadErrorCode.DatabaseError, category, string.Format("Couldn't read data from column {0}: {1}", datatable.Columns[i].ColumnName, ex.Message));
          }
        }
      }

      // The handler may replace the row through args.Data or drop it by setting Data to null, in
      // which case nothing is added.
      if (prePostProcessHandler != null)
      {
        ToadDataAdapter.PrePostProcessArgs args = new ToadDataAdapter.PrePostProcessArgs(row, datatable);
        prePostProcessHandler(datatable, args);
        if (args.Data == null)
        {
          return;
        }
        datatable.AddRowAccepted((object[])args.Data);
      }
      else
      {
        datatable.AddRowAccepted(row);
      }
    }

    /// <summary>
    /// Probes the MySql.Data driver before connecting. A NotSupportedException or TimeoutException
    /// disposes any probe connection, forces Devart for this object and rebuilds the connect string
    /// for it with the configured port; any other failure propagates. A successful probe stays open
    /// for CreateConnection to hand out.
    /// </summary>
    protected override void DoBeforeConnect()
    {
      base.DoBeforeConnect();
      if (!UsesDevArt)
      {
        IDbConnection conn = null;
        try
        {
          conn = CreateConnection();
          conn.Open();
          forceDevArtTestConnection = conn;
        }
        catch (Exception exc)
        {
          if (exc is NotSupportedException || exc is TimeoutException)
          {
            if (conn != null)
            {
              conn.Dispose();
            }

            forceDevArt = true;
            ConnectString = ((MySQLProvider)Provider).ConnectString(ConnectOptions, true, ((MySqlConnectMediator)ConnectOptions).Port);
          }
          else
          {
            throw;
          }
        }
      }
    }

    /// <summary>
    /// After the base open, asks the server for connection_id() and stores its invariant string
    /// form, for example 42 as "42", under this connection in identifiers; then applies the
    /// autocommit mode.
    /// </summary>
    protected override void OpenConnection(IDbConnection connection)
    {
      base.OpenConnection(connection);

      String id;
      if (UsesDevArt)
      {
        Devart.Data.MySql.MySqlConnection myConn = (Devart.Data.MySql.MySqlConnection)connection;
        using (MySqlCommand cmd = new MySqlCommand("select connection_id()", myConn))
        {
          using (MySqlDataReader reader = cmd.ExecuteReader())
          {
            reader.Read();
            id = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
          }
        }
      }
      else
      {
        MySql.Data.MySqlClient.MySqlConnection myConn = (MySql.Data.MySqlClient.MySqlConnection)connection;
        using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select connection_id()", myConn))
        {
          using (MySql.Data.MySqlClient.MySqlDataReader reader = cmd.ExecuteReader())
          {
            reader.Read();
            id = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
          }
        }
      }
      bool locked = false;
      try
      {
        Monitor.Enter(identifiers, ref locked);
        identifiers[connection] = id;
      }
      finally
      {
        if (locked)
          Monitor.Exit(identifiers);
      }

      SetupImplicitTransaction(connection);
    }

    /// <summary>
    /// A server that IsClustrix recognises gets a different image index; IsClustrix queries the
    /// server once and caches the answer.
    /// </summary>
    protected override void DoAfterConnect()
    {
      if (IsClustrix)
      {
        base.ImageIndex = 829;
      }
    }

    /// <summary>
    /// Statements end with a semicolon; the setter ignores assignments, so the terminator cannot be
    /// changed.
    /// </summary>
    public override string StatementTerminator
    {
      get { return ";"; }
      set { }
    }

    /// <summary>
    /// Batches are not supported, so the batch terminator is null and its setter also ignores
    /// assignments.
    /// </summary>
    public override bool BatchSupported
    {
      get { return false; }
    }

    public override string BatchTerminator
    {
      get { return null; }
      set { }
    }

    /// <summary>
    /// For a connection that is open, executing or fetching, a non-public instance method named
    /// Abort is looked up on the connection's runtime type and invoked when found; any error in
    /// this step is swallowed so the base close still runs. The id recorded by OpenConnection is
    /// removed afterwards.
    /// </summary>
    protected override void CloseConnection(IDbConnection connection)
    {
      try
      {
        switch (connection.State)
        {
          case ConnectionState.Open:
          case ConnectionState.Executing:
          case ConnectionState.Fetching:
            Type connType = connection.GetType();
            MethodInfo method = connType.GetMethod("Abort", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null)
            {
              method.Invoke(connection, null);
            }
            break;
        }
      }
      catch
      {
      }

      base.CloseConnection(connection);

      bool locked = false;
      try
      {
        Monitor.Enter(identifiers, ref locked);
        identifiers.Remove(connection);
      }
      finally
      {
        if (locked)
          Monitor.Exit(identifiers);
      }
    }

    /// <summary>
    /// Devart: when the command runs on a connection other than the foreground one, the foreground
    /// connection kills it unless it is still connecting, and the cancel notification is sent while
    /// command.Connection is null, then the connection is restored. A MySqlException, or a command
    /// on the foreground connection itself, falls through to command.Cancel(). MySql.Data: a
    /// non-public Abort on the command's connection is invoked when found, else command.Cancel().
    /// The final notification covers both fall-through paths.
    /// </summary>
    public override void Cancel(IDbCommand command)
    {
      if (UsesDevArt)
      {
        Devart.Data.MySql.MySqlConnection c = (Devart.Data.MySql.MySqlConnection)Db(ConnectionType.Foreground);
        try
        {
          Devart.Data.MySql.MySqlConnection commandConnection = command.Connection as Devart.Data.MySql.MySqlConnection;
          if (command.Connection != c && commandConnection != null)
          {
            if (commandConnection.State != ConnectionState.Connecting)
            {
              // Locks on the foreground connection object itself here, not on its SyncObject.
              Lock.Acquire(c);
              try
              {
                c.Kill(commandConnection);
              }
              finally
              {
                Lock.Release(c);
              }
            }
            command.Connection = null;
            NotificationManager.ADOCommandCancelled(this, this, command);
            command.Connection = commandConnection;
            return;
          }
        }
        catch (MySqlException)
        {
        }
        finally
        {
          Release(c);
        }
        command.Cancel();
      }
      else
      {
        Type connType = command.Connection.GetType();
        MethodInfo method = connType.GetMethod("Abort", BindingFlags.NonPublic | BindingFlags.Instance);
        if (method != null)
        {
          method.Invoke(command.Connection, null);
        }
        else
        {
          command.Cancel();
        }
      }
      NotificationManager.ADOCommandCancelled(this, this, command);
    }

    public override string ExplainPlanMetaData
    {
      get { return MySqlExplain.ExplainPlanMetaData; }
    }

    public override DataTable ExplainPlanDataSet
    {
      get { return mySqlExplain.RawDataTable; }
    }

    public override string ExplainPlan
    {
      get { return mySqlExplain.DataSetAsExplainXML; }
    }

    /// <summary>
    /// Runs the explain through the shared helper and returns its XML; the explain properties and
    /// SaveExplainPlan then read this same result.
    /// </summary>
    public override string GenerateExplainPlan(string aSql, string currentSchema, object[] paramaters)
    {
      mySqlExplain.Explain(this, aSql, currentSchema, paramaters);
      return mySqlExplain.DataSetAsExplainXML;
    }

    public override string ExplainPlanColDefs
    {
      get
      {
        return MySqlExplain.ExplainPlanColDefs;
      }
    }

    /// <summary>
    /// Writes a Save root holding the current connection's options, then Sql, Provider, MetaData
    /// and ColDefs as CDATA, then XPLAN with the plan XML. The connection options must be written
    /// first, because assigning InnerXml replaces whatever the root already holds.
    /// </summary>
    public override void SaveExplainPlan(string FileName)
    {
      XmlDocument xmlDocument = new XmlDocument();

      //Create Root Node of Save
      XmlElement rootNode = xmlDocument.CreateElement("Save");
      xmlDocument.AppendChild(rootNode);
      //Create Connection Node
      if (Global.CurrentConnection != null)
      {
        xmlDocument.DocumentElement.InnerXml = Global.CurrentConnection.ConnectOptions.Xml;
      }

      //Create Sql Element
      XmlElement sqlElement = xmlDocument.CreateElement("Sql");
      rootNode.AppendChild(sqlElement);
      XmlCDataSection sqlData = xmlDocument.CreateCDataSection(mySqlExplain.Sql);
      sqlElement.AppendChild(sqlData);

      //Create Provider Element (the connection type)
      XmlElement providerElement = xmlDocument.CreateElement("Provider");
      rootNode.AppendChild(providerElement);
      //create Provider element as CDATA section
      sqlData = xmlDocument.CreateCDataSection(this.Type);
      providerElement.AppendChild(sqlData);

      //Create metaData Element
      XmlElement metaDataElement = xmlDocument.CreateElement("MetaData");
      rootNode.AppendChild(metaDataElement);

      //create metadata element as CDATA section
      sqlData = xmlDocument.CreateCDataSection(ExplainPlanMetaData);
      metaDataElement.AppendChild(sqlData);

      //Create Columns Element (Name and PlanHeaders)
      XmlElement coldefsElement = xmlDocument.CreateElement("ColDefs");
      rootNode.AppendChild(coldefsElement);

      //create column definitions element as CDATA section
      sqlData = xmlDocument.CreateCDataSection(ExplainPlanColDefs);
      coldefsElement.AppendChild(sqlData);

      XmlElement explainXMLElement = xmlDocument.CreateElement("XPLAN");
      XmlDocument xmlDocExplain = new XmlDocument();
      xmlDocExplain.InnerXml = mySqlExplain.DataSetAsExplainXML;
      explainXMLElement.InnerXml = xmlDocExplain.OuterXml;
      rootNode.AppendChild(explainXMLElement);

      xmlDocument.Save(FileName);
    }

    public override void LoadExplainPlan(string plan)
    {
    }

    /// <summary>
    /// Cached by OdbcAccurateColumnInformation; null means not yet computed.
    /// </summary>
    private bool? accurateColumnInformation;

    /// <summary>
    /// Reports false when the configured ODBC driver is the 5.1 driver and the installed
    /// connector's registry version is 5.1.7 or 5.1.8. The cached part is computed once, but the
    /// base result is checked on every call and both must be true. Building the ODBC string goes
    /// through GetODBCString, which can prompt through SelectODBCDriver when no known driver is
    /// installed.
    /// </summary>
    public override bool OdbcAccurateColumnInformation()
    {
      if (!accurateColumnInformation.HasValue || !accurateColumnInformation.HasValue)
      {
        accurateColumnInformation = true;
        System.Data.Odbc.OdbcConnectionStringBuilder sb = new System.Data.Odbc.OdbcConnectionStringBuilder(GetODBCString("", IncludePasswordEnum.none));
        if (sb.Driver == "{MySQL ODBC 5.1 Driver}")
        {
          string mysqlRegistryPath = string.Format("{0}\\MySQL AB\\MySQL Connector/ODBC 5.1",
            @"SOFTWARE");
          Microsoft.Win32.RegistryKey sqlRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(mysqlRegistryPath);
          if (sqlRegistry != null)
          {
            string version = sqlRegistry.GetValue("Version") as string;
            if (version == "5.1.8" ||
                version == "5.1.7")
            {
              accurateColumnInformation = false;
            }
            sqlRegistry.Close();
          }
        }
      }
      return accurateColumnInformation.Value && base.OdbcAccurateColumnInformation();
    }

    /// <summary>
    /// Checks, in order, the driver name stored with the connection, the default driver from
    /// settings, then the three known names; the first one installed gives true.
    /// </summary>
    public override bool IsODBCDriverInstalled()
    {
      if (ConnectOptions.ExtraParameters.ContainsKey(ODBCDriverName))
      {
        // Check to see if the ODBC Driver name stored in the connection is available
        if (Connection.IsODBCDriverInstalled(ConnectOptions.ExtraParameters[ODBCDriverName]))
        {
          return true;
        }
      }

      // Otherwise look for the default driver or one of the known drivers
      if (!String.IsNullOrEmpty(MySQLProviderSettings.Instance.DefaultOdbcDriver) && Connection.IsODBCDriverInstalled(MySQLProviderSettings.Instance.DefaultOdbcDriver))
      {
        return true;
      }

      if (Connection.IsODBCDriverInstalled(MYSQL_ODBC51))
      {
        return true;
      }

      if (Connection.IsODBCDriverInstalled(MYSQL_ODBC351))
      {
        return true;
      }

      if (Connection.IsODBCDriverInstalled(MYSQL_MYODBC))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Picks a driver in the same order as IsODBCDriverInstalled. When none is installed, a
    /// TeamServer connection throws an InformationException, any provider type other than Cloud
    /// Database asks through SelectODBCDriver, and Cloud Database keeps the empty name, so the
    /// string begins DRIVER={};.
    /// </summary>
    public override string GetODBCString(string schema, IncludePasswordEnum includePassword)
    {
      MySqlConnectMediator myConnectOptions = (MySqlConnectMediator)ConnectOptions;
      string odbcDriver = string.Empty;

      // Check to see if the ODBC Driver name stored in the connection is available
      if (ConnectOptions.ExtraParameters.ContainsKey(ODBCDriverName) && Connection.IsODBCDriverInstalled(ConnectOptions.ExtraParameters[ODBCDriverName]))
      {
        odbcDriver = ConnectOptions.ExtraParameters[ODBCDriverName];
      }
      else if (!String.IsNullOrEmpty(MySQLProviderSettings.Instance.DefaultOdbcDriver) && Connection.IsODBCDriverInstalled(MySQLProviderSettings.Instance.DefaultOdbcDriver))
      {
        odbcDriver = MySQLProviderSettings.Instance.DefaultOdbcDriver;
      }
      else if (Connection.IsODBCDriverInstalled(MYSQL_ODBC51))
      {
        odbcDriver = MYSQL_ODBC51;
      }
      else if (Connection.IsODBCDriverInstalled(MYSQL_ODBC351))
      {
        odbcDriver = MYSQL_ODBC351;
      }
      else if (Connection.IsODBCDriverInstalled(MYSQL_MYODBC))
      {
        odbcDriver = MYSQL_MYODBC;
      }
      else if (ConnectOptions.ProviderType != "Cloud Database")
      {
        if (ConnectOptions.ProviderType == "TeamServer")
        {
          throw new InformationException(System.Drawing.SystemIcons.Warning, Global.GetString(typeof(MySQLConnection), "Missing MYSQL ODBC Driver"),
              new Exception(Global.GetString(typeof(MySQLConnection), "To execute a Cross-Query that uses a Team Server connection you will need to install a MYSQL ODBC Driver on this client")));
        }
        else
        {
          odbcDriver = SelectODBCDriver();
        }
      }

      return BuildODBCString(odbcDriver, schema, includePassword, false);
    }

    /// <summary>
    /// Follows the order of GetODBCString, but checks names against availableOdbcDrivers and reads
    /// the stored name under MySqlODBCDriverName from the given mediator. The last fallback takes
    /// the first listed driver containing "MySQL ODBC"; finding none throws unless the provider
    /// type is Cloud Database.
    /// </summary>
    public override string GetODBCStringForTeamServer(List<string> availableOdbcDrivers, ConnectMediator
      teamServerConMed, string schema, IncludePasswordEnum includePassword)
    {
      MySqlConnectMediator myConnectOptions = (MySqlConnectMediator)ConnectOptions;

      string odbcDriver = string.Empty;

      // Check to see if the ODBC Driver name stored in the connection is available
      if (teamServerConMed.ExtraParameters.ContainsKey(MySqlODBCDriverName) && availableOdbcDrivers.Contains(teamServerConMed.ExtraParameters[MySqlODBCDriverName]))
      {
        odbcDriver = teamServerConMed.ExtraParameters[MySqlODBCDriverName];
      }
      else if (!String.IsNullOrEmpty(MySQLProviderSettings.Instance.DefaultOdbcDriver) && availableOdbcDrivers.Contains(MySQLProviderSettings.Instance.DefaultOdbcDriver))
      {
        odbcDriver = MySQLProviderSettings.Instance.DefaultOdbcDriver;
      }
      else if (availableOdbcDrivers.Contains(MYSQL_ODBC51))
      {
        odbcDriver = MYSQL_ODBC51;
      }
      else if (availableOdbcDrivers.Contains(MYSQL_ODBC351))
      {
        odbcDriver = MYSQL_ODBC351;
      }
      else if (availableOdbcDrivers.Contains(MYSQL_MYODBC))
      {
        odbcDriver = MYSQL_MYODBC;
      }
      else if (ConnectOptions.ProviderType != "Cloud Database")
      {
        odbcDriver = SelectTeamServerODBCDriver(availableOdbcDrivers);
        if (string.IsNullOrEmpty(odbcDriver))
        {
          throw new InformationException("There is no matching ODBC driver for mySQL. Please request the Administrator of the Toad Intelligence Central Server to install the latest MySql ODBC driver on the server. This can be done by installing Toad Data Point on the server.");
        }
      }

      return BuildODBCString(odbcDriver, schema, includePassword, true);
    }

    private string SelectTeamServerODBCDriver(List<string> availableOdbcDrivers)
    {
      string odbcDriver = string.Empty;
      int posTest = 0;
      foreach (string driver in availableOdbcDrivers)
      {
        // IndexOf here is case-sensitive, so a name that differs only in case does not match.
        posTest = driver.IndexOf("MySQL ODBC");
        if (posTest >= 0)
        {
          odbcDriver = driver;
          break;
        }
      }
      return odbcDriver;
    }

    /// <summary>
    /// Builds a semicolon-separated ODBC string; {{{0}}} puts the name in single braces. With
    /// driver D, host h, schema s, user u, port 3307 and the actual password p it gives
    /// DRIVER={D};SERVER=h;DATABASE=s;UID=u;PORT=3307;OPTION=3;PWD=p;. The team-server form starts
    /// with odbc: and has neither UID nor PWD; Bundle writes PWD=XXX; and none writes no PWD.
    /// </summary>
    private string BuildODBCString(string driverName, string schema, IncludePasswordEnum includePassword, bool forTeamServer)
    {
      StringBuilder sb = new StringBuilder();
      MySqlConnectMediator myConnectOptions = (MySqlConnectMediator)ConnectOptions;

      if (forTeamServer)
      {
        sb.Append("odbc:");
      }

      if (includePassword == IncludePasswordEnum.forLogging)
      {
        // Added with Append, not AppendFormat, so the doubled braces are written as they stand;
        // the closing text is appended after the stored password below.
        sb.Append("{{Odbc(\"");
      }

      sb.AppendFormat("DRIVER={{{0}}};", driverName);
      sb.AppendFormat("SERVER={0};", myConnectOptions.HostName);
      sb.AppendFormat("DATABASE={0};", schema);
      if (!forTeamServer)
      {
        sb.AppendFormat("UID={0};", myConnectOptions.UserName);
      }
      sb.AppendFormat("PORT={0};", myConnectOptions.Port);
      sb.AppendFormat("OPTION={0};", "3");

      if (!forTeamServer)
      {
        if (includePassword == IncludePasswordEnum.actual)
        {
          sb.AppendFormat("PWD={0};", Encryption.Decrypt(ConnectOptions.Password));
        }
        else if (includePassword == IncludePasswordEnum.forLogging)
        {
          sb.Append("PWD={0};,");
          sb.Append(ConnectOptions.Password);
          sb.Append("\")}}");
        }
        else if (includePassword == IncludePasswordEnum.Bundle)
        {
          sb.Append("PWD=XXX;");
        }
      }

      // Only strings that do not carry the decrypted password are written to the debug log.
      if (forTeamServer || includePassword != IncludePasswordEnum.actual)
      {
        DebugLogging.Debug("ODBCSTRING", "MySQLODBC string: {0}", sb.ToString());
      }

      return sb.ToString();
    }

    protected override bool ImportDataAllowedInternal
    {
      get { return true; }
    }

    /// <summary>
    /// Builds multi-row INSERT statements: the prefix insert into table (columns) values stays in
    /// cmd and each row adds a parenthesised tuple. A statement is sent after 2000 rows or once it
    /// passes 262,144 characters, and the remainder after the loop; 4500 small rows run as 2000,
    /// 2000 and 500. When the affected count differs from the rows sent, a confirmation shows both
    /// unless in batch mode, and imported adds up the server's counts.
    /// </summary>
    protected override void ImportDataInternal(IDbConnection dbConnection, string tableName, FastTable fastTable, int[] columnMapping, ref long imported)
    {
      StringBuilder cmd = new StringBuilder();
      cmd.AppendFormat("insert into {0} (", tableName);
      // This builds a list of column names..    
      ColumnInfo[] columnList = ImportExport.ImportData.BuildColumnList(this, fastTable, cmd, Scheme);
      string partCmd = cmd.ToString();
      cmd.Append(") values ");
      int start = cmd.Length;
      bool firstRow = true;
      bool firstValue = true;

      int total = 0;
      foreach (FastRow row in fastTable)
      {
        if (total == 0)
        {
          // Setting Length trims cmd back to the prefix ending in values, discarding the tuples
          // already executed.
          cmd.Length = start;
          firstRow = firstValue = true;
        }

        if (firstRow)
        {
          cmd.Append("(");
        }
        else
        {
          cmd.Append(", (");
        }

        firstRow = false;
        firstValue = true;
        foreach (ColumnInfo colInfo in columnList)
        {
          bool isString;
          string valueText;
          int columnIndex = colInfo.Index;
          // With a mapping, the column index is translated through columnMapping; an index beyond
          // the mapping array reads the row directly.
          object value = (columnMapping != null && columnIndex < columnMapping.Length) ? row[columnMapping[columnIndex]] : row[columnIndex];
          // When ValueToSQLLiteral cannot convert the value, its ToString text is used, quoted
          // only if the value is a string.
          if (!ValueToSQLLiteral(value, out isString, out valueText, false))
          {
            valueText = value.ToString();
            isString = value is string;
          }

          if (!firstValue)
          {
            cmd.Append(",");
          }

          firstValue = false;
          if (valueText == null)
          {
            cmd.Append("null");
          }
          else if (isString)
          {
            // Single quotes and backslashes are both doubled, so a'b\c is written as 'a''b\\c'; a
            // null valueText becomes the keyword null above.
            cmd.AppendFormat("'{0}'", valueText.Replace("'", "''").Replace(@"\", @"\\"));
          }
          else
          {
            cmd.Append(valueText);
          }
        }
        cmd.Append(")");

        total++;
        if (total == 2000 || cmd.Length > 256 * 1024)
        {
          int curimported = Execute(dbConnection, cmd.ToString());
          imported += curimported;
          if (curimported != total)
          {
            string message = Global.GetString(typeof(MySQLConnection), "{0}...\nRows affected: {1} Expected Rows: {2}", partCmd, curimported, total);
            if (!Global.BatchMode)
            {
              ConfirmationForm.Show(Confirmations.ImportInsertRowCountMismatch, Global.ApplicationTitle, message);
            }

          }
          total = 0;
        }
      }

      if (total > 0)
      {
        int curimported = Execute(dbConnection, cmd.ToString());
        imported += curimported;
        if (curimported != total)
        {
          string message = Global.GetString(typeof(MySQLConnection), "{0}...\nRows affected: {1} Expected Rows: {2}", partCmd, curimported, total);
          if (!Global.BatchMode)
          {
            ConfirmationForm.Show(Confirmations.ImportInsertRowCountMismatch, Global.ApplicationTitle, message);
          }
        }
      }
    }

    /// <summary>
    /// Creates a new parameter of the active driver's type with the given one's name, type, size,
    /// direction, nullability, precision, scale, source column, row version and value.
    /// </summary>
    public override IDataParameter CloneParameter(IDataParameter parameter)
    {
      if (UsesDevArt)
      {
        MySqlParameter myParam = (MySqlParameter)parameter;
        return new MySqlParameter(myParam.ParameterName, myParam.MySqlType, myParam.Size, myParam.Direction, myParam.IsNullable,
          myParam.Precision, myParam.Scale, myParam.SourceColumn, myParam.SourceVersion, myParam.Value);
      }
      else
      {
        MySql.Data.MySqlClient.MySqlParameter myParam = (MySql.Data.MySqlClient.MySqlParameter)parameter;
        return new MySql.Data.MySqlClient.MySqlParameter(myParam.ParameterName, myParam.MySqlDbType, myParam.Size, myParam.Direction, myParam.IsNullable,
          myParam.Precision, myParam.Scale, myParam.SourceColumn, myParam.SourceVersion, myParam.Value);
      }
    }

    /// <summary>
    /// Returns true with a null string for null and DBNull. A MySqlDateTime is converted through
    /// IConvertible and formatted, with "u" as the default; without the current culture the
    /// trailing Z of the "u" pattern is trimmed, leaving yyyy-MM-dd HH:mm:ss. A failed conversion
    /// still returns true with a null string. Other types go to the base class.
    /// </summary>
    public override bool TryDateTimeColumnValue(object value, out string dateTimeString, ITrlDatatype columnTrl, string formatString, bool useCurrentCulture)
    {
      dateTimeString = null;
      if (value == null || value.GetType() == typeof(DBNull) || value == DBNull.Value)
      {
        return true;  // handle null values as not-datetime
      }

      if (string.IsNullOrEmpty(formatString))
        formatString = "u";

      if (value.GetType().Name == "MySqlDateTime")
      {
        // Apparently mysql isn't always giving us a DateTime and will sometimes give us a MySqlDateTime.
        // This object supports the IConvertible class so we'll just directly convert it.
        IConvertible convertedValue = value as IConvertible;
        if (convertedValue != null)
        {
          try
          {
            DateTime dateValue = convertedValue.ToDateTime(null);
            if (useCurrentCulture == true)
            {
              dateTimeString = dateValue.ToString(formatString);
            }
            else
            {
              // Without the current culture the trailing Z is removed
              dateTimeString = dateValue.ToString(formatString).TrimEnd(new char[] { 'Z' });
            }
          }
          catch
          {
          }
        }
      }
      else
      {
        return base.TryDateTimeColumnValue(value, out dateTimeString, columnTrl, formatString, useCurrentCulture);
      }

      return true;
    }

    /// <summary>
    /// Tries, in order: null-like values give a null literal; MySqlText and Guid are quoted via
    /// ToString; date-times are quoted; decimal numbers are written unquoted, with en-US formatting
    /// such as 1.5 unless useCurrentLocale; the base class handles the rest. A MySqlDateTime stops
    /// at the date step, because TryDateTimeColumnValue returns true for it.
    /// </summary>
    public override bool ValueToSQLLiteral(object value, out bool isString, out string valueAsString, bool useCurrentLocale)
    {
      isString = false;
      valueAsString = null;

      INullable nullable = value as INullable;
      NumberFormatInfo numberFormat = useCurrentLocale ? CultureInfo.CurrentCulture.NumberFormat : new CultureInfo("en-US").NumberFormat;
      if ((value == null) || (nullable != null && nullable.IsNull) || (value is DBNull))
      {
        valueAsString = null;
        return true;
      }
      if (value is MySqlText || value is Guid)
      {
        valueAsString = value.ToString();
        isString = true;
        return true;
      }
      if (TryDateTimeColumnValue(value, out valueAsString, null, null, false))
      {
        isString = true;
        return true;
      }
      if (TryDecimalNumber(value, out valueAsString, numberFormat))
      {
        isString = false;
        return true;
      }

      return base.ValueToSQLLiteral(value, out isString, out valueAsString, useCurrentLocale);
    }

    /// <summary>
    /// When LOBs are not read, TEXT and BLOB columns are marked ExcludeAdapter; ReadRow likewise
    /// leaves byte-array values null.
    /// </summary>
    protected override FastColumn CreateTableColumn(IDataReader reader, DataRow schemaRow, int columnIndex, FastReadOptions options)
    {
      FastColumn column = base.CreateTableColumn(reader, schemaRow, columnIndex, options);

      if (!options.ReadLobs)
      {
        switch (reader.GetDataTypeName(columnIndex))
        {
          case "TEXT":
          case "BLOB":
            column.ExtendedProperties["ExcludeAdapter"] = true;
            break;
        }
      }
      return column;
    }

    /// <summary>
    /// Every column is read.
    /// </summary>
    protected override bool ReadDataColumn(FastColumn column, FastReadOptions options)
    {
      return true;
    }

    /// <summary>
    /// DateTime columns are parsed with the current culture, exactly against inputMask when one is
    /// given; a parse failure, or any other column type, falls through to the base parser.
    /// </summary>
    public override bool ParseColumnValue(FastColumn dataColumn, ITrlDatatype columnTrl, string inputText, string inputMask, bool useRegionalSettings, out object value)
    {
      try
      {
        if (dataColumn.DataType == typeof(DateTime))
        {
          if (string.IsNullOrEmpty(inputMask))
          {
            value = DateTime.Parse(inputText);
          }
          else
          {
            value = DateTime.ParseExact(inputText, inputMask, CultureInfo.CurrentCulture.DateTimeFormat);
          }
          return true;
        }
      }
      catch (Exception)
      {
      }

      return base.ParseColumnValue(dataColumn, columnTrl, inputText, inputMask, useRegionalSettings, out value);
    }

    /// <summary>
    /// Devart path with a builder: builds an insert for the given fields, clears any UpdatingFields
    /// that CommandBuilder set, and fills each parameter through AssignParameterValue from the row
    /// column named by its SourceColumn.
    /// </summary>
    public override IDbCommand GetInsertCommand(IDbDataAdapter adapter, object commandBuilder, DataRow row, string[] fields)
    {
      if (commandBuilder != null && UsesDevArt)
      {
        MySqlCommandBuilder builder = (MySqlCommandBuilder)commandBuilder;
        IDbCommand result = builder.GetInsertCommand(fields, false);
        // Because we are asking for a "value" insert we don't need to have the UpdatingFields set
        builder.UpdatingFields = string.Empty;
        for (int i = 0; i < result.Parameters.Count; i++)
        {
          IDataParameter pm = (IDataParameter)result.Parameters[i];
          AssignParameterValue(pm, row[pm.SourceColumn]);
        }
        return result;
      }
      return base.GetInsertCommand(adapter, commandBuilder, row, fields);
    }

    protected override IDbCommand GetFullInsertCommand(object commandBuilder)
    {
      if (UsesDevArt)
      {
        MySqlCommandBuilder builder = (MySqlCommandBuilder)commandBuilder;
        return builder.GetInsertCommand();
      }
      else
      {
        MySql.Data.MySqlClient.MySqlCommandBuilder b = (MySql.Data.MySqlClient.MySqlCommandBuilder)commandBuilder;
        return b.GetInsertCommand();
      }
    }

    public override IDbCommand GetUpdateCommand(DataTable changes, object commandBuilder)
    {
      if (UsesDevArt)
      {
        MySqlCommandBuilder builder = (MySqlCommandBuilder)commandBuilder;
        return builder.GetUpdateCommand();
      }
      else
      {
        MySql.Data.MySqlClient.MySqlCommandBuilder b = (MySql.Data.MySqlClient.MySqlCommandBuilder)commandBuilder;
        return b.GetUpdateCommand();
      }
    }

    public override IDbCommand GetDeleteCommand(DataTable changes, object commandBuilder)
    {
      if (UsesDevArt)
      {
        MySqlCommandBuilder builder = (MySqlCommandBuilder)commandBuilder;
        return builder.GetDeleteCommand();
      }
      else
      {
        MySql.Data.MySqlClient.MySqlCommandBuilder b = (MySql.Data.MySqlClient.MySqlCommandBuilder)commandBuilder;
        return b.GetDeleteCommand();
      }
    }

    /// <summary>
    /// Null-mapping parameters are typed Int32 and set from whether the value is null: DBNull when
    /// a value is present, 1 when it is null. An ordinary parameter with a null-like value gets
    /// DBNull. Every other value goes to the base class; the two branches differ only in the
    /// driver's parameter type.
    /// </summary>
    public override void AssignParameterValue(IDataParameter param, object val)
    {
      if (UsesDevArt)
      {
        INullable nullableV = val as INullable;
        bool isNull = (val == null || val is DBNull || (nullableV != null && nullableV.IsNull));

        MySqlParameter myParam = (MySqlParameter)param;

        if (myParam.SourceColumnNullMapping)
        {
          myParam.DbType = System.Data.DbType.Int32;
          if (!isNull)
          {
            myParam.Value = DBNull.Value;
          }
          else
          {
            myParam.Value = 1;
          }
          return;
        }
        else if (isNull)
        {
          myParam.Value = DBNull.Value;
          return;
        }
      }
      else
      {
        INullable nullableV = val as INullable;
        bool isNull = (val == null || val is DBNull || (nullableV != null && nullableV.IsNull));

        MySql.Data.MySqlClient.MySqlParameter myParam = (MySql.Data.MySqlClient.MySqlParameter)param;

        if (myParam.SourceColumnNullMapping)
        {
          myParam.DbType = System.Data.DbType.Int32;
          if (!isNull)
          {
            myParam.Value = DBNull.Value;
          }
          else
          {
            myParam.Value = 1;
          }
          return;
        }
        else if (isNull)
        {
          myParam.Value = DBNull.Value;
          return;
        }
      }
      base.AssignParameterValue(param, val);
    }

    /// <summary>
    /// Byte arrays are decoded as UTF-8, with the system default encoding used if that decoding
    /// throws; strings are returned as they are, and any other value, null included, gives an empty
    /// string.
    /// </summary>
    public static string DecodeRaw(IConnection connection, FastRow row, int i)
    {
      object value = row[i];
      if (value is byte[])
      {
        try
        {
          return System.Text.Encoding.UTF8.GetString((byte[])value);
        }
        catch
        {
          return System.Text.Encoding.Default.GetString((byte[])value);
        }
      }
      return value as string ?? string.Empty;
    }

    /// <summary>
    /// For errors from either driver, after unwrapping one DatabaseException, prefixes the base
    /// message with &lt;link&gt; - and points link at the reference-manual error page for the
    /// server version: codes of 2000 and above use the client page, lower codes the server page,
    /// and versions at major 4 or below use 4.1. An anchor is added when MySQLErrorNumberLookup
    /// knows the code. An empty base message is left with the base link.
    /// </summary>
    public override string EnhanceDbErrorMessage(Exception exception, out string link)
    {
      string result = base.EnhanceDbErrorMessage(exception, out link);

      if (exception is DatabaseException)
      {
        exception = exception.InnerException;
      }

      MySqlException mex = exception as MySqlException;
      MySql.Data.MySqlClient.MySqlException mex2 = exception as MySql.Data.MySqlClient.MySqlException;
      if (mex != null || mex2 != null)
      {
        if (!String.IsNullOrEmpty(result))
        {
          int errorCode = mex != null ? mex.Code : mex2.Number;
          int major = Version.Major;
          int minor = Version.Minor;

          if (major <= 4)
          {
            major = 4;
            minor = 1;
          }

          result = string.Format("<link> - {0}", result);
          if (errorCode >= 2000)
          {
            link = string.Format("http://dev.mysql.com/doc/refman/{0}.{1}/en/error-messages-client.html", major, minor);
          }
          else
          {
            link = string.Format("http://dev.mysql.com/doc/refman/{0}.{1}/en/error-messages-server.html", major, minor);
          }

          string anchor = MySQLErrorNumberLookup.AnchorForNumber(errorCode);
          if (anchor != null)
          {
            link += string.Format("#error_{0}", anchor);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// DateTime parameters get the date editor built below; every other parameter uses the base
    /// item.
    /// </summary>
    public override RepositoryItem GetRepositoryItem(IDataParameter parameter, DevExpress.XtraEditors.Repository.PersistentRepository repository)
    {
      if (parameter != null)
      {
        DbType dataType = parameter.DbType;
        // We need to give more range for the MySql DateTime column.
        if (dataType == System.Data.DbType.DateTime)
        {
          return GetRepositoryItemDateTimeEdit();
        }
      }
      return base.GetRepositoryItem(parameter, repository);
    }

    /// <summary>
    /// Editor with {null} as its null text, the grid's date formats and mask, limits from year 1000
    /// to the end of year 9999, and display text taken from the grid settings.
    /// </summary>
    private RepositoryItem GetRepositoryItemDateTimeEdit()
    {
      DevExpress.XtraEditors.Repository.RepositoryItemDateEdit result = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
      result.NullText = "{null}";
      Quest.Toad.Grid.GridSettings.Instance.SetDateTimeFormat(result.DisplayFormat);
      Quest.Toad.Grid.GridSettings.Instance.SetDateTimeFormat(result.EditFormat);
      Quest.Toad.Grid.GridSettings.Instance.SetDateTimeMask(result.Mask);
      result.MinValue = new DateTime(1000, 1, 1, 0, 0, 0);
      result.MaxValue = new DateTime(9999, 12, 31, 23, 59, 59);
      result.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(customDisplayTextDateTime);
      result.CloseUp += riSqlDateTime_CloseUp;

      return result;
    }

    /// <summary>
    /// A day picked from the calendar keeps the time of day the value had.
    /// </summary>
    private static void riSqlDateTime_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
    {
      DevExpress.XtraEditors.BaseEdit editor = sender as DevExpress.XtraEditors.BaseEdit;
      if (e.AcceptValue && e.Value is DateTime && editor != null && editor.EditValue is DateTime)
      {
        // Example: picking a day while the value's time is 14:30 yields that day at 14:30.
        e.Value = ((DateTime)e.Value).Date + ((DateTime)editor.EditValue).TimeOfDay;
      }
    }

    private static void customDisplayTextDateTime(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
    {
      e.DisplayText = Quest.Toad.Grid.GridSettings.Instance.DateTimeToDisplay(e.Value);
    }

    /// <summary>
    /// Exceptions already processed go to the base class; all others are rewritten through
    /// TranslateExceptionMessages.
    /// </summary>
    public override Exception PreProcessException(Exception exc)
    {
      if (exc is ProcessedExecutionException)
      {
        return base.PreProcessException(exc);
      }
      return TranslateExceptionMessages(exc);
    }

    /// <summary>
    /// Translates inner exceptions first, from the innermost out, and logs each message and stack
    /// trace. A new ProcessedExecutionException, keeping DatabaseException details when present, is
    /// built only when this message or the translated inner exception changed; otherwise the
    /// original exception is returned.
    /// </summary>
    protected virtual Exception TranslateExceptionMessages(Exception exc)
    {
      Exception innerException;
      if (exc.InnerException != null)
      {
        innerException = TranslateExceptionMessages(exc.InnerException);
      }
      else
      {
        innerException = null;
      }

      string msg = TranslateExceptionMessage(exc.Message);
      DebugLogging.Error("PREPROCESS_EXCEPTION", "Error Message - {0}", exc.Message);
      DebugLogging.Error("PREPROCESS_EXCEPTION", "Error Stack - {0}", exc.StackTrace);

      if (msg != exc.Message || innerException != exc.InnerException)
      {
        DatabaseException dbe = exc as DatabaseException;
        if (dbe != null)
        {
          return new ProcessedExecutionException(msg, dbe.ErrorNumber, dbe.ErrorLine, dbe.ErrorPosition, this, innerException, dbe.Locked, dbe.Name);
        }
        else
        {
          return new ProcessedExecutionException(msg, this, innerException);
        }
      }

      return exc;
    }

    /// <summary>
    /// Group 1 matches the word MySQL case-sensitively; group 2 matches a carriage return.
    /// </summary>
    private static Regex findNames = new Regex(@"(MySQL)|(\r)");

    /// <summary>
    /// Copies the message, putting ExceptionConnectionTypeName() in place of each MySQL and
    /// dropping each carriage return. Example: "MySQL error\r\n" becomes "MySQL error\n" here,
    /// because this class returns MySQL as the name; a subclass returning another name also changes
    /// the word.
    /// </summary>
    protected virtual string TranslateExceptionMessage(string message)
    {
      StringBuilder sb = new StringBuilder();

      Match match = findNames.Match(message);
      int i = 0;

      while (match.Success)
      {
        if (match.Index != i)
        {
          sb.Append(message, i, match.Index - i);
        }

        i = match.Index + match.Length;
        if (match.Groups[1].Length > 0)
        {
          sb.Append(ExceptionConnectionTypeName());
        }

        match = match.NextMatch();
      }

      if (i != message.Length)
      {
        sb.Append(message, i, message.Length - i);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Override point for the name written into translated messages.
    /// </summary>
    protected virtual string ExceptionConnectionTypeName()
    {
      return "MySQL";
    }

    /// <summary>
    /// Default hooks: no hashed translation is needed and messages pass through unchanged.
    /// </summary>
    public virtual bool NeedsHashedTranslation()
    {
      return false;
    }

    public virtual string RemoveHashes(string message)
    {
      return message;
    }

    protected override IVersionControlExtension CreateVersionControlExtension()
    {
      return new MySQLVersionControlExtension(this);
    }

    /// <summary>
    /// Builds prefix_identifier. Without schema support the identifier is the short connection
    /// description; with it, the host display name and the schema, so prefix P, host h and schema s
    /// give P_h_s, and schemaSpecific is set to true.
    /// </summary>
    public override string GetPublishingName(string schema, out bool schemaSpecific)
    {
      schemaSpecific = false;
      string type = GetPublishingPrefix();

      string connectIdentifier = null;
      if (Capabilities.HasSchema == false)
      {
        // We don't have schemas, so we need to do an import based on the connection description
        connectIdentifier = ConnectOptions.DescriptionShort;
      }
      else
      {
        // MySQL has schemas so go ahead and publish that way
        connectIdentifier = ((MySqlConnectMediator)ConnectOptions).HostNameCompleteForDisplay + "_" + schema;

        schemaSpecific = true;
      }

      return type + "_" + connectIdentifier;
    }
  }
}
