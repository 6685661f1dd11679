using System;
using Quest.Toad.Exceptions;
using Quest.Toad.Db;
namespace Quest.Toad.Exceptions
{
  /// <summary>
  /// Subclass of DatabaseException with no state of its own. Its three constructors forward their
  /// arguments unchanged to the matching base constructors, so it can be caught separately.
  /// </summary>
  public class ProcessedExecutionException : DatabaseException
  {
    public ProcessedExecutionException(string message, int errorNumber, int errorLine, int errorPosition, IConnection connection, Exception innerException, bool locked, string name)
      : base(message, errorNumber, errorLine, errorPosition, connection, innerException, locked, name)
    {
    }

    public ProcessedExecutionException(string message, IConnection connection, Exception innerException)
      : base(message, connection, innerException)
    {
    }

    public ProcessedExecutionException(string message, IConnection connection)
      : base(message, connection)
    {
    }

  }
}
