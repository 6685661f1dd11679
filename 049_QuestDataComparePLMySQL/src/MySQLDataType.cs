namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// MySQL column data types, as SHOW COLUMNS names them.
    /// </summary>
    public enum MySQLDataType
    {
        Unknown,
        Tinyint, Smallint, Mediumint, Int, Bigint, Float, Double, Decimal, Bit,
        Date, Datetime, Timestamp, Time, Year,
        Char, Varchar, Tinytext, Text, Mediumtext, Longtext, Enum, Set,
        Tinyblob, Blob, Mediumblob, Longblob,
        Geometry, Point, Linestring, Polygon, Multipoint, Multilinestring, Multipolygon, Geometrycollection
    }
}
