// Stand-in for DevExpress: a field of the pivot grid: the data member, its area and place, caption,
// grouping, summary, totals and formats; and the list of fields.
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridFieldBase : Component
    {
        public static FormatInfo DefaultDecimalFormat { get; } = new FormatInfo { FormatType = FormatType.Numeric, FormatString = "n2" };

        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public object Tag { get; set; }
        bool visible = true;
        PivotArea area = PivotArea.FilterArea;
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        public PivotArea Area { get => area; set { area = value; Changed(); } }
        protected virtual void Changed() { }
        /// <summary>
        /// Setting AreaIndex neither repaints nor reorders the other fields here, unlike Area and
        /// Visible; in DevExpress it moves the field within its area.
        /// </summary>
        public int AreaIndex { get; set; } = -1;
        public PivotGridAllowedAreas AllowedAreas { get; set; } = PivotGridAllowedAreas.All;
        public PivotSummaryType SummaryType { get; set; } = PivotSummaryType.Sum;
        public PivotGroupInterval GroupInterval { get; set; }
        public int GroupIntervalNumericRange { get; set; } = 10;
        public PivotTotalsVisibility TotalsVisibility { get; set; }
        public FormatInfo CellFormat { get; } = new FormatInfo();
        public FormatInfo ValueFormat { get; } = new FormatInfo();
        public FormatInfo TotalValueFormat { get; } = new FormatInfo();
        public FormatInfo GrandTotalCellFormat { get; } = new FormatInfo();
        public PivotGridCustomTotalCollection CustomTotals { get; } = new PivotGridCustomTotalCollection();
        public int Width { get; set; } = 100;
    }

    public class PivotGridField : PivotGridFieldBase
    {
        public PivotGridField() { }
        public PivotGridField(string fieldName, PivotArea area) { FieldName = fieldName; Area = area; }

        public PivotGridControl PivotGrid { get; internal set; }
        protected override void Changed() => PivotGrid?.Invalidate();
        public PivotGridGroup Group { get; internal set; }
        public int Index => PivotGrid == null ? -1 : PivotGrid.Fields.IndexOf(this);
    }

    public class PivotGridFieldCollection : Collection<PivotGridField>
    {
        readonly PivotGridControl owner;
        public PivotGridFieldCollection(PivotGridControl owner) { this.owner = owner; }

        public PivotGridField this[string name] { get { foreach (var f in this) if (f.Name == name || f.FieldName == name) return f; return null; } }
        public PivotGridField Add(string fieldName, PivotArea area) { var f = new PivotGridField(fieldName, area); Add(f); return f; }
        public void AddRange(PivotGridField[] fields) { foreach (var f in fields) Add(f); }
        protected override void InsertItem(int index, PivotGridField item) { item.PivotGrid = owner; base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { this[index].PivotGrid = null; base.RemoveItem(index); }
    }

    public class PivotGridCustomTotal
    {
        public PivotGridCustomTotal() { }
        public PivotGridCustomTotal(PivotSummaryType summaryType) { SummaryType = summaryType; }
        public PivotSummaryType SummaryType { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
    }

    public class PivotGridCustomTotalCollection : Collection<PivotGridCustomTotal>
    {
        public PivotGridCustomTotal Add(PivotSummaryType summaryType) { var t = new PivotGridCustomTotal(summaryType); Add(t); return t; }
    }

    public class PivotGridGroup
    {
        public PivotGridGroup(PivotGridField[] fields, string caption) { Caption = caption; foreach (var f in fields) { Fields.Add(f); f.Group = this; } }
        public string Caption { get; set; }
        public Collection<PivotGridField> Fields { get; } = new Collection<PivotGridField>();
    }

    public class PivotGridGroupCollection : Collection<PivotGridGroup>
    {
        public PivotGridGroup Add(PivotGridField[] fields, string caption) { var g = new PivotGridGroup(fields, caption); Add(g); return g; }
    }

    /// <summary>
    /// The conditions are only stored, and this stub's drawing never applies their appearance,
    /// unlike DevExpress.
    /// </summary>
    public class PivotGridStyleFormatCondition
    {
        public PivotGridControl PivotGrid { get; internal set; }
        public PivotGridFieldBase Field { get; set; }
        public string FieldName { get; set; } = "";
        public DevExpress.XtraGrid.FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public AppearanceObjectEx Appearance { get; } = new AppearanceObjectEx();
        public bool ApplyToCell { get; set; } = true;
        public bool ApplyToTotalCell { get; set; } = true;
        public bool ApplyToGrandTotalCell { get; set; } = true;
        public bool ApplyToCustomTotalCell { get; set; } = true;
    }

    public class PivotGridFormatConditionCollection : Collection<PivotGridStyleFormatCondition>
    {
        readonly PivotGridControl owner;
        public PivotGridFormatConditionCollection(PivotGridControl owner) { this.owner = owner; }
        protected override void InsertItem(int index, PivotGridStyleFormatCondition item) { item.PivotGrid = owner; base.InsertItem(index, item); }
    }
}
