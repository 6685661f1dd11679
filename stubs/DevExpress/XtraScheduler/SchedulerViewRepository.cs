// Stand-in for DevExpress: the views a scheduler control holds.
namespace DevExpress.XtraScheduler
{
    public class SchedulerViewRepository
    {
        internal SchedulerViewRepository(SchedulerControl c)
        {
            DayView = new DayView(c); WorkWeekView = new WorkWeekView(c); WeekView = new WeekView(c);
            MonthView = new MonthView(c); TimelineView = new TimelineView(c);
        }

        public DayView DayView { get; }
        public WorkWeekView WorkWeekView { get; }
        public WeekView WeekView { get; }
        public MonthView MonthView { get; }
        public TimelineView TimelineView { get; }

        public SchedulerViewBase this[SchedulerViewType type]
        {
            get
            {
                switch (type)
                {
                    case SchedulerViewType.WorkWeek: return WorkWeekView;
                    case SchedulerViewType.Week: return WeekView;
                    case SchedulerViewType.Month: return MonthView;
                    case SchedulerViewType.Timeline: return TimelineView;
                    // View types this stub holds no view for fall back to the day view; DevExpress
                    // returns each type's own view.
                    default: return DayView;
                }
            }
        }
    }
}
