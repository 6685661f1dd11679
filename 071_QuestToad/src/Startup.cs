/*
 * Runs the process from launch to exit. Main sets COM security and exception routing, then reads
 * command-line switches that can end the run early: a profiling relaunch, install-time init,
 * license editing or checking, and beta or freeware expiry. It also hands command-line files to
 * another running process over a named channel when one answers. Otherwise it loads settings and
 * licensing, shows the splash form, waits while a worker thread loads assemblies and runs the
 * message loop. Afterwards it saves state, tidies caches and releases the named mutex. The splash
 * paints a stepped progress bar and disposes itself once the main form loads.
 */
using System;
using System.Configuration.Install;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;

using System.Windows.Forms;
using Quest.Toad.Exceptions.Unhandled;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.WebBrowser;
using Quest.Toad.Settings;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Cache;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Plugin;
using Quest.Toad.ActionManagement;
using Quest.Toad.Loading;
using System.Threading;
using Quest.Toad.Gui;
using Quest.Toad.Util.InterprocessDataCopy;
using Quest.Toad.ConnectionManager;
using System.Security.Principal;
using Quest.Elevation;
using System.Globalization;

namespace Quest.Toad
{
    public sealed class StartupForm : Form
    {
        private System.Windows.Forms.Control progress;
        private SplashControl splashControl1;
        /// <summary>
        /// The number of thirds of the progress bar to fill. LoadPlugins raises it from 1 to 2
        /// before waiting on the loader thread.
        /// </summary>
        int progressStep = 1;
        static string BetaDate = "6/29/2013";

        /// <summary>
        /// Receives exceptions escaping Windows Forms handlers on the UI thread. They are only
        /// reported, so the message loop keeps running.
        /// </summary>
        public static void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            NotificationManager.Exception(sender, e.Exception);
        }

        /// <summary>
        /// Last-chance handler for exceptions on any thread. It reports the exception, queues a
        /// wrapped copy saying the process will be aborted, then waits for the shutdown thread.
        /// </summary>
        public static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            NotificationManager.Exception(sender, (Exception)e.ExceptionObject);

            NotificationManager.PreProcessException(
                new ApplicationException(String.Format("Unhandled exception caused. Process is forced to be aborted."), (Exception)e.ExceptionObject));

            Thread th = ForceApplicationShutdown.ProcessUnhandledExcsAndShutdownApplication((Exception)e.ExceptionObject);
            // The wait keeps this handler from returning early, because the runtime ends the
            // process once an unhandled-exception handler returns.
            th.Join();

            // block threads other than main UI thread so that it wont crash before shutdown is completed
            if (Thread.CurrentThread.ManagedThreadId != Global.MainManagedThreadId)
            {
                Thread.CurrentThread.Join(-1);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // COM security has to be set before the process makes COM calls that marshal
            // interfaces, so this comes first. Calling it later would only yield RPC_E_TOO_LATE.
            ComSecurityInitializer.InitComSecurity();
            Global.InitMainDispatcherFromCurrentThread();
            // Subscribers are registered before the exception handlers below, so the first
            // reported exception already has somewhere to go.
            NotificationManager.AddSubscriber(new Exceptions.ExceptionSink());
            NotificationManager.AddSubscriber(new Exceptions.ExceptionLogger());

            // By default, unhandled exceptions are caught by the runtime for 
            //   the UI thread but not background threads.  Convert to our mechanism.
            Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomainUnhandledException);

            // Assemble our command line arguments
            Global.CommandLineArguments = new CommandLineArguments(args);

            // Any error inside is swallowed, so this step never stops startup.
            CreateGuardTempFile();

            Application.EnableVisualStyles();
            Application.DoEvents();

            DevExpress.Skins.SkinManager.EnableFormSkins();
            // Show Tabbed Document  ToolTips
            DevExpress.Utils.ToolTipController.DefaultController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;

            // Naming the UI thread makes it recognisable in logs and debuggers.
            Thread.CurrentThread.Name = "Toad UI Thread";

