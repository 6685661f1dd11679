using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing.Design;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLMSSQL
{
    public enum MSSQLIndexType
    {
        Standart,
        Primary,
        Unique,
        Spatial,
        Fulltext
    };

    public enum MSSQLTypeParameter
    {
        IsPrecise = 0x00000100,
        /// <summary>
        /// This value includes the IsPrecise bit, so a check for IsPrecise also matches IsScaled.
        /// </summary>
        IsScaled = 0x00000300,
        HasZeroDefault = 0x00000400,
        IsTextOrBlob = 0x00000800
    }
}
