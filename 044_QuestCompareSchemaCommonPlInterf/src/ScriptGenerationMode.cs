using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{ 
  [Serializable]
  /// <summary>
  /// Режим генерации скрипта
  /// </summary>
  public enum ScriptGenerationMode
  {
    /// <summary>
    /// По умолчанию
    /// </summary>
    Default = 0,    //Default Script Generation Mode
    
    /// <summary>
    /// Load DDL
    /// </summary>
    DDL = 1,        //Load DDL , but don't run SyncObject.Generate() 

    /// <summary>
    /// Script covering only the current pair.
    /// </summary>
    CurrentOnly = 2,

    /// <summary>
    /// Script covering the whole tree sync.
    /// </summary>
    TreeSync = 3,      //Script for the whole Tree Sync
    // DDL of each side as it stands (the compare view): names refer to the side's own schema.
    ReplaceDirection = 4, ScriptBlocks = ReplaceDirection, Sync = ReplaceDirection, AfterSync = ReplaceDirection,
    BulkCopy = ReplaceDirection, scgmAlter = ReplaceDirection,
    OnlyCreateTable = 5,
    WithDependent = 6
  }
}
