/*
 * Describes a single object the program can create on a server: a schema named LORLEFEN, for
 * connections of any type. It follows the same pattern as LorleFenDatabaseObject. ExistingVersion
 * looks for a LORLEFEN entry under the connection's schema node and reports version 1.0 when one
 * exists. GetScript returns one create notification holding the CREATE SCHEMA statement followed
 * by the connection's terminator. The single instance is created lazily through Instance.
 */
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.ServerSideObject
{
    /// <summary>
    /// The LORLEFEN schema that holds the tables the program keeps on a server.
    /// </summary>
    public sealed class LorleFenSchemaObject : IServerSideObject
    {
        /// <summary>
        /// Registered with Sql.ANY_DATABASE, unlike the database object, which is tied to "DB2ZOS".
        /// </summary>
        private static readonly Sql sql = new Sql(typeof(LorleFenSchemaObject), "LorleFenSchema", "Create the LORLEFEN schema", "CREATE SCHEMA LORLEFEN", Sql.ANY_DATABASE, "1.0");
        private static LorleFenSchemaObject instance;

        private LorleFenSchemaObject()
        {
        }

        public static LorleFenSchemaObject Instance
        {
            get
            {
                if (instance == null)
                    instance = new LorleFenSchemaObject();
                return instance;
            }
        }

        public DatabaseVersion Version
        {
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
            // Accepts every connection. The database object, by contrast, limits itself to
            // "DB2ZOS".
            return true;
        }

        /// <summary>1.0 when the connection lists a schema named LORLEFEN (any case), else null.</summary>
        public DatabaseVersion ExistingVersion(IConnection connection)
        {
            // Only a list-type SchemaTrl is searched; for any other type the schema counts as
            // absent and the result is null.
            ITrlList list = connection.SchemaTrl as ITrlList;
            if (list != null)
            {
                foreach (ITrl trl in list.GetTrls())
                {
                    if (string.Compare(trl.Name, "LORLEFEN", true) == 0)
                        return new DatabaseVersion(1, 0);
                }
            }
            return null;
        }

        public object GetCustomizationObject(IConnection connection)
        {
            return null;
        }

        /// <summary>
        /// Always produces the same single create statement, whatever customizationObject or
        /// existingVersion is passed.
        /// </summary>
        public ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection)
        {
            ScriptInfo info = new ScriptInfo();
            NotificationInfo notificationInfo = new NotificationInfo(ObjectActivity.Create, TrlScheme.CreateTrl(connection.SchemaTrl.Location + "/LORLEFEN", connection));
            notificationInfo.Append(sql.String(connection) + connection.StatementTerminator + "\n");
            info.NotificationInfo.Add(notificationInfo);
            return info;
        }
    }
}
