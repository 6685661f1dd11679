using Quest.FastData;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// Writes rows as text in columns of fixed width: a column's FixedWidth, else the export's
	/// Width; longer values are cut.
	/// </summary>
	public sealed class WriterFixedWidth : WriterText
	{
		public WriterFixedWidth(ITrl tableTrl, object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
		}

		protected override string Field(string text, bool isString, FastColumn column)
		{
			object width = column.ExtendedProperties["FixedWidth"];
			int size = width is int ? (int)width : options.Width;
			if (size <= 0)
				return text;
			return text.Length > size ? text.Substring(0, size) : text.PadRight(size);
		}
	}
}
