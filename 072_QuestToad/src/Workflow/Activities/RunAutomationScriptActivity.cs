/*
 * Runs another automation script as a child of the current workflow. It takes either embedded
 * script XML or a file path, extracts the script's embedded workflow source into a file beside it,
 * runs that file in a private engine, and pumps the UI message loop until an engine event signals
 * that the run is over. The engine event handlers are wired in the constructor. They log build and
 * run outcomes, and on a failed build they set the global exit code to 999. After the run, Execute
 * copies the global exit code into the first predefined variable, logs it, and may throw for codes
 * 999 or 111. The current script path, the working directory, the running flag and the wait-idle
 * flag are shared global state; the code sets them for the child and puts them back afterwards.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing.Design;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Automation.Document;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// A workflow activity whose single predefined variable, at index 0, receives the child
    /// script's return code after each run.
    /// </summary>
    [InstanceNameBase("Run_Script_")]
    [ActivityValidator(typeof(RunAutomationScriptActivityValidator))]
    [ToolboxCaption(typeof(RunAutomationScriptActivity), "Run Automation Script")]
    [Snippet(typeof(RunAutomationScriptActivitySnippet))]
    [System.ComponentModel.ToolboxItem(typeof(SystemToolBoxItem))]
    [ToolBoxOrder(8)]
    [Designer(typeof(RunAutomationScriptActivityDesigner))]
    [Description("Execute another Automation script")]
    [ToolboxBitmap(typeof(RunAutomationScriptActivity), "RunAutomationScript.RunAutomationScriptActivityImage.png")]
    public sealed class RunAutomationScriptActivity : BaseActivity
    {
        /// <summary> reset event used to determine when the workflow is complete </summary>
        private ManualResetEvent resetEvent;

        /// <summary>
        /// Each instance gets its own engine. Execute disposes it and sets it to null after the
        /// first run, whichever way that run ends.
        /// </summary>
        [NonSerialized]
        private Engine engine = new Engine();
        /// <summary>
        /// An empty path makes Execute skip the run entirely and just close.
        /// </summary>
        private string automationScript = string.Empty;
        /// <summary>
        /// Holds embedded script XML. Execute uses it instead of the path only when the global
        /// embedded flag is set and this text is non-empty.
        /// </summary>
        private string scriptEmbed = string.Empty;
        /// <summary>
        /// Filled lazily by InitializePredefinedVars, so readers should go through Variables or
        /// ReturnCodeVar rather than this field.
        /// </summary>
        private readonly List<VariableDescription> variables = new List<VariableDescription>();

        /// <summary>
        /// Handlers are attached once here. Engine_Complete and Engine_BuildFailed release the wait
        /// loop in RunAutomationScript; Engine_BuildStarted and Engine_BuildCompleted only log.
        /// </summary>
        public RunAutomationScriptActivity()
        {
            // wire up messaging
            engine.Complete += Engine_Complete;
            engine.BuildStarted += Engine_BuildStarted;
            engine.BuildFailed += Engine_BuildFailed;
            engine.BuildCompleted += Engine_BuildCompleted;
        }

        /// <summary> Executes the activity </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode the activity's type name is appended to the action log before anything
            // else happens.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry(@"Automation." + executionContext.Activity.GetType().Name, null);
            }

            if (!string.IsNullOrEmpty(automationScript))
            {
                // The service is fetched before the try block so the catch block can hand it to
                // HandleException.
                var service = executionContext.GetService<ToadWorkflowService>();

                try
                {
                    service.LogMessage(494, Global.GetString(typeof(RunAutomationScriptActivity),
                        "Executing Automation Script: {0}", automationScript));

                    //Set flag to indicate a child script is currently running
                    ToadFile.RunningAutomationScript = true;

                    // Example: with the embedded flag on and ScriptEmbed holding XML, the XML is
                    // run and AutomationScript only appears in the log line above.
                    if (ToadFile.UseEmbeddedSql && !string.IsNullOrEmpty(ScriptEmbed))
                    {
                        RunAutomationScript(ScriptEmbed);
                    }
                    else
                    {
                        RunAutomationScript(automationScript);
                    }

                    //Returns
                    Variables[0].Variable_ObjectValue = Global.ExitCode;

                    //Progagate the returned RETURN code to the calling parent
                    if ((int) Variables[0].Variable_ObjectValue == 999)
                    {
                        service.LogMessage(494, Global.GetString(typeof(RunAutomationScriptActivity),
                             "Automation Script had fatal error: Return Code = {0}", Global.ExitCode));
                        // The return codes are surfaced as errors only under stopOnError. With any
                        // other setting, 999 or 111 is logged and the activity carries on. A
                        // thrown ApplicationException goes to the catch block below, not to the
                        // caller.
                        if (OnError == ErrorAction.stopOnError)
                        {
                            throw new ApplicationException("Automation Script Activity Failed");
                        }
                    }
                    else if ((int) Variables[0].Variable_ObjectValue == 111)
                    {
                        service.LogMessage(494, Global.GetString(typeof(RunAutomationScriptActivity),
                            "Automation Script had error but continued: Return Code = {0}", Global.ExitCode));
                        if (OnError == ErrorAction.stopOnError)
                        {
                            throw new ApplicationException("Automation Script Activity had error and continued to completion");
                        }
                    }
                    else
                    {
                        service.LogMessage(494, Global.GetString(typeof(RunAutomationScriptActivity),
                            "Automation Script Complete without error: Return Code = {0}", Global.ExitCode));
                    }
                }
                catch (Exception e)
                {
                    // Both engine or IO failures and the deliberate stop-on-error exceptions end
                    // up here.
                    HandleException(e, service);
                }
                finally
                {
                    // The null check lets the finally block run without failing when the engine is
                    // already gone.
                    if (engine != null)
                    {
                        //Dispose of the child script engine
                        engine.Dispose();
                        engine = null;
                    }
                    //Child automation script is complete, reset flag
                    ToadFile.RunningAutomationScript = false;
                }
            }
            // The activity reports Closed on every path, including after HandleException has dealt
            // with a failure.
            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Blocks until the child engine signals completion or a failed build. Input whose text
        /// contains an XML declaration is treated as script XML; anything else is treated as a file
        /// path.
        /// </summary>
        private void RunAutomationScript(string script)
        {
            var newFile = string.Empty;
            var oldFile = script;
            var originalScriptPath = ToadFile.CurrentScriptPath;

            //Get the embedded script if it exists
            if (script.Contains(@"<?xml version="))
            {
                // The XML is written, encoded as Unicode, to a fixed file name inside the parent
                // script's folder, replacing any earlier copy.
                oldFile = Path.Combine(originalScriptPath, @"ChildAutomationScript.tas");
                var fs = new FileStream(oldFile, FileMode.Create, FileAccess.Write, FileShare.None);
                var s = new StreamWriter(fs, System.Text.Encoding.Unicode);
                s.Write(script);
                s.Flush();
                s.Close();
            }
            else
            {
                // For a path, the script's folder becomes the current script path and working
                // directory, so relative paths inside the child resolve against that folder.
                oldFile = Path.GetFullPath(script);
                ToadFile.CurrentScriptPath = Path.GetDirectoryName(oldFile);
                Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
            }

            // The script file is XML for ScriptDocument. Its Xoml part is written out as a
            // separate file, which is what the engine actually runs.
            var serializer = new XmlSerializer(typeof (ScriptDocument));
            using (var stream = new FileStream(oldFile, FileMode.Open, FileAccess.Read))
            {
                var scriptDocument = (ScriptDocument)serializer.Deserialize(stream);
                // The Xoml name comes from the script content, so it is confined to the script's
                // folder; an out-of-folder name throws InvalidDataException, which Execute then
                // handles.
                newFile = CombineWithinFolder(Path.GetDirectoryName(oldFile), scriptDocument.Xoml.Name);
                using (var writer = new StreamWriter(newFile))
                {
                    writer.Write(scriptDocument.Xoml.Source);
                    writer.Flush();
                }
            }
            
            // If no workflow file was produced, nothing runs and the wait is skipped.
            if(File.Exists(newFile))
            {
                // A fresh unsignalled event is created for each run. The engine handlers set it
                // only when it is non-null.
                resetEvent = new ManualResetEvent(false);
                try
                {
                    engine.Run(newFile, new ToadWorkflowService());
                    // The data adapter's wait-idle flag is switched off while waiting and restored
                    // to its previous value in the finally block.
                    bool remWaitIdle = ToadDataAdapter.WaitIdle;
                    if (remWaitIdle)
                    {
                        ToadDataAdapter.WaitIdle = false;
                    }

                    try
                    {
                        // The loop polls every 250 ms and calls DoEvents between polls, so UI
                        // messages keep flowing while this thread waits. There is no timeout: the
                        // loop ends only when a handler sets the event.
                        Application.DoEvents();
                        while (!resetEvent.WaitOne(250, false))
                        {
                            Application.DoEvents();
                        }
                    }
                    finally
                    {
                        ToadDataAdapter.WaitIdle = remWaitIdle;
                    }
                }
                finally
                {
                    //Remove the temporary child script files
                    if (File.Exists(newFile))
                    {
                        // The relative name resolves against the process working directory as it
                        // stands at this point.
                        if(File.Exists(@"ChildAutomationScript.tas"))
                        {
                            File.Delete(@"ChildAutomationScript.tas");
                        }
                        File.Delete(newFile);
                    }

                    // The parent's script path and working directory are restored only if a path
                    // was recorded before the run.
                    if(!string.IsNullOrEmpty(originalScriptPath))
                    {
                        ToadFile.CurrentScriptPath = originalScriptPath;
                        Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                    }
                }
            }
        }

        /// <summary>
        /// Joins a name onto a folder and rejects any result outside that folder. Example: folder
        /// C:\s with name a.xoml gives C:\s\a.xoml. Name ..\b.xoml gives C:\b.xoml, which lacks the
        /// prefix C:\s\ and throws. A null or empty folder means the current directory. Rooted
        /// names are checked the same way, because Path.Combine returns them unchanged.
        /// </summary>
        private static string CombineWithinFolder(string folder, string name)
        {
            var combined = Path.Combine(folder ?? string.Empty, name);
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? @"." : folder);
            var separator = Path.DirectorySeparatorChar.ToString();
            // The trailing separator stops a sibling folder such as C:\sx from passing as a child
            // of C:\s. The prefix test below ignores case.
            var prefix = baseFull.EndsWith(separator) ? baseFull : baseFull + separator;
            if (!Path.GetFullPath(combined).StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Script name must refer to a file inside the script folder");
            }
            return combined;
        }

        /// <summary>
        /// Turns the child runtime's execution status into a log entry: exception gives 486 with
        /// "Failed", success gives 485 with the event message, and any other status gives 486 with
        /// "Completed with errors". Last of all it sets the reset event to end the wait loop.
        /// </summary>
        private void Engine_Complete(EngineEventArgs e)
        {
            var service = engine.Runtime.GetService<ToadWorkflowService>();
            //Restore create connection document state
            Global.CreateConnectionDocumentsEnabled = true;

            int logCode;
            string message;

            // log the message in the event log
            if (service.ExecutionStatus == ExecuteStatus.ExecutionException)
            {
                // log the exception in the event log
                logCode = 486;
                message = @"Failed";
            }
            else if (service.ExecutionStatus == ExecuteStatus.ExecutionSuccess)
            {
                logCode = 485;
                message = e.Message;
            }
            else
            {
                // check if they want to be notified of the exception
                var emailAct = BindVariableCheck.GetExceptionEmailActivity(this);
                if (emailAct != null)
                {
                    emailAct.SendExceptionEmail(service);
                }

                logCode = 486;
                message = @"Completed with errors";
            }

            service.LogMessage(logCode, message);

            if (resetEvent != null)
            {
                resetEvent.Set();
            }
        }

        /// <summary>
        /// Resets the child service's status to NotExecuted at the start of a build, so
        /// Engine_Complete never sees a status left over from an earlier run.
        /// </summary>
        private void Engine_BuildStarted(EngineEventArgs e)
        {
            var service = engine.Runtime.GetService<ToadWorkflowService>();
            service.ExecutionStatus = ExecuteStatus.NotExecuted;
            service.LogMessage(494, e.Message);
        }

        /// <summary>
        /// Logs compiler output and sets the exit code to 999, which Execute later reports as a
        /// fatal error. It also sets the reset event so the wait loop ends on a failed build too.
        /// </summary>
        private void Engine_BuildFailed(EngineEventArgs e)
        {
            var service = engine.Runtime.GetService<ToadWorkflowService>();
            CheckforEmailOnErrorWarning(service);
            CheckErrorsAndWarnings(e, service);
            service.LogMessage(330, e.Message);
            Global.ExitCode = 999;

            //Restore create connection document state
            Global.CreateConnectionDocumentsEnabled = true;

            if (resetEvent != null)
            {
                resetEvent.Set();
            }
        }

        /// <summary>
        /// Unlike a failed build, a successful one does not signal the reset event; waiting
        /// continues until Engine_Complete.
        /// </summary>
        private void Engine_BuildCompleted(EngineEventArgs e)
        {
            var service = engine.Runtime.GetService<ToadWorkflowService>();
            CheckforEmailOnErrorWarning(service);
            CheckErrorsAndWarnings(e, service);
            service.LogMessage(494, e.Message);
            //Restore create connection document state
            Global.CreateConnectionDocumentsEnabled = true;
        }

        /// <summary>
        /// Logs the warning only when a default description activity exists, its EmailOnError is
        /// false and ShowEmailOnErrorWarning is true.
        /// </summary>
        private void CheckforEmailOnErrorWarning(ToadWorkflowService service)
        {
            var defaultDescrip = BindVariableCheck.GetDefaultDescriptionActivity(this);

            if (defaultDescrip != null)
            {
                // if the email on error isn't false than there is exception handling code at top level -> don't show warning
                if (!defaultDescrip.EmailOnError && defaultDescrip.ShowEmailOnErrorWarning)
                {
                    service.LogMessage(199,
                        "Warning: No Exception Handler. To send an Email when there is an error, change the value of Email on Error to true and enter email values.");
                }
            }
        }

        /// <summary>
        /// Acts only when the event arguments carry compiler results. Warnings are logged under
        /// code 199 and errors under 330. CS0618 entries are skipped and WF419 entries are not
        /// logged.
        /// </summary>
        private void CheckErrorsAndWarnings(EngineEventArgs e, ToadWorkflowService service)
        {
            var compilerResult = e as CompilerResultEventArgs;

            if (compilerResult != null)
            {
                foreach (CompilerError err in compilerResult.CompilerResults.Errors)
                {
                    //CS0618 - Mono Compiler warning does not relate
                    if (err.ErrorNumber.Equals(@"CS0618")) continue;

                    int logCode = 330;
                    if (err.IsWarning)
                    {
                        logCode = 199;
                    }

                    // Name-clash errors get two explanatory lines logged around the compiler text.
                    if (err.ErrorNumber == @"CS0542")
                    {
                        service.LogMessage(logCode, Global.GetString(typeof(AutomationForm),
                            @"Activities must have unique names and not contain part of a parent class name"));
                        service.LogMessage(logCode, err.ErrorText);
                        service.LogMessage(logCode, Global.GetString(typeof(AutomationForm),
                            @"Please rename the activity listed above"));
                    }
                    else
                    {
                        if (err.ErrorNumber != @"WF419")
                        {
                            service.LogMessage(logCode, err.ErrorText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same snippet type named in the class's Snippet attribute.
        /// </summary>
        public override Type SnippetType()
        {
            return typeof(RunAutomationScriptActivitySnippet);
        }

        #region public Variable members

        /// <summary>
        /// Hidden from the property grid and from designer serialization. Reading it always yields
        /// a list with the return-code entry at index 0.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<VariableDescription> Variables
        {
            get
            {
                InitializePredefinedVars();
                return variables;
            }
        }

        [Browsable(true)]
        [Description("Please specify the automation script")]
        [DisplayName("Automation Script")]
        [PropertyOrder(1)]
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string AutomationScript
        {
            get { return automationScript; }
            set
            {
                automationScript = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ScriptEmbed
        {
            get { return scriptEmbed; }
            set
            {
                scriptEmbed = value;
            }
        }

        [Browsable(true)]
        [Description("Please specify script return code variable name")]
        [DisplayName("ReturnCode Variable")]
        [PropertyOrder(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReturnCodeVar
        {
            // Both accessors initialize first, so the index 0 access cannot fail on a fresh
            // instance.
            get
            {
                InitializePredefinedVars();
                return Variables[0].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                // A null or empty value falls back to the default name: an activity named
                // Run_Script_1 gets Run_Script_1_RCODE.
                Variables[0].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + @"_RCODE";
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Adds the return-code variable only while the list is empty. It is a Number starting at
        /// -1 until Execute stores the exit code. The name is taken from Name at the time of the
        /// first call.
        /// </summary>
        private void InitializePredefinedVars()
        {
            if (variables.Count == 0)
            {
                var varReturnCode = new VariableDescription();
                varReturnCode.Variable_Name = Name + @"_RCODE";
                varReturnCode.Variable_Type = VarType.Number;
                varReturnCode.Variable_ObjectValue = -1;
                variables.Add(varReturnCode);
            }
        }

        #endregion
    }
}
