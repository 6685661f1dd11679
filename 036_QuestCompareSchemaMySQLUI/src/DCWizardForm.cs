/*
 * Wizard form that holds an environment object supplied through SetInstance and returned by
 * GetInstance. LinkParameters reads and writes the parameters of that object, treating it as a
 * CNSMInstance.
 */
using Quest.Windows.UI;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
	public class DCWizardForm : Quest.Windows.UI.WizardForm, ICNSInstantiated, IInstantiated
	{
		public DCWizardForm(WizardMode mode) : base(mode)
		{
		}

		private object m_oEnvironment;
        #region IInstantiated Members

        public object GetInstance()
        {
            return m_oEnvironment;
        }

        public void SetInstance(object oEnvironment)
        {
            m_oEnvironment = oEnvironment;
        }

        #endregion


        public Parameters LinkParameters
        {            
            get
            {
                CNSMInstance instance = (CNSMInstance)this.GetInstance();
                // With no instance set, the getter returns null and the setter drops the value.
                if (instance != null)
                    return instance.LinkParameters;
                return null;
            }
            set
            {
                CNSMInstance instance = (CNSMInstance)this.GetInstance();
                if (instance != null)
                    instance.LinkParameters = value;
            }
        }
	}
}
