/*
 * Shows a saved data report in a document window: it rebuilds an XtraReport from an XML DataSet
 * file, or loads a saved .prnx print document, refreshes the report's rows through a
 * MasterDetailForm and displays the pages in a PrintControl. CreateReport starts a worker thread,
 * CreateReportThread reads the rows, and Global.Invoke then hands over to CreateReportEnd.
 * CreateReportEnd copies the new rows into the report's own DataSet, builds the pages, raises
 * ReportRegenerated and clears the backgroundProcess/backgroundBusy pair in its finally block.
 * While that pair is set, a second run and closing the window are refused. The static helpers
 * OpenReport, OpenXmlReportForAutomation and GenerateReport do the same load and refresh with no
 * window, and they share the static isAutomationReport flag. Other members append another report's
 * pages, e-mail the file, copy it to a network share or add it to the project manager.
 */
namespace Quest.Toad.DataReport
{
    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrinting.Control;
    using DevExpress.XtraPrinting.Preview;
    using DevExpress.XtraReports.UI;
    using Quest.FastData;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Db;
    using Quest.Toad.EMail;
    using Quest.Toad.Exceptions;
    using Quest.Toad.Grid;
    using Quest.Toad.Gui;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.Gui.Dialogs;
    using Quest.Toad.Gui.DocumentGroup;
    using Quest.Toad.Gui.Menus;
    using Quest.Toad.Map;
    using Quest.Toad.MasterDetail;
    using Quest.Toad.Notification;
    using Quest.Toad.Plugin;
    using Quest.Toad.Processing;
    using Quest.Toad.ProjectManager;
    using Quest.Toad.Util;
    using Quest.Toad.WebBrowser;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

    /// <summary>
    /// The IBackgroundTask members return fixed values and offer no cancelling. IDocumentParameters
    /// forwards bind parameters to masterForm.
    /// </summary>
    public sealed class ReportForm : ActionDocument, IBackgroundTask, IDocumentParameters
    {
        /// <summary>
        /// Backing field of Report. CreateReport, DoPrint and the worker path read this field
        /// directly, not through the property.
        /// </summary>
        private DevExpress.XtraReports.UI.XtraReport report;
        /// <summary>
        /// Created in CreateReport just before the worker starts, and disposed and cleared in
        /// CreateReportEnd's finally block.
        /// </summary>
        private Busy backgroundBusy;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Non-null from the moment CreateReport starts a worker until CreateReportEnd finishes.
        /// DoFileOpen, CreateReport and CanClose test it to refuse overlapping work.
        /// </summary>
        private BackgroundProcess backgroundProcess;
        /// <summary>
        /// Holds the FastSet that the worker fills and CreateReportEnd converts.
        /// ReportForm_ConnectionChanged keeps its Connection in step with the document's.
        /// </summary>
        private MasterDetailForm masterForm;
        /// <summary>
        /// Written on the calling thread before the worker starts, and read by the worker to decide
        /// whether rows are fetched.
        /// </summary>
        private bool readData;
        /// <summary>
        /// Created on the first send and reused by later calls to SendMail.
        /// </summary>
        private Mapi mapi;
        private DevExpress.XtraPrinting.Control.PrintControl printControl;
        private DevExpress.XtraPrinting.Preview.PrintBarManager printBarManager;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem;
        /// <summary>
        /// Delegate behind the ReportRegenerated event. The add and remove accessors swap it
        /// without a lock.
        /// </summary>
        private CancelEventHandler reportRegenerated;
        /// <summary>
        /// Shared by every instance. Only the two automation openers set it, always to true, and
        /// nothing in this class sets it back. Once set, every later GenerateReport,
        /// CreateReportEnd and MergeReport conversion passes true on.
        /// </summary>
        private static bool isAutomationReport = false;
        

        /// <summary>
        /// Used when a report will come from DoFileOpen; no report is built here.
        /// </summary>
        public ReportForm()
        {
            ActionEntry action = ActionManager.GetActionByName("DataReport.ReportViewer");
            Guid = action.Guid;
            InitializeComponent();
            // The print bar manager attaches to printControl, so this must run after
            // InitializeComponent has created that control.
            printBarManager = CreatePrintBarManager(this.printControl);
            printingSystem = CreatePrintingSystem();
            printingSystem.SetCommandVisibility(PrintingSystemCommand.Watermark,
                DevExpress.XtraPrinting.CommandVisibility.None);
            this.DocumentGroup = DocumentGroupEnum.Other;
            masterForm = new MasterDetailForm();
            // masterForm starts with the current connection. Later changes reach it through the
            // ConnectionChanged handler subscribed below.
            masterForm.Connection = Connection;
            this.ConnectionChanged += this.ReportForm_ConnectionChanged;
            this.SupportsFiles = true;
        }

