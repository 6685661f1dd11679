/*
 * Declares the native ODBC driver-manager entry points and the constants, return codes and type
 * codes they use, for reading catalog data without System.Data.Odbc. Callers follow the ODBC
 * order: allocate an environment handle, set ODBC 3 behaviour on it, allocate a connection handle
 * from it, connect, then allocate statement handles for catalog calls such as SQLColumnsW and read
 * their rows with SQLFetch and SQLGetData. The W entry points take UTF-16 strings, matching their
 * Unicode marshalling.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Quest.DataCompare.PLODBC.OdbcInterop
{
    /// <summary>
    /// The ODBC driver manager's functions (odbc32.dll; Mono maps it to unixODBC) and constants.
    /// </summary>
    public static class OdbcAPI
    {
        /// <summary>
        /// Every import resolves this library name at first call; a host without a driver manager
        /// under that name throws DllNotFoundException then.
        /// </summary>
        private const string ODBC = "odbc32.dll";

        /// <summary>
        /// Passed as a string length, tells the driver to find the end of the string itself.
        /// </summary>
        public const short SQL_NTS = -3;
        public const short SQL_HANDLE_ENV = 1;
        public const short SQL_HANDLE_DBC = 2;
        public const short SQL_HANDLE_STMT = 3;
        /// <summary>
        /// Must be set on the environment before a connection handle is allocated from it.
        /// </summary>
        public const int SQL_ATTR_ODBC_VERSION = 200;
        public const int SQL_OV_ODBC3 = 3;
        /// <summary>
        /// The driver must not show a dialog; missing connection details make the connect call fail
        /// instead.
        /// </summary>
        public const ushort SQL_DRIVER_NOPROMPT = 0;
        /// <summary>
        /// C target types for SQLGetData: UTF-16 text and signed 64-bit integers.
        /// </summary>
        public const short SQL_C_WCHAR = -8;
        public const short SQL_C_SBIGINT = -25;
        /// <summary>
        /// Length indicator value that marks a NULL column value.
        /// </summary>
        public const int SQL_NULL_DATA = -1;
        public const ushort SQL_DRIVER_NAME = 6;
        public const ushort SQL_DBMS_NAME = 17;
        public const ushort SQL_IDENTIFIER_QUOTE_CHAR = 29;
        public const ushort SQL_CATALOG_NAME = 10003;

        /// <summary>
        /// SUCCESS_WITH_INFO still means the call worked, for example with truncated output;
        /// NO_DATA ends a fetch loop.
        /// </summary>
        public enum RETURNCODE : short
        {
            SUCCESS = 0,
            SUCCESS_WITH_INFO = 1,
            STILL_EXECUTING = 2,
            NEED_DATA = 99,
            NO_DATA = 100,
            ERROR = -1,
            INVALID_HANDLE = -2
        }

        /// <summary>
        /// SQL data types, as the DATA_TYPE and SQL_DATA_TYPE columns of SQLColumns give them.
        /// </summary>
        public enum SQL_DATA_TYPES : short
        {
            /// <summary>
            /// Codes without a name here still cast to this enum; OdbcColumn then treats them as
            /// unsupported.
            /// </summary>
            SQL_UNKNOWN_TYPE = 0,
            SQL_CHAR = 1,
            SQL_NUMERIC = 2,
            SQL_DECIMAL = 3,
            SQL_INTEGER = 4,
            SQL_SMALLINT = 5,
            SQL_FLOAT = 6,
            SQL_REAL = 7,
            SQL_DOUBLE = 8,
            SQL_DATETIME = 9,
            SQL_INTERVAL = 10,
            SQL_VARCHAR = 12,
            SQL_TYPE_DATE = 91,
            SQL_TYPE_TIME = 92,
            SQL_TYPE_TIMESTAMP = 93,
            SQL_LONGVARCHAR = -1,
            SQL_BINARY = -2,
            SQL_VARBINARY = -3,
            SQL_LONGVARBINARY = -4,
            SQL_BIGINT = -5,
            SQL_TINYINT = -6,
            SQL_BIT = -7,
            SQL_WCHAR = -8,
            SQL_WVARCHAR = -9,
            SQL_WLONGVARCHAR = -10,
            SQL_GUID = -11
        }

        /// <summary>
        /// The Unique argument of SQLStatistics.
        /// </summary>
        public enum Unique : short
        {
            /// <summary>
            /// SQL_INDEX_UNIQUE limits SQLStatistics to unique indexes; SQL_INDEX_ALL returns every
            /// index.
            /// </summary>
            SQL_INDEX_UNIQUE = 0,
            SQL_INDEX_ALL = 1
        }

        /// <summary>
        /// The TYPE column of SQLStatistics.
        /// </summary>
        public enum ExtraStatisticsIndexType : byte
        {
            /// <summary>
            /// A SQL_TABLE_STAT row describes the table itself, not an index, and has no index
            /// name.
            /// </summary>
            SQL_TABLE_STAT = 0,
            SQL_INDEX_CLUSTERED = 1,
            SQL_INDEX_HASHED = 2,
            SQL_INDEX_OTHER = 3
        }

        /// <summary>
        /// Environment handles have no parent, so this overload takes IntPtr.Zero as input.
        /// </summary>
        [DllImport(ODBC)]
        public static extern RETURNCODE SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);

        /// <summary>
        /// Connection and statement handles are allocated from a wrapped parent handle.
        /// </summary>
        [DllImport(ODBC)]
        public static extern RETURNCODE SQLAllocHandle(short handleType, OdbcHandle inputHandle, out IntPtr outputHandle);

        [DllImport(ODBC)]
        public static extern RETURNCODE SQLSetEnvAttr(OdbcHandle environmentHandle, int attribute, IntPtr value, int stringLength);

        /// <summary>
        /// The output buffer may be null with length zero when the completed connection string is
        /// not needed.
        /// </summary>
        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLDriverConnectW(OdbcHandle connectionHandle, IntPtr windowHandle, string inConnectionString, short stringLength1,
            StringBuilder outConnectionString, short bufferLength, out short stringLength2, ushort driverCompletion);

        [DllImport(ODBC)]
        public static extern RETURNCODE SQLDisconnect(IntPtr connectionHandle);

        [DllImport(ODBC)]
        public static extern RETURNCODE SQLFreeHandle(short handleType, IntPtr handle);

        /// <summary>
        /// Writes the answer into a byte buffer whose length is in bytes; stringLength reports
        /// bytes too.
        /// </summary>
        [DllImport(ODBC)]
        public static extern RETURNCODE SQLGetInfoW(OdbcHandle connectionHandle, ushort infoType, byte[] infoValue, short bufferLength, out short stringLength);

        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLGetDiagRecW(short handleType, OdbcHandle handle, short recNumber, StringBuilder sqlState, out int nativeError,
            StringBuilder messageText, short bufferLength, out short textLength);

        /// <summary>
        /// A null name marshals as a null pointer; each name's length may be SQL_NTS.
        /// </summary>
        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLTablesW(OdbcHandle statementHandle, string catalogName, short nameLength1, string schemaName, short nameLength2,
            string tableName, short nameLength3, string tableType, short nameLength4);

        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLColumnsW(OdbcHandle statementHandle, string catalogName, short nameLength1, string schemaName, short nameLength2,
            string tableName, short nameLength3, string columnName, short nameLength4);

        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLPrimaryKeysW(OdbcHandle statementHandle, string catalogName, short nameLength1, string schemaName, short nameLength2,
            string tableName, short nameLength3);

        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLStatisticsW(OdbcHandle statementHandle, string catalogName, short nameLength1, string schemaName, short nameLength2,
            string tableName, short nameLength3, short unique, short reserved);

        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLForeignKeysW(OdbcHandle statementHandle,
            string pkCatalogName, short nameLength1, string pkSchemaName, short nameLength2, string pkTableName, short nameLength3,
            string fkCatalogName, short nameLength4, string fkSchemaName, short nameLength5, string fkTableName, short nameLength6);

        [DllImport(ODBC)]
        public static extern RETURNCODE SQLNumResultCols(OdbcHandle statementHandle, out short columnCount);

        /// <summary>
        /// columnSize is pointer-sized, as SQLULEN is, so it stays correct in 32- and 64-bit
        /// processes.
        /// </summary>
        [DllImport(ODBC, CharSet = CharSet.Unicode)]
        public static extern RETURNCODE SQLDescribeColW(OdbcHandle statementHandle, ushort columnNumber, StringBuilder columnName, short bufferLength,
            out short nameLength, out short dataType, out IntPtr columnSize, out short decimalDigits, out short nullable);

        [DllImport(ODBC)]
        public static extern RETURNCODE SQLFetch(OdbcHandle statementHandle);

        /// <summary>
        /// bufferLength and strLenOrInd are pointer-sized SQLLEN values; strLenOrInd holds the full
        /// value length, or SQL_NULL_DATA for NULL.
        /// </summary>
        [DllImport(ODBC)]
        public static extern RETURNCODE SQLGetData(OdbcHandle statementHandle, ushort columnNumber, short targetType, byte[] targetValue,
            IntPtr bufferLength, out IntPtr strLenOrInd);
    }
}
