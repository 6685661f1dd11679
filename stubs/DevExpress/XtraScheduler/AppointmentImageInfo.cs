// Stand-in for DevExpress: an image shown on an appointment, and the list of them.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class AppointmentImageInfo
    {
        public int ImageIndex { get; set; } = -1;
        public System.Drawing.Image Image { get; set; }
    }

    public class AppointmentImageInfoCollection : List<AppointmentImageInfo>
    {
        public object Images { get; set; }
    }
}