        /// <summary>
        /// Wraps an in-memory BaseReport. A report that cannot be saved turns off Save, Save As and
        /// file support for this document. CreateReport(false) then starts the worker without
        /// reading rows. CreateReportEnd converts whatever masterForm already holds and binds the
        /// viewer.
        /// </summary>
        public ReportForm(BaseReport report)
        {
            
            InitializeComponent();
            ActionEntry action = ActionManager.GetActionByName("DataReport.ReportViewer");
            Guid = action.Guid;
            printBarManager = CreatePrintBarManager(this.printControl);
            printingSystem = CreatePrintingSystem();
            printingSystem.SetCommandVisibility(PrintingSystemCommand.Watermark,
                DevExpress.XtraPrinting.CommandVisibility.None);
            this.DocumentGroup = DocumentGroupEnum.Other;
            masterForm = new MasterDetailForm();
            masterForm.Connection = Connection;
            this.ConnectionChanged += this.ReportForm_ConnectionChanged;
            if (!report.CanSave)
            {
                // The chained assignment sets both CanSaveFile and CanSaveFileAs to false.
                CanSaveFile = this.CanSaveFileAs = false;
                this.SupportsFiles = false;
            }
            Report = report;
            Report.RequestParameters = true;
            CreateReport(false);
        }

        /// <summary>
        /// Assigning a different report disposes the previous one before storing the new one. A
        /// non-null value also clears printingSystem's content and builds the new report's
        /// document. Assigning the same reference does nothing. Assigning null disposes the old
        /// report and leaves the field null.
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport Report
        {
            get
            {
                return report;
            }
            set
            {
                if (report != value)
                {
                    if (report != null) report.Dispose();
                    report = value;
                    if (report != null)
                    {
                        this.Invalidate();
                        this.Update();
                        printingSystem.ClearContent();
                        report.CreateDocument(false);
                    }
                }
            }
        }

        /// <summary>
        /// A null connection means the connection was lost: the user is warned and the window
        /// closes. masterForm still receives the new value, null included.
        /// </summary>
        private void ReportForm_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            if (e.Connection == null)
            {
                ConfirmationForm.Show(ConfirmationButtons.Ok, SystemIcons.Warning,
                    Global.GetString(typeof(ReportForm), "Connection lost"),
                    Global.GetString(typeof(ReportForm), "The report will be closed because the connection it uses is lost."));
                this.Close();
            }
            if (masterForm != null)
            {
                masterForm.Connection = e.Connection;
            }
        }

        /// <summary>
        /// The file extension picks the path, compared with case-sensitive string equality: exactly
        /// ".prnx" loads a finished print document, and anything else is read as an XML DataSet.
        /// FileName is set before either branch runs, so it stays changed even if loading throws.
        /// </summary>
        public override void DoFileOpen(string file)
        {
            FileName = file;

            if (Path.GetExtension(file) != ".prnx")
            {
                if (backgroundProcess != null)
                {
                    throw new InformationException(Global.GetString(typeof(ReportForm), "Currently busy generating a report"));
                }

                // The Busy object stays alive for the whole XML branch and is disposed even when
                // one of the InformationExceptions below is thrown.
                using (new Busy())
                {
                    if (Global.CurrentConnection == null)
                    {
                        throw new InformationException(Global.GetString(typeof(ReportForm),
                            "You need to have a connection to open the file."));
                    }
                    // The XML carries the report layout in the DataSet's "Report" extended
                    // property, and each table's query in its "AdapterSQL" or "SQL" extended
                    // property.
                    DataSet dataset = new DataSet();
                    dataset.ReadXml(file);
                    IConnection connection = Global.CurrentConnection;

                    // fromXmlQuery turns true at the first table that has SQL, and falls back to
                    // false at the first SQL that fails CheckforXQuerySQL, where the loop stops.
                    // Tables without SQL are skipped. Example: tables A (passes) and B (passes)
                    // give the heterogeneous connection. If B fails, or no table has SQL, the
                    // current connection is kept.
                    if (!MapValidation.IsAnalystsApp())
                    {
                        //Check if the report has any adapter with xquery
                        bool fromXmlQuery = false;
                        string adapterSql;
                        bool textRelation;
                        foreach (DataTable table in dataset.Tables)
                        {
                            adapterSql = null;
                            if (table.ExtendedProperties.ContainsKey("AdapterSQL"))
                            {
                                adapterSql = (string)table.ExtendedProperties["AdapterSQL"];
                            }
                            else if (table.ExtendedProperties.ContainsKey("SQL"))
                            {
                                adapterSql = (string)table.ExtendedProperties["SQL"];
                            }
                            if (adapterSql != null)
                            {
                                fromXmlQuery = true;
                                textRelation = false;
                                // textRelation is reset before each table so that one table's
                                // result does not carry into the next check.
                                if (!SqlCheck.CheckforXQuerySQL(adapterSql, adapterSql, ref textRelation))
                                {
                                    fromXmlQuery = false;
                                    break;
                                }
                            }
                        }

                        if (fromXmlQuery)
                        {
                            connection = Provider.GetHeterogeneousConnection();
                        }
                    }
                    // Runs before Connection is replaced, so a platform mismatch throws and leaves
                    // the document's connection as it was.
                    ReportForm.CheckReportConnection(connection, dataset);
                    Connection = connection;
                    MasterDetailForm.StripConnection(dataset);
                    // The field is assigned directly. The Report setter two lines below therefore
                    // sees the same reference and does nothing, and CreateReport works on this
                    // field.
                    report = ReportDesignerForm.LoadLayout((string)dataset.ExtendedProperties["Report"]);
                    report.DataSource = dataset;
                    // Loads a schema-only clone of the file's DataSet into masterForm and starts
                    // the background read.
                    CreateReport(true);
                    Report = report;
                }
            }
            else
            {
                // The .prnx branch needs no connection and reads no data. The viewer shows the
                // stored pages through this form's own printing system, and the report field is
                // left unchanged.
                printControl.PrintingSystem = printingSystem;
                printControl.PrintingSystem.LoadDocument(file);
            }
        }

