using System;
using Quest.Toad.Util;

namespace Quest.Toad.Db.Functions
{
  /// <summary>
  /// Inserts a value into the statement text as it is, neither bound nor quoted.
  /// </summary>
  public sealed class UnquoteFunction : SqlFunction
  {
    private UnquoteFunction()
      : base("Unquote")
    {
    }

    public override string ImplementCall(Connection conn, string function, string par)
    {
      return par;
    }

    public override string DescribeCall(string function)
    {
      return Global.GetString(typeof(UnquoteFunction), "Insert the value as it is.", new object[0]);
    }

    public static void Init()
    {
      new UnquoteFunction();
    }
  }
}
