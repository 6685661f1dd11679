using System;
using Quest.Toad.Util;

namespace Quest.Toad.Db.Functions
{
  /// <summary>
  /// Marks the select list a row count replaces ({{Count(Start)}} ... {{Count(End)}}, or the
  /// Surround pair that a count wraps); in the query itself the marks stand for nothing.
  /// </summary>
  public sealed class CountFunction : SqlFunction
  {
    private CountFunction()
      : base("Count")
    {
    }

    public override string ImplementCall(Connection conn, string function, string par)
    {
      return String.Empty;
    }

    public override string DescribeCall(string function)
    {
      return Global.GetString(typeof(CountFunction), "Marks the part of the select list that counting rows replaces.", new object[0]);
    }

    public static void Init()
    {
      new CountFunction();
    }
  }
}
