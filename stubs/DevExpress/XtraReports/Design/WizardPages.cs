// Stand-in for DevExpress: the standard report wizard's pages (welcome, fields, grouping, summary,
// layouts, style, label type and options). They keep their wizard runner; the standard report is
// built from the fields the wizard fills.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraReports.Design
{
    public class WizPageWelcome : ExteriorWizardPage
    {
        public WizPageWelcome(XRWizardRunnerBase runner) { Runner = runner; titleLabel.Text = "Welcome to the Report Wizard"; }
        protected XRWizardRunnerBase Runner { get; }
    }

    public class WizPageBase : UserControl
    {
        protected Label titleLabel = new Label { Dock = DockStyle.Top, Height = 40, Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold) };

        public WizPageBase(XRWizardRunnerBase runner, string title) { Runner = runner; titleLabel.Text = title; Controls.Add(titleLabel); }
        protected XRWizardRunnerBase Runner { get; }
    }

    /// <summary>
    /// Each page here shows only its title label, unlike the DevExpress pages, which hold the
    /// controls for their step.
    /// </summary>
    public class WizPageChooseFields : WizPageBase { public WizPageChooseFields(XRWizardRunnerBase runner) : base(runner, "Choose Columns to Display in Your Report") { } }
    public class WizPageGrouping : WizPageBase { public WizPageGrouping(XRWizardRunnerBase runner) : base(runner, "Add Grouping Levels") { } }
    public class WizPageSummary : WizPageBase { public WizPageSummary(XRWizardRunnerBase runner) : base(runner, "Specify Summary Options") { } }
    public class WizPageGroupedLayout : WizPageBase { public WizPageGroupedLayout(XRWizardRunnerBase runner) : base(runner, "Choose a Report Layout") { } }
    public class WizPageUngroupedLayout : WizPageBase { public WizPageUngroupedLayout(XRWizardRunnerBase runner) : base(runner, "Choose a Report Layout") { } }
    public class WizPageStyle : WizPageBase { public WizPageStyle(XRWizardRunnerBase runner) : base(runner, "Choose a Report Style") { } }
    public class WizPageLabelType : WizPageBase { public WizPageLabelType(XRWizardRunnerBase runner) : base(runner, "Choose a Label Type") { } }
    public class WizPageLabelOptions : WizPageBase { public WizPageLabelOptions(XRWizardRunnerBase runner) : base(runner, "Customize the Label Options") { } }
}
