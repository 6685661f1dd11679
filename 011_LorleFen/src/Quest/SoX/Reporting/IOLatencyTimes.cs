/*
 * Holds one timestamped I/O latency value, tagged with the name of its series.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class IOLatencyTimes
    {
        public string SeriesName { get; set; }
        public DateTime DateTimeValue { get; set; }
        public double IOLatencyValue { get; set; }



        public IOLatencyTimes()
        {
        }

    }
}
