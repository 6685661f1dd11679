namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// The messages the synchronisation of a pair can raise; each has a format string in the
    /// resources under "SyncMessage_" and its name.
    /// </summary>
    public enum MySyncMsgId
    {
        ErrorMsg,
        TableCreated,
        Notice_RowFormat_Changed,
        ExcludedAutoIncrement,
        IgnoreIndex,
        IgnoreIndexSpatial,
        NotExistsGrantee,
        NotSupportedStoredFunctionType,
        NotSupported_PackKeys,
        NotSupported_CheckSum,
        NotSupported_RowFormt,
        NotSupported_AutoIncr,
        NotSupported_DelayKey,
        NotSupported_InsMethd,
        NotSupported_FKeys,
        NotSupported_FullTxtI,
        NotSupported_CharSet,
        PermissionIssue_UserNameNotFound,
        RecreatingIncompatible,
        cnsmsgidInvalidParentKey,
        cnsmsgidInvalidPermissionsObjectUser,
        cnsmsgidUnsupportedProcedure
    }
}
