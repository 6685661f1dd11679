/*
 * A workflow activity that reruns a saved visualization document and publishes its chart as a
 * file. Execute loads the document from disk, substitutes workflow variables and bind parameters
 * into its star-schema query, starts a refresh, and polls until document_RefreshDone sets the
 * shared finished flag or time runs out. A completed refresh is written back over the source file
 * and the chart is passed to CreateOutput. CreateOutput picks the export format from the output
 * file's extension, points the first attachment item at the produced file and logs a clickable
 * link. Failures at any stage go to HandleException, and Execute still reports Closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.Workflow.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;

using Quest.Toad.Automation;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

using Quest.Toad.Visualization;

using DevExpress.XtraCharts;
using Quest.Toad.Settings;
using Quest.Toad.Db;
using System.Xml;

namespace Quest.Toad.Workflow.Activities
{
    [Description("Execute a Toad Data Visualization file (.tdv) and publish output file (report)")]
    [ActivityValidator(typeof(DataVisualizationActivityValidator))]
    [Designer(typeof(DataVisualizationActivityDesigner))]
    [SnippetAttribute(typeof(DataVisualizationActivitySnippet))]
    [ToolboxBitmap(typeof(DataVisualizationActivity), "DataVisualization.DataVisualizationActivityImage.png")]
    [ToolBoxOrder(9)]
    [ToolboxCaption(typeof(DataVisualizationActivity), "Visualize Data")]
    [InstanceNameBase("DataVisualization_")]
    [ToolboxItem(typeof(DatabaseToolBoxItem))]
    public sealed class DataVisualizationActivity : BaseActivity, IAttachment
    {
        #region Const
        /// <summary>
        /// Milliseconds slept per polling step; with STEPS this gives a 20 × 500 ms = 10 second
        /// wait, which matches the 10.0 seconds in the timeout message.
        /// </summary>
        private const int ONE_STEP = 500;
        /// <summary>
        /// Maximum number of polling steps before the refresh is treated as timed out.
        /// </summary>
        private const int STEPS = 20;
        #endregion

        #region Fields

        /// <summary>
        /// Set to true by document_RefreshDone and read by the polling loop in Execute.
        /// </summary>
        private bool finished = false;

        /// <summary>
        /// Obtained in Execute and also used by CreateOutput for logging, so CreateOutput depends
        /// on Execute having set it first.
        /// </summary>
        private ToadWorkflowService service;
        /// <summary>
        /// Kept in a field so the UsedByAutomation flag can be cleared after the try block,
        /// whatever the outcome.
        /// </summary>
        private VisualizationDocument document;

        /// <summary>
        /// Stored as a relative path by the property setter; Execute resolves it against the script
        /// directory.
        /// </summary>
        private string visualizationDocument = string.Empty;
        /// <summary>
        /// Stored as a relative path by the property setter; CreateOutput resolves it to a full
        /// path.
        /// </summary>
        private string resultFileName = string.Empty;
        private string suffix = string.Empty;
        private bool overwrite = true;

        #endregion

        #region ctor
        public DataVisualizationActivity()
        {
            this.finished = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Run automation activity
        /// </summary>
        /// <param name="executionContext">ActivityExecutionContext</param>
        /// <returns>ActivityExecutionStatus</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode, records the activity's type name in the action log before doing any
            // work.
            if (Global.BatchMode)
            {
                ActionManagement.ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            // Never changed below, so the activity always closes, even when an error was handled.
            ActivityExecutionStatus status = ActivityExecutionStatus.Closed;
            service = executionContext.GetService<ToadWorkflowService>();

            // Declared outside the try so that the finally block can dispose it.
            ChartControl chartControl = null;

            //Set the automation scripts path as the current directory
            //so that we can use relative path
            if (!String.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);

            try
            {
#region get file
                // Path.GetFullPath resolves the relative document path against the current
                // directory, which was just set to the script path when one is known.
                using (FileStream fs = new FileStream(Path.GetFullPath(VisualizationDocument), FileMode.Open, FileAccess.Read))
                {
                    // SOAP is tried first, and the LazyTypeBinder controls how the stored type
                    // names are resolved.
                    IFormatter serializer = new SoapFormatter();
                    serializer.Binder = new LazyTypeBinder();

                    try
                    {
                        document = (VisualizationDocument)serializer.Deserialize(fs);
                    }
                    catch (XmlException)
                    {
                        // Binary format might be used
                        serializer = new BinaryFormatter();
                        serializer.Binder = new LazyTypeBinder();
                        // The failed SOAP attempt has already consumed part of the stream, so the
                        // stream is rewound before the binary read.
                        fs.Seek(0, SeekOrigin.Begin);
                        document = (VisualizationDocument)serializer.Deserialize(fs);
                    }
                }
                if (this.document != null)
                {
                    // Marked as in use by automation for the duration of the run; the flag is
                    // cleared again after the try block.
                    document.UsedByAutomation = true;
                }

#endregion get file

                // Substitutes workflow variables into the star-schema query and checks them before
                // the parameters are evaluated.
                String sql = BindVariableCheck.SubstituteVarsAndCheck(this,
                    BindVariableCheck.GetSql(document.StarSchema.Query, document.StarSchema.Query));

                // Evaluates the query's bind parameters on the schema's connection; the resulting
                // values are what the refresh runs with.
                object[] parms = BindVariableCheck.ProcessParameters(this,
                    SqlFunction.EvaluateParameters(document.StarSchema.GetConnection(), sql), ref sql);

                // The handler is attached before RefreshAuto starts, so a refresh that completes
                // during the call still sets the flag.
                document.StarSchema.RefreshDone +=
                    new EventHandler(this.document_RefreshDone);

                document.StarSchema.RefreshAuto(parms);

                int i = 0;
                // Pre-increment runs i from 1 to 20, and the loop stops early once finished is
                // true; DoEvents processes pending window messages between the 500 ms sleeps.
                while (!finished && (++i) <= STEPS)
                {
                    System.Threading.Thread.Sleep(ONE_STEP);
                    Application.DoEvents();
                }
                // Still false after all 20 steps means the refresh never reported completion
                // within 10 seconds.
                if (finished)
                {
                    if (this.document != null)
                    {
                        // save StarSchema with data
                        using (MemoryStream ms = new MemoryStream())
                        {
                            IFormatter serializer = new SoapFormatter();
                            serializer.Serialize(ms, this.document);
                            // The refreshed document is written back over its source file in SOAP
                            // format, even if it was originally read with the binary formatter.
                            if (File.Exists(Path.GetFullPath(VisualizationDocument)))
                                File.Delete(VisualizationDocument);
                            File.WriteAllBytes(Path.GetFullPath(VisualizationDocument), ms.ToArray());
                        }                  
                    }

#region export

                    // The cast assumes the printable object is a ChartControl; any other type
                    // throws, and the outer catch handles it.
                    chartControl = (ChartControl)this.document.GetPrintable();
                    if (chartControl != null && chartControl.IsPrintingAvailable)
                    {
                        CreateOutput(chartControl); 
                    }
                    else
                    {
                        // A missing chart, or one that cannot print, is turned into an error so
                        // that no output file is claimed.
                        throw new Exception(Global.GetString(this.GetType(),"Visualization result cannot be produced."));
                    }
#endregion export
                }
                else
                {
                    throw new Exception(Global.GetString(this.GetType(),"Schema was not refreshed after {0:F} seconds.", 10.0F));
                }
                               
            }
            catch (Exception ex)
            {
                // Load, refresh, timeout and export errors all end up here, so Execute itself does
                // not throw them.
                this.HandleException(ex, service);
            }
            finally
            {
                // Runs on both success and failure, so the chart control is released even when an
                // export or cast failed.
                if (chartControl != null)
                {
                    chartControl.Dispose();
                    chartControl = null;
                }

            }

            // Runs once the try block has finished or its exception has been handled, so the
            // in-use flag does not stay set after a failed run.
            if (this.document != null)
            {
                document.UsedByAutomation = false;
            }

            return status;
        }


        /// <summary>
        /// Return snippet type for the activity.
        /// Used when you right click an activity and select get HTML from
        /// clip board then paste this into a snippet toolbox activity tab
        /// to add an instance of the activity to the toolbox.
        /// </summary>
        /// <returns>Type of the snippet</returns>
        public override System.Type SnippetType()
        {
            // Links this activity to the snippet type that persists its configuration.
            return typeof(DataVisualizationActivitySnippet);
        }

        /// <summary>
        /// Create output result with Toad Data Visualization
        /// </summary>
        private void CreateOutput(ChartControl chartControl)
        {
            try
            {
                // Variables in ResultFileName are substituted first, then the result is made a
                // full path, then the suffix is applied to produce the final file name.
                string resultpath = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, this.ResultFileName));
                resultpath = BindVariableCheck.GenerateSuffixBasedFileName(this, resultpath, this.suffix);

                
                // The extension is lowercased, so ".PNG" matches ".png"; an extension with no
                // case, such as ".txt", exports nothing, yet the item path is still updated and
                // the message is still logged.
                switch (Path.GetExtension(resultpath).ToLower())
                {
                    case ".pdf":
                        chartControl.ExportToPdf(resultpath);
                        break;
                    case ".html":
                    case ".htm":
                        chartControl.ExportToHtml(resultpath);
                        break;
                    case ".bmp":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    case ".emf":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Emf);
                        break;
                    case ".exif":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Exif);
                        break;
                    case ".gif":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Gif);
                        break;
                    case ".jpeg":
                    case ".jpg":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                    case ".png":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Png);
                        break;
                    case ".tiff":
                    case ".tif":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Tiff);
                        break;
                    case ".wmf":
                        chartControl.ExportToImage(resultpath, System.Drawing.Imaging.ImageFormat.Wmf);
                        break;
                    case ".xls":
                        chartControl.ExportToXls(resultpath);
                        break;
                    case ".xlsx":
                        chartControl.ExportToXlsx(resultpath);
                        break;
                    case ".rtf":
                        chartControl.ExportToRtf(resultpath);
                        break;
                    case ".mht":
                        chartControl.ExportToMht(resultpath);
                        break;
                }

                //update to file name to result file name after suffix 
                this.Items[0].FileName = resultpath;
                
                // Logs under message id 487, showing the bare file name as the link text and
                // opening the full path through service.OpenFile when the link is clicked.
                service.LogMessage(487, 
                    Global.GetString(this.GetType(),"Data visualization output was saved; click <link> to view file."),
                    Path.GetFileName(resultpath),
                    resultpath,
                    new OutputLinkHandler(service.OpenFile));

            }
            catch (Exception ex)
            {
                // Export errors are handled here, so they never reach the catch block in Execute.
                this.HandleException(ex, service);
            }
        }

        /// <summary>
        /// Document refresh done event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void document_RefreshDone(object sender, System.EventArgs e)
        {
            // Raised by the star schema when RefreshAuto completes; it only ends the polling loop
            // in Execute.
            this.finished = true;
        }

    

        /// <summary>
        /// The directory/file of the visualization document to execute.
        /// </summary>
        [Browsable(true)]
        [Category("Visualization")]
        [Description("Please specify visualization document file.")]
        [DisplayName("Visualization Document")]
        [PropertyOrder(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(VisualizationDocumentPropertyEditor), typeof(UITypeEditor))]
        public string VisualizationDocument
        {
            get
            {
                return this.visualizationDocument;
            }
            set
            {
                // Stored relative to the script location; Execute turns it back into a full path
                // with Path.GetFullPath.
                this.visualizationDocument = ToadFile.GenerateRelativePath(value);
            }
        }

        /// <summary>
        /// The output file name and path with suffix.
        /// </summary>
        [Browsable(true)]
        [Category("Visualization")]
        [Description("Please specify output file name")]
        [DisplayName("Save Output As")]
        [PropertyOrder(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        public string ResultFileName
        {
            get
            {
                return this.resultFileName;
            }
            set
            {
                // Stored relative to the script location; CreateOutput rebuilds the full path with
                // ToadFile.GenerateFullPath.
                this.resultFileName = ToadFile.GenerateRelativePath(value);
            }
        }

        /// <summary>
        /// The suffix is added to file before file extension. 
        /// File suffix can be already used as variable in output filename, 
        /// so in that case this suffix should not be used.
        /// Otherwise suffix should be used to prevent overwriting already generated output.
        /// </summary>
        [Browsable(true)]
        [Category("Visualization")]
        [PropertyOrder(3)]
        [DisplayName("Suffix")]
        [Description("Please specify file suffix. Suffix is used to generate unique name.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
        public string Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                // Kept exactly as entered; it is applied only when CreateOutput builds the final
                // file name.
                suffix = value;
            }
        }

        /// <summary>
        /// Overwriting output file if files already exist?
        /// </summary>
        [Browsable(true)]
        [Category("Visualization")]
        [Description("True if the destination file can be overwritten; otherwise, False")]
        [DisplayName("Overwrite?")]
        [PropertyOrder(4)]
        public bool Overwrite
        {
            get
            {
                return this.overwrite;
            }
            set
            {
                this.overwrite = value;
            }
        }

        #endregion

        protected override string GetItemDescription()
        {
            // Uses only the file-name part of the output path; for example, a ResultFileName of
            // reports\sales.pdf gives "<Name>: sales.pdf".
            return Name + ": " + Path.GetFileName(ResultFileName);
        }
    }
}
