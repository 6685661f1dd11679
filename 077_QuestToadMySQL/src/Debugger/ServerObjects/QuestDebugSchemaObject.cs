/*
 * Represents the questdebug database as a leaf member of the debugger group: it has no children,
 * depends on DebugObjects, and installs at version 2.0. Its presence is detected by name among the
 * connection's schemas. Its script is a single CREATE DATABASE statement wrapped in a create
 * notification for the new schema node.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.MySQL;


namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
    public sealed class QuestDebugSchemaObject : IServerSideObject
    {
        private static QuestDebugSchemaObject instance;

        public static QuestDebugSchemaObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuestDebugSchemaObject();
                }
                return instance;
            }
        }

        private QuestDebugSchemaObject()
        {
        }

        public static void Init()
        {
            sql.Add("CREATE DATABASE questdebug", "MySQL", "2.0");
        }

        #region IServerSideObject implementation

        public List<IServerSideObject> Dependencies(IConnection connection)
        {
            // DebugObjects also lists this object among its children, so the two refer to each
            // other.
            return new List<IServerSideObject>(new IServerSideObject[] { DebugObjects.Instance });
        }

        public DatabaseVersion Version
        {
            get { return new DatabaseVersion(2, 0); }
        }

        public List<IServerSideObject> ChildObjects
        {
            get { return null; }
        }

        public IServerSideObject Superseeds
        {
            get { return null; }
        }

        public bool CanHandle(IConnection connection)
        {
            return connection.Type == "MySQL"
                && connection.Version >= new DatabaseVersion(5, 0, 3);
        }

        static Sql sql = new Sql(typeof(QuestDebugSchemaObject), "QuestDebugDatabase",
            "Create quest debug database");

        /// <summary>
        /// Any schema whose name equals questdebug, ignoring case, counts as version 2.0. No match,
        /// or a schema node that is not a list, gives null.
        /// </summary>
        public DatabaseVersion ExistingVersion(IConnection connection)
        {
            ITrlList list = connection.SchemaTrl as ITrlList;
            if (list != null)
            {
                foreach (ITrl trl in list.GetTrls())
                {
                    if (string.Compare(trl.Name, "questdebug", true) == 0)
                    {
                        return new DatabaseVersion(2, 0);
                    }
                }
            }
            return null;
        }

        public object GetCustomizationObject(IConnection connection)
        {
            return null;
        }

        public ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection)
        {
            ScriptInfo info = new ScriptInfo();
            NotificationInfo notificationInfo = new NotificationInfo(ObjectActivity.Create,
                TrlScheme.CreateTrl(connection.SchemaTrl.Location + "/questdebug", connection));
            // The statement text for this connection is followed by its terminator and a newline
            // so it can be joined with other script parts.
            notificationInfo.Append(sql.String(connection) + connection.StatementTerminator + "\n");
            info.NotificationInfo.Add(notificationInfo);
            return info;
        }

        #endregion
    }
}
