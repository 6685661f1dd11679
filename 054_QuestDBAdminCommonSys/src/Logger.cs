/*
 * Appends one-line, semicolon-separated entries to a UTF-16 log file and can cut that file down to
 * its newest part. Setting LogPath also sets the file name from the entry assembly or the product
 * name, and the constructor points it at the startup folder. Each Write call filters by
 * LoggingLevel, then opens the file, appends one line and closes it again, so nothing stays open
 * between calls. When SetMaxLogfileSize was given a positive size, the finalizer truncates the
 * file when the object is collected.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Quest.DBAdmin.Common.Sys
{
	public class Logger
	{
		#region fields
		/// <summary>
		/// Indexed by the integer value of SeverityLevels, so the levels must map to 0, 1 and 2.
		/// </summary>
		private static string[]		m_sevLevelsNames = { "Information", "Warning", "Error" };
		private string						m_appName;
		private string						m_LogPath;
		private string						m_LogFileName;
		private bool							m_isSeparated;
		private int								m_level = 3;
		private int								m_nMaxSizeKb = -1;
		#endregion

		#region properties
		public string LogPath
		{
			get { return m_LogPath; }
			set 
			{
				m_LogPath = value;
				// LogPath is joined directly with the name, so it must end with a directory
				// separator; setting it overwrites any LogFileName set earlier.
				Assembly		asmbl = Assembly.GetEntryAssembly();
				if (asmbl != null)
					m_LogFileName = m_LogPath + asmbl.GetName().Name + ".log";
				else
					m_LogFileName = m_LogPath + Application.ProductName.Replace(" ", "") + ".log";
			}
		}

		public string LogFileName
		{
			get { return m_LogFileName; }
			set { m_LogFileName = value; }
		}

		public bool IsSeparated
		{
			get { return m_isSeparated; }
		}

		public int LoggingLevel
		{
			get { return m_level; }
			set { m_level = value; }
		}
		#endregion

		public Logger(string ApplicationName)
		{
			m_appName = ApplicationName;
			InitializeSettings();
		}

		~Logger()
		{
			if (m_nMaxSizeKb > 0)
				TruncateLogFile(m_nMaxSizeKb);
		}

		public void InitializeSettings()
		{
			// default settings
			LogPath = Application.StartupPath+'\\';
			m_isSeparated = false;
		}

		public void Write(string Message, SeverityLevels Level, string UnitName)
		{
			WriteToFile(Message, Level, UnitName);
		}

		public void Write(string Message, SeverityLevels Level)
		{
			WriteToFile(Message, Level, string.Empty);
		}

		private void WriteToFile(string Message, SeverityLevels Level, string UnitName)
		{
			// LoggingLevels.None drops everything, Error keeps only errors, Warnings drops
			// information, and any other level logs all.
			switch (m_level)
			{
				case LoggingLevels.None :
					return;
				case LoggingLevels.Error :
					if (Level != SeverityLevels.Error)
						return;
					break;
				case LoggingLevels.Warnings :
					if (Level == SeverityLevels.Information)
						return;
					break;
				default : break;
			}

			if (UnitName == null)
				UnitName = " ";

			string fileName = string.Empty;
			if (!IsSeparated)
				fileName = this.LogFileName;
			else
				fileName = this.LogPath+this.m_appName+".log";

			FileStream		fileStream = null;
			StreamWriter	strWriter = null;
			try
			{
				// FileShare.ReadWrite lets other readers and writers keep the file open; any
				// exception in this block is caught and dropped, so a failed write passes
				// silently.
				fileStream = 
					File.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				strWriter = new StreamWriter(fileStream, System.Text.Encoding.Unicode);
				if (Message.Length == 0)
					strWriter.WriteLine(string.Empty);
				else
				{
					// Semicolons become commas and line breaks become spaces, so each entry stays
					// one line of five fields: time, application, unit, severity, message.
					string	mystr = DateTime.Now.ToString() + "; " + this.m_appName + "; " +
						UnitName.Replace(';', ',').Replace("\n", " ") + "; " +
						m_sevLevelsNames[(int)Level] + "; " +
						Message.Replace(';', ',').Replace("\n", " ").Replace("\r", " ");
					strWriter.WriteLine(mystr);
				}
			}
			catch
			{ }
			finally
			{
				if (strWriter != null)
					strWriter.Close();
				if (fileStream != null)
					fileStream.Close();
			}
		}

		#region Truncate Log Functionality
		public void SetMaxLogfileSize(int nMaxSizeKb)
		{
			m_nMaxSizeKb = nMaxSizeKb;
		}

		/// <summary>
		/// Truncates Log file according to its size
		/// </summary>
		/// <param name="nMaxSizeKb">Log file maximum size in KBytes</param>
		public void TruncateLogFile(int nMaxSizeKb)
		{
			// Keeps only the last nMaxSizeKb * 1024 bytes: with 4 KB and a 10000-byte file,
			// reading starts at byte 10000 - 4096 = 5904.
			int	nMaxSizeBytes = nMaxSizeKb * 1024;
			string	sLogFileName = this.LogFileName;
			// The tail is written to this .cut file and copied over the log, and the finally block
			// deletes the .cut file whatever happens.
			string sNewLogFileName = this.LogFileName+".cut";

			if (!File.Exists(sLogFileName))
				return;
			
			FileStream		fileReadStream = null;
			FileStream		fileWriteStream = null;
			StreamReader	fileReadStreamReader = null;
			StreamWriter	fileWriteStreamWriter = null;
			try
			{
				fileReadStream = 
					File.Open(sLogFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				if (fileReadStream.Length <= nMaxSizeBytes)
				{
					fileReadStream.Close();
					return;
				}
				fileReadStream.Seek(fileReadStream.Length - nMaxSizeBytes, SeekOrigin.Begin);
				fileReadStreamReader = new StreamReader(fileReadStream, System.Text.Encoding.Unicode);
				fileWriteStream = 
					File.Open(sNewLogFileName, FileMode.Create, FileAccess.Write, FileShare.None);
				fileWriteStreamWriter = new StreamWriter(fileWriteStream, System.Text.Encoding.Unicode);
				fileWriteStreamWriter.Write(fileReadStreamReader.ReadToEnd());
				fileReadStreamReader.Close();
				fileWriteStreamWriter.Close();
				fileReadStream.Close();
				fileWriteStream.Close();
				File.Copy(sNewLogFileName, sLogFileName, true);
			}
			catch
			{
				if (fileReadStreamReader != null)
					fileReadStreamReader.Close();
				if (fileWriteStreamWriter != null)
					fileWriteStreamWriter.Close();
				if (fileReadStream != null)
					fileReadStream.Close();
				if (fileWriteStream != null)
					fileWriteStream.Close();
			}
			finally
			{
				File.Delete(sNewLogFileName);
			}
			return;
		
		}
		#endregion Truncate Log Functionality


	} // class Logger
} // namespace
