/*
 * Names the ASE data types the comparison knows; the underlying byte holds every listed value, the
 * largest being 190.
 */
namespace Quest.DataCompare.PLSybase
{
    /// <summary>
    /// ASE system data types by their systypes.usertype.
    /// </summary>
    public enum SybaseAseDatatypes : byte
    {
        Char = 1,
        Varchar = 2,
        Binary = 3,
        Varbinary = 4,
        Tinyint = 5,
        Smallint = 6,
        Int = 7,
        Float = 8,
        /// <summary>
        /// Numbers without a member, such as 9 or 13 to 15, still cast to this type but have no
        /// name.
        /// </summary>
        Numeric = 10,
        Money = 11,
        Datetime = 12,
        Bit = 16,
        Text = 19,
        Image = 20,
        Smallmoney = 21,
        Smalldatetime = 22,
        Real = 23,
        Nchar = 24,
        Nvarchar = 25,
        Decimal = 26,
        Unichar = 34,
        Univarchar = 35,
        Unitext = 36,
        Date = 37,
        Time = 38,
        Bigint = 43,
        Timestamp = 80,
        Bigdatetime = 189,
        Bigtime = 190
    }
}
