namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Тип транзакции
  /// </summary>
  public enum RowsTransactionType
  {
    /// <summary>
    /// Нет транзакции
    /// </summary>
    NoTransaction,              // All script will be displayed as is
    /// <summary>
    /// Вся последовательность внутри транзакции
    /// </summary>
    WholeScriptInTransaction,       // The whole script will be enclosed in transaction
    /// <summary>
    /// Каждая таблица с устоновленной транзакцией
    /// </summary>
    EachTableInTransaction,         // Each table inserts/deletes/updates will be enclosed in transactions
    /// <summary>
    /// Каждая операция с установленной транзакцией
    /// </summary>
    EachOperationInTransaction,     // Each operation (insert/delete/update) will be enclosed in transaction 
  }
}
