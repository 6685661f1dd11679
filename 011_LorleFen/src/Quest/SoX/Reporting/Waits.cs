/*
 * Holds one timestamped wait value tagged with the name of its series.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class Waits
    {
        public string SeriesName { get; set; }
        public DateTime DateTimeValue { get; set; }
        public double WaitValue { get; set; }



        public Waits()
        { 
        }

    }
}
