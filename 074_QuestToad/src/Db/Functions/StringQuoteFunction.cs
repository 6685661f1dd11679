/*
 * Implements the SQL function "StringQuote", which turns its argument into a single-quoted string
 * literal. Instances are created only through Init, which passes the function name to the
 * SqlFunction constructor.
 */
using System;
using System.Text;
using Util=Quest.Toad.Util.Global;

namespace Quest.Toad.Db.Functions
{
  /// <summary>
  /// Inserts a value as a quoted string constant.
  /// </summary>
  public sealed class StringQuoteFunction : SqlFunction
  {
    private StringQuoteFunction()
      : base("StringQuote")
    {
    }


    public override string ImplementCall(Connection conn, string function, string par)
    {
      // Embedded quotes are doubled, so the input it's becomes 'it''s'.
      return string.Format("'{0}'", par.Replace("'", "''"));
    }


    public override string DescribeCall(string function)
    {
      return Quest.Toad.Util.Global.GetString(typeof(StringQuoteFunction), "Insert the value as a string constant.", new object[0]);
    }


    public static void Init()
    {
      new Functions.StringQuoteFunction();
    }
  }
}
