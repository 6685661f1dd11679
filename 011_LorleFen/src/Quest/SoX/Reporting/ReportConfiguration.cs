/*
 * Reads report settings from one XML file. Load records the path, collects each Drilldown's
 * DrilldownID into ReportSections, creates a new ReportTrace, fills the properties from the first
 * Drilldowns element's attributes, and then copies the trace flag and path into the static
 * ReportingTraceManager. Order matters: SetReportProperties writes into ReportTraceProperties, so
 * it must follow its creation, and SetTraceProperties reads what that step set.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace Quest.SoX.Reporting
{
	public class ReportConfiguration
	{
        string configFileName;
        /// <summary>
        /// Empty until Load, which swaps in a new list, so a list obtained earlier from
        /// ReportSections keeps its old contents.
        /// </summary>
        List<string> reportSections = new List<string>();

		public string ReportTitle { get; private set; }
        public List<string> ReportSections
        {
            get { return reportSections; }
        }
		public string ConnectionName { get; private set; }
		public double ReportStartDate { get; private set; }
		public double ReportEndDate{ get; private set; }
		public string ReportLogoLocation{ get; private set; }
        public string ScrapeFileName { get; private set; }
        public string AlarmsFileName { get; private set; }
        public ReportTrace ReportTraceProperties { get; private set; }

        /// <summary>
        /// ReportingTraceManager keeps only the first non-empty path, so a later Load with another
        /// trace location does not move tracing.
        /// </summary>
        private void SetTraceProperties()
        {
            ReportingTraceManager.TracingEnabled = ReportTraceProperties.TraceEnabled;
            ReportingTraceManager.TracePath = ReportTraceProperties.TraceFilePath;	
        }

        public void Load(string fileName)
        {
            configFileName = fileName;
            reportSections = LoadReportSections();
            ReportTraceProperties = new ReportTrace();
            SetReportProperties();
            SetTraceProperties();
        }

        List<string> LoadReportSections()
        {
            List<string> arrayList = new List<string>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFileName);

            XmlNodeList nodeList = doc.GetElementsByTagName("Drilldown");

            for (int count = 0; count < nodeList.Count; count++)
            {
                arrayList.Add(nodeList[count].Attributes["DrilldownID"].Value);
            }
            return arrayList;
        }

        void SetReportProperties()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFileName);

            // Every attribute read here must exist on the first Drilldowns element.
            XmlAttributeCollection attributes = doc.GetElementsByTagName("Drilldowns").Item(0).Attributes;
            ReportTitle = attributes["ReportTitle"].Value;
            ConnectionName = attributes["ConnectionName"].Value;
            // Invariant culture makes "1.5" parse as one and a half whatever the machine's decimal
            // separator is.
            ReportStartDate = double.Parse(attributes["ReportStartDate"].Value, CultureInfo.InvariantCulture.NumberFormat);
            ReportEndDate = double.Parse(attributes["ReportEndDate"].Value, CultureInfo.InvariantCulture.NumberFormat);
            ReportLogoLocation = attributes["LogoLocation"].Value;
            AlarmsFileName = attributes["AlarmsFileName"].Value;
            ScrapeFileName = attributes["ScrapeFileName"].Value;
            // Case-sensitive: "True" enables tracing, while "true" or "TRUE" leave it off.
            ReportTraceProperties.TraceEnabled = attributes["ReportTraceEnabled"].Value == "True";
            ReportTraceProperties.TraceFilePath = attributes["ReportTraceLocation"].Value;
            ReportTraceProperties.TraceFilename = ReportingConstants.Config_Report_Trace_FileName;
        }
    }
}
