// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms.PageView): the viewer's page area.
// The first report shown brings a tab control with the main report's tab; the tab shows the current
// page plainly, one line for each field, the picture, and for each subreport its name above a grid
// of its selected records.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.CrystalReports.ViewerObjectModel;

namespace CrystalDecisions.Windows.Forms
{
    public class PageView : UserControl
    {
        private TabControl tabs;
        private Panel page;
        private ReportDocument report;
        private ReportDocumentInstance document;
        private int currentPageNumber;

        /// <summary>
        /// Grid columns fill the page's width; else each is as wide as its cells.
        /// </summary>
        internal bool FitToWidth;

        public ReportDocumentInstance GetActiveDocument()
        {
            return document;
        }

        public int GetCurrentPageNumber()
        {
            return currentPageNumber;
        }

        internal int PageCount
        {
            get { return document == null ? 0 : document.PageCount; }
        }

        internal int ActiveViewIndex
        {
            get { return tabs == null ? -1 : tabs.SelectedIndex; }
            set
            {
                if (tabs != null && value >= 0 && value < tabs.TabCount)
                    tabs.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Shows a report from its first page.
        /// </summary>
        internal void ShowReport(ReportDocument reportToShow)
        {
            report = reportToShow;
            if (tabs == null)
            {
                tabs = new TabControl() { Dock = DockStyle.Fill };
                Controls.Add(tabs);
                TabPage mainReport = new TabPage("Main Report");
                page = new Panel() { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
                mainReport.Controls.Add(page);
                tabs.TabPages.Add(mainReport);
            }
            currentPageNumber = 1;
            Redraw();
        }

        /// <summary>
        /// Pages the report again (its data, formulas or parameters changed) and shows the current
        /// page, or the last one if there are fewer now.
        /// </summary>
        internal void Redraw()
        {
            document = report == null ? null : new ReportDocumentInstance(report);
            currentPageNumber = Math.Max(1, Math.Min(currentPageNumber, PageCount));
            Draw();
        }

        internal void ShowPage(int pageNumber)
        {
            currentPageNumber = pageNumber;
            Draw();
        }

        private void Draw()
        {
            if (page == null)
                return;
            page.SuspendLayout();
            foreach (Control shown in page.Controls.Cast<Control>().ToList())
                shown.Dispose();

            PageInstance current = document == null ? null : document.GetPage(currentPageNumber);
            if (current != null)
            {
                List<Control> lines = current.SectionInstances
                    .SelectMany(section => section.ReportObjectInstances)
                    .SelectMany(Show)
                    .ToList();
                // Controls docked to the top stack up from the last added.
                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    lines[i].Dock = DockStyle.Top;
                    page.Controls.Add(lines[i]);
                }
            }
            page.ResumeLayout();
        }

        private IEnumerable<Control> Show(ReportObjectInstance reportObject)
        {
            switch (reportObject.Kind)
            {
                case "Picture":
                    byte[] picture = reportObject.Value as byte[];
                    if (picture != null)
                    {
                        Image image = Image.FromStream(new MemoryStream(picture));
                        yield return new PictureBox() { Image = image, Height = image.Height, SizeMode = PictureBoxSizeMode.Normal };
                    }
                    break;
                case "Subreport":
                    yield return new Label() { Text = reportObject.getObjectTitle(), Height = 30, Font = new Font(Font.FontFamily, 11, FontStyle.Bold), TextAlign = ContentAlignment.BottomLeft };
                    DataTable records = reportObject.Value as DataTable;
                    if (records != null)
                        yield return Grid(records);
                    break;
                default:
                    yield return new Label() { Text = reportObject.getObjectTitle() + Convert.ToString(reportObject.Value), Height = 22 };
                    break;
            }
        }

        private DataGridView Grid(DataTable records)
        {
            DataGridView grid = new DataGridView()
            {
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = FitToWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.AllCells,
                ScrollBars = ScrollBars.Horizontal
            };
            foreach (DataColumn column in records.Columns)
                grid.Columns.Add(column.ColumnName, column.ColumnName);
            foreach (DataRow record in records.Rows)
                grid.Rows.Add(record.ItemArray);
            grid.Height = grid.ColumnHeadersHeight + records.Rows.Count * grid.RowTemplate.Height + SystemInformation.HorizontalScrollBarHeight + 4;
            return grid;
        }
    }
}
