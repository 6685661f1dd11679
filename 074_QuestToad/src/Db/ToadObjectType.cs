/*
 * Defines two separate vocabularies for kinds of database object. ToadObjectType is an enum with
 * explicit values 0 to 124, and each member carries a GlobalizedName display label.
 * TrlTypeDefaults holds upper-case string constants for type names. Nothing here converts between
 * the two, and they do not match one to one. For example, TrlTypeDefaults has JobHistory, Folder
 * and Column, which have no enum member, while enum members such as Sequence or Tablespace have no
 * string constant.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Db
{

    /// <summary>
    /// Object Type for statement.
    /// </summary>
    public enum ToadObjectType
    {
        /// <summary>
        /// Unknown is 0, which is the value of default(ToadObjectType) and of any field never
        /// assigned, so an unset type reads as Unknown, labelled "Not defined type".
        /// </summary>
        [GlobalizedName("Not defined type")]
        Unknown = 0,
        [GlobalizedName("Table")]
        Table = 1,
        [GlobalizedName("Procedure")]
        Procedure = 2,
        [GlobalizedName("Extended Stored Procedure")]
        ExtendedStoredProcedure = 3,
        [GlobalizedName("View")]
        View = 4,
        [GlobalizedName("Function")]
        Function = 5,
        [GlobalizedName("Alert")]
        Alert = 6,
        [GlobalizedName("Operator")]
        Operator = 7,
        [GlobalizedName("Job")]
        Job = 8,
        [GlobalizedName("Trigger")]
        Trigger = 9,
        [GlobalizedName("Database")]
        Database = 10,
        [GlobalizedName("Schema")]
        Schema = 11,
        [GlobalizedName("Default")]
        Default = 12,
        [GlobalizedName("Rule")]
        Rule = 13,
        [GlobalizedName("Filegroup")]
        Filegroup = 14,
        [GlobalizedName("Login")]
        Login = 15,
        [GlobalizedName("User")]
        User = 16,
        [GlobalizedName("Server Role")]
        ServerRole = 17,
        [GlobalizedName("Database Role")]
        DatabaseRole = 18,
        [GlobalizedName("Full-Text Catalog")]
        FullTextCatalog = 19,
        [GlobalizedName("Log File")]
        LogFile = 20,
        [GlobalizedName("User-Defined Data Type")]
        UserDefinedDataType = 21,
        /// <summary>
        /// The member is spelled SystemDatatype with a lower-case t, while its label and
        /// TrlTypeDefaults.SystemDataType spell it DataType. Enum.Parse without ignoreCase needs
        /// this exact spelling.
        /// </summary>
        [GlobalizedName("System Data Type")]
        SystemDatatype = 22,
        [GlobalizedName("Synonym")]
        Synonym = 23,
        [GlobalizedName("Public Synonym")]
        PublicSynonym = 24,
        [GlobalizedName("Constraint")]
        Constraint = 25,
        [GlobalizedName("Index")]
        Index = 26,
        [GlobalizedName("Foreign Key")]
        ForeignKey = 27,
        [GlobalizedName("Session")]
        Session = 28,
        [GlobalizedName("Variable")]
        Variable = 29,
        [GlobalizedName("Host")]
        Host = 30,
        [GlobalizedName("Status")]
        Status = 31,
        [GlobalizedName("Package")]
        Package = 32,
        [GlobalizedName("Package Body")]
        PackageBody = 33,
        [GlobalizedName("Nickname")]
        Nickname = 34,
        [GlobalizedName("Privilege")]
        Privilege = 35,
        [GlobalizedName("Sequence")]
        Sequence = 36,
        /// <summary>
        /// The member DataBaseLink keeps a capital B, while its label reads "Database link".
        /// Parsing by name must use the member spelling.
        /// </summary>
        [GlobalizedName("Database link")]
        DataBaseLink = 37,
        [GlobalizedName("Materialized View")]
        MaterializedView = 38,
        [GlobalizedName("Materialized View Log")]
        MaterializedViewLog = 39,
        [GlobalizedName("Assembly")]
        Assembly = 40,
        [GlobalizedName("Statistics")]
        Statistics = 41,
        [GlobalizedName("Credential")]
        Credential = 42,
        /// <summary>
        /// This label is exactly the member name with no space, unlike the spaced labels around it.
        /// </summary>
        [GlobalizedName("JobCategory")]
        JobCategory = 43,
        [GlobalizedName("Application Role")]
        ApplicationRole = 44,
        [GlobalizedName("Asymmetric Key")]
        AsymmetricKey = 45,
        [GlobalizedName("Symmetric Key")]
        SymmetricKey = 46,
        [GlobalizedName("Certificate")]
        Certificate = 47,
        /// <summary>
        /// Column kinds are split by owner: TableColumn is 48, TableValuedFunctionColumn is 50 and
        /// ViewColumn is 51. TrlTypeDefaults has a single Column string for all of them.
        /// </summary>
        [GlobalizedName("Table Column")]
        TableColumn = 48,
        [GlobalizedName("Table Valued Function")]
        TableValuedFunction = 49,
        [GlobalizedName("Table Valued Function Column")]
        TableValuedFunctionColumn = 50,
        [GlobalizedName("View Column")]
        ViewColumn = 51,
        /// <summary>
        /// Function (5) is separate from TableValuedFunction (49), ScalarFunction (52) and
        /// AggregateFunction (53), so a switch that covers every function kind has to list all
        /// four.
        /// </summary>
        [GlobalizedName("Scalar Function")]
        ScalarFunction = 52,
        [GlobalizedName("Aggregate Function")]
        AggregateFunction = 53,
        [GlobalizedName("Service Broker Queue")]
        ServiceBrokerQueue = 54,
        [GlobalizedName("Schedule")]
        Schedule = 55,
        [GlobalizedName("Tablespace")]
        Tablespace = 56,
        [GlobalizedName("Linked Server")]
        LinkedServer = 57,
        /// <summary>
        /// XMLIndex is 58, apart from Index at 26, so a test for Index alone does not include XML
        /// indexes.
        /// </summary>
        [GlobalizedName("XML Index")]
        XMLIndex = 58,
        [GlobalizedName("Language")]
        Language = 59,
        [GlobalizedName("Maintenance Plan")]
        MaintenancePlan = 60,
        /// <summary>
        /// ServerTrigger (61) and DatabaseTrigger (62) are distinct from Trigger (9), so a test for
        /// Trigger alone misses both.
        /// </summary>
        [GlobalizedName("Server Trigger")]
        ServerTrigger = 61,
        [GlobalizedName("Database Trigger")]
        DatabaseTrigger = 62,
        [GlobalizedName("XML Schema Collection")]
        XMLSchemaCollection = 63,
        [GlobalizedName("Server")]
        Server = 64,
        [GlobalizedName("Provider")]
        Provider = 65,
        [GlobalizedName("Object List")]
        ObjectList = 66,
        [GlobalizedName("Trace")]
        Trace = 67,
        [GlobalizedName("Partition Function")]
        PartitionFunction = 68,
        [GlobalizedName("Partition Scheme")]
        PartitionScheme = 69,
        [GlobalizedName("Resource Pool")]
        ResourcePool = 70,
        [GlobalizedName("Workload")]
        Workload = 71,
        [GlobalizedName("Firewall")]
        Firewall = 72,
        [GlobalizedName("Firewall Rule")]
        FirewallRule = 73,
        [GlobalizedName("Endpoint")]
        Endpoint = 74,
        /// <summary>
        /// The member is DbSnapshot, but its label is just "Snapshot". Nothing in this code ties it
        /// to TrlTypeDefaults.Snapshot.
        /// </summary>
        [GlobalizedName("Snapshot")]
        DbSnapshot = 75,
        [GlobalizedName("Storage Group")]
        StorageGroup = 76,
        [GlobalizedName("Database Set")]
        DatabaseSet = 77,
        [GlobalizedName("DBPartition Group")]
        DBPartitionGroup = 78,
        [GlobalizedName("Bufferpool")]
        Bufferpool = 79,
        [GlobalizedName("Wrapper")]
        Wrapper = 80,
        [GlobalizedName("Remote Server")]
        RemoteServer = 81,
        [GlobalizedName("Group")]
        Group = 82,
        [GlobalizedName("User Mapping")]
        UserMapping = 83,
        [GlobalizedName("Function Mapping")]
        FunctionMapping = 84,
        [GlobalizedName("Type Mapping")]
        TypeMapping = 85,
        [GlobalizedName("Event Monitor")]
        EventMonitor = 86,
        [GlobalizedName("Plan")]
        Plan = 87,
        [GlobalizedName("Collection")]
        Collection = 88,

        [GlobalizedName("Security Label")]
        SecurityLabel = 89,
        [GlobalizedName("Security Label Component")]
        SecurityLabelComponent = 90,
        [GlobalizedName("Security Policy")]
        SecurityPolicy = 91,
        [GlobalizedName("Alias")]
        Alias = 92,
        [GlobalizedName("Module")]
        Module = 93,
        [GlobalizedName("Index Extension")]
        IndexExtension = 94,
        [GlobalizedName("Datatype Distinct")]
        DatatypeDistinct = 95,
        [GlobalizedName("Datatype Structured")]
        DatatypeStructured = 96,
        [GlobalizedName("Datatype Array")]
        DatatypeArray = 97,
        [GlobalizedName("Datatype Cursor")]
        DatatypeCursor = 98,
        [GlobalizedName("Datatype Row")]
        DatatypeRow = 99,
        [GlobalizedName("Datatype Associative Array")]
        DatatypeAssociativeArray = 100,
        [GlobalizedName("Transform")]
        Transform = 101,
        [GlobalizedName("Trusted Context")]
        TrustedContext = 102,
        [GlobalizedName("Histogram Template")]
        HistogramTemplate = 103,
        [GlobalizedName("Service Class")]
        ServiceClass = 104,
        [GlobalizedName("Threshold")]
        Threshold = 105,
        [GlobalizedName("Work Action Set")]
        WorkActionSet = 106,
        [GlobalizedName("Work Action")]
        WorkAction = 107,
        [GlobalizedName("Work Class Set")]
        WorkClassSet = 108,
        [GlobalizedName("Work Class")]
        WorkClass = 109,
        [GlobalizedName("Audit Policy")]
        AuditPolicy = 110,
        [GlobalizedName("Mask")]
        Mask = 111,
        [GlobalizedName("Row Permission")]
        RowPermission = 112,
        [GlobalizedName("PlSql Package")]
        PlSqlPackage = 113,
        [GlobalizedName("Agent Log File")]
        AgentLogFile = 114,
        [GlobalizedName("Clone Table")]
        CloneTable = 115,
        /// <summary>
        /// From 116 on, several ServiceBroker members have short labels without the prefix:
        /// "Service", "Message Type", "Route", "Remote Service Binding" and "Conversation".
        /// ServiceBrokerContract (117) and ServiceBrokerQueue (54) keep "Service Broker" in their
        /// labels.
        /// </summary>
        [GlobalizedName("Service")]
        ServiceBrokerService = 116,
        [GlobalizedName("Service Broker Contract")]
        ServiceBrokerContract = 117,
        [GlobalizedName("Message Type")]
        ServiceBrokerMessageType = 118,
        [GlobalizedName("Route")]
        ServiceBrokerRoute = 119,
        [GlobalizedName("Availability Group")]
        AvailabilityGroup = 120,
        [GlobalizedName("Availability Replica")]
        AvailabilityReplica = 121,
        [GlobalizedName("Remote Service Binding")]
        ServiceBrokerRemoteServiceBindings = 122,
        [GlobalizedName("Conversation")]
        ServiceBrokerConversation = 123,
        /// <summary>
        /// Query is the highest value. Every number from 0 to 124 is used with no gaps, so a new
        /// member should take 125. Changing an existing number alters the meaning of any int cast
        /// to or from this enum.
        /// </summary>
        [GlobalizedName("Query")]
        Query = 124
    }


    /// <summary>
    /// These are const fields, so the C# compiler copies each value into every assembly that
    /// references it. A changed value reaches those callers only after they are rebuilt.
    /// </summary>
    public static class TrlTypeDefaults
    {
        public const string Table = "TABLE";
        /// <summary>
        /// The text need not echo the member name: Procedure is "STOREDPROC",
        /// ExtendedStoredProcedure is "EXSTOREDPROC" and UserDefinedDataType is "UDDT". Compare
        /// against the constant, never against an upper-cased member name.
        /// </summary>
        public const string Procedure = "STOREDPROC";
        public const string ExtendedStoredProcedure = "EXSTOREDPROC";
        public const string View = "VIEW";
        public const string Function = "FUNCTION";
        public const string Alert = "ALERT";
        public const string Operator = "OPERATOR";
        public const string Job = "JOB";
        public const string JobHistory = "JOBHISTORY";
        public const string Schedule = "SCHEDULE";
        public const string ScheduledJob = "SCHEDULEDJOB";
        public const string JobJSTemplate = "JOBJSTEMPLATE";
        public const string Trigger = "TRIGGER";
        public const string Database = "DATABASE";
        public const string Schema = "SCHEMA";
        public const string Default = "DEFAULT";
        public const string Rule = "RULE";
        public const string Filegroup = "FILEGROUP";
        public const string Login = "LOGIN";
        public const string TimeRange = "TIEMRANGE";
        public const string ResourceLimit = "RESOURCELIMIT";
        public const string User = "USER";
        public const string ServerRole = "SERVERROLE";
        /// <summary>
        /// DatabaseRole is plain "ROLE", while ServerRole is "SERVERROLE", so an exact comparison
        /// with DatabaseRole never matches a server role's text.
        /// </summary>
        public const string DatabaseRole = "ROLE";
        public const string FullTextCatalog = "FULLTEXTCATALOG";
        public const string LogFile = "LOGFILE";
        public const string UserDefinedDataType = "UDDT";
        /// <summary>
        /// NickNameTable and Nickname hold the same text "NICKNAME". A string comparison cannot
        /// tell them apart, and a switch on string cannot use both as case labels.
        /// </summary>
        public const string NickNameTable = "NICKNAME";
        public const string SystemDataType = "SYSDATATYPE";
        public const string Synonym = "SYNONYM";
        public const string PublicSynonym = "PUBLICSYNONYM";
        public const string Constraint = "CONSTRAINT";
        public const string Index = "INDEX";
        public const string Host = "HOST";
        public const string Session = "SESSION";
        public const string Variable = "VARIABLE";
        public const string Status = "STATUS";
        public const string ForeignKey = "FOREIGNKEY";
        public const string Package = "PACKAGE";
        /// <summary>
        /// PackageBody and CloudDBRemoteObjects contain spaces, so any code that splits type names
        /// on spaces must allow for these two.
        /// </summary>
        public const string PackageBody = "PACKAGE BODY";
        public const string Nickname = "NICKNAME";
        public const string Column = "COLUMN";
        public const string CloudDBRemoteObjects = "CLOUDDB REMOTE OBJECTS";
        public const string Device = "DEVICE";
        public const string EncryptionKey = "ENCRYPTIONKEY";
        public const string Alias = "ALIAS";
        public const string Segment = "SEGMENT";
        public const string Snapshot = "SNAPSHOT";
        public const string KeyChain = "KEYCHAIN";
        public const string DataSet = "DATASET";
        public const string Query = "QUERY";
        public const string Folder = "FOLDER";
    }
}
