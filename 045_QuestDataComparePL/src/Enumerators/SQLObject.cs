using System;
using System.Collections.Generic;

namespace Quest.DataCompare.PL.Enumerators
{
    /// <summary>
    /// Values are implicit ordinals, with Unknown as 0. Most entries come as a singular kind
    /// followed by its plural collection, and inserting a member renumbers every member after it.
    /// </summary>
    public enum SQLObject
    {
        /// <summary>
        /// Unknown object
        /// </summary>
        Unknown,
        /// <summary>
        /// Object is server.
        /// </summary>        
        Server,
        /// <summary>
        /// Object is servers.
        /// </summary>        
        Servers,
        /// <summary>
        /// Object is database.
        /// </summary>        
        Database,
        /// <summary>
        /// Object is databases.
        /// </summary>        
        Databases,
        /// <summary>
        /// Object is schema.
        /// </summary>        
        Schema,
        /// <summary>
        /// Object is schemas.
        /// </summary>        
        Schemas,
        /// <summary>
        /// Object is user.
        /// </summary>        
        User,
        /// <summary>
        /// Object is users.
        /// </summary>        
        Users,
        /// <summary>
        /// Object is role.
        /// </summary>        
        Role,
        /// <summary>
        /// Object is roles.
        /// </summary>        
        Roles,
        /// <summary>
        /// Object is tablespace.
        /// </summary>        
        Tablespace,
        /// <summary>
        /// Object is tablespaces.
        /// </summary>        
        Tablespaces,
        /// <summary>
        /// Object is remote server.
        /// </summary>        
        RemoteServer,
        /// <summary>
        /// Object is remote servers.
        /// </summary>        
        RemoteServers,
        /// <summary>
        /// Object is engine.
        /// </summary>        
        Engine,
        /// <summary>
        /// Object is engines.
        /// </summary>        
        Engines,
        /// <summary>
        /// Object is variable.
        /// </summary>        
        Variable,
        /// <summary>
        /// Object is variables.
        /// </summary>        
        Variables,
        /// <summary>
        /// Object is charset.
        /// </summary>        
        Charset,
        /// <summary>
        /// Object is charsets.
        /// </summary>        
        Charsets,
        /// <summary>
        /// Object is collation.
        /// </summary>        
        Collation,
        /// <summary>
        /// Object is collations.
        /// </summary>        
        Collations,
        /// <summary>
        /// Object is table.
        /// </summary>        
        Table,
        /// <summary>
        /// Object is tables.
        /// </summary>        
        Tables,
        /// <summary>
        /// Object is view.
        /// </summary>        
        View,
        /// <summary>
        /// Object is views.
        /// </summary>        
        Views,
        /// <summary>
        /// Object is trigger.
        /// </summary>        
        Trigger,
        /// <summary>
        /// Object is triggers.
        /// </summary>        
        Triggers,
        /// <summary>
        /// Object is DDLTrigger.
        /// </summary>        
        DDLTrigger,
        /// <summary>
        /// Object is DDLTriggers.
        /// </summary>        
        DDLTriggers,
        /// <summary>
        /// Object is index.
        /// </summary>        
        Index,
        /// <summary>
        /// Object is indexes.
        /// </summary>        
        Indexes,
        /// <summary>
        /// Object is procedure.
        /// </summary>        
        Procedure,
        /// <summary>
        /// Object is procedures.
        /// </summary>        
        Procedures,
        /// <summary>
        /// Object is function.
        /// </summary>        
        Function,
        /// <summary>
        /// Object is functions.
        /// </summary>        
        Functions,
        /// <summary>
        /// Object is materializedview.
        /// </summary>        
        MaterializedView,
        /// <summary>
        /// Object is materializedviews.
        /// </summary>        
        MaterializedViews,
        /// <summary>
        /// Object is materializedviewlog.
        /// </summary>        
        MaterializedViewLog,
        /// <summary>
        /// Object is materializedviewlogs.
        /// </summary>        
        MaterializedViewLogs,
        /// <summary>
        /// Object is policy.
        /// </summary>        
        Policy,
        /// <summary>
        /// Object is policies.
        /// </summary>        
        Policies,
        /// <summary>
        /// Object is policygroup.
        /// </summary>        
        PolicyGroup,
        /// <summary>
        /// Object is policygroups.
        /// </summary>        
        PolicyGroups,
        /// <summary>
        /// Object is refreshgroup.
        /// </summary>        
        RefreshGroup,
        /// <summary>
        /// Object is refreshgroups.
        /// </summary>        
        RefreshGroups,
        /// <summary>
        /// Object is dblink.
        /// </summary>        
        DBLink,
        /// <summary>
        /// Object is dblinks.
        /// </summary>        
        DBLinks,
        /// <summary>
        /// Object is schedulerjob.
        /// </summary>        
        SchedulerJob,
        /// <summary>
        /// Object is schedulerjobs.
        /// </summary>        
        SchedulerJobs,
        /// <summary>
        /// Object is schedulerprogram.
        /// </summary>        
        SchedulerProgram,
        /// <summary>
        /// Object is schedulerprograms.
        /// </summary>        
        SchedulerPrograms,
        /// <summary>
        /// Object is schedulerschedule.
        /// </summary>        
        SchedulerSchedule,
        /// <summary>
        /// Object is schedulerschedules.
        /// </summary>        
        SchedulerSchedules,
        /// <summary>
        /// Object is javasource.
        /// </summary>        
        JavaSource,
        /// <summary>
        /// Object is javasources.
        /// </summary>        
        JavaSources,
        /// <summary>
        /// Object is alias.
        /// </summary>        
        Alias,
        /// <summary>
        /// Object is aliases.
        /// </summary>        
        Aliases,
        /// <summary>
        /// Object is nickname.
        /// </summary>        
        Nickname,
        /// <summary>
        /// Object is nicknames.
        /// </summary>        
        Nicknames,
        /// <summary>
        /// Object is method.
        /// </summary>        
        Method,
        /// <summary>
        /// Object is methods.
        /// </summary>        
        Methods,
        /// <summary>
        /// Object is package.
        /// </summary>        
        Package,
        /// <summary>
        /// Object is packages.
        /// </summary>        
        Packages,
        /// <summary>
        /// Object is cluster.
        /// </summary>        
        Cluster,
        /// <summary>
        /// Object is clusters.
        /// </summary>        
        Clusters,
        /// <summary>
        /// Object is datatype.
        /// </summary>        
        Datatype,
        /// <summary>
        /// Object is datatypes.
        /// </summary>        
        Datatypes,
        /// <summary>
        /// Object is structuredtype.
        /// </summary>        
        StructuredType,
        /// <summary>
        /// Object is structuredtypes.
        /// </summary>        
        StructuredTypes,
        /// <summary>
        /// Object is collectiontype.
        /// </summary>        
        CollectionType,
        /// <summary>
        /// Object is collectiontypes.
        /// </summary>        
        CollectionTypes,
        /// <summary>
        /// Object is sequence.
        /// </summary>        
        Sequence,
        /// <summary>
        /// Object is sequences.
        /// </summary>        
        Sequences,
        /// <summary>
        /// Object is job.
        /// </summary>        
        Job,
        /// <summary>
        /// Object is jobs.
        /// </summary>        
        Jobs,
        /// <summary>
        /// Object is dimension.
        /// </summary>        
        Dimension,
        /// <summary>
        /// Object is dimensions.
        /// </summary>        
        Dimensions,
        /// <summary>
        /// Object is queue.
        /// </summary>        
        Queue,
        /// <summary>
        /// Object is queues.
        /// </summary>        
        Queues,
        /// <summary>
        /// Object is library.
        /// </summary>        
        Library,
        /// <summary>
        /// Object is libraries.
        /// </summary>        
        Libraries,
        /// <summary>
        /// Object is column.
        /// </summary>        
        Column,
        /// <summary>
        /// Object is columns.
        /// </summary>        
        Columns,
        /// <summary>
        /// Object is parameter.
        /// </summary>        
        Parameter,
        /// <summary>
        /// Object is parameters.
        /// </summary>        
        Parameters,
        /// <summary>
        /// Object is primary key.
        /// </summary>        
        KeyPrimary,
        /// <summary>
        /// Object is primary keys.
        /// </summary>        
        KeysPrimary,
        /// <summary>
        /// Object is unique key.
        /// </summary>        
        KeyUnique,
        /// <summary>
        /// Object is unique keys.
        /// </summary>        
        KeysUnique,
        /// <summary>
        /// Object is foreign key.
        /// </summary>        
        KeyForeign,
        /// <summary>
        /// Object is foreign keys.
        /// </summary>        
        KeysForeign,
        /// <summary>
        /// Object is check.
        /// </summary>        
        Check,
        /// <summary>
        /// Object is checks.
        /// </summary>        
        Checks,
        /// <summary>
        /// Object is constraits.
        /// </summary>        
        Constraints,
        /// <summary>
        /// Object is permission.
        /// </summary>        
        Permission,
        /// <summary>
        /// Object is permissions.
        /// </summary>        
        Permissions,
        /// <summary>
        /// Object is reference.
        /// </summary>        
        Reference,
        /// <summary>
        /// Object is references.
        /// </summary>        
        References,

