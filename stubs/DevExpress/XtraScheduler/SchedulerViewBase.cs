// Stand-in for DevExpress: the common part of the scheduler's views (day, week, month, timeline).
using System;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.XtraScheduler
{
    public abstract class SchedulerViewBase
    {
        SchedulerViewInfoBase viewInfo;

        protected SchedulerViewBase(SchedulerControl control) { Control = control; }

        public SchedulerControl Control { get; }
        public abstract SchedulerViewType Type { get; }
        public int GroupSeparatorWidth { get; set; } = 11;
        public NavigationButtonVisibility NavigationButtonVisibility { get; set; }
        public TimeInterval SelectedInterval { get; } = new TimeInterval();
        public SchedulerViewInfoBase ViewInfo => viewInfo ?? (viewInfo = CreateViewInfo());

        protected virtual SchedulerViewInfoBase CreateViewInfo() => new SchedulerViewInfoBase(this);
        /// <summary>Days the view shows from the control's start date.</summary>
        protected virtual int VisibleDays => 1;

        /// <summary>
        /// Days are counted from the control's start date here. DevExpress's week and month views
        /// begin their range at the start of the week.
        /// </summary>
        public TimeIntervalCollection GetVisibleIntervals()
        {
            var c = new TimeIntervalCollection();
            DateTime start = Control.Start.Date;
            for (int i = 0; i < VisibleDays; i++) c.Add(new TimeInterval(start.AddDays(i), start.AddDays(i + 1)));
            return c;
        }
    }

    public class WeekView : SchedulerViewBase
    {
        public WeekView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Week;
        public AppointmentDisplayOptions AppointmentDisplayOptions { get; } = new AppointmentDisplayOptions();
        protected override int VisibleDays => 7;
    }

    public class MonthView : WeekView
    {
        public MonthView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Month;
        protected override int VisibleDays => 35;
    }

    public class TimelineView : SchedulerViewBase
    {
        public TimelineView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Timeline;
        public TimeScaleCollection Scales { get; } = new TimeScaleCollection();
    }
}
