using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// Result of copying a job.
    /// </summary>
    public enum CopyResult
    {
        /// <summary>
        /// The job was copied.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The job was not copied.
        /// </summary>
        Failure = 1,

        /// <summary>
        /// The job was copied with warnings.
        /// </summary>
        Warnings = 2
    }

    /// <summary>
    /// Type of operator notification.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// E-mail notification.
        /// </summary>
        Mail = 0,

        /// <summary>
        /// Net send notification.
        /// </summary>
        NetSend = 1,

        /// <summary>
        /// Pager notification.
        /// </summary>
        Pager = 2
    }

    /// <summary>
    /// UI components of the SqlNsJM library.
    /// </summary>
    [Flags]
    public enum SQLNSComponents
    {
        /// <summary>
        /// No component.
        /// </summary>
        None = 0,

        /// <summary>
        /// Connection properties dialog.
        /// </summary>
        ConnectionProperties = 1,

        /// <summary>
        /// Operator properties dialog.
        /// </summary>
        Operator = 2,

        /// <summary>
        /// Alert properties dialog.
        /// </summary>
        Alert = 4,

        /// <summary>
        /// Job properties dialog.
        /// </summary>
        Job = 8,

        /// <summary>
        /// Job step properties dialog.
        /// </summary>
        JobStep = 16,

        /// <summary>
        /// Error message search dialog.
        /// </summary>
        ErrorMessage = 32,

        /// <summary>
        /// Schedule properties dialog.
        /// </summary>
        Schedule = 64,

        /// <summary>
        /// All components.
        /// </summary>
        All = 127
    }

    /// <summary>
    /// Type of a stored procedure.
    /// </summary>
    public enum StoredProcedureType
    {
        /// <summary>
        /// Extended stored procedure.
        /// </summary>
        Extended = 0,

        /// <summary>
        /// Macro stored procedure.
        /// </summary>
        Macro = 1,

        /// <summary>
        /// Standard stored procedure.
        /// </summary>
        Standart = 2,

        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown = 3,

        /// <summary>
        /// Replication filter procedure.
        /// </summary>
        ReplicationFilter = 4
    }
}
