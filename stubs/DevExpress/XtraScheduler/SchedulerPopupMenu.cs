// Stand-in for DevExpress: the scheduler's context menu and its items.
using DevExpress.Utils.Menu;

namespace DevExpress.XtraScheduler
{
    public class SchedulerPopupMenu : DXPopupMenu
    {
        public SchedulerPopupMenu() { }
        public SchedulerPopupMenu(SchedulerMenuItemId id) { Id = id; }
        public SchedulerMenuItemId Id { get; set; }
    }

    public class SchedulerMenuItem : DXMenuItem
    {
        public SchedulerMenuItem() { }
        public SchedulerMenuItem(string caption) : base(caption) { }
    }
}
