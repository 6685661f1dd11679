// Stand-in for Devart dotConnect for Oracle: commands, parameters, readers and value types that
// compile the callers; with no Oracle client nothing reaches them.
using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Data.Oracle
{
    public class OracleCommand
    {
        private readonly OracleParameterCollection m_parameters = new OracleParameterCollection();

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleParameterCollection Parameters { get { return m_parameters; } }

        /// <summary>
        /// ExecuteReader always throws here instead of running the command and returning its rows
        /// as Devart does; ExecuteArray likewise always throws.
        /// </summary>
        public OracleDataReader ExecuteReader()
        {
            throw new OracleException("No Oracle client is installed.", 12154);
        }

        public void ExecuteArray(int iters)
        {
            throw new OracleException("No Oracle client is installed.", 12154);
        }
    }

    public enum OracleDbType { Integer, Float, VarChar, Date }

    public class OracleParameter
    {
        public string ParameterName { get; set; }
        public OracleDbType OracleDbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return ParameterName;
        }
    }

    public class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter this[string name] { get { return Find(p => p.ParameterName == name); } }

        public OracleParameter Add(string name, OracleDbType type)
        {
            OracleParameter parameter = new OracleParameter { ParameterName = name, OracleDbType = type };
            Add(parameter);
            return parameter;
        }

        public OracleParameter AddWithValue(string name, object value)
        {
            OracleParameter parameter = new OracleParameter { ParameterName = name, Value = value };
            Add(parameter);
            return parameter;
        }
    }

    /// <summary>
    /// Every member of this reader gives a fixed empty result (no rows, no fields, null values),
    /// unlike Devart's reader, which reads the command's results.
    /// </summary>
    public class OracleDataReader : IDisposable
    {
        public int FieldCount { get { return 0; } }
        public bool Read() { return false; }
        public void Close() { }
        public void Dispose() { }
        public string GetName(int i) { return null; }
        public int GetOrdinal(string name) { return -1; }
        public string GetDataTypeName(int i) { return null; }
        public Type GetFieldType(int i) { return null; }
        public string GetString(int i) { return null; }
        public object GetValue(int i) { return null; }
        public int GetOracleValues(object[] values) { return 0; }
    }

    public struct OracleNumber { public decimal Value { get; set; } }
    public struct OracleString { public string Value { get; set; } }
    public struct OracleDate { public DateTime Value { get; set; } }
    public struct OracleTimeStamp { public DateTime Value { get; set; } }
    public struct OracleBinary { public byte[] Value { get; set; } }
}
