using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Перечень объектов SQL.
	/// </summary>
	public enum SQLObject
	{
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 0,

    //RootManager
    //SNSServer
    //SNSServers

    /// <summary>
    /// Server
    /// </summary>
		Server,
    /// <summary>
    /// Servers
    /// </summary>
    Servers,

    //SNSDatabase
    //SNSDatabases

    /// <summary>
    /// Database
    /// </summary>
    Database,
    /// <summary>
    /// Databases
    /// </summary>
    Databases,

    //SNSSchema (alias for database)
    //SNSSchemas (alias for database)

    /// <summary>
    /// Schema
    /// </summary>
    Schema,
    /// <summary>
    /// Schemas
    /// </summary>
    Schemas,

    //SNSUser
    //SNSUsers

    /// <summary>
    /// User
    /// </summary>
    User,
    /// <summary>
    /// Users
    /// </summary>
    Users,

    //SNSRole
    //SNSRoles

    /// <summary>
    /// Role
    /// </summary>
    Role,
    /// <summary>
    /// Roles
    /// </summary>
    Roles,

    //SNSTablespace
    //SNSTablespaces

    /// <summary>
    /// Tablespace
    /// </summary>
    Tablespace,
    /// <summary>
    /// Tablespaces
    /// </summary>
    Tablespaces,

    //SNSRemoteServer
    //SNSRemoteServers

    /// <summary>
    /// RemoteServer
    /// </summary>
    RemoteServer,
    /// <summary>
    /// RemoteServers
    /// </summary>
    RemoteServers,

    //SNSEngine
    //SNSEngines

    /// <summary>
    /// Engine
    /// </summary>
    Engine,
    /// <summary>
    /// Engines
    /// </summary>
    Engines,

    //SNSVariable
    //SNSVariables

    /// <summary>
    /// Variable
    /// </summary>
    Variable,
    /// <summary>
    /// Variables
    /// </summary>
    Variables,

    //SNSCharset
    //SNSCharsets

    /// <summary>
    /// Charset
    /// </summary>
    Charset,
    /// <summary>
    /// Charsets
    /// </summary>
    Charsets,

    //SNSCollation
    //SNSCollations

    /// <summary>
    /// Collation
    /// </summary>
    Collation,
    /// <summary>
    /// Collations
    /// </summary>
    Collations,

    //SNSTable
    //SNSTables

    /// <summary>
    /// Table
    /// </summary>
    Table,
    /// <summary>
    /// Tables
    /// </summary>
    Tables,

    //SNSView
    //SNSViews

    /// <summary>
    /// View
    /// </summary>
    View,
    /// <summary>
    /// Views
    /// </summary>
    Views,

    //SNSTrigger
    //SNSTriggers

    /// <summary>
    /// Trigger
    /// </summary>
    Trigger,
    /// <summary>
    /// Triggers
    /// </summary>
    Triggers,

    //SNSIndex
    //SNSIndexes

    /// <summary>
    /// Index
    /// </summary>
    Index,
    /// <summary>
    /// Indexes
    /// </summary>
    Indexes,

    //SNSProcedure
    //SNSProcedures

    /// <summary>
    /// Procedure
    /// </summary>
    Procedure,
    /// <summary>
    /// Procedures
    /// </summary>
    Procedures,

    //SNSFunction
    //SNSFunctions

    /// <summary>
    /// Function
    /// </summary>
    Function,
    /// <summary>
    /// Functions
    /// </summary>
    Functions,

    //SNSMaterializedView
    //SNSMaterializedViews

    /// <summary>
    /// MaterializedView
    /// </summary>     
    MaterializedView,
    /// <summary>
    /// MaterializedViews
    /// </summary>
    MaterializedViews,

    //SNSMaterializedViewLog
    //SNSMaterializedViewLogs

    /// <summary>
    /// MaterializedViewLog
    /// </summary> 
    MaterializedViewLog,
    /// <summary>
    /// MaterializedViewLogs
    /// </summary>
    MaterializedViewLogs,

    //SNSPolicy
    //SNSPolicies

    /// <summary>
    /// Policy
    /// </summary>
    Policy,
    /// <summary>
    /// Policies
    /// </summary>
    Policies,

    //SNSPolicyGroup
    //SNSPolicyGroups

    /// <summary>
    /// PolicyGroup
    /// </summary>
    PolicyGroup,
    /// <summary>
    /// PolicyGroups
    /// </summary>
    PolicyGroups,

    //SNSRefreshGroup
    //SNSRefreshGroups

    /// <summary>
    /// RefreshGroup
    /// </summary>
    RefreshGroup,
    /// <summary>
    /// RefreshGroups
    /// </summary>
    RefreshGroups,

    //SNSDBLink
    //SNSDBLinks

    /// <summary>
    /// DBLink
    /// </summary>       
    DBLink,
    /// <summary>
    /// DBLinks
    /// </summary>
    DBLinks,

    //SNSSchedulerJob
    //SNSSchedulerJobs

    /// <summary>
    /// SchedulerJob
    /// </summary>       
    SchedulerJob,
    /// <summary>
    /// SchedulerJobs
    /// </summary>
    SchedulerJobs,

    //SNSSchedulerProgram
    //SNSSchedulerPrograms

    /// <summary>
    /// SchedulerProgram
    /// </summary>       
    SchedulerProgram,
    /// <summary>
    /// SchedulerPrograms
    /// </summary>
    SchedulerPrograms,

    //SNSSchedulerSchedule
    //SNSSchedulerSchedules

    /// <summary>
    /// SchedulerSchedule
    /// </summary>       
    SchedulerSchedule,
    /// <summary>
    /// SchedulerSchedules
    /// </summary>
    SchedulerSchedules,

    //SNSJavaSource
    //SNSJavaSources

    /// <summary>
    /// JavaSource
    /// </summary>   
    JavaSource,
    /// <summary>
    /// JavaSources
    /// </summary>
    JavaSources,

    // Firebird specific

    /// <summary>
    /// Alias
    /// </summary>
    Alias,
    /// <summary>
    /// Aliases
    /// </summary>
    Aliases,
    /// <summary>
    /// Nickname
    /// </summary>
    Nickname,
    /// <summary>
    /// Nicknames
    /// </summary>
    Nicknames,
    /// <summary>
    /// Method
    /// </summary>
    Method,
    /// <summary>
    /// Methods
    /// </summary>
    Methods,

    // Oracle and DB2
    /// <summary>
    /// Package
    /// </summary>
    Package,
    /// <summary>
    /// Packages
    /// </summary>
    Packages,
    /// <summary>
    /// Cluster
    /// </summary>
    Cluster,
    /// <summary>
    /// Clusters
    /// </summary>
    Clusters,

    // Oracle

    /// <summary>
    /// Datatype
    /// </summary>
    Datatype,
    /// <summary>
    /// Datatypes
    /// </summary>
    Datatypes,

    // Oracle
    /// <summary>
    /// StructuredType
    /// </summary>
    StructuredType,
    /// <summary>
    /// StructuredTypes
    /// </summary>
    StructuredTypes,

    /// <summary>
    /// CollectionType
    /// </summary>
    CollectionType,
    /// <summary>
    /// CollectionTypes
    /// </summary>
    CollectionTypes,

    /// <summary>
    /// Sequence
    /// </summary>
    Sequence,
    /// <summary>
    /// Sequences
    /// </summary>
    Sequences,

    /// <summary>
    /// Job
    /// </summary>
    Job,
    /// <summary>
    /// Jobs
    /// </summary>
    Jobs,

    /// <summary>
    /// Dimension
    /// </summary>
    Dimension,
    /// <summary>
    /// Dimensions
    /// </summary>
    Dimensions,

    /// <summary>
    /// Queue
    /// </summary>
    Queue,
    /// <summary>
    /// Queues
    /// </summary>
    Queues,

    /// <summary>
    /// Library
    /// </summary>
    Library,
    /// <summary>
    /// Libraries
    /// </summary>
    Libraries,

    /// <summary>
    /// Column
    /// </summary>
    Column,
    /// <summary>
    /// Columns
    /// </summary>
    Columns,

    /// <summary>
    /// Parameter
    /// </summary>
    Parameter,
    /// <summary>
    /// Parameters
    /// </summary>
    Parameters,

    /// <summary>
    /// KeyPrimary
    /// </summary>
    KeyPrimary,
    /// <summary>
    /// KeysPrimary
    /// </summary>
    KeysPrimary,

    /// <summary>
    /// KeyUnique
    /// </summary>
    KeyUnique,
    /// <summary>
    /// KeysUnique
    /// </summary>
    KeysUnique,

    /// <summary>
    /// KeyForeign
    /// </summary>
    KeyForeign,
    /// <summary>
    /// KeysForeign
    /// </summary>
    KeysForeign,

    // MS SQL Server
    /// <summary>
    /// Check
    /// </summary>
    Check,
    /// <summary>
    /// Checks
    /// </summary>
    Checks,

    /// <summary>
    /// Constraints
    /// </summary>
    Constraints,

    /// <summary>
    /// Permission
    /// </summary>
    Permission,
    /// <summary>
    /// Permissions
    /// </summary>
    Permissions,

    /// <summary>
    /// Reference
    /// </summary>
    Reference,
    /// <summary>
    /// References
    /// </summary>
    References, //View references
    // Other spellings of the same kinds, as the MySQL model and the UI name them.
    None = Unknown, Unspecified = Unknown,
    DB = Database,
        SERVER_USER = User, DBUser = User, otUser = User,
    ENGINE = Engine, VARIABLE = Variable, CHARSET = Charset, dbCharacterset = Charset, COLLATION = Collation,
    TABLE = Table, otTable = Table, VIEW = View, otView = View,
    TRIGGER = Trigger, otTrigger = Trigger, SO_TRIGGERS = Triggers,
    INDEX = Index, otIndex = Index,
    PROCEDURE = Procedure, SO_PROCEDURE = Procedure, otSP = Procedure, dbRoutine = Procedure,
    FUNCTION = Function, SO_FUNCTION = Function, otFunction = Function,
    PACKAGE = Package, CLUSTER = Cluster, DATATYPE_DISTINCT = Datatype, DATATYPE_STRUCTURED = StructuredType,
    DATATYPE_COLLECTION = CollectionType, SEQUENCE = Sequence, JOB = Job, DIMENSION = Dimension,
    PrimaryKey = KeyPrimary, dbPrimaryKey = KeyPrimary, UniqueConstraint = KeyUnique,
    ForeignKey = KeyForeign, FKEY = KeyForeign, FK = KeyForeign, Key_Foreign = KeyForeign, otForeignKey = KeyForeign,
    CheckConstraint = Check, KeyCheck = Check,
    dbPermission = Permission, TablePermissions = Permissions, ReferenceLink = Reference,
    // A MySQL database is the schema of its objects.
DATABASE = Schema, DataBase = Schema, SO_DATABASE = Schema, otDatabase = Schema,
// Kinds no enum above names.
    BindRuleConstraint, CSchema, Synonym, SYNONYM = Synonym, Catalog, TriggerRef, otRoutine, otUDF,
    otEvent, otPartition, otSQLScript, SO_PACKAGE_BODY, ViewConstraint, ReferencedView, ReferencedViewConstraint,
    ReferencedSequence, ReferencedSynonym, ReferencedMaterializedViewLog
	}

}
