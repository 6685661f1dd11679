/*
 * Holds a schema name and an object name as one pair, set through the constructor or the
 * properties, and compares two pairs by value.
 */
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Linq.Expressions;

using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    public class NameWithSchema
    {
        #region Members
        protected string m_sSchemaName;
        protected string m_sObjectName;
        #endregion

        /// <summary>
        /// Both parts stay null until they are set.
        /// </summary>
        public NameWithSchema()
        { }

        public NameWithSchema(string sSchemaName, string sObjectName)
        {
            m_sSchemaName = sSchemaName;
            m_sObjectName = sObjectName;
        }

        public string Schema
        {
            get { return m_sSchemaName; }
            set { m_sSchemaName = value; }
        }

        public string Name
        {
            get { return m_sObjectName; }
            set { m_sObjectName = value; }
        }

        public virtual bool IsEquals(NameWithSchema cnsFullName)
        {
            if (cnsFullName == null)
            {
                return false;
            }
            // Ordinal string comparison of both parts, so names differing only in case are
            // unequal; two null schemas with equal names compare equal.
            return m_sSchemaName == cnsFullName.m_sSchemaName && m_sObjectName == cnsFullName.m_sObjectName;
        }
    }
}
