/*
 * Runs the Import Wizard from an automation workflow. It resolves an import template path,
 * optionally rewrites the template to use the script's connection, runs an ImportEngine on the
 * calling thread, and logs row counts and errors. The validator checks the template name, bind
 * variables, path, connection, and that the template parses as XML, then stores the errors on the
 * activity. The connection comes from an enclosing DatabaseConnectionActivity when there is one;
 * otherwise it comes from the activity's own ConnectionDescription, which the setter pushes into
 * the Connection object created in the constructor. When the template names a discard file, that
 * file is exposed as an attachment through Items.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.ImportExport;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Exceptions;
using System.Data.SqlClient;
using Quest.Toad.Controls;
using System.Xml;
using System.Collections.Generic;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class ImportWizardActivityValidator : ActivityValidator
    {
        /// <summary>
        /// Checks run only for an activity that has a parent; each failure adds a non-warning error
        /// with code 100 against the ImportTemplate property.
        /// </summary>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection result = base.Validate(manager, obj);
            var thisActivity = obj as ImportWizardActivity;
            if (thisActivity != null && thisActivity.Parent != null)
            {
                var bindVar = String.Empty;
                
                if (String.IsNullOrEmpty(thisActivity.ImportTemplate))
                {
                    result.Add(new ValidationError(Global.GetString(GetType(), "You have not entered an import template file name"), 100, false, "ImportTemplate"));
                }
                else
                {
                    List<string> conflictVars;
                    // Bind variables are substituted first; any conflicting variable names stop
                    // the checks with an error built from those names.
                    string importTemplate = BindVariableCheck.SubstituteVars(thisActivity, thisActivity.ImportTemplate, out conflictVars);
                    if (conflictVars.Count != 0)
                    {
                        result.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(conflictVars), 100, false, "ImportTemplate"));
                    }
                    else if (!BindVariableCheck.ContainsInvalidPathChars(thisActivity.GetType().GetProperty("ImportTemplate"), importTemplate, out bindVar))
                    {
                        // Reached when ContainsInvalidPathChars returns false; the message it
                        // returned through bindVar is reported.
                        result.Add(new ValidationError(bindVar, 100, false, "ImportTemplate"));
                    }
                    else if (BindVariableCheck.VariableNameList(importTemplate).Count == 0)
                    {
                        // Connection and XML checks run only when VariableNameList finds no
                        // variable names left in the substituted path.
                        if (thisActivity.UseAutomationConnection)
                        {
                            // An enclosing DatabaseConnectionActivity supplies the connection,
                            // except a LoopConnectionsBranchActivity, which is handled like a
                            // standalone activity through its own ConnectionDescription.
                            if (thisActivity.Parent is DatabaseConnectionActivity && !(thisActivity.Parent is LoopConnectionsBranchActivity))
                            {
                                DatabaseConnectionActivity connection = thisActivity.Parent as DatabaseConnectionActivity;
                                if (connection != null && !ValidateConnection.ConnectionOk(importTemplate, connection.Connection.Trl, connection.ConnectionType, ref bindVar, false))
                                {
                                    result.Add(new ValidationError(bindVar, 100, false, "ImportTemplate"));
                                }
                            }
                            else
                            {
                                // Uses the activity's own ConnectionDescription; the check is
                                // skipped when none is set.
                                if (thisActivity.ConnectionDescription != null && !ValidateConnection.ConnectionOk(importTemplate, thisActivity.ConnectionDescription.Trl, thisActivity.Connection.ConnectionType, ref bindVar, false))
                                {
                                    result.Add(new ValidationError(bindVar, 100, false, "ImportTemplate"));
                                }
                            }
                        }
                        // The template must also load as XML; this runs whether or not
                        // UseAutomationConnection is set, and the exception message goes into the
                        // error text.
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.InnerXml = File.ReadAllText(importTemplate);
                        }
                        catch (Exception ex)
                        {
                            result.Add(new ValidationError(String.Format(Global.GetString(GetType(),
                                                                                          "The following error occured while trying to open the template. ({0})", ex.Message)), 100, false, "ImportTemplate"));
                        }
                    }
                }
                // The result replaces any errors stored on the activity earlier.
                thisActivity.Errors = result;
            }
            return result;
        }

    }

    [InstanceNameBase("Import_"), ToolBoxOrder(5), ToolboxItem(typeof(DatabaseToolBoxItem)), Designer(typeof(ImportWizardActivityDesigner)), System.Drawing.ToolboxBitmap(typeof(ImportWizardActivity), "ImportWizard.ImportWizardActivityImage.png"), ToolboxCaption(typeof(ImportWizardActivity), "Import Wizard")]
    [Description("Import data from a file or database using the Import Wizard"), Snippet(typeof(ImportWizardActivitySnippet)), ActivityValidator(typeof(ImportWizardActivityValidator))]
    public sealed class ImportWizardActivity : BaseActivity, IAttachment, IDatabaseActivity
    {
        private DatabaseConnectionActivity dBConnectionActivity;
        private ConnectionDescription connectionDescription;
        /// <summary>
        /// importTemplate holds the path as returned by GenerateRelativePath;
        /// generatedImportTemplate holds the full path computed during Execute.
        /// </summary>
        private string importTemplate = String.Empty;
        private string generatedImportTemplate = String.Empty;
        private string importTemplateXml = String.Empty;
        private bool useAutomationConnection = true;

        public ImportWizardActivity()
        {
            // Creating a connection object here gives the ConnectionDescription setter one to
            // write into.
            Connection = new DatabaseConnectionActivity();
        }

        #region Base Activity

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode a log entry naming the activity type is written before anything else.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            var importEngineObject = (ImportEngine)null;
            var returnStatus = ActivityExecutionStatus.Executing;
            var service = executionContext.GetService<ToadWorkflowService>();
            try
            {
                if (!String.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    // Any relative file path used later resolves against the script's folder.
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }
                if (Parent != null && Parent is DatabaseConnectionActivity)
                {
                    // Inside a DatabaseConnectionActivity the parent's connection replaces the
                    // activity's own; otherwise a described ConnectionDescription is copied into
                    // Connection.
                    Connection = Parent as DatabaseConnectionActivity;
                }
                else
                {
                    if (Connection != null && ConnectionDescription != null && !string.IsNullOrEmpty(ConnectionDescription.Description))
                    {
                        Connection.Connection = ConnectionDescription;
                    }
                }
                if (!String.IsNullOrEmpty(ImportTemplate))
                {
                    // Bind variables are replaced, then the stored relative path is expanded to a
                    // full path for logging and reading.
                    generatedImportTemplate = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, ImportTemplate));

                    var verboseLog = AutomationLogging.LogLevel == LoggingLevelEnum.Verbose;
                    service.LogMessage(494,
                                       Global.GetString(GetType(), "Running Import template {0}", generatedImportTemplate));
                    string templateText = String.Empty;
                    if (ToadFile.UseEmbeddedSql)
                    {
                        // With embedded SQL the XML held in ImportTemplateXml is used and the file
                        // is not read.
                        templateText = importTemplateXml;
                    }
                    else
                    {
                        templateText = File.ReadAllText(generatedImportTemplate);
                    }
                    // The template is rewritten only when the automation connection is requested
                    // and has a non-empty Trl; otherwise the connection inside the template is
                    // kept.
                    if (UseAutomationConnection && Connection!=null && Connection.Connection != null && !string.IsNullOrEmpty(Connection.Connection.Trl))
                    {
                        /* Check if connection is available
                         */
                        if (null == Connection.Connection.GetNode(Connection.Connection))
                        {
                            // Thrown to the catch below, which passes it to HandleException.
                            throw new Exception(String.Format("Connection {0} is not available", Connection.Connection.Description));
                        }

                        // ReplaceConnection rewrites the template text to use this connection's
                        // Trl.
                        templateText = ValidateConnection.ReplaceConnection(templateText, Connection.Connection.Trl);
                        service.LogMessage(494,
                                           Global.GetString(GetType(), "Executing import using connection {0}", Connection.Connection.Description));
                    }
                    else
                    {
                        service.LogMessage(494,
                                           Global.GetString(GetType(), "Executing import using connection in template"));
                    }

                    // create and execute the import
                    importEngineObject = new ImportEngine(templateText, verboseLog, EntryPointType.Automation, true);
                    // The engine is told not to use the current connection, and its import objects
                    // are loaded before the import runs on the calling thread.
                    importEngineObject.UseCurrentConnection = false;
                    importEngineObject.LoadImportObjects();
                    if (!verboseLog)
                    {
                        service.LogMessage(494, Global.GetString(GetType(), "Beginning Import."));
                    }
                    importEngineObject.ImportNotinThread();
                    if (verboseLog)
                    {
                        // Verbose runs attach the engine's log file to the workflow output before
                        // the finally block deletes it.
                        service.AppendFile(CompositeImageManager.CompositeImageIndex(31, 206), importEngineObject.LogFileName);
                    }

                    foreach (StatusObject status in importEngineObject.ImportedStatusList)
                    {
                        // Each count is optional and a null one counts as 0. For example,
                        // attempted "10" and success "8" in non-verbose mode logs both counts plus
                        // the hint about verbose logging.
                        var attempted = 0;
                        var success = 0;
                        if (status.StatusAttemptedCount != null)
                        {
                            attempted = Convert.ToInt32(status.StatusAttemptedCount);
                            service.LogMessage(494, Global.GetString(GetType(), "Attempted to import {0} rows.", status.StatusAttemptedCount));
                        }
                        if (status.StatusSuccessCount != null)
                        {
                            success = Convert.ToInt32(status.StatusSuccessCount);
                            service.LogMessage(494, Global.GetString(GetType(), "Successfully imported {0} rows.", status.StatusSuccessCount));
                        }
                        if ((attempted > success) && (!verboseLog))
                        {
                            service.LogMessage(330, "Additional information regarding execution errors can be seen by turning logging to verbose mode");
                        }
                    }

                    if (importEngineObject.HadError && importEngineObject.ExportException != null)
                    {
                        // For a DatabaseException the inner exception, or its message, is reported
                        // instead of the wrapper.
                        var databaseException = importEngineObject.ExportException as Exceptions.DatabaseException;
                        if (!verboseLog)
                        {
                            service.LogMessage(330, databaseException != null ? importEngineObject.ExportException.InnerException.Message : importEngineObject.ExportException.Message);
                        }
                        else
                        {
                            service.LogError(databaseException != null ? importEngineObject.ExportException.InnerException : importEngineObject.ExportException);
                        }
                        service.LogMessage(494, Global.GetString(GetType(), "Import completed with errors."));
                    }
                    else
                    {
                        if (!verboseLog)
                        {
                            service.LogMessage(494, Global.GetString(GetType(), "Import complete."));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleException(e, service);
            }
            finally
            {
                //remove the automation logfile
                if (importEngineObject != null && !String.IsNullOrEmpty(importEngineObject.LogFileName))
                {
                    // The engine's log file is deleted whether or not the import succeeded.
                    importEngineObject.DeleteLog(importEngineObject.LogFileName);
                }
                // Because the status is set in finally, Execute returns Closed whenever it returns
                // normally, including after a handled exception.
                returnStatus = ActivityExecutionStatus.Closed;
            }
            return returnStatus;
        }

        public override Type SnippetType()
        {
            return typeof(ImportWizardActivitySnippet);
        }

        #endregion

        /// <summary>
        /// Reports a file as locked when an exclusive read/write open throws an IOException; a
        /// missing file counts as not locked, and the probe stream is closed at once.
        /// </summary>
        private static bool IsFileLocked(string file)
        {
            FileStream stream = null;

            if (!File.Exists(file))
            {
                return false;
            }

            try
            {
                stream = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }
        
        /// <summary>
        /// Loads the template and returns the DiscardFile attribute of the first ImportData
        /// element; a missing attribute, a missing element or any load failure gives an empty
        /// string.
        /// </summary>
        private String GetDumpFileName()
        { 
            String name = string.Empty;
            try
            {
                XmlDocument document = ToadFile.LoadXml(ImportTemplate);
                XmlElement element = document.DocumentElement;
                XmlNode node = element.SelectSingleNode("//ImportData");
                if (node.Attributes.GetNamedItem("DiscardFile") != null)
                {
                    name = node.Attributes.GetNamedItem("DiscardFile").Value;
                }
            }
            catch
            {
            }
            return name;
        }

        [EditorAttribute(typeof(ImportTemplateEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Import"), DisplayName("Import Template"), PropertyOrder(1)]
        [Description("Please specify Import template file."), Browsable(true)]
        public String ImportTemplate
        {
            get { return importTemplate; }
            // Stored as a relative path; Execute expands it back to a full path.
            set { importTemplate = ToadFile.GenerateRelativePath(value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public String ImportTemplateXml
        {
            // Holds the template's XML text, which Execute uses instead of reading the file when
            // ToadFile.UseEmbeddedSql is set.
            get { return importTemplateXml; }
            set { importTemplateXml = value; }
        }

        [Category("Import"), Description("Please specify if the Automation script connection is to be used instead of Import template connection (if different)."), DisplayName("Use Automation Connection?"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), PropertyOrder(2)]
        public bool UseAutomationConnection
        {
            get { return useAutomationConnection; }
            set { useAutomationConnection = value; }
        }

        [PropertyOrder(3),
            Browsable(true),
            DisplayName("Connection Description"),
            Category("Import"),
            Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor)),
            Description("Please specify what Automation connection is to be used instead of Import template connection (if any)."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ConnectionDescription ConnectionDescription
        {
            get { return connectionDescription; }
            set
            {
                connectionDescription = value;
                // Also written into Connection, so the setter depends on the Connection object
                // that the constructor creates.
                dBConnectionActivity.Connection = connectionDescription;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FileDescription> Items
        {
            get
            {
                // For example, an activity named Import_1 with discard file out\bad.txt yields one
                // item described as "Import_1: bad.txt"; with no discard file the list is empty.
                var result = new List<FileDescription>();
                var fileName = GetDumpFileName();
                if (!String.IsNullOrEmpty(fileName))
                {
                    var item = new FileDescription(ToadFile.GenerateFullPath(fileName));
                    item.Description = Name + ": " + Path.GetFileName(fileName);
                    result.Add(item);
                }
                return result;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon
        {
            get { return 14; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DatabaseConnectionActivity Connection
        {
            // Execute replaces this with the enclosing DatabaseConnectionActivity when the
            // activity has one as parent.
            get { return this.dBConnectionActivity; }
            set { this.dBConnectionActivity = value;}
        }
        
    }
}
