/*
 * Holds one tour step's selection, enabled, completion and error flags, together with the wizard
 * page it stands for.
 */
using Quest.Toad.Controls.Wizard;

namespace Quest.Toad.Automation.AutomationTours
{
    public class AutomationTourTask
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsCompleted { get; set; }
        public bool HasErrors { get; set; }
        public WizardPage WizardPage { get; set; }
    }
}
