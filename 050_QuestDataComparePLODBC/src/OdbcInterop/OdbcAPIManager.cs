/*
 * Drives the raw ODBC calls for the catalog reader: Connect builds the environment and connection
 * handles and opens the link, GetInfo and GetDiagnostic read driver text, CreateStatementHandle
 * makes a statement for a catalog call, and ObtainResultSet turns that statement's rows into a
 * DataTable. The caller owns every handle returned and must dispose it, connection before
 * environment.
 */
using System;
using System.Data;
using System.Text;

namespace Quest.DataCompare.PLODBC.OdbcInterop
{
    /// <summary>
    /// Handles and result sets of the ODBC calls that read the catalog.
    /// </summary>
    public static class OdbcAPIManager
    {
        private static bool succeeded(OdbcAPI.RETURNCODE rc)
        {
            // Warnings count as success, so truncated output or driver notes do not stop a call.
            return rc == OdbcAPI.RETURNCODE.SUCCESS || rc == OdbcAPI.RETURNCODE.SUCCESS_WITH_INFO;
        }

        /// <summary>
        /// Opens a connection through the driver manager; the environment handle is returned too,
        /// to be freed after the connection.
        /// </summary>
        public static OdbcHandle Connect(string connectionString, out OdbcHandle environmentHandle)
        {
            IntPtr handle;
            OdbcAPI.SQLAllocHandle(OdbcAPI.SQL_HANDLE_ENV, IntPtr.Zero, out handle);
            environmentHandle = new OdbcHandle(OdbcAPI.SQL_HANDLE_ENV, handle);
            // ODBC 3 behaviour is set before the connection handle is allocated, as the driver
            // manager requires.
            OdbcAPI.SQLSetEnvAttr(environmentHandle, OdbcAPI.SQL_ATTR_ODBC_VERSION, (IntPtr)OdbcAPI.SQL_OV_ODBC3, 0);
            OdbcAPI.SQLAllocHandle(OdbcAPI.SQL_HANDLE_DBC, environmentHandle, out handle);
            OdbcHandle connectionHandle = new OdbcHandle(OdbcAPI.SQL_HANDLE_DBC, handle);
            short length;
            OdbcAPI.RETURNCODE rc = OdbcAPI.SQLDriverConnectW(connectionHandle, IntPtr.Zero, connectionString, OdbcAPI.SQL_NTS,
                null, 0, out length, OdbcAPI.SQL_DRIVER_NOPROMPT);
            // On failure the diagnostic is read while the connection handle is still alive, then
            // both handles are freed before throwing.
            if (!succeeded(rc))
            {
                string message = GetDiagnostic(OdbcAPI.SQL_HANDLE_DBC, connectionHandle);
                connectionHandle.Dispose();
                environmentHandle.Dispose();
                throw new ApplicationException(message);
            }
            return connectionHandle;
        }

        public static string GetDiagnostic(short handleType, OdbcHandle handle)
        {
            // Room for the five-character SQLSTATE and its terminator; the message holds up to
            // 1023 characters. Only the first diagnostic record is read.
            StringBuilder state = new StringBuilder(6);
            StringBuilder message = new StringBuilder(1024);
            int nativeError;
            short length;
            OdbcAPI.SQLGetDiagRecW(handleType, handle, 1, state, out nativeError, message, (short)message.Capacity, out length);
            return message.ToString();
        }

        public static string GetInfo(OdbcHandle connectionHandle, ushort infoType)
        {
            byte[] buffer = new byte[512];
            short length;
            if (!succeeded(OdbcAPI.SQLGetInfoW(connectionHandle, infoType, buffer, (short)buffer.Length, out length)))
                return string.Empty;
            // length is in bytes: a DBMS name ACCESS comes back as 12 bytes and decodes to six
            // characters.
            return Encoding.Unicode.GetString(buffer, 0, Math.Min(length, (short)buffer.Length));
        }

        public static OdbcHandle CreateStatementHandle(OdbcHandle connectionHandle)
        {
            IntPtr handle;
            OdbcAPI.SQLAllocHandle(OdbcAPI.SQL_HANDLE_STMT, connectionHandle, out handle);
            return new OdbcHandle(OdbcAPI.SQL_HANDLE_STMT, handle);
        }

        /// <summary>
        /// Reads the statement's result set into a table of that name: integer columns as Int64,
        /// the rest as text.
        /// </summary>
        public static DataTable ObtainResultSet(OdbcConnection connection, OdbcHandle statementHandle, string tableName)
        {
            DataTable table = new DataTable(tableName);
            short columnCount;
            OdbcAPI.SQLNumResultCols(statementHandle, out columnCount);
            short[] targetTypes = new short[columnCount];
            // Columns are described first so each gets a fixed C target type for every row.
            for (ushort i = 1; i <= columnCount; i++)
            {
                StringBuilder name = new StringBuilder(256);
                short nameLength, dataType, decimalDigits, nullable;
                IntPtr columnSize;
                OdbcAPI.SQLDescribeColW(statementHandle, i, name, (short)name.Capacity, out nameLength, out dataType, out columnSize, out decimalDigits, out nullable);
                bool integral = dataType == (short)OdbcAPI.SQL_DATA_TYPES.SQL_INTEGER || dataType == (short)OdbcAPI.SQL_DATA_TYPES.SQL_SMALLINT
                    || dataType == (short)OdbcAPI.SQL_DATA_TYPES.SQL_TINYINT || dataType == (short)OdbcAPI.SQL_DATA_TYPES.SQL_BIGINT;
                // Integer SQL types are fetched as 64-bit integers; every other type, including
                // decimals and dates, comes back as UTF-16 text.
                targetTypes[i - 1] = integral ? OdbcAPI.SQL_C_SBIGINT : OdbcAPI.SQL_C_WCHAR;
                table.Columns.Add(name.ToString(), integral ? typeof(long) : typeof(string));
            }
            // One buffer is reused for every value, so each value is copied out before the next
            // SQLGetData call.
            byte[] buffer = new byte[8192];
            // The loop ends when SQLFetch returns NO_DATA after the last row, or any other
            // non-success code.
            while (succeeded(OdbcAPI.SQLFetch(statementHandle)))
            {
                object[] values = new object[columnCount];
                for (ushort i = 1; i <= columnCount; i++)
                {
                    IntPtr indicator;
                    OdbcAPI.SQLGetData(statementHandle, i, targetTypes[i - 1], buffer, (IntPtr)buffer.Length, out indicator);
                    long length = indicator.ToInt64();
                    if (length == OdbcAPI.SQL_NULL_DATA)
                        values[i - 1] = DBNull.Value;
                    else if (targetTypes[i - 1] == OdbcAPI.SQL_C_SBIGINT)
                        values[i - 1] = BitConverter.ToInt64(buffer, 0);
                    else
                        values[i - 1] = Encoding.Unicode.GetString(buffer, 0, (int)Math.Min(length, buffer.Length - 2));
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }
}
