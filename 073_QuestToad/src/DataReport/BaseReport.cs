using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.DataReport
{
    /// <summary>
    /// Base class for the printable reports. Before printing it clears chart data sources so the
    /// charts do not regenerate their data, and after printing it restores them.
    /// </summary>
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof (IRootDesigner))]
    public class BaseReport : XtraReport
    {
        /// <summary>
        /// Holds the charts whose DataSource was set to null in BeforePrint. Each entry is removed
        /// again when the chart is restored in AfterPrint.
        /// </summary>
        private List<XRChart> clearedCharts = new List<XRChart>();
        private Dictionary<XRChart, object> clearedChartSources = new Dictionary<XRChart, object>();
        private bool canSave = true;
        private bool canRegenerateData = true;

        public BaseReport()
        {
            BeforePrint += new PrintEventHandler(ToadReport_BeforePrint);
            AfterPrint += new EventHandler(ToadReport_AfterPrint);
        }

        public bool CanSave
        {
            get { return canSave; }
            set { canSave = value; }
        }

        public bool CanRegenerateData
        {
            get { return canRegenerateData; }
            set { canRegenerateData = value; }
        }

        /// <summary>
        /// Hidden from designer serialization, so the data source is not written into the saved
        /// report layout.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object DataSource
        {
            get { return base.DataSource; }
            set { base.DataSource = value; }
        }

        /// <summary>
        /// This method is to prevent the charts from generating new data on print
        /// </summary>
        /// <param name="parent"></param>
        private void ClearChartDataSource(XRControl parent)
        {
            foreach (XRControl control in parent.Controls)
            {
                if (control is XRChart)
                {
                    var chart = (XRChart) control;
                    if (chart.DataSource != null)
                    {
                        // Only data sources whose type sits in the "XtraReportSerialization."
                        // namespace are cleared. Charts bound to any other type keep their data
                        // source.
                        if (chart.DataSource.GetType().FullName.StartsWith("XtraReportSerialization."))
                        {
                            clearedChartSources[chart] = chart.DataSource;
                            chart.DataSource = null;
                            clearedCharts.Add(chart);
                        }
                    }
                }
                else if (control is XRSubreport)
                {
                    var subreport = (XRSubreport) control;
                    // A subreport whose source is itself a BaseReport is skipped, because its own
                    // constructor registered its own print handlers.
                    if (subreport.ReportSource != null && !(subreport.ReportSource is BaseReport))
                    {
                        //Process the subreport as well
                        ClearChartDataSource(subreport.ReportSource);
                    }
                }

                //Not a known control that we have to deal with, but it has child controls
                //search them for charts that we have to clear
                //All controls have a reference to Controls (the set of child controls), so if that collection is 
                //there but empty we haven't lost anything.
                if (!(control is XRChart) && control.Controls.Count > 0)
                {
                    ClearChartDataSource(control);
                }
            }
        }

        /// <summary>
        /// This method is to put the DataSource back into the chart after printing is
        /// finished
        /// </summary>
        private void ReassignChartDataSource(XRControl parent)
        {
            foreach (XRControl control in parent.Controls)
            {
                if (control is XRChart)
                {
                    var chart = (XRChart) control;
                    if (clearedCharts.Contains(chart))
                    {
                        clearedCharts.Remove(chart);
                        // The chart gets back the value that was cleared.
                        // This also applies to charts inside plain subreports.
                        chart.DataSource = clearedChartSources[chart];
                        clearedChartSources.Remove(chart);
                    }
                }
                else if (control is XRSubreport)
                {
                    var subreport = (XRSubreport) control;
                    if (subreport.ReportSource != null && !(subreport.ReportSource is BaseReport))
                    {
                        //Process the subreport as well
                        ReassignChartDataSource(subreport.ReportSource);
                    }
                }

                //Not a known control that we have to deal with, but it has child controls
                //search them for charts that we have to restore
                //All controls have a reference to Controls (the set of child controls), so if that collection is 
                //there but empty we haven't lost anything.
                if (!(control is XRChart) && control.Controls.Count > 0)
                {
                    ReassignChartDataSource(control);
                }
            }
        }

        private void ToadReport_AfterPrint(object sender, EventArgs e)
        {
            ReassignChartDataSource(this);
        }

        private void ToadReport_BeforePrint(object sender, PrintEventArgs e)
        {
            ClearChartDataSource(this);
        }

        public static Image GetReportImage()
        {
            // ReportLogo is a file path. Any failure loading it falls back to the embedded image.
            if (Global.Settings.ReportLogo != null)
            {
                try
                {
                    return Image.FromFile(Global.Settings.ReportLogo);
                }
                catch
                {
                    //if the file cannot be found, it will use the default image
                }
            }
            return GetToadImage();
        }

        private static Image GetToadImage()
        {
            Stream file = Assembly.GetExecutingAssembly().
                GetManifestResourceStream("Quest.Toad.DataReport.Toad.png");
            try
            {
                using (Image image = Image.FromStream(file))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>
        /// Recursively ensures all the bands necessary to show a hierarchical dataset
        /// are present.
        /// </summary>
        public void EnsureDetailBands()
        {
            // For a DataSet, DataMember picks the parent table. If no table has that name, the
            // lookup gives null and no bands are added.
            var dataSet = DataSource as DataSet;
            var parentTable = DataSource as DataTable;
            if (dataSet != null)
                parentTable = dataSet.Tables[DataMember];
            if (parentTable != null)
                EnsureDetailBandsForTable(null, parentTable);
        }

        private void EnsureDetailBandsForTable(DetailReportBand parentBand, DataTable parentTable)
        {
            foreach (DataRelation relation in parentTable.ChildRelations)
            {
                string relName = RelationName(parentBand, relation);
                bool found = false;
                // Nested relations are searched among the parent band's bands, top-level ones
                // among the report's own bands.
                foreach (Band subband in parentBand != null ? parentBand.Bands : Bands)
                {
                    var subreportBand = subband as DetailReportBand;
                    if ((subreportBand != null) && (subreportBand.DataMember == relName))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // Bands are only created when a designer host is available from the report's
                    // site.
                    var host = (IDesignerHost) Report.Site.GetService(typeof (IDesignerHost));
                    if (host != null)
                    {
                        var newBand = new DetailReportBand();
                        // Adding the band to the host container lets the designer track it and
                        // save it with the layout.
                        host.Container.Add(newBand);

                        // add the band to the tree so that next an existent band is seeked
                        if (parentBand != null)
                            parentBand.Bands.Add(newBand);
                        else
                            Bands.Add(newBand);

                        // set the data binding
                        newBand.DataSource = DataSource;
                        // Example: table "Orders" with relation "FK_Items" gives
                        // "Orders.FK_Items". A nested relation "FK_Details" then gives
                        // "Orders.FK_Items.FK_Details".
                        newBand.DataMember = relName;

                        // put a detail band (necessary)
                        var detail = new DetailBand();
                        host.Container.Add(detail);
                        newBand.Bands.Add(detail);

                        // recursively repeat checks for subbands, using the table
                        // child relations
                        EnsureDetailBandsForTable(newBand, relation.ChildTable);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the DataMember path. Nested bands extend the parent band's path, and top-level
        /// bands start from the parent table name.
        /// </summary>
        private string RelationName(DetailReportBand parentBand, DataRelation relation)
        {
            if (parentBand != null)
                return String.Format("{0}.{1}", parentBand.DataMember, relation.RelationName);
            else
                return String.Format("{0}.{1}", relation.ParentTable.TableName, relation.RelationName);
        }
    }
}
