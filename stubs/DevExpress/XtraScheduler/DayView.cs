// Stand-in for DevExpress: the day view of the scheduler: time scale, time slots, visible time and rulers.
using System;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.XtraScheduler
{
    public class DayView : SchedulerViewBase
    {
        public DayView(SchedulerControl control) : base(control)
        {
            foreach (int m in new[] { 60, 30, 15, 10, 6, 5 }) TimeSlots.Add(TimeSpan.FromMinutes(m), m + " Minutes");
        }

        public override SchedulerViewType Type => SchedulerViewType.Day;
        public TimeSpan TimeScale { get; set; } = TimeSpan.FromMinutes(30);
        public TimeSlotCollection TimeSlots { get; } = new TimeSlotCollection();
        public TimeSpan TopRowTime { get; set; }
        public TimeOfDayInterval VisibleTime { get; set; } = new TimeOfDayInterval();
        public int DayCount { get; set; } = 1;
        public TimeRulerCollection TimeRulers { get; } = new TimeRulerCollection();
        public DayViewAppearance Appearance { get; } = new DayViewAppearance();
        public new DayViewInfo ViewInfo => (DayViewInfo)base.ViewInfo;

        protected override SchedulerViewInfoBase CreateViewInfo() => new DayViewInfo(this);
        protected override int VisibleDays => DayCount;
    }

    public class WorkWeekView : DayView
    {
        /// <summary>
        /// Five days from the control's start date here; DevExpress takes the work week's days from
        /// the scheduler's work-day settings.
        /// </summary>
        public WorkWeekView(SchedulerControl control) : base(control) { DayCount = 5; }
        public override SchedulerViewType Type => SchedulerViewType.WorkWeek;
    }
}
