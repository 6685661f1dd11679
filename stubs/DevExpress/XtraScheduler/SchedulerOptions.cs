// Stand-in for DevExpress: the scheduler's customization and view options.
namespace DevExpress.XtraScheduler
{
    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCopy { get; set; }
        public UsedAppointmentType AllowAppointmentCreate { get; set; }
        public UsedAppointmentType AllowAppointmentDelete { get; set; }
        public UsedAppointmentType AllowAppointmentDrag { get; set; }
        public UsedAppointmentType AllowAppointmentDragBetweenResources { get; set; }
        public UsedAppointmentType AllowAppointmentResize { get; set; }
        public UsedAppointmentType AllowInplaceEditor { get; set; }
        public bool AllowAppointmentMultiSelect { get; set; } = true;
    }

    public class SchedulerOptionsView
    {
        public ToolTipVisibility ToolTipVisibility { get; set; }
    }

    public class AppointmentDisplayOptions
    {
        public AppointmentTimeVisibility StartTimeVisibility { get; set; }
        public AppointmentTimeVisibility EndTimeVisibility { get; set; }
    }
}
