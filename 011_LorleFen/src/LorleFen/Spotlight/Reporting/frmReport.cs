/*
 * Reads a report configuration file named on the command line, then builds a Crystal master report
 * on a BackgroundWorker and shows it in the viewer. On the worker, generator classes found by
 * reflection are chosen when their GeneratorAttribute identifier is listed in ReportSections. Each
 * is built with the shared ReportConfiguration, generates its data and fills the subreports whose
 * names it reports, and then the logo data set and title are applied. Progress from each generator
 * is scaled into one overall percentage for the progress dialogue. A filter button added to the
 * viewer's toolbar refilters the subreport in view through the NavigationTracker, then refreshes
 * the report and returns to a bookmark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.ComponentModel;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

using Quest.SoX.Reporting;

namespace LorleFen.Spotlight.Reporting
{
    public partial class frmReport : Form
    {
        /// <summary>
        /// Path taken from the first command-line argument; stays empty when none is given.
        /// </summary>
        private string configFileName = "";
        /// <summary>
        /// The constructor hands this instance to NavigationTracker before reportProperties.Load
        /// runs in the Shown handler, and each generator receives it as its constructor argument.
        /// </summary>
        private ReportConfiguration reportProperties = new ReportConfiguration();
        private NavigationTracker nav;

        /// <summary>
        /// Added to the viewer toolbar by AddFilterButton; its Visible follows the tracker's
        /// main-report focus and its Enabled follows the tracker's filtered state.
        /// </summary>
        private ToolStripButton btnFilter = new ToolStripButton();

        private ReportGenerationProgressDialogue progressBar = new ReportGenerationProgressDialogue();

        /// <summary>
        /// Progress state written in DoWork and read in ProgressChanged: progressScaling is the
        /// generator count, generatorStepSize each generator's share of 100, and currentProgress
        /// the sum of the steps of finished generators.
        /// </summary>
        private int generatorStepSize;
        private int progressScaling;
        private int currentProgress;

        ReportGenerator tmp;

        /// <summary>
        /// Each section flag is true only when aSectionsList contains the exact identifier tested.
        /// This runs again after every filter, because the viewer's ParameterFieldInfo is
        /// reassigned along with its report source.
        /// </summary>
        private ParameterFields GetReportParamFields(List<string> aSectionsList, ReportConfiguration aBunchofProperties)
        {
            ParameterFields CRParamFields = new ParameterFields();

            #region Alarms section...

            ParameterField CRParamFieldShowAlarms = new ParameterField();
            CRParamFieldShowAlarms.ParameterFieldName = "Show Spotlight Alarms";
            ParameterDiscreteValue CRParamShowAlarms = new ParameterDiscreteValue();
            CRParamShowAlarms.Value = (aSectionsList.IndexOf("Alarms") != -1 ? true : false);
            CRParamFieldShowAlarms.CurrentValues.Add(CRParamShowAlarms);
            CRParamFieldShowAlarms.HasCurrentValue = true;
            CRParamFields.Add(CRParamFieldShowAlarms);

            //are in local time to make the report easier to understand
            ParameterField CRParamFieldAlarmStartDate = new ParameterField();
            CRParamFieldAlarmStartDate.ParameterFieldName = "Alarm_Start_Date";
            ParameterDiscreteValue CRParamAlarmStartDate = new ParameterDiscreteValue();
            // FromOADate gives a DateTime of unspecified kind; SpecifyKind marks it UTC so that
            // ToLocalTime shifts it by the machine's offset instead of treating it as already
            // local.
            CRParamAlarmStartDate.Value = System.TimeZone.CurrentTimeZone.ToLocalTime(DateTime.SpecifyKind(DateTime.FromOADate(aBunchofProperties.ReportStartDate),DateTimeKind.Utc));
            CRParamFieldAlarmStartDate.CurrentValues.Add(CRParamAlarmStartDate);
            CRParamFieldAlarmStartDate.HasCurrentValue = true;
            CRParamFields.Add(CRParamFieldAlarmStartDate);

            ParameterField CRParamFieldAlarmEndDate = new ParameterField();
            CRParamFieldAlarmEndDate.ParameterFieldName = "Alarm_End_Date";
            ParameterDiscreteValue CRParamAlarmEndDate = new ParameterDiscreteValue();
            CRParamAlarmEndDate.Value = System.TimeZone.CurrentTimeZone.ToLocalTime(DateTime.SpecifyKind(DateTime.FromOADate(aBunchofProperties.ReportEndDate), DateTimeKind.Utc));
            CRParamFieldAlarmEndDate.CurrentValues.Add(CRParamAlarmEndDate);
            CRParamFieldAlarmEndDate.HasCurrentValue = true;
            CRParamFields.Add(CRParamFieldAlarmEndDate);

            #endregion

            #region Activity Waits section...

            ParameterField CRParamFieldShowActivityWaits = new ParameterField();
            CRParamFieldShowActivityWaits.ParameterFieldName = "Show Activity Waits";
            ParameterDiscreteValue CRParamShowActivityWaits = new ParameterDiscreteValue();
            CRParamShowActivityWaits.Value = (aSectionsList.IndexOf("ActivityWaits") != -1 ? true : false);
            CRParamFieldShowActivityWaits.CurrentValues.Add(CRParamShowActivityWaits);
            CRParamFields.Add(CRParamFieldShowActivityWaits);

            #endregion

            #region General report parameters

            //so that the client can show the connection name in the top of
            //the page if required.
            ParameterField CRParamFieldConnectionName = new ParameterField();
            CRParamFieldConnectionName.ParameterFieldName = "Connection Name";
            ParameterDiscreteValue CRParamConnectionName = new ParameterDiscreteValue();
            CRParamConnectionName.Value = aBunchofProperties.ConnectionName;
            CRParamFieldConnectionName.CurrentValues.Add(CRParamConnectionName);
            CRParamFieldConnectionName.HasCurrentValue = true;
            CRParamFields.Add(CRParamFieldConnectionName);

            #endregion

            #region SQL Results section...

            ParameterField CRParamFieldShowTopSQL = new ParameterField();
            CRParamFieldShowTopSQL.ParameterFieldName = "Show Top SQL";
            ParameterDiscreteValue CRParamShowTopSQL = new ParameterDiscreteValue();
            CRParamShowTopSQL.Value = (aSectionsList.IndexOf("SQLResults") != -1 ? true : false);
            CRParamFieldShowTopSQL.CurrentValues.Add(CRParamShowTopSQL);
            CRParamFields.Add(CRParamFieldShowTopSQL);

            #endregion

            #region IO section...

            ParameterField CRParamFieldShowIO = new ParameterField();
            CRParamFieldShowIO.ParameterFieldName = "Show IO";
            ParameterDiscreteValue CRParamShowIO = new ParameterDiscreteValue();
            CRParamShowIO.Value = (aSectionsList.IndexOf("IOSummary,IOTablespace,IODatafile,IOSegment") != -1 ? true : false);
            CRParamFieldShowIO.CurrentValues.Add(CRParamShowIO);
            CRParamFields.Add(CRParamFieldShowIO);

            #endregion

            return CRParamFields;
        }

        /// <summary>
        /// Element 0 of GetCommandLineArgs is the program itself, so index 1 is the first real
        /// argument and any later ones are ignored. Close() does not stop the caller, which is why
        /// frmReport_Shown makes its own File.Exists check.
        /// </summary>
        private void ProcessCmdLineArgs()
        {
            string[] CmdLineArgs = Environment.GetCommandLineArgs();

            if (CmdLineArgs.Length > 1)
            {
                configFileName = CmdLineArgs[1];

                if (!File.Exists(configFileName))
                {
                    MessageBox.Show(String.Format("The Reporting application cannot find the named file: {0}", configFileName), "Spotlight Reporting", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    Close();
                }
            }
            else
            {
                MessageBox.Show("The Reporting application requires a report configuration file to be passed as a command line argument.", "Spotlight Reporting", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                Close();
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates CRViewer, which NavigationTracker
        /// and AddFilterButton use, and imgReportIcons, which supplies the button image.
        /// </summary>
        public frmReport()
        {
            InitializeComponent();

            nav = new NavigationTracker(CRViewer, reportProperties);

            AddFilterButton();

            nav.FilteredReport.ValueChangedEvent += nav_FilterChange;
            nav.MainReportFocused.ValueChangedEvent += nav_FocusChange;
        }

        void nav_FocusChange(object source, TrackedBooleanChangeEventArgs e)
        {
            btnFilter.Visible = e.TrackedValue;
        }

        void nav_FilterChange(object source, TrackedBooleanChangeEventArgs e)
        {
            btnFilter.Enabled = e.TrackedValue;
        }

        private static int PageWidth = 2; // page width

        /// <summary>
        /// With no argument or a missing file, the check below fails and no report is built.
        /// </summary>
        private void frmReport_Shown(object sender, EventArgs e)
        {
            // First check to see if a filename has been specified on the command line...
            ProcessCmdLineArgs();

            if (File.Exists(configFileName))
            {
                // Load up the report properties...note that we are not going to bother checking for
                // whether or not the properties have been changed.

                reportProperties.Load(configFileName);

                BuildMasterReport();
            }
        }

        /// <summary>
        /// RunWorkerAsync returns at once, and the dialogue is hidden again in
        /// bwReportGenerator_RunWorkerCompleted. Calling this while the worker is busy throws
        /// InvalidOperationException.
        /// </summary>
        private void BuildMasterReport()
        {
            // First, fire up a progress bar dialogue...

            progressBar.Show();

            bwReportGenerator.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls; the finished report leaves through
        /// e.Result. Any exception from a generator or from reflection ends the work and arrives in
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void bwReportGenerator_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker aBackgroundWorker = sender as BackgroundWorker;

            SpotlightMasterReport crSpotlightReport = new SpotlightMasterReport();

            List<ReportGenerator> GeneratorList = BuildReportGeneratorList();

            if (GeneratorList.Count > 0)
            {
                progressScaling = GeneratorList.Count;
                // Integer division: with 3 generators each step is 33, so the finished total is
                // 99.
                generatorStepSize = 100 / progressScaling;
                currentProgress = 0;

                foreach (ReportGenerator Generator in GeneratorList)
                {
                    try
                    {
                        // ReportProgress raises ProgressChanged on the UI thread. A new delegate
                        // for the same method and target compares equal, so the removal in the
                        // finally block detaches it even if generation throws.
                        Generator.OnProgress += new UpdateProgressEvent(aBackgroundWorker.ReportProgress);

                        Generator.GenerateReports();

                        int ReportNumber;
                        // A generator may produce several reports; each is written into the master
                        // subreport of the same name, and a name with no matching subreport is
                        // skipped.
                        for (ReportNumber = 0; ReportNumber < Generator.GetReportCount(); ReportNumber++)
                        {
                            if (crSpotlightReport.Subreports[Generator.GetReportName(ReportNumber)] != null)
                            {
                                Generator.DoReport(crSpotlightReport.Subreports[Generator.GetReportName(ReportNumber)], ReportNumber);
                            }
                        }

                        // Added only when the generator finished without throwing.
                        currentProgress += generatorStepSize;
                    }
                    finally
                    {
                        Generator.OnProgress -= new UpdateProgressEvent(aBackgroundWorker.ReportProgress);
                    }
                }
            }
            //Send the data from the database to the Crystal Report
            crSpotlightReport.SetDataSource(getMasterReportDS());

            //load the title given
            crSpotlightReport.SummaryInfo.ReportTitle = reportProperties.ReportTitle;

            // Set report to landscape...
            crSpotlightReport.PrintOptions.PaperOrientation = PaperOrientation.Landscape;

            // All report setup, including the logo data set, title and landscape orientation, is
            // done before the report is handed over.
            e.Result = crSpotlightReport;
        }

        /// <summary>
        /// Scans every type in the executing assembly for a directly applied GeneratorAttribute. A
        /// type whose identifier is absent from ReportSections is skipped. A chosen type must have
        /// a public constructor taking a ReportConfiguration; one without it aborts the whole build
        /// with a ReportingException. The list follows GetTypes order, which sets the order the
        /// generators run.
        /// </summary>
        private List<ReportGenerator> BuildReportGeneratorList()
        {
            List<ReportGenerator> aGeneratorList = new List<ReportGenerator>();

            // Get the generators...
            var q = Assembly.GetExecutingAssembly().GetTypes()
                      .Select(t => new { t, attributes = t.GetCustomAttributes(typeof(GeneratorAttribute), false) }) //We are grabbing ALL classes that have the GeneratorAttribute to retrieve their specific attribute values
                      .Where(a => a.attributes != null && a.attributes.Length > 0)  //Get rid of any null values, should hopefully not happen but just in/case
                      .Select(a => new { Type = a.t, Attributes = a.attributes.Cast<GeneratorAttribute>() }); //Turn them into Type and Attributes (GeneratorAttributes)

            foreach (var x in q)
            {
                // Only the first GeneratorAttribute on a type is read.
                string GeneratorID = x.Attributes.First().Identifier;    //The Generator identifier held within the attribute

                if (reportProperties.ReportSections.IndexOf(GeneratorID) >= 0)
                {
                    // We are allowed to make this report...
                    // Hence we get the type (x.Type) call its constructor
                    // with a reference to "reportProperties" as
                    // shown here;
                        Type[] ConstructorArgTypes = new Type[] { typeof(ReportConfiguration) };
                        ConstructorInfo ta = x.Type.GetConstructor(ConstructorArgTypes);
                        if (ta != null)
                        {
                            object[] ConstructorArgs = new object[] { reportProperties };
                            ReportGenerator Generator = (ReportGenerator)ta.Invoke(ConstructorArgs);
                            aGeneratorList.Add(Generator);

                            if (GeneratorID=="ActivityWaits"){
                                tmp = Generator;
                            }
                        }
                        else
                        {
                            throw new ReportingException("Unable to construct an instance of " + x.Type.ToString());
                        }
                    }
            }
            return aGeneratorList;
        }

        /// <summary>
        /// Runs on the UI thread. On error, each exception in the InnerException chain contributes
        /// one line, outermost first; a wrapper around an IOException, for example, shows two
        /// lines.
        /// </summary>
        private void bwReportGenerator_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar.Hide();

            if (e.Cancelled)
            {
                Close();
            }
            else if (e.Error != null)
            {
                if (e.Error.Message != "")
                {
                    string s = "";
                    Exception inner = e.Error;

                    while (inner != null)
                    {
                        s += inner.Message + "\n";
                        inner = inner.InnerException;
                    }

                    MessageBox.Show(String.Format("An error occurred collating report data:\n\n{0}", s), "Spotlight Reports", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("An unknown error occurred collating report data.", "Spotlight Reports", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // The filter button is synced from the tracker directly, since no change event
                // need have fired during the build.
                CRViewer.ReportSource = e.Result;
                CRViewer.ParameterFieldInfo = GetReportParamFields(reportProperties.ReportSections, reportProperties);
                CRViewer.Zoom(PageWidth);

                // Reset the filtered report...
                btnFilter.Enabled = nav.FilteredReport.Value;
            }
        }

        private void bwReportGenerator_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Leave the ProgressPercentage in case we need it later if we have to
            // update the ProgressBar directly.
            progressBar.CompletedPercentage = currentProgress + e.ProgressPercentage / progressScaling;
        }

        /// <summary>
        /// Filters the subreport named by the current generator's current report index and passes
        /// the selected report object's name. Only when ApplyFilter returns true is the view
        /// bookmarked, the report reassigned with fresh parameters and refreshed; the finally block
        /// returns to the bookmark even if the refresh throws.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            IFilterProvider filter = nav.GetCurrentFilterProvider();

            if (filter != null)
            {
                SpotlightMasterReport spotlightReport = CRViewer.ReportSource as SpotlightMasterReport;

                // Find the report we want to filter...
                ReportGenerator CurrentGenerator = nav.GetCurrentGenerator();
                int ReportNumber = nav.GetCurrentReportIndex(CurrentGenerator);

                if (filter.ApplyFilter(
                    spotlightReport.Subreports[CurrentGenerator.GetReportName(ReportNumber)],
                    nav.GetCurrentReportObjectName()))
                {
                    nav.BookmarkLocation();

                    try
                    {
                        CRViewer.ReportSource = spotlightReport;
                        CRViewer.ParameterFieldInfo = GetReportParamFields(reportProperties.ReportSections, reportProperties);
                        (CRViewer.ReportSource as CrystalDecisions.CrystalReports.Engine.ReportClass).Refresh();
                    }
                    finally
                    {
                        nav.GotoBookmark();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first ToolStrip among the viewer's direct child controls; if none exists, the
        /// button is never added.
        /// </summary>
        private void AddFilterButton()
        {
            foreach (Control i in CRViewer.Controls)
            {
                if (i is ToolStrip)
                {
                    // Build up button...
                    btnFilter.Name = "BtnFilter";
                    btnFilter.ToolTipText = "Filter Report Records...";
                    btnFilter.Image = imgReportIcons.Images["reporting_filter_icon"];
                    btnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
                    btnFilter.Click += new EventHandler(btnFilter_Click);
                    (i as ToolStrip).Items.Add(btnFilter);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the data set the master report is bound to: one table, Logo, with a byte-array
        /// column, Image. The row is added only when the configured logo file exists, so a missing
        /// file yields an empty table; otherwise the whole file is read into one array.
        /// </summary>
        private System.Data.DataSet getMasterReportDS()
        {
            DataSet masterReportDS = new DataSet();

            DataTable masterReportDT = new DataTable("Logo");
            DataColumn masterReportDCL = new DataColumn("Image");
            //remove overhead by defining as binary not string
            masterReportDCL.DataType = System.Type.GetType("System.Byte[]");
            masterReportDT.Columns.Add(masterReportDCL);
            
            masterReportDS.Tables.Add(masterReportDT);

            //load up logo from file
            DataRow masterReportDR = masterReportDS.Tables["Logo"].NewRow();

            if (File.Exists(reportProperties.ReportLogoLocation))
            {
                FileStream fs = new FileStream(reportProperties.ReportLogoLocation, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                masterReportDR["Image"] = br.ReadBytes((int)br.BaseStream.Length);
                masterReportDS.Tables["Logo"].Rows.Add(masterReportDR);
                fs.Close();
                br.Close();
            }

            return masterReportDS;
        }
    }
}
