/*
 * A node for a server variable that carries its value as a freely settable string and reports the
 * VARIABLE item type.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// A server variable and its value.
    /// </summary>
    public class CNSMVariable : CNSMNode
    {
        private string m_sValue;

        public string Value { get { return m_sValue; } set { m_sValue = value; } }

        public override SQLObject ItemType
        {
            get { return SQLObject.VARIABLE; }
        }
    }
}
