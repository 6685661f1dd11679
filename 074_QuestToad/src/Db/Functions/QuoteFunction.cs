using System;
using Quest.Toad.Util;

namespace Quest.Toad.Db.Functions
{
  /// <summary>
  /// Inserts a value as an object name, quoted the way the connection's database needs.
  /// </summary>
  public sealed class QuoteFunction : SqlFunction
  {
    private QuoteFunction()
      : base("Quote")
    {
    }

    public override string ImplementCall(Connection conn, string function, string par)
    {
      return conn.Scheme.Quote(conn, par, true);
    }

    public override string DescribeCall(string function)
    {
      return Global.GetString(typeof(QuoteFunction), "Insert the value as a quoted object name.", new object[0]);
    }

    public static void Init()
    {
      new QuoteFunction();
    }
  }
}
