/*
 * Serves one DataView as a single-result DbDataReader. A cursor index walks the view's rows, and
 * every getter reads the current row through Row. Column names, ordinals and types come from the
 * view's table. Close drops the view, and IsClosed reports closed by checking for that.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Quest.DataCompare.PLFastData
{
    /// <summary>
    /// Forward-only reader over the rows of a DataView, in the view's sort order.
    /// </summary>
    public class FastDataReader : DbDataReader
    {
        private DataView m_view;
        /// <summary>
        /// Starts before the first row, so Read must be called once before any value is read; at
        /// -1, Row indexes the view out of range.
        /// </summary>
        private int m_position = -1;

        public FastDataReader(DataView view)
        {
            m_view = view;
        }

        private DataRow Row
        {
            get { return m_view[m_position].Row; }
        }

        public override bool Read()
        {
            // Each call moves on one row, and after the last row it keeps returning false.
            // Example: with 2 rows the calls give true, true, false.
            return ++m_position < m_view.Count;
        }

        public override int GetValues(object[] values)
        {
            // Copies no more than the caller's array holds: with 5 columns and an array of 3, only
            // the first 3 values are copied and 3 is returned.
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(Row.ItemArray, values, count);
            return count;
        }

        public override object GetValue(int ordinal)
        {
            return Row[ordinal];
        }

        public override bool IsDBNull(int ordinal)
        {
            return Row.IsNull(ordinal);
        }

        public override int FieldCount
        {
            get { return m_view.Table.Columns.Count; }
        }

        public override string GetName(int ordinal)
        {
            return m_view.Table.Columns[ordinal].ColumnName;
        }

        public override int GetOrdinal(string name)
        {
            return m_view.Table.Columns[name].Ordinal;
        }

        public override Type GetFieldType(int ordinal)
        {
            return m_view.Table.Columns[ordinal].DataType;
        }

        public override string GetDataTypeName(int ordinal)
        {
            return GetFieldType(ordinal).Name;
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        /// <summary>
        /// The typed getters unbox, so the stored value must be exactly that type; a DBNull or a
        /// value of another type throws InvalidCastException.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
        public override byte GetByte(int ordinal) { return (byte)GetValue(ordinal); }
        public override char GetChar(int ordinal) { return (char)GetValue(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
        public override decimal GetDecimal(int ordinal) { return (decimal)GetValue(ordinal); }
        public override double GetDouble(int ordinal) { return (double)GetValue(ordinal); }
        public override float GetFloat(int ordinal) { return (float)GetValue(ordinal); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return (short)GetValue(ordinal); }
        public override int GetInt32(int ordinal) { return (int)GetValue(ordinal); }
        public override long GetInt64(int ordinal) { return (long)GetValue(ordinal); }
        public override string GetString(int ordinal) { return (string)GetValue(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = (byte[])GetValue(ordinal);
            // A null buffer asks for the field's total length, following the DbDataReader
            // convention.
            if (buffer == null)
                return data.Length;
            // Copies what fits from dataOffset on and never goes below zero. Example: 10 bytes,
            // offset 8 and length 5 give min(5, 2) = 2 bytes; an offset of 12 gives 0.
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string data = GetString(ordinal);
            if (buffer == null)
                return data.Length;
            // Same bounds as GetBytes, counted in characters of the string value.
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        public override bool NextResult()
        {
            // Only one result set exists.
            return false;
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override bool HasRows
        {
            // True when the view has any rows at all, whatever the current position.
            get { return m_view.Count > 0; }
        }

        public override bool IsClosed
        {
            get { return m_view == null; }
        }

        public override int RecordsAffected
        {
            // -1, since reading rows changes none.
            get { return -1; }
        }

        public override void Close()
        {
            // After this, IsClosed is true and any member that reads the view throws
            // NullReferenceException.
            m_view = null;
        }
    }
}
