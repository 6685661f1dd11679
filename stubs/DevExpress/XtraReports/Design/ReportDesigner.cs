// Stand-in for DevExpress: the designer of a report component: its verbs (the wizard first) and the report.
using System;
using System.ComponentModel.Design;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;

namespace DevExpress.XtraReports.Design
{
    public class ReportDesigner : ComponentDesigner
    {
        readonly DesignerVerbCollection verbs = new DesignerVerbCollection();

        public ReportDesigner()
        {
            verbs.Add(new XRDesignerVerb("Wizard...", (s, e) => WizardRunner.Run(RootReport), ReportCommand.VerbReportWizard));
        }

        public override DesignerVerbCollection Verbs => verbs;
        public XtraReport RootReport => Component as XtraReport;
    }

    public class XRDesignerVerb : DesignerVerb
    {
        public XRDesignerVerb(string text, EventHandler handler, ReportCommand command) : base(text, handler) { Command = command; }
        public ReportCommand Command { get; }
    }
}
