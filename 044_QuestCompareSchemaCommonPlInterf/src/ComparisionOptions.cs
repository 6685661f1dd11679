/*
 * Holds five independent ignore flags for a comparison: case, timestamps, GUIDs, blobs and
 * identity fields. Each flag is a property over its own private field. All start false, because
 * the parameterless constructor sets nothing.
 */
using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Derives from EventArgs, so an instance can be passed as the argument of a standard event
    /// handler.
    /// </summary>
    public class ComparisionOptions : EventArgs
    {
        private bool m_IgnoreCase;
        private bool m_IgnoreTimestamp;
        private bool m_IgnoreGUID;
        private bool m_IgnoreBlobs;
        private bool m_IgnoreIdentityFields;

        public ComparisionOptions() { }

        public bool IgnoreCase
        {
            get { return m_IgnoreCase; }
            set
            {
                // Only the field changes here, so setting a flag raises no notification to anyone
                // holding this object.
                if (m_IgnoreCase != value)
                {
                    m_IgnoreCase = value;
                }
            }
        }

        public bool IgnoreTimestamp
        {
            get { return m_IgnoreTimestamp; }
            set
            {
                if (m_IgnoreTimestamp != value)
                {
                    m_IgnoreTimestamp = value;
                }
            }
        }

        public bool IgnoreGUID
        {
            get { return m_IgnoreGUID; }
            set
            {
                if (m_IgnoreGUID != value)
                {
                    m_IgnoreGUID = value;
                }
            }
        }

        public bool IgnoreBlobs
        {
            get { return m_IgnoreBlobs; }
            set
            {
                if (m_IgnoreBlobs != value)
                {
                    m_IgnoreBlobs = value;
                }
            }
        }

        public bool IgnoreIdentityFields
        {
            get { return m_IgnoreIdentityFields; }
            set
            {
                if (m_IgnoreIdentityFields != value)
                {
                    m_IgnoreIdentityFields = value;
                }
            }
        }

    }
}
