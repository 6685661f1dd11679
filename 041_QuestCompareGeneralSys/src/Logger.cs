/*
 * Appends one line per accepted message to a log file as UTF-16 text, filtered by a minimum level,
 * and can trim the file down to its newest part. The three Write overloads all go through
 * WriteToFile. It opens, appends and closes the file on every call, then calls TruncateLogfile to
 * keep only the tail once a maximum size is set through SetMaxLogfileSize. File errors in both
 * paths are caught and dropped rather than passed to the caller.
 */
using System;
using System.IO;
using System.Text;

namespace Quest.Compare.General.Sys
{
	using SysInterfaces;
	/// <summary>
	/// Managed class for monitoring debug messages to Log file
	/// To Use:
	///		1) Create with application name, file path and file name;
	///		   set MinLoggingLevel and call SetMaxLogfileSize as needed
	///		2) Call member Write with as an instance as needed
	///	Note: by default, no truncation would be done for the log file.
	/// </summary>
	public class Logger : ILogger
	{
		private string m_sApplicationName;
		private LogInfoLevel m_MinLoggingLevel;
		private string m_sLogPath;
		private string m_sFileName;		
		/// <summary>
		/// -1 means no maximum, so no truncation happens until SetMaxLogfileSize is called with a
		/// positive size.
		/// </summary>
		private int m_nMaxSizeB=-1;
		/// <summary>
		/// Size in bytes kept after truncation, 100 KB by default; truncation is also skipped while
		/// the file is below it.
		/// </summary>
		private	int m_nMinSizeB=1024*100;
		//---------------------------------------------------------------------
		public Logger(string ApplicationName, string path,	string file)
		{
			m_sApplicationName = ApplicationName;
			m_sLogPath = path;
			m_sFileName = file;			
		}
		//---------------------------------------------------------------------
		public string FilePath
		{
			get{return m_sLogPath;}			
		}
		//---------------------------------------------------------------------
		public string FileName
		{
			get{return m_sFileName;}

		}
		//---------------------------------------------------------------------
		public string FullName
		{
			get
			{
				// Without a path the bare file name is used, which resolves against the current
				// directory.
				if(this.FilePath!=null && this.FilePath!=String.Empty)
					return this.FilePath+ Path.DirectorySeparatorChar + this.FileName;
				else 
					return this.FileName;
			}
		}
		//---------------------------------------------------------------------
		public LogInfoLevel MinLoggingLevel
		{
			get{return m_MinLoggingLevel;}
			set{m_MinLoggingLevel=value;}
		}
		//---------------------------------------------------------------------
		public void Write(string Message, LogInfoLevel Level, string UnitName)
		{
			WriteToFile(Message, Level, UnitName);
		}
		//---------------------------------------------------------------------
		public void Write(string Message, LogInfoLevel Level)
		{
			WriteToFile(Message, Level, string.Empty);
		}
		//---------------------------------------------------------------------
		public void Write(string Message)
		{
			WriteToFile(Message, LogInfoLevel.Info, String.Empty);
		}
		//---------------------------------------------------------------------
		private void WriteToFile(string Message, LogInfoLevel Level, string UnitName)
		{
			if((Message==null)||(Message.Length==0))
				return;
			// Levels compare by their integer values; anything below the minimum is dropped.
			if ((int) Level < (int) this.m_MinLoggingLevel)
			{
				return;
			}
			// Log format: 
			// time,appname,component,errlevel,message
			if(UnitName == null) UnitName = string.Empty;
			else UnitName = UnitName.Replace("\n", " ");

			// Continuation lines of a multi-line message are indented with a tab. Newlines in the
			// unit name become spaces so it stays in one field.
			Message = Message.Replace("\n", "\n\t");
			
			FileStream fs=null;
			StreamWriter sw = null;
			try
			{			    				
				// FileShare.ReadWrite lets other readers and writers keep the file open while a
				// line is appended.
				fs = File.Open(this.FullName,FileMode.Append,FileAccess.Write,FileShare.ReadWrite);	
				sw = new StreamWriter(fs,Encoding.Unicode);
				string sStrToPrint=string.Format("{0}; {1}; {2}; {3}; {4}",
					DateTime.Now.ToString(),m_sApplicationName,UnitName, 
					((int)Level).ToString(),Message );
				
				sw.WriteLine(sStrToPrint);
				long fileLen = fs.Length;
				sw.Close();
				fs.Close();
				fs = null;
				sw = null;

				// Truncates only when a maximum is set and the file exceeds both it and the
				// minimum, trimming down to the minimum size in KB.
				if (this.m_nMaxSizeB > 0 && fileLen > this.m_nMaxSizeB &&
					fileLen > m_nMinSizeB)
		        {
					TruncateLogfile(m_nMinSizeB / 1024);
		        }
			}
			catch(Exception e)
			{
				if(sw != null)
					sw.Close();
				if(fs != null)
					fs.Close();
				return;
			}

		}
		//---------------------------------------------------------------------
		public void SetMaxLogfileSize(int nMaxSizeKb)
		{
			// For example, 150 KB gives a maximum of 153600 bytes; 153600 - 102400 is below
			// 102400, so the minimum becomes 15360 bytes. At 500 KB the 100 KB minimum stays. Once
			// lowered, the minimum is not raised by a later, larger call.
			m_nMaxSizeB = nMaxSizeKb * 1024;
			if (m_nMaxSizeB - 1024*100 < m_nMinSizeB)
				m_nMinSizeB = Convert.ToInt32(m_nMaxSizeB * 0.1);
		}
		//---------------------------------------------------------------------
		public void TruncateLogfile(int nSizeKb)
		{
			// Keeps the last nSizeKb KB by copying them into a temp file and swapping it in for
			// the original. The cut can fall inside a line, so the first kept line may be partial.
			int dSizeMaxB = nSizeKb * 1024;
			string origFileName = this.FullName;
		
			if(!File.Exists(origFileName))
				return;
			string tmpFileName = null;	
			FileStream fsold=null;
			StreamReader sr=null;
			FileStream fsnew=null;
			StreamWriter sw=null;
            try
			{
				tmpFileName = System.IO.Path.GetTempFileName();
				fsnew = File.Open(tmpFileName,FileMode.Create,FileAccess.Write,FileShare.None);
				sw = new StreamWriter(fsnew,Encoding.Unicode);
	            // A size of zero simply recreates the log file empty.
	            if (dSizeMaxB == 0)
				{
					sw.Close();
					if(File.Exists(origFileName))
						File.Create(origFileName).Close();
					return;
				}
				fsold = File.Open(origFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				if (fsold.Length <= dSizeMaxB)
		        {
					sw.Close();
					fsold.Close();
					return;
				}
				fsold.Seek(fsold.Length - dSizeMaxB, SeekOrigin.Begin);
				sr = new StreamReader(fsold,Encoding.Unicode);
				sw.Write(sr.ReadToEnd());
				sr.Close();
				sw.Close();
				fsold.Close();
				fsnew.Close();
				fsnew = fsold = null;
				sr = null;
				sw = null;	
				File.Delete(origFileName);
				File.Move(tmpFileName,origFileName);
			}
			catch(Exception ex)
			{
				if(sr!=null)
					sr.Close();
				if(sw != null)
					sw.Close();
				if(fsold != null)
					fsold.Close();
				if(fsnew != null)
					fsnew.Close();
			} 
			finally
			{
				// Removes the temp file if it remains after a failure; after a successful move the
				// name no longer exists and File.Delete does nothing.
				if(tmpFileName != null)
					File.Delete(tmpFileName);
			}
		}//end of function TruncateLogfile
	}
}
