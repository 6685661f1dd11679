namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// MySQL column data types. Bit 2048 marks the long character and binary types (varchar,
    /// text, blob), which older InnoDB cannot index.
    /// </summary>
    public enum MySQLDataType
    {
        Tinyint = 1, Smallint = 2, Mediumint = 3, Int = 4, Bigint = 5, Float = 6, Double = 7, Decimal = 8, Bit = 9,
        Date = 10, Datetime = 11, Timestamp = 12, Time = 13, Year = 14,
        Char = 15, Enum = 16, Set = 17,
        Geometry = 18, Point = 19, Linestring = 20, Polygon = 21, Multipoint = 22, Multilinestring = 23, Multipolygon = 24, Geometrycollection = 25,
        Varchar = 2048 | 26, Tinytext = 2048 | 27, Text = 2048 | 28, Mediumtext = 2048 | 29, Longtext = 2048 | 30,
        Tinyblob = 2048 | 31, Blob = 2048 | 32, Mediumblob = 2048 | 33, Longblob = 2048 | 34
    }
}
