/*
 * Holds cumulative timing and percentage figures for one alarm at one severity, plus its previous
 * severity.
 */
namespace Quest.SoX.Reporting
{
    public class AlarmStats
    {
        public string AlarmName { get; set; }
        public string SeverityName { get; set; }
        public string PreviousSeverityName { get; set; }
        public double TotalCumulativeTime { get; set; }
        public double WorkingCumulativeTime { get; set; }
        public double CumulativePCT { get; set; }

        /// <summary>
        /// Sets every property except TotalCumulativeTime, which stays 0 until assigned. Both
        /// trailing arguments are doubles, so swapping CumulativePCT and WorkingCumulativeTime
        /// compiles without error.
        /// </summary>
        public AlarmStats(string AlarmName, string SeverityName, string PreviousSeverityName, double CumulativePCT, double WorkingCumulativeTime)
        {

            this.AlarmName = AlarmName;
            this.SeverityName = SeverityName;
            this.PreviousSeverityName = PreviousSeverityName;
            this.CumulativePCT = CumulativePCT;
            this.WorkingCumulativeTime = WorkingCumulativeTime;

        }
    }
}
