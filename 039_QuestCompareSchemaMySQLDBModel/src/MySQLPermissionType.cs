using System;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// MySQL privileges as bit flags; the names are written into GRANT statements with '_' as a
    /// space. PRIVILEGE_UNKNOWN: no privilege.
    /// </summary>
    [Flags]
    public enum MySQLPermissionType
    {
        PRIVILEGE_UNKNOWN = 0,
        SELECT = 1 << 0,
        INSERT = 1 << 1,
        UPDATE = 1 << 2,
        DELETE = 1 << 3,
        CREATE = 1 << 4,
        DROP = 1 << 5,
        GRANT_OPTION = 1 << 6,
        REFERENCES = 1 << 7,
        INDEX = 1 << 8,
        ALTER = 1 << 9,
        CREATE_TEMPORARY_TABLES = 1 << 10,
        EXECUTE = 1 << 11,
        LOCK_TABLES = 1 << 12,
        CREATE_VIEW = 1 << 13,
        CREATE_ROUTINE = 1 << 14,
        ALTER_ROUTINE = 1 << 15
    }
}
