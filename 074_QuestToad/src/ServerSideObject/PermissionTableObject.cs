/*
 * Describes a database table for server-side installation: its version, its dependencies, whether
 * it already exists, and the script that creates it and grants privileges on it. The constructors
 * store an Sql object, a schema and an object name. CanHandle probes whether the Sql object yields
 * text for a connection, and ExistingVersion checks the catalog through the Trl tree. GetScript
 * joins the Sql text, a statement terminator and the permission script from the object that
 * GetCustomizationObject builds. Subclasses override the virtual members to change the object
 * type, version or dependencies.
 */
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Collections.Generic;

namespace Quest.Toad.ServerSideObject
{
    public class PermissionTableObject : IServerSideObject
    {
        private Sql sql;
        private string schema;
        private string databaseObject;

        protected PermissionTableObject(Sql sql, string schema, string databaseObject)
        {
            this.sql = sql;
            this.schema = schema;
            this.databaseObject = databaseObject;
        }

        protected PermissionTableObject(Sql sql, string databaseObject)
        {
            this.sql = sql;
            // Without a schema argument the object is placed in the fixed LORLEFEN schema.
            this.schema = "LORLEFEN";
            this.databaseObject = databaseObject;
        }

        public virtual DatabaseVersion Version
        {
            // Reports 1.0 unless overridden. ExistingVersion also reports 1.0 for any object that
            // exists, so an existing table matches this version.
            get { return new DatabaseVersion(1, 0); }

        }

        public List<IServerSideObject> ChildObjects
        {
            // Null rather than an empty list: this object has no child objects.
            get { return null; }
        }

        public virtual IServerSideObject Superseeds
        {
            get { return null; }
        }

        /// <summary>
        /// Used as the type segment when ObjectExists looks the object up and when GetScript builds
        /// its notification Trl.
        /// </summary>
        protected virtual string ObjectType { get { return "TABLE"; } }

        protected Sql Sql
        {
            get { return sql; }
        }

        protected string Schema
        {
            get { return schema; }
        }

        protected string DatabaseObject
        {
            get { return databaseObject; }
        }

        public virtual List<IServerSideObject> Dependencies(IConnection connection)
        {
            List<IServerSideObject> ret = new List<IServerSideObject>();
            // A DB2 z/OS connection depends on LorleFenDatabaseObject. Every other connection
            // type, and a null connection, depends on LorleFenSchemaObject.
            if (connection == null || connection.Type != "DB2ZOS")
                ret.Add(LorleFenSchemaObject.Instance);
            else
                ret.Add(LorleFenDatabaseObject.Instance);
            return ret;
        }

        public virtual bool CanHandle(IConnection connection)
        {
            try
            {
                // A null connection skips the probe and counts as handled.
                if (connection != null)
                    sql.String(connection); // Just to find out whether the series of strings in the Sql object is sufficient for this database type.
                return true;
            }
            catch (System.IndexOutOfRangeException)
            {
                // Only IndexOutOfRangeException means the connection type is unsupported; any
                // other exception reaches the caller.
                return false;
            }
        }

        /// <summary>
        /// Walks the connection's schema Trl list and matches the schema name, then the object
        /// name, ignoring case. The object list is read from a Trl location built from the type Trl
        /// location, the object type and the encoded schema name. Any exception, including a null
        /// connection, is swallowed and reported as false. A schema Trl that is not a list also
        /// gives false.
        /// </summary>
        public static bool ObjectExists(IConnection connection, string type, string schema, string name)
        {
            try
            {
                ITrlList schemaList = connection.SchemaTrl as ITrlList;
                if (schemaList != null)
                {
                    foreach (ITrl schemaTrl in schemaList.GetTrls())
                    {
                        if (string.Compare(schemaTrl.Name, schema, true) == 0)
                        {
                            ITrlList objectTypeList = TrlScheme.CreateTrl(connection.TypeTrl.Location + type + "/" + TrlParser.Encode(schemaTrl.Name)) as ITrlList;
                            if (objectTypeList != null)
                            {
                                foreach (ITrl objectTrl in objectTypeList.GetTrls())
                                {
                                    if (string.Compare(objectTrl.Name, name, true) == 0)
                                    {
                                        ITrlImages images = objectTrl as ITrlImages;
                                        // A name match whose image index is 394 is not counted as
                                        // existing; a match with no image info is counted.
                                        if (images == null || images.ImageIndex != 394)
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;

        }
        public virtual DatabaseVersion ExistingVersion(IConnection connection)
        {
            // Only existence is checked: any existing object reports 1.0, and a missing one gives
            // null.
            if (ObjectExists(connection, ObjectType, schema, databaseObject))
                return new DatabaseVersion(1, 0);
            return null;
        }

        public virtual object GetCustomizationObject(IConnection connection)
        {
            // The control gets the connection's table manipulation privileges and the
            // schema-qualified name, with both parts quoted by the connection's scheme.
            return new PermissionControl(connection, CommonSql.TableManipulationPrivileges.String(connection), connection.Scheme.Quote(connection, schema, true) + "." + connection.Scheme.Quote(connection, databaseObject, true), false);
        }

        public virtual ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection)
        {
            // A customization object of another type makes this cast throw; null passes and only
            // skips the grant script.
            PermissionControl control = (PermissionControl)customizationObject;

            ScriptInfo scriptInfo = new ScriptInfo();
            // Trimmed so the terminator check below sees the real last characters. An empty script
            // yields a ScriptInfo with no notifications.
            string script = sql.String(connection).Trim();
            if (!string.IsNullOrEmpty(script))
            {
                NotificationInfo notificationInfo = new NotificationInfo(ObjectActivity.None, TrlScheme.CreateTrl(ObjectType, schema, databaseObject, connection));
                notificationInfo.Append(script);
                // Added only when the connection defines a terminator and the script lacks it,
                // e.g. with ";" the text "CREATE TABLE T (A INT)" gets ";" but "CREATE TABLE T (A
                // INT);" does not.
                if (!string.IsNullOrEmpty(connection.StatementTerminator) && !script.EndsWith(connection.StatementTerminator))
                    notificationInfo.Append(connection.StatementTerminator);
                // The newline separates the create statement from the permission script appended
                // after it.
                notificationInfo.Append("\n");
                if (control != null)
                {
                    notificationInfo.Append(control.GetScript());
                }
                scriptInfo.NotificationInfo.Add(notificationInfo);
            }
            return scriptInfo;
        }

    }
}
