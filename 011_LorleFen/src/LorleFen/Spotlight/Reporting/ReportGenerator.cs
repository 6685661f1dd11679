/*
 * Base for report generators: subclasses supply the report count, names and the filling of each
 * report document, while the base exposes the configuration's alarm log and scrape file names and
 * turns progress counts into a percentage for an optional callback.
 */
using System.Windows.Forms;

namespace LorleFen.Spotlight.Reporting
{
    public abstract class ReportGenerator
    {
        private static int DefaultProgressPercentage = 50;
        private Quest.SoX.Reporting.ReportConfiguration config;
        private UpdateProgressEvent onProgress;

        protected Quest.SoX.Reporting.IReportingTraceFile traceFile;

        public abstract void GenerateReports();
        public abstract int GetReportCount();
        public abstract void DoReport(CrystalDecisions.CrystalReports.Engine.ReportDocument reportToPopuplate, int i);
        public abstract string GetReportName(int i);

        public ReportGenerator(Quest.SoX.Reporting.ReportConfiguration config)
        {
            this.config = config;
        }

        public UpdateProgressEvent OnProgress
        {
            get { return onProgress; }
            set { onProgress = value; }
        }

        protected string GetAlarmLogFile() { return config.AlarmsFileName; }
        protected string GetInputFileName() { return config.ScrapeFileName; }

        protected void UpdateProgress(int runningTally, int expectedTally)
        {
            if (onProgress != null)
            {
                // With no positive expected total, the default of 50 is reported; for example, 3
                // of 12 gives 300 / 12 = 25.
                int percent = expectedTally > 0 ? (runningTally * 100) / expectedTally : DefaultProgressPercentage;
                // Clamped to 0–100 for a negative tally or one beyond the expected total.
                if (percent < 0) percent = 0;
                if (percent > 100) percent = 100;
                onProgress(percent);
            }
        }
    }
}
