// Stand-in for DevExpress: the scheduler control. It keeps its storage, views, start date, selection
// and options and raises its events; it lays out its views (Drawing) but draws no calendar itself.
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler
{
    public class SchedulerControl : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        SchedulerStorage storage;
        SchedulerViewType activeViewType = SchedulerViewType.Day;
        DateTime start = DateTime.Today;
        int updating;

        public SchedulerControl()
        {
            Views = new SchedulerViewRepository(this);
            LookAndFeel = new UserLookAndFeel(this);
        }

        public SchedulerStorage Storage
        {
            get => storage;
            set
            {
                if (storage != null) storage.Changed -= OnStorageChanged;
                storage = value;
                if (storage != null) storage.Changed += OnStorageChanged;
                Invalidate();
            }
        }
        public SchedulerViewRepository Views { get; }
        public DayView DayView => Views.DayView;
        public WorkWeekView WorkWeekView => Views.WorkWeekView;
        public TimelineView TimelineView => Views.TimelineView;
        public SchedulerViewBase ActiveView => Views[activeViewType];
        public SchedulerViewType ActiveViewType
        {
            get => activeViewType;
            set
            {
                if (value == activeViewType) return;
                var e = new ActiveViewChangingEventArgs(ActiveView, Views[value]);
                ActiveViewChanging?.Invoke(this, e);
                if (e.Cancel) return;
                activeViewType = value;
                OnVisibleIntervalChanged();
            }
        }
        public DateTime Start { get => start; set { start = value; OnVisibleIntervalChanged(); } }
        public SchedulerGroupType GroupType { get; set; }
        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();
        public Resource SelectedResource { get; set; }
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public UserLookAndFeel LookAndFeel { get; }
        public object MenuManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public object AppointmentImages { get; set; }

        public event ActiveViewChangingEventHandler ActiveViewChanging;
        public event AppointmentOperationEventHandler AllowAppointmentDrag;
        public event AppointmentOperationEventHandler AllowAppointmentResize;
        public event AppointmentViewInfoCustomizingEventHandler AppointmentViewInfoCustomizing;
        public event CustomDrawObjectEventHandler CustomDrawDayHeader;
        public event CustomDrawObjectEventHandler CustomDrawDayViewTimeRuler;
        public event CustomDrawObjectEventHandler CustomDrawGroupSeparator;
        public event CustomDrawObjectEventHandler CustomDrawResourceHeader;
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;
        public event AppointmentFormEventHandler EditAppointmentFormShowing;
        public event GotoDateFormEventHandler GotoDateFormShowing;
        public event AppointmentImagesEventHandler InitAppointmentImages;
        public event PreparePopupMenuEventHandler PreparePopupMenu;
        public event EventHandler VisibleIntervalChanged;

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0 && --updating == 0) Invalidate(); }

        void OnStorageChanged(object sender, EventArgs e)
        {
            if (storage != null) SelectedAppointments.RemoveAll(a => !storage.Appointments.Items.Contains(a));
            if (updating == 0) Invalidate();
        }

        void OnVisibleIntervalChanged()
        {
            VisibleIntervalChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }
}
