/*
 * Holds one alarm record with a numeric entry time and text fields for type, control, metric and
 * severities.
 */
namespace Quest.SoX.Reporting
{
    public class AlarmEntry
    {
        public double EntryTime { get; set; }
        public string EntryType { get; set; }
        public string Control { get; set; }
        public string Metric { get; set; }
        public string Severity { get; set; }
        public string PrevSeverity { get; set; }

        public AlarmEntry()
        {

        }

    }
}
