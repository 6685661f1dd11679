using Quest.Compare.General.UI;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Dialog of the schema compare: a styled form that holds the comparison's environment
    /// (the CNSMInstance) it works on.
    /// </summary>
    public class FormBaseSC : FormStyled, ICNSInstantiated, IInstantiated
    {
        private object m_oEnvironment;

        public object GetInstance()
        {
            return m_oEnvironment;
        }

        public void SetInstance(object oEnvironment)
        {
            m_oEnvironment = oEnvironment;
        }
    }
}