        /// <summary>
        /// Same steps as OpenReport, but the XML comes from a string. It also sets the shared
        /// automation flag. No connection check and no data read happen here; GenerateReport does
        /// the refresh.
        /// </summary>
        public static DevExpress.XtraReports.UI.XtraReport OpenXmlReportForAutomation(string reportAsXml)
        {
            isAutomationReport = true;
            DataSet dataset = new DataSet();
            // The XML is encoded as UTF-8 before parsing.
            byte[] byteArray = Encoding.UTF8.GetBytes(reportAsXml);
            using (MemoryStream stream = new MemoryStream(byteArray))
            {
                dataset.ReadXml(stream);
            }
            MasterDetailForm.StripConnection(dataset);
            DevExpress.XtraReports.UI.XtraReport retVal = ReportDesignerForm.LoadLayout((string)dataset.ExtendedProperties["Report"]);
            retVal.DataSource = dataset;
            return retVal;
        }

        public static DevExpress.XtraReports.UI.XtraReport OpenReportForAutomation(string file)
        {
            isAutomationReport = true;
            return OpenReport(file);
        }
        /// <summary>
        /// Returns a report bound to the DataSet exactly as stored in the file, with the rows saved
        /// there. MergeReport and OpenReportForAutomation build on it.
        /// </summary>
        public static DevExpress.XtraReports.UI.XtraReport OpenReport(string file)
        {
            DataSet dataset = new DataSet();
            dataset.ReadXml(file);
            MasterDetailForm.StripConnection(dataset);
            DevExpress.XtraReports.UI.XtraReport retVal = ReportDesignerForm.LoadLayout((string)dataset.ExtendedProperties["Report"]);
            retVal.DataSource = dataset;
            return retVal;
        }

        /// <summary>
        /// Synchronous refresh for callers without a window. It runs only when the report's
        /// DataSource is a DataSet and the report is either not a BaseReport or allows
        /// regeneration; otherwise it returns null at once. Rows are read on the calling thread
        /// into a temporary MasterDetailForm with the given connection and bind variables, then
        /// copied into the report's DataSet. No document is built here. The returned value is
        /// masterForm.Error.
        /// </summary>
        public static Exception GenerateReport(DevExpress.XtraReports.UI.XtraReport report, Connection connection, PredefinedParameterCollection bindVars)
        {
            var report1 = report as BaseReport;
            DataSet dataSet = report.DataSource as DataSet;
            Exception error = null;
            if ((dataSet != null) && ((report1 == null) || report1.CanRegenerateData))
            {
                using (MasterDetailForm masterForm = new MasterDetailForm())
                {
                    masterForm.Connection = connection;
                    masterForm.PredefinedParamerters = bindVars;
                    masterForm.IsForAutomation = isAutomationReport;
                    // DataSet.Clone copies tables, relations and extended properties but no rows,
                    // so LoadData gets the queries without stale data.
                    using (var fastSet = new FastSet(dataSet.Clone()))
                    {
                        masterForm.LoadData(fastSet);
                    }
                    masterForm.ReadAllData(true);
                    MasterDetailForm.StripConnection(masterForm.FastSet);

                    if (masterForm.FastSet != null)
                    {
                        UpdateReportDataset(report, ToadGridControl.ConvertToDataSet(masterForm.FastSet, new SystemDatatypeConversion(), isAutomationReport));
                    }

                    error = masterForm.Error;
                }
            }
            return error;
        }

        /// <summary>
        /// The prompt flag is not used. printControl.PrintingSystem is null from the start of
        /// CreateReport until CreateReportEnd binds it; during that time the report prints itself.
        /// </summary>
        public override void DoPrint(bool prompt)
        {
            PrintingSystem printSystem = printControl.PrintingSystem as PrintingSystem;
            if (printSystem != null)
            {
                printSystem.Print();
                return;
            }
            report.Print();
        }

        /// <summary>
        /// Shows the viewer's printing system preview when one is bound, and otherwise falls back
        /// to the report's own preview, as DoPrint does.
        /// </summary>
        public override void DoPrintPreview()
        {
            PrintingSystem printSystem = printControl.PrintingSystem as PrintingSystem;
            if (printSystem != null)
            {
                printSystem.PreviewFormEx.Show();
                return;
            }
            report.ShowPreview();
        }

        /// <summary>
        /// No PrintDocument is offered; printing runs through DoPrint and DoPrintPreview.
        /// </summary>
        public override System.Drawing.Printing.PrintDocument GetPrintDocument()
        {
            return null;
        }

