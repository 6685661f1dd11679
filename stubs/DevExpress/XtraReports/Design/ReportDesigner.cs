// Stand-in for DevExpress: the designer of a report component: its verbs (the wizard first) and the report.
using System;
using System.ComponentModel.Design;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;

namespace DevExpress.XtraReports.Design
{
    public class ReportDesigner : IDisposable
    {
        public ReportDesigner()
        {
            Verbs.Add(new XRDesignerVerb("Wizard...", (s, e) => WizardRunner.Run(RootReport), ReportCommand.VerbReportWizard));
        }

        public System.ComponentModel.IComponent Component { get; private set; }
        public virtual void Initialize(System.ComponentModel.IComponent component) { Component = component; }
        public virtual DesignerVerbCollection Verbs { get; } = new DesignerVerbCollection();
        public XtraReport RootReport => Component as XtraReport;
        public void Dispose() { }
    }

    public class XRDesignerVerb : DesignerVerb
    {
        public XRDesignerVerb(string text, EventHandler handler, ReportCommand command) : base(text, handler) { Command = command; }
        public ReportCommand Command { get; }
    }
}
