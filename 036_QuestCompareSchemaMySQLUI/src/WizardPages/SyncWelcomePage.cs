/*
 * Welcome page deriving from WizardBaseWelcome. It subscribes an empty handler to FirstSelect,
 * sets the control name, and on Dispose releases the components container when present before
 * deferring to the base class.
 */
using System.Windows.Forms;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public class SyncWelcomePage : WizardBaseWelcome
    {
        private System.ComponentModel.IContainer components;

        public SyncWelcomePage()
        {
            // The subscription is made before InitializeComponent runs, and the handler does
            // nothing.
            this.FirstSelect += new Quest.Windows.UI.WizardControlEventHandler(this.WizardWelcome_FirstSelect);
            InitializeComponent();
        }

        private void WizardWelcome_FirstSelect(object sender, Quest.Windows.UI.WizardControlEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "WizardWelcome";
        }
    }
}