            // OCI error issue in Toad for Oracle 8.6 when close with alt+f4 shortcut
            // Altered from a constant of 25 background threads which is way too big in some cases
            // If it becomes clear that we need more thread, then we can increase it 
            int minThread, maxThreads;
            // The second out value is the completion-port limit, kept in minThread and passed back
            // unchanged. Only the worker limit is capped: a limit of 400 becomes 50, and a limit
            // of 50 or less is left alone.
            System.Threading.ThreadPool.GetMaxThreads(out maxThreads, out minThread);
            if (maxThreads > 50)
            {
                maxThreads = 50;
                System.Threading.ThreadPool.SetMaxThreads(maxThreads, minThread);
            }

            // Must be done after the Global.CommandLineArguments are instantiated
            if (Global.CommandLineArguments["datadir"] != null)
                Global.ApplicationDataDirectory = Global.CommandLineArguments["datadir"];

            // Profile mode starts a second copy of the executable with the CLR profiling variables
            // set, then this process shuts down. COR_ENABLE_PROFILING=1 turns profiling on, and
            // COR_PROFILER names the profiler's COM class.
            if (Global.CommandLineArguments["profile"] == "true")
            {
                ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Global.ApplicationDirectory, "Toad.exe"));
                if (psi.EnvironmentVariables.ContainsKey("COR_ENABLE_PROFILING"))
                    psi.EnvironmentVariables["COR_ENABLE_PROFILING"] = "1";
                else
                    psi.EnvironmentVariables.Add("COR_ENABLE_PROFILING", "1");
                if (psi.EnvironmentVariables.ContainsKey("COR_PROFILER"))
                    psi.EnvironmentVariables["COR_PROFILER"] = "{6F94D869-5049-4c08-9B10-AB6BC0F12C72}";
                else
                    psi.EnvironmentVariables.Add("COR_PROFILER", "{6F94D869-5049-4c08-9B10-AB6BC0F12C72}");
                // Uses ApplicationDataDirectory, so a datadir switch handled just above also moves
                // this log.
                string profileLog = Path.Combine(Global.ApplicationDataDirectory, "ToadProfile.log");
                if (psi.EnvironmentVariables.ContainsKey("LOG_FILENAME"))
                    psi.EnvironmentVariables["LOG_FILENAME"] = profileLog;
                else
                    psi.EnvironmentVariables.Add("LOG_FILENAME", profileLog);
                // Environment variable changes only reach the child process when UseShellExecute
                // is false.
                psi.UseShellExecute = false;

                MessageBox.Show(Global.GetString(typeof(StartupForm),
                   "The Toad profiler is based on DotNetProfiler, Copyright (c) 2006 Alex Morgan (alex@profiler.example) " +
                       "provided under the following license.\r\n \r\n" +
                       "This software is provided 'as-is', without any express or implied warranty. " +
                       "In no event will the author be held liable for any damages arising from the use of this software. " +
                       "Permission to use, copy, modify, distribute and sell this software for any purpose is hereby granted " +
                       "without fee, provided that the above copyright notice appear in all copies and that both that copyright " +
                       "notice and this permission notice appear in supporting documentation."), Global.GetString(typeof(StartupForm), "Toad Profiler"));
                Process.Start(psi);
                return ForceApplicationShutdown.Shutdown(false, false);
            }

            if (Global.CommandLineArguments["batch"] == "true")
                Global.BatchMode = true;

            // This receives the Mutex constructor's createdNew flag. It is true when this call
            // created the named mutex and false when another process already has it open, so
            // !runningAlready below means another process exists.
            bool runningAlready; // if an instance of Toad is already running		
            Global.ToadMutex = new Mutex(false, Global.MutexAppCode, out runningAlready);

            // The prestart switch only counts when it is the sole parameter. Prestart alone sets
            // PreStart, but prestart together with batch does not.
            Global.PreStart = Global.CommandLineArguments["prestart"] == "true" && Global.CommandLineArguments.Parameters.Count == 1;
            // When another process holds the mutex and no parameters were given, the files are
            // offered on the prestart channel. A positive Send result clears this run's parameters
            // and files and turns it into a PreStart run, which later skips the splash and the
            // command-line hand-off.
            if (!runningAlready && Global.CommandLineArguments.Parameters.Count == 0)
            {
                // improves application start up time on the second run
                InterprocessDataCopy pipe = new InterprocessDataCopy();
                string channelName = "ToadStudioPreStart" + Global.MutexAppCode;
                pipe.Channels.Add(channelName);
                if (pipe.Channels[channelName].Send(GetCommandLineFiles(), true) > 0)
                {
                    Global.CommandLineArguments.Parameters.Clear();
                    Global.CommandLineArguments.Files.Clear();
                    Global.PreStart = true;
                }
            }

            PluginHookup.Hookup();

            // Log the account type we're running under.
            string accountType = "Unknown";
            // Any failure while checking identity or elevation leaves accountType as Unknown. The
            // value only feeds the log entry.
            try
            {
                WindowsIdentity id = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(id);
                bool reallyVistaRunningAsStandardUser = ElevationTools.IsReallyVista()
                   && !ElevationTools.IsElevated();

                // The role is checked first, so UAC is logged only when the Administrator test
                // fails.
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    accountType = "Administrator";
                }
                else if (reallyVistaRunningAsStandardUser)
                {
                    //
                    //  This catches the Vista UAC case.  User is running as standard in
                    //  a vista+ OS.  The user is capable of performing admin actions if 
                    //  they choose TO (prompts and annoys them with UAC prompt at the time
                    //  of the admin action.
                    //
                    accountType = "UAC";
                }
                else
                    accountType = "User";
            }
            catch { }

            ActionInvoker.AppendLogEntry("ApplicationInitializationStarted", accountType);

            // Set before any dialog or form below is created, so later resource lookups on this
            // thread use that culture.
            if (Global.CommandLineArguments["ui"] != null)
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Global.CommandLineArguments["ui"]);

            // A load failure is reported but not thrown. The null check below then supplies
            // defaults.
            try
            {
                Global.Settings = ToadSettings.LoadSettings();
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(null, ex);
            }
            if (Global.Settings == null)
            {
                Global.Settings = new ToadSettings();
                Global.Settings.SetupDefaults();
                // Stored at once: the passwords saved in Connections.xml from now on are encrypted
                // with this settings' EncryptionIV, which a run that never exits cleanly would lose.
                Global.Settings.SaveSettings();
            }
            // Applied once settings are known to be non-null and before any license dialog or
            // splash form exists, so those pick up the look.
            Global.Settings.ApplyLookAndFeel();

            // Install-time initialisation clears the extension cache and, for each action module,
            // requests the extension of every plugin assembly that declares an extension type. It
            // then exits without showing any UI.
            if (Global.CommandLineArguments["installinit"] != null)
            {
                AssemblyExtensionHandler.ClearCache();
                ActionManager.Init();
                foreach (KeyValuePair<string, ActionModule> kp in ActionManager.Modules) {
                    if (kp.Value.AssemblyPaths != null) {
                        foreach (PluginAssembly asm in kp.Value.AssemblyPaths) {
                            if (asm.AssemblyExtensionType != null)
                                AssemblyExtensionHandler.GetExtension(asm);

                        }
                    }
                }
                return ForceApplicationShutdown.Shutdown(false, false);
            }

            // License editing shows only the license dialog at startup position and exits whatever
            // the dialog returns.
            if (Global.CommandLineArguments["license"] == "edit")
            {
                using (LicenseForm lic = new LicenseForm())
                {
                    lic.StartUp = true;
                    lic.StartPosition = FormStartPosition.CenterScreen;
                    lic.ShowDialog();
                }
                return ForceApplicationShutdown.Shutdown(false, false); ;
            }
            else if (Global.CommandLineArguments["license"] == "checkanalyst")
            {
                // The result is discarded; the process exits either way.
                MapValidation.IsValidAnalystLicense();
                return ForceApplicationShutdown.Shutdown(false, false); ;
            }

            // expire beta
            if (Global.IsBeta && MapValidation.IsExpiredAppDate(BetaDate))
            {
                DialogResult dr = MessageBox.Show(
                   Global.GetString(typeof(StartupForm), "This BETA period has expired. We will redirect you to Quest's website to download the latest version."),
                 Global.ApplicationTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (dr == DialogResult.OK)
                    Process.Start(ToadResolver.ResolveLink(ToadSettings.ToadStudioOnlineURL));
                return ForceApplicationShutdown.Shutdown(false, false); ;
            }
            // Support for migration of license keys from 1.x to 2.x
            if (Global.FirstRunOnNewVersion)
                Migration.MigrateLicenseKey();

            // If licensing fails to initialise, expired freeware ends the run. Otherwise the
            // license dialog is shown, and only an Abort result ends the run; any other result
            // continues startup.
            if (!MapValidation.Initialize())
            {
                if (MapValidation.IsExpiredFreeware)
                {
                    MessageBox.Show(Global.GetString(typeof(StartupForm), "The Freeware period has expired.  Please visit Quest's website to download the latest version."),
                    Global.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return ForceApplicationShutdown.Shutdown(false, false); ;
                }
                else
                {
                    using (LicenseForm edit = new LicenseForm())
                    {
                        edit.StartUp = true;
                        edit.StartPosition = FormStartPosition.CenterScreen;
                        if (edit.ShowDialog() == DialogResult.Abort)
                            return ForceApplicationShutdown.Shutdown(false, false); ;
                    }
                }
            }

            if (Global.IsBeta) Global.BetaDateStr = BetaDate;

            // Suppress the asking of this question of a new user by setting the 
            // preference from the CLI - Usually used for scripted installations
            if (Global.CommandLineArguments["feedback"] != null)
            {
                // Marks the question as asked and stores the choice. Only the exact value true
                // allows reporting; any other value turns it off.
                Global.Settings.AskedUsageReporting = true;
                Global.Settings.AllowUsageReporting = Global.CommandLineArguments["feedback"] == "true";
            }

            // Batch and PreStart runs never hand their files to another process.
            if (!Global.BatchMode && !Global.PreStart)
            {
                // Reached only when another process holds the mutex and multiple processes are not
                // allowed. A positive Send result ends this process; otherwise it carries on as
                // the running instance.
                if (!Global.Settings.AllowMultipleToadProcesses && !runningAlready)
                {
                    // If another instance is already running:
                    InterprocessDataCopy pipe = new InterprocessDataCopy();
                    string channelName = "ToadStudioCommandLine" + Global.MutexAppCode;
                    pipe.Channels.Add(channelName);
                    if (pipe.Channels[channelName].Send(GetCommandLineFiles(), true) > 0)
                        // Then shut down this process
                        return ForceApplicationShutdown.Shutdown(false, false); ;
                    // Otherwise this process is the running instance
                }
            }

            // The diagnostics file is recreated on each debug run, so it holds output from this
            // session only.
            TextWriterTraceListener debugOutput = null;
            if (Global.DebugSwitch)
            {
                string tempFile = Path.Combine(Global.ApplicationDataDirectory,
                                               "DiagnosticsDebugOutput.txt");
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
                debugOutput = new TextWriterTraceListener(tempFile);
                Debug.Listeners.Add(debugOutput);
            }

            // The splash is created even when it is not shown, because its LoadPlugins drives
            // assembly loading in every mode.
            StartupForm startup = new StartupForm();
            if (!Global.BatchMode && !Global.PreStart && !Global.UnitTesting)
                startup.Show();
            // Blocks until the assembly loader thread ends, pumping messages in the meantime.
            startup.LoadPlugins();
            // Returns when the main form closes; everything below is shutdown work.
            Application.Run(Global.MainForm);
            // Batch runs skip saving settings and shutting down document recovery.
            if (!Global.BatchMode)
            {
                Global.Settings.SaveSettings(); // UI Thread
                Global.DocumentRecoveryManager.ShutDown();
            }
            // Saved in every mode, including batch.
            ConnectionHierarchyStorage.Instance.Save(Global.ConnHierarchy);

            ActionInvoker.AppendLogEntry("ApplicationShutdown", null);

            // Discarding takes priority over expiring. Persisting the memory cache below still
            // runs afterwards unless disk caching or caching as a whole is turned off.
            if(CacheSettings.Instance.DiscardCacheOnExit)
                CacheManager.Instance.ClearCache(false);
            else if(CacheSettings.Instance.ExpireDiskCacheOnStartExit)
                CacheManager.Instance.ExpireCache();

            if(!CacheSettings.Instance.DontUseDiskCache 
                && !CacheSettings.Instance.DisableCaching)
                CacheManager.Instance.PersistMemoryCache();

            if (Global.DebugSwitch && debugOutput != null) debugOutput.Flush();

            // Runs after all saving, so the mutex handle is released last, just before the forced
            // shutdown.
            CleanUp();
            
            return ForceApplicationShutdown.Shutdown(false, false);
        }

        /// <summary>
        /// Ensures a read-only file named after the application with a .tmp extension exists in the
        /// user's temp folder; App.exe gives App.tmp. Every error is ignored.
        /// </summary>
        private static void CreateGuardTempFile()
        {
            try
            {
                string toadTempFolder = Path.GetTempPath();
                if (!Directory.Exists(toadTempFolder))
                {
                    Directory.CreateDirectory(toadTempFolder);
                }
                string toadTempFile = Path.Combine(toadTempFolder, Path.ChangeExtension(Global.ApplicationName, "tmp"));

                if (!File.Exists(toadTempFile))
                {
                    File.Create(toadTempFile);
                }

                FileAttributes attrs = File.GetAttributes(toadTempFile);
                if ((attrs & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    File.SetAttributes(toadTempFile, FileAttributes.ReadOnly);
                }
            }
            catch { }
        }

        /// <summary>
        /// Closes this process's handle on the named mutex, then shuts the temporary spool streams.
        /// </summary>
        private static void CleanUp()
        {
            if (Global.ToadMutex != null)
                Global.ToadMutex.Close();
            // shut FastData temp streams
            Quest.FastData.FastUtil.CleanupSpool();
        }

        /// <summary>
        /// Existing files are expanded to full paths so a receiving process with another working
        /// directory can open them. For example, data\a.sql becomes its full path only if that file
        /// exists; other entries pass through unchanged.
        /// </summary>
        private static string[] GetCommandLineFiles()
        {
            string[] ret = Global.CommandLineArguments.Files.ToArray();
            for (int i = 0; i < ret.Length; i++)
            {
                if (File.Exists(ret[i]))
                    ret[i] = new FileInfo(ret[i]).FullName;
            }
            return ret;
        }

        /// <summary>
        /// Starts assembly loading on a worker thread and builds the main form on the UI thread
        /// meanwhile. It then waits for the worker in 200 ms slices, calling DoEvents between them
        /// so the splash keeps repainting.
        /// </summary>
        private void LoadPlugins()
        {
            Thread t = Plugin.Plugin.CreateThread(new ThreadStart(LoadAssemblies));
            t.Start();
            Application.DoEvents();
            MainForm mainForm = new MainForm();
            NotificationManager.AddSubscriber(mainForm);
            // The splash is disposed from the main form's Load event, so it stays visible until
            // the main form appears.
            mainForm.Load += new EventHandler(form_Load);
            // Fills two thirds of the bar. Refresh repaints it at once instead of waiting for the
            // next paint message.
            progressStep = 2;
            progress.Refresh();
            while (!t.Join(200))
                Application.DoEvents();
        }

        void form_Load(object sender, EventArgs e)
        {
            // BeginInvoke defers disposal until the Load handler has returned, rather than
            // disposing the form inside it.
            Global.BeginInvoke(new ThreadStart(DisposeStartupForm));
        }

        private void DisposeStartupForm()
        {
            this.Dispose();
        }

        /// <summary>
        /// Runs on the worker thread. Any exception is reported and swallowed, so the thread always
        /// ends, the Join loop exits and startup continues, with ConnHierarchy left unassigned if
        /// loading failed.
        /// </summary>
        private void LoadAssemblies()
        {
            try
            {
                Global.AssemblyLoader.Load(Global.ApplicationDirectory);
                Global.ConnHierarchy = ConnectionHierarchy.Instance;
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex);
            }
        }
        /// <summary>
        /// Subscribes LoadAssembly so that loader events raised while this form exists pass through
        /// CheckLoadAssembly.
        /// </summary>
        public StartupForm()
        {
            InitializeComponent();
            Global.AssemblyLoader.AssemblyLoaded += new AssemblyLoader.LoadHandler(LoadAssembly);
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same instance method compares equal to the one added in the
            // constructor, so this removes that subscription.
            Global.AssemblyLoader.AssemblyLoaded -= new AssemblyLoader.LoadHandler(LoadAssembly);
            if (splashControl1 != null)
            {
                splashControl1.Dispose();
                splashControl1 = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false only for a file directly inside the application directory that is none of
        /// the three listed DLLs. With directory C:\App, both C:\App\ToadCore.dll and
        /// C:\App\Plugins\X.dll give true, while C:\App\Other.dll gives false. The file name test
        /// ignores case; the directory prefix test does not.
        /// </summary>
        private static bool CheckLoadAssembly(string name)
        {
            if (name.StartsWith(Global.ApplicationDirectory))
            {
                // The added 1 skips the separator after the directory, leaving a path relative to
                // it.
                string s = name.Substring(1 + Global.ApplicationDirectory.Length);
                if (s.IndexOf(Path.DirectorySeparatorChar) >= 0)
                    return true;
                return
                   0 == String.Compare(s, "ToadPlugin.dll", true) ||
                   0 == String.Compare(s, "ToadCore.dll", true) ||
                   0 == String.Compare(s, "ToadControls.dll", true);
            }
            return true;
        }

        private bool LoadAssembly(string assemblyName)
        {
            return CheckLoadAssembly(assemblyName);
        }

        /// <summary>
        /// Builds the splash and a plain Control used as the progress bar, whose content is drawn
        /// entirely by progress_Paint.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartupForm));
            this.splashControl1 = new SplashControl();
            this.progress = new System.Windows.Forms.Control();
            ((System.ComponentModel.ISupportInitialize)(this.splashControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // splashControl1
            // 
            this.splashControl1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splashControl1, "splashControl1");
            this.splashControl1.Name = "splashControl1";
            // 
            // progress
            // 
            this.progress.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.progress, "progress");
            this.progress.ForeColor = System.Drawing.Color.RoyalBlue;
            this.progress.Name = "progress";
            this.progress.Paint += new System.Windows.Forms.PaintEventHandler(this.progress_Paint);
            // 
            // StartupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.progress);
            this.Controls.Add(this.splashControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "StartupForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.splashControl1)).EndInit();
            this.ResumeLayout(false);

        }

        private void progress_Paint(object sender, PaintEventArgs e)
        {
            // Clears the bar to black before drawing the filled part.
            using (SolidBrush blackBrush = new SolidBrush(Color.Black))
                e.Graphics.FillRectangle(blackBrush, progress.Bounds);
            // Width is a third of the inner width per step, inside a 3-pixel margin. A 306-pixel
            // control gives 100 pixels at step 1 and 200 at step 2.
            int w = (progress.Width - 6) / 3 * progressStep;
            Rectangle brushRect = new Rectangle(3, 3, w, progress.Height - 6);
            using (System.Drawing.Drawing2D.LinearGradientBrush brush =
               new System.Drawing.Drawing2D.LinearGradientBrush(brushRect,
                  Color.CornflowerBlue, Color.RoyalBlue,
                  System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, brushRect);
        }
    }

    /// <summary>
    /// RunInstaller lets installation tools find this class. Installing registers the event source
    /// in the named event log.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public sealed class ToadEventLogInstaller : Installer
    {
        private System.Diagnostics.EventLogInstaller toadEventLogInstaller;

        /// <summary>
        /// This initializes the required custom naming
        /// </summary>
        public ToadEventLogInstaller()
        {
            toadEventLogInstaller = new System.Diagnostics.EventLogInstaller();
            toadEventLogInstaller.Source = Global.EventLogSourceName;
            toadEventLogInstaller.Log = Global.EventLogName;

            this.Installers.Add(toadEventLogInstaller);
        }

        /// <summary>
        /// This deletes the event log and the event source, effectively removing the EventLog for the Toad application from the Event Viewer program
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            // Source and log are removed only when the log exists; otherwise nothing is deleted.
            // The source is deleted before its log.
            if (System.Diagnostics.EventLog.Exists(Global.EventLogName))
            {
                System.Diagnostics.EventLog.DeleteEventSource(Global.EventLogSourceName);
                System.Diagnostics.EventLog.Delete(Global.EventLogName);
            }
        }
    }
}
