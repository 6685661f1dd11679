/*
 * Holds six independent boolean switches for a data comparison, each a plain field behind a
 * get/set property and all false on a new instance. Deriving from EventArgs lets an instance
 * travel as event data, the Serializable mark lets its fields be serialized, and Clone gives a
 * caller its own copy so changing one set of flags leaves the other alone.
 */
using System;

namespace Quest.DataCompare.PL.DataCompareOptions
{
    [Serializable]
    public class ComparisionOptions : EventArgs, ICloneable
    {

        private bool m_ignoreCase;

        public bool IgnoreCase
        {
            get { return m_ignoreCase; }
            set { m_ignoreCase = value; }
        }
        private bool m_ignoreTimestamp;

        public bool IgnoreTimestamp
        {
            get { return m_ignoreTimestamp; }
            set { m_ignoreTimestamp = value; }
        }
        private bool m_ignoreGuid;

        public bool IgnoreGUID
        {
            get { return m_ignoreGuid; }
            set { m_ignoreGuid = value; }
        }
        private bool m_ignoreBlobs;
        public bool IgnoreBlobs
        {
            get { return m_ignoreBlobs; }
            set { m_ignoreBlobs = value; }
        }
        private bool m_ignoreIdentityFields;

        public bool IgnoreIdentityFields
        {
            get { return m_ignoreIdentityFields; }
            set { m_ignoreIdentityFields = value; }
        }

        private bool m_ignoreWhitespace;

        public bool IgnoreWhitespace
        {
            get { return m_ignoreWhitespace; }
            set { m_ignoreWhitespace = value; }
        }

        /// <summary>
        /// Builds a new instance and copies all six flags through their properties; since they are
        /// bools, the copy shares no state with the source.
        /// </summary>
        public Object Clone()
        {
            return new ComparisionOptions()
                       {
                           IgnoreBlobs = IgnoreBlobs,
                           IgnoreCase = IgnoreCase,
                           IgnoreGUID = IgnoreGUID,
                           IgnoreIdentityFields = IgnoreIdentityFields,
                           IgnoreTimestamp = IgnoreTimestamp,
                           IgnoreWhitespace = IgnoreWhitespace
                       };
        }
    }
}
