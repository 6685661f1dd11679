using System;
using System.Collections;
using System.Data;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.MySQL.DBModel
{
  /// <summary>
  /// Represents pair of MySQL index/unigue key/fulltext key
  /// </summary>
  public class CNSMPairIndex : CNSMPairNode, IDCPairUnique
  {
    #region Methods
    /// <summary>
    /// Generates creation script of current object
    /// </summary>
    /// <param name="scriptBuilder">ScriptBuilder instance</param>
    public override string ScriptCreate(IScriptBuilder scriptBuilder)
    {
      // The builder is reset before each call, so BuiltScript holds only this index's statement.
      scriptBuilder.InitBuilder();

      // Get object from target server
      CNSMIndex idxTarget = (CNSMIndex)(CNSMNode)GetTarget(scriptBuilder.Direction);
      // With no target-side index there is nothing to create, and an empty string means no script.
      if (idxTarget == null) return string.Empty;
      // When the IgnoreFullText option is set, fulltext indexes are not scripted, except in
      // BulkCopy mode.
      if (scriptBuilder.GenerationMode != ScriptGenerationMode.BulkCopy
          && idxTarget.Type == MySQLIndexType.Fulltext
          && RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreFullText) == true) return string.Empty;

      string sTargetColumns = string.Empty;
      // In BulkCopy mode the database is taken from the opposite direction.
      string sTargetUseDB = ((CNSPairNode)Parent.Parent).GetSource(scriptBuilder.GenerationMode != ScriptGenerationMode.BulkCopy ? scriptBuilder.Direction : !scriptBuilder.Direction).NameQuoted;

      // Scripting
      if (scriptBuilder.GenerationMode != ScriptGenerationMode.BulkCopy // for equal/DCBulk scripts it is not parts of 'alter table ... modify' statement
        && !scriptBuilder.IsModifierPresent(ScriptModifier.NoAlter)) {
        // An ALTER statement is written only for a standalone sync. For BulkCopy or NoAlter the
        // index becomes a tab-indented clause inside a CREATE TABLE body.
        scriptBuilder.BlockAppend(string.Format("ALTER TABLE {0}.{1} ADD ", sTargetUseDB, idxTarget.Parent.NameQuoted));
      } else {
        scriptBuilder.BlockAppend("\t");
      }

      switch (idxTarget.Type) {
        case MySQLIndexType.Primary: {
            scriptBuilder.BlockAppend("PRIMARY KEY ");
            break;
          }
        case MySQLIndexType.Standart: {
            scriptBuilder.BlockAppend("KEY ");
            break;
          }
        case MySQLIndexType.Unique: {
            scriptBuilder.BlockAppend("UNIQUE INDEX ");
            break;
          }
        case MySQLIndexType.Spatial: {
            scriptBuilder.BlockAppend("SPATIAL KEY ");
            break;
          }
        case MySQLIndexType.Fulltext: {
            scriptBuilder.BlockAppend("FULLTEXT KEY ");
            break;
          }
      }

      // Adding index name for not primary key
      if (idxTarget.Type != MySQLIndexType.Primary) scriptBuilder.BlockAppend(idxTarget.NameQuoted);

      scriptBuilder.BlockAppend(" ( ");

      // Iterate through the indexed columns to build index key columns structure in the form
      // (COLUMN_NAME([NUMBER]) [DESC], COLUMN_NAME([NUMBER]) [DESC], ...)
      for (int i = 0; i < idxTarget.IndexedColumns.Count; ++i) {
        CNSMIndexedColumn column = (CNSMIndexedColumn)idxTarget.IndexedColumns.GetByIndex(i);
        if (i > 0) scriptBuilder.BlockAppend(", ");
        scriptBuilder.BlockAppend(column.Column.NameQuoted);
        // A negative SubPart means the whole column is indexed. For example, a SubPart of 10
        // produces `col`(10).
        if (column.SubPart >= 0) scriptBuilder.BlockAppend("(" + column.SubPart + ")");
        if (column.Descended) scriptBuilder.BlockAppend(" DESC");
      }

      scriptBuilder.BlockAppend(" )");

      if (scriptBuilder.GenerationMode != ScriptGenerationMode.BulkCopy
        && !scriptBuilder.IsModifierPresent(ScriptModifier.NoAlter)) {
        scriptBuilder.BlockAppend(Settings.s_sBlockEnd); // this code is to support batch processing in sync scripts (WI 192)
      } else {
        // The clause gets a trailing comma unless it is the table's last index. The Declare
        // modifier always adds the comma, because more clauses follow.
        if ((scriptBuilder.IsModifierPresent(ScriptModifier.Declare))
          || (((CNSMTable)idxTarget.Parent).Indexes.IndexOf(idxTarget.GetID()) < ((CNSMTable)idxTarget.Parent).Indexes.Count - 1))
          scriptBuilder.BlockAppend(",\r\n");
        else
          scriptBuilder.BlockAppend("\r\n");
      }
      return scriptBuilder.BuiltScript;
    }

    /// <summary>
    /// Generates delete script of current object
    /// </summary>
    /// <param name="scriptBuilder">ScriptBuilder instance</param>
    public override string ScriptDrop(IScriptBuilder scriptBuilder)
    {
      scriptBuilder.InitBuilder();

      // Get object from source server
      CNSMIndex idxSource = (CNSMIndex)(CNSMNode)GetSource(scriptBuilder.Direction);
      // With IgnoreFullText set, drops are suppressed for fulltext indexes, including in BulkCopy
      // mode.
      if (idxSource == null || (idxSource.Type == MySQLIndexType.Fulltext && (bool)RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreFullText) == true)) return string.Empty;
      else
      {
        string targetUseDB = ((CNSPairNode)Parent.Parent).GetSource(scriptBuilder.Direction).NameQuoted;

        scriptBuilder.BlockAppend(string.Format("ALTER TABLE {0}.{1} DROP ", targetUseDB, idxSource.Parent.NameQuoted));

        switch (idxSource.Type) {
          case MySQLIndexType.Primary: {
              scriptBuilder.BlockAppend("PRIMARY KEY");
              break;
            }
          default: {
              // Every index type other than the primary key, whether unique, fulltext or spatial,
              // is dropped by name with DROP INDEX.
              scriptBuilder.BlockAppend("INDEX " + idxSource.NameQuoted);
              break;
            }
        }

        scriptBuilder.BlockAppend(Settings.s_sBlockEnd); // this code is to support batch processing in sync scripts (WI 192)
        return scriptBuilder.BuiltScript;
      }
    }

    #endregion Methods
    #region Properties
    /// <summary>
    /// Gets current object type.
    /// </summary>
    public override SQLObject ItemType
    {
      get { return SQLObject.Index; }
    }

    /// <summary>
    /// Gets/Sets current object name.
    /// </summary>
    public override string FullName
    {
      get
      {
        // The name is qualified by the parent table, for example tbl.idx.
        return ((IFullNamedObject)this.Parent).FullName + "." + this.Name;
      }
      // The setter is intentionally a no-op, because the name is always derived.
      set { }
    }

    #endregion Properties
    #region Status updates
    /// <summary>
    /// Obtains object comparison status.
    /// </summary>
    /// <returns></returns>
    public override CompareStatus GetCompareStatus()
    {
      // Is CompareStatus is already determined
      if (m_CompareStatus != CompareStatus.None) return m_CompareStatus;

      CNSMIndex sourceIndex = (CNSMIndex)(CNSMNode)Source;
      CNSMIndex targetIndex = (CNSMIndex)(CNSMNode)Target;

      // Both indexes are cast before the null checks; a cast of null is allowed and yields null.
      if (Source == null) {
        return m_CompareStatus = CompareStatus.SourceMissing;
      } else if (Target == null) {
        return m_CompareStatus = CompareStatus.TargetMissing;
      } else {

        if (!sourceIndex.IsEqualTo(targetIndex)) {
          return m_CompareStatus = CompareStatus.Different;
        } else {
          return m_CompareStatus = CompareStatus.Same;
        }
      }
    }

    #endregion Status updates
    #region Warnings
    /// <summary>
    /// Returns warnings for indexes that cannot be created on the target, judged by the version of
    /// the source-side server. The list is empty when there is no target index.
    /// </summary>
    public override System.Collections.ArrayList GetSyncMessages(bool Direction)
    {
      System.Collections.ArrayList arList = new System.Collections.ArrayList();

      CNSMIndex cSource = (CNSMIndex)GetSource(Direction);
      CNSMIndex cTarget = (CNSMIndex)GetTarget(Direction);

      if (cTarget != null) {

        // Spatial indexes are supported since MySQL 4.1
        if (cTarget.Type == MySQLIndexType.Spatial && GetSourceServerVersion(Direction).CompareTo("4.1") < 0) {
          arList.Add(new CNSMSyncMessage(MySyncMsgId.IgnoreIndexSpatial, cTarget.NameQuoted));
        }

        // InnoDB tables do not support indexes with long varchar columns since version 4.0.14 and long text columns since 5.0.3.
        // So can not sync it
        if (((CNSMTable)cTarget.Parent).Engine.Name == "InnoDB" && GetSourceServerVersion(Direction).CompareTo("4.0.14") < 0) {
          for (int i = 0; i < cTarget.IndexedColumns.Count; i++) {
            CNSMIndexedColumn column = (CNSMIndexedColumn)cTarget.IndexedColumns.GetByIndex(i);
            // Bit 2048 of XType is used to pick out the columns that block syncing. One flagged
            // column is enough, and only one message is added per index.
            if (((int)column.Column.XType & 2048) > 0) {
              arList.Add(new CNSMSyncMessage(MySyncMsgId.IgnoreIndex, cTarget.NameQuoted));
              break;
            }
          }
        }
      }
      return (arList);
    }

    #endregion Warnings
    #region IDCPairUnique members
    /// <summary>
    /// Scripts data update statements from source array of DataRows to target.
    /// </summary>
    /// <param name="Docs">Array of source and target scripts</param>
    public override void ScriptsDDL(ICNSComparedDocs Docs)
    {
      // Data scripting is delegated to the parent table pair.
      Parent.ScriptsDDL(Docs);
    }

    /// <summary>
    /// Gets list of columns names used for this index.
    /// Returns null, if indexes have different columns count.
    /// </summary>
    /// <returns>list of common list of columns if columns of the both indexes have same names and count, otherwise null</returns>
    public string[] GetColumnsList()
    {
      // Returns null unless both sides exist and list the same column names in the same order.
      // Column prefixes and the DESC flag are ignored.
      if (Source == null || Target == null) return null;
      if (((CNSMIndex)this.Source).IndexedColumns.Count != ((CNSMIndex)this.Target).IndexedColumns.Count) return null;
      string[] retVal = new string[((CNSMIndex)this.Source).IndexedColumns.Count];
      for (int i = 0; i < ((CNSMIndex)this.Source).IndexedColumns.Count; ++i) {
        CNSMIndexedColumn column = (CNSMIndexedColumn)((CNSMIndex)this.Source).IndexedColumns[i];
        if (column.Column.Name != ((CNSMIndexedColumn)((CNSMIndex)this.Target).IndexedColumns[i]).Column.Name) return null;
        retVal[i] = column.Column.Name;
      }
      return retVal;
    }
    #endregion IDCPairUnique members
  }
}
