// Stand-in for DevExpress: a report or detail report: bands over a data source. Rendering writes the
// bands' label texts and one row a data row (the detail band's bound labels, or every data member),
// raising DataSourceRowChanged for each row; a detail report on a relation of the rows follows each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class XtraReportBase : Band
    {
        IList list;
        int currentRow = -1;

        public XtraReportBase() { Bands = new BandCollection(this); }

        public BandCollection Bands { get; }
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
        public object DataAdapter { get; set; }
        /// <summary>
        /// FilterString is stored but never applied in this stub, so every data row is rendered,
        /// whereas DevExpress shows only the rows that match the filter.
        /// </summary>
        public string FilterString { get; set; } = "";
        public event DataSourceRowEventHandler DataSourceRowChanged;

        protected object EffectiveDataSource => DataSource ?? (Parent as XtraReportBase)?.EffectiveDataSource;

        IList GetList()
        {
            // a detail report on a relation of its master's rows: the current master row's child rows
            XtraReportBase master = Parent as XtraReportBase;
            if (master != null && master.IsMasterOf(this))
            {
                object row = master.GetCurrentRow();
                return row == null ? null : TypeDescriptor.GetProperties(row).Find(DataMember.Substring(master.DataMember.Length + 1), true)?.GetValue(row) as IList;
            }
            object ds = EffectiveDataSource;
            if (ds == null) return null;
            try { return ListBindingHelper.GetList(ds, DataMember ?? "") as IList; }
            catch (ArgumentException) { return null; }
        }

        public int RowCount => GetList()?.Count ?? 0;
        public object GetCurrentRow() => list != null && currentRow >= 0 && currentRow < list.Count ? list[currentRow] : null;
        public object GetCurrentColumnValue(string member)
        {
            object row = GetCurrentRow();
            return row == null ? null : ListBindingHelper.GetListItemProperties(list).Find(member, true)?.GetValue(row);
        }

        internal void Render(List<string[]> rows)
        {
            foreach (Band b in Bands.Where(b => b.Visible && (b is ReportHeaderBand || b is PageHeaderBand || b is GroupHeaderBand))) RenderStatic(b, rows);
            list = GetList();
            Band detail = Bands.FirstOrDefault(b => b is DetailBand);
            if (list != null)
            {
                PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list);
                var bound = detail == null ? new List<XRControl>() : Flatten(detail).Where(c => c.DataBindings.Count > 0).ToList();
                if (bound.Count == 0) rows.Add(props.Cast<PropertyDescriptor>().Where(p => !typeof(IList).IsAssignableFrom(p.PropertyType)).Select(p => p.DisplayName).ToArray());
                for (currentRow = 0; currentRow < list.Count; currentRow++)
                {
                    DataSourceRowChanged?.Invoke(this, new DataSourceRowEventArgs(currentRow, list.Count));
                    object row = list[currentRow];
                    rows.Add(bound.Count > 0
                        ? bound.Select(c => Format(props, row, c.DataBindings[0])).ToArray()
                        : props.Cast<PropertyDescriptor>().Where(p => !typeof(IList).IsAssignableFrom(p.PropertyType)).Select(p => Convert.ToString(p.GetValue(row), CultureInfo.CurrentCulture)).ToArray());
                    foreach (XtraReportBase sub in Bands.OfType<XtraReportBase>().Where(b => b.Visible && IsMasterOf(b))) sub.Render(rows);
                }
                currentRow = -1;
            }
            else if (detail != null && detail.Visible) RenderStatic(detail, rows);
            foreach (XtraReportBase sub in Bands.OfType<XtraReportBase>().Where(b => b.Visible && !IsMasterOf(b))) sub.Render(rows);
            foreach (Band b in Bands.Where(b => b.Visible && (b is ReportFooterBand || b is PageFooterBand))) RenderStatic(b, rows);
        }

        /// <summary>A detail report whose data member goes on from this one's (master.relation) is rendered for each of its rows.</summary>
        bool IsMasterOf(XtraReportBase detail) => detail.DataSource == null && !string.IsNullOrEmpty(DataMember) && (detail.DataMember ?? "").StartsWith(DataMember + ".");

        static string Format(PropertyDescriptorCollection props, object row, XRBinding binding)
        {
            string member = binding.DataMember ?? "";
            PropertyDescriptor p = props.Find(member, true) ?? props.Find(member.Substring(member.LastIndexOf('.') + 1), true);
            object v = p?.GetValue(row);
            return string.IsNullOrEmpty(binding.FormatString) ? Convert.ToString(v, CultureInfo.CurrentCulture) : string.Format(CultureInfo.CurrentCulture, binding.FormatString, v);
        }

        static IEnumerable<XRControl> Flatten(XRControl c) => c.Controls.SelectMany(x => new[] { x }.Concat(Flatten(x)));

        static void RenderStatic(Band band, List<string[]> rows)
        {
            var texts = Flatten(band).Where(c => c.Visible && !(c is XRSubreport) && !string.IsNullOrEmpty(c.Text)).Select(c => c.Text).ToArray();
            if (texts.Length > 0) rows.Add(texts);
            foreach (XRSubreport s in Flatten(band).OfType<XRSubreport>()) s.ReportSource?.Render(rows);
        }
    }

    public class DetailReportBand : XtraReportBase
    {
        /// <summary>
        /// Level is not read in this stub, where detail reports render in the order of the bands,
        /// while DevExpress prints them in the order of their Level.
        /// </summary>
        public int Level { get; set; }
    }
}
