/*
 * Holds one timestamped I/O throughput or transfer value, tagged with its series name.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class IOThroughputTransferRates
    {
        public string SeriesName { get; set; }
        public DateTime DateTimeValue { get; set; }
        public double IOThroughputTransferValue { get; set; }



        public IOThroughputTransferRates()
        {
        }

    }
}
