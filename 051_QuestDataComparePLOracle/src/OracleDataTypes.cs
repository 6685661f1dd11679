namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Oracle data types as DATA_TYPE names them, without the bracketed parts and with "_" for blanks.
    /// </summary>
    public enum OracleDataTypes
    {
        Unknown,
        VARCHAR2, NVARCHAR2, CHAR, NCHAR, CLOB, NCLOB, LONG,
        NUMBER, FLOAT, BINARY_FLOAT, BINARY_DOUBLE,
        DATE, TIMESTAMP, TIMESTAMP_WITH_TIME_ZONE, TIMESTAMP_WITH_LOCAL_TIME_ZONE,
        INTERVAL_YEAR_TO_MONTH, INTERVAL_DAY_TO_SECOND,
        RAW, LONG_RAW, BLOB, BFILE, ROWID, UROWID, XMLTYPE
    }
}
