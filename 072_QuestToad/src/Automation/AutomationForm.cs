/*
 * Hosts a workflow designer for automation scripts as a document window, with a toolbox, a
 * property grid, entry and info panels for the selected activity, and a logging tab. A script file
 * is an XML-serialized ScriptDocument wrapping the designer's XOML text. Opening writes that text
 * to a temporary .xoml beside the script, loads or runs it, then deletes it; saving goes the other
 * way. Runs go through the form's Engine, whose build and completion events log through
 * ToadWorkflowService, toggle the running flag and release the batch-mode wait. Many static
 * members forward to the main form's active document when it is an AutomationForm, and ContextData
 * builds activities from tour and send-to arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Activities;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.ConnectionManager;
using Document = Quest.Toad.Automation.Document;

using ActiproSoftware.UIStudio.Dock;
using DevExpress.XtraVerticalGrid.Events;
using Quest.Toad.Analyst;
using Quest.Toad.Workflow;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;

using DragDropEffects = System.Windows.Forms.DragDropEffects;
using Clipboard = System.Windows.Forms.Clipboard;
using Quest.Toad.Processing;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// The handlers below share this state. running is raised when a build starts or a run begins,
    /// and cleared by Engine_Complete or Engine_BuildFailed. loading is raised while a workflow
    /// fills the designer, so DesignerChanged events do not mark the document modified. Designer
    /// changes never clear IsModified; saves, opens and discarded changes do.
    /// </summary>
    public class AutomationForm : ActionDocument, IEditControlExecute, IAnalystContext
    {
        #region Fields

        /// <summary>
        /// Compiles and runs workflow files. Its four events are hooked in the constructor, and
        /// Dispose releases the engine and sets the field to null.
        /// </summary>
        private Engine engine = new Engine();
        private System.ComponentModel.IContainer components;

        private ActiproSoftware.UIStudio.Dock.DockManager dockManager1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolboxWindow;
        private ActiproSoftware.UIStudio.Dock.ToolWindow propertiesWindow;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private Workflow.UI.Toolbox toolbox;
        private Workflow.UI.Designer uiDesigner;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter2;
        private DevExpress.XtraEditors.PanelControl pnlDescription;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabProperties;
        private System.Windows.Forms.TabPage tabLogging;
        private System.Windows.Forms.TabPage tabActivity;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl propertyDescriptionControl1;
        private Workflow.UI.ToadPropertyGrid designerPropertyGrid;

        /// <summary>
        /// Only RunInBatchMode creates this event, and it polls it. Engine_Complete and
        /// Engine_BuildFailed set it only when it is non-null, so Test and DoExecute runs do not
        /// need it.
        /// </summary>
        private System.Threading.ManualResetEvent resetEvent;
        /// <summary>
        /// A single masked editor, with PasswordChar set to '*' in the constructor. Every
        /// property-grid row whose caption is Password shares it, through
        /// designerPropertyGrid_RowChanged.
        /// </summary>
        private RepositoryItemTextEdit passwordEdit = new RepositoryItemTextEdit();

        /// <summary>
        /// Kept as a field so designer_DesignerChanged can remove and re-add the same handler
        /// instance around UpdateDefaultErrorHandling. It is created and attached only outside
        /// batch mode.
        /// </summary>
        private Workflow.UI.Designer.DesignerChangedDelegate designerChangedDelegate;
        /// <summary>
        /// Output control for run logs. Load places it on the logging tab only outside batch mode,
        /// and Test clears it before each run when the output panel setting is on.
        /// </summary>
        private ScriptResults.OutputControl messages = new ScriptResults.OutputControl();
        private System.Guid workflowInstanceId = System.Guid.Empty;
        /// <summary>
        /// CanClose reads this to ask before closing, and CancelRunningScriptUpdate reads it to
        /// enable the cancel button.
        /// </summary>
        private bool running = false;
        /// <summary>
        /// While this is true, designer_DesignerChanged leaves IsModified false. It wraps template
        /// loading in Load and script loading in DoFileOpen.
        /// </summary>
        private bool loading = false;
        #endregion

        /// <summary>
        /// Win32 call that sets the minimum and maximum working set sizes of the process whose
        /// handle is given. It returns false on failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr handle, int minimumWorkingSetSize, int maximumWorkingSetSize);

        #region Constructors and Destructor

        /// <summary>
        /// Sets the document Guid to the same value that CheckFipsCompliance and DoFileOpen pass to
        /// ActionManager.GetActionByGuid. It then builds the designer-generated controls and wires
        /// the engine events. The toolbox and designer themselves are made later, in Load.
        /// </summary>
        public AutomationForm()
        {
            this.Guid = new Guid("31a9390f-44c7-423d-bd9a-592ee4e440e9");
            InitializeComponent();
            designerPropertyGrid.ServiceProvider = this.uiDesigner;
            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Startup;
            passwordEdit.PasswordChar = '*';

            dockManager1.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;
            // Subscribing here, before any run, puts the build and completion handlers in place
            // for Test, DoExecute and batch runs alike.
            engine.Complete += Engine_Complete;
            engine.BuildStarted += Engine_BuildStarted;
            engine.BuildFailed += Engine_BuildFailed;
            engine.BuildCompleted += Engine_BuildCompleted;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Entry point for opening the automation action. When FIPS enforcement is on, it only
        /// shows the FIPS message. Otherwise it looks up the action registered under this form's
        /// Guid and invokes it.
        /// </summary>
        public static void CheckFipsCompliance()
        {
            if (AnalystActionManager.FipsEnforced())
            {
                AnalystActionManager.ShowFipsMessage();
            }
            else
            {
                Quest.Toad.ActionManagement.ActionEntry automationEntry = Quest.Toad.ActionManagement.ActionManager.GetActionByGuid(new Guid("31a9390f-44c7-423d-bd9a-592ee4e440e9"));
                automationEntry.Invoker.Invoke(automationEntry);
            }
        }

        private void AutomationForm_Load(object sender, EventArgs e)
        {
            // The toolbox and designer are created here, not in InitializeComponent. The toolbox's
            // ServiceProvider is the designer, once it is created a few lines below.
            toolbox = new Workflow.UI.Toolbox();

            this.toolbox.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.toolbox, "");
            this.helpTopicProvider.SetHelpTopic(this.toolbox, "Automation\\Automation.htm");
            this.toolbox.Location = new System.Drawing.Point(0, 0);
            this.toolbox.Name = "toolbox";
            this.toolbox.Size = new System.Drawing.Size(200, 439);
            this.toolbox.TabIndex = 17;

            // Configure the toolbox to disply the "General Activities" category by default.
            this.toolbox.SelectedCategory = "General Activities";

            // Cleared here. Outside batch mode it is set below to the Automation Snippets folder
            // under the application data directory and the snippet list is refreshed; in batch
            // mode it stays empty and no refresh happens.
            this.toolbox.SnippetsDirectory = "";



            this.toolboxWindow.Controls.Add(this.toolbox);

            // Create the Designer control...
            this.uiDesigner = new Workflow.UI.Designer();
            // The toolbox needs the designer as its service provider. The property grid is given
            // the same designer as its provider a few lines below, and the designer is linked back
            // to the grid and toolbox.
            this.toolbox.ServiceProvider = uiDesigner;
            this.uiDesigner.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.uiDesigner, "");
            this.helpTopicProvider.SetHelpTopic(this.uiDesigner, "Automation\\Automation.htm");
            this.uiDesigner.Location = new System.Drawing.Point(0, 0);
            this.uiDesigner.Name = "uiDesigner";
            this.uiDesigner.TabIndex = 18;
            this.uiDesigner.PropertyGrid = this.designerPropertyGrid;
            designerPropertyGrid.ServiceProvider = (IServiceProvider)this.uiDesigner;
            this.uiDesigner.Toolbox = this.toolbox;

            this.panel1.Controls.Add(this.uiDesigner);

            // The properties tool window container starts hidden; ShowPropertiesWindow shows it
            // again.
            this.toolWindowContainer2.Hide();

            // In batch mode the form gets no caption, save flags, logging tab, change tracking or
            // start template. DoFileOpen then runs the script through RunInBatchMode instead of
            // loading it into the designer.
            if (!Global.BatchMode)
            {
                Caption = "Automation";
                CanSaveFileAs = true;
                CanSaveFile = true;
                this.tabLogging.Controls.Add(messages);
                messages.Dock = DockStyle.Fill;
                designerChangedDelegate = new Workflow.UI.Designer.DesignerChangedDelegate(designer_DesignerChanged);
                uiDesigner.DesignerChanged += designerChangedDelegate;

                this.toolbox.SnippetsDirectory = System.IO.Path.Combine(Global.ApplicationDataDirectory, "Automation Snippets");
                this.toolbox.RefreshSnippets();
                // loading suppresses the modified flag while the start template fills the
                // designer, so a fresh document opens unmodified.
                this.loading = true;
                this.uiDesigner.LoadWorkflow(this.StartTemplatePath);
                this.loading = false;

                DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Startup;
            }
        }

        /// <summary>
        /// Marshals to the UI thread when called from another thread, then writes only if there are
        /// edits or no file name yet. For an unnamed script the dialog proposes the designer's
        /// ScriptName. After OK, ScriptName becomes the chosen file's base name, so
        /// "C:\s\daily.tas" gives "daily". The method returns false only when that dialog is
        /// cancelled; an unmodified, named script returns true without writing. CheckForChanges,
        /// Test and Schedule rely on that result to abort.
        /// </summary>
        public bool SaveDocument()
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new SimpleBoolDelegate(SaveDocument));
            }
            else
            {
                if (IsModified || String.IsNullOrEmpty(FileName))
                {
                    if (String.IsNullOrEmpty(FileName))
                    {
                        saveFileDialog.FileName = this.uiDesigner.ScriptName;
                        if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            FileName = saveFileDialog.FileName;
                            this.uiDesigner.ScriptName = Path.GetFileNameWithoutExtension(FileName);
                            this.uiDesigner.PropertyGrid.Refresh();
                        }
                        else
                        {
                            return false;
                        }
                    }
                    DoFileSave(FileName);
                }
                return true;
            }
        }

        /// <summary>
        /// The getter reads the info control on the Activity tab, not the entry control on the
        /// Properties tab. It therefore returns null whenever InfoControlFactory produced no
        /// control for the last activity set. The setter ignores null and leaves both tabs as they
        /// were. Otherwise it clears each tab and fills it with a new factory control docked to
        /// fill; a tab stays empty when its factory returns null.
        /// </summary>
        public Activity CurrentActivity
        {
            get
            {
                if (tabActivity.Controls.Count > 0)
                    return ((BaseEntryControl)tabActivity.Controls[0]).CurrentActivity;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    this.tabProperties.Controls.Clear();
                    // Grab the proper entry control for this activity.
                    BaseEntryControl newEntryControl = EntryControlFactory.EntryControl(value);
                    if (newEntryControl != null)
                    {
                        // Set the activity shown by the control
                        newEntryControl.CurrentActivity = value;
                        // Add the newyl created entry control.
                        this.tabProperties.Controls.Add(newEntryControl);
                        newEntryControl.Dock = DockStyle.Fill;
                    }

                    this.tabActivity.Controls.Clear();

                    BaseEntryControl newInfoControl = InfoControlFactory.InfoControl(value);
                    if (newInfoControl != null)
                    {
                        // Set the activity shown by the control
                        newInfoControl.CurrentActivity = value;
                        // Add the newyl created entry control.
                        this.tabActivity.Controls.Add(newInfoControl);
                        newInfoControl.Dock = DockStyle.Fill;
                    }
                }
            }
        }

        public override bool CurrentConnectionDocument
        {
            get { return false; }
        }

        /// <summary>
        /// Always prompts, even for a named script. On Cancel, neither FileName nor the file on
        /// disk changes.
        /// </summary>
        public void SaveDocumentAs()
        {
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName;
                DoFileSave(FileName);
            }
        }

        /// <summary>
        /// Unsaved edits are resolved first, and Cancel there stops before the open dialog appears.
        /// DoFileOpen checks again, but by then the save or the discard has cleared IsModified, so
        /// no second prompt appears.
        /// </summary>
        public void LoadDocument()
        {
            if (CheckForChanges())
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FileName = openFileDialog.FileName;
                    DoFileOpen(FileName);
                }
            }
        }

        // Create the main menu toolbar item....
        public static BarItem CreateAnalystToolbar(Quest.Toad.ActionManagement.UIActionEntry entry, BarManager manager)
        {
            // The ampersand marks u as the access key. Each click asks DocumentForm.CreateDocument
            // for an AutomationForm bound to the global current connection.
            BarButtonItem item = new BarButtonItem(manager, "A&utomate");
            item.ItemClick += delegate(object sender, ItemClickEventArgs e)
            {
                Quest.Toad.Gui.DocumentForm.CreateDocument(typeof (AutomationForm),
                                                           (Db.IConnection) Quest.Toad.Util.Global.CurrentConnection);
            };
            return item;
        }

        /// <summary>
        /// Returns true when the caller may go on. With edits pending, Cancel is the default button
        /// and returns false. Yes returns the SaveDocument result, which is false when its save
        /// dialog is cancelled. No discards the edits by clearing IsModified, so later checks pass
        /// without prompting.
        /// </summary>
        private bool CheckForChanges()
        {
            if (IsModified)
            {
                DialogResult result = ConfirmationForm.Show(this,
                                                            ConfirmationButtons.YesNoCancel,
                                                            DialogResult.Cancel,
                                                            SystemIcons.Warning,
                                                            Global.ApplicationTitle,
                                                            Global.GetString(GetType(),
                                                                             "The current automation script has changes that have not been saved. Would you like to save your changes?"));
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else if (result == DialogResult.Yes)
                {
                    return SaveDocument();
                }
                else
                {
                    IsModified = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs a script file and blocks until the engine reports completion or a build failure.
        /// The wait event exists before Run, so a handler that fires during or after Run can set
        /// it. The run happens only when BatchModeSetUpErrorHandlingAndLogging returns false.
        /// Otherwise the method returns at once and leaves the file for the caller's own delete.
        /// </summary>
        private void RunInBatchMode(string xomlFile)
        {
            AutomationLogging.LogName = Path.GetFileNameWithoutExtension(xomlFile);

            this.resetEvent = new ManualResetEvent(false);

            if (!uiDesigner.BatchModeSetUpErrorHandlingAndLogging(xomlFile))
            {
                try
                {
                    this.running = true;
                    ActionManagement.ActionInvoker.AppendLogEntry("Automation.ExecuteScheduled", null);
                    engine.Run(xomlFile, new ToadWorkflowService());
                    // The adapter's WaitIdle is turned off for the wait. The finally restores the
                    // earlier value, even if waiting throws.
                    bool waitIdle = Db.ToadDataAdapter.WaitIdle;
                    if (waitIdle)
                    {
                        Db.ToadDataAdapter.WaitIdle = false;
                    }
                    try
                    {
                        // Wait for the script execution to complete
                        Application.DoEvents();
                        // Polls every 250 ms and pumps Windows messages between polls, so the UI
                        // thread keeps handling messages while it is blocked here. The loop ends
                        // once Engine_Complete or Engine_BuildFailed sets the event.
                        while (!this.resetEvent.WaitOne(250, false))
                        {
                            Application.DoEvents();
                        }
                    }
                    finally
                    {
                        Db.ToadDataAdapter.WaitIdle = waitIdle;
                    }
                }
                finally
                {
                    // Clean up the files after the workflow is completed
                    if (File.Exists(xomlFile))
                        File.Delete(xomlFile);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Path of the workflow that Load puts into a new, non-batch document.
        /// </summary>
        string StartTemplatePath
        {
            get { return AutomationSettings.Instance.StartTemplatePath; }
        }

        /// <summary>
        /// Inserts _Automated before the extension, in the same folder: "C:\out\report.xlsx"
        /// becomes "C:\out\report_Automated.xlsx". A bare "report.xlsx" becomes
        /// "report_Automated.xlsx", because its directory part is empty. Null or empty input
        /// returns an empty string.
        /// </summary>
        string CreateExcelFileName(string fileName)
        {
            if (!String.IsNullOrEmpty(fileName))
            {
                return Path.Combine(Path.GetDirectoryName(fileName),
                    Path.GetFileNameWithoutExtension(fileName) + "_Automated"
                    + Path.GetExtension(fileName));
            }
            return String.Empty;
        }

        #endregion

        #region Designer Event Handlers

        /// <summary>
        /// Chooses the closing log entry from the workflow service's status. ExecutionSuccess keeps
        /// code 485 with the engine's message. ExecutionException gives 486 and "Failed". Any other
        /// status gives 486 and "Completed with errors", after sending the designer's exception
        /// email if the script has one. No email is sent from here for ExecutionException. The
        /// handler then clears running and releases a batch wait.
        /// </summary>
        private void Engine_Complete(EngineEventArgs e)
        {
            ToadWorkflowService service = engine.Runtime.GetService<ToadWorkflowService>();
            // Connection document creation is re-enabled on every completion; Engine_BuildFailed
            // and Engine_BuildCompleted do the same.
            Global.CreateConnectionDocumentsEnabled = true;
            int messageCode = 485;
            string message = e.Message;
            if (service.ExecutionStatus == ExecuteStatus.ExecutionException)
            {
                messageCode = 486;
                message = "Failed";
            }
            else if (service.ExecutionStatus != ExecuteStatus.ExecutionSuccess)
            {
                SendEmailActivity exceptionEmail = this.uiDesigner.GetExceptionEmailActivity();
                if (exceptionEmail != null)
                {
                    exceptionEmail.SendExceptionEmail(service);
                }
                messageCode = 486;
                message = "Completed with errors";
            }

            service.LogMessage(messageCode, message);
            this.running = false;
            if (this.resetEvent != null)
            {
                this.resetEvent.Set();
            }
        }

        /// <summary>
        /// Resets the status to NotExecuted at build start, so Engine_Complete judges only this run
        /// and not a status left over from an earlier one.
        /// </summary>
        private void Engine_BuildStarted(EngineEventArgs e)
        {
            ToadWorkflowService service = engine.Runtime.GetService<ToadWorkflowService>();
            service.ExecutionStatus = ExecuteStatus.NotExecuted;
            service.LogMessage(494, e.Message);
            this.running = true;
        }

        /// <summary>
        /// Clears running itself, then logs the email-on-error warning, the build errors and
        /// warnings, and the failure message with code 330. It sets the process exit code to 999
        /// and releases a batch wait so RunInBatchMode stops polling.
        /// </summary>
        private void Engine_BuildFailed(EngineEventArgs e)
        {
            this.running = false;
            ToadWorkflowService service = engine.Runtime.GetService<ToadWorkflowService>();

            // check email on error setting and email properties to add warning message in the log
            CheckforEmailOnErrorWarning(service);

            CheckErrorsAndWarnings(e, service);

            service.LogMessage(330, e.Message);
            Quest.Toad.Util.Global.ExitCode = 999;
            Quest.Toad.Util.Global.CreateConnectionDocumentsEnabled = true;
            if (this.resetEvent != null)
            {
                this.resetEvent.Set();
            }
        }

        /// <summary>
        /// check email on error setting and email properties to add warning message in the log
        /// </summary>
        private void CheckforEmailOnErrorWarning(ToadWorkflowService service)
        {
            DefaultDescriptionActivity defaultDesc = this.uiDesigner.GetDefaultDescriptionActivity();
            // Warns only when the script has a default description activity, email on error is
            // off, and the warning is still switched on. Setting ShowEmailOnErrorWarning to false
            // silences it.
            if (defaultDesc != null && !defaultDesc.EmailOnError && defaultDesc.ShowEmailOnErrorWarning)
            {
                service.LogMessage(199, "Warning: No Exception Handler. To send an Email when there is an error, change the value of Email on Error to true and enter email values.");
            }
        }

        /// <summary>
        /// Do error and warning checking
        /// </summary>
        private void CheckErrorsAndWarnings(EngineEventArgs e, ToadWorkflowService service)
        {
            // Only compiler-result arguments carry errors; other event arguments leave the log
            // untouched. Each entry is logged with code 330, or 199 when it is a warning. CS0618
            // and WF419 are skipped. CS0542 is logged as three lines: a hint, the error text and a
            // rename request. A warning CS0542 therefore produces three entries with code 199.
            if (e is CompilerResultEventArgs)
            {
                CompilerResultEventArgs compilerResultArgs = e as CompilerResultEventArgs;
                foreach (System.CodeDom.Compiler.CompilerError error in compilerResultArgs.CompilerResults.Errors)
                {
                    if (error.ErrorNumber.Equals("CS0618"))
                    {
                        // ignore this obsolete warning
                        // XOML uses some deprecated constructs, but still works.
                    }
                    else
                    {
                        int code = 330;
                        if (error.IsWarning)
                            code = 199;
                        if (error.ErrorNumber == "CS0542")
                        {
                            service.LogMessage(code, Global.GetString(typeof(AutomationForm), "Activities must have unique names and not contain part of a parent class name"));
                            service.LogMessage(code, error.ErrorText);
                            service.LogMessage(code, Global.GetString(typeof(AutomationForm), "Please rename the activity listed above"));
                        }
                        else if (error.ErrorNumber == "WF419")
                        {
                            // ignore this warning-- which is logged when a designer serialization fails.
                            // The WF run-time will handle the error gracefully so no loss of processing
                            // will occur.
                        }
                        else
                        {
                            service.LogMessage(code, error.ErrorText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same warning and error logging as a failed build, then logs the engine's
        /// message with code 494. It leaves running as Engine_BuildStarted set it; Engine_Complete
        /// clears it.
        /// </summary>
        private void Engine_BuildCompleted(EngineEventArgs e)
        {
            ToadWorkflowService service = engine.Runtime.GetService<ToadWorkflowService>();

            // check email on error setting and email properties to add warning message in the log
            CheckforEmailOnErrorWarning(service);

            CheckErrorsAndWarnings(e, service);

            service.LogMessage(494, e.Message);

            Quest.Toad.Util.Global.CreateConnectionDocumentsEnabled = true;
        }

        /// <summary>
        /// Keeps the modified flag, the two activity panels and the stored automation settings in
        /// step with designer edits. The expression IsModified ? IsModified : !loading never clears
        /// the flag; it sets it unless a load is in progress. When the changed activity differs
        /// from CurrentActivity, the flag is set only if the current root script contains it, or if
        /// the changed component is a root script that lacks the current activity; the panels then
        /// switch to it. For the same non-root activity, a change with an old or new value sets the
        /// flag, and both panels reload.
        /// </summary>
        private void designer_DesignerChanged(object sender, EventArgs e)
        {
            ComponentChangedEventArgs arg = e as ComponentChangedEventArgs;
            if ((arg != null) && (arg.Component != null) && (arg.Component is Activity))
            {
                if (CurrentActivity == null || (CurrentActivity != null && CurrentActivity != arg.Component))
                {
                    ToadAutomationScript tas = CurrentActivity as ToadAutomationScript;
                    if (tas != null && tas.ActivityExists(arg.Component as Activity))
                    {
                        this.IsModified = this.IsModified ? IsModified : !this.loading;
                    }
                    else
                    {
                        tas = arg.Component as ToadAutomationScript;
                        if (tas != null && !tas.ActivityExists(CurrentActivity))
                        {
                            this.IsModified = this.IsModified ? IsModified : !this.loading;
                        }
                    }

                    CurrentActivity = arg.Component as Activity;
                }
                else if (!(arg.Component is ToadAutomationScript))
                {
                    if (arg.NewValue != null || arg.OldValue != null)
                        this.IsModified = this.IsModified ? IsModified : !this.loading;

                    if (this.tabProperties.Controls.Count > 0)
                    {
                        BaseEntryControl entryControl = this.tabProperties.Controls[0] as BaseEntryControl;
                        if (entryControl != null)
                        {
                            entryControl.LoadActivityValues();
                        }
                    }

                    if (this.tabActivity.Controls.Count > 0)
                    {
                        BaseEntryControl entryControl = this.tabActivity.Controls[0] as BaseEntryControl;
                        if (entryControl != null)
                        {
                            entryControl.LoadActivityValues();
                        }
                    }
                }
            }
            if ((arg != null) && (arg.Member != null))
            {
                // Edits to the script's description or SMTP authentication are copied into the
                // shared AutomationSettings by member name; unlisted names change nothing. Each
                // cast unboxes NewValue, so it must hold exactly the listed type; SmtpPort, for
                // example, must be a boxed int.
                if (arg.Component is DefaultDescriptionActivity || arg.Component is SmtpServerAuthentication)
                {
                    switch (arg.Member.Name)
                    {
                        case "LoggingLevel":
                            AutomationSettings.Instance.LogLevel = (LoggingLevelEnum)arg.NewValue;
                            break;
                        case "LogType":
                            AutomationSettings.Instance.LogType = (LoggingTypeEnum)arg.NewValue;
                            break;
                        case "LogDir":
                            AutomationSettings.Instance.LogFileDir = (string)arg.NewValue;
                            break;
                        case "ContinueOnError":
                            AutomationSettings.Instance.ContinueOnError = (ErrorAction)arg.NewValue;
                            break;
                        case "EmailOnError":
                            AutomationSettings.Instance.SendEmailOnError = (bool)arg.NewValue;
                            break;
                        case "ShowEmailOnErrorWarning":
                            AutomationSettings.Instance.ShowEmailOnErrorWarning = (bool)arg.NewValue;
                            break;
                        case "AttachLogFile":
                            AutomationSettings.Instance.AttachLogFileToErrorEmail = (bool)arg.NewValue;
                            break;
                        case "RelativePath":
                            AutomationSettings.Instance.UseRelativePaths = (bool)arg.NewValue;
                            break;
                        case "EmbedSql":
                            AutomationSettings.Instance.UseEmbeddedSQL = (bool)arg.NewValue;
                            break;
                        case "UseProjectManager":
                            AutomationSettings.Instance.UseProjectManager = (bool)arg.NewValue;
                            break;
                        case "ProductionEmailTo":
                            AutomationSettings.Instance.ProdEmailto = (string)arg.NewValue;
                            break;
                        case "To":
                            AutomationSettings.Instance.DefaultTo = (string)arg.NewValue;
                            break;
                        case "From":
                            AutomationSettings.Instance.DefaultFrom = (string)arg.NewValue;
                            break;
                        case "SmtpServer":
                            AutomationSettings.Instance.SmtpServer = (string)arg.NewValue;
                            break;
                        case "SmtpPort":
                            AutomationSettings.Instance.SmtpPort = (int)arg.NewValue;
                            break;
                        case "AuthenticationMethod":
                            AutomationSettings.Instance.AuthenticationMethod = (Quest.Toad.Workflow.Activities.AuthenticationMethod) arg.NewValue;
                            break;
                        case "UserName":
                            AutomationSettings.Instance.UserName = (string)arg.NewValue;
                            break;
                        case "Password":
                            AutomationSettings.Instance.Password = (string)arg.NewValue;
                            break;
                    }
                    // The handler is detached while UpdateDefaultErrorHandling runs, so component
                    // changes raised by that update do not re-enter this method and rewrite the
                    // settings. It is then attached again with the same delegate instance.
                    this.uiDesigner.DesignerChanged -= designerChangedDelegate;
                    this.uiDesigner.UpdateDefaultErrorHandling();
                    this.uiDesigner.DesignerChanged += designerChangedDelegate;
                }
            }
        }

        #endregion

        #region IEditControlExecute Members

        /// <summary>
        /// Setting the mode to Ignore stops the grid from showing an error or throwing when a typed
        /// value is rejected.
        /// </summary>
        private void designerPropertyGrid_InvalidvalueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
                 e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.Ignore;
        }

        /// <summary>
        /// Any row captioned Password, for whichever activity is shown, gets the shared masked
        /// editor, so its value displays as asterisks.
        /// </summary>
        private void designerPropertyGrid_RowChanged(object sender, RowChangedEventArgs e)
        {
            if (e.Row.Properties.Caption == "Password")
            {
                e.Row.Properties.RowEdit = passwordEdit;
            }
        }

        #endregion

        #region IDocument Members

        /// <summary>
        /// Makes the script's folder both ToadFile.CurrentScriptPath and the process working
        /// directory before SaveEmbeddedSqlAndRelativePaths runs, so relative paths resolve against
        /// that folder. The working directory change is process-wide and stays after the save. The
        /// designer loader's XOML text is wrapped in a ScriptDocument, with Xoml.Name set to the
        /// file's base name plus .xoml ("C:\s\daily.tas" stores "daily.xoml"). It is written as
        /// UTF-16 XML, replacing the file. Last, the log name, FileName, IsModified and the recent
        /// files list are updated.
        /// </summary>
        public override void DoFileSave(string file)
        {
            ToadFile.CurrentScriptPath = Path.GetDirectoryName(file); 
            Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
            ToadFile.SaveEmbeddedSqlAndRelativePaths(this.uiDesigner.GetToadAutomationScript());
            {
                Document.ScriptDocument saveScript = new Document.ScriptDocument();

                Document.XomlDocument xomlDoc = new Document.XomlDocument();
                xomlDoc.Name = Path.GetFileNameWithoutExtension(file) + ".xoml";
                xomlDoc.Source = this.uiDesigner.Loader.ToString();
                saveScript.Xoml = xomlDoc;
                XmlSerializer serializer = new XmlSerializer(typeof(Document.ScriptDocument));
                using (XmlTextWriter writer = new XmlTextWriter(file, Encoding.Unicode))
                {
                    serializer.Serialize(writer, saveScript);
                }
            }

            AutomationLogging.LogName = Path.GetFileNameWithoutExtension(file);

            FileName = file;
            IsModified = false;

            // Add the new file to the Mru...
            Global.Settings.RecentFiles.Add(FileName);
        }

        /// <summary>
        /// Takes the same path as DoFileSave, which makes the given name the FileName.
        /// </summary>
        public override void DoFileSaveAs(string file)
        {
            DoFileSave(file);
        }

        public override void DoFileOpen(string file)
        {
            // The designer is made as the form loads: a file opened before the form is shown
            // (MainForm.OpenFile opens it, then adds the document) loads it first, after the
            // Automation module's plug-ins (ToadCommon, whose types the steps name), as the action does.
            Type automationType = Quest.Toad.ActionManagement.ActionManager.GetActionByGuid(new Guid("31a9390f-44c7-423d-bd9a-592ee4e440e9")).Invoker.ActionType;
            CreateControl();
            // Cancel at the unsaved-changes prompt abandons the open before anything is read.
            if (!CheckForChanges())
                return;

            // If the file does not exist, a message appears only outside batch mode; in batch mode
            // the method returns silently. Either way, FileName and the designer stay unchanged.
            if (!File.Exists(file))
            {
                string message = Global.GetString(typeof(AutomationForm), "File not found: {0}", file);
                if (!Global.BatchMode)
                {
                    ConfirmationForm.Show(this, ConfirmationButtons.OK, SystemIcons.Error, Global.ApplicationTitle,
                                          message);
                }
            }
            else
            {
                ToadFile.CurrentScriptPath = Path.GetDirectoryName(file); 
                Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                // The stored XOML is written to the script's folder under the file-name part of
                // Xoml.Name, so any directory inside the stored name is dropped. "C:\s\daily.tas"
                // holding "daily.xoml" gives "C:\s\daily.xoml". An existing file with that name is
                // overwritten.
                XmlSerializer serializer = new XmlSerializer(typeof(Document.ScriptDocument));
                string tempFile;
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    Document.ScriptDocument obj = (Document.ScriptDocument) serializer.Deserialize(fs);
                    tempFile = Path.Combine(Path.GetDirectoryName(file), Path.GetFileName(obj.Xoml.Name));
                    using (StreamWriter sw = new StreamWriter(tempFile))
                    {
                        sw.Write(obj.Xoml.Source);
                        sw.Flush();
                    }
                }
                if (File.Exists(tempFile))
                {
                    // Set only while the script fills the designer, so a cancelled or missing
                    // open leaves later edits marking the document modified.
                    loading = true;
                    // In batch mode the script runs, and the call blocks until it ends.
                    // Interactively it is loaded into the designer, and IsModified takes the
                    // loader's UpdateVersion flag, so the document opens modified only when that
                    // flag is set.
                    if (Quest.Toad.Util.Global.BatchMode)
                    {
                        RunInBatchMode(tempFile);
                    }
                    else
                    {
                        uiDesigner.LoadWorkflow(tempFile);
                        FileName = file;
                        IsModified = this.uiDesigner.Loader.UpdateVersion;
                    }
                    // File.Delete does not throw for a file that no longer exists, so this also
                    // holds after RunInBatchMode has already removed it.
                    File.Delete(tempFile);
                    StringBuilder message = new StringBuilder();
                    // The notice appears only when the document opened modified and the loader
                    // does not ask for a silent update, and never in batch mode. No clears
                    // IsModified and closes the form. Yes copies the opened file into the backup
                    // folder, creating the folder if needed and overwriting an earlier backup with
                    // the same name.
                    if (IsModified && !uiDesigner.Loader.SilentVersionUpdateNeeded)
                    {
                        message.Length = 0;
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "You opened a script that was created using a previous version of Automation."));
                        message.AppendLine();
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "CAUTION:  If you run or save this script, it will no longer be compatible with"));
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "previous versions of Automation, but a backup copy of your script will be saved"));
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "in the Automation\\bak folder of the Application data directory."));
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "See Help|About for the link."));
                        message.AppendLine();
                        message.AppendLine(Global.GetString(typeof(AutomationForm), "Do you want to continue?"));
                        if (!Global.BatchMode)
                        {
                            if (Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.ConfirmationButtons.YesNo, SystemIcons.Exclamation, "Automation", message.ToString()) == DialogResult.No)
                            {
                                IsModified = false;
                                Close();
                            }
                            else
                            {
                                Directory.CreateDirectory(AutomationSettings.Instance.BakFileDir);
                                string bakFile = AutomationSettings.Instance.BakFileDir + @"\" + Path.GetFileName(file);
                                File.Copy(file, bakFile, true);
                            }
                        }
                    }

                    // loading is cleared only on this path. Selecting the Properties tab puts the
                    // entry control in front after an open.
                    loading = false;
                    tabControl1.SelectedTab = tabProperties;
                }
            }
        }

        /// <summary>
        /// Printing uses the workflow view's own print document, so the design surface is what gets
        /// printed.
        /// </summary>
        public override PrintDocument GetPrintDocument()
        {
            return this.uiDesigner.View.PrintDocument;
        }
        #endregion

        #region Methods for Toolbars and Menus

        /// <summary>
        /// Static bridge for toolbar and menu code. It reads or sets the flag on the main form's
        /// active document only when that document is an AutomationForm. Otherwise the getter
        /// returns false and the setter does nothing.
        /// </summary>
        public static bool FileIsModified
        {
            get
            {
                AutomationForm doc = Global.MainForm.ActiveDocument as AutomationForm;
                return (doc != null && doc.IsModified);
            }
            set
            {
                AutomationForm doc = Global.MainForm.ActiveDocument as AutomationForm;
                if (doc != null)
                {
                    doc.IsModified = value;
                }
            }
        }

        /// <summary>
        /// Unlike the call inside designer_DesignerChanged, this one runs with the DesignerChanged
        /// handler still attached, so component changes the update reports go through that handler.
        /// </summary>
        public static void UpdateDefaultExceptionEmail()
        {
            AutomationForm currentAutomationForm = Global.MainForm.ActiveDocument as AutomationForm;
            if (currentAutomationForm != null)
            {
                currentAutomationForm.uiDesigner.UpdateDefaultErrorHandling();
            }
        }


        /// <summary>
        /// Opens the workflow page setup dialog for the designer view, and re-lays out the view
        /// only after OK.
        /// </summary>
        public override void DoPageSetup()
        {
            WorkflowPageSetupDialog dlg = new WorkflowPageSetupDialog
                                              (this.uiDesigner.View);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.uiDesigner.View.PerformLayout();
            }
        }

        /// <summary>
        /// Registers the script with the project manager under Automation Scripts. Only an unnamed
        /// script is saved here, through a dialog that starts in the project manager directory. Its
        /// filter is the one registered for this class, or FilterForSave when none is registered.
        /// Cancelling leaves FileName empty, so nothing is added. A named script is added under its
        /// current FileName with no dialog and no save.
        /// </summary>
        internal void Save()
        {
            String file = String.Empty;
            if (FileName == null || FileName.Length < 1)
            {
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Title = Global.GetString(typeof(AutomationForm), "Enter name of file to be added to Project Manager");
                saveFile.InitialDirectory = Quest.Toad.Settings.AnalystSettings.Instance.ProjectManagerDirectory;
                saveFile.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);

                if (saveFile.Filter == null || saveFile.Filter.Length == 0)
                {
                    saveFile.Filter = FilterForSave;
                }
                DialogResult dialogResult = saveFile.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    file = saveFile.FileName;
                }
                if (!String.IsNullOrEmpty(file))
                {
                    DoFileSave(file);
                }
            }
            if (!String.IsNullOrEmpty(FileName))
            {
                ProjectManager.ProjectManagerControl.Add(FileName, "Automation Scripts");
            }
        }

        /// <summary>
        /// Saves first, and stops if the user cancels the save dialog. The temporary workflow goes
        /// next to the script, named as the base name plus .xoml, the same name DoFileSave stores
        /// inside the script. The working directory moves to the script folder so relative paths in
        /// the workflow resolve there. The finally removes the temporary file as soon as Run
        /// returns, whether or not Run threw.
        /// </summary>
        internal void Test()
        {
            if (!SaveDocument())
                return;
            AutomationLogging.LogName = Path.GetFileNameWithoutExtension(FileName);
            // When the output panel is on, the log is cleared, switched to the Automation Logging
            // category, set to scroll with each row and brought to the front. A start entry is
            // written, and DoEvents lets the panel paint before the run begins.
            if (AutomationSettings.Instance.ShowOutputPanel)
            {
                messages.Clear();
                messages.SetOutputCategory("Automation Logging");
                messages.ScrollAfterEachRow = true;
                tabControl1.SelectedTab = tabLogging;
                AutomationLogging.LogMessage(null, 494, "Starting Automation Script");
                Application.DoEvents();
            }

            String tempFileName = Path.Combine(Path.GetDirectoryName(FileName), Path.GetFileNameWithoutExtension(FileName) + ".xoml");
            ToadFile.CurrentScriptPath = Path.GetDirectoryName(FileName); 
            Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
            try
            {
                this.uiDesigner.Loader.Save(tempFileName);
                // running is raised before Run, so CanClose and the cancel button already see a
                // running script; Engine_BuildStarted raises it again.
                this.running = true;
                engine.Run(tempFileName, new ToadWorkflowService());
                Application.DoEvents();
            }
            finally
            {
                if (File.Exists(tempFileName))
                    File.Delete(tempFileName);
            }
        }

        /// <summary>
        /// Saves first, then invokes the scheduling action found by name and expects the main
        /// form's active document to be its scheduling service. Nothing is scheduled if the action
        /// is absent, has an empty Guid, or the active document is not an ISchedulingService. The
        /// task runs the executable in the application directory in batch mode on the saved file.
        /// For "C:\s\daily.tas" the task is named "daily", with arguments -batch=true
        /// "C:\s\daily.tas". A created task's file is added to the project manager under Scheduled
        /// Tasks.
        /// </summary>
        internal void Schedule()
        {
            if (!SaveDocument())
                return;
            ActionManagement.ActionEntry action = ActionManagement.ActionManager.GetActionByName("JobManagementPlugin.ScheduleWindowsTask");
            if (action != null)
            {
                System.Guid itemGuid = action.Guid;
                if (itemGuid != System.Guid.Empty)
                {
                    action.Invoker.Invoke();
                    ISchedulingService serviceInterface = Global.MainForm.ActiveDocument as ISchedulingService;
                    if (serviceInterface != null)
                    {
                        serviceInterface.EnablePlatforms(EnabledPlatforms);
                        string programPath = Path.Combine(Global.ApplicationDirectory, "Toad.exe");
                        string arguments = string.Format(@"-batch=true ""{0}""", FileName);
                        IWindowsTask task = serviceInterface.CreateTask(Path.GetFileNameWithoutExtension(FileName), programPath, arguments, Global.ApplicationDirectory);
                        if (task != null)
                        {
                            ProjectManager.ProjectManagerControl.Add(task.FileName, "Scheduled Tasks");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Platforms offered to the scheduler, as flags. WindowsXp is always included.
        /// WindowsServer2003 is added with a bitwise OR when this is not the analysts app and the
        /// facility named Database:SqlServer/Provider:SqlServer exists and is loaded.
        /// </summary>
        static Platform EnabledPlatforms
        {
            get
            {
                Platform platform = Platform.WindowsXp;
                if (!Map.MapValidation.IsAnalystsApp())
                {
                    Facility f = FacilityFactory.GetFacility("Database:SqlServer/Provider:SqlServer");
                    if ((f != null) && f.Loaded)
                    {
                        platform |= Platform.WindowsServer2003;
                    }
                }
                return platform;
            }
        }

        /// <summary>
        /// Runs Save on the active automation document, through Invoke when called off the UI
        /// thread, so its dialog and designer are used on their own thread.
        /// </summary>
        public static void AddAutomationScriptToProjectManager()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                if (automationEditor.InvokeRequired)
                {
                    automationEditor.Invoke(new SimpleDelegate(automationEditor.Save));
                }
                else
                {
                    automationEditor.Save();
                }
            }
        }

        /// <summary>
        /// Returns null when the active document is not an AutomationForm.
        /// </summary>
        public static DefaultDescriptionActivity GetDefaultDescriptionActivity()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                return automationEditor.uiDesigner.GetDefaultDescriptionActivity();
            }
            return null;
        }

        /// <summary>
        /// Unlike the Test and Schedule wrappers, this calls SaveDocument directly; SaveDocument
        /// marshals to the UI thread by itself, and its result is dropped here.
        /// </summary>
        public static void SaveAutomationScript()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                automationEditor.SaveDocument();
            }
        }

        /// <summary>
        /// Starts Test on the active automation document, marshalled to that document's UI thread
        /// when needed.
        /// </summary>
        public static void TestAutomationScript()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                if (automationEditor.InvokeRequired)
                {
                    automationEditor.Invoke(new SimpleDelegate(automationEditor.Test));
                }
                else
                {
                    automationEditor.Test();
                }
            }
        }

        /// <summary>
        /// Starts Schedule on the active automation document, marshalled to that document's UI
        /// thread when needed.
        /// </summary>
        public static void ScheduleAutomationScript()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                if (automationEditor.InvokeRequired)
                {
                    automationEditor.Invoke(new SimpleDelegate(automationEditor.Schedule));
                }
                else
                {
                    automationEditor.Schedule();
                }
            }
        }

        /// <summary>
        /// Points the active document's property grid at the given activity, then repaints the
        /// properties window and refreshes the grid so the new values show.
        /// </summary>
        public static void RefreshPropertyGrid(Activity activity)
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                automationEditor.PropertyGrid.SelectedObject = activity;
                automationEditor.propertiesWindow.Refresh();
                automationEditor.PropertyGrid.Refresh();
            }
        }

        /// <summary>
        /// Forwards validation of the selected activity to the active document's designer; does
        /// nothing when no automation document is active.
        /// </summary>
        public static void ValidateCurrentActivity()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                automationEditor.uiDesigner.ValidateCurrentActivity();
            }
        }

        /// <summary>
        /// Forwards the designer flag of the active automation document. With none active, the
        /// getter returns false and the setter does nothing.
        /// </summary>
        public static bool AddedActivityFromToolBox
        {
            get
            {
                AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
                return (automationEditor != null && automationEditor.uiDesigner.AddedActivityFromToolBox);
            }
            set
            {
                AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
                if (automationEditor != null)
                {
                    automationEditor.uiDesigner.AddedActivityFromToolBox = value;
                }
            }
        }

        /// <summary>
        /// Reports a property change through the active designer's change service, as if it had
        /// been made in the designer itself.
        /// </summary>
        public static void SignalPropertyChange(object component, MemberDescriptor member, object oldValue, object newValue)
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                automationEditor.uiDesigner.ChangeService.OnComponentChanged(component, member, oldValue, newValue);
            }
        }

        /// <summary>
        /// Index 0 is the Properties tab, the first page added in InitializeComponent; it holds the
        /// entry control.
        /// </summary>
        public static void FocusEntryControl()
        {
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                automationEditor.tabControl1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the Properties and Activity pages, indexes 0 and 1 in InitializeComponent's
        /// order. Returns an empty list when no automation document is active.
        /// </summary>
        public static List<Control> CurrentActivityControls()
        {
            List<Control> controls = new List<Control>();
            AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
            if (automationEditor != null)
            {
                controls.Add(automationEditor.tabControl1.TabPages[0]);
                controls.Add(automationEditor.tabControl1.TabPages[1]);
            }
            return controls;
        }

        /// <summary>
        /// Write-only. Hands the list to the active designer's PriorSelectedActs, and is ignored
        /// when no automation document is active.
        /// </summary>
        public static ArrayList PiorSelectedActivity
        {
            set
            {
                AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
                if (automationEditor != null)
                {
                    automationEditor.uiDesigner.PriorSelectedActs = value;
                }
            }
        }

        /// <summary>
        /// The designer host of the active automation document. It is null when none is active or
        /// the designer offers no host service.
        /// </summary>
        public static IDesignerHost Host
        {
            get
            {
                AutomationForm automationEditor = Global.MainForm.ActiveDocument as AutomationForm;
                if (automationEditor != null)
                {
                    return (IDesignerHost)automationEditor.uiDesigner.GetService(typeof(IDesignerHost));
                }
                else
                    return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Comes from the toolbox, which Load creates, so it can only be read once the form has
        /// loaded.
        /// </summary>
        public ImageList ActivityImages
        {
            get { return toolbox.ActivityImages; }
        }

        /// <summary>
        /// The setter swaps only this field; the designer keeps the grid it was given in Load.
        /// </summary>
        public Workflow.UI.ToadPropertyGrid PropertyGrid
        {
            get { return designerPropertyGrid; }
            set { designerPropertyGrid = value; }
        }

        /// <summary>
        /// Background processes are stopped before the engine is cancelled. running is not touched
        /// here; the engine's Complete or BuildFailed handler clears it.
        /// </summary>
        public void CancelAutomationScript()
        {
            // Make sure we clean up any background processes.
            BackgroundProcessControl.StopAll();
            engine.Cancel();
        }

        /// <summary>
        /// Update callback for the cancel command: the item is enabled exactly while running is
        /// true.
        /// </summary>
        public void CancelRunningScriptUpdate(BarItem item)
        {
            item.Enabled = this.running;
        }

        /// <summary>
        /// Prefers the installed video under the Help folder of the application directory, and
        /// falls back to resolving the web link.
        /// </summary>
        public void OpenToadAutomationTutorial()
        {
            OpenTutorial("toad://analystautomationtutorial/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Toad_Automation.avi");
        }

        /// <summary>
        /// Uses the local file when it exists, otherwise the link resolved by ToadResolver. An
        /// empty result shows the failure message without starting anything. The path is started
        /// through ProcessStartInfo. If starting throws, the failure is reported through
        /// DisplayMessage with the exception and also shown in a confirmation form.
        /// </summary>
        public static void OpenTutorial(string webpath, string filepath)
        {
            string resolvedPath = string.Empty;
            // use local file or installed file
            if (File.Exists(filepath))
            {
                resolvedPath = filepath;
            }
            else
            {
                // resolve either local or web copy
                resolvedPath = WebBrowser.ToadResolver.ResolveLink(webpath);
            }

            string failureMessage = Global.GetString(typeof(AutomationForm), "The Tutorial is not available because Internet access or a local copy of the file is not available. Please make sure you have Internet access and try again.");
            if (!string.IsNullOrEmpty(resolvedPath))
            {
                System.Diagnostics.ProcessStartInfo newProcess = new System.Diagnostics.ProcessStartInfo(resolvedPath);
                newProcess.CreateNoWindow = true;

                try
                {
                    System.Diagnostics.Process.Start(newProcess);
                }
                catch (Exception ex)
                {
                    Quest.Toad.Util.Global.DisplayMessage(failureMessage, ex);
                    ConfirmationForm.Show(failureMessage);
                }
            }
            else
            {
                ConfirmationForm.Show(failureMessage);
            }
        }

        // Execute in batch mode. 
        public void DoExecute(string fileName)
        {

            // Unpacks the script the same way DoFileOpen does, writing the stored XOML beside it
            // under the file-name part of Xoml.Name. It runs the script without the designer and
            // without the batch wait. FileName is set and IsModified cleared before the run. The
            // temporary file is deleted as soon as Run returns, whether or not Run threw. If the
            // unpacked file cannot be found afterwards, nothing runs.
            AutomationLogging.LogName = Path.GetFileNameWithoutExtension(fileName);
            XmlSerializer serializer = new XmlSerializer(typeof(Document.ScriptDocument));
            string tempFile;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                Document.ScriptDocument obj = (Document.ScriptDocument)serializer.Deserialize(fs);
                tempFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(obj.Xoml.Name));
                using (StreamWriter sw = new StreamWriter(tempFile))
                {
                    sw.Write(obj.Xoml.Source);
                    sw.Flush();
                }
            }
            if (File.Exists(tempFile))
            {
                this.FileName = fileName;
                IsModified = false;
                try
                {
                    engine.Run(tempFile, new ToadWorkflowService());
                    Application.DoEvents();
                }
                finally
                {
                    File.Delete(tempFile);
                }
            }
        }

        #endregion


        /// <summary>
        /// Receives arguments from other modules and turns them into script activities. Tour
        /// argument types go to their own setup methods. The send-to arguments for data export,
        /// reports, cleansing and visualization are handled inline below, and only after unsaved
        /// edits are resolved. Any other value goes straight to the final call that selects the
        /// default description and its control.
        /// </summary>
        public object ContextData
        {
            set
            {
                Automation.AutomationTours.ExportDataAndEmailTour.ExportDataAndEmailTourEventArgs exportDataArgs = value as Automation.AutomationTours.ExportDataAndEmailTour.ExportDataAndEmailTourEventArgs;
                if (exportDataArgs != null)
                {
                    SetupExportDataAndEmailTour(exportDataArgs);
                    return;
                }
                Automation.AutomationTours.ImportWizardTour.ImportWizardTourEventArgs importWizardArgs = value as Automation.AutomationTours.ImportWizardTour.ImportWizardTourEventArgs;
                if (importWizardArgs != null)
                {
                    SetupImportWizardTour(importWizardArgs);
                }

                Automation.AutomationTours.ExceptionReportingTour.ExceptionReportingTourEventArgs exceptionReportingArgs = value as Automation.AutomationTours.ExceptionReportingTour.ExceptionReportingTourEventArgs;
                if (exceptionReportingArgs != null)
                {
                    SetupExceptionReportingTour(exceptionReportingArgs);
                    return;
                }

                Automation.AutomationTours.LoopDatasetTour.LoopDatasetTourEventArgs loopDatasetArgs = value as Automation.AutomationTours.LoopDatasetTour.LoopDatasetTourEventArgs;
                if (loopDatasetArgs != null)
                {
                    SetupLoopDatasetTour(loopDatasetArgs);
                    return;
                }
                Automation.AutomationTours.ExecuteScriptTour.ExecuteScriptTourEventArgs executeScriptArgs = value as Automation.AutomationTours.ExecuteScriptTour.ExecuteScriptTourEventArgs;
                if (executeScriptArgs != null)
                {
                    SetupExecuteScriptTour(executeScriptArgs);
                    return;
                }

                ExcelSendToAutomationEventArgs sendExcelDataArgs = value as ExcelSendToAutomationEventArgs;
                ToadReportSendToAutomationEventArgs sendReportArgs = value as ToadReportSendToAutomationEventArgs;
                CleansingSendToAutomationEventArgs sendCleansingArgs = value as CleansingSendToAutomationEventArgs;
                VisualizationSendToAutomationEventArgs sendVisualizationArgs = value as VisualizationSendToAutomationEventArgs;
                bool sendToExcel = (sendExcelDataArgs != null);
                bool sendToToadReport = (sendReportArgs != null);
                bool sendToCleansing = (sendCleansingArgs != null);
                bool sendToVisualization = (sendVisualizationArgs != null);

                // A Cancel at the unsaved-changes prompt skips building any activity but still
                // reaches the final selection call.
                if (sendToExcel || sendToToadReport || sendToCleansing || sendToVisualization)
                {
                    if (CheckForChanges())
                    {
                        // Retrieve the descriptions from the selected mediator
                        ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
                        ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
                        IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

                        IIdentifierCreationService service = (System.Workflow.ComponentModel.Design.IIdentifierCreationService)uiDesigner.GetService(typeof(IIdentifierCreationService));
                        List<Activity> newActivities = new List<Activity>();

                        // The data export and export to Toad report have the connection within the Select.....
                        ConnectMediator mediator = null;

                        // Export, report and cleansing arguments carry a connection mediator.
                        // Visualization arguments do not, so for a visualization alone the
                        // mediator stays null.
                        if (sendToExcel)
                        {
                            mediator = sendExcelDataArgs.ConnectMediator;
                        }

                        if (sendToToadReport)
                        {
                            mediator = sendReportArgs.ConnectMediator;
                        }

                        if (sendToCleansing)
                        {
                            mediator = sendCleansingArgs.ConnectMediator;
                        }

                        // The connection description is set only when the mediator is found in the
                        // connection hierarchy; otherwise the connection activity has none.
                        Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
                        // Create an activity to connect to the database selected....
                        DatabaseConnectionActivity connection = new DatabaseConnectionActivity();
                        if (groupNode != null)
                        {
                            connection.Connection = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
                        }

                        // Each data activity built below shares the same connection activity and
                        // copies its description.
                        Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity selectToExcel = null;
                        Quest.Toad.Workflow.Activities.Database.ToadReportActivity selectToToadReport = null;
                        Quest.Toad.Workflow.Activities.Database.DataCleansingActivity cleansing = null;
                        Quest.Toad.Workflow.Activities.DataVisualizationActivity visualization = null;
                        if (sendToExcel)
                        {
                            selectToExcel = new Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity();
                            selectToExcel.Connection = connection;
                            selectToExcel.ConnectionDescription = connection.Connection;
                            selectToExcel.SqlScript = sendExcelDataArgs.QueryFileName;
                            selectToExcel.ExcelFileName = CreateExcelFileName(sendExcelDataArgs.ExcelFileName);
                        }

                        // an exported dataset as result after executing the activities, will be used as input for creating a Toad Report.....
                        if (sendToToadReport)
                        {
                            selectToToadReport = new Quest.Toad.Workflow.Activities.Database.ToadReportActivity();
                            selectToToadReport.Connection = connection;
                            selectToToadReport.ConnectionDescription = connection.Connection;
                            FileDescriptionXml fdesc = new FileDescriptionXml();
                            fdesc.FileName = sendReportArgs.ToadReportFileName;
                            selectToToadReport.ReportFileNames.Add(fdesc);
                            selectToToadReport.ResultFileName = sendReportArgs.ResultFileName;
                        }

                        // Create cleansing data activity
                        if (sendToCleansing)
                        {
                            cleansing = new Quest.Toad.Workflow.Activities.Database.DataCleansingActivity();
                            cleansing.Connection = connection;
                            cleansing.ConnectionDescription = connection.Connection;
                            cleansing.DataCleansingFileName = sendCleansingArgs.CleansingReportFileName;
                            if (!string.IsNullOrEmpty(cleansing.ResultFileName))
                            {
                                cleansing.ResultFileName = cleansing.ResultFileName;
                            }
                            else
                            {
                                // With no result name already on the activity, the cleansing
                                // output defaults to DataCleansingOut.csv in the cleansing
                                // report's folder. "C:\c\rules.xml" gives
                                // "C:\c\DataCleansingOut.csv".
                                cleansing.ResultFileName = Path.Combine(Path.GetDirectoryName(sendCleansingArgs.CleansingReportFileName), "DataCleansingOut.csv");
                            }
                        }

                        // Create data visualization activity...
                        if (sendToVisualization)
                        {
                            visualization = new Quest.Toad.Workflow.Activities.DataVisualizationActivity();
                            visualization.VisualizationDocument = sendVisualizationArgs.FileName;
                            // The result path is the visualization document's path with its
                            // extension changed to pdf: "C:\v\sales.viz" becomes "C:\v\sales.pdf".
                            visualization.ResultFileName = Path.ChangeExtension(sendVisualizationArgs.FileName, "pdf");
                        }

                        // Create an email activity......to email the result....
                        AutomationSettings settings = AutomationSettings.Instance;
                        Quest.Toad.Workflow.Activities.FileDescription attachment = new Quest.Toad.Workflow.Activities.FileDescription();
                        SendEmailActivity email = new SendEmailActivity();

                        // The email activity is always added, but its addresses, server and
                        // credentials come from settings only when IncludeEmail is on. The
                        // attachment is the last result set in the order export, report,
                        // cleansing. It is attached only when a file name was set.
                        if (settings.IncludeEmail)
                        {
                            // Create a email activity with the default settings in desktop...
                            email.To = settings.DefaultTo;
                            email.From = settings.DefaultFrom;
                            email.SmtpPort = settings.SmtpPort;
                            email.SmtpServer = settings.SmtpServer;
                            email.Authentication.AuthenticationMethod = settings.AuthenticationMethod;
                            email.Authentication.IsNewInstance = false;
                            email.Authentication.UserName = settings.UserName;
                            email.Authentication.Password = settings.Password;

                            if (sendToExcel)
                            {
                                attachment.FileName = selectToExcel.ExcelFileName;
                            }
                            if (sendToToadReport)
                            {
                                attachment.FileName = selectToToadReport.ResultFileName;
                            }
                            if (sendToCleansing && cleansing.ResultFileName.Length > 0)
                            {
                                attachment.FileName = cleansing.ResultFileName;
                            }
                            if (attachment.FileName != null)
                            {
                                email.Attachments.Add(attachment);
                            }
                        }

                        // The connection activity is listed here so EnsureUniqueIdentifiers names
                        // it together with the others. It is not added to the workflow's activity
                        // list below; the data activities reach it through their Connection
                        // property.
                        newActivities.Add(connection);

                        if (sendToExcel)
                        {
                            newActivities.Add(selectToExcel);
                        }

                        if (sendToToadReport)
                        {
                            newActivities.Add(selectToToadReport);
                        }
                        if (sendToCleansing)
                        {
                            newActivities.Add(cleansing);
                        }
                        if (sendToVisualization)
                        {
                            newActivities.Add(visualization);
                        }

                        newActivities.Add(email);
                        // Unique names are assigned against the existing workflow before anything
                        // is added, so the new activities cannot clash with ones already in the
                        // script.
                        service.EnsureUniqueIdentifiers(generatedWorkflow, newActivities);

                        //add Excel export and email

                        if (sendToExcel)
                        {
                            generatedWorkflow.Activities.Add(selectToExcel);
                        }

                        if (sendToToadReport)
                        {
                            generatedWorkflow.Activities.Add(selectToToadReport);
                        }

                        if (sendToCleansing)
                        {
                            generatedWorkflow.Activities.Add(cleansing);
                        }

                        if (sendToVisualization)
                        {
                            generatedWorkflow.Activities.Add(visualization);
                        }

                        generatedWorkflow.Activities.Add(email);
                        // Each new activity is also added to the designer host's container, which
                        // sites it on the design surface. The email is sited first and the data
                        // activities after it.
                        host.RootComponent.Site.Container.Add(email);

                        if (sendToExcel)
                        {
                            host.RootComponent.Site.Container.Add(selectToExcel);
                        }

                        if (sendToToadReport)
                        {
                            host.RootComponent.Site.Container.Add(selectToToadReport);
                        }

                        if (sendToCleansing)
                        {
                            host.RootComponent.Site.Container.Add(cleansing);
                        }

                        if (sendToVisualization)
                        {
                            host.RootComponent.Site.Container.Add(visualization);
                        }
                    }
                }
                uiDesigner.SelectDefaultDescriptionAndUserControl();
            }
        }

        /// <summary>
        /// Builds an export activity from the tour's SQL and file options, plus an email whose
        /// attachments are the export's Items. Both are appended to the root workflow. Then every
        /// root activity is sited, and AddToSurface sites all nested ones. Root activities already
        /// in the script are passed to the container again as well.
        /// </summary>
        private void SetupExportDataAndEmailTour(Automation.AutomationTours.ExportDataAndEmailTour.ExportDataAndEmailTourEventArgs args)
        {
            // Retrieve the descriptions from the selected mediator
            ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
            ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
            IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

            ConnectMediator mediator = args.Mediator;
            Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
            // Create an activity to connect to the database selected....
            DatabaseConnectionActivity connection = new DatabaseConnectionActivity();
            if (groupNode != null)
            {
                connection.Connection = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
            }

            Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity selectToExcel = SetupSelectToExcelActivity(args.SelectDataActivityEventArgs, args.ExcelExportInstanceOptions, connection);
            SendEmailActivity email = SetupSendEmailActivity(null, args.EmailActivityEventArgs, selectToExcel.Items);

            //add Excel export and email
            generatedWorkflow.Activities.Add(selectToExcel);
            generatedWorkflow.Activities.Add(email);
            foreach (Activity activity in generatedWorkflow.Activities)
            {
                host.RootComponent.Site.Container.Add(activity);
                if (activity is CompositeActivity)
                {
                    AddToSurface(activity as CompositeActivity, host);
                }
            }
            uiDesigner.SelectDefaultDescriptionAndUserControl();
            ActionManagement.ActionInvoker.AppendLogEntry("AutomationWizard.ExportDataTour", null);
        }

        /// <summary>
        /// Uses only a connection description, not a connection activity. The import template's XML
        /// is read now and stored in the activity next to its path, so a template file that does
        /// not exist throws here.
        /// </summary>
        private void SetupImportWizardTour(Automation.AutomationTours.ImportWizardTour.ImportWizardTourEventArgs args)
        {
            // Retrieve the descriptions from the selected mediator
            ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
            ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
            IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

            ConnectMediator mediator = args.Mediator;
            Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
            // Create an activity to connect to the database selected....
            Quest.Toad.Workflow.Activities.Database.ConnectionDescription connectionDesc = null;
            if (groupNode != null)
            {
                connectionDesc = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
            }

            Quest.Toad.Workflow.Activities.Database.ImportWizardActivity importWizardActivity = new Quest.Toad.Workflow.Activities.Database.ImportWizardActivity();
            importWizardActivity.Name = "Import_Activity";
            importWizardActivity.ConnectionDescription = connectionDesc;
            importWizardActivity.ImportTemplate = args.ImportFileName;
            importWizardActivity.ImportTemplateXml = System.IO.File.ReadAllText(args.ImportFileName);

            generatedWorkflow.Activities.Add(importWizardActivity);
            foreach (Activity activity in generatedWorkflow.Activities)
            {
                host.RootComponent.Site.Container.Add(activity);
                if (activity is CompositeActivity)
                {
                    AddToSurface(activity as CompositeActivity, host);
                }
            }
            uiDesigner.SelectDefaultDescriptionAndUserControl();
            ActionManagement.ActionInvoker.AppendLogEntry("AutomationWizard.ImportWizardTour", null);
        }

        /// <summary>
        /// Builds a select-data step followed by an if/else on a row-count variable. The left
        /// branch is taken when the count differs from the expected rows and gets the email. The
        /// right branch covers an equal count and gets a log activity as a placeholder. With
        /// variable RowCount and 0 expected rows, the conditions are "RowCount &lt;&gt; 0" and
        /// "RowCount = 0".
        /// </summary>
        private void SetupExceptionReportingTour(Automation.AutomationTours.ExceptionReportingTour.ExceptionReportingTourEventArgs args)
        {
            // Retrieve the descriptions from the selected mediator
            ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
            ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
            IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

            ConnectMediator mediator = args.Mediator;
            Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
            // Create an activity to connect to the database selected....
            DatabaseConnectionActivity connection = new DatabaseConnectionActivity();
            if (groupNode != null)
            {
                connection.Connection = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
            }

            Quest.Toad.Workflow.Activities.Database.SelectDataActivity selectData = SetupSelectDataActivity(args.InputSqlStatementEventArgs, connection);
            VariableIfElseBranchActivity leftBranch;
            VariableIfElseBranchActivity rightBranch;
            VariableIfElseActivity ifElse = SetupIfElseActivity(args.ExpectedRows, args.RowCountVariableName, connection, out leftBranch, out rightBranch);
            SetupSendEmailActivity(leftBranch, args.EmailActivityEventArgs, null);
            LogActivity log = new LogActivity();
            log.Name = "AdditionalActivity";
            log.Message = Global.GetString(typeof(AutomationForm), "Place any additional activities here.");
            rightBranch.Activities.Add(log);
            generatedWorkflow.Activities.Add(selectData);
            generatedWorkflow.Activities.Add(ifElse);
            foreach (Activity activity in generatedWorkflow.Activities)
            {
                host.RootComponent.Site.Container.Add(activity);
                if (activity is CompositeActivity)
                {
                    AddToSurface(activity as CompositeActivity, host);
                }
            }
            uiDesigner.SelectDefaultDescriptionAndUserControl();
            ActionManagement.ActionInvoker.AppendLogEntry("AutomationWizard.ExceptionReportingTour", null);
        }

        /// <summary>
        /// Nests the export inside a single branch named Loop_row_1 of a dataset loop. Only the
        /// loop is added at the root; AddToSurface then sites the branch and the export inside it.
        /// </summary>
        private void SetupLoopDatasetTour(Automation.AutomationTours.LoopDatasetTour.LoopDatasetTourEventArgs args)
        {
            // Retrieve the descriptions from the selected mediator
            ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
            ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
            IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

            ConnectMediator mediator = args.Mediator;
            Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
            // Create an activity to connect to the database selected....
            DatabaseConnectionActivity connection = new DatabaseConnectionActivity();
            if (groupNode != null)
            {
                connection.Connection = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
            }

            VariableLoopDatasetActivity loopDatasetActivity = SetupLoopDatasetActivity(args.InputDatasetSql, connection);
            Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity selectToExcel = SetupSelectToExcelActivity(args.InputLoopingSql, args.ExcelOptions, connection);
            VariableLoopDatasetBranchActivity loopBranch = new VariableLoopDatasetBranchActivity("Loop_row_1");
            loopBranch.Activities.Add(selectToExcel);
            loopDatasetActivity.Activities.Add(loopBranch);
            generatedWorkflow.Activities.Add(loopDatasetActivity);

            foreach (Activity activity in generatedWorkflow.Activities)
            {
                host.RootComponent.Site.Container.Add(activity);
                if (activity is CompositeActivity)
                {
                    AddToSurface(activity as CompositeActivity, host);
                }
            }
            uiDesigner.SelectDefaultDescriptionAndUserControl();
            ActionManagement.ActionInvoker.AppendLogEntry("AutomationWizard.LoopDatasetTour", null);
        }

        /// <summary>
        /// A select-data step whose destination type, database, table and dataset names, snapshot
        /// and truncation flags and target connection come straight from the tour arguments.
        /// </summary>
        private void SetupExecuteScriptTour(Automation.AutomationTours.ExecuteScriptTour.ExecuteScriptTourEventArgs args)
        {
            // Retrieve the descriptions from the selected mediator
            ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)uiDesigner.View.RootDesigner;
            ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
            IDesignerHost host = (IDesignerHost)this.uiDesigner.GetService(typeof(IDesignerHost));

            ConnectMediator mediator = args.Mediator;
            Grouping.Node groupNode = Global.ConnHierarchy.Find(mediator);
            // Create an activity to connect to the database selected....
            DatabaseConnectionActivity connection = new DatabaseConnectionActivity();
            if (groupNode != null)
            {
                connection.Connection = new Quest.Toad.Workflow.Activities.Database.ConnectionDescription(groupNode.GroupPathFull, mediator.DescriptionLong, Db.Provider.ConnectionTrl(mediator));
            }

            Quest.Toad.Workflow.Activities.Database.SelectDataActivity selectData = SetupSelectDataActivity(args.InputDatasetSql, connection);
            selectData.SaveDestinationType = args.StorageType;
            selectData.DatabaseName = args.DatabaseName;
            selectData.TableName = args.TableName;
            selectData.IsSnapshot = args.IsSnapshot;
            selectData.TruncateTable = args.TruncateTable;
            selectData.DatasetName = args.DatasetName;
            selectData.TruncateDataset = args.TruncateDataset;
            selectData.ConnectionDescriptionTS = args.ConnectionDescriptionTS;
            generatedWorkflow.Activities.Add(selectData);
            foreach (Activity activity in generatedWorkflow.Activities)
            {
                host.RootComponent.Site.Container.Add(activity);
                if (activity is CompositeActivity)
                {
                    AddToSurface(activity as CompositeActivity, host);
                }
            }
            uiDesigner.SelectDefaultDescriptionAndUserControl();
            ActionManagement.ActionInvoker.AppendLogEntry("AutomationWizard.ExecuteScriptTour", null);
        }

        /// <summary>
        /// Depth-first: each child is sited before its own children, down any number of nested
        /// composite activities.
        /// </summary>
        private void AddToSurface(CompositeActivity activity, IDesignerHost host)
        {
            foreach (Activity childActivity in activity.Activities)
            {
                host.RootComponent.Site.Container.Add(childActivity);
                if (childActivity is CompositeActivity)
                {
                    AddToSurface(childActivity as CompositeActivity, host);
                }
            }
        }

        /// <summary>
        /// ConnectDesc is the connection activity's description, which is null when the mediator
        /// was not found in the connection hierarchy.
        /// </summary>
        private VariableLoopDatasetActivity SetupLoopDatasetActivity(Automation.AutomationTours.CommonEventArgs.InputSqlStatementEventArgs inputArgs, DatabaseConnectionActivity dbConnectActivity)
        {

            return new VariableLoopDatasetActivity()
                       {
                           Sql = inputArgs.SqlStatement,
                           DataTable = inputArgs.DatasetVariable,
                           Name = "Loop_data_1",
                           ConnectDesc = dbConnectActivity.Connection
                       };
        }

        /// <summary>
        /// Uses fixed names If_1, Left_Branch and Right_Branch. The branch conditions are
        /// complementary text expressions built from the variable name and expected count, so
        /// exactly one of them holds for any count.
        /// </summary>
        private VariableIfElseActivity SetupIfElseActivity(int expectedRows, string variableName, DatabaseConnectionActivity dbConnectActivity, out VariableIfElseBranchActivity leftBranch, out VariableIfElseBranchActivity rightBranch)
        {
            VariableIfElseActivity variableIfElse = new VariableIfElseActivity();
            variableIfElse.Name = "If_1";

            leftBranch = new VariableIfElseBranchActivity();
            leftBranch.Name = "Left_Branch";
            leftBranch.Condition = String.Format("{0} <> {1}", variableName, expectedRows);

            rightBranch = new VariableIfElseBranchActivity();
            rightBranch.Name = "Right_Branch";
            rightBranch.Condition = String.Format("{0} = {1}", variableName, expectedRows);

            variableIfElse.Activities.Add(leftBranch);
            variableIfElse.Activities.Add(rightBranch);

            return variableIfElse;
        }

        /// <summary>
        /// With LinkFile, SqlScript holds the SQL file path; otherwise it holds the statement text.
        /// FileType is chosen from the exact, case-sensitive extension of the target file: .xlsx,
        /// .csv and .html map to their types. "REPORT.XLSX" or a .xls file leaves FileType as the
        /// activity already had it.
        /// </summary>
        private Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity SetupSelectToExcelActivity(Automation.AutomationTours.CommonEventArgs.InputSqlStatementEventArgs dataArgs, Quest.Toad.ImportExport.ExcelExportInstanceOptions excelArgs, DatabaseConnectionActivity dbConnectActivity)
        {
            Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity selectToExcel = new Quest.Toad.Workflow.Activities.Database.SelectToExcelActivity();
            selectToExcel.Name = "File_Export_1";
            selectToExcel.Connection = dbConnectActivity;
            selectToExcel.ConnectionDescription = dbConnectActivity.Connection;

            if (dataArgs.LinkFile)
            {
                selectToExcel.LinkFile = true;
                selectToExcel.SqlScript = dataArgs.SqlFile;
            }
            else
            {
                selectToExcel.LinkFile = false;
                selectToExcel.SqlScript = dataArgs.SqlStatement;
            }

            selectToExcel.ExportInstanceOptions = excelArgs;
            selectToExcel.ExcelFileName = excelArgs.FileFullName;
            selectToExcel.Overwrite = excelArgs.FileOverwrite;
            selectToExcel.Suffix = excelArgs.FileSuffix;
            string extension = Path.GetExtension(excelArgs.FileFullName);

            switch (extension)
            {
                case ".xlsx":
                    selectToExcel.FileType = FileTypes.ExcelFile;
                    break;
                case ".csv":
                    selectToExcel.FileType = FileTypes.CommaSeperatedValues;
                    break;
                case ".html":
                    selectToExcel.FileType = FileTypes.HtmlTable;
                    break;
            }
            return selectToExcel;
        }

        /// <summary>
        /// Same LinkFile rule as the export: SqlScript holds the path when linked and the statement
        /// text otherwise. The step is named Execute_Data_1.
        /// </summary>
        private Quest.Toad.Workflow.Activities.Database.SelectDataActivity SetupSelectDataActivity(Automation.AutomationTours.CommonEventArgs.InputSqlStatementEventArgs args, DatabaseConnectionActivity dbConnectActivity)
        {
            Quest.Toad.Workflow.Activities.Database.SelectDataActivity selectData = new Quest.Toad.Workflow.Activities.Database.SelectDataActivity();
            selectData.Name = "Execute_Data_1";
            selectData.Connection = dbConnectActivity;
            selectData.ConnectionDescription = dbConnectActivity.Connection;

            if (args.LinkFile)
            {
                selectData.LinkFile = true;
                selectData.SqlScript = args.SqlFile;
            }
            else
            {
                selectData.LinkFile = false;
                selectData.SqlScript = args.SqlStatement;
            }
            return selectData;
        }

        /// <summary>
        /// A null body, Cc or subject becomes an empty string. Only AutomaticWithSSLOnConnect and
        /// None are copied from the arguments; any other method leaves the email's own setting.
        /// Given reports are appended to the attachments, creating the list if needed. A non-null
        /// parent receives the email as a child. The email is returned either way, so callers
        /// without a parent add it themselves.
        /// </summary>
        private SendEmailActivity SetupSendEmailActivity(System.Workflow.ComponentModel.CompositeActivity parent, Automation.AutomationTours.CommonEventArgs.EmailActivityEventArgs args, List<FileDescription> reports)
        {
            // Create an email activity......to email the result....
            SendEmailActivity email = new SendEmailActivity();
            email.Name = "Send_Email_1";
            email.To = args.To;
            email.From = args.From;
            email.SmtpPort = args.SmtpPort;
            email.SmtpServer = args.SmtpServer;
            email.Body = args.Body != null ? args.Body : String.Empty;
            email.Cc = args.Cc != null ? args.Cc : String.Empty;
            email.Subject = args.Subject != null ? args.Subject : String.Empty;
            switch (args.Authentication.AuthenticationMethod)
            {
                case Quest.Toad.Workflow.Activities.AuthenticationMethod.AutomaticWithSSLOnConnect:
                    email.Authentication.AuthenticationMethod = Workflow.Activities.AuthenticationMethod.AutomaticWithSSLOnConnect;
                    break;
                case Quest.Toad.Workflow.Activities.AuthenticationMethod.None:
                    email.Authentication.AuthenticationMethod = Workflow.Activities.AuthenticationMethod.None;
                    break;
            }
            
            email.Authentication.IsNewInstance = false;
            email.Authentication.UserName = args.Authentication.UserName;
            email.Authentication.Password = args.Authentication.Password;
            if (reports != null && reports.Count > 0)
            {
                if (email.Attachments == null)
                {
                    email.Attachments = new List<FileDescription>();
                }
                foreach (FileDescription xmlDesc in reports)
                {
                    email.Attachments.Add(xmlDesc);
                }
            }
            if (parent != null)
            {
                parent.Activities.Add(email);
            }
            return email;
        }


        /// <summary>
        /// Does nothing unless the project file exists. Otherwise it opens a new automation
        /// document and appends a data compare step plus an email, giving both unique names first,
        /// then sites both and selects the compare step. The project path is stored as a relative
        /// path, and the summary goes beside it: "Compare\orders.dcp" gives
        /// "Compare\orders_CompareSummary.pdf".
        /// </summary>
        public static void SetupDataCompareScript(string projectFileName)
        {
            if (!string.IsNullOrEmpty(projectFileName) && File.Exists(projectFileName))
            {
                AutomationForm login = (AutomationForm)DocumentForm.CreateDocument(typeof(AutomationForm), (Db.IConnection)Global.CurrentConnection);
                ToadAutomationScriptDesigner root = (ToadAutomationScriptDesigner)login.uiDesigner.View.RootDesigner;
                List<Activity> newActivities = new List<Activity>();

                Quest.Toad.Workflow.Activities.DataCompareActivity dataCompare = new Quest.Toad.Workflow.Activities.DataCompareActivity();
                dataCompare.ProjectFileName = ToadFile.GenerateRelativePath(projectFileName);
                dataCompare.ResultFileName = Path.Combine(Path.GetDirectoryName(dataCompare.ProjectFileName), Path.GetFileNameWithoutExtension(dataCompare.ProjectFileName) + "_CompareSummary.pdf");
                newActivities.Add(dataCompare);

                AutomationSettings settings = AutomationSettings.Instance;
                Quest.Toad.Workflow.Activities.SendEmailActivity email = new SendEmailActivity();

                // Settings fill the email only when IncludeEmail is on, but the email is added
                // either way. Attachments are taken from the compare step's Items as they stand at
                // this point.
                if (settings.IncludeEmail)
                {
                    // Create a email activity with the default settings in desktop...
                    email.To = settings.DefaultTo;
                    email.From = settings.DefaultFrom;
                    email.Subject = Global.GetString(typeof(AutomationForm), "Data Compare for [{0}] accomplished sucessfully", Path.GetFileName(dataCompare.ProjectFileName));
                    email.Body = Global.GetString(typeof(AutomationForm), "See compare report in attachment");
                    email.SmtpPort = settings.SmtpPort;
                    email.SmtpServer = settings.SmtpServer;
                    email.Authentication.AuthenticationMethod = settings.AuthenticationMethod ;
                    email.Authentication.IsNewInstance = false;
                    email.Authentication.UserName = settings.UserName;
                    email.Authentication.Password = settings.Password;

                    if (dataCompare.Items != null && dataCompare.Items.Count > 0)
                    {
                        if (email.Attachments == null)
                        {
                            email.Attachments = new List<FileDescription>();
                        }
                        foreach (Quest.Toad.Workflow.Activities.FileDescription file in dataCompare.Items)
                        {
                            email.Attachments.Add(file);
                        }
                    }
                }
                newActivities.Add(email);

                ToadAutomationScript generatedWorkflow = (ToadAutomationScript)root.Activity;
                IIdentifierCreationService service = (System.Workflow.ComponentModel.Design.IIdentifierCreationService)login.uiDesigner.GetService(typeof(IIdentifierCreationService));
                service.EnsureUniqueIdentifiers(generatedWorkflow, newActivities);
                generatedWorkflow.Activities.Add(dataCompare);
                generatedWorkflow.Activities.Add(email);

                IDesignerHost host = (IDesignerHost)login.uiDesigner.GetService(typeof(IDesignerHost));
                host.RootComponent.Site.Container.Add(dataCompare);
                host.RootComponent.Site.Container.Add(email);

                login.uiDesigner.SelectActivityAndUserControl(dataCompare);
            }
        }

        #region IDisposable Members
        /// <summary>
        /// The engine is disposed and nulled only on an explicit dispose, and the components
        /// container is disposed with it if present. The base cleanup always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (engine != null)
                {
                    engine.Dispose();
                    engine = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated layout. The same hot and hot-pressed gradients are applied to dock
        /// buttons, document tabs and tool window tabs, and both file dialogs default to the tas
        /// extension. The tabs are added in the order Properties, Activity, Logging, which
        /// FocusEntryControl and CurrentActivityControls index into. The grid's RowChanged and
        /// InvalidValueException, the tab control's SelectedIndexChanged and the form's Load are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer dockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient dockHotFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient dockHotPressedFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer documentTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient documentTabHotFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient documentTabHotPressedFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer toolWindowTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient toolTabHotFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient toolTabHotPressedFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationForm));
            this.dockManager1 = new ActiproSoftware.UIStudio.Dock.DockManager();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolboxWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertiesWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.designerPropertyGrid = new Workflow.UI.ToadPropertyGrid();
            this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.propertyDescriptionControl1 = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.collapsibleSplitter2 = new NJFLib.Controls.CollapsibleSplitter();
            this.pnlDescription = new DevExpress.XtraEditors.PanelControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabProperties = new System.Windows.Forms.TabPage();
            this.tabActivity = new System.Windows.Forms.TabPage();
            this.tabLogging = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.propertiesWindow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.designerPropertyGrid)).BeginInit();
            this.panel3.SuspendLayout();
            this.toolWindowContainer1.SuspendLayout();
            this.toolWindowContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDescription)).BeginInit();
            this.pnlDescription.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockManager1
            // 
            this.dockManager1.AutoHideHideSteps = 4;
            this.dockManager1.AutoHideShowSteps = 4;
            dockHotFill.Angle = 90F;
            dockHotFill.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            dockHotFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            dockHotFill.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            dockRenderer.DockContainerTitleBarButtonHotBackgroundFill = dockHotFill;
            dockHotPressedFill.Angle = 90F;
            dockHotPressedFill.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            dockHotPressedFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            dockHotPressedFill.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            dockRenderer.DockContainerTitleBarButtonHotPressedBackgroundFill = dockHotPressedFill;
            this.dockManager1.DockRenderer = dockRenderer;
            this.globalImageListManager.SetGlobalImages(this.dockManager1, (string[])null);
            this.dockManager1.HostContainerControl = this;
            this.dockManager1.KeyboardNavigationEnabled = false;
            this.dockManager1.NextWindowNavigationEnabled = false;
            documentTabHotFill.Angle = 90F;
            documentTabHotFill.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            documentTabHotFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            documentTabHotFill.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            documentTabStripRenderer.TabStripButtonHotBackgroundFill = documentTabHotFill;
            documentTabHotPressedFill.Angle = 90F;
            documentTabHotPressedFill.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            documentTabHotPressedFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            documentTabHotPressedFill.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            documentTabStripRenderer.TabStripButtonHotPressedBackgroundFill = documentTabHotPressedFill;
            this.dockManager1.TabbedMdiContainerTabStripRenderer = documentTabStripRenderer;
            toolTabHotFill.Angle = 90F;
            toolTabHotFill.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
            toolTabHotFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
            toolTabHotFill.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
            toolWindowTabStripRenderer.TabStripButtonHotBackgroundFill = toolTabHotFill;
            toolTabHotPressedFill.Angle = 90F;
            toolTabHotPressedFill.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
            toolTabHotPressedFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
                new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
            toolTabHotPressedFill.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
            toolWindowTabStripRenderer.TabStripButtonHotPressedBackgroundFill = toolTabHotPressedFill;
            this.dockManager1.ToolWindowContainerTabStripRenderer = toolWindowTabStripRenderer;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "tas";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "tas";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // toolboxWindow
            // 
            this.toolboxWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.toolboxWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolboxWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            resources.ApplyResources(this.toolboxWindow, "toolboxWindow");
            this.toolboxWindow.DockedSize = new System.Drawing.Size(200, 150);
            this.toolboxWindow.DockManager = this.dockManager1;
            this.helpTopicProvider.SetHelpFile(this.toolboxWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.toolboxWindow, "");
            this.toolboxWindow.Name = "toolboxWindow";
            // 
            // propertiesWindow
            // 
            this.propertiesWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.propertiesWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.propertiesWindow.Controls.Add(this.designerPropertyGrid);
            this.propertiesWindow.Controls.Add(this.collapsibleSplitter1);
            this.propertiesWindow.Controls.Add(this.panel3);
            resources.ApplyResources(this.propertiesWindow, "propertiesWindow");
            this.propertiesWindow.DockManager = this.dockManager1;
            this.helpTopicProvider.SetHelpFile(this.propertiesWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.propertiesWindow, "");
            this.propertiesWindow.Name = "propertiesWindow";
            // 
            // designerPropertyGrid
            // 
            this.designerPropertyGrid.AutoGenerateRows = true;
            resources.ApplyResources(this.designerPropertyGrid, "designerPropertyGrid");
            this.globalImageListManager.SetGlobalImages(this.designerPropertyGrid, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.designerPropertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.designerPropertyGrid, "Automation\\Automation.htm");
            this.designerPropertyGrid.Name = "designerPropertyGrid";
            this.designerPropertyGrid.OptionsBehavior.UseEnterAsTab = true;
            this.designerPropertyGrid.RowChanged += new DevExpress.XtraVerticalGrid.Events.RowChangedEventHandler(this.designerPropertyGrid_RowChanged);
            this.designerPropertyGrid.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.designerPropertyGrid_InvalidvalueException);
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.panel3;
            resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.propertyDescriptionControl1);
            resources.ApplyResources(this.panel3, "panel3");
            this.helpTopicProvider.SetHelpFile(this.panel3, "");
            this.helpTopicProvider.SetHelpTopic(this.panel3, "");
            this.panel3.Name = "panel3";
            // 
            // propertyDescriptionControl1
            // 
            resources.ApplyResources(this.propertyDescriptionControl1, "propertyDescriptionControl1");
            this.helpTopicProvider.SetHelpFile(this.propertyDescriptionControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyDescriptionControl1, "");
            this.propertyDescriptionControl1.Name = "propertyDescriptionControl1";
            this.propertyDescriptionControl1.PropertyGrid = this.designerPropertyGrid;
            this.propertyDescriptionControl1.TabStop = false;
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.toolboxWindow);
            resources.ApplyResources(this.toolWindowContainer1, "toolWindowContainer1");
            this.toolWindowContainer1.DockManager = this.dockManager1;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer1, "");
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.propertiesWindow);
            resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
            this.toolWindowContainer2.DockManager = this.dockManager1;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, "");
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Name = "panel1";
            // 
            // collapsibleSplitter2
            // 
            this.collapsibleSplitter2.AnimationDelay = 20;
            this.collapsibleSplitter2.AnimationStep = 20;
            this.collapsibleSplitter2.BorderStyle3D = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.collapsibleSplitter2.ControlToHide = this.pnlDescription;
            resources.ApplyResources(this.collapsibleSplitter2, "collapsibleSplitter2");
            this.collapsibleSplitter2.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter2, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter2, "");
            this.collapsibleSplitter2.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter2.Name = "collapsibleSplitter1";
            this.collapsibleSplitter2.TabStop = false;
            this.collapsibleSplitter2.UseAnimations = false;
            this.collapsibleSplitter2.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // pnlDescription
            // 
            this.pnlDescription.Controls.Add(this.panel4);
            resources.ApplyResources(this.pnlDescription, "pnlDescription");
            this.helpTopicProvider.SetHelpFile(this.pnlDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlDescription, "");
            this.pnlDescription.Name = "pnlDescription";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.panel4, "panel4");
            this.helpTopicProvider.SetHelpFile(this.panel4, "");
            this.helpTopicProvider.SetHelpTopic(this.panel4, "");
            this.panel4.Name = "panel4";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabProperties);
            this.tabControl1.Controls.Add(this.tabActivity);
            this.tabControl1.Controls.Add(this.tabLogging);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.globalImageListManager.SetGlobalImages(this.tabControl1, (string[])null);
            this.helpTopicProvider.SetHelpFile(this.tabControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.tabControl1, "");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabProperties
            // 
            this.helpTopicProvider.SetHelpFile(this.tabProperties, "");
            this.helpTopicProvider.SetHelpTopic(this.tabProperties, "");
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.UseVisualStyleBackColor = true;
            // 
            // tabActivity
            // 
            this.helpTopicProvider.SetHelpFile(this.tabActivity, "");
            this.helpTopicProvider.SetHelpTopic(this.tabActivity, "");
            resources.ApplyResources(this.tabActivity, "tabActivity");
            this.tabActivity.Name = "tabActivity";
            this.tabActivity.UseVisualStyleBackColor = true;
            // 
            // tabLogging
            // 
            this.helpTopicProvider.SetHelpFile(this.tabLogging, "");
            this.helpTopicProvider.SetHelpTopic(this.tabLogging, "");
            resources.ApplyResources(this.tabLogging, "tabLogging");
            this.tabLogging.Name = "tabLogging";
            this.tabLogging.UseVisualStyleBackColor = true;
            // 
            // AutomationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.collapsibleSplitter2);
            this.Controls.Add(this.pnlDescription);
            this.Controls.Add(this.toolWindowContainer2);
            this.Controls.Add(this.toolWindowContainer1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "AutomationForm";
            this.SupportsFiles = true;
            this.Load += new System.EventHandler(this.AutomationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.propertiesWindow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.designerPropertyGrid)).EndInit();
            this.panel3.ResumeLayout(false);
            this.toolWindowContainer1.ResumeLayout(false);
            this.toolWindowContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDescription)).EndInit();
            this.pnlDescription.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Batch mode always allows closing. Interactively, a running script asks first, with Yes
        /// as the default. Yes cancels the script and allows closing without the unsaved-changes
        /// check; No keeps the form open. When nothing is running, CheckForChanges decides, so
        /// Cancel there also keeps the form open.
        /// </summary>
        public override bool CanClose
        {
            get
            {
                bool canClose = true;
                if (!Global.BatchMode && running)
                {
                    DialogResult result = Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(this, Gui.Confirmations.ConfirmationButtons.YesNo, DialogResult.Yes, SystemIcons.Warning, Global.ApplicationTitle,
                                                                Global.GetString(typeof(AutomationForm), "An automation script is currently running. Do you want to cancel the script?"));
                    if (result == DialogResult.Yes)
                    {
                        this.CancelAutomationScript();
                    }
                    else
                    {
                        canClose = false;
                    }

                }
                else if (!Global.BatchMode && !CheckForChanges())
                {
                    canClose = false;
                }
                return canClose;
            }
        }


        /// <summary>
        /// Shows the properties container that Load hides.
        /// </summary>
        public void ShowPropertiesWindow()
        {
            this.toolWindowContainer2.Show();
        }
        #endregion

        /// <summary>
        /// Reloads the values of the entry control on the tab just selected. Controls that are
        /// BaseInfoControl instances are not reloaded.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            BaseEntryControl entryControl = null;
            TabPage tabPage = tabControl1.TabPages[tabControl1.SelectedIndex];
            if (tabPage.Controls.Count > 0)
            {
                entryControl = tabPage.Controls[0] as BaseEntryControl;
            }
            if (entryControl != null)
            {
                BaseInfoControl infoControl = entryControl as BaseInfoControl;
                if (infoControl == null)
                {
                    entryControl.LoadActivityValues();
                }
            }
        }

        // An internal delegate for supporting invoked calls.
        public delegate bool SimpleBoolDelegate();
        /// <summary>
        /// Used with Invoke to run Save, Test and Schedule on the UI thread; SimpleBoolDelegate
        /// does the same for SaveDocument.
        /// </summary>
        public delegate void SimpleDelegate();

    }

}
