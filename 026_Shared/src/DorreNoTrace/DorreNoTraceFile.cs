/*
 * Writes trace lines for one named trace into a file under the manager's TracePath. The first
 * logged message builds the file path from TracePath plus the sanitized name and deletes any
 * existing file there, so each instance starts with an empty file. Every message then reopens the
 * file in append mode, writes one UTF-8 line and closes it again. Indent, Unindent and ResetIndent
 * change a level that puts that many spaces before the text of later lines.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;

namespace DorreNoTrace
{
    internal class DorreNoTraceFile : IDorreNoTraceFile
    {

        private string name;
        private int indent;
        private FileStream fileStream;
        private Object o = new Object();
        private String fileName = "";

        public DorreNoTraceFile(string name)
        {
            // An empty name falls back to a default file name, so the trace still gets a file.
            if (name.Length == 0)
            {
                name = "DorreNoServiceGeneral.txt";
            }
            this.name = name;
        }
        public string Name
        {
            get
            {
                return name;
            }
        }
        private String SanitizeFileName(String OrigFileName)
        {
            String Result = OrigFileName;

            // Get invalid chars
            Char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();

            // replace invalid chars
            foreach (Char c in invalidChars)
            {
                // Each invalid file-name character becomes an underscore; for example, "a/b" gives
                // "a_b".
                Result = Result.Replace(c, '_');
            }
            return Result;
        }
        private String GetFileName()
        {
            // The path is computed and cached once. TracePath is prepended without a separator, so
            // a directory path must end in one. The delete happens only here, on the first message
            // written while tracing is on.
            if (fileName.Length == 0)
            {
                fileName = DorreNoServiceTraceManager.TracePath + SanitizeFileName(this.name);
                File.Delete(fileName);
            }
            return fileName;
        }
        private void Log(string msg, bool includeThreadInfo)
        {
            if (DorreNoServiceTraceManager.TracingEnabled == false)
            {
                return;
            }
            // The lock serializes writes from threads that share this instance, and the manager's
            // registry hands out one instance per name.
            lock (o)
            {
                fileStream = File.Open(GetFileName(), FileMode.Append, FileAccess.Write);
                using (fileStream)
                {
                    string extra = "";
                    if (includeThreadInfo)
                    {
                        // The line shape is thread id, timestamp, then the indent spaces and the
                        // text. For example, with indent 2 the line is "7 | <time> |   msg"
                        // followed by CRLF.
                        extra = Thread.CurrentThread.ManagedThreadId.ToString() + " | "
                                + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss.fffffff") + " | ";
                    }
                    UTF8Encoding utf8Encoding = new UTF8Encoding();
                    byte[] data = utf8Encoding.GetBytes(extra + new String(' ', indent) + msg + "\r\n");

                    fileStream.Write(data, 0, data.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
        }
        public void Indent()
        {
            indent++;
        }
        public void Unindent()
        {
            // The level stops at zero, so extra Unindent calls cannot make it negative.
            if (indent > 0)
            {
                indent--;
            }
        }
        public void ResetIndent()
        {
            indent = 0;
        }
        public void AddMessage(string msg)
        {
            // The single-argument overload always includes the thread id and timestamp.
            Log(msg, true);
        }
        public void AddMessage(string msg, bool includeThreadInfo)
        {
            Log(msg, includeThreadInfo);
        }
    }
}
