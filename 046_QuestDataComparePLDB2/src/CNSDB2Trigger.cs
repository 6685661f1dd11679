/*
 * Plain data holder for a DB2 trigger. Callers set its description, referencing names, WHEN
 * clause, action type, full text and enabled flag, none of which this class checks or transforms.
 * ItemType always reports Trigger.
 */
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Summary description for CNSDB2Trigger.
    /// </summary>
    public class CNSDB2Trigger : DatabaseEntity
    {
        private string m_sDescription;
        private string m_sReferencingNames;
        private string m_sWhenClause;
        private string m_sActionType;
        private string m_sText;
        /// <summary>
        /// Not initialized, so a trigger reads as disabled until a caller sets it.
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
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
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
        /// Fixed to Trigger, whatever text or action type the object holds.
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
