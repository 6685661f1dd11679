/*
 * Boolean "Nullable" column attribute, shown centered. A column with no stored value reads as
 * nullable, because GetValue turns a null base value into true.
 */
using System;

using Quest.Toad.Util;
using Quest.Toad.ModelerDrawing.Model;
using Quest.Toad.Drawing.Model;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.ModelerDrawing.SqlServer
{
	public sealed class ColumnNullableAttribute : ColumnAttribute
	{
		public ColumnNullableAttribute() : base(AttributeName)
		{
			this.Type = typeof(bool);
			this.CaptionAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		}

		public static string AttributeName
		{
			get { return "Nullable"; }
		}

		public override object GetValue(ColumnObject column)
		{
			object val = base.GetValue(column);
			return val != null ? val : true;
		}
	}
}
