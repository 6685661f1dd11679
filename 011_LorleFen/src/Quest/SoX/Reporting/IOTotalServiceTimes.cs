/*
 * Holds one timestamped total I/O service value, tagged with its series name.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class IOTotalServiceTimes
    {
        public string SeriesName { get; set; }
        public DateTime DateTimeValue { get; set; }
        public double IOTotalServiceValue { get; set; }



        public IOTotalServiceTimes()
        {
        }

    }
}
