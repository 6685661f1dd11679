// Stand-in for DevExpress: a page of a wizard; the wizard asks it before it shows and before it moves on.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class WizardPage : UserControl
    {
        protected internal virtual bool OnSetActive() => true;
        protected internal virtual bool OnKillActive() => true;
        protected internal virtual string OnWizardBack() => null;
        protected internal virtual string OnWizardNext() => null;
        protected internal virtual bool OnWizardFinish() => true;
    }
}
