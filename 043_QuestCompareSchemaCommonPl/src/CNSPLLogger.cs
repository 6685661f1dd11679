/*
 * Writes messages to an optional ILogger under the category Model, at trace, info, warning or
 * error level, with message text looked up by key through a ResourceHelper and optionally
 * formatted with arguments. Each Res method resolves the key, formats it, and hands the text to a
 * per-level writer. Every public logging method catches its exceptions, so a missing logger or any
 * failure along the way means nothing is written, with no error. Init must run, directly or
 * through the three-argument constructor, before keys can be resolved. Exceptions and data rows
 * are written at info level.
 */
using System;
using System.Data;
using System.Reflection;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// PL Logger Class
	/// </summary>
	public class CNSPLLogger : PlInterfaces.ICNSPLLogger
	{
		#region Members
		//====================================================
		private ILogger m_iLogger = null;
		/// <summary>
		/// Set by Init; while it is null, GetResString throws NullReferenceException, which the Res
		/// methods catch.
		/// </summary>
		private ResourceHelper m_reshelper = null;
		#endregion

		//====================================================
		public CNSPLLogger()
		{
		}

		//====================================================
		public CNSPLLogger(ILogger iLogger, Assembly assembly, string sResourseName)
		{
			Init(iLogger, assembly, sResourseName);
		}
		
		//====================================================
		public void Init(ILogger iLogger, Assembly asmExecuting, string sResourseName)
		{
			m_iLogger = iLogger;
			m_reshelper = new ResourceHelper(asmExecuting, sResourseName);
		}

		//====================================================
		public ILogger Logger
		{
			get{return m_iLogger;}
			set{m_iLogger = value;}
		}

		#region PlInterfaces.ICNSPLLogger Members
		//====================================================
		public string GetResString(string key)
		{
			// Not guarded, so it throws to the caller if Init has not run.
			return m_reshelper.GetResString(key);
		}

		//====================================================
		private void LogTrace(string sMessage)
		{
			try
			{
				if(m_iLogger != null)
					m_iLogger.Write(sMessage, LogInfoLevel.Trace, "Model");
			}
			catch
			{}
		}

		//====================================================
		public void LogTraceRes(string sIdMessage)
		{
			try
			{
				LogTrace(this.GetResString(sIdMessage));
			}
			catch
			{}
		}

		//====================================================
		public void LogTraceRes(string sIdMessage, params object[] args)
		{
			try
			{
				// If the resource text has more placeholders than args, string.Format throws
				// FormatException and the message is dropped.
				LogTrace(string.Format(this.GetResString(sIdMessage), args));
			}
			catch
			{}
		}



		//====================================================
		public void LogInfo(string sMessage)
		{
			try
			{
				if(m_iLogger != null)
					m_iLogger.Write(sMessage, LogInfoLevel.Info, "Model");
			}
			catch
			{}
		}

		//====================================================
		public void LogInfoRes(string sIdMessage)
		{
			try
			{
				LogInfo(this.GetResString(sIdMessage));
			}
			catch
			{}
		}

		//====================================================
		public void LogInfoRes(string sIdMessage, params object[] args)
		{
			try
			{
				LogInfo(string.Format(this.GetResString(sIdMessage), args));
			}
			catch
			{}
		}



		//====================================================
		private void LogWarning(string sMessage)
		{
			try
			{
				if(m_iLogger != null)
					m_iLogger.Write(sMessage, LogInfoLevel.Warning, "Model");
			}
			catch
			{}
		}

		//====================================================
		public void LogWarningRes(string sIdMessage)
		{
			try
			{
				LogWarning(this.GetResString(sIdMessage));
			}
			catch
			{}
		}

		//====================================================
		public void LogWarningRes(string sIdMessage, params object[] args)
		{
			try
			{
				LogWarning(string.Format(this.GetResString(sIdMessage), args));
			}
			catch
			{}
		}

		//====================================================
		private void LogError(string sMessage)
		{
			try
			{
				if(m_iLogger != null)
					m_iLogger.Write(sMessage, LogInfoLevel.Error, "Model");
			}
			catch
			{}
		}

		//====================================================
		public void LogErrorRes(string sIdMessage)
		{
			try
			{
				LogError(this.GetResString(sIdMessage));
			}
			catch
			{}
		}

		//====================================================
		public void LogErrorRes(string sIdMessage, params object[] args)
		{
			try
			{
				LogError(string.Format(this.GetResString(sIdMessage), args));
			}
			catch
			{}
		}


		//====================================================
		public void LogException(Exception exc)
		{
			if(exc == null) return;
			try
			{
				LogInfo("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv Exception vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
				LogInfo(exc.Message);

				// A ThreadAbortException raised by CommandQueue anywhere in the inner chain is
				// reported in one line, without a stack trace.
				if(IsExceptionIsThreadAbortException(exc))
				{
					LogInfo("Exception is ThreadAbortException from CommandQueue.");
				}
				else
				{
					LogInfo("StackTrace : " + exc.StackTrace);

					// The outer exception counts as level 1, so inner ones are numbered from 2;
					// only their messages are written, not their stack traces.
					int i=1;
					if(exc.InnerException!=null)
					{
						Exception tmpEx = exc.InnerException;
						do
						{
							i++;
							LogInfo("InnerException level "+i.ToString()+" : " + tmpEx.Message);
							tmpEx = tmpEx.InnerException;
						}
						while(tmpEx!=null);
					}
				}

				LogInfo("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
			}
			catch
			{}
		}

		//====================================================
		public void LogDataRow(DataRow row)
		{
			if(row == null) return;
			try
			{
				string sData = string.Empty;
				for(int k=0; k<row.Table.Columns.Count; k++)
				{
					// DBNull prints as null, and values longer than 30 characters keep their first
					// 30 plus "...", giving lines such as: Table Orders. Row data: ID = 5; NOTE =
					// null;
					string sValue = row[k] == System.DBNull.Value ? "null" : row[k].ToString();
					if(sValue.Length > 30)
						sValue = sValue.Remove(30, sValue.Length - 30) + "...";
					sData += row.Table.Columns[k].ColumnName + " = " + sValue + "; ";
				}
				LogInfo(string.Format("Table {0}. Row data: {1}", row.Table.TableName, sData));
			}
			catch
			{}
		}

		#endregion

		//====================================================
		public bool IsExceptionIsThreadAbortException(Exception exc)
		{
			// Matches only an abort whose ExceptionState is the CommandQueue type object;
			// otherwise it recurses through InnerException until the chain ends.
			if((exc is System.Threading.ThreadAbortException) && (((System.Threading.ThreadAbortException)exc).ExceptionState == typeof(CommandQueue)))
			{
				return true;
			}
			else if(exc.InnerException != null)
			{
				return IsExceptionIsThreadAbortException(exc.InnerException);
			}
			return false;
		}
	}
}
