/*
 * Collects process-wide helpers in one static class: folder paths built on first read, connection
 * access, resource-string lookup, status and notification output, bind-variable prompting, hashing
 * with base32 encoding, image and color helpers, zip handling, running child processes and
 * shutdown. Much of it moves work onto the UI thread. The internal Invoke and BeginInvoke
 * overloads go through a Dispatcher captured by InitMainDispatcherFromCurrentThread. The public
 * ones go through the main form, or the first usable open form, and run inline when there is none.
 * State lives in private static fields, many filled on first read, so Settings, MainForm and
 * CommandLineArguments must be assigned before the members that read them.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using System.Data;
using System.Security.Cryptography;
using System.Collections.Generic;
using Quest.Toad.Controls;
using Quest.QP5;
using Quest.Toad.Plugin;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Settings;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Loading;
using Quest.Toad.Parser;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Exceptions;
using Quest.Toad.Exceptions.Unhandled;
using Quest.Toad.WebBrowser;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using Quest.FastData;
using Quest.Toad.Trl;
using System.ComponentModel;
using Quest.Toad.DocumentRecovery;

namespace Quest.Toad.Util
{
	/// <summary>
	/// A central store for common actions and components
	/// </summary>
    public static class Global
    {
		/// <summary>
		/// Key for the resource-string cache. Two keys are equal when both the origin type and the
		/// resource name match, and the hash is the sum of the two hashes. Both values must
		/// therefore be non-null before GetStringForce can use a key.
		/// </summary>
		[ThreadSafe]
		private sealed class CachedString
		{
			public readonly Type Origin;
			public readonly string ResourceName;
			/// <summary>
			/// Compared with anything that is not a CachedString, it falls back to reference
			/// equality.
			/// </summary>
			public override bool Equals(object obj)
			{
				CachedString o = obj as CachedString;
				if (o != null)
					return Origin == o.Origin && ResourceName == o.ResourceName;
				return base.Equals(obj);
			}
			public override int GetHashCode()
			{
				return Origin.GetHashCode() + ResourceName.GetHashCode();
			}
			public CachedString(Type origin, string resourceName)
			{
				Origin = origin;
				ResourceName = resourceName;
			}
		}
		/// <summary>
		/// Exit codes written through ExitCode. ExitCode_Cancel reinterprets the bit pattern
		/// 0x80000000 as Int32.MinValue, which needs unchecked because that literal is outside
		/// Int32's range.
		/// </summary>
		public const Int32 ExitCode_Success = 0x0;
		public const Int32 ExitCode_ForceTerminated = 777;
		public const Int32 ExitCode_Cancel = unchecked((Int32)0x80000000);

        /// <summary>
        /// Maps CachedString keys to looked-up strings for GetStringForce. Reads take no lock and
        /// writes lock SyncRoot, which Hashtable allows for one writer with many readers.
        /// </summary>
        private static readonly Hashtable cachedStrings = new Hashtable();
		
		private static ToadSettings settings;
        private static ConnectionHierarchy connHierarchy;
		private static Dispatcher mainThreadDispatcher;
		private static MainForm mainForm;
		/// <summary>
		/// Kept as a long rather than an IntPtr so TopFormHandle can read and swap it with
		/// Interlocked; it starts as zero.
		/// </summary>
		private static long lTopFormHandle = (long)IntPtr.Zero;
		private static AssemblyLoader assemblyLoader;
		private static CommandLineArguments commandLineArguments;
        
		/************* Begin Update Beta Code ***************
			These were used for Lucy updates and now used to determine if this is a beta.
		*/
		
		private static string betaDate = "BETADATE";
		/// <summary>
		/// When true, ApplicationTitle appends " Beta" to the short name.
		/// </summary>
		private static bool isBeta = false;

		/************* End Update Beta Code ***************/
        
        private static int suspendedLayout = 0;
        /// <summary>
        /// Cleared by helpBrowser_Closed, so HelpBrowser builds a fresh window after the user
        /// closes the old one.
        /// </summary>
        private static BrowserForm helpBrowser = null;
		/// <summary>
		/// Each of these path fields stays null until its property is first read, and then caches
		/// the computed path.
		/// </summary>
		private static string commonApplicationDataDirectory = null;
        private static string applicationDataDirectory = null;
        private static string applicationLocalData = null;
		private static int exitcode = 0;
		/// <summary>
		/// A boxed bool, so null can mean not yet computed; FirstRunOnNewVersion fills it once.
		/// </summary>
		private static object firstRunOnNewVersion = null;
		public static bool SettingsMigrationPresented = false;

		/// <summary>
		/// Built on first read from the connection facilities and kept for the rest of the process.
		/// </summary>
		private static StringCollection licensedProviders;
		private static StringCollection licensedProviderDescriptions;
		private static Mutex toadMutex;
		private static bool batchMode;
		private static bool preStart;
		/// <summary>
		/// Filled by CurrentCultureFactionFormatForExcel; an empty string means not yet built.
		/// </summary>
		private static string fractionFormat = string.Empty;
		/// <summary>
		/// Matches a single *, %, [ or ] character; PrepareForSelectParameter wraps each match in
		/// brackets.
		/// </summary>
		private static Regex replaceChar = new Regex(@"[\*%\]\[]");
		private static bool createConnectionDocumentsEnabled = true;

        /// <summary>
        /// Win32 call that freezes painting of one window. Passing IntPtr.Zero releases the lock,
        /// and only one window can be locked at a time across the whole system.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool LockWindowUpdate(IntPtr hWndLock);

        /// <summary>
        /// Win32 sound playback. Croak passes SND_ASYNC | SND_FILENAME, so the call returns at once
        /// and the string is read as a file path.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string pszSound, System.IntPtr hMod, SoundFlags sf);
        [Flags]
        enum SoundFlags : int
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,

            SND_NODEFAULT = 0x0002,

            SND_MEMORY = 0x0004,

            SND_LOOP = 0x0008,

            SND_NOSTOP = 0x0010,

            //SND_NOWAIT     - don't wait if the driver is busy

            SND_NOWAIT = 0x00002000,

            SND_ALIAS = 0x00010000,

            //SND_ALIAS_ID   - name is a predefined sound identifier

            SND_ALIAS_ID = 0x00110000,

            SND_FILENAME = 0x00020000,

            SND_RESOURCE = 0x00040004,

        }

        /// <summary>
        /// Closed handler registered by HelpBrowser. Forgetting the form here makes the next
        /// HelpBrowser read create and dock a new one instead of handing back a closed window.
        /// </summary>
        private static void helpBrowser_Closed(object sender, EventArgs e)
        {
            helpBrowser = null;
        }

		// The window term cannot refresh itself
		private static string applicationDirectory = null;

		/// <summary>
		/// Runs once, before the first use of any Global member and after the static field
		/// initializers. It creates the AssemblyLoader and then calls PluginHookup.Hookup. An
		/// exception here makes every later access to Global throw TypeInitializationException.
		/// </summary>
		static Global()
		{
			AssemblyLoader = new AssemblyLoader();
			PluginHookup.Hookup();
		}

		/// <summary>
		/// Puts text on the clipboard, retrying because another process may hold it open; null or
		/// empty text is ignored without touching the clipboard.
		/// </summary>
		public static void CopyToClipboard(string textData)
		{
			if (String.IsNullOrEmpty(textData))
				return;

			Exception firstError = null;
			// Up to five attempts. A success breaks out before Application.DoEvents, so pending
			// messages are pumped only between failed attempts.
			for (int attempt = 0; attempt < 5; attempt++)
			{
				try
				{
					Clipboard.SetText(textData);
					firstError = null;
					break;
				}
				catch (Exception ex)
				{
					if (attempt == 0)
						firstError = ex;
				}
				Application.DoEvents();
			}
			// A success resets firstError, so an error is reported only when all five attempts
			// fail, and it is the first failure rather than the last.
			if (firstError != null)
				NotificationManager.Exception("Clipboard error", firstError);
		}

		public static DocumentRecoveryManager DocumentRecoveryManager
		{
			get { return DocumentRecoveryManager.Instance(); }
		}

		public static bool FirstRunOnNewVersion
		{
			get
			{
				if (firstRunOnNewVersion == null)
				{
					string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
					if (version != Settings.LastStartupVersion)
					{
						Settings.LastStartupVersion = version;
						firstRunOnNewVersion = true;
					}
					else
						firstRunOnNewVersion = false;
				}
				return (bool)firstRunOnNewVersion;
			}
		}

        /// <summary>
        /// Needs CommandLineArguments to be assigned. True only when the debug parameter is exactly
        /// the lowercase text true.
        /// </summary>
        public static bool DebugSwitch
        {
            get { return Global.commandLineArguments.Parameters["debug"] == "true"; }
        }

		public static bool FullScreen { get; set; }

        public static ToadSettings Settings
        {
            // Plain holder; FirstRunOnNewVersion and ReenableNotification read it, so it must be
            // assigned before either is used.
            get { return Global.settings; }

            set { Global.settings = value; }
        }

		public static ConnectionHierarchy ConnHierarchy
		{
			get { return Global.connHierarchy; }

			set { Global.connHierarchy = value; }
		}

		public static MainForm MainForm
        {
			get { return Global.mainForm; }

			set { Global.mainForm = value; }
        }


		public static IntPtr TopFormHandle
		{
			get
			{
				// CompareExchange with 0 for both values never changes the field and returns its
				// current value, which gives an atomic 64-bit read even in a 32-bit process.
				long handle=Interlocked.CompareExchange(ref lTopFormHandle,0,0);
				return (IntPtr) handle;
			}
			internal set
			{
				// This class helps us set the TopFormHandle.  It needs jobs to be run on the
				// MainForm thread as well at the right time, which we can only do from
				// here, where we know what is going on.
				long newHandle = (long)value;
				// Exchange both stores the new handle and returns the previous one, so
				// ForceApplicationShutdown is told only when the handle really changes.
				long oldHandle = Interlocked.Exchange(ref lTopFormHandle, newHandle);
				if(oldHandle != newHandle)
					ForceApplicationShutdown.SetTopFormHandle(value);
			}
		}

        /// <summary>
        /// Used to determine how often the WndProc in MainForm checks for messages..
        /// </summary>
        public static int ApplicationEventsCycleWaitInterval { get { return 20; } }

		/// <summary>
		/// This is a synchronous call which returns the current thread set to perform
		/// Toad operations.
		/// </summary>
		public static int MainManagedThreadId { get { return mainThreadDispatcher.Thread.ManagedThreadId; } }

		/// <summary>
		/// This method tells Global which thread should be the 'main thread'.
		/// For most Toad 32 purposes, this is the MainForm's creator thread.
		/// For Automation or Unit Testing, this could be some other thread.
		///
		/// BEWARE: Some queues of (incomplete) work or implicit assumptions might
		///  not expect the  main thread to change during a Toad session.
		///  If remembered queues could point to the wrong thread at some later time,
		///  they should use callbacks to store appropriate methods instead.
		///  "Callback queues" are forward-proofed, but can't introspect or pump as well.
		///
		///  Also, the Dispatcher might refuse to allow this call twice per AppDomain.
		///
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] //hide from visible designers
		public static void InitMainDispatcherFromCurrentThread()
		{
			// Every internal Invoke and BeginInvoke overload, and MainManagedThreadId, goes
			// through this dispatcher, so this must run on the chosen thread before any of them.
			// Dispatcher.CurrentDispatcher creates a dispatcher for the thread if it has none.
			mainThreadDispatcher = Dispatcher.CurrentDispatcher;
			//HACK: force the initialization of our WPF application context that otherwise isn't initialized until it's needed
			Type t= typeof(ForceApplicationCloseWindow);
			object.ReferenceEquals(t, null); // avoid warning, allow unusued var
		}

        /// <summary>
        /// True when the form picked by ChooseTopLevelFormToInvoke belongs to another thread. False
        /// when no usable form exists, so callers then run their work inline on the current thread.
        /// </summary>
        public static bool InvokeRequired
		{
			get
			{
				Form topForm = ChooseTopLevelFormToInvoke();
				return topForm != null && topForm.InvokeRequired;
			}
		}

		/// <summary>
		/// The internal overloads marshal through the captured Dispatcher at the given priority.
		/// This one passes no arguments, the next takes one typed argument and the params one takes
		/// a list; all of them funnel into InternalInvoke&lt;,&gt;.
		/// </summary>
		internal static TReturn Invoke<TReturn>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority)
		{
			return InternalInvoke<object, TReturn>(delHandler, dispatcherPriority);
		}
		internal static TReturn Invoke<TSingleArgument,TReturn>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority,
			TSingleArgument tsingleArgument = default(TSingleArgument))
		{
			return InternalInvoke<TSingleArgument,TReturn>(delHandler, dispatcherPriority, tsingleArgument);
		}
		internal static TReturn Invoke<TReturn>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority,
			params object[] aoArguments)
		{
			// A null single argument tells InternalInvoke<,> to pass the array instead.
			object tsingleArgument = null;
			object[] args = aoArguments;
			return InternalInvoke<object, TReturn>(delHandler, dispatcherPriority, tsingleArgument, args);
		}
		internal static void BeginInvoke(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority)
		{
				// The non-blocking counterparts follow the same argument rules and end in
				// InternalBeginInvoke.
				InternalBeginInvoke<object>(delHandler, dispatcherPriority);
		}
		internal static void BeginInvoke<TSingleArgument>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority,
			TSingleArgument tsingleArgument = default(TSingleArgument))
		{
			InternalBeginInvoke<TSingleArgument>(delHandler, dispatcherPriority, tsingleArgument);
		}
		internal static void BeginInvoke(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority,
			params object[] aoArguments)
		{
			object tsingleArgument = null;
			object[] args = aoArguments;
			InternalBeginInvoke<object>(delHandler, dispatcherPriority, tsingleArgument, args);
		}
		/// <summary>
		/// Queues handler on the chosen form's thread and returns its IAsyncResult. With no usable
		/// form it runs handler synchronously on the calling thread and returns null, so callers
		/// must accept a null result.
		/// </summary>
		public static IAsyncResult BeginInvoke(Delegate handler, params object[] args)
		{
			Form topForm = ChooseTopLevelFormToInvoke();
			if (topForm != null)
			{
				return topForm.BeginInvoke(handler, args);
			}
			else
			{
				handler.DynamicInvoke(args);
				return null;
			}
		}
		public static IAsyncResult BeginInvoke(Action action)
		{
			// A null params array reaches DynamicInvoke unchanged, which suits a parameterless
			// Action.
			return BeginInvoke(action, null );
		}
		public static object Invoke(Action action)
		{
			return Plugin.Plugin.Invoke(action,null);
		}

        /// <summary>
        /// Chooses between the two argument forms. A tsingleArgument that differs from its type's
        /// default is wrapped in a one-element array, and supplying aoArguments as well throws. A
        /// single argument equal to the default, such as 0, false or null, looks absent, so the
        /// delegate then receives aoArguments. Dispatcher.Invoke blocks until the delegate has run,
        /// and its result is cast to TReturn.
        /// </summary>
        private static TReturn InternalInvoke<TSingleArgument,TReturn>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority = DispatcherPriority.Normal,
			TSingleArgument tsingleArgument = default(TSingleArgument),
			object[] aoArguments=null)
        {
			TReturn retVal;
			if(!Equals(tsingleArgument,default(TSingleArgument)))
			{
				if(aoArguments!=null)
					throw new ArgumentException(
						String.Format(
						   "One of parameters 'tsingleArgument' and 'aoArguments' must be non empty. "+
								  "'tsingleArgument': '{0}', 'aoArguments': '{1}' ",
								  tsingleArgument, aoArguments));
				retVal = (TReturn) mainThreadDispatcher.Invoke(
				  delHandler, dispatcherPriority,
				  new object []{tsingleArgument});
			}
			else
				retVal = (TReturn) mainThreadDispatcher.Invoke(
				  delHandler, dispatcherPriority, aoArguments );
			return retVal;
        }

		/// <summary>
		/// Same argument rules as InternalInvoke&lt;,&gt;, but the work is only queued on the main
		/// dispatcher and the caller does not wait for it.
		/// </summary>
		private static void InternalBeginInvoke<TSingleArgument>(
			Delegate delHandler,
			DispatcherPriority dispatcherPriority = DispatcherPriority.Normal,
			TSingleArgument tsingleArgument = default(TSingleArgument),
			object[] aoArguments = null)
		{
			if (!Equals(tsingleArgument, default(TSingleArgument)))
			{
				if (aoArguments != null)
					throw new ArgumentException(
						String.Format(
						   "One of parameters 'tsingleArgument' and 'aoArguments' must be 'null'. "+
								  "'tsingleArgument': '{0}', 'aoArguments': '{1}' ",
								  tsingleArgument, aoArguments));
				mainThreadDispatcher.BeginInvoke (
				  delHandler, dispatcherPriority,
				  new object[]{tsingleArgument});
				return;
			}
			mainThreadDispatcher.BeginInvoke(
			  delHandler, dispatcherPriority, aoArguments);
		}
		// Toad 3.8 beta 3 - Active Session Detail crashes Toad Studio (Toad needs restart) and it doesn't restart properly when selecting the ASH button
        private class InternalInvokeArgs
        {
            /// <summary>
            /// Carries one call across threads. The calling thread, delegate and arguments go in;
            /// Result or Exception comes back, filled by InternalInvoke on the UI thread.
            /// </summary>
            public readonly Delegate Handler;
            public readonly object[] Arguments;
			public readonly Thread Thread;

            public Exception Exception;
            public object    Result;

            public InternalInvokeArgs(Thread thread, Delegate del, object[] args)
			{
                Thread    = thread;
                Handler   = del;
                Arguments = args;
            }
        }
		private delegate void InternalInvokeHandler(InternalInvokeArgs args);

		// Problems when invoking Toad from other apps
		// Toad 3.7: Bind variable dialog should appear again while execute all queries
		private static void InternalInvoke(InternalInvokeArgs args)
		{
			// Runs on the UI thread through Control.Invoke. The confirmation and bind-variable
			// bypasses registered for the calling thread are copied onto this thread for the call,
			// so a caller that suppresses prompts still suppresses them when the prompt is raised
			// here. This thread's own bypasses are read first and restored in the finally block,
			// even when the handler throws.
			try
			{
				Quest.Toad.Db.BindVariablesForm.BindVariableBypassContext bindContext = Quest.Toad.Db.BindVariablesForm.GetVariableBypass(args.Thread);
				Quest.Toad.Db.BindVariablesForm.BindVariableBypassContext currentBindContext = Quest.Toad.Db.BindVariablesForm.GetVariableBypass(Thread.CurrentThread);
				Quest.Toad.Gui.Confirmations.ConfirmationForm.ConfirmationBypassContext confirmContext = Quest.Toad.Gui.Confirmations.ConfirmationForm.GetConfirmationBypass(args.Thread);
				Quest.Toad.Gui.Confirmations.ConfirmationForm.ConfirmationBypassContext currentConfirmContext = Quest.Toad.Gui.Confirmations.ConfirmationForm.GetConfirmationBypass(Thread.CurrentThread);

				try
				{
					if (confirmContext != null)
						Quest.Toad.Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, confirmContext.Callback, confirmContext.Context);
					else
						Quest.Toad.Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, null, null);

					if (bindContext != null)
						Quest.Toad.Db.BindVariablesForm.SetVariableBypass(Thread.CurrentThread, bindContext.Callback, bindContext.Context);
					else
						Quest.Toad.Db.BindVariablesForm.SetVariableBypass(Thread.CurrentThread, null, null);

					args.Result = args.Handler.DynamicInvoke(args.Arguments);
				}
				finally
				{
					if (currentConfirmContext != null)
						Quest.Toad.Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, currentConfirmContext.Callback, currentConfirmContext.Context);
					else
						Quest.Toad.Gui.Confirmations.ConfirmationForm.SetConfirmationBypass(Thread.CurrentThread, null, null);

					if (currentBindContext != null)
						Quest.Toad.Db.BindVariablesForm.SetVariableBypass(Thread.CurrentThread, currentBindContext.Callback, currentBindContext.Context);
					else
						Quest.Toad.Db.BindVariablesForm.SetVariableBypass(Thread.CurrentThread, null, null);
				}
			}
			catch (Exception exc)
			{
				// A TargetInvocationException from DynamicInvoke that has an inner exception is
				// unwrapped, so args.Exception holds what the handler itself threw. Any other
				// failure, including one from the bypass calls, is kept as it is.
				if (exc is System.Reflection.TargetInvocationException && exc.InnerException != null)
					args.Exception = exc.InnerException;
				else
					args.Exception = exc;
			}
		}

		/// <summary>
		/// Synchronous marshal through a form. When a usable form exists, the call runs on that
		/// form's thread through InternalInvoke, so bypass contexts travel with it, and a failure
		/// is rethrown here as a new TargetInvocationException wrapping the handler's exception.
		/// With no usable form the delegate runs inline, and DynamicInvoke itself wraps any
		/// failure.
		/// </summary>
		public static object Invoke(Delegate delHandler, params object[] aoArguments)
        {
            Form topForm = ChooseTopLevelFormToInvoke();
            if (topForm != null)
            {
                InternalInvokeArgs args  = new InternalInvokeArgs(Thread.CurrentThread, delHandler, aoArguments);
                topForm.Invoke(new InternalInvokeHandler(InternalInvoke), new object[] { args });
                if (args.Exception != null)
					throw new TargetInvocationException("Exception has been thrown by target of invocation", args.Exception);
				return args.Result;
            }
			else
				return delHandler.DynamicInvoke(aoArguments);
        }

		/// <summary>
		/// Prefers MainForm. If it is null, not yet created or being disposed, the first open form
		/// that is created and not disposing is taken instead. Returns null when none qualifies,
		/// which makes InvokeRequired false and makes Invoke and BeginInvoke run inline.
		/// </summary>
		private static Form ChooseTopLevelFormToInvoke()
		{
			Form topForm = MainForm;
			if (topForm == null || !topForm.Created || topForm.Disposing || topForm.IsDisposed)
			{
				topForm = null;
				foreach (Form openForm in Application.OpenForms)
				{
					if (openForm.Created && !openForm.Disposing && !openForm.IsDisposed)
					{
						topForm = openForm;
						break;
					}
				}
			}
			return topForm;
		}

		/// <summary>
		/// Assigned only by the static constructor; the private setter keeps other code from
		/// replacing it.
		/// </summary>
		public static AssemblyLoader AssemblyLoader
		{
			get	{ return Global.assemblyLoader; }
			private set { Global.assemblyLoader = value; }
		}

		public static ImageList ImageList
		{
			get { return GlobalComponent.Instance.ImageList; }
		}

		private delegate Image GetImageListImageDelegate(int imageIndex);
		/// <summary>
		/// A negative index means no image and returns null. From another thread the method calls
		/// itself through Invoke, so the ImageList is always read on its owning thread.
		/// </summary>
		public static Image GetImageListImage(int imageIndex)
		{
			if (imageIndex < 0)
				return null;
			if (InvokeRequired)
				return (Image)Invoke(new GetImageListImageDelegate(GetImageListImage), new object[] { imageIndex });
			return ImageList.Images[imageIndex];
		}

		/// <summary>
		/// Expands the three folder macros into the current paths. Reading those properties may
		/// create the data folders as a side effect. Example: %APPDIR%\Plugins becomes the
		/// executable's folder followed by \Plugins.
		/// </summary>
		public static string ReplaceFolderMacros(string path)
		{
			if (path == null)
				return null;
			return path.Replace("%APPDIR%", ApplicationDirectory).
				Replace("%APPDATADIR%", ApplicationDataDirectory).
				Replace("%APPLOCALDATADIR%", ApplicationLocalData);
		}

		/// <summary>
		/// Replaces the local-data path first, then the roaming-data path, then the application
		/// folder. When LOCALSETTINGS redirects ApplicationDataDirectory to the local folder the
		/// two paths are equal, so that path always becomes %APPLOCALDATADIR%. Matching is ordinal
		/// and case-sensitive, so a path with different casing stays unchanged.
		/// </summary>
		public static string InsertFolderMacros(string path)
		{
			if (path == null)
				return null;
			return path.Replace(ApplicationLocalData, "%APPLOCALDATADIR%").
				Replace(ApplicationDataDirectory, "%APPDATADIR%").
				Replace(ApplicationDirectory, "%APPDIR%");
		}

		public static string ApplicationDirectory
		{
			get
			{
				if (applicationDirectory == null)
				{
					// Folder of the executing assembly's file, computed on the first read and
					// cached.
					string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					applicationDirectory = directory;
					return directory;
				}
				else
				{
					return applicationDirectory;
				}
			}
		}

		public static string ApplicationDataDirectory
		{
			get
			{
				// Check for override over personal settings from the registry, use it if it is present
				if (applicationDataDirectory == null)
				{
					// A current-user registry value named LOCALSETTINGS equal to 1 redirects this
					// folder to ApplicationLocalData. When the key exists the cast requires the
					// value to be a DWORD, and a missing value counts as 0.
					string sRegkey = String.Format(@"SOFTWARE\LORLEFEN\{0}\{1}", MapValidation.AppRegistrySubKeyName, MapValidation.ApplicationShortVersion);
					Microsoft.Win32.RegistryKey rkLocalSettings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sRegkey);
					if (rkLocalSettings != null)
					{
						int iLocalSettings = (int)rkLocalSettings.GetValue(@"LOCALSETTINGS", 0);
						if (iLocalSettings == 1)
						{
							applicationDataDirectory = ApplicationLocalData;
							return applicationDataDirectory;
						}
					}

					// Otherwise the path is the roaming application-data folder with a company
					// folder and the application's full name appended.
					string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					appdata = appdata + "\\LorleFen\\" + MapValidation.ApplicationFullName;
					applicationDataDirectory = appdata;
				}
				// The existence check runs on every read, so the folder is created again if it was
				// deleted while running, and also for a path set through the setter.
				DirectoryInfo inf = new DirectoryInfo(applicationDataDirectory);
				if (!inf.Exists)
					inf.Create();
				return applicationDataDirectory;
			}

			set { applicationDataDirectory = value; }
		}

        public static string CommonApplicationDataDirectory
        {
            get
            {
                // Returns an empty string, without caching anything, until CommandLineArguments is
                // assigned.
                if (Global.CommandLineArguments == null)
                    return string.Empty;

                if (commonApplicationDataDirectory == null)
                {
                    string appdata = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    string sharedquest = Path.Combine(appdata, "LorleFen");
                    string result = Path.Combine(sharedquest, MapValidation.ApplicationFullName);

                    // The built-in Users group. Each folder created below grants it Modify, so
                    // every local account can write the shared data.
                    var su = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid,null);
                    // Permissions are changed only when a folder is created here; folders that
                    // already exist keep whatever permissions they have.
                    if(!Directory.Exists(sharedquest))
                    {
                        var d = Directory.CreateDirectory(sharedquest);
                        // Access control lists are Windows': elsewhere the folder keeps the
                        // file system's own permissions.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                        DirectorySecurity ds = d.GetAccessControl();
                        // This rule has no inheritance flags, so it applies to the company folder
                        // itself only.
                        AccessRule rule = new FileSystemAccessRule(su, FileSystemRights.Modify, AccessControlType.Allow);
                        bool modified;
                        ds.ModifyAccessRule(AccessControlModification.Add, rule, out modified);
                        d.SetAccessControl(ds);
                        }
                    }
                    
                    if (!Directory.Exists(result))
                    {
                        var inf = Directory.CreateDirectory(result);
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                        DirectorySecurity fileSecurity = inf.GetAccessControl();
                        // InheritOnly combined with container and object inheritance makes the
                        // Modify right apply to the files and subfolders inside the application
                        // folder, not to the folder entry itself.
                        AccessRule rule = new FileSystemAccessRule(su, FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                        bool modified;
                        fileSecurity.ModifyAccessRule(AccessControlModification.Add, rule, out modified);
                        inf.SetAccessControl(fileSecurity);
                        }
                    }
                    commonApplicationDataDirectory = result;
                }
                return commonApplicationDataDirectory;
            }
            set { commonApplicationDataDirectory = value; }
        }

		public static string ApplicationLocalData
		{
			get
			{
				// Local, non-roaming application-data folder plus the company folder and the full
				// application name. It is cached on first read and created again on any read that
				// finds it missing.
				if (applicationLocalData == null)
				{
					string appdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					appdata = appdata + "\\LorleFen\\" + MapValidation.ApplicationFullName;
					applicationLocalData = appdata;
				}
				DirectoryInfo inf = new DirectoryInfo(applicationLocalData);
				if (!inf.Exists)
					inf.Create();
				return applicationLocalData;
			}
		}

		/// <summary>
		/// These fixed subfolders of the application or Templates folder are composed on each read
		/// and never created here.
		/// </summary>
		public static string LazyLoadedPluginDirectory {
			get { return ApplicationDirectory + "\\Plugins"; }
		}

		public static string TemplatesDirectory {
			get { return ApplicationDirectory + "\\Templates"; }
		}

		public static string LanguagesDirectory {
			get { return TemplatesDirectory + "\\" + "Languages"; }
		}

		public static string StylesDirectory {
			get { return TemplatesDirectory + "\\" + "Styles"; }
		}

		public static string DesktopsDirectory {
			get { return TemplatesDirectory + "\\" + "Desktops"; }
		}
		public static string CodeSnippetsDirectory {
			get { return TemplatesDirectory + "\\" + "CodeSnippets"; }
		}
		public static string SnippetsDirectory
		{
			get { return TemplatesDirectory + "\\" + "Snippets"; }
		}
		public static string ProjectsDirectory
		{
			get { return TemplatesDirectory + "\\" + "Projects"; }
		}

		public static string ReportsDirectory
		{
			get { return TemplatesDirectory + "\\" + "Reports"; }
		}

		public static string CommonFiles {
			// Neither cached nor created; recomputed from the local application-data folder on
			// every read.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"LorleFen\Toad Common Files"); }
		}
		
		public static ConnectionCollection Connections
		{
			get { return ConnectionHierarchy.Instance.Connections; }
		}

		/// <summary>
		/// Builds a new collection on every read that holds only the connections whose options mark
		/// them visible; changes to it do not affect Connections.
		/// </summary>
		public static ConnectionCollection VisibleConnections {
			get {
				ConnectionCollection rslt = new ConnectionCollection();
				foreach (Connection con in Global.Connections) {
					if (con.ConnectOptions.Visible) {
						rslt.Add(con);
					}
				}
				return rslt;
			}
		}

		public static Connection CurrentConnection {
			get { return ConnectionHierarchy.Instance.CurrentConnection; }
			// Null and hidden connections are ignored without notice, leaving the current
			// connection unchanged.
			set {
				if (value != null) {
					ConnectMediator bse = value.ConnectOptions;
					if (bse.Visible) {
						ConnectionHierarchy.Instance.CurrentConnection = value;
					}
				}
			}
		}

		/// <summary>
		/// Quotes str as an XPath string literal. With no single quote it gives 'str'. With a
		/// single quote but no double quote it gives "str". With both, it splits on the double
		/// quote and rejoins the pieces in concat() with a single-quoted double quote between them.
		/// Example: a'b"c becomes concat("a'b",'"',"c").
		/// </summary>
		public static string EscapeAttribute(string str) {
            if (str.IndexOf('\'') >= 0)  {
                if (str.IndexOf('"') >= 0) {
                    string[] substr = str.Split(new char[] { '"' });
                    System.Text.StringBuilder r = new System.Text.StringBuilder("concat(\"" + substr[0] + "\"");
                    for (int i = 1; i < substr.Length; ++i)
                        r.Append(",'\"',\"" + substr[i] + "\"");
                    r.Append(")");
                    return r.ToString();
                }
                return "\"" + str + "\"";
            }
            return "'" + str + "'";
        }

        public static FileAssociations FileAssociations
		{
			get { return FileAssociations.Instance; }
		}

		public static bool InDesignMode
		{
			// Always false, so LoadLayout always reads the layout file.
			get { return false; }
		}

		public static CommandLineArguments CommandLineArguments
		{
			get { return Global.commandLineArguments; }

			set	{ Global.commandLineArguments = value; }
		}


		#region Sandbox

		//Implemented for HELPBROWSER sandbox
		public static bool IsBeta
		{
			get { return isBeta; }
			set { isBeta = value; }
		}

		//Implemented for HELPBROWSER sandbox
		public static string BetaDateStr
		{
			get { return betaDate; }
			set { betaDate = value; }
		}

		/// <summary>
		/// Creates the browser document on the first read, or after the old one was closed, then
		/// tags it and hooks Closed. Every read also makes it the active document, so reading the
		/// property has a visible effect. MainForm must be assigned.
		/// </summary>
		public static BrowserForm HelpBrowser
		{
			get
			{
				if (helpBrowser == null)
				{
					helpBrowser = new BrowserForm();
				    MainForm.AddDocument(helpBrowser);
					helpBrowser.Tag = "HelpBrowser";
					helpBrowser.Closed += new EventHandler(helpBrowser_Closed);
				}
			    MainForm.ActiveDocument = helpBrowser;
			    return helpBrowser;
			}
		}

		#endregion

		#region EventLogging

		public static string EventLogName
		{
			get { return Global.GetString(typeof(Global), "Toad"); }
		}

		public static string EventLogSourceName
		{
			get { return MapValidation.ApplicationLongName; }
		}

		#endregion

		#region BindVariables

		private static BindVariables bindVariables;
		public static BindVariables BindVariables
		{
			get
			{
				// Created on first read. InternalStatementParameters uses it to filter and
				// remember bind values.
				if (bindVariables == null)
					bindVariables = new BindVariables();
				return bindVariables;
			}
		}

		#endregion

		public static void Dispose(object obj)
		{
			// Disposes obj only when it implements IDisposable; null and other objects are
			// ignored.
			IDisposable id = obj as IDisposable;
			if (id != null)
			{
				id.Dispose();
			}
		}

		/// <summary>
		/// One shared SHA-1 instance. Every use locks it, so two threads never compute a hash on
		/// the same object at once.
		/// </summary>
		private static SHA1CryptoServiceProvider hash = new SHA1CryptoServiceProvider();
		/// <summary>
		/// Turns an item's location into a fixed-length, file-name-friendly string. The UTF-8
		/// location is hashed to 20 bytes, which Base32Encode writes as exactly 32 characters from
		/// 0-9 and a-v.
		/// </summary>
		public static string Trl2Path(ITrl trl)
		{
			lock (hash) {
				return Base32Encode(hash.ComputeHash(Encoding.UTF8.GetBytes(trl.Location)));
			}
		}

		/// <summary>
		/// Fingerprints a table's column layout. The captions are joined with | in column order,
		/// then hashed and encoded as in Trl2Path. Example: columns ID and Name hash the text
		/// ID|Name. A null table returns the fixed text EMPTY.
		/// </summary>
		public static string ColumnHash(FastTable table)
		{
			if (table == null)
				return "EMPTY";
			StringBuilder columns = new StringBuilder();
			foreach (FastColumn column in table.Columns)
			{
				if (columns.Length > 0)
					columns.Append("|");
				columns.Append(column.Caption);
			}
			byte[] high = Encoding.UTF8.GetBytes(columns.ToString());
			lock (hash) {
				return Base32Encode(hash.ComputeHash(high));
			}
		}

		// RFC 4648, rev. 2 33.3.10. base32
		static readonly char[] encodeString = new char[]{ '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v' };
		/// <summary>
		/// Writes each group of 5 bits, most significant first, as one character from encodeString.
		/// buffer keeps only the bits not yet written, fewer than 5 after each inner loop, so it
		/// never exceeds 12 bits. Example: byte 0xFF makes buffer 255; its top 5 bits give 31, 'v',
		/// and leave 7 held in 3 bits.
		/// </summary>
		public static string Base32Encode(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			int buffer = 0;
			int bufferBits = 0;
			for (int i = 0; i < bytes.Length; ++i)
			{
				buffer *= 256;
				buffer += bytes[i];
				bufferBits += 8;
				while (bufferBits >= 5)
				{
					bufferBits -= 5;
					int val;
					if (bufferBits > 0)
					{
						val = buffer & (0x1F << bufferBits);
						buffer -= val;
						val >>= bufferBits;
					}
					else
					{
						val = buffer & 0x1F;
						buffer -= val;
					}
					result.Append(encodeString[val]);
				}
			}
			// Leftover bits are padded with zeros on the right to form one last character.
			// Continuing the 0xFF example, 3 bits of value 7 shifted left by 2 give 28, 's', so
			// the result is vs. No padding characters are appended.
			if (bufferBits > 0)
			{
				bufferBits -= 5;
				int val = buffer & (0x1F >> (-bufferBits));
				val <<= (-bufferBits);
				result.Append(encodeString[val]);
			}
			return result.ToString();
		}
		/// <summary>
		/// Reverses Base32Encode. Each character adds 5 bits, and whenever 8 are collected the top
		/// 8 become a byte and are removed. Fewer than 8 bits left at the end are dropped. Example:
		/// vs gives 31, then 31*32+28 = 1020 with 10 bits; 1020 &gt;&gt; 2 = 255 becomes byte 0xFF,
		/// and the 2 leftover bits are discarded. Only lowercase 0-9 and a-v are accepted; any
		/// other character throws InvalidDataException.
		/// </summary>
		public static byte[] Base32Decode(string str)
		{
			List<byte> result = new List<byte>();
			int bufferBits = 0;
			int buffer = 0;
			foreach (char c in str)
			{
				buffer <<= 5;
				switch (c)
				{
				case '0':
					break;
				case '1':
					++buffer;
					break;
				case '2':
					buffer += 2;
					break;
				case '3':
					buffer += 3;
					break;
				case '4':
					buffer += 4;
					break;
				case '5':
					buffer += 5;
					break;
				case '6':
					buffer += 6;
					break;
				case '7':
					buffer += 7;
					break;
				case '8':
					buffer += 8;
					break;
				case '9':
					buffer += 9;
					break;
				case 'a':
					buffer += 10;
					break;
				case 'b':
					buffer += 11;
					break;
				case 'c':
					buffer += 12;
					break;
				case 'd':
					buffer += 13;
					break;
				case 'e':
					buffer += 14;
					break;
				case 'f':
					buffer += 15;
					break;
				case 'g':
					buffer += 16;
					break;
				case 'h':
					buffer += 17;
					break;
				case 'i':
					buffer += 18;
					break;
				case 'j':
					buffer += 19;
					break;
				case 'k':
					buffer += 20;
					break;
				case 'l':
					buffer += 21;
					break;
				case 'm':
					buffer += 22;
					break;
				case 'n':
					buffer += 23;
					break;
				case 'o':
					buffer += 24;
					break;
				case 'p':
					buffer += 25;
					break;
				case 'q':
					buffer += 26;
					break;
				case 'r':
					buffer += 27;
					break;
				case 's':
					buffer += 28;
					break;
				case 't':
					buffer += 29;
					break;
				case 'u':
					buffer += 30;
					break;
				case 'v':
					buffer += 31;
					break;
				default:
					throw new InvalidDataException(String.Format("Invalid character {0}", c));
				}
				bufferBits += 5;
				if (bufferBits >= 8)
				{
					bufferBits -= 8;
					int val = buffer >> bufferBits;
					result.Add((byte)val);
					val <<= bufferBits;
					buffer -= val;
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Hash of the UTF-8 bytes, encoded as in Base32Encode; equal strings always give the same
		/// 32-character result.
		/// </summary>
		public static string EncodedHash(string str)
		{
			return EncodedHash(Encoding.UTF8.GetBytes(str));
		}

		public static string EncodedHash(byte[] data)
		{
			lock (hash) {
				return Base32Encode(hash.ComputeHash(data));
			}
		}

		public static Control GetActiveControl(ContainerControl parent)
		{
			return Quest.Toad.Plugin.Plugin.GetActiveControl(parent);
		}

		/// <summary>
		/// Raises the EventHandler stored in the table's extended properties under ColumnChanges,
		/// when one was stored there.
		/// </summary>
		public static void TableColumnsUpdated(DataTable table)
		{
			EventHandler columnChanges = (EventHandler)table.ExtendedProperties["ColumnChanges"];
			if (columnChanges != null)
				columnChanges(table, new EventArgs());
		}

		#region Localization Helpers

		/// <summary>
		/// Returns resourcename itself, formatted with par when any are given; origin does not
		/// affect the result. Example: ("Missing Resource {0}", "x") gives Missing Resource x.
		/// </summary>
		[ThreadSafe]
		public static string GetString(Type origin, string resourcename, params object[] par)
		{
			if (par.Length > 0)
				return String.Format(resourcename, par);
			return resourcename;
		}

		/// <summary>
		/// Looks the text up in the resources of origin and caches it by origin and name. Two
		/// threads may both miss and look up the same key; both store the same string, so the race
		/// only costs a repeated lookup. A lookup that finds nothing caches the name itself.
		/// </summary>
		[ThreadSafe]
		public static string GetStringForce(Type origin, string resourcename, params object[] par)
		{
			var cached = new CachedString(origin, resourcename);
			string str = (string)cachedStrings[cached];
			if (str == null) {
				str = InternalGetString(origin, resourcename);
				lock (cachedStrings.SyncRoot) {
					cachedStrings[cached] = str;
				}
			}

			if (par.Length > 0)
				return String.Format(str, par);
			return str;
		}

		[ThreadSafe]
		private static string InternalGetString(Type origin, string resourcename)
		{
			string result;

			// Every path returns text: a null or empty name returns empty text without any lookup.
			if (String.IsNullOrEmpty(resourcename)) {
				// This is bogus data, so save us the exception catching
				return String.Empty;
			}

			try {
				// A ResourceManager for origin looks for resources named after that type. A
				// missing resource set, or a missing or empty entry, makes the name itself the
				// result.
				ResourceManager names = new ResourceManager(origin);
				result = names.GetString(resourcename);
			} catch (MissingManifestResourceException) {
				result = null;
			}

			if (String.IsNullOrEmpty(result))
				return resourcename;
			return result;
		}

		/// <summary>
		/// Like InternalGetString but for any resource object, and without a cache. When nothing is
		/// found, or the object's text is empty, it returns Missing Resource followed by the name
		/// instead of null.
		/// </summary>
		public static object GetObject(Type origin, string resourcename)
		{
		  ResourceManager names = null;
		  object result = null;

		  names = new ResourceManager(origin);

		  if (names != null)
		  {
			try
			{
			  result = names.GetObject(resourcename);
			}
			catch (MissingManifestResourceException)
			{
			}
		  }

		  if ((result == null) || (result.ToString().Length == 0))
		  {
			result = Global.GetString(typeof(Global), "Missing Resource {0}", resourcename);
		  }

		  return result;
		}

        public static void DisplayStatusMessage(string message)
        {
			DisplayStatusMessage(-1, message);
		}

		/// <summary>
		/// Collapses each run of whitespace, including line breaks, into one space. Example: a\r\n
		/// b becomes a b.
		/// </summary>
		public static string SimplifyWhitespace(string val) {
			return stripnl.Replace(val, " ");
		}

		private static Regex stripnl = new Regex(@"\s+", RegexOptions.Singleline);
        public static void DisplayStatusMessage(int imageIndex, string message)
        {
			DisplayStatusMessage(imageIndex, message, Confirmations.Generic);
        }

		/// <summary>
		/// Shows the message on one line in the main status bar with the &lt;link&gt; marker
		/// removed. The output sent to NotificationManager keeps the marker, along with the link
		/// text and callback.
		/// </summary>
		public static void DisplayStatusMessage(Image image, string message, string linkText, OutputLinkHandler callback, object stateObject) {
			message = stripnl.Replace(message, " ");
			if (MainForm != null) {
				MainForm.DisplayStatusMessage(image, message.Replace("<link>", ""));
			}
			NotificationManager.SendOutput(MainForm, image, new OutputEventArgs.OutputCategory(GetString(typeof(Global), "Statusbar")), message,linkText,callback,stateObject);
		}

		/// <summary>
		/// The image index goes through GetImageListImage, so a negative index means no image and
		/// the lookup moves to the UI thread when needed. When MainForm is unset the status bar
		/// update is skipped, but the output message is still sent.
		/// </summary>
		public static void DisplayStatusMessage(int imageIndex, string message, System.Enum confirmation)
		{
			message = stripnl.Replace(message, " ");
			Image image = null;
			if (imageIndex >= 0)
				image = Global.GetImageListImage(imageIndex);

			if (MainForm != null)
            {
				MainForm.DisplayStatusMessage(image, message.Replace("<link>", ""));
            }
            OutputStatusMessage(image, message, confirmation);
		}

		private static void OutputStatusMessage(Image image, string message, System.Enum confirmation)
		{
			// Generic gets a plain output line; any other confirmation adds an Enable this prompt
			// link that calls ReenableNotification with the confirmation value as its state. The
			// type and ToString comparison is needed because == on two System.Enum references
			// compares the boxed objects, not their values.
			if (confirmation.GetType() == typeof(Confirmations) && confirmation.ToString() == Confirmations.Generic.ToString())
				NotificationManager.SendOutput(MainForm, image, new OutputEventArgs.OutputCategory(GetString(typeof(Global), "Statusbar")), message);
			else
				NotificationManager.SendOutput(MainForm, image, new OutputEventArgs.OutputCategory(GetString(typeof(Global), "Statusbar")), message, GetString(typeof(Global), "Enable this prompt"), new OutputLinkHandler(ReenableNotification), confirmation);
		}

		public static string StripNewlines(string message)
		{
			return stripnl.Replace(message, " ");
		}

		public static void DisplayStatusMessage(Image image, string message)
		{
			DisplayStatusMessage(image, message, Confirmations.Generic);
		}

		/// <summary>
		/// Same as the index overload but with the image already in hand; with MainForm unset only
		/// the output message is sent.
		/// </summary>
		public static void DisplayStatusMessage(Image image, string message, System.Enum confirmation)
        {
			message = stripnl.Replace(message, " ");
			if (MainForm != null) {
				MainForm.DisplayStatusMessage(image, message.Replace("<link>", ""));
			}
			OutputStatusMessage(image, message, confirmation);
		}

		/// <summary>
		/// Unlike DisplayStatusMessage, this needs MainForm to be assigned, does not collapse
		/// whitespace and sends no output.
		/// </summary>
		public static void ShowStatusMessage(string message)
		{
			MainForm.ShowStatusMessage(message);
		}

		/// <summary>
		/// message is used as a format string, so literal braces in it must be doubled.
		/// </summary>
		public static void DisplayMessage(string caption, string message, params object[] par)
		{
			ConfirmationForm.Show(Confirmations.Generic, caption, String.Format(message, par));
		}

		public static void DisplayMessage(string caption, Exception exception)
		{
			// Passes the exception text as the argument to {0}, so braces inside it are never
			// parsed as format items.
			DisplayMessage(caption, "{0}", exception.Message);
		}

		/// <summary>
		/// Case-insensitive equality that treats null and empty as the same. Examples: null and ""
		/// give true, abc and ABC give true, abc and "" give false. The length test only returns
		/// early when the lengths differ.
		/// </summary>
		public static bool CompareStrings(string s1, string s2)
		{
			if (s1 == null || s1.Length == 0)
				return s2 == null || s2.Length == 0;
			if (s2 == null || s2.Length == 0)
				return false;
			if (s1.Length != s2.Length)
				return false;
			return String.Compare(s1, s2, true) == 0;
		}

		public static StringCollection LicensedProviders
		{
			get
			{
				// Facility names for the Database/Connection category, queried once and cached.
				// LicensedProviderDescriptions runs its own separate query for the descriptions.
				if (licensedProviders == null)
				{
					licensedProviders = new StringCollection();
					foreach (Facility facility in FacilityFactory.GetFacilities("Database/Connection"))
						licensedProviders.Add(facility.Name);
				}
				return licensedProviders;
			}
		}

		public static StringCollection LicensedProviderDescriptions
		{
			get
			{
				if (licensedProviderDescriptions == null)
				{
					licensedProviderDescriptions = new StringCollection();
					foreach (Facility facility in FacilityFactory.GetFacilities("Database/Connection"))
						licensedProviderDescriptions.Add(facility.Description);
				}
				return licensedProviderDescriptions;
			}
		}

		public static string ApplicationTitle
		{
			get
			{
				// ApplicationShortName, with " Beta" appended when isBeta is set. Any exception
				// while reading it falls back to ApplicationName.
				try
				{
					string title = MapValidation.ApplicationShortName;
					if (isBeta)
						return title + " Beta";
					return title;
				}
				catch
				{
					return ApplicationName;
				}
			}
		}

		public static string ApplicationName
		{
			get { return GetString(typeof(Global), "Toad Studio"); }
		}

		public static string MutexAppCode
		{
			get
			{
				// Builds a per-installation code. The application name, installed platform names,
				// assembly full name and location are joined, stripped to letters and digits, and
				// reduced to the string's hash code. Copies in different folders or with different
				// platforms therefore get different codes, though two inputs can still share a
				// hash.
				StringBuilder platforms = new StringBuilder();
				foreach (string platform in MapValidation.InstalledPlatformTypes)
					platforms.Append(platform);

				Assembly assembly = Assembly.GetExecutingAssembly();
				string code = String.Format("{0}{1}{2}{3}", MapValidation.ApplicationFullName, platforms, assembly.FullName, assembly.Location);
				return Regex.Replace(code, "[^A-Za-z0-9]", "").GetHashCode().ToString();
			}
		}

		public static Mutex ToadMutex
		{
			get { return toadMutex; }
			set { toadMutex = value; }
		}

		public static bool BatchMode
		{
			get { return batchMode; }
			set { batchMode = value; }
		}

		public static bool PreStart
		{
			get { return preStart; }
			set { preStart = value; }
		}

		public static bool IsDbTypeStringType(DbType dataType)
		{
			// Date, time and Guid types count as string types here, alongside the character types.
			switch (dataType)
			{
				case DbType.AnsiString:
				case DbType.AnsiStringFixedLength:
				case DbType.Date:
				case DbType.DateTime:
				case DbType.Guid:
				case DbType.String:
				case DbType.StringFixedLength:
				case DbType.Time:
					return true;
				default:
					return false;
			}
		}

		public static bool IsDbTypeDateTimeType(DbType dataType)
		{
			switch (dataType)
			{
				case DbType.Date:
				case DbType.DateTime:
				case DbType.Time:
					return true;
				default:
					return false;
			}
		}

		public static bool IsDbTypeNumericType(DbType dataType)
		{
			switch (dataType)
			{
				case DbType.Byte:
				case DbType.Decimal:
				case DbType.Double:
				case DbType.Int16:
				case DbType.Int32:
				case DbType.Int64:
				case DbType.SByte:
				case DbType.Single:
				case DbType.UInt16:
				case DbType.UInt32:
				case DbType.UInt64:
				case DbType.VarNumeric:
					return true;
				default:
					return false;
			}
		}

		public static bool IsTypeNumericType(Type dataType)
		{
			// Matches the CLR numeric primitives and the System.Data.SqlTypes numeric structs by
			// exact type. The later checks compare only the simple type name, so any type with one
			// of those names, in any namespace, counts as numeric.
			if (dataType.Equals(typeof(short)) || dataType.Equals(typeof(int)) || dataType.Equals(typeof(long)) ||
				dataType.Equals(typeof(double)) || dataType.Equals(typeof(decimal)) || dataType.Equals(typeof(byte)) ||
				dataType.Equals(typeof(sbyte)) || dataType.Equals(typeof(float)) || dataType.Equals(typeof(ushort)) ||
				dataType.Equals(typeof(uint)) || dataType.Equals(typeof(ulong)) ||
				dataType.Equals(typeof(System.Data.SqlTypes.SqlInt32)) || dataType.Equals(typeof(System.Data.SqlTypes.SqlInt16)) ||
				dataType.Equals(typeof(System.Data.SqlTypes.SqlInt64)) || dataType.Equals(typeof(System.Data.SqlTypes.SqlSingle)) ||
				dataType.Equals(typeof(System.Data.SqlTypes.SqlDecimal)) || dataType.Equals(typeof(System.Data.SqlTypes.SqlDouble)) ||
				dataType.Equals(typeof(System.Data.SqlTypes.SqlMoney)))
				return true;
			if (dataType.Name.Equals("OracleNumber"))
				return true;
			if (dataType.Name.Equals("MySqlDecimal"))
				return true;
			if (dataType.Name.Equals("DB2ToadDecimal"))
				return true;
			if (dataType.Name.Equals("DB2ToadDecimalFloat"))
				return true;
			return false;
		}

		public static string CurrentCultureFactionFormatForExcel
		{
			get
			{
				// Builds one zero per decimal digit of the current culture and caches the result;
				// two digits give 00. A culture change after the first read is not picked up. With
				// zero digits the result is empty, so it is rebuilt, still empty, on each read.
				if (String.IsNullOrEmpty(fractionFormat))
				{
					for (int i = 0; i < CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits; i++)
						fractionFormat += "0";
				}
				return fractionFormat;
			}
		}

		public static IDataParameter[] StatementParameters(Connection connection, string sql)
		{
			return StatementParameters((IConnection)connection, sql, null, null);
		}

		public static IDataParameter[] StatementParameters(IConnection connection, string sql, PredefinedParameterCollection predefinedValues)
		{
			return StatementParameters(connection, sql, predefinedValues, null);
		}

		/// <summary>
		/// Returns the parameters for sql. A Call chunk on the one connection type tested here, or
		/// text starting with XQUERY in any case, returns null with no binding. Otherwise the
		/// parameters found in the SQL are matched by name, minus a leading @, : or ?, against
		/// predefinedValues. Matches are cloned into place and the rest are prompted for.
		/// </summary>
		public static IDataParameter[] StatementParameters(IConnection connection, string sql, PredefinedParameterCollection predefinedValues, IParserChunk chunk)
		{
			if (chunk != null && chunk.ChunkType == ChunkTypes.Call && connection.Type == "DB2")
				return null;
			if (sql.StartsWith("XQUERY", true, CultureInfo.InvariantCulture))
				return null;

			IDataParameter[] parameters = SqlFunction.EvaluateParameters(connection, sql);
			IDataParameter[] unresolved = null;
			if (predefinedValues != null && predefinedValues.Count > 0)
			{
				List<IDataParameter> missing = new List<IDataParameter>();
				// Unmatched or unnamed parameters leave a null slot and go into missing in the
				// same order, so the later loop can put each entered value back into its slot.
				for (int i = 0; i < parameters.Length; i++)
				{
					IDataParameter parameter = parameters[i];
					string name = parameter.ParameterName;
					if (name != null)
					{
						if (name.StartsWith("@") || name.StartsWith(":") || name.StartsWith("?"))
							name = name.Substring(1);
						if (predefinedValues.ContainsKey(name))
						{
							parameters[i] = connection.CloneParameter(predefinedValues[name]);
						}
						else
						{
							missing.Add(parameter);
							parameters[i] = null;
						}
					}
					else
					{
						missing.Add(parameter);
						parameters[i] = null;
					}
				}
				unresolved = missing.ToArray();
			}
			else
			{
				// Without predefined values every parameter is unresolved and parameters becomes
				// null. If none were found at all, the method then returns null rather than an
				// empty array.
				unresolved = parameters;
				parameters = null;
			}

			if (unresolved.Length > 0)
			{
				IDataParameter[] entered;
				// The prompt always runs on the UI thread. On both paths connection must really be
				// a Connection, because the handler and the cast both require it.
				if (InvokeRequired)
					entered = (IDataParameter[])Invoke(new InternalStatementParametersHandler(InternalStatementParameters), new object[] { connection, unresolved, sql });
				else
					entered = InternalStatementParameters((Connection)connection, unresolved, sql);

				if (parameters == null)
					return entered;

				// Entered values fill the null slots in order. Example: parameters :a, :b, :c with
				// b predefined become null, a clone of b, null; the prompt returns A and C, giving
				// A, b, C. entered must hold at least as many items as there are null slots.
				int next = 0;
				for (int i = 0; i < parameters.Length; i++)
				{
					if (parameters[i] == null)
						parameters[i] = entered[next++];
				}
				return parameters;
			}
			return parameters;
		}

		private delegate IDataParameter[] InternalStatementParametersHandler(Connection connection, IDataParameter[] param, string sql);

		private static IDataParameter[] InternalStatementParameters(Connection connection, IDataParameter[] param, string sql)
		{
			// A bind-variable bypass on the current thread, which Global.Invoke copies over from
			// the calling thread, answers without a dialog. Otherwise the dialog shows the
			// variables filtered against the remembered values. OK stores the entered values for
			// next time and returns them; any other result throws InformationException, which
			// aborts execution.
			BindVariablesForm.BindVariableBypassContext bypass = BindVariablesForm.GetVariableBypass(Thread.CurrentThread);
			if (bypass != null)
				return bypass.Callback(bypass.Context, connection, sql, param);

			using (BindVariablesForm form = new BindVariablesForm(connection))
			{
				form.ParameterControl.Variables = BindVariables.Filtered(connection.TypeTrl, param, sql);
				if (form.ShowDialog() == DialogResult.OK)
				{
					BindVariables.Update(connection.TypeTrl, form.ParameterControl.Variables);
					return form.ParameterControl.GetParameters();
				}
				throw new InformationException(Confirmations.GenericInformationExceptions, SystemIcons.Warning, GetString(typeof(Global), "Aborted execution."));
			}
		}

		/// <summary>
		/// Replaces every occurrence of each parameter's SourceColumn text with its ParameterName,
		/// in array order. Parameters with an empty SourceColumn are skipped, and a null array
		/// returns sqlText unchanged. The replacement is plain text, so a SourceColumn that appears
		/// inside other text is replaced there too.
		/// </summary>
		public static string SubstituteParameters(string sqlText, IDataParameter[] parameters)
		{
			if (parameters == null)
				return sqlText;

			StringBuilder result = new StringBuilder(sqlText);
			foreach (IDataParameter parameter in parameters)
			{
				if (parameter.SourceColumn.Length > 0)
					result.Replace(parameter.SourceColumn, parameter.ParameterName);
			}
			return result.ToString();
		}

		/// <summary>
		/// Plays a sound file from the application's plugin folder without waiting. Any exception
		/// is swallowed, so a sound problem never interrupts the caller.
		/// </summary>
		public static void Croak()
		{
			try
			{
				PlaySound(Path.Combine(ApplicationDirectory, "Plugins\\Core\\ToadLoad.wav"), IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Nested counter. Only the outermost call locks painting of the main form and suspends
		/// layout across its whole control tree; inner calls just count. Each call must be matched
		/// by one ResumeUpdate, and mainForm must be assigned. Under unit testing a failing lock
		/// call is ignored.
		/// </summary>
		public static void SuspendUpdate()
		{
			if (suspendedLayout == 0)
			{
				if (!UnitTesting)
				{
					LockWindowUpdate(mainForm.Handle);
				}
				else
				{
					try
					{
						LockWindowUpdate(mainForm.Handle);
					}
					catch (Exception)
					{
					}
				}
				SuspendLayout(mainForm);
			}
			suspendedLayout++;
		}

		public static void ResumeUpdate()
		{
			suspendedLayout--;
			// The last matching call resumes layout before it unlocks painting, so the window
			// repaints once with the final layout.
			if (suspendedLayout == 0)
			{
				ResumeLayout(mainForm);
				LockWindowUpdate(IntPtr.Zero);
			}
		}

		/// <summary>
		/// Depth-first over every descendant control; ResumeLayout mirrors this walk.
		/// </summary>
		public static void SuspendLayout(Control control)
		{
			control.SuspendLayout();
			foreach (Control child in control.Controls)
				SuspendLayout(child);
		}

		public static void ResumeLayout(Control control)
		{
			control.ResumeLayout();
			foreach (Control child in control.Controls)
				ResumeLayout(child);
		}

		/// <summary>
		/// Wraps each *, %, [ and ] in square brackets. Example: a%b[1] becomes a[%]b[[]1[]].
		/// </summary>
		public static string PrepareForSelectParameter(string location)
		{
			return replaceChar.Replace(location, new MatchEvaluator(MatchReplace));
		}

		private static string MatchReplace(Match match)
		{
			return "[" + match.Groups[0].Value + "]";
		}

		public static bool CreateConnectionDocumentsEnabled
		{
			get { return createConnectionDocumentsEnabled; }
			set { createConnectionDocumentsEnabled = value; }
		}

		/// <summary>
		/// Link handler set up by OutputStatusMessage. It removes the confirmation's name from the
		/// saved Confirmations list, so that prompt shows again, and then tells the user.
		/// </summary>
		private static void ReenableNotification(object sender, OutputLinkArgs args)
		{
			string key = ConfirmationForm.ConfirmationName((Enum)args.Tag);
			if (Settings.Confirmations.Contains(key))
			{
				Settings.Confirmations.Remove(key);
			}
			ConfirmationForm.Show(GetString(typeof(Global), "Confirmation type enabled"), new ConfParam[0]);
		}

	    public static void TranslateTable(Sql sql, IConnection connection, object extraResources, FastTable table)
	    {
	    }

        // Out of Memory crash when closing other applications
		private static Thread clipboardCheckThread;
		/// <summary>
		/// Shared between ClipboardContainsData and the worker. The caller writes
		/// clipboardCheckType before pulsing, and the worker writes clipboardHasData before pulsing
		/// back, both while holding the thread object's monitor.
		/// </summary>
		private static string clipboardCheckType;
		private static bool clipboardHasData = false;

        /// <summary>
        /// Asks a dedicated STA worker whether the clipboard holds data in the format given (or
        /// text when data is null), waiting at most 50 ms. Returns false when a check is already
        /// running, when the answer comes late, or when the format is absent.
        /// </summary>
        public static bool ClipboardContainsData(string data)
		{
			// A worker that has ended, or was never started, is replaced; otherwise the monitor is
			// tried without blocking.
			if (clipboardCheckThread == null || !clipboardCheckThread.IsAlive)
			{
				clipboardCheckThread = Plugin.Plugin.CreateThread(CheckClipboard);
				clipboardCheckThread.SetApartmentState(ApartmentState.STA);	// Needed for access to the clipboard
				// The lock is taken before Start. Because of this, the worker's Monitor.Enter
				// blocks until the caller's Wait releases the lock; the worker then checks at once
				// (the first Pulse has already been sent, and no one waited for it).
				Monitor.Enter(clipboardCheckThread);
				clipboardCheckThread.Start();

			}
			else if (!Monitor.TryEnter(clipboardCheckThread)) {
				// We're already doing this, don't make it worse by asking again.
				return false;
			}
			// TryEnter succeeds only while the worker sits in Wait, since it holds the monitor at
			// all other times, so the caller owns the monitor while it sets the request.
			clipboardCheckType = data;
			Monitor.Pulse(clipboardCheckThread);
			// Wait takes the lock back even after a timeout, so it is released on both paths. A
			// false result means either no data or no answer within 50 ms.
			bool answered = Monitor.Wait(clipboardCheckThread, 50);
			Monitor.Exit(clipboardCheckThread);
			return answered && clipboardHasData;
		}

        /// <summary>
        /// This loop runs for the life of the thread while holding the monitor, and releases it
        /// only inside Wait. The first check answers the call that started the thread; each Pulse
        /// it receives after that triggers exactly one check and one reply Pulse.
        /// </summary>
        private static void CheckClipboard()
        {
            Monitor.Enter(clipboardCheckThread);
            while (true)
            {
                try
                {
                    // ExternalException is what the clipboard throws when another process holds
                    // it; the answer is then false.
                    if (clipboardCheckType != null)
                    {
                        clipboardHasData = Clipboard.ContainsData(clipboardCheckType);
                    }
                    else
                    {
                        clipboardHasData = Clipboard.ContainsText();
                    }
                }
                catch (ExternalException)
                {
                    clipboardHasData = false;
                }

                // Pulse before Wait. The reply moves the waiting caller to the ready queue, and
                // Wait then releases the monitor so the caller can take it back. If the caller has
                // already timed out, this pulse reaches nobody, and the next request's Pulse wakes
                // the worker.
                Monitor.Pulse(clipboardCheckThread);
                Monitor.Wait(clipboardCheckThread);
            }
        }

        // Toad Active Sessions - Fix SQL Server ASH
        public static bool IsSqlServerPlatform {
			get {
				// True only outside the analysts application when SQLServerInstalled is set and
				// MySQLInstalled is not.
				if ((MapValidation.IsAnalystsApp() == false) && MapValidation.InstalledPlatforms.SQLServerInstalled && !MapValidation.InstalledPlatforms.MySQLInstalled) {
					return true;
				} else {
					return false;
				}
			}
		}

		public static bool IsSybasePlatform {
			get {
				// True only outside the analysts application when SybaseInstalled is set.
				if ((MapValidation.IsAnalystsApp() == false) && MapValidation.InstalledPlatforms.SybaseInstalled) {
					return true;
				} else {
					return false;
				}
			}
		}

		public static bool IsMySQLPlatform {
			get {
				// True only outside the analysts application when MySQLInstalled is set and
				// TDPHubInstalled is not.
				if ((MapValidation.IsAnalystsApp() == false) && MapValidation.InstalledPlatforms.MySQLInstalled && !MapValidation.InstalledPlatforms.TDPHubInstalled) {
					return true;
				} else {
					return false;
				}
			}
		}

		public static bool IsCloudPlatform {
			get {
				// True only outside the analysts application when TDPHubInstalled is set and none
				// of DB2Installed, SQLServerInstalled or SybaseInstalled is.
				if ((MapValidation.IsAnalystsApp() == false) && MapValidation.InstalledPlatforms.TDPHubInstalled && !MapValidation.InstalledPlatforms.DB2Installed && !MapValidation.InstalledPlatforms.SQLServerInstalled && !MapValidation.InstalledPlatforms.SybaseInstalled) {
					return true;
				} else {
					return false;
				}
			}
		}
		#endregion

    /// <summary>
    /// Used to insure empty strings are null after reading from an Xml file.
    /// 
    /// We are switching over to .ToString(). This method can't be removed since it's used by plugins.
    /// </summary>
    /// <param name="val">The value to convert to string</param>
    /// <returns>The converted string (or null)</returns>
		public static string StringConvert(Object val)
		{
            // DBNull is treated like null, so empty database values come back as null rather than
            // as empty text.
            if (val == null || val is DBNull)
            {
                return null;
            }
            return val.ToString();
		}
    #region DockLayouts
    public static void SaveLayout(string type, DockManager dock) {
        // Writes the tool-window layout to the per-type XML file given by LayoutFile.
        dock.SaveToolWindowLayoutToFile(LayoutFile(type), false);
    }

    public static void LoadLayout(string type, DockManager dock) {
        if (InDesignMode == false) {
            try {
                string name = LayoutFile(type);
                // A missing file leaves the current layout untouched, and any read failure goes to
                // NotificationManager.PreProcessException instead of being thrown.
                if (File.Exists(name)) {
                    dock.LoadToolWindowLayoutFromFile(name);
                }
            } catch (Exception ex) {
                NotificationManager.PreProcessException(ex);
            }
        }
    }

    /// <summary>
    /// Creates the Layouts folder under ApplicationDataDirectory when needed and returns type.xml
    /// inside it. Example: type Main gives ...\Layouts\Main.xml.
    /// </summary>
    public static string LayoutFile(string type) {
        string path = Path.Combine(Global.ApplicationDataDirectory, "Layouts");
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        return Path.Combine(path, type + ".xml");
    }
    #endregion

    public static IConnection FindToadConnection(IDbConnection dbConnection) {
        // Finds the connection that owns the given provider connection by reference identity,
        // checking each open connection of every connection; returns null when none owns it.
        foreach (Connection con in Global.Connections) {
            foreach (IDbConnection conn in con.GetOpenConnections()) {
                if (ReferenceEquals(dbConnection, conn))
                    return con;
            }
        }
        return null;
    }

    //Apply Indentation Button not applied for IndentRoutine and IndentScript function
    public static string FormatXml(string xml)
    {
        return FastXmlFormatter.FormatXml(xml);
    }

    /// <summary>
    /// Compares path segments from the start, ignoring case, after trimming leading and trailing
    /// separators. Example: C:\a\b and C:\a\c\d.txt share two segments, giving ..\c\d.txt. A file
    /// directly inside the main folder gives just its name. With no common first segment, such as
    /// different drives, the absolute name is returned unchanged.
    /// </summary>
    public static string EvaluateRelativePath(string mainDirPath, string absoluteFileName)
    {
        string[] firstPathParts = mainDirPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
        string[] secondPathParts = absoluteFileName.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

        int firstOffset = 0;
        int i;
        for (i = 0; i < Math.Min(firstPathParts.Length, secondPathParts.Length); i++) {

            if (string.Compare(firstPathParts[i], secondPathParts[i], StringComparison.InvariantCultureIgnoreCase) != 0) {
                break;
            }

            firstOffset++;
        }
        if (firstOffset == 0) {
            return absoluteFileName;
        } else {
            StringBuilder result = new StringBuilder();
            for (int offset = firstOffset; offset < firstPathParts.Length; offset++) {
                if (offset > firstOffset)
                    result.Append(Path.DirectorySeparatorChar);
                result.Append("..");
            }

            for (int offset = firstOffset; offset < secondPathParts.Length; offset++) {
                if (result.Length > 0)
                    result.Append(Path.DirectorySeparatorChar);
                result.Append(secondPathParts[offset]);
            }

            return result.ToString();
        }
    }

    public static bool IsVisible(Control control) {
        
        // Walks up the parents; the first hidden control or the first Form decides the result. A
        // DocumentForm without a parent counts as not shown, while one with a parent stops the
        // walk and counts as visible. Reaching the top without a Form or DocumentForm returns
        // false.
        while (control != null) {
            if (!control.Visible || control is Form) return control.Visible;

            if (control is DocumentForm) {
                if (control.Parent == null) return false;
                else break;
            }

            control = control.Parent;
        }

        return control != null && control.Visible;
    }

    /// <summary>
    /// Per-stream state for RunProcessUntilExit: the reader thread, the stream it drains and the
    /// text it read.
    /// </summary>
    private class ReadProcessData {
        public string data;
        public Thread thread;
        public StreamReader streamReader;

        public ReadProcessData(Thread thread, StreamReader streamReader) {
            this.thread = thread;
            this.streamReader = streamReader;
        }
    }

    /// <summary>
    /// Starts the process and reads redirected output and error on separate threads, so neither
    /// pipe can fill and stall the child while this thread writes input or waits. Input is written
    /// and the stream closed, so the child sees end of input. After exit the reader threads are
    /// joined, so both outputs are complete; a stream that was not redirected yields null. Returns
    /// the process exit code.
    /// </summary>
    public static int RunProcessUntilExit(ProcessStartInfo processInfo, string stdInput, out string stdOutput, out string stdError) {
        if (!processInfo.RedirectStandardInput && !String.IsNullOrEmpty(stdInput)) {
            throw new BaseException("Tried to create a process with standard input data without redirecting standard output");
        }

        Process process = Process.Start(processInfo);
        ReadProcessData stdoutData = null;
        if (processInfo.RedirectStandardOutput) {
            Thread t = new Thread(ReadProcessStream);
            stdoutData = new ReadProcessData(t, process.StandardOutput);
            t.Start(stdoutData);
        }
        ReadProcessData stderrData = null;
        if (processInfo.RedirectStandardError) {
            Thread t = new Thread(ReadProcessStream);
            stderrData = new ReadProcessData(t, process.StandardError);
            t.Start(stderrData);
        }
        if (!String.IsNullOrEmpty(stdInput)) {
            process.StandardInput.Write(stdInput);
            process.StandardInput.Close();
        }
        process.WaitForExit();
        
        if (stdoutData != null) {
            stdoutData.thread.Join();
            stdOutput = stdoutData.data;
        } else {
            stdOutput = null;
        }

        if (stderrData != null) {
            stderrData.thread.Join();
            stdError = stderrData.data;
        } else {
            stdError = null;
        }

        return process.ExitCode;
    }

    private static void ReadProcessStream(object obj) {
        // Runs on its own thread. A read failure is reported and leaves data null.
        try {
            ReadProcessData readData = (ReadProcessData)obj;
            readData.data = readData.streamReader.ReadToEnd();
        } catch (Exception ex) {
            NotificationManager.Exception(obj, ex);
        }
    }

	/// <summary>
	/// Formats a byte[] or a SqlBinary as 0x followed by two uppercase hex digits per byte, keeping
	/// leading zeros. With truncate set, only the first 255 bytes are written and ... is appended.
	/// </summary>
	public static string BinaryToHexString(object binary, bool truncate)
	{
		//Modified this method to output leading zeroes.
		System.Data.SqlTypes.SqlBinary sb = (System.Data.SqlTypes.SqlBinary)(byte[])null;
		byte[] ba = null;
		if (binary is byte[])
			ba = (byte[])binary;
		if (binary is System.Data.SqlTypes.SqlBinary)
			sb = (System.Data.SqlTypes.SqlBinary)binary;

		int length = ba == null ? sb.Length : ba.Length;

		bool wasTruncated = false;
		if (truncate && length > 255)
		{
			length = 255;
			wasTruncated = true;
		}

		// Two characters per byte plus the 0x prefix, so 255 bytes give 512 characters.
		char[] str = new char[length * 2 + 2];
		str[0] = '0';
		str[1] = 'x';

		for (int i = 0, j = 2; i < length; ++i, ++j)
		{
			// Because characters are added to 48, you can't move straight from
			//  0..9 to A..F but have to add 7 more to adjust for the punctuation in between.
			//  We have to convert quickly since we might do many, many chars.
			//  Here comes the shifting and the &s...
			byte val;
			if (ba != null)
				val = (byte)(ba[i] >> 4);
			else
				val = (byte)(sb[i] >> 4);
			// Example: 0xAF has high nibble 10, giving 10+7+48 = 65, 'A', and low nibble 15,
			// giving 15+7+48 = 70, 'F'; 0x09 gives 48, '0', and 57, '9'.
			int intVal = val < 10 ? 0 : 7;
			str[j] = (char)(val + intVal + 48);

			if (ba != null)
				val = (byte)(ba[i] & 0x0F);
			else
				val = (byte)(sb[i] & 0x0F);
			intVal = val < 10 ? 0 : 7;
			str[++j] = (char)(val + intVal + 48);
		}
		return new String(str) + (wasTruncated ? "..." : "");
	}

    #region Application Shutdown

		/// <summary>
		/// This method queues a shutdown of Toad which is executed ASAP.
		/// It is safe for use in Unit or Automation testing.
		/// </summary>
		[ThreadSafe]
		public static void ExitApplication()
		{
			// ForceApplicationShutdown would prefer all the main windows run in one thread, so we use BeginInvoke.
			BeginInvoke(new Func<bool, bool, int>(ForceApplicationShutdown.Shutdown), DispatcherPriority.Send, false,true);
		}

		public static int ExitCode
		{
			// Holds the process exit code; it starts at 0, which equals ExitCode_Success.
			get { return exitcode; }

			set { exitcode = value; }
		}

		//This property is used only in automatic tests.
		//It is needed for Unit Test testing
		public static bool UnitTesting
		{
			// Backed by Plugin.Plugin.UnitTesting; SuspendUpdate reads it to decide whether a
			// failing lock call is ignored.
			get { return Plugin.Plugin.UnitTesting; }
			set { Plugin.Plugin.UnitTesting = true; }
		}

		#endregion

		//OTHER
		//(This is needed for UnitTest testing)
		public static bool VisibleToolWindow(ToolWindow documentWindow)
		{
			// DockableWindow.Visible is not good enough, as it reflects if the window is hidden or not.  However,
			// just because the window is visible doesn't mean it's being displayed, as it could be on a
			// non-visible tab page.  Thus, this logic


			if (documentWindow.AutoHideContainer != null) return false;
			// An auto-hidden or inactive window never counts as shown. On a tab page it counts
			// only when that page is selected, in a plain container it always counts, and any
			// other parent gives false.
			if (documentWindow.Active == false) return false;

			TabStripPage paintPage = documentWindow.Parent as TabStripPage;
			if (paintPage != null) {
				return paintPage.IsSelected;
			}

			ToolWindowContainer tabbedDockProxy = documentWindow.Parent as ToolWindowContainer;
			if (tabbedDockProxy != null) {
				// always selected. not tabbed at all
				return true;
			}
			return false;
		}

		/// <summary>
		/// Combines 2 colors using the factor passed in linearly.
		/// (c2*factor)+(c1*(1-factor))
		/// </summary>
		public static Color MixColors(Color c1, Color c2, float factor)
		{
		    // Linear blend per channel: factor 0 gives c1 and factor 1 gives c2, and for a factor
		    // within 0..1 each channel stays in 0..255. Example: red 0 and red 200 at 0.25 give
		    // 0*0.75 + 200*0.25 = 50. The byte cast drops fractions, and alpha is not blended, so
		    // the result is opaque.
		    byte r = (byte)(c1.R * (1 - factor) + c2.R * factor);
		    byte g = (byte)(c1.G * (1 - factor) + c2.G * factor);
		    byte b = (byte)(c1.B * (1 - factor) + c2.B * factor);
		    return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// This method changes the saturatation on a supplied image.
		/// </summary>
		/// <remarks> To turn the image into grayscale, use this float[][]  
		/// setting:
		///      { .3   .3   .3   0   0 },  
		///      { .59, .59, .59, 0   0 },  
		///      { .11, .11, .11, 0   0 },  
		///      { 0  , 0,   0,   .7, 0 },  
		///      { 0  , 0,   0,   0,  1 }  
		/// .3, .59, .11 is for use with non-professionally researched grayscale.
		/// Anothe setting which is sometimes given is:
		///      { .2962  .2962 ,  .2962,  0, 0 },  
		///      { .5134, .5134 ,  .5134,  0. 0 },  
		///      { .0904, .0904 ,  .0904,  0. 0 },  
		/// Using Adobe's proprietary grayscale conversion you'll get:
		///      { .3086  .3086 ,  .3086,  0. 0 },  
		///      { .6094, .6094 ,  .6094,  0. 0 },  
		///      { .0820, .0820 ,  .0820,  0. 0 },  
		/// </remarks>
		/// <param name="img">Source Image to convert</param>
		/// <returns>A Gray-scaled version of the image supplied</returns>
		public static Bitmap DesaturateImage(Image img) {
			ImageAttributes imageAttributes = new ImageAttributes();
			// Each output color channel becomes 0.3 red + 0.59 green + 0.11 blue, so all three are
			// equal and the pixel is gray. The 0.7 in the alpha row also makes the result 70
			// percent as opaque as the source.
			ColorMatrix mtx = new ColorMatrix(new float[][]{  
				new float[]{ .3f, .3f, .3f, 0,0 },  
				new float[]{ .59f, .59f, .59f, 0,0 },  
				new float[]{ .11f, .11f, .11f, 0,0 },  
				new float[]{ 0, 0, 0, 0.7f, 0 },  
				new float[]{ 0, 0, 0, 0, 1 }  
			});

			imageAttributes.SetColorMatrix(mtx);

			// The result is a new bitmap owned by the caller; the source image is left unchanged.
			Bitmap retVal = new Bitmap(img.Width, img.Height);
			using (Graphics gi = Graphics.FromImage(retVal)) {
                gi.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height),0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
			}
			return retVal;

		}
		/// <summary>
		/// This methods sets the opacity of the pic of the supplied value.The image needs
		/// to be displayed as a bitmap in a PictureBox.
		/// </summary>
		/// <param name="img">Image to set to opacity.</param>
		/// <param name="opacity">A value between 0.0 and 1.0 indicating the transparancy of the image.  1.0 is full opaque, and 0.0 is full transparant.</param>
		/// <returns>A Bitmap of the given image with the proper opacity to match the specified opacity value.</returns>
		public static Bitmap SetImageOpacity(Image img, float opacity)
		{
			ImageAttributes imageAttributes = new ImageAttributes();
			ColorMatrix mtx = new ColorMatrix();
			// An identity matrix with only the alpha scale changed, so colors pass through
			// unchanged and each pixel's alpha is multiplied by opacity.
			mtx.Matrix33 = opacity;

			//Bad image attributes replaced with good ones
			imageAttributes.SetColorMatrix (mtx);

			Bitmap retVal = new Bitmap(img.Width, img.Height);
			using (Graphics gi = Graphics.FromImage(retVal)) {
				gi.DrawImage (img, new Rectangle(0, 0, img.Width, img.Height),0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
			}
			return retVal;
		}

		//Page selection is painted improperly.
		/// <summary>
		/// This method is needed since DevEx is incompatible with SystemColors.
		/// </summary>
		/// <param name="systemColor"></param>
		/// <returns></returns>
		public static Color GetActualSystemColor(Color systemColor)
		{
			// Throws for colors that do not come from SystemColors. Without an active skin the
			// color is returned as it is; with one, the skin maps it to the color it actually
			// paints.
			if (!systemColor.IsSystemColor)
				throw new ArgumentException("Specified color must be one of System.Drawing.SystemColors class members.");

			UserLookAndFeel lookAndFeel = UserLookAndFeel.Default.ActiveLookAndFeel;

			if (lookAndFeel.ActiveStyle != ActiveLookAndFeelStyle.Skin) return systemColor;

			// Skinned theming of matched color
			return CommonSkins.GetSkin(lookAndFeel).TranslateColor(systemColor);

		}

		public static void ZipFolder(string folder,string comment, string outputFilePath)
		{
			// Packs folder into a new archive with the given comment and saves it to
			// outputFilePath.
			using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
			{
				zip.AddDirectory (folder);
				zip.Comment = comment;
				zip.Save(outputFilePath);
			}
		}

		public static IEnumerable<string> UnzipContents(string zipFile, string outputFilePath)
		{
			// Extracts every entry, in sorted order, into outputFilePath (the current folder when
			// that is empty), overwriting existing files, and returns the entry names. Each entry
			// is checked just before it is extracted, so an entry that would land outside the
			// folder throws InvalidDataException after the earlier entries have already been
			// written.
			List<string> contents = new List<string>();
			using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipFile))
			{
				string baseFolder = Path.GetFullPath(String.IsNullOrEmpty(outputFilePath) ? "." : outputFilePath);
				// The trailing separator keeps a sibling such as C:\out2 from passing the prefix
				// test for C:\out.
				if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
					baseFolder += Path.DirectorySeparatorChar;
				foreach (Ionic.Zip.ZipEntry e in zip.EntriesSorted)
				{
					if (!IsEntryInsideFolder(baseFolder, e.FileName))
						throw new InvalidDataException(String.Format("Invalid entry name {0}", e.FileName));
					var action = Ionic.Zip.ExtractExistingFileAction.OverwriteSilently;
					e.Extract (outputFilePath, action);
					contents.Add (e.FileName);
				}
			}
			return contents;
		}
		private static bool IsEntryInsideFolder(string baseFolder, string entryName)
		{
			if (String.IsNullOrEmpty(entryName))
				return false;
			// Resolves the entry against the base folder, treating / as a separator, and accepts
			// it only if the full path still starts with that folder, ignoring case. Example:
			// ../x.txt resolves to the base's parent and is rejected. A rooted entry name replaces
			// the base in Path.Combine and is rejected the same way, as is an empty name.
			string target = Path.GetFullPath(Path.Combine(baseFolder, entryName.Replace('/', Path.DirectorySeparatorChar)));
			return target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
		}
		public static bool IsUnicodeEncoding(System.Text.Encoding encoding)
		{
			// Recognizes UTF-8, UTF-7, UTF-16 in both byte orders and UTF-32 in both byte orders
			// by their web names.
			if (encoding.WebName == "utf-8" ||
				encoding.WebName == "utf-7" ||
				encoding.WebName == "utf-16" ||
				encoding.WebName == "unicodeFFFE" ||
				encoding.WebName == "utf-32" ||
				encoding.WebName == "utf-32BE")
				return true;
			else
				return false;
		}
		public static bool IsUnicodeOrASCIIEncoding(System.Text.Encoding encoding)
		{
			// Accepts us-ascii in addition to the encodings IsUnicodeEncoding recognizes.
			if (IsUnicodeEncoding (encoding) || encoding.WebName == "us-ascii")
				return true;
			else
				return false;
		}
    }
}
