namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Тип выборки данных
  /// </summary>
  public enum RowsExtractionType
  {
    /// <summary>
    /// Default rows extraction mode
    /// </summary>
    Default,                    // Default rows extraction mode 

    /// <summary>
    /// Require: NExection (percents)
    /// </summary>
    Top_N_Percents,             // Require: NExection (percents)
    /// <summary>
    /// Require: NExecntion (rows count)
    /// </summary>
    Top_N_Records,              // Require: NExecntion (rows count)
    /// <summary>
    /// Require: NExecntion (every N record)
    /// </summary>
    Each_N_Record,              // Require: NExecntion (every N record)
    /// <summary>
    /// Require: NExecntion (percents, 0-100)
    /// </summary>
    Random_N_Percents,          // Require: NExecntion (percents, 0-100)
  }
}
