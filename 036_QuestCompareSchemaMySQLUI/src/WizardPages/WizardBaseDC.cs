using Quest.Windows.UI;
using Quest.Windows.UI.Wizard;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    /// <summary>
    /// A step of the compare's wizards: it holds the comparison's parameters and prepares itself
    /// (Init) each time it is about to be shown.
    /// </summary>
    public class WizardBaseDC : WizardControl
    {
        private Parameters m_LinkParameters;

        public WizardBaseDC()
        {
        }

        public WizardBaseDC(Parameters link)
        {
            m_LinkParameters = link;
        }

        public Parameters LinkParameters
        {
            get { return m_LinkParameters; }
            set { m_LinkParameters = value; }
        }

        public virtual void Init()
        {
        }

        public override void OnSelecting(WizardControlEventArgs args)
        {
            Init();
            base.OnSelecting(args);
        }
    }
}
