/*
 * Pairs one MySQL table from the source and target schemas and produces what the comparison needs
 * for it: a cached compare status, DDL text split into keyed blocks for side-by-side display,
 * CREATE, DROP and ALTER scripts, and sync warnings. OnCreated makes the child pair collections
 * and Fill pairs their members by name; when the ignore-names settings are on, Indexes and
 * KeysForeign instead return collections that FillWithNoNames builds on first use by structural
 * equality. ScriptCreateTable writes CREATE TABLE into a builder under string keys, and ScriptsDDL
 * reads the same keys back from two builders to line up both sides. Since RecreateNeedToAlter
 * returns true in this class, ScriptAlter takes the path that rebuilds the table through a
 * temporary copy.
 */
using System;
using System.Collections;

using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Summary description for CNSMPairTable.
    /// </summary>
    public class CNSMPairTable : CNSMPairSchemaNode, IDCPairTable
    {
        #region implemented abstract members
        /// <summary>
        /// Column pairs matched by name in Fill; ScriptsDDL and GetCoincidentColumns look column
        /// pairs up here by column name.
        /// </summary>
        public ICNSPairTreeCollection Columns
        {
            get { return m_icnsopaircolColumns; }
        }

        /// <summary>
        /// The setting is read on every access, so turning it on or off switches between the two
        /// collections without rebuilding either; once built, the no-name collection is kept.
        /// </summary>
        public ICNSPairTreeCollection Indexes
        {
            get
            {
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IndexesIgnoreNames))
                {
                    // FillWithNoNames builds both no-name collections, indexes and foreign keys,
                    // in one call, so this also readies KeysForeign.
                    if (m_icnsopaircolIndexesNoNames == null)
                        FillWithNoNames();
                    return m_icnsopaircolIndexesNoNames;
                }

                return m_icnsopaircolIndexes;
            }
        }

        public ICNSPairTreeCollection KeysForeign
        {
            get
            {
                // Same switch as Indexes, driven by ConstraintsIgnoreNames and sharing the same
                // lazy build.
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.ConstraintsIgnoreNames))
                {
                    if (m_icnsopaircolKeysForeignNoNames == null)
                        FillWithNoNames();
                    return m_icnsopaircolKeysForeignNoNames;
                }

                return m_icnsopaircolKeysForeign;
            }
        }

        /// <summary>
        /// Foreign keys that point at this table, shown under the "References" branch made in
        /// OnCreated.
        /// </summary>
        public ICNSPairTreeCollection FKeysFrom
        {
            get { return m_icnsopaircolFKeysFrom; }
        }

        /// <summary>
        /// Builds the aligned side-by-side DDL view in Docs. The table is rendered twice in
        /// AfterSync mode, once per direction, into separate block maps; matching keys are then
        /// walked in a fixed order (header, columns, indexes, table options, region end, foreign
        /// keys, permissions) and each pair of texts is appended with equality state flags. A null
        /// Docs returns without output.
        /// </summary>
        public override void ScriptsDDL(ICNSComparedDocs Docs)
        {
            if (Docs == null)
                return;

            // create ddl script builders
            IScriptBuilder sb_s = (IScriptBuilder)new ScriptBuilder();
            // AfterSync makes ScriptCreateTable take every table option from the table GetTarget
            // returns for that builder's direction, so each side shows its own settings and never
            // borrows the other's.
            sb_s.GenerationMode = ScriptGenerationMode.AfterSync;
            // ScriptCreateTable stores each piece of DDL in this map under a string key; the
            // pieces are read back below by key through IDictionary.
            sb_s.Blocks = new CNSOffsetBlocks();
            if (Source != null)
            {
                // Rendered only when a source table exists; otherwise the map stays empty and the
                // code treats each lookup on this side as null.
                sb_s.Direction = false;
                this.ScriptCreateTable(sb_s, (string)null);
            }

            ICNSOffsetBlocks blocks_s = sb_s.Blocks;

            IScriptBuilder sb_t = (IScriptBuilder)new ScriptBuilder();
            sb_t.GenerationMode = ScriptGenerationMode.AfterSync;
            sb_t.Blocks = new CNSOffsetBlocks();
            if (Target != null)
            {
                sb_t.Direction = true;
                this.ScriptCreateTable(sb_t, (string)null);
            }

            ICNSOffsetBlocks blocks_t = sb_t.Blocks;

            // Only the two block maps are needed from here on.
            sb_s = sb_t = null;

            // Paired with EndUpdate at the end of the method, reached on every path that doesn't
            // throw.
            Docs.BeginUpdate();

            string sLines_s, sLines_t;

            // region (title)
            string strRegionSignature = Settings.GetResString("DDL_Region_Table");

            // Block "0" holds the CREATE TABLE header. Its key is the signature plus "0", while
            // the table options below use the signature plus 1 to 16 from the TabOpt values, so
            // the keys never collide.
            sLines_s = (string)((IDictionary)blocks_s)["0"];
            sLines_t = (string)((IDictionary)blocks_t)["0"];
            // Both texts go by ref so BlockLevel can rewrite them before AppendBlocks stores them.
            BlockLevel(ref sLines_s, ref sLines_t);
            ICNSOffsetBlock_States state = ICNSOffsetBlock_States.blkIdleRequired;
            Docs.AppendBlocks(ref sLines_s, ref sLines_t, strRegionSignature + 0, state, state, strRegionSignature);

            //get max number of columns
            int i = 0;
            // i and j always advance together, so each step compares column position i on both
            // sides.
            int j = 0;

            // columns
            while (true)
            {
                // The loop ends once neither side has a block "c<i>", so it runs as many times as
                // the longer side has columns; with 3 source and 5 target columns, the last two
                // steps have only target text and the source side is flagged blkEmpty.
                sLines_s = (string)((IDictionary)blocks_s)["c" + i];
                sLines_t = (string)((IDictionary)blocks_t)["c" + j];
                if (sLines_s == null && sLines_t == null)
                    break;
                else
                {
                    //get pair columns to get their comparition statuses
                    CNSMColumn asColumn = null, asColumnPair = null;

                    if (sLines_s != null)
                        asColumn = (CNSMColumn)((ICNSNamedItem)Source).GetOwnerCollection()[(int)((CNSMTable)Source).ColumnsRightSequence[i]];

                    ICNSPairNode sPairNode = asColumn == null ? null : (ICNSPairNode)Columns[asColumn.Name];
                    // Missing text maps to OnlyTarget, which the switch turns into blkEmpty; with
                    // text, only an Equal pair gives blkEqual and any other pair status gives
                    // blkNotEqual.
                    CompareStatus status_s = sLines_s == null ? CompareStatus.OnlyTarget :
                        sPairNode.GetCompareStatus() == CompareStatus.Equal ? CompareStatus.Equal : CompareStatus.NotEqual;

                    // blkIdleRequired is the base flag for every column block; exactly one of
                    // blkEqual, blkNotEqual or blkEmpty is OR-ed onto it.
                    ICNSOffsetBlock_States state_s = ICNSOffsetBlock_States.blkIdleRequired;
                    switch (status_s)
                    {
                        case CompareStatus.Equal:
                            state_s |= ICNSOffsetBlock_States.blkEqual;
                            break;
                        case CompareStatus.NotEqual:
                            state_s |= ICNSOffsetBlock_States.blkNotEqual;
                            break;
                        default:
                            state_s |= ICNSOffsetBlock_States.blkEmpty;
                            break;
                    }

                    // The target pair is looked up by the target column's name, so a column
                    // present on both sides under one name yields the same pair and both sides get
                    // the same flag.
                    if (sLines_t != null)
                        asColumnPair = (CNSMColumn)((ICNSNamedItem)Target).GetOwnerCollection()[(int)((CNSMTable)Target).ColumnsRightSequence[j]];
                    ICNSPairNode sPairNodeCollumn = asColumnPair == null ? null : (ICNSPairNode)Columns[asColumnPair.Name];
                    // As on the source side, missing target text also maps to OnlyTarget and so to
                    // blkEmpty.
                    CompareStatus status_t = sLines_t == null ? CompareStatus.OnlyTarget :
                        sPairNodeCollumn.GetCompareStatus() == CompareStatus.Equal ? CompareStatus.Equal : CompareStatus.NotEqual;

                    ICNSOffsetBlock_States state_t = ICNSOffsetBlock_States.blkIdleRequired;
                    switch (status_t)
                    {
                        case CompareStatus.Equal:
                            state_t |= ICNSOffsetBlock_States.blkEqual;
                            break;
                        case CompareStatus.NotEqual:
                            state_t |= ICNSOffsetBlock_States.blkNotEqual;
                            break;
                        default:
                            state_t |= ICNSOffsetBlock_States.blkEmpty;
                            break;
                    }

                    BlockLevel(ref sLines_s, ref sLines_t);
                    // Since i equals j, the third column gets the key "c_2_2".
                    Docs.AppendBlocks(ref sLines_s, ref sLines_t, "c_" + i + "_" + j,
                        state_s, state_t, strRegionSignature);
                }

                i++;
                j++;
            }

            // indexes
            if (Indexes.Count > 0)
            {
                // Index pairs write their own blocks through CNSMPairIndex.ScriptsDDL; they are
                // flagged equal with equality optional, plus blkIdleRequestOptional when index
                // names are ignored.
                state = (ICNSOffsetBlock_States.blkEqual | ICNSOffsetBlock_States.blkEqualityOptional);
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IndexesIgnoreNames))
                    state |= ICNSOffsetBlock_States.blkIdleRequestOptional;

                // Walks whichever collection Indexes returns, so with IndexesIgnoreNames the
                // structural pairs from FillWithNoNames are shown.
                foreach (CNSMPairIndex spair in Indexes)
                {
                    spair.ScriptsDDL(Docs, state);
                    // The flags are rebuilt to the same value before the next pair.
                    state = (ICNSOffsetBlock_States.blkEqual | ICNSOffsetBlock_States.blkEqualityOptional);
                    if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IndexesIgnoreNames))
                        state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
                }
            }

            // table options
            for (int n = (int)TabOpt.OptBegin; n <= (int)TabOpt.EndBlock; ++n)
            {
                // Walks TabOpt from OptBegin (1) to EndBlock (16) by integer value, using each
                // enum name as the block key. Only options that ScriptCreateTable wrote on at
                // least one side produce a block; OptBegin holds the closing parenthesis and
                // EndBlock the statement terminator.
                sLines_s = (string)((IDictionary)blocks_s)[((TabOpt)n).ToString()];
                sLines_t = (string)((IDictionary)blocks_t)[((TabOpt)n).ToString()];
                if (sLines_s != null || sLines_t != null)
                {
                    // Texts that differ, or a text on one side only, make the block unequal.
                    if (sLines_s == sLines_t)
                        state = ICNSOffsetBlock_States.blkEqual;
                    else if ((sLines_s == null) ^ (sLines_t == null))
                        state = ICNSOffsetBlock_States.blkNotEqual;
                    else
                        state = ICNSOffsetBlock_States.blkNotEqual;

                    // Leveling runs after the equality test, so the state reflects the texts as
                    // ScriptCreateTable wrote them.
                    BlockLevel(ref sLines_s, ref sLines_t);
                    state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
                    // IsTabOptionIgnored maps each option to its Keep or Ignore setting;
                    // InsertMethod, UnionExt, OptBegin and EndBlock are never marked optional.
                    if (IsTabOptionIgnored((TabOpt)n))
                        state |= ICNSOffsetBlock_States.blkEqualityOptional; // force the block to be considered equal

                    // Key is the signature plus the option's number; Engine (2) gives the
                    // signature plus "2", AutoIncrement the signature plus "3".
                    Docs.AppendBlocks(ref sLines_s, ref sLines_t, strRegionSignature + n, state, state, strRegionSignature);
                }
            }

            // Closes the table region after the options; foreign keys and permissions follow as
            // dependent blocks with their own region end.
            BlockEndRegion(Docs);

            // foreign keys
            if (KeysForeign.Count > 0)
            {
                // Foreign keys are dependent blocks; blkIdleRequestOptional is added when
                // ConstraintsIgnoreNames is set.
                state = (ICNSOffsetBlock_States.blkDependent | ICNSOffsetBlock_States.blkEqualityOptional);
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.ConstraintsIgnoreNames))
                    state |= ICNSOffsetBlock_States.blkIdleRequestOptional;

                foreach (CNSMPairConstraint spair in KeysForeign)
                {
                    spair.ScriptsDDL(Docs, state);
                    state = (ICNSOffsetBlock_States.blkDependent | ICNSOffsetBlock_States.blkEqualityOptional);
                    if (RootManager.PlSettings.GetBoolean(PlOptionIdx.ConstraintsIgnoreNames))
                        state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
                }

                // This region end is written only when at least one foreign key was shown.
                BlockEndRegion(Docs);
            }

            // permissions
            bool bCreateParentEndRegion = false;
            // Table permissions and the permissions of every column pair share the same dependent
            // flags, with blkIdleRequestOptional added under PermissionsIgnoreID.
            state = (ICNSOffsetBlock_States.blkDependent | ICNSOffsetBlock_States.blkEqualityOptional); // dependent blocks
            if (RootManager.PlSettings.GetBoolean(PlOptionIdx.PermissionsIgnoreID))
                state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
            // on table level
            foreach (CNSMPairPermission spairPermission in Permissions)
            {
                spairPermission.ScriptsDDL(Docs, state);
                state = (ICNSOffsetBlock_States.blkDependent | ICNSOffsetBlock_States.blkEqualityOptional);
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.PermissionsIgnoreID))
                    state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
                // Set only when some permission block was appended, so the closing region end is
                // written only then.
                bCreateParentEndRegion = true;
            }
            // on column level
            foreach (CNSMPairColumn spairColumn in Columns)
            {
                foreach (CNSMPairPermission spairPermission in spairColumn.Permissions)
                {
                    spairPermission.ScriptsDDL(Docs, state);
                    state = (ICNSOffsetBlock_States.blkDependent | ICNSOffsetBlock_States.blkEqualityOptional);
                    if (RootManager.PlSettings.GetBoolean(PlOptionIdx.PermissionsIgnoreID))
                        state |= ICNSOffsetBlock_States.blkIdleRequestOptional;
                    bCreateParentEndRegion = true;
                }
            }

            if (bCreateParentEndRegion)
                BlockEndRegion(Docs);

            // Closes the batch opened by BeginUpdate.
            Docs.EndUpdate();
        }

        /// <summary>
        /// Returns the full CREATE script for the target-side table of the builder's direction, or
        /// an empty string when that side has no table. In every mode but AfterSync it also adds
        /// foreign keys (except in OnlyCreateTable mode) and table and column permissions, each
        /// scripted by its own pair in AfterSync build mode, then sets Complete before reading
        /// BuiltScript.
        /// </summary>
        public override string ScriptCreate(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();
            CNSMTable tbl = (CNSMTable)GetTarget(scriptBuilder.Direction);
            if (tbl == null)
                return string.Empty;

            ScriptCreateTable(scriptBuilder, null);
            scriptBuilder.BuildMode = ScriptBuildMode.AfterSync;
            if (scriptBuilder.GenerationMode != ScriptGenerationMode.AfterSync)
            {
                // OnlyCreateTable leaves out foreign keys but still scripts permissions.
                if (scriptBuilder.GenerationMode != ScriptGenerationMode.OnlyCreateTable)
                    foreach (CNSMPairConstraint pairKeyForeign in KeysForeign)
                        pairKeyForeign.ScriptCreate(scriptBuilder);

                foreach (CNSMPairPermission sPairPermission in Permissions)
                    sPairPermission.ScriptCreate(scriptBuilder);

                foreach (CNSMPairColumn sPairCol in Columns)
                    foreach (CNSMPairPermission sPairPermission in sPairCol.Permissions)
                        sPairPermission.ScriptCreate(scriptBuilder);
            }
            scriptBuilder.BuildMode = ScriptBuildMode.Complete;

            return scriptBuilder.BuiltScript;
        }

        /// <summary>
        /// Appends DROP TABLE for the source-side table of the builder's direction, qualified by
        /// the parent database's quoted name for that direction, then the block terminator. Returns
        /// an empty string when that side has no table. ScriptAlter calls it mid-script to drop the
        /// old table before the rename.
        /// </summary>
        public override string ScriptDrop(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();
            CNSMTable sqlTable = (CNSMTable)GetSource(scriptBuilder.Direction);
            if (sqlTable == null)
                return string.Empty;

            string database_name = Parent.GetSource(scriptBuilder.Direction).NameQuoted;
            scriptBuilder.BlockAppend(string.Format("DROP TABLE {0}.{1}",
                    database_name, sqlTable.NameQuoted));
            scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }

        /// <summary>
        /// Returns an empty string when either side is missing. On the recreate path it builds a
        /// temporary table from the target-side definition, copies the shared columns into it,
        /// drops the old table, renames the copy and scripts foreign keys and permissions. On the
        /// other path, indexes, foreign keys and permissions are altered in place.
        /// </summary>
        public override string ScriptAlter(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();
            if (Source == null || Target == null)
                return string.Empty;

            CNSMTable sqlTableSource = (CNSMTable)GetSource(scriptBuilder.Direction);
            CNSMTable sqlTableTarget = (CNSMTable)GetTarget(scriptBuilder.Direction);

            // table name
            string database_name = Parent.GetSource(scriptBuilder.Direction).NameQuoted;

            if (RecreateNeedToAlter(scriptBuilder.Direction))
            {
                string strColumns = string.Empty;
                // Only columns present on both sides are copied, named by each pair's source
                // column; columns a, b plus a new c give the list "a, b" once the trailing
                // separator is trimmed.
                foreach (CNSMPairColumn sPairColumn in Columns)
                {
                    if (sPairColumn.Source != null && sPairColumn.Target != null)
                        strColumns += ((CNSMColumn)sPairColumn.Source).NameQuoted + ", ";
                }
                // TrimEnd treats ", " as a set of characters and strips every trailing comma and
                // space.
                strColumns = strColumns.TrimEnd(", ".ToCharArray());
                // With no shared column there is nothing to copy, so the base class's ALTER
                // handles the table.
                if (strColumns.Length > 0)
                {
                    // The temp name comes from the target table name and is already quoted, as
                    // ScriptCreateTable's second parameter expects.
                    string strTempTable = ScriptGetTableTempName(sqlTableTarget.Name);
                    scriptBuilder.BuildMode = ScriptBuildMode.AfterSync;
                    // ScriptCreateTable first writes DROP TABLE IF EXISTS for the temp name, so a
                    // temp table left by an earlier run does not stop the script.
                    ScriptCreateTable(scriptBuilder, strTempTable);

                    string[] asplate_vars = new string[] {
                        database_name,
                        strTempTable,
                        strColumns,
                        ((CNSMTable)sqlTableTarget).NameQuoted
                    };

                    // The list {2} serves as both the INSERT column list and the SELECT list, so
                    // data moves column by column by name; rows are read from the table named
                    // after the target-side table in the same database.
                    scriptBuilder.BlockAppend(string.Format("INSERT INTO {0}.{1}\r\n" +
                        "( {2} )\r\n" +
                        "SELECT\r\n" +
                        "{2}\r\n" +
                        "FROM {0}.{3}",
                        asplate_vars));
                    scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

                    // The old table is dropped before the rename so the temp table can take its
                    // name.
                    ScriptDrop(scriptBuilder);

                    // Renames the temp table to the target-side table's quoted name, completing
                    // the swap.
                    scriptBuilder.BlockAppend(string.Format("ALTER TABLE {0} RENAME {1}",
                            database_name + "." + strTempTable,
                            ((CNSMTable)sqlTableTarget).NameQuoted));
                    scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

                    // Foreign keys are skipped in OnlyCreateTable mode; table and column
                    // permissions are always scripted afterwards.
                    if (scriptBuilder.GenerationMode != ScriptGenerationMode.OnlyCreateTable)
                        foreach (CNSMPairConstraint pairKeyForeign in KeysForeign)
                            pairKeyForeign.ScriptCreate(scriptBuilder);

                    foreach (CNSMPairPermission sPairPermission in Permissions)
                        sPairPermission.ScriptCreate(scriptBuilder);
                    foreach (CNSMPairColumn sPairCol in Columns)
                        foreach (CNSMPairPermission sPairPermission in sPairCol.Permissions)
                            sPairPermission.ScriptCreate(scriptBuilder);

                    scriptBuilder.BuildMode = ScriptBuildMode.Complete;
                }
                else
                    return base.ScriptAlter(scriptBuilder); // can't do much in this situation

            }
            else
            {
                // In-place path: each index, foreign key and permission pair scripts its own ALTER
                // in AfterSync build mode.
                scriptBuilder.BuildMode = ScriptBuildMode.AfterSync;
                foreach (CNSMPairIndex pairIndex in Indexes)
                    pairIndex.ScriptAlter(scriptBuilder);

                if (scriptBuilder.GenerationMode != ScriptGenerationMode.OnlyCreateTable)
                    foreach (CNSMPairConstraint sPairKeyFrg in KeysForeign)
                        sPairKeyFrg.ScriptAlter(scriptBuilder);

                foreach (CNSMPairPermission sPairPermission in Permissions)
                    sPairPermission.ScriptAlter(scriptBuilder);
                foreach (CNSMPairColumn sPairCol in Columns)
                    foreach (CNSMPairPermission sPairPermission in sPairCol.Permissions)
                        sPairPermission.ScriptAlter(scriptBuilder);

                scriptBuilder.BuildMode = ScriptBuildMode.Complete;
            }

            return scriptBuilder.BuiltScript;
        }

        #endregion // implemented abstract members
        #region villains

        /// <summary>
        /// Writes one CREATE TABLE statement into keyed blocks: "0" for the header, "c&lt;i&gt;"
        /// per column, "i&lt;j&gt;" per index, then one block per table option named after TabOpt,
        /// ending with EndBlock. ScriptsDDL reads these keys back, so renaming one breaks the
        /// aligned view. A non-null TempTableNameQuoted replaces the table name and adds a DROP
        /// TABLE IF EXISTS in front. Returns an empty string when the target side has no table.
        /// </summary>
        private string ScriptCreateTable(IScriptBuilder scriptBuilder, string TempTableNameQuoted)
        {
            scriptBuilder.InitBuilder();
            bool bSyncing = (scriptBuilder.GenerationMode == ScriptGenerationMode.AfterSync);
            CNSMTable tblTgt = (CNSMTable)GetTarget(scriptBuilder.Direction);
            if (tblTgt == null)
                return string.Empty;

            CNSMTable tblSrc = (CNSMTable)GetSource(scriptBuilder.Direction);
            // Source-side settings may replace target-side ones only outside AfterSync and only
            // when a source table exists; each option below also checks its own KeepSrvSettings
            // flag.
            bool bSourceTableInfoCanBeUsed = !bSyncing && (tblSrc != null);
            CNSMTable tbl;

            // In AfterSync mode the database name comes from the opposite direction.
            string database_name = Parent.GetSource(scriptBuilder.GenerationMode !=
                ScriptGenerationMode.AfterSync ? scriptBuilder.Direction : !scriptBuilder.Direction).NameQuoted;
            string ddl = string.Empty;
            string strTableNameQuoted = TempTableNameQuoted == null ? tblTgt.NameQuoted : TempTableNameQuoted;

            if (TempTableNameQuoted != null)
            {
                scriptBuilder.BlockAppend(string.Format("DROP TABLE IF EXISTS {0}.{1}",
                    database_name, strTableNameQuoted) + Settings.s_sBlockEnd);
            }

            scriptBuilder.BlockAppend("0", string.Format("CREATE TABLE {0}.{1} (\r\n",
                database_name, strTableNameQuoted));

            //columns
            for (int i = 0; i < tblTgt.ColumnsRightSequence.Count; ++i)
            {
                // Columns follow ColumnsRightSequence order, each entry an integer position into
                // the collection from GetOwnerCollection.
                CNSMColumn column = (CNSMColumn)((ICNSNamedItem)tblTgt).GetOwnerCollection()[(int)tblTgt.ColumnsRightSequence[i]];
                ddl = "\t" + column.NameQuoted + " " + column.Datatype;
                ddl += column.IsNullable ? string.Empty : " NOT NULL";
                // Timestamp columns get neither a default nor the Extra text. Other columns get a
                // quoted, escaped default when one is set, "default NULL" when nullable without
                // one, and nothing when NOT NULL without one; a default of it's becomes default
                // 'it''s'.
                if (column.XType != MySQLDataType.Timestamp)
                {
                    ddl += column.DataDefault != null && column.DataDefault != string.Empty ?
                        " default '" + EscapeSqlLiteral(column.DataDefault) + "'" : (column.IsNullable ? " default NULL" : string.Empty);
                    if (column.Extra != null && column.Extra != string.Empty)
                        ddl += " " + column.Extra;
                }

                // Every column line but the last ends with a comma, and the last too when an index
                // list follows inside the parentheses; three columns and no indexes leave "c2"
                // ending in a bare line break. The last position is taken from Columns.Count while
                // the loop runs over ColumnsRightSequence.Count.
                if (i < tblTgt.Columns.Count - 1 || (tblTgt.Indexes.Count > 0 &&
                    !RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreIndexes)))
                    ddl += ",\r\n";
                else
                    ddl += "\r\n";

                scriptBuilder.BlockAppend("c" + i, ddl);
            }

            // create indexes inside of CREATE TABLE
            if (tblTgt.Indexes.Count > 0 &&
                !RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreIndexes))
            {
                // A clone lets the index scripts run in Complete mode with their own modifiers
                // without changing the main builder's mode.
                IScriptBuilder sbSnapshot = (IScriptBuilder)scriptBuilder.Clone();
                sbSnapshot.BuildMode = ScriptBuildMode.Complete;
                sbSnapshot.SetModifier(ScriptModifier.Mode_NoAlter); // ALTER mode indexes are not supported, only CREATE
                int j = 0;
                foreach (ICNSPairNode pairIdx in Indexes)
                {
                    if (pairIdx.GetTarget(scriptBuilder.Direction) != null)
                    {
                        // j counts only indexes that have a target-side object; each one below
                        // position Count-1 gets a trailing comma, so with two target indexes i0
                        // has a comma and i1 none.
                        if (j < tblTgt.Indexes.Count - 1)
                            sbSnapshot.SetModifier(ScriptModifier.Show_CommaSeparators);
                        else
                            sbSnapshot.ClearModifier(ScriptModifier.Show_CommaSeparators);

                        scriptBuilder.BlockAppend("i" + j, pairIdx.ScriptCreate(sbSnapshot));

                        ++j;
                    }
                }
            }

            // The OptBegin block closes the column and index list; every table option follows the
            // closing parenthesis.
            scriptBuilder.BlockAppend(TabOpt.OptBegin.ToString(), ")\r\n");

            //table options
            // engine type

            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Engine))
                tbl = tblSrc;
            else
                tbl = tblTgt;

            // The engine keyword depends on this version: the target server's when syncing, the
            // source server's otherwise.
            ICNSVersion srv;
            if (bSyncing)
                srv = GetTargetServerVersion(scriptBuilder.Direction);
            else
                srv = GetSourceServerVersion(scriptBuilder.Direction);

            // A table without an engine stops script generation with an ApplicationException
            // naming the table.
            CNSMEngine engine = tbl.Engine;
            if (engine == null)
                throw new ApplicationException(string.Format(Settings.GetResString("Error_CanNotDefineTableEngine"), tbl.Name));

            if (engine != null)
            {
                // Servers at 4.1.2 or later get ENGINE =, older ones the TYPE = keyword.
                if (srv.CompareTo("4.1.2") >= 0)
                    scriptBuilder.BlockAppend(TabOpt.Engine.ToString(), "ENGINE = " + tbl.Engine + "\r\n");
                else
                    scriptBuilder.BlockAppend(TabOpt.Engine.ToString(), "TYPE = " + tbl.Engine + "\r\n");
            }
            // Outside AfterSync, charsets are written only when the engine supports them on the
            // source server version.
            if (bSyncing || engine.SupportsCharsets(GetSourceServerVersion(scriptBuilder.Direction)))
            {
                // charsets
                if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Charsets))
                    tbl = tblSrc;
                else
                    tbl = tblTgt;
                if (tbl.Collation != null)
                {
                    scriptBuilder.BlockAppend(TabOpt.Charset.ToString(),
                        "CHARACTER SET = " + tbl.Collation.Charset + "\r\n");

                    // The charset is written whenever a collation is known; COLLATE is added only
                    // when the collation is not the charset's default.
                    if (!tbl.Collation.IsDefault)
                        scriptBuilder.BlockAppend(TabOpt.Collation.ToString(),
                            "COLLATE = " + tbl.Collation + "\r\n");
                }
            }

            // autoincrement attribute
            if (bSourceTableInfoCanBeUsed && (RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreAutoIncrements)
                || RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AIncrements)))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            // The source-side value is used when either IgnoreAutoIncrements or
            // KeepSrvSettings_AIncrements is set, outside AfterSync; zero or negative values write
            // nothing.
            if (tbl.AutoIncrement > 0)
                scriptBuilder.BlockAppend(TabOpt.AutoIncrement.ToString(),
                    "AUTO_INCREMENT = " + tbl.AutoIncrement + "\r\n");

            // min\max rows
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_MinMaxRows))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            // MIN_ROWS and MAX_ROWS share one Keep setting, and each is written only when
            // positive.
            if (tbl.MinRows > 0)
                scriptBuilder.BlockAppend(TabOpt.MinRows.ToString(),
                    "MIN_ROWS = " + tbl.MinRows + "\r\n");
            if (tbl.MaxRows > 0)
                scriptBuilder.BlockAppend(TabOpt.MaxRows.ToString(),
                    "MAX_ROWS = " + tbl.MaxRows + "\r\n");

            // average row length
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AvgRowLen))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            if (tbl.AvgRowLength > 0)
                scriptBuilder.BlockAppend(TabOpt.AvgRowLength.ToString(),
                    "AVG_ROW_LENGTH = " + tbl.AvgRowLength + "\r\n");

            // row format
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_RowFormat))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            // ROW_FORMAT is left out only when all of these hold: not AfterSync, a target table
            // exists, recreation applies, the source server is below 5.0.3, the target server is
            // 5.0.3 or later, and the format is COMPACT in any case. GetSyncMessages raises
            // Notice_RowFormat_Changed under the same version test.
            if (tbl.RowFormat != null)
                if (scriptBuilder.GenerationMode == ScriptGenerationMode.AfterSync ||
                    GetTarget(scriptBuilder.Direction) == null ||
                    !RecreateNeedToAlter(scriptBuilder.Direction) ||
                    this.GetSourceServerVersion(scriptBuilder.Direction).CompareTo("5.0.3") >= 0 ||
                    this.GetTargetServerVersion(scriptBuilder.Direction).CompareTo("5.0.3") < 0 ||
                    !(tbl.RowFormat.ToUpper() == "COMPACT"))
                    scriptBuilder.BlockAppend(TabOpt.RowFormat.ToString(),
                        "ROW_FORMAT = " + tbl.RowFormat + "\r\n");

            // pack keys
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_PackKeys))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            if (tbl.PackKeys > 0)
                scriptBuilder.BlockAppend(TabOpt.PackKeys.ToString(),
                    "PACK_KEYS = " + tbl.PackKeys + "\r\n");

            // checksum
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Checksum))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            if (tbl.Checksum > 0)
                scriptBuilder.BlockAppend(TabOpt.Checksum.ToString(),
                    "CHECKSUM = " + tbl.Checksum + "\r\n");

            // delay key write
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_DelayKeyWrite))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            if (tbl.DelayKeyWrite > 0)
                scriptBuilder.BlockAppend(TabOpt.DelayKeyWrite.ToString(),
                    "DELAY_KEY_WRITE = " + tbl.DelayKeyWrite + "\r\n");

            // insert method
            tbl = tblTgt;
            // Insert method and union always come from the target-side table; no setting keeps the
            // source value.
            if (tbl.InsertMethod != null)
                scriptBuilder.BlockAppend(TabOpt.InsertMethod.ToString(),
                    "INSERT_METHOD = " + tbl.InsertMethod + "\r\n");

            // union definition
            tbl = tblTgt;
            if (tbl.UnionExtension != null)
                scriptBuilder.BlockAppend(TabOpt.UnionExt.ToString(),
                    "UNION = " + tbl.UnionExtension + "\r\n");

            // comment
            if (bSourceTableInfoCanBeUsed && RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Comment))
                tbl = tblSrc;
            else
                tbl = tblTgt;
            // The comment is written only when non-empty, escaped like column defaults.
            if (tbl.Comment != null && tbl.Comment != string.Empty)
                scriptBuilder.BlockAppend(TabOpt.Comment.ToString(),
                    "COMMENT = '" + EscapeSqlLiteral(tbl.Comment) + "'\r\n");

            // EndBlock carries the statement terminator so ScriptsDDL compares it as a block of
            // its own.
            scriptBuilder.BlockAppend(TabOpt.EndBlock.ToString(), Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }
        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling backslashes, then single
        /// quotes; a\b'c becomes a\\b''c. Both callers skip null and empty values before calling.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
        /// <summary>
        /// Returns only the block terminator under key "7" when a target-side table exists,
        /// otherwise an empty string.
        /// </summary>
        private string ScriptColumnsPermissions(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

            CNSMTable sqlTableTarget = (CNSMTable)GetTarget(scriptBuilder.Direction);
            if (sqlTableTarget == null)
                return string.Empty;

            scriptBuilder.BlockAppend("7", Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }

        /// <summary>
        /// Adds the "_temp_" prefix, cuts the result to 64 characters, MySQL's identifier length
        /// limit, and wraps it in backticks; a 70-character table name keeps "_temp_" plus its
        /// first 58 characters.
        /// </summary>
        private static string ScriptGetTableTempName(string sTableName)
        {
            // if a new table name is generated we need to truncate is to 64 chars
            string strTempName = s_sTempTableNamePrefix + sTableName;
            if (strTempName.Length > 64)
                strTempName = strTempName.Remove(64, strTempName.Length - 64);
            return "`" + strTempName + "`";
        }

        //foreign keys
        public string ScriptDropFKeys(IScriptBuilder scriptBuilder)
        {
            // Drops every foreign key through its pair in AfterSync build mode, then restores the
            // caller's build mode; in AfterSync generation mode nothing is scripted.
            scriptBuilder.InitBuilder();

            // need to store original build mode of script builder
            // because the script generation modes is overriden inside
            // the foreach and then lead to DROP context-aware statements
            ScriptBuildMode build_mode = scriptBuilder.BuildMode;
            scriptBuilder.BuildMode = ScriptBuildMode.AfterSync;

            // We should not alter foreign keys if we repordered rows
            // or script to the after sync stage
            if (scriptBuilder.GenerationMode != ScriptGenerationMode.AfterSync)
                foreach (CNSMPairConstraint pairKeyForeign in KeysForeign)
                    pairKeyForeign.ScriptDrop(scriptBuilder);

            scriptBuilder.BuildMode = build_mode;

            return scriptBuilder.BuiltScript;
        }

        /// <summary>
        /// Counterpart of ScriptDropFKeys that creates all foreign keys, with the same build-mode
        /// save and restore and the same AfterSync skip.
        /// </summary>
        public string ScriptCreateFKeys(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

            ScriptBuildMode build_mode = scriptBuilder.BuildMode;
            scriptBuilder.BuildMode = ScriptBuildMode.AfterSync;

            if (scriptBuilder.GenerationMode != ScriptGenerationMode.AfterSync)
                foreach (CNSMPairConstraint pairKeyForeign in KeysForeign)
                    pairKeyForeign.ScriptCreate(scriptBuilder);

            scriptBuilder.BuildMode = build_mode;

            return scriptBuilder.BuiltScript;
        }

        //auxiliary
        private bool IsTabOptionIgnored(TabOpt tableOption)
        {
            // Maps a table option to the setting that makes its difference optional in ScriptsDDL;
            // AutoIncrement is covered by either of two settings, and any option without a case
            // returns false.
            switch (tableOption)
            {
                case TabOpt.AutoIncrement:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreAutoIncrements) ||
                        RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AIncrements);
                case TabOpt.Engine:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Engine);
                case TabOpt.Charset:
                case TabOpt.Collation:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Charsets);
                case TabOpt.MaxRows:
                case TabOpt.MinRows:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_MinMaxRows);
                case TabOpt.AvgRowLength:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AvgRowLen);
                case TabOpt.RowFormat:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_RowFormat);
                case TabOpt.PackKeys:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_PackKeys);
                case TabOpt.Checksum:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Checksum);
                case TabOpt.DelayKeyWrite:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_DelayKeyWrite);
                case TabOpt.Comment:
                    return RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Comment);
            }

            return false;
        }

        /// <summary>
        /// Returns true for tables, so ScriptAlter, the row-format test in ScriptCreateTable and
        /// GetSyncMessages all take their recreate branches.
        /// </summary>
        public override bool RecreateNeedToAlter(bool Direction)
        {
            return true;
        }

        /// <summary>
        /// Reports whether table options differ between the two sides, skipping each option whose
        /// KeepSrvSettings flag is set; a missing side counts as different. Collations are compared
        /// only when both engines support charsets on their own server versions, and insert method
        /// and union are compared regardless of settings. GetCompareStatus calls it after the child
        /// collections.
        /// </summary>
        private bool IsTablesOptionsDifferent()
        {
            // check for engine type difference
            CNSMTable tbl_source = (CNSMTable)Source;
            CNSMTable tbl_target = (CNSMTable)Target;
            if (Source == null || Target == null)
                return true;
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Engine))
                if (!tbl_source.Engine.Equals(tbl_target.Engine))
                    return true;

            // check for charset mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Charsets))
                if (tbl_source.Engine.SupportsCharsets(tbl_source.ServerVersion) &&
                    tbl_target.Engine.SupportsCharsets(tbl_target.ServerVersion))
                    if (!tbl_source.Collation.Equals(tbl_target.Collation))
                        return true;

            // minimum and maximum rows mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_MinMaxRows))
                if (tbl_source.MinRows != tbl_target.MinRows || tbl_source.MaxRows != tbl_target.MaxRows)
                    return true;

            // row formats mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_RowFormat))
                if (tbl_source.RowFormat != tbl_target.RowFormat)
                    return true;

            // autoincrements mismatch
            if (tbl_source.AutoIncrement != tbl_target.AutoIncrement &&
                !RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreAutoIncrements))
            {
                // There can be different autoincrement values for 1 <> 0
                if (tbl_source.AutoIncrement == 0 ^ tbl_target.AutoIncrement == 0)
                    return true;
                // Reached when the values differ, both are nonzero and autoincrements are not
                // ignored: 5 against 10 counts as different unless KeepSrvSettings_AIncrements is
                // set, while 0 against 5 already returned true above whatever that setting is.
                if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AIncrements))
                    return true;
            }

            // avg row mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_AvgRowLen))
                if (tbl_source.AvgRowLength != tbl_target.AvgRowLength)
                    return true;

            // comment mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Comment))
                if (tbl_source.Comment != tbl_target.Comment)
                    return true;

            // pack keys mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_PackKeys))
                if (tbl_source.PackKeys != tbl_target.PackKeys)
                    return true;

            // checksum mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Checksum))
                if (tbl_source.Checksum != tbl_target.Checksum)
                    return true;

            // delay_key_write mismatch
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_DelayKeyWrite))
                if (tbl_source.DelayKeyWrite != tbl_target.DelayKeyWrite)
                    return true;

            // insert_method in merge table definition
            if (tbl_source.InsertMethod != tbl_target.InsertMethod)
                return true;
            if (tbl_source.UnionExtension != tbl_target.UnionExtension)
                return true;

            return false;
        }
        /// <summary>
        /// Builds the name-independent index and foreign key pair collections by matching objects
        /// with IsEqualTo rather than by name. PRIMARY indexes pair first by name; the rest pair
        /// greedily, walking source items from the end and taking the last equal target item.
        /// Unmatched source items become "&gt; name" pairs and leftover target items "&lt; name"
        /// pairs. A collection is marked NotEqual once any added pair is not Equal.
        /// </summary>
        private void FillWithNoNames()
        {
            m_icnsopaircolIndexesNoNames = new CNSPairTreeCollection(this,
                Settings.PairsTree_IndexesCollection_Name, ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Index);
            m_icnsopaircolKeysForeignNoNames = new CNSPairTreeCollection(this,
                Settings.PairsTree_ConstraintsCollection_Name, ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Key_Foreign);

            ArrayList alValuesSource, alValuesTarget;
            ICNSPairTreeCollection coll;
            Type type;

            CNSMTable tblSource = (CNSMTable)Source;
            CNSMTable tblTarget = (CNSMTable)Target;
            alValuesSource = new ArrayList();
            alValuesTarget = new ArrayList();
            type = typeof(CNSMPairIndex);
            coll = (ICNSPairTreeCollection)m_icnsopaircolIndexesNoNames;
            // Working copies; matched items are removed from them so each object ends up in
            // exactly one pair.
            if (tblSource != null && tblSource.Indexes != null)
                foreach (ICNSNode source in tblSource.Indexes)
                    alValuesSource.Add(source);
            if (tblTarget != null && tblTarget.Indexes != null)
                foreach (ICNSNode target in tblTarget.Indexes)
                    alValuesTarget.Add(target);

            {
                CNSMIndex iSrcPk = null;
                if (tblSource != null)
                    iSrcPk = (CNSMIndex)tblSource.Indexes["PRIMARY"];
                CNSMIndex iTrgPk = null;
                if (tblTarget != null)
                    iTrgPk = (CNSMIndex)tblTarget.Indexes["PRIMARY"];
                ICNSPairNode sPairNode;

                // A PRIMARY index on either side forms one pair, with null for the side that lacks
                // it.
                if (iSrcPk != null || iTrgPk != null)
                {
                    sPairNode = NewPairNode(type, (iSrcPk != null) ? iSrcPk.Name : iTrgPk.Name, (iSrcPk != null) ?
                        iSrcPk.FullName : iTrgPk.FullName, iSrcPk, iTrgPk);
                    ((ICNSCollection)(coll)).Add(sPairNode);
                    if (sPairNode.GetCompareStatus() != CompareStatus.Equal)
                        coll.SetCompareStatus(CompareStatus.NotEqual);
                    if (iSrcPk != null)
                        alValuesSource.Remove(iSrcPk);
                    if (iTrgPk != null)
                        alValuesTarget.Remove(iTrgPk);
                }

                //do reduce
                int index;
                // Walking backward keeps lower positions valid after RemoveAt; with source [i1,
                // i2] and target [t1] where i2 equals t1, the pair "i2=t1" is made and i1 is left
                // as "> i1".
                for (index = alValuesSource.Count - 1; index >= 0; index--)
                {
                    CNSMIndex iSrc = (CNSMIndex)alValuesSource[index];
                    sPairNode = null;
                    for (int indexTrg = alValuesTarget.Count - 1; indexTrg >= 0; indexTrg--)
                    {
                        CNSMIndex iTrg = (CNSMIndex)alValuesTarget[indexTrg];
                        if (iSrc.IsEqualTo(iTrg))
                        {
                            // Differing names are joined as "source=target" in both the pair name
                            // and the display name.
                            string strName = ((CNSMIndex)iSrc).Name == iTrg.Name ? ((CNSMIndex)iSrc).Name :
                                ((CNSMIndex)iSrc).Name + "=" + iTrg.Name;
                            string strDisplayName = ((CNSMIndex)iSrc).FullName == iTrg.FullName ? ((CNSMIndex)iSrc).FullName :
                                ((CNSMIndex)iSrc).FullName + "=" + iTrg.FullName;

                            sPairNode = NewPairNode(type,
                                strName,
                                strDisplayName,
                                (ICNSNode)iSrc, (ICNSNode)iTrg);
                            alValuesSource.RemoveAt(index);
                            alValuesTarget.RemoveAt(indexTrg);
                            break;
                        }
                    }
                    // No structural match: a source-only pair whose name gets "> " while its
                    // display name stays plain.
                    if (sPairNode == null)
                        sPairNode = NewPairNode(type, "> " + ((CNSMIndex)iSrc).Name, ((CNSMIndex)iSrc).FullName,
                            (ICNSNode)iSrc, null);
                    ((ICNSCollection)(coll)).Add(sPairNode);
                    if (sPairNode.GetCompareStatus() != CompareStatus.Equal)
                        coll.SetCompareStatus(CompareStatus.NotEqual);
                }

                //do add
                for (index = alValuesTarget.Count - 1; index >= 0; index--)
                {
                    CNSMIndex iTrg = (CNSMIndex)alValuesTarget[index];
                    // Target-only leftovers get "< " in both name and display name.
                    ICNSPairNode sAddedPairNode = NewPairNode(type, "< " + iTrg.Name, "< " + iTrg.FullName,
                        null, (ICNSNode)iTrg);

                    ((ICNSCollection)(coll)).Add(sAddedPairNode);
                    if (sAddedPairNode.GetCompareStatus() != CompareStatus.Equal)
                        coll.SetCompareStatus(CompareStatus.NotEqual);
                }
            }

            //sorted
            alValuesSource = new ArrayList();
            // Fresh lists for foreign keys, which have no PRIMARY step and get a null display
            // name.
            alValuesTarget = new ArrayList();
            type = typeof(CNSMPairConstraint);
            coll = (ICNSPairTreeCollection)m_icnsopaircolKeysForeignNoNames;
            if (tblSource != null && tblSource.KeysForeign != null)
                foreach (ICNSNode source in tblSource.KeysForeign)
                    alValuesSource.Add(source);
            if (tblTarget != null && tblTarget.KeysForeign != null)
                foreach (ICNSNode target in tblTarget.KeysForeign)
                    alValuesTarget.Add(target);

            //do reduce
            for (int index = alValuesSource.Count - 1; index >= 0; index--)
            {
                CNSMConstraint iSrc = (CNSMConstraint)alValuesSource[index];
                ICNSPairNode sPairNode = null;
                for (int indexTrg = alValuesTarget.Count - 1; indexTrg >= 0; indexTrg--)
                {
                    CNSMConstraint iTrg = (CNSMConstraint)alValuesTarget[indexTrg];
                    if (iSrc.IsEqualTo(iTrg))
                    {
                        string strName = iSrc.Name == iTrg.Name ? iSrc.Name : iSrc.Name + "=" + iTrg.Name;
                        sPairNode = NewPairNode(type, strName, null, iSrc, iTrg);
                        alValuesSource.RemoveAt(index);
                        alValuesTarget.RemoveAt(indexTrg);
                        break;
                    }
                }
                if (sPairNode == null)
                    sPairNode = NewPairNode(type, "> " + iSrc.Name, null, iSrc, null);
                ((ICNSCollection)(coll)).Add(sPairNode);
                if (sPairNode.GetCompareStatus() != CompareStatus.Equal)
                    coll.SetCompareStatus(CompareStatus.NotEqual);
            }

            //do add
            for (int index = alValuesTarget.Count - 1; index >= 0; index--)
            {
                CNSMConstraint iTrg = (CNSMConstraint)alValuesTarget[index];
                ICNSPairNode sAddedPairNode = NewPairNode(type, "< " + iTrg.Name, null, null, iTrg);

                ((ICNSCollection)(coll)).Add(sAddedPairNode);
                if (sAddedPairNode.GetCompareStatus() != CompareStatus.Equal)
                    coll.SetCompareStatus(CompareStatus.NotEqual);
            }
        }
        /// <summary>
        /// Maps a feature to its NotSupported message id; any feature without a case gives
        /// ErrorMsg.
        /// </summary>
        private MySyncMsgId SwitchFeature(CNSMPairNode.MySQLSuppotredFeature feature)
        {
            switch (feature)
            {
                case CNSMPairNode.MySQLSuppotredFeature.PackKeys: return MySyncMsgId.NotSupported_PackKeys;
                case CNSMPairNode.MySQLSuppotredFeature.CheckSum: return MySyncMsgId.NotSupported_CheckSum;
                case CNSMPairNode.MySQLSuppotredFeature.RowFormt: return MySyncMsgId.NotSupported_RowFormt;
                case CNSMPairNode.MySQLSuppotredFeature.AutoIncr: return MySyncMsgId.NotSupported_AutoIncr;
                case CNSMPairNode.MySQLSuppotredFeature.DelayKey: return MySyncMsgId.NotSupported_DelayKey;
                case CNSMPairNode.MySQLSuppotredFeature.InsMethd: return MySyncMsgId.NotSupported_InsMethd;
                case CNSMPairNode.MySQLSuppotredFeature.FKeys: return MySyncMsgId.NotSupported_FKeys;
                case CNSMPairNode.MySQLSuppotredFeature.FullTxtI: return MySyncMsgId.NotSupported_FullTxtI;
                case CNSMPairNode.MySQLSuppotredFeature.CharSet: return MySyncMsgId.NotSupported_CharSet;
            }

            return MySyncMsgId.ErrorMsg;
        }
        #endregion // villains

        #region overrides
		public override SQLObject ItemType
		{
			get { return SQLObject.Table; }
		}

		/// <summary>
		/// Lists child branches in a fixed order: columns always, indexes unless IgnoreIndexes,
		/// outgoing and incoming foreign keys together unless IgnoreConstraints, permissions unless
		/// IgnorePermissions.
		/// </summary>
		public override ICNSItemsList GetItems()
		{
			ICNSItemsList branches = new CNSItemsList();
			branches.Add(Columns);
			if(!RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreIndexes))
                branches.Add(Indexes);
			if(!RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreConstraints))
            {
                branches.Add(KeysForeign);
                branches.Add(FKeysFrom);
            }
            if(!RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnorePermissions))
                branches.Add(Permissions);

			return branches;
		}

        /// <summary>
        /// Creates the four name-matched collections that Fill populates and must run before it;
        /// the no-name collections are made only on demand by FillWithNoNames.
        /// </summary>
        public override void OnCreated()
        {
            m_icnsopaircolColumns = new CNSPairTreeCollection(
                this, Settings.PairsTree_ColumnsCollection_Name, ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Column);
            m_icnsopaircolIndexes = new CNSPairTreeCollection(
                this, Settings.PairsTree_IndexesCollection_Name, ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Index);
            m_icnsopaircolKeysForeign = new CNSPairTreeCollection(
                this, Settings.PairsTree_ConstraintsCollection_Name, ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Key_Foreign);
            m_icnsopaircolFKeysFrom = new CNSPairTreeCollection(
                this, "References", ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Key_Foreign);
        }
        /// <summary>
        /// Pairs source and target children for each collection, passing null for a missing table
        /// side; the final argument is true only for the incoming foreign keys.
        /// </summary>
        public override void Fill()
        {
            CNSMTable tbl_src = (CNSMTable)Source;
            CNSMTable tbl_trg = (CNSMTable)Target;

            FillPairColl(typeof(CNSMPairColumn), m_icnsopaircolColumns,
                tbl_src == null ? null : tbl_src.Columns, tbl_trg == null ? null : tbl_trg.Columns, false);
            FillPairColl(typeof(CNSMPairConstraint), m_icnsopaircolFKeysFrom,
                tbl_src == null ? null : tbl_src.FKeysFrom, tbl_trg == null ? null : tbl_trg.FKeysFrom, true);
            FillPairColl(typeof(CNSMPairIndex), m_icnsopaircolIndexes,
                tbl_src == null ? null : tbl_src.Indexes, tbl_trg == null ? null : tbl_trg.Indexes, false);
            FillPairColl(typeof(CNSMPairConstraint), m_icnsopaircolKeysForeign,
                tbl_src == null ? null : tbl_src.KeysForeign, tbl_trg == null ? null : tbl_trg.KeysForeign, false);
            FillPairColl(typeof(CNSMPairPermission), Permissions,
                tbl_src == null ? null : tbl_src.Permissions, tbl_trg == null ? null : tbl_trg.Permissions, false);
        }

        /// <summary>
        /// Returns the cached m_CompareStatus when it is not UnDefined, otherwise computes and
        /// stores it. A missing source gives OnlyTarget, a missing target OnlySource; then the
        /// first non-Equal among columns, foreign keys, indexes and permissions (each unless
        /// ignored), or differing table options, gives NotEqual.
        /// </summary>
        public override CompareStatus GetCompareStatus()
        {
            if (m_CompareStatus != CompareStatus.UnDefined)
                return m_CompareStatus;
            if (Source == null)
                return m_CompareStatus = CompareStatus.OnlyTarget;
            if (Target == null)
                return m_CompareStatus = CompareStatus.OnlySource;

            CNSMTable tbl_source = (CNSMTable)Source;
            CNSMTable tbl_target = (CNSMTable)Target;

            ICNSPlSettings stgs = RootManager.PlSettings;

            if (Columns.GetCompareStatus() != CompareStatus.Equal)
                return m_CompareStatus = CompareStatus.NotEqual;
            // KeysForeign and Indexes follow the ignore-names settings, so with those on, the
            // structural pairs decide equality.
            if (!stgs.GetBoolean(PlOptionIdx.IgnoreConstraints))
                if (KeysForeign.GetCompareStatus() != CompareStatus.Equal)
                    return m_CompareStatus = CompareStatus.NotEqual;
            if (!stgs.GetBoolean(PlOptionIdx.IgnoreIndexes))
                if (Indexes.GetCompareStatus() != CompareStatus.Equal)
                    return m_CompareStatus = CompareStatus.NotEqual;
            if (!stgs.GetBoolean(PlOptionIdx.IgnorePermissions))
                if (Permissions.GetCompareStatus() != CompareStatus.Equal)
                    return m_CompareStatus = CompareStatus.NotEqual;

            if (IsTablesOptionsDifferent())
                return m_CompareStatus = CompareStatus.NotEqual;

            return m_CompareStatus = CompareStatus.Equal;
        }

        /// <summary>
        /// Collects warnings for syncing in the given direction: row format changes, table
        /// creation, features the engine does not support on the source server, permissions for
        /// users missing from the source database, and messages from the column and index pairs.
        /// Each check sits in its own try with an empty catch, so a failing check loses only its
        /// own messages.
        /// </summary>
        public override ArrayList GetSyncMessages(bool Direction)
        {
            ArrayList mesArr = new ArrayList();
            CNSMTable tblSource = (CNSMTable)this.GetSource(Direction);
            CNSMTable tblTarget = (CNSMTable)this.GetTarget(Direction);
            try
            {
                // RowFormat for MyISAM in MySql < = 5.0.3 must be compact
                if (tblTarget != null)
                    if (RecreateNeedToAlter(Direction))
                        if (GetSourceServerVersion(Direction).CompareTo("5.0.3") < 0 &&
                            GetTargetServerVersion(Direction).CompareTo("5.0.3") >= 0 &&
                            tblTarget.RowFormat.ToUpper() == "COMPACT")
                            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_RowFormat))
                                mesArr.Add(new CNSMSyncMessage(MySyncMsgId.Notice_RowFormat_Changed, new string[] { tblTarget.NameQuoted }));
            }
            catch { }

            // check that tables don't exist
            try
            {
                // No target-side table means the table will be created; the message names the
                // source-side table.
                if (tblTarget == null)
                    mesArr.Add(new CNSMSyncMessage(MySyncMsgId.TableCreated, new string[] { tblSource.NameQuoted }));
            }
            catch { }
            // check supported feature
            if (tblTarget != null)
            {
                CNSMPairNode.MySQLSuppotredFeature[] features;
                {
                    CNSMPairNode.MySQLSuppotredFeature[] features_arr =
                    {
                        CNSMPairNode.MySQLSuppotredFeature.PackKeys, CNSMPairNode.MySQLSuppotredFeature.CheckSum,
                        CNSMPairNode.MySQLSuppotredFeature.RowFormt, CNSMPairNode.MySQLSuppotredFeature.AutoIncr,
                        CNSMPairNode.MySQLSuppotredFeature.DelayKey, CNSMPairNode.MySQLSuppotredFeature.InsMethd,
                        CNSMPairNode.MySQLSuppotredFeature.FKeys, CNSMPairNode.MySQLSuppotredFeature.FullTxtI,
                        CNSMPairNode.MySQLSuppotredFeature.CharSet
                    };
                    features = features_arr;
                }

                MySQLEngineType engine;
                {
                    // The engine for the support test comes from the source table when
                    // KeepSrvSettings_Engine is set and a source exists.
                    if (RootManager.PlSettings.GetBoolean(PlOptionIdx.KeepSrvSettings_Engine) && tblSource != null)
                        engine = tblSource.Engine.Type;
                    else
                        engine = tblTarget.Engine.Type;
                }

                // Support is judged against the source server version of this direction.
                ICNSVersion srv = this.GetSourceServerVersion(Direction);

                foreach (CNSMPairNode.MySQLSuppotredFeature feat in features)
                    try
                    {
                        // Presence is read from the target-side table: PackKeys counts when above
                        // zero, and fulltext when any index has type Fulltext.
                        bool f_present = false;
                        switch (feat)
                        {
                            case CNSMPairNode.MySQLSuppotredFeature.PackKeys: f_present = tblTarget.PackKeys > 0; break;
                            case CNSMPairNode.MySQLSuppotredFeature.CheckSum: f_present = tblTarget.Checksum > 0; break;
                            case CNSMPairNode.MySQLSuppotredFeature.RowFormt: f_present = tblTarget.RowFormat != null && tblTarget.RowFormat != string.Empty; break;
                            case CNSMPairNode.MySQLSuppotredFeature.AutoIncr: f_present = tblTarget.AutoIncrement > 0; break;
                            case CNSMPairNode.MySQLSuppotredFeature.DelayKey: f_present = tblTarget.DelayKeyWrite > 0; break;
                            case CNSMPairNode.MySQLSuppotredFeature.InsMethd: f_present = tblTarget.InsertMethod != null && tblTarget.InsertMethod != string.Empty; break;
                            case CNSMPairNode.MySQLSuppotredFeature.CharSet: f_present = tblTarget.Collation != null && tblTarget.Collation.Charset != null; break;
                            case CNSMPairNode.MySQLSuppotredFeature.FKeys: f_present = tblTarget.KeysForeign.Count > 0; break;
                            case CNSMPairNode.MySQLSuppotredFeature.FullTxtI:
                                foreach (CNSMIndex index in tblTarget.Indexes)
                                    if (index.Type == MySQLIndexType.Fulltext)
                                    {
                                        f_present = true;
                                        break;
                                    }
                                break;
                        }
                        // Message arguments are the table name, engine name and server version.
                        if (f_present && !CNSMPairNode.IsEngineSupports(srv, engine, feat))
                            mesArr.Add(new CNSMSyncMessage(
                                this.SwitchFeature(feat),
                                new string[] { tblTarget.NameQuoted, ((MySQLEngineType)engine).ToString(), srv.Value }));
                    }
                    catch { }
            }

            // check permissions
            try
            {
                if (tblTarget != null)
                {
                    // Tracks user names already reported so each missing user appears once across
                    // table and column permissions.
                    ArrayList arrchecked = new ArrayList();
                    if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnorePermissions))
                    {
                        foreach (ICNSPairNode pair in this.Permissions)
                        {
                            // The target-side permission of this direction is checked against
                            // ServerUsers of the parent database's source side.
                            CNSMPermission srcperm = (CNSMPermission)pair.GetTarget(Direction);
                            if (srcperm != null
                                && !((CNSMDatabase)Parent.GetSource(Direction)).ServerUsers.ContainsKey(srcperm.User.Name)
                                && !arrchecked.Contains(srcperm.User.Name))
                            {
                                mesArr.Add(new CNSMSyncMessage(MySyncMsgId.PermissionIssue_UserNameNotFound,
                                    new string[] { Settings.GetResString("SQLObject_" + tblTarget.ItemType).ToLower(), tblTarget.NameQuoted, srcperm.User.NameQuoted }));
                                arrchecked.Add(srcperm.User.Name);
                            }
                        }
                        foreach (CNSMPairColumn items in this.Columns)
                            foreach (ICNSPairNode pair in items.Permissions)
                            {
                                CNSMPermission srcperm = (CNSMPermission)pair.GetTarget(Direction);
                                if (srcperm != null
                                    && !((CNSMDatabase)Parent.GetSource(Direction)).ServerUsers.ContainsKey(srcperm.User.Name)
                                    && !arrchecked.Contains(srcperm.User.Name))
                                {
                                    mesArr.Add(new CNSMSyncMessage(MySyncMsgId.PermissionIssue_UserNameNotFound,
                                        new string[] { Settings.GetResString("SQLObject_" + tblTarget.ItemType).ToLower(), tblTarget.NameQuoted, srcperm.User.NameQuoted }));
                                    arrchecked.Add(srcperm.User.Name);
                                }
                            }
                    }
                }
            }
            catch { }

            // Child messages follow this table's own; index messages are skipped when
            // IgnoreIndexes is set.
            foreach (ICNSPairNode spair in Columns)
                mesArr.AddRange(spair.GetSyncMessages(Direction));
            if (!RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreIndexes))
                foreach (ICNSPairNode spair in Indexes)
                    mesArr.AddRange(spair.GetSyncMessages(Direction));

            return mesArr;
        }

        /// <summary>
        /// Returns a new collection of the column pairs that have both sides, keyed by pair name.
        /// </summary>
        public ICNSPairTreeCollection GetCoincidentColumns()
        {
            ICNSPairTreeCollection coll = new CNSPairTreeCollection(
                this, "Columns", ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Column);

            if (m_icnsopaircolColumns != null)
                foreach (CNSMPairColumn pair in m_icnsopaircolColumns)
                {
                    CNSMColumn sSrc = (CNSMColumn)pair.Source;
                    CNSMColumn sTgt = (CNSMColumn)pair.Target;
                    if (pair.Source != null && pair.Target != null)
                        ((ICNSCollection)coll).Add(pair.Name, (INamedObject)pair);
                }

            return coll;
        }
        /// <summary>
        /// Returns index pairs whose both sides are Unique or Primary and cover the same column
        /// names in the same order. Only the no-name index collection is read, so the result is
        /// empty until FillWithNoNames has run through Indexes or KeysForeign.
        /// </summary>
        public ICNSPairTreeCollection GetCoincidentUniques()
        {
            ICNSPairTreeCollection coll = new CNSPairTreeCollection(
                this, "Uniques", ((ICNSNamedItem)this).GetOwnerCollection(), SQLObject.Index);

            if (m_icnsopaircolIndexesNoNames != null)
                foreach (CNSMPairIndex pair in m_icnsopaircolIndexesNoNames)
                {
                    CNSMIndex sSrc = (CNSMIndex)pair.Source;
                    CNSMIndex sTgt = (CNSMIndex)pair.Target;
                    if (pair.Source != null && pair.Target != null &&
                        (sSrc.Type == MySQLIndexType.Unique || sSrc.Type == MySQLIndexType.Primary) &&
                        (sTgt.Type == MySQLIndexType.Unique || sTgt.Type == MySQLIndexType.Primary) &&
                        sSrc.IndexedColumns.Count == sTgt.IndexedColumns.Count)
                    {
                        bool bMatches = true;
                        // Position matters: an index on (a, b) does not match one on (b, a).
                        for (int index = 0; index < sSrc.IndexedColumns.Count; index++)
                            if (((CNSMIndexedColumn)sSrc.IndexedColumns[index]).Column.Name !=
                                ((CNSMIndexedColumn)sTgt.IndexedColumns[index]).Column.Name)
                            {
                                bMatches = false;
                                break;
                            }

                        if (bMatches)
                            ((ICNSCollection)coll).Add(pair.Name, (INamedObject)pair);
                    }
                }
            return coll;
        }
        #endregion // overrides

        #region virtual override

        /// <summary>
        /// Keeps only the index that SetPairNode returns and resolves it through GetPairNode on
        /// read; the index starts at -1.
        /// </summary>
        public override IDCAdditionalObject DCObject
        {
            set { m_nDCObjectIdx = SetPairNode((ICNSPairNode)value); }
            get { return (IDCAdditionalObject)GetPairNode(m_nDCObjectIdx); }
        }

        #endregion // virtual override

        #region attributes

        /// <summary>
        /// Combined with the table name in ScriptGetTableTempName.
        /// </summary>
        private static readonly string s_sTempTableNamePrefix = "_temp_";
        /// <summary>
        /// The integer order matters: ScriptsDDL loops from OptBegin to EndBlock, building region
        /// keys from the values and block keys from the names. A new option must sit between
        /// OptBegin and EndBlock to be shown; _null (0) lies outside that loop.
        /// </summary>
        private enum TabOpt
        {
            _null,
            OptBegin,
            Engine, AutoIncrement, AvgRowLength, MaxRows, MinRows, Charset, Collation,
            RowFormat, PackKeys, Checksum, DelayKeyWrite, InsertMethod, UnionExt, Comment,
            EndBlock
        }

        public CNSMPairTable() { }
        #endregion // attributes

        #region members

        /// <summary>
        /// Name-matched pair collections, created in OnCreated and filled in Fill.
        /// </summary>
        ICNSPairTreeCollection m_icnsopaircolColumns;
        ICNSPairTreeCollection m_icnsopaircolIndexes;
        ICNSPairTreeCollection m_icnsopaircolKeysForeign;
        ICNSPairTreeCollection m_icnsopaircolFKeysFrom;
        /// <summary>
        /// Structural pair collections, null until FillWithNoNames builds both together.
        /// </summary>
        ICNSPairTreeCollection m_icnsopaircolIndexesNoNames;
        ICNSPairTreeCollection m_icnsopaircolKeysForeignNoNames;

        private int m_nDCObjectIdx = -1;
        #endregion // members
    }
}
