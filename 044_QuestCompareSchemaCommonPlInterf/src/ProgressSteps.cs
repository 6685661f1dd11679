using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Этапы сравнения
  /// </summary>
  public enum ProgressSteps
  {
    /// <summary>
    /// Values are implicit from 0, so Standard is 0, Exception is 1 and Users is 2. Inserting a
    /// member shifts every later value, which breaks anything stored or indexed by number. Append
    /// new steps at the end.
    /// </summary>
    Standard = 0,
    Exception,

    //Common
    Users,
    Roles,
    Rules,
    Defaults,
    Datatypes,
    Procedures,
    Views,
    Functions,
    Tables,
    Triggers,
    Statistics,

    Servers,
    Databases,
    Schemas,
    Tablespaces,
    RemoteServers,
    Aliases,
    Nicknames,
    Methods,
    Packages,
    Clusters,
    StructuredTypes,
    Sequences,
    Jobs,
    Synonyms,
    Dimensions,
    Indexes,
    Columns,
    Parameters,
    KeysPrimary,
    KeysUnique,
    KeysForeign,
    Checks,
    Constraints,
    Permissions,

    //MySQL
    // common:
    // Databases
    // Tables
    // Tables::Columns
    // Tables::Indexes
    // Tables::Constraints
    Engines,
    /// <summary>
    /// Step for MySQL.
    /// </summary>
    Variables,
    Charsets,
    Collations,

    //Oracle
    // common:
    // Users
    // Roles
    // Tablespaces
    // Tables
    // Tables::Columns
    // Synonyms, Libraries, MaterializedViews, MaterializedViewLogs, Queues, RefreshGroups, DBLinks
    References,
    /// <summary>
    /// Step for Oracle.
    /// </summary>
    JavaSources,
    Policies,
    PolicyGroups,
    Libraries,
    MaterializedViews,
    MaterializedViewLogs,
    Queues,
    RefreshGroups,
    DBLinks,

    //SQLServer extended
    SchedulerJobs,
    /// <summary>
    /// Step for SQL Server.
    /// </summary>
    SchedulerPrograms,
    SchedulerSchedules
  }
}
