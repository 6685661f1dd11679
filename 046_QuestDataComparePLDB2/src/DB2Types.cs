using System;

namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// System Tables
    /// </summary>
    public enum CNSDB2DataTables
    {
        Tables,
        Columns,
        Indexes,
        Views,
        Triggers,
        Schemas,
        Datatypes,
        Checks,
        PrimaryKeys,
        ForeignKeys,
        ConstrColumns,
        Constraints
    }
    /// <summary>
    /// RESTRICT | NO ACTION | CASCADE | SET NULL
    /// </summary>
    public enum ForeignKeyOnDelete
    {
        NoAction,
        Restrict,
        Cascade,
        SetNull
    }
    /// <summary>
    /// RESTRICT | NO ACTION
    /// </summary>
    public enum ForeignKeyOnUpdate
    {
        NoAction,
        Restrict
    }



    /// <summary>
    /// DB2 data type identifiers
    /// </summary>
    public enum CNSDB2DataType
    {
        Date = 100,
        Time = 104,
        Timestamp = 108,
        Xml = 144,
        Blob = 124,
        Clob = 44,
        DBClob = 76,
        /// <summary>
        /// DataLink
        /// </summary>
        Datalink = 128,
        Double = 8,
        Real = 10,
        Decimal = 16,
        Decfloat = 4,
        Smallint = 28,
        Integer = 24,
        Bigint = 20,
        Character = 60,
        Varchar = 56,
        Long_varchar = 52,
        Graphic = 92,
        Vargraphic = 88,
        Long_vargraphic = 84,
        Reference = 1,
        RowID = 200,
        /// <summary>
        /// Binary
        /// </summary>
        Binary = 132,
        /// <summary>
        /// Varbinary
        /// </summary>
        VarBinary = 136
    }

    public enum DB2IndexType
    {
        Index,
        PrimaryKey,
        UniqueKey,
        UniqueIndex,
        UniqueWhereNotNull
    }
}
