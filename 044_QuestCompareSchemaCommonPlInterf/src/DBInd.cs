namespace Quest.Compare.Schema.Common.PlInterfaces
{
    //Recommended not to change the order enum items - may broke compatibility issues in common modules
    public enum DBInd
    {
        /// <summary>
        /// The values are fixed explicitly, because stored or shared modules depend on these
        /// numbers.
        /// </summary>
        Unknown     = 0,
        MSSQL       = 1,
        Oracle      = 2,
        MySQL       = 3,
        DB2         = 4,
        Interbase   = 5,
        Cybase      = 6,
        NONE = Unknown, MYSQL = MySQL, MySql = MySQL, ORACLE = Oracle, SYBASE = Cybase, Sybase = Cybase,
        POSTGRES = 7, PgSQL = POSTGRES, INFORMIX = 8,
        // Option groups of the settings log: source side, target side, product specific.
        csSourceDBInd = 9, csTargetDBInd = 10, Target = csTargetDBInd, PlSpecific = 11
    }
}
