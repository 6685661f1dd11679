/*
 * Defines a hidden Int32 column attribute named "Precision". Its value falls back to 0 whenever
 * the base lookup returns null.
 */
using System;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Util;

namespace Quest.Toad.ModelerDrawing.SqlServer
{
	/// <summary>
	/// Precision attribute of a column.
	/// </summary>
	public sealed class ColumnPrecisionAttribute : ColumnAttribute
	{
    public ColumnPrecisionAttribute() : base (AttributeName)
    {
      this.Type = typeof(Int32);
      this.Visible = false;
    }


    public static string AttributeName
    {
      get
      {
        return "Precision";
      }
    }


    public override object GetValue(ColumnObject column)
    {
      object value = base.GetValue (column);
      // A missing value reads as precision 0 rather than null.
      if (value != null)
        return value;
      // Default precision
      return 0;
    }
  }
}
