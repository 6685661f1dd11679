/*
 * Stores a log's numeric open and closed times, which the constructor copies unchanged.
 */
namespace Quest.SoX.Reporting
{
    public class LogActiveEntry
    {
        public double LogOpenTime { get; set; }
        public double LogClosedTime { get; set; }

        public LogActiveEntry(double logOpenTime, double logClosedTime)
        {

            LogOpenTime = logOpenTime;
            LogClosedTime = logClosedTime;



        }




    }
}
