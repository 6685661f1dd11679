/*
 * Describes the _TOADLS database as a server-side object for MySQL connections at 5.0.3 or later.
 * ExistingVersion probes for the database by running SHOW TABLES against it. It reports version
 * 1.0 if the probe succeeds and null if it throws. GetScript wraps the CREATE DATABASE text that
 * Init registers in a single create notification aimed at the _ToadLS location under the
 * connection's schema TRL.
 */
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Trl;
using System;
using System.Collections.Generic;
using System.Data;

namespace Quest.Toad.MySQL.LocalStorage
{
  public sealed class ObjectSchemaObject : IServerSideObject
  {
    private static Sql sql = new Sql(typeof(ObjectSchemaObject), "QuestLocalStorageSchema", "Create a database to hold local storage objects");
    private static ObjectSchemaObject instance;
    public static ObjectSchemaObject Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ObjectSchemaObject();
        }
        return instance;
      }
    }

    private ObjectSchemaObject()
    {
    }

    public static void Init()
    {
      sql.Add("CREATE DATABASE _TOADLS", "MySQL", "2.0");
    }

    public DatabaseVersion Version
    {
      // Matches the version ExistingVersion reports, so an existing database reads as current.
      get { return new DatabaseVersion(1, 0); }
    }

    public List<IServerSideObject> ChildObjects
    {
      get { return null; }
    }

    public IServerSideObject Superseeds
    {
      get { return null; }
    }

    public List<IServerSideObject> Dependencies(IConnection connection)
    {
      return new List<IServerSideObject>();
    }

    public bool CanHandle(IConnection connection)
    {
      return connection is MySQLConnection && connection.Version >= new DatabaseVersion(5, 0, 3);
    }

    public DatabaseVersion ExistingVersion(IConnection connection)
    {
      // The connection obtained here is released in the finally block whether the probe succeeds
      // or throws.
      IDbConnection db = connection.Db();
      try
      {
        connection.Execute("SHOW TABLES FROM _TOADLS");
      }
      catch
      {
        // Any exception from the probe is taken to mean the database does not exist.
        return null;
      }
      finally
      {
        connection.Release(db);
      }
      return new DatabaseVersion(1, 0);
    }

    public object GetCustomizationObject(IConnection connection) { return null; }

    public ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection)
    {
      ScriptInfo script = new ScriptInfo();
      NotificationInfo info = new NotificationInfo(ObjectActivity.Create, TrlScheme.CreateTrl(connection.SchemaTrl.Location + "/_ToadLS", connection));
      // Appends the statement terminator, or nothing when the connection has none, followed by a
      // newline.
      info.Append(string.Format("{0}{1}\n", sql.String(connection), connection.StatementTerminator ?? string.Empty));
      script.NotificationInfo.Add(info);
      return script;
    }
  }
}
