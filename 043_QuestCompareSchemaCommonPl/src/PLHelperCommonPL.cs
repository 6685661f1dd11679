/*
 * Static helpers shared by this layer. They provide a logger and resource lookup bound to this
 * assembly's embedded resources, a test for thread aborts raised by the command queue, a
 * progress-step callback, and naming and cleanup of temporary files.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using System.Reflection;
	using System.Threading;
	using Quest.Compare.General.SysInterfaces;
	using Quest.Compare.General.Sys;

	/// <summary>
	/// Summary description for PLHelperCommon.
	/// </summary>
	public class PLHelperCommonPL
	{
		private static PlInterfaces.ICNSPLLogger m_iplLogger = new CNSPLLogger();
		public static PlInterfaces.ICNSPLLogger PLLogger{get{return m_iplLogger;} set{m_iplLogger = value;}}
		
		private static ILogger m_iLogger;
		public static ILogger Logger
		{
			get{return m_iLogger;}
			set
			{
				m_iLogger = value; 
				// Each assignment re-initializes PLLogger with the new logger and this assembly's
				// resources.
				m_iplLogger.Init(value, Assembly.GetExecutingAssembly(), "Quest.Compare.Schema.Common.Pl.Resources.res.resources");
			}
		}

		private static ResourceHelper m_resHelper;
		public static ResourceHelper ResHelper
		{
			get
			{
				if(m_resHelper == null)
					m_resHelper = new ResourceHelper(Assembly.GetExecutingAssembly(), "Quest.Compare.Schema.Common.Pl.Resources.res.resources");
				return m_resHelper;
			}
		}
				
		
		/// <summary>
		/// Walks the InnerException chain recursively. Returns true if any level is a
		/// ThreadAbortException whose state object is typeof(CommandQueue).
		/// </summary>
		public static bool IsExceptionIsThreadAbortException(Exception exc)
		{
			if(exc is ThreadAbortException && ((ThreadAbortException)exc).ExceptionState == typeof(CommandQueue))
			{
				return true;
			}

			return exc.InnerException == null ? false : IsExceptionIsThreadAbortException(exc.InnerException);
		}
		

		/// <summary>
		/// Either resource key may be null, which skips the message or the log entry. The integer
		/// value of the step id becomes the progress step.
		/// </summary>
		public static void StepCallback(PLProgress plProgress, string sMessageRes, PlInterfaces.ProgressSteps psStepId, string sLoggerRes)
		{
			if(sMessageRes != null)
			{
				plProgress.Message =  PLLogger.GetResString(sMessageRes);
			}

			plProgress.Step = (int)psStepId;

			if(sLoggerRes != null)
			{
				PLLogger.LogInfoRes(sLoggerRes);
			}
		}

		
		public static string GetTempFileName()
		{
			string sPath = System.IO.Path.GetTempPath();
			sPath = sPath + "SC_" + System.Guid.NewGuid().ToString() + ".tmp";

			return sPath;
		}

		public static void ClearTempFiles()
		{
			try
			{
				string sPath = System.IO.Path.GetTempPath();
			
				// The pattern matches names made by GetTempFileName: SC_ plus a GUID in its
				// default 8-4-4-4-12 form.
				string[] arrFiles = System.IO.Directory.GetFiles(sPath, "SC_????????-????-????-????-????????????.tmp");
				foreach(string s in arrFiles)
				{
					try
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(s);
						TimeSpan ts = DateTime.Now.Subtract(fi.CreationTime);
						// Days counts whole days, so a file must be at least seven days old. Files
						// that cannot be read or deleted, and any failure to list the folder, are
						// skipped silently.
						if(ts.Days > 6)
						{
							System.IO.File.Delete(s);						 
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}
	}
}
