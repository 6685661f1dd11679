namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Column type ids (CNSDB2Column.DataType) that scripting treats apart.
    /// </summary>
    public enum COLUMNS_DATA_TYPE
    {
        DB2_DATE = CNSDB2DataType.Date,
        DB2_TIME = CNSDB2DataType.Time,
        DB2_TIMESTAMP = CNSDB2DataType.Timestamp,
        DB2_XML = CNSDB2DataType.Xml,
        DB2_STRUCTURED = SQLDataTypes.ROW_TYPE
    }
}
