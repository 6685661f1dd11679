/*
 * Holds one show/hide flag for each of six kinds of database objects, and every flag starts as
 * true. Setting a flag to a different value calls TryToApplyFilter, which raises OnApplyFilter
 * only while AutoFilter is on and a handler is attached. With AutoFilter off, flags can be changed
 * without raising the event. Turning AutoFilter on does not raise the event by itself; only a
 * later flag change does.
 */
using System;

namespace Quest.Compare.Schema.MySQL.UI
{
    [Serializable]
    public class FilterObjects
    {
        /// <summary>
        /// Defaults to false, and XmlIgnore keeps it out of XML, so an instance read back from XML
        /// raises no events until AutoFilter is set again.
        /// </summary>
        private bool m_AutoFilter;
        [System.Xml.Serialization.XmlIgnore]
        public bool AutoFilter
        {
            get { return m_AutoFilter; }
            set
            {
                if (m_AutoFilter != value)
                {
                    m_AutoFilter = value;
                }
            }
        }

        private bool m_Tables = true;
        public bool Tables
        {
            get { return m_Tables; }
            set
            {
                // Assigning the current value does nothing, so no filter event is raised.
                if (m_Tables != value)
                {
                    m_Tables = value;

                    TryToApplyFilter();
                }
            }
        }

        private bool m_Views = true;
        public bool Views
        {
            get { return m_Views; }
            set
            {
                if (m_Views != value)
                {
                    m_Views = value;

                    TryToApplyFilter();
                }
            }
        }

        /// <summary>
        /// The field name differs from its property, but XmlSerializer writes public properties, so
        /// the element is named Procedures.
        /// </summary>
        private bool m_SP = true;
        public bool Procedures
        {
            get { return m_SP; }
            set
            {
                if (m_SP != value)
                {
                    m_SP = value;

                    TryToApplyFilter();
                }
            }
        }

        private bool m_Triggers = true;
        public bool Triggers
        {
            get { return m_Triggers; }
            set
            {
                if (m_Triggers != value)
                {
                    m_Triggers = value;

                    TryToApplyFilter();
                }
            }
        }

        private bool m_Users = true;
        public bool Users
        {
            get { return m_Users; }
            set
            {
                if (m_Users != value)
                {
                    m_Users = value;

                    TryToApplyFilter();
                }
            }
        }

        private bool m_Functions = true;
        public bool Functions
        {
            get { return m_Functions; }
            set
            {
                if (m_Functions != value)
                {
                    m_Functions = value;

                    TryToApplyFilter();
                }
            }
        }

        private void TryToApplyFilter()
        {
            // A flag change raises the event only if AutoFilter is on and at least one handler is
            // attached; otherwise the new value is just stored.
            if (AutoFilter)
            {
                if (OnApplyFilter != null)
                {
                    OnApplyFilter(this, EventArgs.Empty);
                }
            }
        }


        public event EventHandler OnApplyFilter;
    }
}
