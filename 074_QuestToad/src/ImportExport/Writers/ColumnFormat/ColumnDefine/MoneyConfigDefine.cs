/*
 * Describes a money column: a sample value plus five standard .NET numeric format strings, each
 * paired with a localized label. As an example of those strings, 1234567.89 formatted with "N2" in
 * an en-US culture gives 1,234,567.89, with "F2" gives 1234567.89, and with "N4" gives
 * 1,234,567.8900.
 */
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.ColumnDefine
{
	sealed class MoneyConfigDefine : ConfigDefineBase
	{
		protected override object GetSampleValue()
		{
			return 1234567.89;
		}

		internal override List<ColumnFormat> GetFormats()
		{
			return new List<ColumnFormat>()
			       {
						new ColumnFormat("G", Global.GetString(typeof(MoneyConfigDefine), "General")), 
						new ColumnFormat("N2", Global.GetString(typeof(MoneyConfigDefine), "Number (2 decimals)")),
						new ColumnFormat("F2", Global.GetString(typeof(MoneyConfigDefine), "Fixed-point (2 decimals)")),
						new ColumnFormat("N4", Global.GetString(typeof(MoneyConfigDefine), "Number (4 decimals)")),
						new ColumnFormat("F4", Global.GetString(typeof(MoneyConfigDefine), "Fixed-point (4 decimals)"))
				   };
		}
	}
}
