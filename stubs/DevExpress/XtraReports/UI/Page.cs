// Stand-in for DevExpress: a page of a created report (its rows of texts), and the list of pages.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    public class Page
    {
        internal Page(IEnumerable<string[]> rows) { Rows = rows.ToList(); }
        internal List<string[]> Rows { get; }
    }

    public class PageList : List<Page>
    {
        public void AddRange(IList<Page> pages) { base.AddRange(pages.ToList()); }
    }
}
