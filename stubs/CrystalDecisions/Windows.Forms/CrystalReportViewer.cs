// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms.CrystalReportViewer): shows a report
// page by page. Its first child is the page view, its second the tool strip (first, previous, next
// and last page, and the page number). The parameter values it is given are handed to the report's
// parameter fields of the same names; Refresh on the report draws it again.
using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    /// <summary>
    /// Shows a report page by page: the page view draws it, and a tool strip holds four navigation
    /// buttons and a page label. Setting ReportSource or ParameterFieldInfo copies the given
    /// parameter values into the report's fields of the same names, and the report's Refresh
    /// redraws the page view.
    /// </summary>
    public class CrystalReportViewer : UserControl
    {
        private readonly PageView pageView = new PageView();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripLabel pageNumber = new ToolStripLabel();
        private object reportSource;
        private ParameterFields parameterFieldInfo;

        public CrystalReportViewer()
        {
            pageView.Dock = DockStyle.Fill;
            toolStrip.Dock = DockStyle.Top;
            toolStrip.Items.Add(NavigationButton("|<", "Go to First Page", () => 1));
            toolStrip.Items.Add(NavigationButton("<", "Go to Previous Page", () => GetCurrentPageNumber() - 1));
            toolStrip.Items.Add(NavigationButton(">", "Go to Next Page", () => GetCurrentPageNumber() + 1));
            toolStrip.Items.Add(NavigationButton(">|", "Go to Last Page", () => pageView.PageCount));
            toolStrip.Items.Add(pageNumber);
            Controls.Add(pageView);
            Controls.Add(toolStrip);
        }

        public event NavigateEventHandler Navigate;

        public int ActiveViewIndex
        {
            get { return pageView.ActiveViewIndex; }
            set { pageView.ActiveViewIndex = value; }
        }

        public bool EnableDrillDown { get; set; }

        public string SelectionFormula { get; set; }

        public string ViewTimeSelectionFormula { get; set; }

        /// <summary>
        /// In this stub these settings are only stored and change nothing on screen, unlike the
        /// real viewer, which shows or hides its group tree, parameter panel and refresh buttons
        /// and its tool panel by them.
        /// </summary>
        public bool ShowGroupTreeButton { get; set; }

        public bool ShowParameterPanelButton { get; set; }

        public bool ShowRefreshButton { get; set; }

        public ToolPanelViewType ToolPanelView { get; set; }

        public int ToolPanelWidth { get; set; }

        /// <summary>
        /// A report document, shown from its first page.
        /// </summary>
        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                ReportDocument shown = reportSource as ReportDocument;
                if (shown != null)
                    shown.Refreshed -= report_Refreshed;
                reportSource = value;
                ReportDocument report = value as ReportDocument;
                if (report != null)
                {
                    report.Refreshed += report_Refreshed;
                    HandParametersTo(report);
                }
                pageView.ShowReport(report);
                ShowPageNumber();
            }
        }

        public ParameterFields ParameterFieldInfo
        {
            get { return parameterFieldInfo; }
            set
            {
                parameterFieldInfo = value;
                ReportDocument report = reportSource as ReportDocument;
                if (report != null)
                {
                    HandParametersTo(report);
                    pageView.Redraw();
                    ShowPageNumber();
                }
            }
        }

        /// <summary>
        /// 2 fits the page to the viewer's width; any other level shows the columns at their widths.
        /// </summary>
        public void Zoom(int zoomLevel)
        {
            pageView.FitToWidth = zoomLevel == 2;
            pageView.Redraw();
        }

        public int GetCurrentPageNumber()
        {
            return pageView.GetCurrentPageNumber();
        }

        /// <summary>
        /// Goes to the page (the first or last one for a number past either end).
        /// </summary>
        public void ShowNthPage(int pageNumber)
        {
            if (pageView.PageCount == 0)
                return;
            int page = Math.Max(1, Math.Min(pageNumber, pageView.PageCount));
            if (page == GetCurrentPageNumber())
                return;
            pageView.ShowPage(page);
            ShowPageNumber();
            NavigateEventHandler handler = Navigate;
            if (handler != null)
                handler(this, new NavigateEventArgs(page));
        }

        private ToolStripButton NavigationButton(string text, string toolTip, Func<int> page)
        {
            ToolStripButton button = new ToolStripButton(text) { ToolTipText = toolTip, DisplayStyle = ToolStripItemDisplayStyle.Text };
            button.Click += delegate { ShowNthPage(page()); };
            return button;
        }

        private void HandParametersTo(ReportDocument report)
        {
            if (parameterFieldInfo == null)
                return;
            foreach (ParameterField given in parameterFieldInfo)
            {
                ParameterField field = report.DataDefinition.ParameterFields[given.ParameterFieldName];
                if (field != null)
                {
                    field.CurrentValues.Clear();
                    field.CurrentValues.AddRange(given.CurrentValues);
                }
            }
        }

        private void report_Refreshed(object sender, EventArgs e)
        {
            pageView.Redraw();
            ShowPageNumber();
        }

        private void ShowPageNumber()
        {
            pageNumber.Text = pageView.PageCount == 0 ? "" : GetCurrentPageNumber() + " of " + pageView.PageCount;
        }
    }
}
