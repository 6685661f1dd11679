/*
 * Holds a fixed set of boolean flags that describe what a database connection can do. Each flag is
 * set once by a constructor and is read-only afterwards, because every setter is private. The
 * three constructors take the same first thirteen flags in the same order. They differ only in
 * whether Dimensional and Cube are passed; a flag that is not passed stays false.
 */
namespace Quest.Toad.Db
{
    public sealed class ConnectionCapabilities
    {
        /// <summary>
        /// In this thirteen-argument form Dimensional and Cube keep their default of false.
        /// Positional callers must follow the parameter order, not the property order: hasSchema
        /// comes after heterogeneous, not next to hasOwner.
        /// </summary>
        public ConnectionCapabilities(bool exclusiveReadLock, bool supportMARS, bool readStartsTransaction, bool commandTimeout,
            bool cantCommitOnActive, bool emptyStringIsNull, bool hasOwner, bool typeSpecificSchemaList, bool supportTransactions, bool supportBatches, bool heterogeneous, bool hasSchema,bool readOnly)
        {
            ExclusiveReadLock = exclusiveReadLock;
            SupportMARS = supportMARS;
            ReadStartsTransaction = readStartsTransaction;
            CommandTimeout = commandTimeout;
            CantCommitOnActive = cantCommitOnActive;
            EmptyStringIsNull = emptyStringIsNull;
            HasOwner = hasOwner;
            TypeSpecificSchemaList = typeSpecificSchemaList;
            SupportTransactions = supportTransactions;
            SupportBatches = supportBatches;
            Heterogeneous = heterogeneous;
            HasSchema = hasSchema;
            ReadOnly = readOnly;
        }
        /// <summary>
        /// Same as the thirteen-argument form plus Dimensional; Cube stays false.
        /// </summary>
        public ConnectionCapabilities(bool exclusiveReadLock, bool supportMARS, bool readStartsTransaction, bool commandTimeout,
            bool cantCommitOnActive, bool emptyStringIsNull, bool hasOwner, bool typeSpecificSchemaList, bool supportTransactions, bool supportBatches, bool heterogeneous, bool hasSchema, bool readOnly, bool dimensional)
        {
            ExclusiveReadLock = exclusiveReadLock;
            SupportMARS = supportMARS;
            ReadStartsTransaction = readStartsTransaction;
            CommandTimeout = commandTimeout;
            CantCommitOnActive = cantCommitOnActive;
            EmptyStringIsNull = emptyStringIsNull;
            HasOwner = hasOwner;
            TypeSpecificSchemaList = typeSpecificSchemaList;
            SupportTransactions = supportTransactions;
            SupportBatches = supportBatches;
            Heterogeneous = heterogeneous;
            HasSchema = hasSchema;
            ReadOnly = readOnly;
            Dimensional = dimensional;
        }
        /// <summary>
        /// This form sets all fifteen flags. The constructors repeat their assignments instead of
        /// chaining to one another, so a new flag has to be added to each constructor that should
        /// set it, or it silently stays false.
        /// </summary>
        public ConnectionCapabilities(bool exclusiveReadLock, bool supportMARS, bool readStartsTransaction, bool commandTimeout,
            bool cantCommitOnActive, bool emptyStringIsNull, bool hasOwner, bool typeSpecificSchemaList, bool supportTransactions, bool supportBatches, bool heterogeneous, bool hasSchema, bool readOnly, bool dimensional, bool cube)
        {
            ExclusiveReadLock = exclusiveReadLock;
            SupportMARS = supportMARS;
            ReadStartsTransaction = readStartsTransaction;
            CommandTimeout = commandTimeout;
            CantCommitOnActive = cantCommitOnActive;
            EmptyStringIsNull = emptyStringIsNull;
            HasOwner = hasOwner;
            TypeSpecificSchemaList = typeSpecificSchemaList;
            SupportTransactions = supportTransactions;
            SupportBatches = supportBatches;
            Heterogeneous = heterogeneous;
            HasSchema = hasSchema;
            ReadOnly = readOnly;
            Dimensional = dimensional;
            Cube = cube;
        }
        /// <summary>
        /// Once a constructor returns, no code outside this class can change any flag on the
        /// instance.
        /// </summary>
        public bool ExclusiveReadLock { get; private set; }
        public bool SupportMARS { get; private set; }
        public bool ReadStartsTransaction { get; private set; }
        public bool CommandTimeout { get; private set; }
        public bool CantCommitOnActive { get; private set; }
        public bool EmptyStringIsNull { get; private set; }
        public bool HasOwner { get; private set; }
        public bool HasSchema { get; private set; }
        public bool TypeSpecificSchemaList { get; private set; }
        public bool SupportTransactions { get; private set; }
        public bool SupportBatches { get; private set; }
        public bool Heterogeneous { get; private set; }
        public bool ReadOnly { get; private set; }
        public bool Dimensional { get; private set; }
        public bool Cube { get; private set; }
    }
}
