// Stand-in for DevExpress: a report wizard's model: the data set, the chosen fields and the report it
// builds; the standard wizard builds a title, a caption row and a detail row of bound labels.
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Design
{
    public class XtraReportWizardBase
    {
        public XtraReportWizardBase(XtraReport report) { Report = report; }

        public XtraReport Report { get; }
        public DataSet Dataset { get; set; }
        public WizardFieldList Fields { get; } = new WizardFieldList();
        public string ReportTitle { get; set; } = "";
        public WizardDesignerHost DesignerHost { get; } = new WizardDesignerHost();

        public virtual void FillFields()
        {
            ClearFields();
            if (Dataset != null && Dataset.Tables.Count > 0)
                foreach (DataColumn c in Dataset.Tables[0].Columns) Fields.Add(c.ColumnName, c.ColumnName);
        }
        public void ClearFields() { Fields.Clear(); }
        public void ClearBands() { Report.Bands.Clear(); }
        protected Band GetBandByType(System.Type type) => Report.Bands.GetBandByType(type);
        public virtual void BuildReport() { }
        public virtual void Cancel() { }
    }

    public class NewStandardReportWizard : XtraReportWizardBase
    {
        public NewStandardReportWizard(XtraReport report) : base(report) { }

        /// <summary>
        /// Unlike the DevExpress standard wizard, no grouping, summaries, style or layout choice is
        /// applied: only a title, a caption row and a row of bound labels.
        /// </summary>
        public override void BuildReport()
        {
            ClearBands();
            if (Dataset != null && Dataset.Tables.Count > 0)
            {
                Report.DataSource = Dataset;
                Report.DataMember = Dataset.Tables[0].TableName;
            }
            var header = new ReportHeaderBand { Name = "ReportHeader", Height = 40 };
            header.Controls.Add(new XRLabel { Name = "title", Text = ReportTitle, Width = 600, Height = 30 });
            var page = new PageHeaderBand { Name = "PageHeader", Height = 20 };
            var detail = new DetailBand { Name = "Detail", Height = 20 };
            int x = 0, w = Fields.Count == 0 ? 0 : 650 / Fields.Count;
            foreach (KeyValuePair<string, string> f in Fields)
            {
                page.Controls.Add(new XRLabel { Name = "caption_" + f.Key, Text = f.Value, Left = x, Width = w, Height = 20 });
                var l = new XRLabel { Name = "field_" + f.Key, Left = x, Width = w, Height = 20 };
                l.DataBindings.Add(new XRBinding("Text", null, Report.DataMember + "." + f.Key));
                detail.Controls.Add(l);
                x += w;
            }
            Report.Bands.AddRange(new Band[] { header, page, detail });
        }
    }

    /// <summary>The fields a wizard puts on the report: data member and caption, in order.</summary>
    public class WizardFieldList : List<KeyValuePair<string, string>>
    {
        public void Add(string name, string caption) => Add(new KeyValuePair<string, string>(name, caption));
    }

    /// <summary>The container the wizard's new report parts are registered in.</summary>
    public class WizardDesignerHost
    {
        public IContainer Container { get; } = new Container();
        public IComponent CreateComponent(System.Type type) => CreateComponent(type, null);
        public IComponent CreateComponent(System.Type type, string name)
        {
            var c = (IComponent)System.Activator.CreateInstance(type);
            if (c is XRControl x && name != null) x.Name = name;
            Container.Add(c, name);
            return c;
        }
    }
}
