/*
 * A workflow activity that launches an external program, can wait for it, and reports its output
 * and exit code to the script log. SetUpProcess builds the Process. Execute starts it and adjusts
 * its window, and MonitorProcess starts two reader threads that log standard output and standard
 * error line by line. When waiting, Execute allows up to WaitMin minutes, kills the program on
 * timeout, and pulses the readers through WaitforthreadExit so they can end. Redirection, and with
 * it the readers and the return code, happens only when Verb is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Quest.Toad.Workflow;
using Quest.Toad.Workflow.UI;
using System.IO;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    [ActivityValidator(typeof(RunActivityValidator))]
    [ToolboxBitmap(typeof(RunActivity), "Run.RunActivityImage.png")]
    [ToolboxCaption(typeof(RunActivity), "Run Program")]
    [InstanceNameBase("Run_")]
    [ToolBoxOrder(7)]
    [ToolboxItem(typeof(SystemToolBoxItem))]
    [Designer(typeof(RunActivityDesigner))]
    [Snippet(typeof(RunActivitySnippet))]
    [Description("Execute a batch file, program, or executable")]
    public sealed class RunActivity : BaseActivity
    {
        #region Fields (13) 

        /// <summary>
        /// Window-state values passed to the Win32 ShowWindow call after a redirected start.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_MAXIMIZE = 3;
        private const int SW_MINIMIZE = 6;

        private Process runProcess = null;
        /// <summary>
        /// Incremented by both reader threads and never reset, so stdout and stderr lines share one
        /// numbering that carries on across runs of the same instance.
        /// </summary>
        private int numOutputLines = 0;

        private ToadWorkflowService service = null;
        private RunActivityStream standardOut = null;
        private RunActivityStream standardError = null;
        /// <summary>
        /// Derived in Execute from waitMinutes. For the default 60 minutes it is 60 * 60000 =
        /// 3,600,000 ms.
        /// </summary>
        private int waitMillseconds = 0;       
        private string program = String.Empty;
        private string args = String.Empty;
        private string runDir = String.Empty;
        private string verb = String.Empty;
        private bool waitForExit = true;
        /// <summary>
        /// Recomputed by SetUpProcess on every run, so the initial true value applies only before
        /// the first run.
        /// </summary>
        private bool redirect = true;
        private int waitMinutes = 60;
        /// <summary>
        /// Index 0 holds the return-code variable, which InitializePredefinedVars creates the first
        /// time the list is read through a property.
        /// </summary>
        private List<VariableDescription> variables = new List<VariableDescription>();
        private RunStyle windowStyle = RunStyle.Minimized;

        #endregion Fields 
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        #region Methods (6) 


        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // Added for automation
            if (Global.BatchMode)
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);

            service = executionContext.GetService<ToadWorkflowService>();
            bool started = false;

            try
            {
                // This changes the current directory of the whole host process, not just the
                // started program, before anything runs.
                if (!String.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                service.LogMessage(511, Global.GetString(typeof(RunActivity), "Start run program {0}", Name));
                this.SetUpProcess();
                runProcess.Start();
                // Tells the finally block that Start succeeded, so it is safe to read the exit
                // state and to close.
                started = true;
                try
                {
                    // Window state is changed only for redirected starts, after waiting up to 10
                    // seconds for the program to become idle. A program without a graphical
                    // interface makes WaitForInputIdle throw InvalidOperationException, which is
                    // caught below.
                    if (redirect && runProcess.WaitForInputIdle(10000))
                    {
                        switch (WindowStyle)
                        {
                            case RunStyle.Maximized:
                                ShowWindow(runProcess.MainWindowHandle, SW_MAXIMIZE);
                                break;
                            case RunStyle.Minimized:
                                ShowWindow(runProcess.MainWindowHandle, SW_MINIMIZE);
                                break;
                            default:
                                ShowWindow(runProcess.MainWindowHandle, SW_SHOWNORMAL);
                                break;
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // Normal style needs no change, so the failed idle wait is logged only when
                    // Maximized or Minimized was requested.
                    if (WindowStyle != RunStyle.Normal)
                        service.LogMessage(199, Global.GetString(typeof(RunActivity), "{0} did not respond to idle. Unable to change window state.", Name));
                }
                // The readers drain both redirected pipes, so a program writing a lot of output
                // does not stall on a full pipe while Execute waits.
                this.MonitorProcess();
                if (waitForExit)
                {
                    waitMillseconds = waitMinutes * 60000;
                    if (!runProcess.WaitForExit(waitMillseconds))
                    {
                        // Killing the program closes its pipes, so the readers' ReadLine calls
                        // reach end of stream before WaitforthreadExit runs.
                        runProcess.Kill();
                        service.LogMessage(511, Global.GetString(typeof(RunActivity), "{0} program exceeded wait time and was terminated.", Name));
                    }
                    // Wakes both readers out of Monitor.Wait once the program has exited or been
                    // killed.
                    this.WaitforthreadExit();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, service);
            }
            finally
            {
                try
                {
                    // The return code is read only for redirected runs that have ended. With Wait
                    // false the program is usually still running, so Variables[0] keeps its old
                    // value.
                    if (redirect && started && runProcess.HasExited)
                    {
                        Variables[0].Variable_ObjectValue = runProcess.ExitCode;
                        service.LogMessage(487, Global.GetString(typeof(RunActivity), "Return Code variable \"{0}\" set to {1}", Variables[0].Variable_Name, runProcess.ExitCode));
                        // A nonzero exit code, such as 1, is treated as a failure and goes through
                        // HandleException like any other error.
                        if (runProcess.ExitCode == 0)
                            service.LogMessage(511, Global.GetString(typeof(RunActivity), "{0} finished execution with return code 0", Name));
                        else
                            HandleException(new System.Exception(Global.GetString(typeof(RunActivity), "Failed execution with return code {0}", runProcess.ExitCode)), service);
                    }
                 }
                finally
                {
                    // This releases the process handle and redirected streams even when an
                    // exception was thrown above, unless reader threads may still be reading.
                    if (runProcess != null && (!started || !redirect || waitForExit))
                        runProcess.Close();
                }
            }

            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Runs on the stdout reader thread. The first block pulses MonitorProcess, which waits on
        /// this same Thread object. It takes the stream wrapper's lock before releasing the Thread
        /// lock, so MonitorProcess resumes only once this thread owns the wrapper.
        /// </summary>
        private void ReadOutputData(Object data)
        {
            lock (Thread.CurrentThread)
            {
                Monitor.Pulse(Thread.CurrentThread);
                Monitor.Enter(data);
            }
            try
            {
                RunActivityStream output = (RunActivityStream)data;
                string text;

                // ReadLine returns null when the program's end of the pipe is closed, for example
                // when it exits or is killed.
                while ((text = output.StreamToRead.ReadLine()) != null)
                {
                    numOutputLines++;
                    if (text.Length > 0)
                        service.LogMessage(511, Global.GetString(typeof(RunActivity), "{0} Out Message {1}: {2}", Name, numOutputLines, text));
                }
                // Releases the wrapper lock and blocks until WaitforthreadExit pulses. With Wait
                // false, Execute never calls it and this thread stays here.
                Monitor.Wait(data);
            }
            finally
            {
                Monitor.Exit(data);
            }
        }

        /// <summary>
        /// The stderr counterpart of ReadOutputData, with the same start and stop handshake. Each
        /// non-empty line is reported as an error according to OnError.
        /// </summary>
        private void ReaderrorData(Object data)
        {
            lock (Thread.CurrentThread)
            {
                Monitor.Pulse(Thread.CurrentThread);
                Monitor.Enter(data);
            }
            try
            {
                RunActivityStream output = (RunActivityStream)data;
                string text;

                while ((text = output.StreamToRead.ReadLine()) != null)
                {
                    numOutputLines++;
                    if (text.Length > 0)
                    {
                        string message = Global.GetString(typeof(RunActivity), "{0} Error Message: {1}", Name, text);
                        // stopOnError logs the line as an error and continueOnError logs it as an
                        // ignored error. Any other OnError value logs nothing, although the line
                        // is still counted.
                        switch (OnError)
                        {
                            case ErrorAction.stopOnError:
                                service.LogError(new Exception(message));
                                break;
                            case ErrorAction.continueOnError:
                                service.LogIgnoreError(new Exception(message));
                                break;
                        }
                    }
                }
                Monitor.Wait(data);
            }
            finally
            {
                Monitor.Exit(data);
            }
        }

        /// <summary>
        /// Builds a fresh Process on each run. Program is used as given, while Arguments go through
        /// bind-variable substitution first.
        /// </summary>
        private void SetUpProcess()
        {
            runProcess = new Process();
            runProcess.StartInfo.FileName = Program;
            runProcess.StartInfo.Arguments = BindVariableCheck.SubstituteVarsAndCheck(this, Arguments);
            runProcess.StartInfo.Verb = verb;
            runProcess.StartInfo.WorkingDirectory = runDir;
            // This sets the style at launch. Execute also calls ShowWindow afterwards for
            // redirected starts, where shell execution is off.
            switch (WindowStyle)
            {
                case RunStyle.Maximized:
                    runProcess.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    break;
                case RunStyle.Minimized:
                    runProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    break;
                default:
                    runProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    break;
            }
            // A verb needs shell execution, which cannot be combined with redirected streams.
            // Redirection and UseShellExecute false are therefore chosen only when Verb is empty.
            redirect = String.IsNullOrEmpty(runProcess.StartInfo.Verb);
            if (redirect)
            {
                runProcess.StartInfo.UseShellExecute = false;
                runProcess.StartInfo.RedirectStandardError = true;
                runProcess.StartInfo.RedirectStandardOutput = true;
            }
        }
        /// <summary>
        /// Starts the stderr reader and then the stdout reader. For each one it holds the Thread
        /// object's lock, starts the thread and waits for its pulse. When this method returns, both
        /// readers therefore already own their stream wrapper locks.
        /// </summary>
        private void MonitorProcess()
        {
            if (redirect)
            {
                standardOut = new RunActivityStream(runProcess.StandardOutput);
                standardError = new RunActivityStream(runProcess.StandardError);

                Thread errorThread;
                errorThread = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(ReaderrorData));
                lock (errorThread)
                {
                    errorThread.Start((Object)standardError);
                    // Monitor.Wait releases the Thread lock so the new thread can enter it and
                    // pulse back.
                    Monitor.Wait(errorThread);
                }
                Thread outThread;
                outThread = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(ReadOutputData));
                lock (outThread)
                {
                    outThread.Start((Object)standardOut);
                    Monitor.Wait(outThread);
                }

            }
        }

        /// <summary>
        /// Each lock is granted only after its reader has finished reading and reached
        /// Monitor.Wait, which releases the wrapper. The pulses therefore cannot arrive early and
        /// be lost. The readers wake only after both locks are released here.
        /// </summary>
        private void WaitforthreadExit()
        {
            if (redirect)
            {
                lock (standardOut)
                {
                    lock (standardError)
                    {
                        Monitor.Pulse(standardOut);
                        Monitor.Pulse(standardError);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the return-code variable only when the list is empty, so repeated calls from the
        /// properties add it once. It is named from Name, for example Run_1 gives Run_1_RCODE, and
        /// starts at -1 until a redirected run stores the exit code.
        /// </summary>
        private void InitializePredefinedVars()
        {
            if (variables.Count == 0)
            {
                VariableDescription varDescriptor = new VariableDescription();
                varDescriptor.Variable_Name = Name + "_RCODE";
                varDescriptor.Variable_Type = VarType.Number;
                varDescriptor.Variable_ObjectValue = -1;
                variables.Add(varDescriptor);
            }
        }
        #endregion Methods 

        #region Properties (8) 

        [Description("Please specify the program path.")]
        [DefaultValue("")]
        [PropertyOrder(1)]
        [Editor(typeof(SelectFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Program
        {
            get { return program; }
            set { program = value; }
        }

        [Description("Please specify any program arguments.")]
        [DefaultValue("")]
        [Browsable(true)]
        [PropertyOrder(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Arguments
        {
            get { return args; }
            set { args = value; }
        }

        [Description("Please specify directory to run program in.")]
        [DefaultValue("")]
        [Editor(typeof(SelectFolderEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DisplayName("Run Directory")]
        [PropertyOrder(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string RunDir
        {
            get { return runDir; }
            set { runDir = value; }
        }

        [Description("Please specify how the program should run.")]
        [DefaultValue(RunStyle.Minimized)]
        [Browsable(true)]
        [DisplayName("Run Style")]
        [PropertyOrder(4)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public RunStyle WindowStyle
        {
            get { return windowStyle; }
            set { windowStyle = value; }
        }

        [Description("Please specify verb.")]
        [DefaultValue("")]
        [PropertyOrder(5)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Verb
        {
            get { return verb; }
            set { verb = value; }
        }

        [Description("Please specify whether to wait for program to exit.")]
        [DefaultValue(true)]

        [Browsable(true)]
        [DisplayName("Wait")]
        [PropertyOrder(6)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Wait
        {
            get { return waitForExit; }
            set { waitForExit = value; }
        }

        [Description("Please specify how many minutes to wait for program to exit before canceling.")]
        [DefaultValue(60)]
        [Browsable(true)]
        [DisplayName("Cancel After N Minutes")]
        [PropertyOrder(7)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int WaitMin
        {
            get { return waitMinutes; }
            set
            {
                // The order of assignment matters. If Wait is already false, any value is stored
                // as 0, so Wait false followed by WaitMin 30 gives 0.
                if (!Wait)
                    waitMinutes = 0;
                else
                    waitMinutes = value;
            }
        }

        [Browsable(true)]
        [Description("Please specify program return code variable name")]
        [DisplayName("ReturnCode Variable")]
        [PropertyOrder(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReturnCodeVar
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                // A null or empty name falls back to Name plus _RCODE, so the variable always has
                // a name.
                Variables[0].Variable_Name = !String.IsNullOrEmpty(value) ? value : Name + "_RCODE";
            }
        }


        /// <summary>
        /// Not serialized itself; only the variable's name persists, through ReturnCodeVar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<VariableDescription> Variables
        {
            get
            {
                InitializePredefinedVars();
                return variables;
            }
        }
        #endregion Properties 
    }
}
