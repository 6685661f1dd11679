// Stand-in for DevExpress: a chart series: its view, points (given or read from its data source by the
// argument and value members), scale types, sorting and label settings; and the list of series.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    public class Series : ChartElement, ISupportInitialize
    {
        public Series() : this("", ViewType.Bar) { }
        public Series(string name, ViewType viewType) { Name = name; View = SeriesViewBase.Create(viewType); }

        public string Name { get; set; }
        public SeriesViewBase View { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; } = "";
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        public ScaleType ArgumentScaleType { get; set; } = ScaleType.Qualitative;
        public ScaleType ValueScaleType { get; set; } = ScaleType.Numerical;
        public Collection<DataFilter> DataFilters { get; } = new Collection<DataFilter>();
        public SeriesLabelBase Label { get; set; } = new SeriesLabelBase();
        public DefaultBoolean LabelsVisibility { get; set; }
        public PointOptions LegendPointOptions { get; set; } = new PointOptions();
        public bool SynchronizePointOptions { get; set; } = true;
        public PointOptions PointOptions { get; } = new PointOptions();
        public SortingMode SeriesPointsSorting { get; set; }
        public SeriesPointKey SeriesPointsSortingKey { get; set; }
        public string SummaryFunction { get; set; } = "";
        public bool Visible { get; set; } = true;

        public void ChangeView(ViewType viewType) { View = SeriesViewBase.Create(viewType); }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The object a clone starts from; a derived series makes one of its own kind.</summary>
        protected virtual ChartElement CreateObjectForClone() => new Series();

        /// <summary>A copy of the series: its name, view, options and a copy of each point.</summary>
        public object Clone()
        {
            var copy = (Series)CreateObjectForClone();
            copy.Name = Name;
            copy.Tag = Tag;
            copy.View = View?.CloneView();
            copy.ArgumentScaleType = ArgumentScaleType;
            copy.ValueScaleType = ValueScaleType;
            copy.Label = Label;
            copy.LabelsVisibility = LabelsVisibility;
            copy.Visible = Visible;
            copy.DataSource = DataSource;
            copy.ArgumentDataMember = ArgumentDataMember;
            copy.ValueDataMembers.AddRange(ValueDataMembers.ToArray());
            copy.SeriesPointsSorting = SeriesPointsSorting;
            copy.SeriesPointsSortingKey = SeriesPointsSortingKey;
            foreach (SeriesPoint p in Points) copy.Points.Add(new SeriesPoint(p.ArgumentValue, (double[])p.Values.Clone()));
            return copy;
        }

        /// <summary>The points to draw: from the data source when members are bound, else the given ones; sorted as asked.</summary>
        internal IEnumerable<SeriesPoint> GetDrawnPoints(object chartDataSource)
        {
            IEnumerable<SeriesPoint> points = Points;
            object ds = DataSource ?? chartDataSource;
            // DataFilters and SummaryFunction are never applied and only the first value member is
            // read, unlike DevExpress, which filters and summarises bound points and reads every
            // value member.
            if (ds != null && !string.IsNullOrEmpty(ArgumentDataMember) && ValueDataMembers.Count > 0 && !string.IsNullOrEmpty(ValueDataMembers[0]))
            {
                var list = ListBindingHelper.GetList(ds) as IList;
                if (list != null)
                {
                    PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list);
                    PropertyDescriptor arg = props.Find(ArgumentDataMember, true), val = props.Find(ValueDataMembers[0], true);
                    if (arg != null && val != null)
                        points = list.Cast<object>().Select(r => new SeriesPoint(arg.GetValue(r), ToDouble(val.GetValue(r)))).ToList();
                }
            }
            if (SeriesPointsSorting == SortingMode.None) return points;
            Func<SeriesPoint, object> key = SeriesPointsSortingKey == SeriesPointKey.Argument ? (Func<SeriesPoint, object>)(p => p.Argument) : p => p.Values.Length > 0 ? p.Values[0] : 0;
            return SeriesPointsSorting == SortingMode.Ascending ? points.OrderBy(key) : points.OrderByDescending(key);
        }

        internal static double ToDouble(object v)
        {
            if (v == null || v is DBNull) return 0;
            try { return v is DateTime d ? d.ToOADate() : Convert.ToDouble(v, CultureInfo.CurrentCulture); } catch (FormatException) { return 0; }
        }
    }

    public class ValueDataMemberCollection : List<string>
    {
        public new string this[int index]
        {
            get => index < Count ? base[index] : "";
            set { while (Count <= index) Add(""); base[index] = value; }
        }
        public void AddRange(string[] members) { base.AddRange(members); }
    }

    public class SeriesCollection : Collection<Series>
    {
        public Series this[string name] => this.FirstOrDefault(s => s.Name == name);
        public void AddRange(Series[] series) { foreach (var s in series) Add(s); }
        public Series Add(string name, ViewType viewType) { var s = new Series(name, viewType); Add(s); return s; }
    }

    public class SeriesPoint : ChartElement
    {
        public SeriesPoint() : this(null) { }
        public SeriesPoint(object argument, object value) : this(argument, System.Convert.ToDouble(value)) { }
        public SeriesPoint(object argument, params double[] values)
        {
            ArgumentValue = argument;
            Values = values ?? new double[0];
        }

        public object ArgumentValue { get; private set; }
        public string Argument => Convert.ToString(ArgumentValue, CultureInfo.CurrentCulture);
        public double NumericalArgument
        {
            get => Series.ToDouble(ArgumentValue is string s && double.TryParse(s, out double d) ? d : ArgumentValue);
            set => ArgumentValue = value;
        }
        public DateTime DateTimeArgument => ArgumentValue is DateTime dt ? dt : DateTime.TryParse(Argument, out DateTime p) ? p : DateTime.MinValue;
        public double[] Values { get; set; }
    }

    public class SeriesPointCollection : List<SeriesPoint>
    {
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here, while DevExpress holds back chart updates
        /// between them.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void AddRange(SeriesPoint[] points) { base.AddRange(points); }
    }
}
