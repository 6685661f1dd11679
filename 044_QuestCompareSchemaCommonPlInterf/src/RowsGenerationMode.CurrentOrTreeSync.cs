namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Режим генерации строк
  /// </summary>
  public enum RowsGenerationMode
  {
    /// <summary>
    /// CurrentOnly
    /// </summary>
    CurrentOnly,            //Script for the current pair table only

    /// <summary>
    /// TreeSync
    /// </summary>
    TreeSync,            //Script for the whole Tree Sync
  }
}
