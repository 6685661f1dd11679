/*
 * Reads typed column values by name from the current row of an IDataReader. Each getter resolves
 * the ordinal with GetOrdinal and calls the matching typed getter. Read advances the wrapped
 * reader and must have returned true before any getter is used.
 */
using System;
using System.Data;

namespace Quest.JobManagement.PL.Utils
{
    /// <summary>
    /// Summary description for DRWDataReaderWrapper.
    /// </summary>
    class DRWrap
    {
        IDataReader m_dr;

        protected DRWrap(IDataReader dr)
        {
            m_dr = dr;
        }
        public bool Read()
        {
            return m_dr.Read();
        }

        public static DRWrap Instance(IDataReader dr)
        {
            return new DRWrap(dr);
        }

        public DateTime GetDate(string strCol)
        {
            return m_dr.GetDateTime(m_dr.GetOrdinal(strCol));
        }

        public Guid GetGuid(string strCol)
        {
            return  m_dr.GetGuid(m_dr.GetOrdinal(strCol));
        }

        public bool GetBool(string strCol)
        {
            return m_dr.GetBoolean(m_dr.GetOrdinal(strCol));
        }
        public int GetInt(string strCol)
        {
            return m_dr.GetInt32(m_dr.GetOrdinal(strCol));
        }
        public byte GetByte(string strCol)
        {
            return m_dr.GetByte(m_dr.GetOrdinal(strCol));
        }
        
        public string GetStr(string strCol)
        {
            // Uses the name indexer and ToString, so a DBNull value becomes an empty string.
            return m_dr[strCol].ToString();
        }
    }
}
