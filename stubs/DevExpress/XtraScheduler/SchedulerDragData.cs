// Stand-in for DevExpress: what a drag of appointments carries.
namespace DevExpress.XtraScheduler
{
    public class SchedulerDragData
    {
        public SchedulerDragData(Appointment primary) { PrimaryAppointment = primary; Appointments.Add(primary); }
        public Appointment PrimaryAppointment { get; }
        public AppointmentBaseCollection Appointments { get; } = new AppointmentBaseCollection();
    }
}
