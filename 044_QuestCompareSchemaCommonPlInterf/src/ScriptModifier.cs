using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Each modifier applies to the engine named beside it. IScriptBuilder sets, tests and clears
  /// them one at a time.
  /// </summary>
  [Serializable]
  /// <summary>
  /// Modificators for all types of sync scripts
  /// </summary>
  public enum ScriptModifier
  {
    /// <summary>
    /// Means no modifier is set.
    /// </summary>
    None = 0,

    IndexInTableDefinition = 1,      // Mysql
    CommaAfterScript = 2,            // Mysql

    SourceObjectRecreation = 3,      // Informix

    ForceRecreation = 4,             // DB2

    /// <summary>
    /// Modifiers 5 and 6 belong together: one replaces user types with their base types and the
    /// other restores them.
    /// </summary>
    UDTsReplaceWithBase = 5,         // DB2 (to work around the IBM's DB2 CLI bug)
    UDTsRestoreFromBase = 6,         // DB2

    /// <summary>
    /// Flag for SQL Server.
    /// </summary>
    UddtsAltered = 7,                 // Sql Server
    NoAlter = IndexInTableDefinition, Mode_NoAlter = IndexInTableDefinition,
    Show_CommaSeparators = CommaAfterScript, Declare = CommaAfterScript,
    SmartAlter = 8
  }
}
