/*
 * Groups the server-side debugger objects into one installable unit for MySQL 5.0.3 and later.
 * Each call to ChildObjects builds a fresh list of eleven singletons. ExistingVersion derives the
 * group's installed version from those children, so the group counts as installed only when every
 * child reports a version. GetScript turns that version into change notifications. It always
 * announces replacement of the schema list and of lorlefen's routines, and for an existing 1.0
 * group it adds statements that drop the old call-stack table and the questdebug routines.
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
    public class DebugObjects : IServerSideObject
    {
        /// <summary>
        /// Created on the first read of Instance; the constructor is private, so Instance is the
        /// only way to get the object.
        /// </summary>
        private static DebugObjects instance;

        public static DebugObjects Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DebugObjects();
                }
                return instance;
            }
        }

        private DebugObjects()
        {
        }

        #region IServerSideObject Members

        public DatabaseVersion Version
        {
            get { return new DatabaseVersion(2, 0); }
        }

        public List<IServerSideObject> ChildObjects
        {
            get
            {
                return new List<IServerSideObject>(new IServerSideObject[] {
                    DebugBreakpointsObject.Instance, 
                    DebugStepInfoObject.Instance, 
                    DebugTargetObject.Instance,
                    QuestDebugSchemaObject.Instance,
                    DebugDeleteObject.Instance,
                    DebugEnableObject.Instance,
                    DebugEnterObject.Instance,
                    DebugLeaveObject.Instance,
                    DebugSetObject.Instance,
                    DebugTraceObject.Instance,
                    DebugWaitObject.Instance});
            }
        }

        public IServerSideObject Superseeds
        {
            get { return null; }
        }

        /// <summary>
        /// The lorlefen schema object has to be in place before this group can be installed.
        /// </summary>
        public List<IServerSideObject> Dependencies(IConnection connection)
        {
            return new List<IServerSideObject>(new IServerSideObject[] { LorleFenSchemaObject.Instance });
        }

        public bool CanHandle(IConnection connection)
        {
            return connection.Type == "MySQL"
                && connection.Version >= new DatabaseVersion(5, 0, 3);
        }

        public DatabaseVersion ExistingVersion(IConnection connection)
        {
            // The result is the lowest child version, capped at 2.0; for example, children
            // reporting 2.0, 1.0 and 2.0 give 1.0.
            DatabaseVersion version = new DatabaseVersion(2, 0);
            foreach (IServerSideObject child in ChildObjects)
            {
                DatabaseVersion tempVersion = child.ExistingVersion(connection);
                if (tempVersion == null)
                {
                    // One missing child makes the whole group count as not installed, even if the
                    // other children report versions.
                    return null;
                }
                if (tempVersion < version)
                {
                    version = tempVersion;
                }
            }
            return version;
        }

        public object GetCustomizationObject(IConnection connection)
        {
            return null;
        }

        public ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection)
        {
            ScriptInfo info = new ScriptInfo();
            // origTrl is changed in place between notifications, so each BaseTrl is built right
            // after the Schema and Type it should carry have been set.
            TrlParser origTrl = new TrlParser(connection.SchemaTrl);
            // The first notification refreshes the connection's schema list itself.
            info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.Replace, null, new BaseTrl(origTrl)));
            // Procedures and functions in lorlefen, and later its tables, are announced as
            // replaced so views of them refresh.
            origTrl.Schema = "lorlefen";
            origTrl.Type = "STOREDPROC";
            info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.Replace, null, new BaseTrl(origTrl)));
            origTrl.Type = "FUNCTION";
            info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.Replace, null, new BaseTrl(origTrl)));
            // A 1.0 installation is upgraded by dropping lorlefen.DEBUGCALLSTACK and every routine
            // listed under questdebug. This runs only when the existing group version is exactly
            // 1.0.
            if (ExistingVersion(connection) == new DatabaseVersion(1, 0))
            {
                // The schema is still lorlefen at this point, so the table notification carries
                // the DROP TABLE for lorlefen.DEBUGCALLSTACK.
                origTrl.Type = "TABLE";
                NotificationInfo ndrop = new NotificationInfo(ObjectActivity.Replace, null, new BaseTrl(origTrl));
                ndrop.Statement.AppendFormat("DROP TABLE lorlefen.DEBUGCALLSTACK;\n");
                info.NotificationInfo.Add(ndrop);
                origTrl.Schema = "questdebug";
                origTrl.Type = "STOREDPROC";
                // The questdebug procedure folder is resolved to a list node so that each existing
                // procedure is enumerated and dropped by its object name, one statement per line.
                ITrl replaceTrl = TrlScheme.CreateTrl(origTrl.Trl, connection);
                ITrlList list = replaceTrl as ITrlList;
                ndrop = new NotificationInfo(ObjectActivity.Replace, null, replaceTrl);
                foreach (ITrl trl in list.GetTrls())
                {
                    ndrop.Statement.AppendFormat("DROP PROCEDURE {0};\n", TrlScheme.ObjectName(trl));
                }
                info.NotificationInfo.Add(ndrop);
                // The same pass runs for questdebug functions and goes into a separate
                // notification after the procedures.
                origTrl.Type = "FUNCTION";
                replaceTrl = TrlScheme.CreateTrl(origTrl.Trl, connection);
                list = replaceTrl as ITrlList;
                ndrop = new NotificationInfo(ObjectActivity.Replace, null, replaceTrl);
                foreach (ITrl trl in list.GetTrls())
                {
                    ndrop.Statement.AppendFormat("DROP FUNCTION {0};\n", TrlScheme.ObjectName(trl));
                }
                info.NotificationInfo.Add(ndrop);
            }
            else
            {
                // Any version other than exactly 1.0, including null when a child is missing, only
                // announces the lorlefen table folder as replaced.
                origTrl.Type = "TABLE";
                info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.Replace, null, new BaseTrl(origTrl)));
            }
            return info;
        }

        #endregion
    }
}
