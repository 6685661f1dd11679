using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Values are explicit so that the stored form stays stable.
  /// </summary>
  [Serializable]
  /// <summary>
  /// Режим построения скрипта.
  /// </summary>
  public enum ScriptBuildMode
  {
    /// <summary>
    /// Режим по умолчанию.
    /// </summary>
    Default = 0,    //Default Build Script Mode
    
    /// <summary>
    /// Построение скрипта непрерывным способом.
    /// </summary>
    Continuous = 1,    //All Command Groups will be merged into the one string 
                  //in right order when IScriptBuilder.BuildScript() executed
                  // Appends to the text built so far instead of starting anew.
                  ImmutableMode = 2, AfterSync = ImmutableMode, Alter = ImmutableMode, scbtName = ImmutableMode,
                  Normal = Default, Complete = Default, scbtAll = Default
  }
}
