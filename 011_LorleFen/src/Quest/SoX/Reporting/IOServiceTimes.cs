/*
 * Holds one timestamped I/O service value tagged with its series name.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class IOServiceTimes
    {
        public string SeriesName { get; set; }
        public DateTime DateTimeValue { get; set; }
        public double IOValue { get; set; }



        public IOServiceTimes()
        {
        }

    }
}