        // The names the providers use for the members above.
        FastDataTable = Table, ExcelSheet = Table, TABLE = Table, TREEITEM_TABLES = Tables,
        VIEW = View, TREEITEM_VIEWS = Views,
        Constraint = Constraints, ConstraintCheck = Check, TREEITEM_ORACLECONSTRAINT_C = Check,
        PrimaryKey = KeyPrimary, TREEITEM_ORACLECONSTRAINT_PK = KeyPrimary,
        UniqueKey = KeyUnique, TREEITEM_ORACLECONSTRAINT_U = KeyUnique,
        ForeignKey = KeyForeign, CT_CF = KeyForeign, mssqlfKey = KeyForeign, SQLServerForeignKey = KeyForeign,
        SybaseIQForeignKey = KeyForeign, TREEITEM_ORACLECONSTRAINT_RI = KeyForeign,
        DB2_Index = Index, DB2_Trigger = Trigger, mssqlDDLTrigger = DDLTrigger, TREEITEM_TRIGGERS = Triggers,
        ServerUser = User, SYBASE_SERVERUSER = User, DatabaseUsers = Users, TREEITEM_SERVERUSERS = Users,
        SYBASE_SCHEMA = Schema, TREEITEM_SCHEMAS = Schemas,
        ServerCharsets = Charsets, TREEITEM_SERVERCHARSETS = Charsets,
        ServerCollations = Collations, TREEITEM_SERVERCOLLATIONS = Collations,
        ServerEngines = Engines, TREEITEM_SERVERENGINES = Engines,
        ServerVariables = Variables, TREEITEM_SERVERVARIABLES = Variables,
        TREEITEM_FUNCTIONS = Functions, TREEITEM_PROCEDURES = Procedures,
    }
}
