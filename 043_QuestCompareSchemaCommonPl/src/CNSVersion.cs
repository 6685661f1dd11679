/*
 * Parses the leading dotted numbers of a version string into an int array whenever Value is set;
 * Major, Minor, BuildNumber and both CompareTo overloads read that array. CompareTo parses the
 * other string the same way and walks the longer of the two arrays.
 */
using System;
using System.Text.RegularExpressions;

using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// A server version ("10.11.19-MariaDB-log"): its dotted numbers compare as numbers, part by
    /// part, missing parts counting as 0, so 10.11 is newer than 5.0.10.
    /// </summary>
    public class CNSVersion : ICNSVersion
    {
        private string m_sValue = string.Empty;
        /// <summary>
        /// Holds the parsed numbers of m_sValue and is kept in step by the Value setter; it is
        /// empty until a value is set.
        /// </summary>
        private int[] m_aParts = new int[0];

        public string Value
        {
            get { return m_sValue; }
            set
            {
                m_sValue = value ?? string.Empty;
                m_aParts = Parse(m_sValue);
            }
        }

        public int Major { get { return Part(m_aParts, 0); } }

        public int Minor { get { return Part(m_aParts, 1); } }

        public int BuildNumber { get { return Part(m_aParts, 2); } }

        public int CompareTo(ICNSVersion version)
        {
            return CompareTo(version.Value);
        }

        public int CompareTo(string version)
        {
            int[] aOther = Parse(version);
            // Example: "5.7" against "5.7.0" compares 5 with 5, 7 with 7 and 0 with 0, so it
            // returns 0; against "5.10" it returns a negative value because 7 < 10.
            for (int i = 0; i < Math.Max(m_aParts.Length, aOther.Length); i++)
            {
                int nResult = Part(m_aParts, i).CompareTo(Part(aOther, i));
                if (nResult != 0)
                    return nResult;
            }
            return 0;
        }

        public override string ToString()
        {
            return m_sValue;
        }

        private static int[] Parse(string sVersion)
        {
            // Only the leading numeric run is kept, e.g. "8.0.32" out of "8.0.32-log"; text that
            // starts with no digit matches empty, and Split then yields one empty string. A part
            // beyond the int range makes int.Parse throw.
            string[] aTexts = Regex.Match(sVersion ?? string.Empty, @"^\s*\d+(\.\d+)*").Value.Trim().Split('.');
            // That lone empty string means zero parts, so Major, Minor and BuildNumber all read 0.
            int[] aParts = new int[aTexts[0].Length == 0 ? 0 : aTexts.Length];
            for (int i = 0; i < aParts.Length; i++)
                aParts[i] = int.Parse(aTexts[i]);
            return aParts;
        }

        private static int Part(int[] aParts, int nIndex)
        {
            return nIndex < aParts.Length ? aParts[nIndex] : 0;
        }
    }
}
