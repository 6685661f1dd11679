// Stand-in for DevExpress: the laid-out parts of a scheduler view (cells, headers, appointments).
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler.Drawing
{
    public class ViewInfoItem
    {
        public Rectangle Bounds { get; set; }
    }

    public class SelectableIntervalViewInfo : ViewInfoItem
    {
        public TimeInterval Interval { get; set; } = new TimeInterval();
        public Resource Resource { get; set; }
        public bool Selected { get; set; }
    }

    public class ResourceHeader : ViewInfoItem
    {
        public Resource Resource { get; set; }
    }

    public class AppointmentViewInfo : ViewInfoItem
    {
        public AppointmentViewInfo(Appointment a) { Appointment = a; }
        public Appointment Appointment { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
