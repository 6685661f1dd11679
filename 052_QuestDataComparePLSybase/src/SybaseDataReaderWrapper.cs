/*
 * Adapts an AseDataReader to DbDataReader, passing nearly every call straight to the ASE reader.
 * The wrapped command executes inside the constructor, so the wrapper is ready to Read once
 * created. GetValue is the one place that changes values: time and bigtime columns read as
 * DateTime come back as TimeSpan. That matches the TimeSpan category SybaseAseColumn gives those
 * types. GetValues goes through GetValue, while the typed getters and indexers return the raw ASE
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Sybase.Data.AseClient;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseDataReaderWrapper : DbDataReader
    {
        AseDataReader m_aseReader;

        /// <summary>
        /// Executes the command immediately, so server errors surface from this constructor rather
        /// than from the first Read.
        /// </summary>
        public SybaseDataReaderWrapper(AseCommand command)
        {
            m_aseReader = command.ExecuteReader();
        }
        public override void Close()
        {
            m_aseReader.Close();
        }

        public override int Depth
        {
            get { return m_aseReader.Depth; }
        }

        public override int FieldCount
        {
            get { return m_aseReader.FieldCount; }
        }

        public override bool GetBoolean(int ordinal)
        {
            return m_aseReader.GetBoolean(ordinal);
        }

        public override byte GetByte(int ordinal)
        {
            return m_aseReader.GetByte(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return m_aseReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return m_aseReader.GetChar(ordinal);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return m_aseReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        #region GetData
        public override string GetDataTypeName(int ordinal)
        {
            return m_aseReader.GetDataTypeName(ordinal);
        }

        /// <summary>
        /// Typed getters delegate without conversion, so GetDateTime on a time column still yields
        /// a DateTime.
        /// </summary>
        public override DateTime GetDateTime(int ordinal)
        {
            return m_aseReader.GetDateTime(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return m_aseReader.GetDecimal(ordinal);
        }

        public override double GetDouble(int ordinal)
        {
            return m_aseReader.GetDouble(ordinal);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_aseReader.GetEnumerator();
        }

        public override Type GetFieldType(int ordinal)
        {
            return m_aseReader.GetFieldType(ordinal);
        }

        public override float GetFloat(int ordinal)
        {
            return m_aseReader.GetFloat(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return m_aseReader.GetGuid(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return m_aseReader.GetInt16(ordinal);
        }

        public override int GetInt32(int ordinal)
        {
            return m_aseReader.GetInt32(ordinal);
        }

        public override long GetInt64(int ordinal)
        {
            return m_aseReader.GetInt64(ordinal);
        }
        #endregion

        public override string GetName(int ordinal)
        {
            return m_aseReader.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return m_aseReader.GetOrdinal(name);
        }

        public override System.Data.DataTable GetSchemaTable()
        {
            return m_aseReader.GetSchemaTable();
        }

        public override string GetString(int ordinal)
        {
            return m_aseReader.GetString(ordinal);
        }

        /// <summary>
        /// Turns DateTime values of time and bigtime columns into their time of day. A value whose
        /// time part is 10:15:30 becomes the TimeSpan 10:15:30 and loses its date part. The type
        /// name is matched case-insensitively, and all other values are returned unchanged.
        /// </summary>
        public override object GetValue(int ordinal) {

            object t = m_aseReader.GetValue(ordinal);
            string colType = GetDataTypeName(ordinal);
            if (colType.Equals("time", StringComparison.InvariantCultureIgnoreCase) || colType.Equals("bigtime", StringComparison.InvariantCultureIgnoreCase))
                {
                if (t is DateTime)
                    {
                    return ((DateTime)t).TimeOfDay;
                }
            }
            return t;
        }

        public override int GetValues(object[] values)
        {
            // Fills every slot by calling GetValue with the slot index as the ordinal, so the
            // array must not be longer than FieldCount. The return value is the array length, not
            // the field count.
            for (int i = 0; i < values.Length; i++)
            {
                values.SetValue(GetValue(i), i);
            }

            return values.Length;
        }

        public override bool HasRows
        {
            get { return m_aseReader.HasRows; }
        }

        public override bool IsClosed
        {
            get { return m_aseReader.IsClosed; }
        }

        public override bool IsDBNull(int ordinal)
        {
            return m_aseReader.IsDBNull(ordinal);
        }

        public override bool NextResult()
        {
            return m_aseReader.NextResult();
        }

        /// <summary>
        /// Advances to the next row; GetValue and the typed getters read from the current row.
        /// </summary>
        public override bool Read()
        {
            return m_aseReader.Read();
        }

        public override int RecordsAffected
        {
            get { return m_aseReader.RecordsAffected; }
        }

        /// <summary>
        /// Indexers read the ASE reader directly, so unlike GetValue they return time columns as
        /// DateTime.
        /// </summary>
        public override object this[string name]
        {
            get { return m_aseReader[name]; }
        }
        public override object this[int ordinal]
        {
            get { return m_aseReader[ordinal]; }
        }
    }
}
