/*
 * Supplies the choices for formatting integer columns, each pairing a .NET numeric format string
 * with a localized label, plus a long sample value for previewing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.ColumnDefine
{
    class IntegerConfigDefine : ConfigDefineBase
    {
        protected override object GetSampleValue()
        {
            // A long, so the preview goes through integer formatting; with N0 it shows group
            // separators, for example 1,234,567,890 in an en-US culture.
            return 1234567890L;
        }

        internal override List<ColumnFormat> GetFormats()
        {
            return new List<ColumnFormat>() { 
                    new ColumnFormat("G0", Global.GetString(typeof(IntegerConfigDefine),"General")),
                    new ColumnFormat("N0" , Global.GetString(typeof(IntegerConfigDefine),"Number")),
                    new ColumnFormat("D", Global.GetString(typeof(IntegerConfigDefine),"Decimal")),
                    new ColumnFormat("F0", Global.GetString(typeof(IntegerConfigDefine),"Fixed-point")) };
        }
    }
}
