/*
 * Appends timestamped, level-tagged lines to a UTF-16 text file and silently drops any I/O error.
 * Once a maximum size is set, it trims the file down to its newest part by way of a temporary
 * file.
 */
using System;
using System.IO;
using System.Text;

namespace Quest.DataCompare.PL {
   public class Logger {
      private string m_sApplicationName;
      private LogInfoLevel m_MinLoggingLevel;
      private string m_sLogPath;
      private string m_sFileName;
      /// <summary>
      /// The default of -1 disables truncation until SetMaxLogfileSize is called with a positive
      /// size.
      /// </summary>
      private int m_nMaxSizeB = -1;
      private int m_nMinSizeB = 0x19000;
      public Logger(string ApplicationName, string path, string file) {
         this.m_sApplicationName = ApplicationName;
         this.m_sLogPath = path;
         this.m_sFileName = file;
      }

      public string FilePath {
         get {
            return this.m_sLogPath;
         }
      }

      public string FileName {
         get {
            return this.m_sFileName;
         }
      }

      /// <summary>
      /// With an empty or null folder, the bare file name is returned and is resolved against the
      /// current directory.
      /// </summary>
      public string FullName {
         get {
            if ((this.FilePath != null) && (this.FilePath != string.Empty)) {
               return (this.FilePath + Path.DirectorySeparatorChar + this.FileName);
            }
            return this.FileName;
         }
      }

      public LogInfoLevel MinLoggingLevel {
         get {
            return this.m_MinLoggingLevel;
         }
         set {
            this.m_MinLoggingLevel = value;
         }
      }

      public void Write(string Message, LogInfoLevel Level, string UnitName) {
         this.WriteToFile(Message, Level, UnitName);
      }

      public void Write(string Message, LogInfoLevel Level) {
         this.WriteToFile(Message, Level, string.Empty);
      }

      public void Write(string Message) {
         this.WriteToFile(Message, LogInfoLevel.Trace, string.Empty);
      }    
     
      private void WriteToFile(string Message, LogInfoLevel Level, string UnitName) {
         if ((Message != null) && (Message.Length != 0)) {
            // Messages are dropped when their level's enum value is below MinLoggingLevel. Empty
            // or null messages are dropped as well.
            if (Level >= this.m_MinLoggingLevel) {
               if (UnitName == null) {
                  UnitName = string.Empty;
               } else {
                  UnitName = UnitName.Replace("\n", " ");
               }
               // Continuation lines of a multi-line message are indented with a tab so they stay
               // attached to their timestamped first line.
               Message = Message.Replace("\n", "\n\t");
               FileStream stream = null;
               StreamWriter writer = null;
               try {
                  // Append mode with ReadWrite sharing lets other readers and writers keep the
                  // file open at the same time.
                  stream = File.Open(this.FullName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                  writer = new StreamWriter(stream, Encoding.Unicode);
                  string test = String.Format("{0}; {1}; {2}", DateTime.Now, Level.ToString(), Message);
                  writer.WriteLine(test);

                  // The size is taken before the writer is closed.
                  long size = stream.Length;

                  writer.Close();
                  stream.Close();

                  // Example: after SetMaxLogfileSize(1000), the maximum is 1,024,000 bytes and the
                  // minimum is 972,800. A file above the maximum is cut with TruncateLogfile(950),
                  // which keeps its last 972,800 bytes.
                  if (m_nMaxSizeB > 0 && size > m_nMaxSizeB && size > m_nMinSizeB) {
                     this.TruncateLogfile(m_nMinSizeB / 1024);
                  }
               } catch {
                  if (writer != null) {
                     writer.Close();
                  }
                  if (stream != null) {
                     stream.Close();
                  }
               }
            }
         }
      }

      public void SetMaxLogfileSize(int nMaxSizeKb) {
         // The size is given in kilobytes. The keep size is set to 95% of the maximum, so a
         // truncation leaves room before the next one.
         this.m_nMaxSizeB = nMaxSizeKb * 0x400;
         this.m_nMinSizeB = System.Convert.ToInt32((double)(this.m_nMaxSizeB * 0.95));
      }

      /// <summary>
      /// Keeps the last nSizeKb * 1024 bytes of the log. Zero empties the file, and a file already
      /// no larger than that is left as is.
      /// </summary>
      public void TruncateLogfile(int nSizeKb) {
         int nRetChars = nSizeKb * 0x400;
         string strFullName = this.FullName;
         if (!System.IO.File.Exists(strFullName)) {
            return;
         }

         string tempFileName = null;
         FileStream streamLog = null;
         StreamReader reader = null;
         FileStream stream = null;
         StreamWriter writerTemp = null;

         try {
            try {
               tempFileName = Path.GetTempFileName();

               stream = System.IO.File.Open(tempFileName, FileMode.Create, FileAccess.Write, FileShare.None);
               writerTemp = new StreamWriter(stream, Encoding.Unicode);
               
               // This return still passes through the finally block, which deletes the temporary
               // file just created.
               if (nRetChars == 0) {
                  if (System.IO.File.Exists(strFullName)) {
                     System.IO.File.Create(strFullName).Close();
                  }
                  return;
               }

               streamLog = System.IO.File.Open(strFullName, FileMode.Open, FileAccess.Read, FileShare.Read);
               if (streamLog.Length <= nRetChars) {
                  streamLog.Close();
                  return;
               }

               streamLog.Seek(((long)streamLog.Length) - nRetChars, SeekOrigin.Begin);
               reader = new StreamReader(streamLog, Encoding.Unicode);
               // The seek usually lands mid-line, so the first partial line is discarded and the
               // kept text starts on a whole entry.
               reader.ReadLine();
               writerTemp.Write(reader.ReadToEnd());
               reader.Close();
               writerTemp.Close();
               streamLog.Close();
               stream.Close();
               
               // The old log is deleted and the temporary file moved into its place only after all
               // streams are closed.
               System.IO.File.Delete(strFullName);
               System.IO.File.Move(tempFileName, strFullName);
            } catch {
               if (reader != null) {
                  reader.Close();
               }
               if (writerTemp != null)
               {
                  writerTemp.Close();
               }

               if (streamLog != null) {
                  streamLog.Close();
               }

               if (stream != null)
               {
                  stream.Close();
               }
            }
         } finally {
            if (writerTemp != null)
            {
               writerTemp.Close();
            }
            if (stream != null)
            {
               stream.Close();
            }
            // After a successful Move the temporary path no longer exists. File.Delete does not
            // throw for a missing file, so this is harmless in that case.
            if (tempFileName != null)
            {
               System.IO.File.Delete(tempFileName);
            }
         }
      }
   }
}
