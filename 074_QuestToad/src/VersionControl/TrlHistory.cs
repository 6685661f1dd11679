/*
 * Relates one tree item's current database state to the version-control log entries recorded for
 * it. The constructor checks whether the object still exists in the database and, if it does,
 * hashes its recreate source with CRC32. FindLogVersions then takes the first log entry as the
 * target version and the first entry whose CrcAfter equals that hash as the database version.
 * IsTargetDrop, IsTargetCreate, IsTargetAlter and HasChanges classify the difference between those
 * two entries. The database object's histories are loaded once and cached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
    sealed class TrlHistory
    {
        private ITrl trl;
        private IDatabaseObject dbObject;
        private List<IDatabaseObjectHistory> histories;
        private List<LogEntry> logEntries;
        /// <summary>
        /// A value of 0 means no hash was taken: the item is a SQL script, has no source, or was
        /// dropped. Because a log entry with CrcAfter 0 marks a drop, a dropped object matches that
        /// entry as its database version.
        /// </summary>
        private uint currentCRC;

        private bool droppedFromDatabase;

        public TrlHistory(ITrl trl, IDatabaseObject dbObject, List<LogEntry> logEntries)
        {
            this.trl = trl;
            this.dbObject = dbObject;
            this.logEntries = logEntries;

            ITrlSource scriptableTrl = trl as ITrlSource;
            try
            {
                // SQL scripts skip the existence check, so droppedFromDatabase stays false and
                // currentCRC stays 0 for them.
                if (!(trl is SqlScript.SqlScriptTrl))
                {
                    IDataReader reader = null;
                    IDbConnection dbConn = ((Connection)trl.Connection).Db(ConnectionType.Object, false);
                    try
                    {
                        // An item whose parser type equals the schema item's parser type is a
                        // schema itself and switches to its own name; any other item switches to
                        // its parser's schema.
                        trl.Connection.ChangeSchema(dbConn, trl.Parser.Type == trl.Connection.SchemaTrl.Parser.Type ? trl.Name : trl.Parser.Schema);
                        reader = trl.Connection.Query(dbConn, String.Format(CommonSql.ObjectExists.String(trl.Connection), TrlScheme.ObjectName(trl)));
                        // Any returned row means the object exists.
                        if (reader.Read())
                        {
                            droppedFromDatabase = false;
                        }
                        else
                        {
                            droppedFromDatabase = true;
                        }
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        if (dbConn != null)
                        {
                            // The connection is rolled back in the finally block whether the query
                            // succeeded or threw.
                            trl.Connection.RollbackConnection(dbConn);
                        }
                    }
                    if (!droppedFromDatabase && scriptableTrl != null)
                    {
                        currentCRC = CRC32.GetCRC32(RepositoryManager.PrepTextForCRC(scriptableTrl.RecreateSource));
                    }
                }
            }
            catch (Exception )
            {
                // object dropped from database
                if (currentCRC == 0 && scriptableTrl != null)
                {
                    // Reached when the existence check throws. droppedFromDatabase keeps whatever
                    // had been set before the failure, false by default, and the source is hashed
                    // if no hash was taken yet.
                    currentCRC = CRC32.GetCRC32(RepositoryManager.PrepTextForCRC(scriptableTrl.RecreateSource));
                }
            }
            FindLogVersions();
        }

        public void FindLogVersions()
        {
            // Scripts and script folders get no target or database version here, so HasChanges
            // stays false for them unless those versions are set from outside.
            if (trl is SqlScript.SqlScriptTrl || trl is SqlScript.SqlScriptFolderTrl)
            {
                return;
            }

            bool matched = false;
            // Example, log newest first: r12 (crc A), r10 (crc B), r7 (crc A). With a current hash
            // of B, the target is r12 and the database version is r10, and IsTargetAlter is true
            // because 12 > 10. With a hash of A, both are r12 and HasChanges is false.
            foreach (LogEntry entry in logEntries)
            {              
                if (targetVersion == null)
                {
                    this.targetVersion = entry;
                }
                // matched makes the first, newest matching entry win even if older entries have
                // the same CRC.
                if (!matched && this.currentCRC == entry.CrcAfter)
                {
                    this.databaseVersion = entry;
                    matched = true;
                }
                if (targetVersion != null && matched)
                {
                    break;
                }
            }
        }

        public Trl.ITrl Trl
        {
            // Returns the handled object's item, not the item passed to the constructor.
            get { return this.dbObject.Trl; }
        }

        public List<IDatabaseObjectHistory> GetHistories()
        {
            if (histories == null)
            {
                // Loaded on the first call; later calls return the same cached list.
                histories = this.dbObject.GetHistory(-1);
            }
            return histories;
        }

        public LogEntry GetLogEntry(string revision)
        {
            foreach (LogEntry entry in this.logEntries)
            {
                if (entry.CreateRevision == revision)
                {
                    return entry;
                }
            }
            return null;
        }

        public bool DroppedFromDatabase
        {
            get { return droppedFromDatabase; }
            set 
            { 
                droppedFromDatabase = value;
                // Marking the object dropped zeroes the hash so it lines up with a drop entry.
                // Clearing the flag rehashes the current source before the versions are searched
                // again.
                if(droppedFromDatabase)
                {
                    currentCRC = 0;
                }
                else
                {
                    ITrlSource scriptableTrl = trl as ITrlSource;
                    if (scriptableTrl != null)
                    {
                        currentCRC = CRC32.GetCRC32(RepositoryManager.PrepTextForCRC(scriptableTrl.RecreateSource));
                    }
                }
                FindLogVersions();
            }
        }
    
        private LogEntry databaseVersion;

        public LogEntry DatabaseVersion
        {
            get { return databaseVersion; }
            set { databaseVersion = value; }
        }

        private LogEntry targetVersion;

        public LogEntry TargetVersion
        {
            get { return targetVersion; }
            set { targetVersion = value; }
        }

        public bool IsTargetDrop
        {
            // True when the target records a drop (CrcAfter 0) while the object still exists in
            // the database.
            get { return targetVersion != null && targetVersion.CrcAfter == 0 && !droppedFromDatabase; }
        }
        public bool IsTargetCreate
        {
            // True when the target has content and either no log entry matches the database, or
            // the two differ and the target is not newer.
            get { return targetVersion != null && targetVersion.CrcAfter != 0 && (databaseVersion == null || (databaseVersion != targetVersion && !IsTargetAlter)); }
        }

        public bool IsTargetAlter
        {
            get
            {
                // -1 remains for a null version, an empty revision or a non-numeric revision. A
                // non-numeric revision (such as a hash) falls back to the order of the log, whose
                // entries are newest first.
                int targetVersionInt = -1;
                int databaseVersionInt = -1;
                bool retVal = false;

                if (targetVersion != null && !string.IsNullOrEmpty(targetVersion.CreateRevision))
                {
                     if (!int.TryParse(targetVersion.CreateRevision,out targetVersionInt)) targetVersionInt = -1;
                }

                if (databaseVersion != null && !string.IsNullOrEmpty(databaseVersion.CreateRevision))
                {
                     if (!int.TryParse(databaseVersion.CreateRevision, out databaseVersionInt)) databaseVersionInt = -1;
                }

                if (targetVersionInt != -1 && databaseVersionInt != -1)
                {
                    // Both revisions are numeric, e.g. target "12" and database "10", so the
                    // comparison gives true.
                    retVal = targetVersionInt > databaseVersionInt;
                }
                else if (targetVersion != null && (targetVersion.CreateRevision!=null) &&
                    (databaseVersion != null && databaseVersion.CreateRevision!=null))
                {
                    // A lower index is a newer entry.
                    retVal = logEntries.IndexOf(targetVersion) < logEntries.IndexOf(databaseVersion);
                }
                // An alter is reported only when the target has content and differs from the
                // database version.
                if (targetVersion != null && targetVersion.CrcAfter != 0 && databaseVersion != null && databaseVersion != targetVersion)
                {
                    return retVal;
                }
                return false;
            }
        }

        public bool HasChanges
        {
            // Any target that is not the entry matching the database counts as a change, including
            // when no entry matched.
            get { return targetVersion != null && databaseVersion != targetVersion; }
        }

        internal string GetHistoryTimestamp(string revision)
        {
            if (histories == null)
            {
                this.GetHistories();
            }
            // Returns the timestamp text of the first history entry with that revision, or an
            // empty string when none matches.
            foreach (IDatabaseObjectHistory history in histories)
            {
                if (history.Revision == revision)
                {
                    return history.Timestamp.ToString();
                }
            }
            return String.Empty;
        }
    }
}
