// Stand-in for DevExpress: the scheduler's enumerations.
namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// There are fewer view types than in DevExpress, which also has views such as Gantt, FullWeek
    /// and Agenda.
    /// </summary>
    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek }
    public enum SchedulerGroupType { None, Date, Resource }
    public enum AppointmentTimeVisibility { Auto, Always, Never }
    public enum NavigationButtonVisibility { Auto, Always, Never }
    public enum ToolTipVisibility { Standard, Always, Never, CompactViews }
    public enum UsedAppointmentType { All, None, Recurring, NonRecurring, Custom, ExceptRecurring }
    public enum SchedulerMenuItemId { Custom, DefaultMenu, AppointmentMenu, RulerMenu }
}