        /// <summary>
        /// Blocks closing while a generation is in progress and tells the user why.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                if (backgroundProcess != null)
                {
                    ConfirmationForm.Show(Global.GetString(typeof(ReportForm), "Currently busy generating a report"));
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// regenerateData decides whether the worker reads rows. Reports that are not BaseReport,
        /// or that allow regeneration, go through the worker thread. Others skip straight to
        /// CreateReportEnd on this thread, which converts any masterForm data and binds the viewer.
        /// A second call while a worker runs throws InformationException.
        /// </summary>
        private void CreateReport(bool regenerateData)
        {
            BaseReport report1 = report as BaseReport;
            if ((report1 == null) || report1.CanRegenerateData)
            {
                if (backgroundProcess != null)
                {
                    throw new InformationException(Global.GetString(typeof(ReportForm), "Currently busy generating a report"));
                }
                // Unbinding the viewer first keeps the old pages from showing while new data is
                // read, and sends DoPrint to the report in the meantime.
                printControl.PrintingSystem = null;
                printControl.Refresh();
                if (regenerateData)
                {
                    // The cast throws if the report's DataSource is not a DataSet.
                    DataSet dataset = (DataSet)report.DataSource;
                    using (var fastSet = new FastSet(dataset.Clone()))
                    {
                        masterForm.LoadData(fastSet);
                    }
                    readData = true;
                }
                else
                {
                    readData = false;
                }
                // Both objects exist before the thread starts, so CanClose and repeat calls
                // already see the run as busy.
                backgroundBusy = new Busy();
                backgroundProcess = new BackgroundProcess(this);
                Plugin.CreateThread(CreateReportThread).Start(report);
            }
            else
            {
                CreateReportEnd(report, null);
            }
        }

        /// <summary>
        /// Runs on the worker thread. An exception while reading is reported but does not stop the
        /// hand-off, so CreateReportEnd still runs and clears the busy state. The report reaches
        /// CreateReportEnd as the sender argument.
        /// </summary>
        private void CreateReportThread(object reportObject)
        {
            DevExpress.XtraReports.UI.XtraReport report = reportObject as DevExpress.XtraReports.UI.XtraReport;
            try
            {
                // When readData is false nothing is read, but CreateReportEnd is still invoked
                // below so backgroundProcess and backgroundBusy are cleared.
                if (readData)
                {
                    masterForm.ReadAllData(true);
                    MasterDetailForm.StripConnection(masterForm.FastSet);
                }
            }
            catch (Exception e) { NotificationManager.Exception(this, e); }
            try
            {
                Global.Invoke(new EventHandler(this.CreateReportEnd), new object[] { report, new EventArgs() });
            }
            catch (Exception e) { NotificationManager.Exception(this, e); }
        }

        /// <summary>
        /// Finishes a run. If masterForm has data, the rows are converted into the report's DataSet
        /// and ReportRegenerated is raised. A subscriber that sets Cancel makes this return before
        /// the document is built and before the viewer is bound. The finally block raises the event
        /// only if the try block never created cancelArgs, so subscribers hear of a run no more
        /// than once, and it always releases the busy state.
        /// </summary>
        private void CreateReportEnd(object sender, EventArgs args)
        {
            DevExpress.XtraReports.UI.XtraReport report = (DevExpress.XtraReports.UI.XtraReport)sender;
            CancelEventArgs cancelArgs = null;
            try
            {
                if (masterForm.FastSet != null)
                {
                    UpdateReportDataset(report, ToadGridControl.ConvertToDataSet(masterForm.FastSet, new SystemDatatypeConversion(), isAutomationReport));
                    cancelArgs = new CancelEventArgs();
                    if (this.reportRegenerated != null)
                    {
                        this.reportRegenerated(this, cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            return;
                        }
                    }
                    // Total rows across all tables decide the prompt. Example: tables of 6000 and
                    // 5000 rows give 11000, so the user is asked; exactly 10000 builds without
                    // asking. Answering No skips CreateDocument, but the viewer is still bound
                    // below.
                    bool createDocument = true;
                    int count = 0;
                    for (int i =0; i < masterForm.FastSet.Tables.Count; i++)
                    {
                        count += masterForm.FastSet.Tables[i].Count;
                    }
                    if (count > 10000)
                    {
                        DialogResult result = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(ReportForm), "Very large report"), Global.GetString(typeof(ReportForm), "The row count of this report is {0}. Producing this report may consume all of your available resources. Do you want to continue?", new object[] { count }));
                        if (result == DialogResult.No)
                        {
                            createDocument = false;
                        }
                    }
                    if (createDocument)
                    {
                        report.CreateDocument();
                    }
                }
                // Also reached when masterForm has no FastSet, so a report that was not
                // regenerated is still shown.
                printControl.PrintingSystem = report.PrintingSystem;
            }
            catch (Exception e) { NotificationManager.Exception(this, e); }
            finally
            {
                // cancelArgs is null when masterForm had no data or an exception was thrown before
                // it was created. In those cases the event is raised here instead, and Cancel is
                // not checked.
                if (cancelArgs == null)
                {
                    cancelArgs = new CancelEventArgs();
                    if (this.reportRegenerated != null)
                    {
                        this.reportRegenerated(this, cancelArgs);
                    }
                }
                // Clearing both fields lets CanClose, DoFileOpen and CreateReport accept new work.
                if (backgroundProcess != null)
                {
                    backgroundProcess.Dispose();
                    backgroundProcess = null;
                }
                if (backgroundBusy != null)
                {
                    backgroundBusy.Dispose();
                    backgroundBusy = null;
                }
            }
        }

        /// <summary>
        /// Matches "e.PageIndex" and an optional "+ number" after it in report scripts. MergeReport
        /// appends an offset after each match.
        /// </summary>
        private static Regex replaceBookmarkPageRE = new Regex(@"e\.PageIndex\s*(\+\s*\d+)?");

        // Bugfix 5801, expose the report generation complete
        public event CancelEventHandler ReportRegenerated
        {
            // Lock-free subscribe: it combines the handler with a snapshot and stores the result
            // only if the field still equals that snapshot. If another thread changed the field in
            // between, it retries with the newer value.
            add
            {
                CancelEventHandler expected;

                CancelEventHandler reportRegeneratedHandler = this.reportRegenerated;
                do
                {
                    expected = reportRegeneratedHandler;
                    CancelEventHandler combined = (CancelEventHandler)Delegate.Combine(expected, value);
                    reportRegeneratedHandler = System.Threading.Interlocked.CompareExchange<CancelEventHandler>(ref this.reportRegenerated, combined, expected);
                }
                while (reportRegeneratedHandler != expected);


            }
            // Mirror of add: it removes the handler from a snapshot and retries whenever the field
            // changed during the swap.
            remove
            {
                CancelEventHandler expected;

                CancelEventHandler reportRegeneratedHandler = this.reportRegenerated;
                do
                {
                    expected = reportRegeneratedHandler;
                    CancelEventHandler remaining = (CancelEventHandler)Delegate.Remove(expected, value);
                    reportRegeneratedHandler = System.Threading.Interlocked.CompareExchange<CancelEventHandler>(ref this.reportRegenerated, remaining, expected);
                }
                while (reportRegeneratedHandler != expected);
            }
        }

        /// <summary>
        /// The owner window is disabled during the MAPI session and re-enabled in finally, whatever
        /// happens. The sender, recipient and attachment are added only when non-empty. A failed
        /// send throws, except when the user aborted it. Any failure, MAPI or not, ends in the same
        /// warning, with the exception message filled into the template.
        /// </summary>
        private void SendMail(Form owner, string sender, string recipient, string attachment, string subject, string text)
        {
            string mailErrorTemplate = Global.GetString(typeof(ReportForm), "" +
@"An error occured when sending email with error message {0}.");
            try
            {
                IntPtr handle = IntPtr.Zero;
                if (owner != null)
                {
                    owner.Enabled = false;
                    handle = owner.Handle;
                }

                if (mapi == null)
                {
                    mapi = new Mapi();
                }
                // If Logon returns false, nothing is sent and no message is shown.
                if (mapi.Logon(handle))
                {
                    if (!string.IsNullOrEmpty(sender))
                    {
                        mapi.SetSender("", sender);
                    }
                    if (recipient.Length > 0)
                    {
                        mapi.AddRecip(recipient, null, false);
                    }
                    if (attachment.Length > 0)
                    {
                        mapi.Attach(attachment);
                    }

                    if (!mapi.Send(subject, text) && mapi.ErrorValue != Mapi.ReturnValue.MAPI_USER_ABORT)
                    {
                        throw new Exception(mapi.Error);
                    }
                    //after send , rest the mapi object to avoid the dilliagreement warning
                    mapi.Reset();
                }
            }
            catch (MapiException ex)
            {
                DialogResult result = System.Windows.Forms.DialogResult.Yes;

                result = ConfirmationForm.Show(ConfirmationButtons.Ok, SystemIcons.Warning, Global.GetString(typeof(ReportForm), "Error sending report"), Global.GetString(typeof(ReportForm), string.Format(mailErrorTemplate, ex.Message, recipient)));
                if (result == DialogResult.Yes)
                {
                    if (owner != null)
                    {
                        owner.Enabled = true;
                    }
                    BrowserForm.OpenNewBrowser(Path.GetDirectoryName(attachment));
                }
            }
            catch (Exception ex)
            {
                DialogResult result = System.Windows.Forms.DialogResult.Yes;

                result = ConfirmationForm.Show(ConfirmationButtons.Ok, SystemIcons.Warning, Global.GetString(typeof(ReportForm), "Error sending report"), Global.GetString(typeof(ReportForm), string.Format(mailErrorTemplate, ex.Message, recipient)));
                if (result == DialogResult.Yes)
                {
                    if (owner != null)
                    {
                        owner.Enabled = true;
                    }
                    BrowserForm.OpenNewBrowser(Path.GetDirectoryName(attachment));
                }
            }
            finally
            {
                if (owner != null)
                {
                    owner.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Returns the path actually written, or null when the user gives up. Declining the
        /// overwrite leads to a new name placed under NetworkShareRoot with a .tdr extension. That
        /// name is checked by this same method, which repeats until the user overwrites, picks a
        /// free name or cancels.
        /// </summary>
        private string CopyFile(string fileName, string newShareFile)
        {

            // When the target exists and the user declines, they are asked for another name, which
            // is checked the same way; if that dialog returns null nothing is copied.
            if (File.Exists(newShareFile))
            {
                string file = Path.GetFileName(fileName);

                if (ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.GetString(typeof(ReportForm), "File Exists"), Global.GetString(typeof(ReportForm), "File {0} exists, do you want to overwrite?", new object[] { newShareFile })) == DialogResult.Yes)
                {
                    File.Copy(fileName, newShareFile, true);
                    return newShareFile;
                }
                file = GetFileName(Global.GetString(typeof(ReportForm), "Untitled"));
                if (file == null)
                {
                    return null;
                }
                return CopyFile(fileName, Path.Combine(Global.Settings.NetworkShareRoot, Path.ChangeExtension(file, ".tdr")));

            }
            // The target is known not to exist here, so the copy runs without overwrite.
            File.Copy(fileName, newShareFile);
            return newShareFile;
        }

        /// <summary>
        /// Asks for a name with the given default and forces a .tdr extension. A cancelled prompt
        /// returns null, because Path.ChangeExtension returns null for a null path.
        /// </summary>
        private string GetFileName(string fileName)
        {

            string file = LineInputForm.Show(Global.GetString(typeof(ReportForm), "Enter Name"), Global.GetString(typeof(ReportForm), "Enter name of file to save."), fileName);
            return Path.ChangeExtension(file, ".tdr");
        }

        /// <summary>
        /// Menu command that re-runs the active report with a fresh data read. The Busy object is
        /// released in finally, and a run already in progress surfaces as CreateReport's
        /// InformationException.
        /// </summary>
        [MenuHandler("ReportForm.ExecuteReport")]
        public static void ExecuteReport()
        {
            Busy busy = new Busy();
            try
            {
                ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;

                reportForm.CreateReport(true);
            }
            finally
            {
                busy.Dispose();
            }
        }

        /// <summary>
        /// Opens the designer only for a BaseReport that can be saved, and passes the document's
        /// file name along. A null form or any other report does nothing.
        /// </summary>
        public static void OpenDesigner(ReportForm form)
        {
            BaseReport report1 = (form != null) ? form.report as BaseReport : null;
            if ((form != null) && (report1 != null) && report1.CanSave)
            {
                ReportDesignerForm.DesignReport(form.report, form.FileName);
            }
        }

        [MenuHandler("ReportForm.OpenDesigner")]
        public static void OpenDesigner()
        {
            ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;

            OpenDesigner(reportForm);
            reportForm.Close();
        }

        /// <summary>
        /// Appends the pages of another saved report to the active document's report. This is
        /// refused with InformationException when the active document was opened from a .prnx file.
        /// Cancelling the file dialog leaves fileName empty, and nothing happens.
        /// </summary>
        public void MergeReport()
        {
            const string notToadMsgRes = "Only merging of Toad data report files (*.tdr) is currently supported.";

            ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;
            if (Path.GetExtension(reportForm.FileName) != ".prnx")
            {
                string fileName = String.Empty;

                using (OpenFileDialog fileDialog = new OpenFileDialog())
                {
                    fileDialog.Filter = Global.GetString(typeof(ReportForm), "Toad Report File (*.tdr)|*.tdr|All files (*.*)|*.*");
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        fileName = fileDialog.FileName;
                    }
                }

                if (fileName.Length > 0)
                {
                    DevExpress.XtraReports.UI.XtraReport openedReport = ReportForm.OpenReport(fileName);
                    DataSet dataset = (DataSet)openedReport.DataSource;
                    // The chosen report's rows are refreshed synchronously, as in GenerateReport,
                    // before its pages are built.
                    using (FastSet fastSet = new FastSet(dataset.Clone()))
                        using (MasterDetailForm masterForm = new MasterDetailForm())
                        {
                            masterForm.LoadData(fastSet);
                            masterForm.ReadAllData(true);

                            MasterDetailForm.StripConnection(masterForm.FastSet);

                            if (masterForm.FastSet != null)
                            {
                                UpdateReportDataset(openedReport, ToadGridControl.ConvertToDataSet(masterForm.FastSet, new SystemDatatypeConversion(), false));
                            }
                        }

                    //Invalidate and update the page.
                    this.Invalidate();
                    this.Update();

                    //Set the pages start
                    openedReport.ScriptsSource = replaceBookmarkPageRE.Replace(openedReport.ScriptsSource, match => match.Value + "+" + Report.Pages.Count.ToString(CultureInfo.InvariantCulture));
                    openedReport.CreateDocument(false);
                    // The appended pages join the current report's page collection, and continuous
                    // numbering then runs across both reports' pages.
                    Report.Pages.AddRange(openedReport.Pages);
                    Report.PrintingSystem.ContinuousPageNumbering = true;
                }
            }
            else
            {
                string msg = Global.GetString(typeof(ReportForm), notToadMsgRes);
                throw new InformationException(msg);
            }
        }

        private void UpdatePageStart(DevExpress.XtraReports.UI.XRControl parent, int count)
        {
            XRPageInfo pageInfo = parent as XRPageInfo;
            if (pageInfo != null)
            {
                pageInfo.StartPageNumber += count;
            }

            foreach (XRControl child in parent.Controls)
            { 
                UpdatePageStart(child, count);
            }
        }

        /// <summary>
        /// Idle handler: the designer menu item is enabled only while the active document is a
        /// ReportForm.
        /// </summary>
        public static void OpenDesignerIdle(DevExpress.XtraBars.BarItem item)
        {
            ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;

            item.Enabled = (reportForm != null);
        }

        #region IBackgroundTask Members


        /// <summary>
        /// Used as the background task text; FileName may be empty for a report that was never
        /// saved.
        /// </summary>
        public string Description
        {
            get
            {
                return Global.GetString(typeof(ReportForm), "Generating report {0}", new object[] { FileName });
            }
        }

        public bool CanCancel
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Together with FinishedSteps 0 and Processing true, this gives no step progress;
        /// CanCancel is false and Cancel does nothing.
        /// </summary>
        public int TotalSteps
        {
            get
            {
                return -1;
            }
        }

        public bool Processing
        {
            get
            {
                return true;
            }
        }

        public int FinishedSteps
        {
            get
            {
                return 0;
            }
        }

        public void Cancel()
        {
        }

        #endregion

        #region IDocumentParameters Members

        /// <summary>
        /// Bind parameters are kept on masterForm and apply to the next data read.
        /// </summary>
        public PredefinedParameterCollection PredefinedParamerters
        {
            get
            {
                return masterForm.PredefinedParamerters;
            }
            set
            {
                masterForm.PredefinedParamerters = value;
            }
        }

        #endregion

        /// <summary>
        /// Update all the datasources for all components of this report with the changes in the dataset.
        /// The data components will use the tables or views contained in the dataset because we can't create types at run time.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="set"></param>
        public static void UpdateReportDataset(DevExpress.XtraReports.UI.XtraReport report, DataSet set)
        {
            DataSet oldSet = report.DataSource as DataSet;
            if (oldSet != null)
            {
                UpdateDataset(oldSet, set);
            }

            foreach (XRControl control in report.Controls)
            {
                foreach (XRControl childControl in control.Controls)
                {
                    XRPivotGrid pivotGrid = childControl as XRPivotGrid;
                    if (pivotGrid != null)
                    {
                        pivotGrid.DataSource = oldSet;
                    }
                    XRChart chart = childControl as XRChart;
                    if (chart != null)
                    {
                        chart.DataSource = oldSet;
                    }
                }
            }
            report.DataSource = oldSet;
        }

        /// <summary>
        /// Every table of the old set is emptied. Extended properties and rows are copied only when
        /// both sets have the same number of tables, matched by position, not by name. Example: an
        /// old set with 2 tables and a new one with 3 leaves both old tables empty. A null argument
        /// leaves everything unchanged.
        /// </summary>
        public static void UpdateDataset(DataSet oldDataset, DataSet newDataset)
        {
            if (oldDataset != null)
            {
                if (newDataset != null)
                {
                    for (int dataTableNdx = 0; dataTableNdx < oldDataset.Tables.Count; dataTableNdx++)
                    {
                        oldDataset.Tables[dataTableNdx].Clear();
                        if (oldDataset.Tables.Count == newDataset.Tables.Count)
                        {
                            object extProp;
                            foreach (object tableExtKey in newDataset.Tables[dataTableNdx].ExtendedProperties.Keys)
                            {
                                extProp = newDataset.Tables[dataTableNdx].ExtendedProperties[tableExtKey];
                                if (oldDataset.Tables[dataTableNdx].ExtendedProperties.ContainsKey(tableExtKey))
                                    oldDataset.Tables[dataTableNdx].ExtendedProperties[tableExtKey] = extProp;
                                else
                                    oldDataset.Tables[dataTableNdx].ExtendedProperties.Add(tableExtKey, extProp);
                            }
                                
                            // ImportRow copies each row's values into the old table's schema,
                            // which is why the columns must line up by position.
                            foreach (DataRow row in newDataset.Tables[dataTableNdx].Rows)
                            {
                                oldDataset.Tables[dataTableNdx].ImportRow(row);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the report connection type is the same as the current connection else show a prompt and cancel the report open.
        /// </summary>
        /// <param name="currentConnection">the current connection</param>
        /// <param name="dataset">the loaded dataset</param>
        public static void CheckReportConnection(IConnection currentConnection, DataSet dataset)
        {
            string connectionName = currentConnection.Provider.Type;
            string dataSource = string.Empty;
            if (dataset.ExtendedProperties.Contains("ConnectionType"))
            {
                dataSource = dataset.ExtendedProperties["ConnectionType"].ToString();
            }
            if (!string.IsNullOrEmpty(dataSource) && !Global.BatchMode && !connectionName.Equals(dataSource, StringComparison.InvariantCultureIgnoreCase))
            {
                if (dataSource.Equals("SqlServer"))
                    dataSource = "Sql Server";

                const string msgRes = "This report is specific to the {0} platform and cannot be run using the current connection.";

                string message = Global.GetString(typeof(ReportForm), msgRes, new object[] { dataSource });
                throw new InformationException(message);

            }
        }

        /// <summary>
        /// An unsaved report first goes through Save As. Mail is sent only if a file name then
        /// exists on disk, with the file attached and the other fields left empty.
        /// </summary>
        public void SendReportToEmail()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                Global.MainForm.SaveFileAs(this);
            }

            if ((!string.IsNullOrEmpty(FileName)) && (File.Exists(FileName)))
            {
                SendMail(Global.MainForm, string.Empty, string.Empty, FileName, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// For an unnamed report, a dialog picks the name using the registered filter for this
        /// class, or FilterForSave when none is registered. This only sets FileName and does not
        /// write the file. The name is then added under "Reports".
        /// </summary>
        public void SaveToProjectManager()
        {
            string fileName = string.Empty;

            if (string.IsNullOrEmpty(FileName))
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Title = Global.GetString(typeof(ReportForm), "Enter name of file to be added to Project Manager");
                saveDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                saveDialog.Filter = FileAssociations.DialogFilterForClass(this.GetType().FullName);

                if (saveDialog.Filter == null || saveDialog.Filter.Length == 0)
                {
                    saveDialog.Filter = FilterForSave;
                }

                DialogResult result = saveDialog.ShowDialog();

                if (result == DialogResult.OK) fileName = saveDialog.FileName;

                if (!String.IsNullOrEmpty(fileName)) FileName = fileName;
            }

            if (!string.IsNullOrEmpty(FileName))
            {
                ProjectManagerControl.Add(FileName, "Reports");
            }
        }

        /// <summary>
        /// Ensures the report is saved, then offers to change the share root; a new folder is
        /// accepted only if it exists. The user is asked for the share name, and the file is copied
        /// there through CopyFile. Success is confirmed only when CopyFile returns a path.
        /// </summary>
        public void ShareReportToNetwork()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                Global.MainForm.SaveFileAs(this);
            }

            if (!string.IsNullOrEmpty(FileName))
            {
                DialogResult result = ConfirmationForm.Show(Confirmations.NetworkSharePath, ConfirmationButtons.YesNo, Global.GetString(typeof(ReportForm), "Network Share Path"), Global.GetString(typeof(ReportForm), "The default Network Share Path is configured to: ") + Global.GetString(typeof(ReportForm), Global.Settings.NetworkShareRoot) + Global.GetString(typeof(ReportForm), ".\r\nDo you want to change the default Network Share folder?\r\n"));

                if (result == DialogResult.Yes)
                {
                    using (FolderBrowserDialog selectFolder = new FolderBrowserDialog())
                    {
                        selectFolder.Description = Global.GetString(typeof(ReportForm), "Select Network Share Root Folder");
                        selectFolder.SelectedPath = Global.Settings.NetworkShareRoot;

                        if (selectFolder.ShowDialog(Global.MainForm) == DialogResult.OK)
                        {
                            if (Directory.Exists(selectFolder.SelectedPath))
                            {
                                Global.Settings.NetworkShareRoot = selectFolder.SelectedPath;
                            }

                        }
                    }
                }

                string shareFileName = Path.GetFileName(FileName);
                shareFileName = GetFileName(shareFileName);

                if (!string.IsNullOrEmpty(shareFileName))
                {
                    string newShareFile = Path.Combine(Global.Settings.NetworkShareRoot, shareFileName);

                    newShareFile = CopyFile(FileName, newShareFile);

                    if (newShareFile != null)
                        ConfirmationForm.Show(Global.GetString(typeof(ReportForm), "{0} copied successfully", new object[] { Path.Combine(Global.Settings.NetworkShareRoot, newShareFile) }));
                }
            }
        }

        /// <summary>
        /// Binds the print toolbar to printControl with its main menu hidden and customization off.
        /// </summary>
        private PrintBarManager CreatePrintBarManager(PrintControl pc)
        {
            PrintBarManager pbm = new PrintBarManager();   
            pbm.Form = this.printControl;
            pbm.Initialize(pc);

            pbm.MainMenu.Visible = false;
            pbm.AllowCustomization = false;
            
            return pbm;
        }

        /// <summary>
        /// Returns a plain PrintingSystem; the constructors hide its Watermark command afterwards.
        /// </summary>
        private PrintingSystem CreatePrintingSystem()
        {
            PrintingSystem ps = new PrintingSystem();

            return ps;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // Managed components and printControl are disposed only on explicit disposal.
            // masterForm is disposed in both cases unless it is already disposed.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                printControl.Dispose();
            }
            if (!masterForm.IsDisposed)
            {
                masterForm.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.printControl = new DevExpress.XtraPrinting.Control.PrintControl();
            this.SuspendLayout();

            resources.ApplyResources(this.printControl, "printControl");
            this.helpTopicProvider.SetHelpFile(this.printControl, "");
            this.helpTopicProvider.SetHelpTopic(this.printControl, "");
            this.printControl.Name = "printControl";
            this.printControl.TabStop = false;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ReportForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
