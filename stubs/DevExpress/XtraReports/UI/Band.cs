// Stand-in for DevExpress: the bands of a report (header, detail, group, footer) and the list of them.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    public class Band : XRControl
    {
        public Band() { Height = 100; }
        public PageBreak PageBreak { get; set; }
        public bool KeepTogether { get; set; }
    }

    public class DetailBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class GroupBand : Band { }

    public class GroupHeaderBand : GroupBand
    {
        public Collection<GroupField> GroupFields { get; } = new Collection<GroupField>();
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; set; } = "";
    }

    public class BandCollection : Collection<Band>
    {
        readonly XRControl owner;
        public BandCollection(XRControl owner) { this.owner = owner; }

        public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
        public Band GetBandByType(Type type) => this.FirstOrDefault(b => type.IsInstanceOfType(b));
        public Band this[string name] => this.FirstOrDefault(b => b.Name == name);
        protected override void InsertItem(int index, Band item) { base.InsertItem(index, item); if (!owner.Controls.Contains(item)) owner.Controls.Add(item); }
        protected override void RemoveItem(int index) { owner.Controls.Remove(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (Band b in this) owner.Controls.Remove(b); base.ClearItems(); }
    }
}
