/*
 * Builds a printable schema report from a BaseReportDataSet: categories, the database objects in
 * each, and each object's property groups shown as tables. The data bands nest along the path
 * Category, ObjectCategories, ObjectPropertyGroups, ObjectPropertyContents plus a group ID.
 * Assigning DataSet first builds one detail band and bound table per property group type, then
 * binds the report. During printing, row-changed handlers at each level set captions, bookmarks
 * and band visibility, and show only the table for the current group, plus a subreport of raw rows
 * for the DATA group. BeforePrint applies widths and settings and records the table border style,
 * which the per-row handler changes and AfterPrint restores.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Quest.Toad.DataReport;
using DevExpress.XtraReports.UI;

namespace Quest.Toad.SchemaReport
{
    public class SchemaReport : ToadReport
    {
        /// <summary>
        /// Width in report units given to each column of the DATA subreport; CreateDataReport
        /// starts a new row of cells when the next column would pass the page width.
        /// </summary>
        private const int FieldWidth = 80;

        private BaseReportDataSet reportDataSet;
        private ReportSettings settings;
        /// <summary>
        /// Current rows at each nesting level, set by the matching DataSourceRowChanged handler, or
        /// null when that level has no rows.
        /// </summary>
        private BaseReportDataSet.CategoryRow currentCategoryRow;
        private BaseReportDataSet.DatabaseObjectRow currentObjectRow;
        private BaseReportDataSet.PropertyGroupRow currentGroupRow;
        /// <summary>
        /// Whether PropertyTableStyle had a top or bottom border when printing began. The per-row
        /// handler only changes the border sides whose flag is set.
        /// </summary>
        private bool tableStyleTopBorder;
        private bool tableStyleBottomBorder;

        private System.ComponentModel.IContainer components;
        private DetailBand categoryDetailBand;
        private PageHeaderBand pageHeader;
        private PageFooterBand pageFooter;
        private XRPageInfo reportDateLabel;
        private XRPageInfo pageCountLabel;
        private XRLabel categoryCaption;
        private XRLabel questTopLabel;
        private XRPictureBox toadPictureBox;
        private XRControlStyle GroupTypeCaptionStyle;
        private XRControlStyle PropertyOddStyle;
        private XRControlStyle BreadTextStyle;
        private XRControlStyle PropertyEvenStyle;
        private XRControlStyle PropertyHeaderStyle;
        private XRControlStyle QuestBandCaptionStyle;
        private XRControlStyle CategoryCaptionStyle;
        private DetailReportBand objectDetailReport;
        private DetailBand objectDetailBand;
        private XRLabel objectCaption;
        private DetailReportBand propertyGroupReport;
        private DetailBand propertyGroupDetailBand;
        private XRControlStyle ObjectCaptionStyle;
        private XRLabel propertyGroupCaption;
        private ReportHeaderBand objectCommentBand;
        private XRLabel objectComment;
        private ReportHeaderBand categoryIntroductionBand;
        private XRLabel categoryIntroduction;
        private XRControlStyle PropertyMonoSpacedEvenStyle;
        private XRControlStyle PropertyMonoSpacedOddStyle;
        private XRControlStyle PropertyTableHeaderStyle;
        private XRControlStyle PropertyTableStyle;
        private GroupHeaderBand tocBand;
        private XRSubreport tocReport;
        private XRSubreport dataReport;

        public SchemaReport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The designer leaves the picture box empty, so the image is assigned after
            // InitializeComponent has created it.
            toadPictureBox.Image = GetReportImage();
            CanSave = false;
            CanRegenerateData = false;
        }

        public BaseReportDataSet DataSet
        {
            get { return reportDataSet; }
            set
            {
                // The work bands are rebuilt only when a different data set is assigned, so
                // assigning the same one again does no work.
                if (reportDataSet != value)
                {
                    reportDataSet = value;
                    // Runs before the report is bound, so the per-group bands and bindings already
                    // exist when DataSource is set; reportDataSet must be assigned first because
                    // UpdateWorkTables reads it.
                    UpdateWorkTables();
                    this.DataSource = reportDataSet;
                }
            }
        }

        public ReportSettings ReportSettings
        {
            get { return settings; }
            set { settings = value; }
        }

        protected int CurrentPageWidth
        {
            get
            {
                // In landscape the printable width runs along the paper height, so the top and
                // bottom margins are subtracted instead of left and right.
                if (!Landscape)
                    return PageWidth - Margins.Left - Margins.Right;
                else
                    return PageHeight - Margins.Top - Margins.Bottom;
            }
        }

        /// <summary>
        /// Updates widths or bands and controls to match page width
        /// </summary>
        private void SetupWidths()
        {
            // Stretches each full-width label to the printable width, then moves the picture box
            // so its right edge meets the right margin.
            questTopLabel.Width = categoryCaption.Width = categoryIntroduction.Width
                = objectCaption.Width = objectComment.Width = CurrentPageWidth;
            toadPictureBox.Left = CurrentPageWidth - toadPictureBox.Width;
        }

        /// <summary>
        ///    Try to balance width of columns in table, subject to the constraint
        ///    that some columns are formatted, and so their width must remain as specified.
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="propertyWorkDetailHeaderBand"></param>
        /// <param name="propertyWorkDetailBand"></param>
        private void CreatePropertyTable(string groupID, GroupHeaderBand propertyWorkDetailHeaderBand, DetailBand propertyWorkDetailBand)
        {
            List<BaseReportDataSet.PropertyTypeRow> propertyTypes = new List<BaseReportDataSet.PropertyTypeRow>();
            BaseReportDataSet.PropertyGroupTypeRow groupRow = reportDataSet.PropertyGroupType.FindByGroupID(groupID);
            int fixedWidth = 0;
            int flexibleWidth = 0;
            foreach (DataRow row in reportDataSet.PropertyGroupProperties.Select(String.Format("GroupID = '{0}'", groupID), "Order"))
            {
                BaseReportDataSet.PropertyGroupPropertiesRow groupProperties = (BaseReportDataSet.PropertyGroupPropertiesRow)row;
                // Properties turned off in the settings get no column, and their width counts
                // toward neither total.
                if (settings.IncludeProperty(groupProperties.PropertyID))
                {
                    BaseReportDataSet.PropertyTypeRow propertyRow = reportDataSet.PropertyType.FindByPropertyID(groupProperties.PropertyID);
                    propertyTypes.Add(propertyRow);
                    // Fixed columns keep their set width. Flexible columns share what is left of
                    // the page in proportion to their Width values, so their sum is kept as the
                    // divisor.
                    if (propertyRow.FixedWidth)
                        fixedWidth += propertyRow.Width;
                    else
                        flexibleWidth += propertyRow.Width;
                }
            }

            XRTable headerTable = new XRTable();
            XRTable bodyTable = new XRTable();
            headerTable.Styles.Style = PropertyTableHeaderStyle;
            bodyTable.Styles.Style = PropertyTableStyle;

            XRTableRow headerRow = new XRTableRow();
            XRTableRow bodyRow = new XRTableRow();

            headerTable.Rows.Add(headerRow);
            bodyTable.Rows.Add(bodyRow);

            propertyWorkDetailBand.Controls.Add(bodyTable);
            propertyWorkDetailHeaderBand.Controls.Add(headerTable);

            // Add cells to table (contents bound)
            foreach (BaseReportDataSet.PropertyTypeRow propertyRow in propertyTypes)
            {
                XRTableCell headerCell = new XRTableCell();
                XRTableCell bodyCell = new XRTableCell();
                headerRow.Cells.Add(headerCell);
                bodyRow.Cells.Add(bodyCell);
                // Header and body cells share one alignment so captions line up with values.
                bodyCell.TextAlignment = headerCell.TextAlignment = (propertyRow.AlignRight ? DevExpress.XtraPrinting.TextAlignment.TopRight : DevExpress.XtraPrinting.TextAlignment.TopLeft);
                headerCell.Text = propertyRow.Caption;
                headerCell.Styles.Style = PropertyHeaderStyle;
                if (propertyRow.MonoSpaced)
                {
                    bodyCell.Styles.OddStyle = PropertyMonoSpacedOddStyle;
                    bodyCell.Styles.EvenStyle = PropertyMonoSpacedEvenStyle;
                }
                else
                {
                    bodyCell.Styles.OddStyle = PropertyOddStyle;
                    bodyCell.Styles.EvenStyle = PropertyEvenStyle;
                }
                // The group's identifying property binds to the ID column of the contents table;
                // every other property binds to a column named after its PropertyID.
                if (propertyRow.PropertyID == groupRow.IDPropertyID)
                    bodyCell.DataBindings.Add(new XRBinding("Text", null, "Category.ObjectCategories.ObjectPropertyGroups.ObjectPropertyContents" + groupID + ".ID"));
                else
                {
                    bodyCell.DataBindings.Add(new XRBinding("Text", null, "Category.ObjectCategories.ObjectPropertyGroups.ObjectPropertyContents" + groupID + "." + propertyRow.PropertyID));
                    // if URL is included, bind the anchor
                    string linkPath = "Category.ObjectCategories.ObjectPropertyGroups.ObjectPropertyContents" + groupID + "." + propertyRow.PropertyID + "_link";
                    // A property with links also binds NavigateUrl to the same column name with a
                    // "_link" suffix, so the cell becomes a hyperlink.
                    if (propertyRow.IncludesLink)
                        bodyCell.DataBindings.Add(new XRBinding("NavigateUrl", null, linkPath));
                }
            }
            // When we are first created, widths are along the lines of 80 per column (for six
            // columns) for the total page width.  We need to try to make the columns match locked
            // formats first, then scale the other columns within the residual width.

            headerRow.Width = bodyRow.Width = bodyTable.Width = headerTable.Width = CurrentPageWidth;
            headerTable.Left = bodyTable.Left = 0;

            {
                // Each flexible column's width is its share of the remaining residual, after which
                // both the residual and the divisor shrink. Example with a 650 page, 150 fixed and
                // flexible widths 80, 80, 160: the residual is 500, giving 80*500/320=125, then
                // 80*375/240=125, then 160*250/160=250. The last flexible column receives exactly
                // what is left, so integer rounding never leaves a gap.
                int residual = CurrentPageWidth - fixedWidth;
                {
                    int col = 0;
                    foreach (BaseReportDataSet.PropertyTypeRow propertyRow in propertyTypes)
                    {
                        int newWidth;

                        if (propertyRow.FixedWidth)
                            newWidth = propertyRow.Width;
                        else
                        {
                            newWidth = propertyRow.Width * residual / flexibleWidth;
                            residual -= newWidth;
                            flexibleWidth -= propertyRow.Width;
                        }

                        bodyRow.Controls[col].Width = headerRow.Controls[col].Width = newWidth;
                        ++col;
                    }

                    // Each band is made exactly as tall as its one-row table, so no blank space
                    // follows the header or each data row.
                    propertyWorkDetailBand.Height = bodyTable.Bottom;
                    propertyWorkDetailHeaderBand.Height = headerTable.Bottom;
                }
            }
        }

        private void SchemaReport_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            currentCategoryRow = (BaseReportDataSet.CategoryRow)((DataRowView)GetCurrentRow()).Row;
            categoryCaption.Bookmark = Util.Global.GetString(typeof(SchemaReport), "{0} {1}",
                new object[] { currentCategoryRow.Enumeration, currentCategoryRow.Caption });
            if (settings.IncludeHeadingEnumeration)
                categoryCaption.Text = categoryCaption.Bookmark;
            else
                categoryCaption.Text = currentCategoryRow.Caption;
            categoryIntroductionBand.Visible = !String.IsNullOrEmpty(currentCategoryRow.Introduction);
        }

        /// <summary>
        /// Build tables describing work tables for each property group
        /// </summary>
        private void UpdateWorkTables()
        {
            // Remove all previews
            foreach (Band band in new Util.Iterators.IterIsolate(propertyGroupReport.Bands))
                if (band is DetailReportBand)
                {
                    // Only bands whose Tag holds a group type row, which are the ones made below,
                    // are removed and disposed. Other bands in propertyGroupReport are left in
                    // place.
                    BaseReportDataSet.PropertyGroupTypeRow propertyGroup = ((DetailReportBand)band).Tag as BaseReportDataSet.PropertyGroupTypeRow;
                    if (propertyGroup != null)
                    {
                        propertyGroupReport.Bands.Remove((DetailReportBand)band);
                        band.Dispose();
                    }
                }

            // Add new set
            foreach (BaseReportDataSet.PropertyGroupTypeRow row in reportDataSet.PropertyGroupType.Rows)
            {
                DetailReportBand dataWorkDetailReport = new DetailReportBand();
                DetailBand dataWorkDetailBand = new DetailBand();
                GroupHeaderBand dataWorkDetailHeaderBand = new GroupHeaderBand();
                // Repeats the column captions on each page that a long property table runs onto.
                dataWorkDetailHeaderBand.RepeatEveryPage = true;

                dataWorkDetailReport.Bands.AddRange(new Band[] { dataWorkDetailBand,
                dataWorkDetailHeaderBand });

                // One band per group type, bound to that group's contents table under the
                // property-group relation path used in CreatePropertyTable's bindings.
                dataWorkDetailReport.DataMember = "Category.ObjectCategories.ObjectPropertyGroups.ObjectPropertyContents" + row.GroupID;
                // propertyGroupReport_DataSourceRowChanged uses this Tag to find the band whose
                // group matches the current row; UpdateWorkTables uses it to find the bands to
                // remove.
                dataWorkDetailReport.Tag = row; // Remember property groupID
                dataWorkDetailReport.DataSourceRowChanged +=
                    new DataSourceRowEventHandler(propertyWorkReport_DataSourceRowChanged);
                propertyGroupReport.Bands.Add(dataWorkDetailReport);
                // Called after the band is added, with the same GroupID, so cell bindings match
                // this band's DataMember.
                CreatePropertyTable(row.GroupID, dataWorkDetailHeaderBand, dataWorkDetailBand);

            }
        }


        // Handler to set table borders for first and last rows of tables
        private void propertyWorkReport_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            // PropertyTableStyle is shared by every body table, so borders are set per row: the
            // top edge only on row 0 and the bottom edge only on the last row. For five rows, row
            // 0 gets the top and row 4 the bottom, leaving rows 1 to 3 without either.
            if (tableStyleTopBorder)
            {
                if (e.CurrentRow == 0)
                    PropertyTableStyle.Borders |= DevExpress.XtraPrinting.BorderSide.Top;
                else
                    PropertyTableStyle.Borders &= ~DevExpress.XtraPrinting.BorderSide.Top;
            }
            if (tableStyleBottomBorder)
            {
                if (e.CurrentRow == e.RowCount - 1)
                    PropertyTableStyle.Borders |= DevExpress.XtraPrinting.BorderSide.Bottom;
                else
                    PropertyTableStyle.Borders &= ~DevExpress.XtraPrinting.BorderSide.Bottom;
            }
        }

        // When clicked, open URL in browser window
        private void objectCaption_PreviewClick(object sender, PreviewMouseEventArgs e)
        {
            // Only bricks that carry a URL, set from NavigateUrl when links are on, open the
            // browser.
            if (e.Brick.Url != null)
                WebBrowser.BrowserForm.Open(e.Brick.Url);
        }

        private void propertyGroupReport_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            // With no property groups for the object, every detail band under propertyGroupReport
            // is hidden.
            if (e.RowCount == 0)
            {
                currentGroupRow = null;
                foreach (Band band in new Util.Iterators.IterIsolate(propertyGroupReport.Bands))
                    if (band is DetailReportBand)
                        ((DetailReportBand)band).Visible = false;
            }
            else
            {
                currentGroupRow = (BaseReportDataSet.PropertyGroupRow)((DataRowView)propertyGroupReport.GetCurrentRow()).Row;
                propertyGroupCaption.Text = reportDataSet.PropertyGroupType.FindByGroupID(currentGroupRow.GroupID).Caption;
                propertyGroupCaption.Bookmark = propertyGroupCaption.Text;
                foreach (Band band in new Util.Iterators.IterIsolate(propertyGroupReport.Bands))
                    if (band is DetailReportBand)
                    {
                        BaseReportDataSet.PropertyGroupTypeRow propertyGroup = ((DetailReportBand)band).Tag as BaseReportDataSet.PropertyGroupTypeRow;
                        if (propertyGroup != null)
                        {
                            // Of the tagged bands, only the one for the current group is shown,
                            // and only if the current row has child rows for that group. An empty
                            // group therefore prints no table.
                            if (propertyGroup.GroupID == currentGroupRow.GroupID)
                                ((DetailReportBand)band).Visible = currentGroupRow.GetChildRows("ObjectPropertyContents" + currentGroupRow.GroupID).Length > 0;
                            else
                                ((DetailReportBand)band).Visible = false;
                        }
                    }
                // The DATA group also gets a table of raw rows when its Trl names a table in the
                // data set. Otherwise that subreport is hidden.
                if (currentGroupRow.GroupID == "DATA" && reportDataSet.Tables.Contains(currentGroupRow.Trl))
                {
                    dataReport.Visible = true;
                    // The previous source is passed back in so its bands and tables are reused
                    // instead of a new report being built for every row.
                    dataReport.ReportSource = CreateDataReport(reportDataSet.Tables[currentGroupRow.Trl],
                        dataReport.ReportSource);
                }
                else
                {
                    dataReport.Visible = false;
                }
            }
        }

        /// <summary>
        /// Lays out one cell per column of dataTable, in rows that wrap at the page width, and
        /// returns the report bound to that table.
        /// </summary>
        private XtraReport CreateDataReport(DataTable dataTable, XtraReport report)
        {
            // Create a report that's a single page wide of header and body

            DetailBand dataReportDetailBand;
            GroupHeaderBand dataReportHeaderBand;
            XRTable headerTable, bodyTable;

            if (report == null)
            {
                // A new report subscribes to the same border handler, so its body rows get the
                // same first- and last-row borders as the property tables.
                report = new ToadReport();
                report.DataSourceRowChanged +=
                    new DataSourceRowEventHandler(propertyWorkReport_DataSourceRowChanged);
                dataReportDetailBand = new DetailBand();
                dataReportHeaderBand = new GroupHeaderBand();
                report.Bands.AddRange(new Band[] { dataReportDetailBand, dataReportHeaderBand });

                headerTable = new XRTable();
                bodyTable = new XRTable();
                headerTable.Styles.Style = PropertyTableHeaderStyle;
                bodyTable.Styles.Style = PropertyTableStyle;

                dataReportDetailBand.Controls.Add(bodyTable);
                dataReportHeaderBand.Controls.Add(headerTable);
            }
            else
            {
                // A reused report is expected to keep the band order from the AddRange below:
                // detail first, group header second, each with its table as the first control.
                dataReportDetailBand = (DetailBand)report.Bands[0];
                dataReportHeaderBand = (GroupHeaderBand)report.Bands[1];
                headerTable = (XRTable)dataReportHeaderBand.Controls[0];
                bodyTable = (XRTable)dataReportDetailBand.Controls[0];
                headerTable.Controls.Clear();
                bodyTable.Controls.Clear();
            }

            // Starting at the page width forces the first column to open a row pair. After that a
            // new pair starts whenever the next 80-wide field would pass the page width. On a
            // 650-wide page, eight columns fill 640, so the ninth opens a second row.
            int width = CurrentPageWidth;
            XRTableRow headerRow = null, bodyRow = null;
            foreach (DataColumn column in dataTable.Columns)
            {
                width += FieldWidth;
                if (width > CurrentPageWidth)
                {
                    // Too far to right, reduce to left margin and start new pair of rows
                    headerRow = new XRTableRow();
                    bodyRow = new XRTableRow();
                    headerTable.Rows.Add(headerRow);
                    bodyTable.Rows.Add(bodyRow);
                    width = FieldWidth;
                }
                XRTableCell headerCell = new XRTableCell();
                XRTableCell bodyCell = new XRTableCell();
                headerRow.Cells.Add(headerCell);
                bodyRow.Cells.Add(bodyCell);
                // Columns whose type IsNumericType accepts are right-aligned, in both header and
                // body cells.
                bodyCell.TextAlignment = headerCell.TextAlignment =
                    (Toad.Db.Connection.IsNumericType(column.DataType, null) ?
                    DevExpress.XtraPrinting.TextAlignment.TopRight : DevExpress.XtraPrinting.TextAlignment.TopLeft);
                headerCell.Text = column.Caption;
                headerCell.Styles.Style = PropertyHeaderStyle;
                bodyCell.Styles.OddStyle = PropertyOddStyle;
                bodyCell.Styles.EvenStyle = PropertyEvenStyle;
                // Binds by column name alone because this report's DataSource is the DataTable
                // itself.
                bodyCell.DataBindings.Add(new XRBinding("Text", null, column.ColumnName));
            }

            bodyTable.Width = headerTable.Width = CurrentPageWidth;
            bodyTable.Left = headerTable.Left = 0;
            dataReportDetailBand.Height = bodyTable.Bottom;
            dataReportHeaderBand.Height = headerTable.Bottom;
            report.DataSource = dataTable;
            return report;
        }

        private void objectDetailReport_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            if (e.RowCount == 0)
            {
                // An empty object list hides the object caption and the property groups. The
                // handler returns early, so the other fields keep their last values.
                propertyGroupReport.Visible = objectDetailBand.Visible = false;
                currentObjectRow = null;
                return;
            };
            propertyGroupReport.Visible = objectDetailBand.Visible = true;
            objectDetailReport.Visible = true;

            currentObjectRow = (BaseReportDataSet.DatabaseObjectRow)((DataRowView)objectDetailReport.GetCurrentRow()).Row;
            // The bookmark always includes the enumeration, while the visible caption includes it
            // only when IncludeHeadingEnumeration is on.
            objectCaption.Bookmark = Util.Global.GetString(typeof(SchemaReport), "{0} {1}",
                new object[] { currentObjectRow.Enumeration, currentObjectRow.Caption });
            if (settings.IncludeLinks)
                objectCaption.NavigateUrl = currentObjectRow.Trl;
            if (settings.IncludeHeadingEnumeration)
                objectCaption.Text = objectCaption.Bookmark;
            else
                objectCaption.Text = currentObjectRow.Caption;
            // The comment band prints only when the object has a non-empty comment.
            objectCommentBand.Visible = !String.IsNullOrEmpty(currentObjectRow.Comment);
        }

        private void SchemaReport_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            SetupWidths();
            // Header and footer are shown or hidden together from one setting.
            pageHeader.Visible = pageFooter.Visible = settings.IncludeHeader;
            // Saves the designed border sides before any row handler changes the shared style, so
            // AfterPrint can restore them.
            tableStyleTopBorder = (PropertyTableStyle.Borders & DevExpress.XtraPrinting.BorderSide.Top) == DevExpress.XtraPrinting.BorderSide.Top;
            tableStyleBottomBorder = (PropertyTableStyle.Borders & DevExpress.XtraPrinting.BorderSide.Bottom) == DevExpress.XtraPrinting.BorderSide.Bottom;
            questTopLabel.Text = Quest.Toad.Util.Global.GetString(typeof(SchemaReport), "Schema report generated by {0}",
                new object[] { Quest.Toad.Util.Global.ApplicationTitle });
            if (settings.IncludeTOC)
            {
                // The table-of-contents subreport is created on the first print with TOC enabled
                // and reused afterwards, but it is given the current data set each time.
                if (tocReport.ReportSource == null)
                {
                    TOCReport toc = new TOCReport();
                    toc.Settings = settings;
                    tocReport.ReportSource = toc;
                }
                tocReport.ReportSource.DataSource = reportDataSet;
                tocBand.Visible = true;
            }
            else
                tocBand.Visible = false;
        }

        /// <summary>
        /// After the last row the shared style may be missing a top or bottom edge, so each side
        /// that was set at BeforePrint is put back.
        /// </summary>
        private void SchemaReport_AfterPrint(object sender, EventArgs e)
        {
            // restore borders style
            if (tableStyleTopBorder)
                PropertyTableStyle.Borders |= DevExpress.XtraPrinting.BorderSide.Top;
            if (tableStyleBottomBorder)
                PropertyTableStyle.Borders |= DevExpress.XtraPrinting.BorderSide.Bottom;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                // Both subreport sources are created in code rather than by the designer's
                // container, so they are disposed here.
                if (tocReport.ReportSource != null)
                {
                    tocReport.ReportSource.Dispose();
                    tocReport.ReportSource = null;
                }
                if (dataReport.ReportSource != null)
                {
                    dataReport.ReportSource.Dispose();
                    dataReport.ReportSource = null;
                }
            }
            base.Dispose(disposing);
        }

        #region XtraReportDesigner
        /// <summary>
        /// Builds the fixed layout. Categories print in categoryDetailBand; objectDetailReport
        /// holds the object caption, the nested propertyGroupReport and the category introduction;
        /// propertyGroupReport holds the group caption, the DATA subreport and the object comment.
        /// Bookmark parents chain from property group to object to category, giving the report's
        /// document map three levels. The DATA subreport sits at y=33, directly under the group
        /// caption, which starts at y=8 and is 25 high.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaReport));
            this.GroupTypeCaptionStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyOddStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.BreadTextStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyEvenStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyHeaderStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.QuestBandCaptionStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.categoryDetailBand = new DevExpress.XtraReports.UI.DetailBand();
            this.categoryCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.pageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.toadPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
            this.questTopLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.pageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.reportDateLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.pageCountLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.CategoryCaptionStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.objectDetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.objectDetailBand = new DevExpress.XtraReports.UI.DetailBand();
            this.objectCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.propertyGroupReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.propertyGroupDetailBand = new DevExpress.XtraReports.UI.DetailBand();
            this.propertyGroupCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.objectCommentBand = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.objectComment = new DevExpress.XtraReports.UI.XRLabel();
            this.categoryIntroductionBand = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.categoryIntroduction = new DevExpress.XtraReports.UI.XRLabel();
            this.ObjectCaptionStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyMonoSpacedEvenStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyMonoSpacedOddStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyTableHeaderStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PropertyTableStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            this.tocBand = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.tocReport = new DevExpress.XtraReports.UI.XRSubreport();
            this.dataReport = new DevExpress.XtraReports.UI.XRSubreport();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // GroupTypeCaptionStyle
            // 
            this.GroupTypeCaptionStyle.BackColor = System.Drawing.Color.Transparent;
            this.GroupTypeCaptionStyle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.GroupTypeCaptionStyle.Name = "GroupTypeCaptionStyle";
            // 
            // PropertyOddStyle
            // 
            this.PropertyOddStyle.BackColor = System.Drawing.Color.Transparent;
            this.PropertyOddStyle.Name = "PropertyOddStyle";
            this.PropertyOddStyle.StyleUsing.UseBorders = false;
            this.PropertyOddStyle.StyleUsing.UseBorderWidth = false;
            // 
            // BreadTextStyle
            // 
            this.BreadTextStyle.BackColor = System.Drawing.Color.Transparent;
            this.BreadTextStyle.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.BreadTextStyle.Name = "BreadTextStyle";
            // 
            // PropertyEvenStyle
            // 
            this.PropertyEvenStyle.BackColor = System.Drawing.Color.LightCyan;
            this.PropertyEvenStyle.Name = "PropertyEvenStyle";
            this.PropertyEvenStyle.StyleUsing.UseBorders = false;
            this.PropertyEvenStyle.StyleUsing.UseBorderWidth = false;
            // 
            // PropertyHeaderStyle
            // 
            this.PropertyHeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.PropertyHeaderStyle.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.PropertyHeaderStyle.Name = "PropertyHeaderStyle";
            this.PropertyHeaderStyle.StyleUsing.UseBorders = false;
            this.PropertyHeaderStyle.StyleUsing.UseBorderWidth = false;
            // 
            // QuestBandCaptionStyle
            // 
            this.QuestBandCaptionStyle.BackColor = System.Drawing.Color.Blue;
            this.QuestBandCaptionStyle.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right;
            this.QuestBandCaptionStyle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.QuestBandCaptionStyle.ForeColor = System.Drawing.Color.White;
            this.QuestBandCaptionStyle.Name = "QuestBandCaptionStyle";
            this.QuestBandCaptionStyle.StyleUsing.UseTextAlignment = true;
            this.QuestBandCaptionStyle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // categoryDetailBand
            // 
            this.categoryDetailBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.categoryCaption});
            this.categoryDetailBand.Height = 25;
            this.categoryDetailBand.Name = "categoryDetailBand";
            this.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // categoryCaption
            // 
            this.categoryCaption.Location = new System.Drawing.Point(0, 0);
            this.categoryCaption.Name = "categoryCaption";
            this.categoryCaption.Size = new System.Drawing.Size(650, 25);
            this.categoryCaption.StyleName = "CategoryCaptionStyle";
            // 
            // pageHeader
            // 
            this.pageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.toadPictureBox,
            this.questTopLabel});
            this.pageHeader.Height = 67;
            this.pageHeader.Name = "pageHeader";
            // 
            // toadPictureBox
            // 
            this.toadPictureBox.Location = new System.Drawing.Point(567, 0);
            this.toadPictureBox.Name = "toadPictureBox";
            this.toadPictureBox.Size = new System.Drawing.Size(79, 67);
            this.toadPictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // questTopLabel
            // 
            this.questTopLabel.Location = new System.Drawing.Point(0, 42);
            this.questTopLabel.Multiline = true;
            this.questTopLabel.Name = "questTopLabel";
            this.questTopLabel.Size = new System.Drawing.Size(650, 25);
            this.questTopLabel.StyleName = "QuestBandCaptionStyle";
            // 
            // pageFooter
            // 
            this.pageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.reportDateLabel,
            this.pageCountLabel});
            this.pageFooter.Height = 25;
            this.pageFooter.Name = "pageFooter";
            // 
            // reportDateLabel
            // 
            this.reportDateLabel.Location = new System.Drawing.Point(0, 0);
            this.reportDateLabel.Name = "reportDateLabel";
            this.reportDateLabel.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            this.reportDateLabel.Size = new System.Drawing.Size(492, 25);
            this.reportDateLabel.StyleName = "PageFooter";
            // 
            // pageCountLabel
            // 
            this.pageCountLabel.Format = "Page {0}/{1}";
            this.pageCountLabel.Location = new System.Drawing.Point(492, 0);
            this.pageCountLabel.Name = "pageCountLabel";
            this.pageCountLabel.Size = new System.Drawing.Size(158, 25);
            this.pageCountLabel.StyleName = "PageFooter";
            this.pageCountLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // CategoryCaptionStyle
            // 
            this.CategoryCaptionStyle.BackColor = System.Drawing.Color.Transparent;
            this.CategoryCaptionStyle.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.CategoryCaptionStyle.Name = "CategoryCaptionStyle";
            // 
            // objectDetailReport
            // 
            this.objectDetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.objectDetailBand,
            this.propertyGroupReport,
            this.categoryIntroductionBand});
            this.objectDetailReport.DataMember = "Category.ObjectCategories";
            this.objectDetailReport.Name = "objectDetailReport";
            this.objectDetailReport.DataSourceRowChanged += new DevExpress.XtraReports.UI.DataSourceRowEventHandler(this.objectDetailReport_DataSourceRowChanged);
            // 
            // objectDetailBand
            // 
            this.objectDetailBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.objectCaption});
            this.objectDetailBand.Height = 33;
            this.objectDetailBand.Name = "objectDetailBand";
            // 
            // objectCaption
            // 
            this.objectCaption.BookmarkParent = this.categoryCaption;
            this.objectCaption.Location = new System.Drawing.Point(0, 8);
            this.objectCaption.Name = "objectCaption";
            this.objectCaption.Size = new System.Drawing.Size(650, 25);
            this.objectCaption.StyleName = "ObjectCaptionStyle";
            this.objectCaption.PreviewClick += new DevExpress.XtraReports.UI.PreviewMouseEventHandler(this.objectCaption_PreviewClick);
            // 
            // propertyGroupReport
            // 
            this.propertyGroupReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.propertyGroupDetailBand,
            this.objectCommentBand});
            this.propertyGroupReport.DataMember = "Category.ObjectCategories.ObjectPropertyGroups";
            this.propertyGroupReport.Name = "propertyGroupReport";
            this.propertyGroupReport.DataSourceRowChanged += new DevExpress.XtraReports.UI.DataSourceRowEventHandler(this.propertyGroupReport_DataSourceRowChanged);
            // 
            // propertyGroupDetailBand
            // 
            this.propertyGroupDetailBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.dataReport,
            this.propertyGroupCaption});
            this.propertyGroupDetailBand.Height = 66;
            this.propertyGroupDetailBand.Name = "propertyGroupDetailBand";
            // 
            // propertyGroupCaption
            // 
            this.propertyGroupCaption.BookmarkParent = this.objectCaption;
            this.propertyGroupCaption.Location = new System.Drawing.Point(0, 8);
            this.propertyGroupCaption.Name = "propertyGroupCaption";
            this.propertyGroupCaption.Size = new System.Drawing.Size(650, 25);
            this.propertyGroupCaption.StyleName = "GroupTypeCaptionStyle";
            // 
            // objectCommentBand
            // 
            this.objectCommentBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.objectComment});
            this.objectCommentBand.Height = 25;
            this.objectCommentBand.Name = "objectCommentBand";
            // 
            // objectComment
            // 
            this.objectComment.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Category.ObjectCategories.Comment")});
            this.objectComment.Location = new System.Drawing.Point(0, 0);
            this.objectComment.Name = "objectComment";
            this.objectComment.Size = new System.Drawing.Size(650, 25);
            this.objectComment.StyleName = "BreadTextStyle";
            resources.ApplyResources(this.objectComment, "objectComment");
            // 
            // categoryIntroductionBand
            // 
            this.categoryIntroductionBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.categoryIntroduction});
            this.categoryIntroductionBand.Height = 25;
            this.categoryIntroductionBand.Name = "categoryIntroductionBand";
            // 
            // categoryIntroduction
            // 
            this.categoryIntroduction.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Category.Introduction")});
            this.categoryIntroduction.Location = new System.Drawing.Point(0, 0);
            this.categoryIntroduction.Name = "categoryIntroduction";
            this.categoryIntroduction.Size = new System.Drawing.Size(650, 25);
            this.categoryIntroduction.StyleName = "BreadTextStyle";
            resources.ApplyResources(this.categoryIntroduction, "categoryIntroduction");
            // 
            // ObjectCaptionStyle
            // 
            this.ObjectCaptionStyle.BackColor = System.Drawing.Color.Transparent;
            this.ObjectCaptionStyle.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.ObjectCaptionStyle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold);
            this.ObjectCaptionStyle.Name = "ObjectCaptionStyle";
            // 
            // PropertyMonoSpacedEvenStyle
            // 
            this.PropertyMonoSpacedEvenStyle.BackColor = System.Drawing.Color.LightCyan;
            this.PropertyMonoSpacedEvenStyle.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.PropertyMonoSpacedEvenStyle.Name = "PropertyMonoSpacedEvenStyle";
            this.PropertyMonoSpacedEvenStyle.StyleUsing.UseBorders = false;
            this.PropertyMonoSpacedEvenStyle.StyleUsing.UseBorderWidth = false;
            // 
            // PropertyMonoSpacedOddStyle
            // 
            this.PropertyMonoSpacedOddStyle.BackColor = System.Drawing.Color.Transparent;
            this.PropertyMonoSpacedOddStyle.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.PropertyMonoSpacedOddStyle.Name = "PropertyMonoSpacedOddStyle";
            this.PropertyMonoSpacedOddStyle.StyleUsing.UseBorders = false;
            this.PropertyMonoSpacedOddStyle.StyleUsing.UseBorderWidth = false;
            // 
            // PropertyTableHeaderStyle
            // 
            this.PropertyTableHeaderStyle.BackColor = System.Drawing.Color.Transparent;
            this.PropertyTableHeaderStyle.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.PropertyTableHeaderStyle.Name = "PropertyTableHeaderStyle";
            // 
            // PropertyTableStyle
            // 
            this.PropertyTableStyle.BackColor = System.Drawing.Color.Transparent;
            this.PropertyTableStyle.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.PropertyTableStyle.Name = "PropertyTableStyle";
            // 
            // tocBand
            // 
            this.tocBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.tocReport});
            this.tocBand.Height = 33;
            this.tocBand.Name = "tocBand";
            // 
            // tocReport
            // 
            this.tocReport.Location = new System.Drawing.Point(0, 0);
            this.tocReport.Name = "tocReport";
            // 
            // dataReport
            // 
            this.dataReport.Location = new System.Drawing.Point(0, 33);
            this.dataReport.Name = "dataReport";
            // 
            // SchemaReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.categoryDetailBand,
            this.pageHeader,
            this.pageFooter,
            this.objectDetailReport,
            this.tocBand});
            this.DataMember = "Category";
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.GroupTypeCaptionStyle,
            this.PropertyOddStyle,
            this.BreadTextStyle,
            this.PropertyEvenStyle,
            this.PropertyHeaderStyle,
            this.QuestBandCaptionStyle,
            this.CategoryCaptionStyle,
            this.ObjectCaptionStyle,
            this.PropertyMonoSpacedEvenStyle,
            this.PropertyMonoSpacedOddStyle,
            this.PropertyTableHeaderStyle,
            this.PropertyTableStyle});
            this.DataSourceRowChanged += new DevExpress.XtraReports.UI.DataSourceRowEventHandler(this.SchemaReport_DataSourceRowChanged);
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.SchemaReport_BeforePrint);
            this.AfterPrint += new System.EventHandler(this.SchemaReport_AfterPrint);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion
    }
}
