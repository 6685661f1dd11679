// Stand-in for DevExpress: which data source members give an appointment's values.
namespace DevExpress.XtraScheduler
{
    public class AppointmentMappingInfo
    {
        public string Start { get; set; }
        public string End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Label { get; set; }
        public string Status { get; set; }
        public string ResourceId { get; set; }
        public string AllDay { get; set; }
    }
}
