// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.ViewerObjectModel): a report as the
// viewer pages it. Each page holds instances of the sections it shows, in order: the report header
// and page header on the first page, the page header first on the others, the page footer last. A
// section that starts a new page begins one; a section whose ShownBy parameter is false is left out.
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.CrystalReports.ViewerObjectModel
{
    public class ReportDocumentInstance
    {
        private readonly List<PageInstance> pages = new List<PageInstance>();

        internal ReportDocumentInstance(ReportDocument report)
        {
            List<Section> sections = report.ReportDefinition.Sections.Where(section => Shown(report, section)).ToList();
            List<Section> pageHeaders = sections.Where(section => section.Kind == "PageHeader").ToList();
            List<Section> pageFooters = sections.Where(section => section.Kind == "PageFooter").ToList();

            PageInstance page = null;
            foreach (Section section in sections.Except(pageHeaders).Except(pageFooters))
            {
                if (page == null || section.NewPageBefore)
                {
                    if (page != null)
                        page.Add(report, pageFooters);
                    page = new PageInstance();
                    pages.Add(page);
                    if (section.Kind != "ReportHeader")
                        page.Add(report, pageHeaders);
                }
                page.Add(report, new[] { section });
                if (section.Kind == "ReportHeader")
                    page.Add(report, pageHeaders);
            }
            if (page != null)
                page.Add(report, pageFooters);
        }

        internal int PageCount
        {
            get { return pages.Count; }
        }

        /// <summary>
        /// Pages count from 1; a number past either end gives null.
        /// </summary>
        public PageInstance GetPage(int pageNumber)
        {
            return pageNumber >= 1 && pageNumber <= pages.Count ? pages[pageNumber - 1] : null;
        }

        private static bool Shown(ReportDocument report, Section section)
        {
            return section.ShownBy == null || !false.Equals(Records.SourceValue(report, "{?" + section.ShownBy + "}"));
        }
    }

    public class PageInstance
    {
        public List<SectionInstance> SectionInstances { get; } = new List<SectionInstance>();

        internal void Add(ReportDocument report, IEnumerable<Section> sections)
        {
            foreach (Section section in sections)
                SectionInstances.Add(new SectionInstance(report, section));
        }
    }

    public class SectionInstance
    {
        internal SectionInstance(ReportDocument report, Section section)
        {
            foreach (ReportObject reportObject in section.ReportObjects)
                ReportObjectInstances.Add(new ReportObjectInstance(report, reportObject));
        }

        public List<ReportObjectInstance> ReportObjectInstances { get; } = new List<ReportObjectInstance>();
    }

    public class ReportObjectInstance
    {
        internal ReportObjectInstance(ReportDocument report, ReportObject reportObject)
        {
            ObjectName = reportObject.Name;
            Kind = reportObject.Kind;
            if (reportObject.SubreportName != null)
            {
                title = reportObject.SubreportName;
                Value = Records.Select(report.Subreports[reportObject.SubreportName]);
            }
            else
            {
                title = reportObject.Text;
                Value = Records.SourceValue(report, reportObject.Source);
            }
        }

        private readonly string title;

        public string ObjectName { get; private set; }

        /// <summary>
        /// Field, Picture or Subreport.
        /// </summary>
        internal string Kind { get; private set; }

        /// <summary>
        /// A field's value, a picture's bytes, or a subreport's selected records (a DataTable).
        /// </summary>
        internal object Value { get; private set; }

        /// <summary>
        /// A subreport's name; a field's caption.
        /// </summary>
        public string getObjectTitle()
        {
            return title;
        }
    }
}
