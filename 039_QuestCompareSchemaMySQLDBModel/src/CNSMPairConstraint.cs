/*
 * Pairs one constraint from each compared schema and builds MySQL ALTER TABLE scripts that add or
 * drop a primary key or foreign key. The builder's Direction decides which side is read. Each
 * script method calls InitBuilder first, then returns either an empty string or the builder's
 * BuiltScript. GetCompareStatus works out whether the pair is equal, one-sided or different and
 * caches the result. GetSyncMessages warns about a missing InnoDB constraint on an older server,
 * and DDL display is handed to Parent.
 */
using System;
using System.Collections;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;




namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Description of CNSMPairConstraint.
    /// </summary>
    public class CNSMPairConstraint : CNSMPairNode
    {
        #region Scripts

        public override string ScriptCreate(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

            var targetConstraint = (CNSMConstraint)GetTarget(scriptBuilder.Direction);

            // Primary keys are skipped only outside alter mode when SkipPrimariKeys is on.
            // Primary keys are scripted as a PRIMARY KEY; everything else as a FOREIGN KEY.
            if (targetConstraint == null ||
                (targetConstraint.ItemType == SQLObject.dbPrimaryKey
                 && scriptBuilder.GenerationMode != ScriptGenerationMode.scgmAlter
                 && RootManager.PlSettings.GetBoolean(PlOptionIdx.SkipPrimariKeys)))
                return string.Empty;


            // The database name is read two levels up. Outside alter mode it comes from the source
            // for the current Direction; in alter mode it comes from the source for the opposite
            // direction.
            var dbName = Parent.Parent.GetSource(scriptBuilder.GenerationMode != ScriptGenerationMode.scgmAlter ? scriptBuilder.Direction : !scriptBuilder.Direction).NameQuoted;
            var isPrimaryKey = targetConstraint.ItemType == SQLObject.dbPrimaryKey;
            // The primary-key format string has no {2} placeholder, so the constraint's name is
            // passed in but not used for primary keys.
            scriptBuilder.BlockAppend(string.Format(isPrimaryKey ? "ALTER TABLE {0}.{1} ADD PRIMARY KEY ( " : "ALTER TABLE {0}.{1} ADD CONSTRAINT {2}\r\n\tFOREIGN KEY ( ", dbName, targetConstraint.Parent.NameQuoted,
                                                      targetConstraint.NameQuoted));

            // Indexed columns are written comma-separated using their quoted names. An empty
            // column list leaves nothing between the parentheses.
            for (var i = 0; i < targetConstraint.IndexedColumns.Count; i++)
            {
                var strCol = (CNSMColumn)targetConstraint.IndexedColumns[i];

                if (i > 0)
                    scriptBuilder.BlockAppend(", ");

                scriptBuilder.BlockAppend(strCol.NameQuoted);
            }

            // A primary key is complete once its column list is closed. REFERENCES and the
            // referential actions are written only for foreign keys.
            if (isPrimaryKey)
            {
                scriptBuilder.BlockAppend(" )");
                scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
                return scriptBuilder.BuiltScript;
            }

            scriptBuilder.BlockAppend(" ) REFERENCES ");

            // The referenced table and its owner are wrapped in backticks here instead of using
            // NameQuoted. The owner prefix is written only when RefOwner is non-empty.
            if (!string.IsNullOrEmpty(targetConstraint.RefOwner))
                scriptBuilder.BlockAppend("`" + targetConstraint.RefOwner + "`" + ".`" + targetConstraint.RefName + "` ( ");
            else
                scriptBuilder.BlockAppend("`" + targetConstraint.RefName + "` ( ");

            // RefColumns holds plain strings, so each one is cast to string and wrapped in
            // backticks.
            for (var i = 0; i < targetConstraint.RefColumns.Count; i++)
            {
                var strtTabColumn = (string)targetConstraint.RefColumns[i];

                if (i > 0)
                    scriptBuilder.BlockAppend(", ");

                scriptBuilder.BlockAppend("`" + strtTabColumn + "`");
            }

            scriptBuilder.BlockAppend(" )");

            // A dbConstrActionNone action writes no clause. Any other action is written as its
            // enum member name, with each underscore turned into a space.
            if (targetConstraint.OnDelete != MySQLFKeyAction.dbConstrActionNone)
                scriptBuilder.BlockAppend(" ON DELETE " + targetConstraint.OnDelete.ToString().Replace('_', ' '));

            if (targetConstraint.OnUpdate != MySQLFKeyAction.dbConstrActionNone)
                scriptBuilder.BlockAppend(" ON UPDATE " + targetConstraint.OnUpdate.ToString().Replace('_', ' '));


            scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }


        public override string ScriptDrop(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

            var srcNode = (CNSMConstraint)GetSource(scriptBuilder.Direction);
            
            // Unlike ScriptCreate, this SkipPrimariKeys check does not depend on the generation
            // mode.
            if (srcNode == null ||
                (srcNode.ItemType == SQLObject.dbPrimaryKey && RootManager.PlSettings.GetBoolean(PlOptionIdx.SkipPrimariKeys)))
                return string.Empty;

            var dbName = Parent.Parent.GetSource(scriptBuilder.Direction).NameQuoted;
            // Dropping a primary key needs no constraint name, while dropping a foreign key names
            // it. The database name always comes from the source for the current Direction.
            scriptBuilder.BlockAppend(string.Format(srcNode.ItemType == SQLObject.dbPrimaryKey ? "ALTER TABLE {0}.{1} DROP PRIMARY KEY" : "ALTER TABLE {0}.{1} DROP FOREIGN KEY {2}", dbName, srcNode.Parent.NameQuoted,
                                                      srcNode.NameQuoted));

            scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }


        #endregion

        #region Properties

        #region Query

        public override SQLObject ItemType
        {
            get
            {
                // When only the target side exists, the type is taken from Target.
                if (Source == null)
                    return Target.ItemType;
                return Source.ItemType;
            }
        }

        public override string FullName
        {
            get
            {
                return Parent.FullName + "." + Name;
            }
            set
            {
                // property FullName impossible to set,
                // cause it doesn't contain information about location
            }
        }

        #endregion

        #endregion


        #region Methods.

        /// <summary>
        /// The status is computed once and cached in m_CompareStatus, with csUncknown meaning not
        /// yet computed. A missing Source gives csAddRightOnly, a missing Target gives
        /// csAddLeftOnly, and otherwise IsEqualTo decides.
        /// </summary>
        public override CompareStatus GetCompareStatus()
        {
            if (m_CompareStatus != CompareStatus.csUncknown)
                return m_CompareStatus;

            if (Source == null)
                return m_CompareStatus = CompareStatus.csAddRightOnly;

            if (Target == null)
                return m_CompareStatus = CompareStatus.csAddLeftOnly;

            var consLeft = (CNSMConstraint)Source;
            var consRight = (CNSMConstraint)Target;

            if (!consLeft.IsEqualTo(consRight))
                return m_CompareStatus = CompareStatus.csUnequal;

            return m_CompareStatus = CompareStatus.csEqual;
        }

        public override ArrayList GetSyncMessages(bool Direction)
        {
            // The returned list has at most one message and is empty when the condition below
            // fails.
            var syncMessages = new ArrayList();

            CNSMConstraint source = (CNSMConstraint)GetSource(Direction);
            var target = (CNSMConstraint)GetTarget(Direction);

            // When the target is missing, this reads source.Parent and assumes the source exists.
            // The version check compares with "4.0.13".
            if (target == null && ((CNSMTable)source.Parent).Engine.Name == "InnoDB" && GetSourceServerVersion(Direction).CompareTo("4.0.13") < 0)
            {
                // Example: with no target, an InnoDB parent table and a source server version of
                // "4.0.12", CompareTo returns a negative value and this message is added.
                syncMessages.Add(new CNSMSyncMessage(MySyncMsgId.cnsmsgidInvalidParentKey, "Constraint", source.NameQuoted));
            }

            return syncMessages;
        }

        #endregion

        /// <summary>
        /// The constraint has no DDL view of its own; the parent's DDL is shown instead.
        /// </summary>
        public override void ScriptsDDL(ICNSComparedDocs Docs)
        {
            Parent.ScriptsDDL(Docs);
        }
    }
}
