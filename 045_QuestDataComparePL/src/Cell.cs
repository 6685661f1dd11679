/*
 * Holds one compared value together with its comparison status, size and type. Small values live
 * in the cell itself. A non-negative position marks a large value, which is fetched on demand from
 * the ComparisonKeeper passed in, so Value, ReadValueStart and the IsLarge checks all turn on that
 * position rather than on the stored object.
 */
using System;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    public class Cell
    {
        /// <summary>
        /// Shared placeholder cell: not compared, DBNull value, size zero and position -1, so it
        /// counts as null and never as large.
        /// </summary>
        public static Cell Empty = new Cell();
        private CellEquality m_status;
        private object m_value;
        private int m_size;
        private Type m_valueType;
        /// <summary>
        /// Offset of a large value in the keeper's store; -1 means the value is held in m_value.
        /// </summary>
        private long m_position;
        private ComparisonKeeper m_tk;

        private Cell()
        {
            m_status = CellEquality.NotCompared;
            m_value = DBNull.Value;
            m_size = 0;
            m_valueType = typeof(DBNull);
            m_position = -1L;
            m_tk = null;

        }

        internal Cell(CellEquality status, object value, int size, Type valueType, long position, ComparisonKeeper tk)
        {
            m_status = status;
            m_value = value;
            m_size = size;
            m_valueType = valueType;
            m_position = position;
            m_tk = tk;
        }

        public CellEquality Status
        {
            get { return m_status; }
        }

        public Type ValueType
        {
            get 
            { 
                return m_valueType; 
            }
        }

        /// <summary>
        /// Returns the actual data for the value.  Could be anything from the comparison stash.
        /// </summary>
        public object Value
        {
            get 
            {
                // Large values are reread on every access. Strings pass -1 as the count, while
                // binary values pass m_size, so binary reads are bounded by the recorded size.
                if (IsLargeValue)
                    return m_tk.ReadLargeValue(m_position, IsLargeString ? -1 : m_size, IsLargeString);
                else
                    return m_value;
            }
        }

        /// <summary>
        /// If the value currently held by the cell is a large value then clear the reference.
        /// </summary>
        public void ClearLargeValue()
        {
            // Only large cells drop the reference, since their data can still be reread through
            // m_position; afterwards ToString returns null but Value keeps working.
            if (IsLargeValue)
                m_value = null;
        }

        /// <summary>
        /// Returns if this cell contains a reference to a large value.
        /// </summary>
        public bool IsLargeValue
        {
            get { return m_position >= 0; }
        }
        public bool IsLargeBinary
        {
            get { return IsLargeValue && m_valueType == typeof(byte[]); }
        }
        public bool IsLargeString
        {
            get { return IsLargeValue && m_valueType == typeof(string) ; }
        }

        public object ReadValueStart(int count)
        {
            if (IsLargeValue)
                //Reads the start of the Large value from disk
                return m_tk.ReadLargeValue(m_position, count, IsLargeString);
            else if (m_value is string)
            {
                //Truncate the string
                string strValue = (string)m_value;
                // Truncates to at most count characters: "abcdef" with count 3 gives "abc", and
                // with count 10 the whole string.
                return strValue.Substring(0, Math.Min(count, strValue.Length));
            }
            else if (m_value is byte[])
            {
                byte[] values = (byte[])m_value;
                // Clamps to the array length, so a 4-byte array asked for 10 bytes yields a 4-byte
                // copy rather than the source array itself.
                count = Math.Min(count, values.Length);
                byte[] newValue = new byte[count];
                Array.Copy(values, newValue, count);
                //Return a truncated byte array
                return newValue;
            }
            //Return the complete value
            return m_value;
        }

        public bool IsNull
        {
            // Only DBNull counts as null; a cleared large value holds null, not DBNull, so it is
            // not reported as null.
            get { return m_value == DBNull.Value; }
        }

        public int Size
        {
            get { return m_size; }
        }


        public override string ToString()
        {
            if (null == m_value)
                return null;
            else
                return m_value.ToString();
        }
    }
}
