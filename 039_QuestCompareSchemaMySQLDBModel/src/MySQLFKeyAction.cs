namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// The ON DELETE / ON UPDATE action of a foreign key; the names are written into scripts with
    /// '_' as a space. dbConstrActionNone: no action given.
    /// </summary>
    public enum MySQLFKeyAction
    {
        dbConstrActionNone = 0,
        RESTRICT,
        CASCADE,
        SET_NULL,
        NO_ACTION,
        SET_DEFAULT
    }
}
