// Stand-in for DevExpress: a list of appointments.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class AppointmentCollection : List<Appointment> { }

    public class AppointmentBaseCollection : List<Appointment> { }
}
