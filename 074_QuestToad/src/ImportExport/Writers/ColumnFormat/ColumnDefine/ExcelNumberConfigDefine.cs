/*
 * Supplies a sample number for previews and six format choices. Each choice pairs a .NET numeric
 * format string with a caption looked up through Global.GetString, keyed by NumberConfigDefine's
 * type rather than this class.
 */
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.ColumnDefine
{
    class ExcelNumberConfigDefine : ConfigDefineBase
    {
        protected override object GetSampleValue()
        {
            // The sample has ten integer digits and a fraction, so the formats differ visibly. In
            // en-US, "N" gives 1,234,567,890.12, "E" gives 1.234568E+009 and "F" gives
            // 1234567890.12.
            return 1234567890.123;
        }

        internal override List<ColumnFormat> GetFormats()
        {
            return new List<ColumnFormat>
                       {
                           new ColumnFormat("", Global.GetString(typeof(NumberConfigDefine), "Standard")),
                           new ColumnFormat("G",
                                            Global.GetString(typeof(NumberConfigDefine), "General")),
                           new ColumnFormat("g",
                                            Global.GetString(typeof(NumberConfigDefine), "General (lowercase exponent)")),
                           new ColumnFormat("N",
                                            Global.GetString(typeof(NumberConfigDefine), "Number")),
                           new ColumnFormat("E",
                                            Global.GetString(typeof(NumberConfigDefine), "Scientific (exponential)")),
                           new ColumnFormat("F",
                                            Global.GetString(typeof(NumberConfigDefine), "Fixed-point"))
                       };
        }
    }
}
