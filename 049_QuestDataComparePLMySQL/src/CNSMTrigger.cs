/*
 * Holds a MySQL trigger's attributes as plain strings plus an Enabled flag, each read and written
 * through a property with no validation or conversion, so whatever the loader assigns is returned
 * unchanged. The class has no access modifier, so it is internal to this assembly, and it reports
 * its kind through the ItemType override.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    class CNSMTrigger : DatabaseEntity
    {
        /// <summary>
        /// Every string field stays null until its setter is called; no property substitutes an
        /// empty string.
        /// </summary>
        private string m_sDescription;
        private string m_sReferencingNames;
        private string m_sWhenClause;
        private string m_sActionType;
        /// <summary>
        /// Kept separately from m_sActionStatement, and nothing in this class derives one from the
        /// other.
        /// </summary>
        private string m_sText;
        /// <summary>
        /// Backs EventManipulation; the field name and the property name differ.
        /// </summary>
        private string m_event;
        private string m_sActionStatement;
        private string m_sActionTiming;
        /// <summary>
        /// Stored as text, so no numeric check or ordering happens here.
        /// </summary>
        private string m_sActionOrder;
        private string m_sActionOrientation;
        /// <summary>
        /// Starts false, so a trigger counts as disabled until Enabled is explicitly set.
        /// </summary>
        private bool enabled;

        public string Description
        {
            get
            {
                return m_sDescription;
            }
            set
            {
                m_sDescription = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public string ReferencingNames
        {
            get
            {
                return m_sReferencingNames;
            }
            set
            {
                m_sReferencingNames = value;
            }
        }
        public string WhenClause
        {
            get
            {
                return m_sWhenClause;
            }
            set
            {
                m_sWhenClause = value;
            }
        }
        public string ActionType
        {
            get
            {
                return m_sActionType;
            }
            set
            {
                m_sActionType = value;
            }
        }

        public string ActionOrientation
        {
            get
            {
                return m_sActionOrientation;
            }
            set
            {
                m_sActionOrientation = value;
            }
        }
        public string ActionOrder
        {
            get
            {
                return m_sActionOrder;
            }
            set
            {
                m_sActionOrder = value;
            }
        }
        public string ActionStatement
        {
            get
            {
                return m_sActionStatement;
            }
            set
            {
                m_sActionStatement = value;
            }
        }
        public string ActionTiming
        {
            get
            {
                return m_sActionTiming;
            }
            set
            {
                m_sActionTiming = value;
            }
        }

        public string EventManipulation
        {
            get
            {
                return m_event;
            }
            set
            {
                m_event = value;
            }
        }

        public string Text
        {
            get
            {
                return m_sText;
            }
            set
            {
                m_sText = value;
            }
        }

        /// <summary>
        /// Always answers SQLObject.Trigger, whatever the string properties hold.
        /// </summary>
        public override SQLObject ItemType
        {
            get
            {
                return SQLObject.Trigger;
            }
        }
    }
}
