/*
 * Process-wide logging facade kept in static fields, so every caller shares one logger. Instance
 * lazily creates a LogHelper, which forwards to the installed ILogHelper, or a LoggerFake, which
 * drops every message when none is installed. Assigning the LogHelper property disposes the
 * current logger and swaps in the matching implementation.
 */
using System;
using Quest.Shared.Log;

namespace Quest.JobManagement
{
	public class Logger : IDisposable
	{
		#region static
		protected static Logger m_Logger = null;
		private static System.IO.StreamWriter m_Writer;
		protected static ILogHelper m_LogHelper = null;
		#endregion
		#region static getters/setters and methods
		public static ILogHelper LogHelper
		{
			set
			{
				// Going through Instance creates a logger first if none exists yet, so Dispose
				// always has a target.
				Instance.Dispose();
				m_LogHelper = value;
				// Installs a LogHelper, or the do-nothing logger when the value is null.
				m_Logger = value == null ? (Logger)new LoggerFake() : new LogHelper();
			}
		}
		public static Logger Instance
		{
			
			get
			{
				if (m_Logger == null)
				{
					if(m_LogHelper == null)
						m_Logger = new LoggerFake();
					else
						m_Logger = new LogHelper();
				}
				return m_Logger;

			}
		}

		#endregion
		public Logger()
		{
			
		}
		#region overrideable methods
		/// <summary>
		/// The base does nothing; only subclasses that override this actually record output.
		/// </summary>
		public virtual void Write(string s)
		{

		}

		/// <summary>
		/// Appends each arg padded by spaces on both sides and sends the result to Write(string).
		/// Write("Start", "a", "b") sends "Start a  b ".
		/// </summary>
		public virtual void Write(string s, params string[] args)
		{
			string ss = "";
			foreach (string str in args)
				ss += " "+str+" ";
			Write(s+ss);
		}

		public virtual void WriteWrn(string s)
		{

		}

		public virtual void WriteErr(Exception exc)
		{

		}

		public virtual void Dispose()
		{
			
		}
		#endregion

		#region overrideable properties

		public virtual bool IsEnableLol
		{
			set {}
		}
		#endregion

	}

	public class LoggerFake : Logger
	{
		public override void Write(string s)
		{ }

		public override void WriteWrn(string s)
		{ }

		public override void WriteErr(Exception exc)
		{ }

		public override void Dispose()
		{ }
	}

	public class LogHelper : Logger
	{
		/// <summary>
		/// Reads the static m_LogHelper on each call, so output follows whichever helper is
		/// currently installed.
		/// </summary>
		public override void Write(string s)
		{
			m_LogHelper.WriteInfoToLog(s);
		}

		public override void WriteWrn(string s)
		{
			m_LogHelper.WriteWarningToLog(s);
		}

		public override void WriteErr(Exception exc)
		{
			m_LogHelper.WriteErrorToLog(exc);
		}

		public override void Dispose()
		{
			
		}

	}
}
