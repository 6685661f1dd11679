/*
 * Holds the script-wide settings of an automation workflow and shows them in the designer's
 * property grid: name and notes, versions, logging, error handling, the error email and its SMTP
 * server, SQL file options, test and production connections, and run mode. Execution does almost
 * nothing: Execute writes one log line through the workflow service and closes at once. Several
 * setters also push their values into shared static state (ScriptErrorHandling.Instance and
 * ToadFile), so the last instance assigned decides them for everyone. Variables is rebuilt from
 * the global bind-variable table on every read. Assigning Errors notifies subscribers of
 * ValErrors, whose add and remove accessors update the delegate without a lock.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// These attributes wire in the validator, designer, snippet and property sorter. They also
    /// hide the activity from the toolbox and give new instances the "Script_" name base, which
    /// matches the "Script_1" default of scriptName.
    /// </summary>
    [ActivityValidator(typeof(DefaultDescriptionActivityValidator))]
    [TypeConverter(typeof(PropertySorter))]
    [InstanceNameBase("Script_")]
    [Designer(typeof(DefaultDescriptionActivityDesigner))]
    [ToolboxItem(false)]
    [SnippetAttribute(typeof(DefaultDescriptionActivitySnippet))]
    public sealed class DefaultDescriptionActivity : System.Workflow.ComponentModel.Activity, IValidationErrors
    {
        #region member fields
        /// <summary>
        /// Persisted with the script, unlike scriptVersionInitial below, whose property is hidden
        /// from serialization and so stays "0.0" after loading.
        /// </summary>
        private string scriptVersion = "0.0";

        private string scriptVersionInitial = "0.0";

        private bool enabled = true;

        /// <summary>
        /// Backing delegate for the ValErrors event; it is null while nobody is subscribed, and the
        /// Errors setter checks for that before invoking it.
        /// </summary>
        private ValidateErrors at;

        /// <summary>
        /// Shared by Name and ScriptName, so both properties always report the same value.
        /// </summary>
        private string scriptName = "Script_1";

        /// <summary>
        /// Shared by Description and Notes. The constructor overwrites this empty initial value, so
        /// a new instance starts with the default description text.
        /// </summary>
        private string notes = string.Empty;

        private bool emailOnError = false;

        private bool showEmailOnErrorWarning = true;

        private bool attachLogFile = true;

        private LoggingTypeEnum logType = LoggingTypeEnum.File;

        private bool truncateLog = true;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value; its setter also updates the
        /// global error-handling singleton.
        /// </summary>
        private ErrorAction continueOnError;

        private LoggingLevelEnum loggingLevel = LoggingLevelEnum.Basic;

        private string logDir = string.Empty;

        private string to = string.Empty;

        private string cc = string.Empty;

        private string from = string.Empty;

        private List<FileDescription> attachments = new List<FileDescription>();

        private string subject = "Automation Script Error";

        private string body = string.Empty;

        private string smtpServer = string.Empty;

        /// <summary>
        /// Zero until set; no range check is made here.
        /// </summary>
        private int smtpPort = 0;

        private SmtpServerAuthentication authentication = new SmtpServerAuthentication();

        /// <summary>
        /// Last validation result, passed to ValErrors subscribers whenever it is assigned.
        /// </summary>
        private ValidationErrorCollection errors;

        private bool embedSql = false;

        private bool relativePath = true;

        private bool useProjectManager = true;

        /// <summary>
        /// Both connections stay null until an editor or the loader assigns them.
        /// </summary>
        private ConnectionDescription testConnection;

        private string testEmailTo = string.Empty;

        private ConnectionDescription prodConnection;

        private string productionEmailTo = string.Empty;

        /// <summary>
        /// Has no initializer, so the run mode starts at the enum's zero value.
        /// </summary>
        private Quest.Toad.Automation.Mode mode;

        /// <summary>
        /// One list instance is reused: the Variables getter clears and refills it on each read.
        /// </summary>
        private List<VariableDescription> variables = new List<VariableDescription>();
        #endregion

        #region constructor
        public DefaultDescriptionActivity()
        {
            // This goes through the new Description property below, so it lands in notes and shows
            // up as Notes. Because it differs from the "" DefaultValue, the designer treats it as
            // a changed value.
            this.Description = "Toad automation script";
        }
        #endregion

        #region execution override
        /// <summary>
        /// Assumes the runtime has registered a ToadWorkflowService; otherwise GetService returns
        /// null and the LogMessage call throws. Returning Closed ends the activity synchronously,
        /// with no pending work or bookmarks.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            ToadWorkflowService scriptService = executionContext.GetService<ToadWorkflowService>();
            scriptService.LogMessage(487, "Begin execution script activities");
            return ActivityExecutionStatus.Closed;
        }
        #endregion

        #region properties

        [Browsable(false)]
        [Category("Activity")]
        [DefaultValueAttribute("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Name
        {
            // Same field as ScriptName. Renaming the script in the grid therefore changes Name
            // too, even though Name itself is hidden from browsing.
            get { return scriptName; }
            set { scriptName = value; }
        }

        [Category("Activity")]
        [DefaultValueAttribute("")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new string Description
        {
            // Declared with new, so it hides the base Activity.Description. Code holding a plain
            // Activity reference reads the base property, not notes.
            get { return notes; }
            set { notes = value; }
        }

        [Category("Activity")]
        [DefaultValueAttribute("")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new bool Enabled
        {
            // Also hides the base Enabled with new, so this flag lives only in the private field
            // and is not the base dependency property.
            get { return enabled; }
            set { enabled = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ScriptVersion
        {
            get { return scriptVersion; }
            set { scriptVersion = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ScriptVersionInitial
        {
            get { return scriptVersionInitial; }
            set { scriptVersionInitial = value; }
        }

        [DisplayName("Script Name")]
        [PropertyOrder(1)]
        [CategoryAttribute("Activity")]
        [DescriptionAttribute("Please specify the name of the script.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ScriptName
        {
            // There is no validation, so an empty or duplicate script name is accepted here and
            // left to the activity validator.
            get { return scriptName; }
            set { scriptName = value; }
        }

        [PropertyOrder(2)]
        [CategoryAttribute("Activity")]
        [DescriptionAttribute("Enter notes regarding the script.")]
        [DefaultValue("")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        [DisplayName("Logging Level")]
        [PropertyOrder(6)]
        [CategoryAttribute("Logging")]
        [DescriptionAttribute("Please specify logging level.")]
        [DefaultValue(LoggingLevelEnum.Basic)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LoggingLevelEnum LoggingLevel
        {
            // Matches its DefaultValue of Basic, so the designer treats Basic as unchanged.
            get { return loggingLevel; }
            set { loggingLevel = value; }
        }

        [DisplayName("Log Type")]
        [PropertyOrder(7)]
        [CategoryAttribute("Logging")]
        [DescriptionAttribute("Please specify logging to go to event viewer or file.")]
        [DefaultValue(LoggingTypeEnum.File)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LoggingTypeEnum LogType
        {
            get { return logType; }
            set { logType = value; }
        }

        [DisplayName("Log Folder")]
        [PropertyOrder(8)]
        [CategoryAttribute("Logging")]
        [DescriptionAttribute("Please specify the logging directory.")]
        [DefaultValue("")]
        [Editor(typeof(DefaultDescriptionDirEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string LogDir
        {
            // Edited through a folder-picker editor; the value is stored as typed, with no check
            // that the folder exists.
            get { return logDir; }
            set { logDir = value; }
        }

        [DisplayName("Truncate Log")]
        [PropertyOrder(9)]
        [CategoryAttribute("Logging")]
        [DescriptionAttribute("Please specify if log file should be truncated at the beginning of the job execution.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool TruncateLog
        {
            get { return truncateLog; }
            set { truncateLog = value; }
        }

        [DisplayName("Stop or Continue")]
        [PropertyOrder(10)]
        [CategoryAttribute("Error ")]
        [DescriptionAttribute("Stop or continue on error for every activity")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ErrorAction ContinueOnError
        {
            get { return continueOnError; }
            // The field is set first so that the singleton and UpdateStopContinueOnError see the
            // new value. The setter also runs while a saved script is loaded, so loading a script
            // resets the global stop/continue choice.
            set
            {
                continueOnError = value;
                // The singleton is shared process-wide, so the most recently assigned activity
                // decides the stop/continue behaviour for all scripts.
                ScriptErrorHandling.Instance.ContinueOnError = this.continueOnError;
                // Receives this activity so the singleton can apply the choice with this script in
                // context.
                ScriptErrorHandling.Instance.UpdateStopContinueOnError(this);
            }
        }


        [DisplayName("Email on Error")]
        [PropertyOrder(11)]
        [CategoryAttribute("Error ")]
        [DescriptionAttribute("Send email when an eror occurs")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool EmailOnError
        {
            get { return emailOnError; }
            set { emailOnError = value; }
        }

        [DisplayName("Show Warning")]
        [PropertyOrder(12)]
        [CategoryAttribute("Error ")]
        [DescriptionAttribute("Show warning that Email on Error is Off")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowEmailOnErrorWarning
        {
            get { return showEmailOnErrorWarning; }
            set { showEmailOnErrorWarning = value; }
        }

        [DisplayName("Attach Log File")]
        [PropertyOrder(13)]
        [CategoryAttribute("Error ")]
        [DescriptionAttribute("Attach log file to error email")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool AttachLogFile
        {
            get { return attachLogFile; }
            set { attachLogFile = value; }
        }
        
        [PropertyOrder(1)]
        [CategoryAttribute("SQL Scripts")]
        [DescriptionAttribute("Use relative path to find SQL files")]
        [DisplayName("Relative Paths?")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool RelativePath
        {
            get { return this.relativePath; }
            // The chained assignment stores value in the field and then copies the same value into
            // the static ToadFile.UseRelativePaths. The static keeps its own state until some
            // instance's setter runs, even though this field starts as true.
            set { ToadFile.UseRelativePaths = this.relativePath = value; }
        }

        [PropertyOrder(2)]
        [CategoryAttribute("SQL Scripts")]
        [DescriptionAttribute("Embed SQL into Automation Script")]
        [DisplayName("Embed Input Files?")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool EmbedSql
        {
            get { return this.embedSql; }
            // Works like RelativePath: the field and the static ToadFile.UseEmbeddedSql get the
            // same value, and the last instance assigned wins for every file.
            set { ToadFile.UseEmbeddedSql = this.embedSql = value; }
        }

        [PropertyOrder(3)]
        [CategoryAttribute("SQL Scripts")]
        [DescriptionAttribute("Save input files to Project Manager")]
        [DisplayName("Add Files to Project?")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseProjectManager
        {
            get { return this.useProjectManager; }
            // Unlike the two settings above, this one is only stored on the instance and is not
            // pushed to any static.
            set { this.useProjectManager = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyOrder(11)]
        [CategoryAttribute("Mode: Test")]
        [DescriptionAttribute("Test Connection")]
        [DefaultValue("")]
        [Browsable(true)]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [DisplayName("Connection")]
        public ConnectionDescription TestConnection
        {
            get { return this.testConnection; }
            // Stays null until a connection is chosen in the connection editor or loaded with the
            // script.
            set { this.testConnection = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyOrder(12)]
        [CategoryAttribute("Mode: Test")]
        [DescriptionAttribute("Test Email To")]
        [DefaultValue("")]
        [Browsable(true)]
        [DisplayName("Email To")]
        public string TestEmailTo
        {
            get { return this.testEmailTo; }
            set { this.testEmailTo = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyOrder(13)]
        [CategoryAttribute("Mode: Production")]
        [DescriptionAttribute("Production Connection")]
        [DefaultValue("")]
        [Browsable(true)]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [DisplayName("Connection")]
        public ConnectionDescription ProdConnection
        {
            get { return this.prodConnection; }
            set { this.prodConnection = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyOrder(14)]
        [CategoryAttribute("Mode: Production")]
        [DescriptionAttribute("Production Email To")]
        [DefaultValue("")]
        [Browsable(true)]
        [DisplayName("Email To")]
        public string ProductionEmailTo
        {
            get { return this.productionEmailTo; }
            set { this.productionEmailTo = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyOrder(15)]
        [CategoryAttribute("Mode")]
        [DescriptionAttribute("Run Mode - Test or Production")]
        [DefaultValue("")]
        [Browsable(true)]
        public Mode Mode
        {
            get { return this.mode; }
            // Chooses between the Test and Production groups above; nothing in this class switches
            // connections or email recipients by itself.
            set { this.mode = value; }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<VariableDescription> Variables
        {
            // Each read clears the list and rebuilds it from the current global variable table, so
            // a list returned earlier changes under its holder on the next read. With no setter
            // and hidden serialization, variables are never stored with the script.
            get {
                this.variables.Clear();
                foreach (DataRow variable in BindVariableCheck.GlobalVarList().Rows)
                {
                    VariableDescription varDesc = new VariableDescription();
                    // Each row must hold strings in Name and DataTypeString; a DBNull there makes
                    // the cast throw InvalidCastException.
                    varDesc.Variable_Name = (string)variable["Name"];
                    // Enum.Parse needs DataTypeString to be a DbType member name; for example
                    // "Int32" parses to DbType.Int32, which is then mapped to the variable type.
                    // Any other text throws ArgumentException.
                    varDesc.Variable_Type = BindVariableCheck.ToVarType((DbType)Enum.Parse(typeof(DbType), (string)variable["DataTypeString"]));
                    // If Value is 5, Variable_Value becomes "5" and Variable_ObjectValue holds the
                    // boxed 5. A DBNull value gives an empty string here.
                    varDesc.Variable_Value = variable["Value"].ToString();
                    varDesc.Variable_ObjectValue = variable["Value"];

                    this.variables.Add(varDesc);
                }
                return this.variables;
            }
        }

        [PropertyOrder(14)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify recipient of error email.")]
        [DefaultValue("")]
        [Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string To
        {
            get { return to; }
            set { to = value; }
        }

        [DisplayName("CC")]
        [PropertyOrder(15)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify copy recipient email addresses separated by semicolon or comma.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Cc
        {
            get { return cc; }
            set { cc = value; }
        }

        [PropertyOrder(16)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify sender's email address.")]
        [DefaultValue("")]
        [Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string From
        {
            get { return from; }
            set { from = value; }
        }

        [PropertyOrder(17)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify attachments.")]
        [DefaultValue("")]
        [Editor(typeof(WorkflowFileCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FileDescription> Attachments
        {
            // Hidden from serialization; AttachmentFiles below is the form that is persisted.
            // Assigning a new list here replaces the instance that AttachmentFiles then reads and
            // fills.
            get { return attachments; }
            set { attachments = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FileDescription[] AttachmentFiles
        {
            // Returns a copy, so changing the array does not change the attachment list.
            get { return attachments.ToArray(); }
            // Replaces the contents in place rather than swapping the list, so anyone holding the
            // Attachments list sees the loaded files. A null value makes AddRange throw
            // ArgumentNullException after the list has already been cleared.
            set { attachments.Clear(); attachments.AddRange(value); }
        }

        [PropertyOrder(18)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify message subject.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Subject
        {
            // Starts as "Automation Script Error", not empty, so a new script sends that subject
            // unless it is edited.
            get { return subject; }
            set { subject = value; }
        }

        [PropertyOrder(19)]
        [CategoryAttribute("Error Email")]
        [DescriptionAttribute("Please specify message body text.")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Body
        {
            get { return body; }
            set { body = value; }
        }

        [DisplayName("Server")]
        [PropertyOrder(20)]
        [CategoryAttribute("Error Email Server")]
        [DescriptionAttribute("Please specify SMTP server address. It can be ether IP address or server name.")]
        [DefaultValue("")]
        [Editor(typeof(GetSMTPServerEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string SmtpServer
        {
            // Free text, either an IP address or a host name; it is not resolved or checked here.
            get { return smtpServer; }
            set { smtpServer = value; }
        }

        [DisplayName("Port")]
        [PropertyOrder(21)]
        [CategoryAttribute("Error Email Server")]
        [DescriptionAttribute("Please specify SMTP server port.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int SmtpPort
        {
            get { return smtpPort; }
            set { smtpPort = value; }
        }

        [PropertyOrder(22)]
        [CategoryAttribute("Error Email Server")]
        [DescriptionAttribute("SMTP server authentication options.")]
        [DefaultValue(AuthenticationMethod.None)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SmtpServerAuthentication Authentication
        {
            // Starts as a fresh SmtpServerAuthentication object, so the property is not null
            // unless something assigns null.
            get { return authentication; }
            set { authentication = value; }
        }
    
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors
        {
            get
            {
                return errors;
            }
            // Subscribers get the new collection, which may be null, right after it is stored.
            // With no subscribers the value is only stored.
            set
            {
                errors = value;
                if (at != null)
                {
                    at(errors);
                }
            }
        }

        #endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors
        {
            // Lock-free add: take a snapshot of at, build the combined delegate, and store it only
            // if at still equals the snapshot. If another thread changed at in between,
            // CompareExchange returns that newer value and the loop retries with it, so no
            // subscription is lost.
            add
            {
                ValidateErrors d = at;
                ValidateErrors vals;
                do
                {
                    vals = d;
                    // Combine with a null snapshot simply returns value, which is how the first
                    // subscriber is installed.
                    ValidateErrors combined = (ValidateErrors)Delegate.Combine(vals, value);
                    d = Interlocked.CompareExchange<ValidateErrors>(ref at, combined, vals);
                }
                while (!ReferenceEquals(d, vals));
            }
            // Mirrors add. Delegate.Remove takes out the last occurrence of value's invocation
            // list, or returns the snapshot unchanged if value is not present, so removing an
            // unknown handler still finishes after one successful exchange.
            remove
            {
                ValidateErrors d = at;
                ValidateErrors vals;
                do
                {
                    vals = d;
                    ValidateErrors remaining = (ValidateErrors)Delegate.Remove(vals, value);
                    d = Interlocked.CompareExchange<ValidateErrors>(ref at, remaining, vals);
                }
                while (!ReferenceEquals(d, vals));
            }
        }
    }
}
