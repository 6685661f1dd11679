using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Data;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
  /// <summary>
  /// Represents "property bag" to pass some settings to Pl.dll.
  /// </summary>
  public class Settings
  {
    /// <summary>
    /// Created on the first GetResString call and reused after that. There is no locking, so two
    /// threads racing the first call may each build a helper.
    /// </summary>
    private static ResourceHelper m_reshelper = null;

    /// <summary>
    /// Represents standard settings bag for MySQL plugin.
    /// </summary>
    private Settings()
    {
    }

    #region Logger
    /// <summary>
    /// Null means "no logger installed", and every Log* method then silently does nothing.
    /// </summary>
    private static ILogger m_ExternalLogger = null;
    /// <summary>
    /// Gets or sets debug info logger.
    /// Pl.dll will use this logger to write some debug/trace messages.
    /// Client assembly should set this property to desired logger implementation.
    /// </summary>
    public static ILogger ExternalLogger
    {
      get { return m_ExternalLogger; }
      set { m_ExternalLogger = value; }
    }

    #endregion Logger

    /// <summary>
    /// Gets Pl.dll version.
    /// </summary>
    public static string Version
    {
      get
      {
        Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
        return asm.GetName().Version.ToString();
      }
    }

    #region Logging methods
    /// <summary>
    /// Writes info message to external <see cref="ILogger"/> if installed.
    /// </summary>
    /// <param name="Message">Message to log.</param>
    public static void LogInfo(string Message)
    {
      // Logging must never throw into the caller, so any failure inside the logger is swallowed.
      try {
        if (ExternalLogger != null)
          ExternalLogger.Write(Message, LogInfoLevel.Info, "Model");
      } catch { }
    }

    /// <summary>
    /// Writes info message to external <see cref="ILogger"/> if installed.
    /// Gets a message from resource.
    /// </summary>
    /// <param name="IdMessage">The message identifier.</param>
    public static void LogInfoRes(string IdMessage)
    {
      // A missing resource key or a resource failure is swallowed too, so the message is simply
      // lost.
      try {
        LogInfo(GetResString(IdMessage));
      } catch { }
    }

    /// <summary>
    /// Writes warning message to external <see cref="ILogger"/> if installed.
    /// </summary>
    /// <param name="Message">Message to log.</param>
    private static void LogWarning(string Message)
    {
      try {
        if (ExternalLogger != null)
          ExternalLogger.Write(Message, LogInfoLevel.Warning, "Model");
      } catch { }
    }

    /// <summary>
    /// Writes warning message to external <see cref="ILogger"/> if installed.
    /// Gets a message from resource.
    /// </summary>
    /// <param name="IdMessage">The message identifier.</param>
    public static void LogWarningRes(string IdMessage)
    {
      try {
        LogWarning(GetResString(IdMessage));
      } catch { }
    }

    /// <summary>
    /// Writes error message to external <see cref="ILogger"/> if installed.
    /// </summary>
    /// <param name="Message">Message to log.</param>
    private static void LogError(string Message)
    {
      try {
        if (ExternalLogger != null)
          ExternalLogger.Write(Message, LogInfoLevel.Error, "Model");
      } catch { }
    }

    /// <summary>
    /// Writes error message to external <see cref="ILogger"/> if installed.
    /// Gets a message from resource.
    /// </summary>
    /// <param name="IdMessage">The message identifier.</param>
    public static void LogErrorRes(string IdMessage)
    {
      try{
        LogError(GetResString(IdMessage));
      } catch { }
    }

    /// <summary>
    /// Writes exception to external <see cref="ILogger"/> if installed.
    /// </summary>
    /// <param name="exc">The exception to log.</param>
    public static void LogException(Exception exc)
    {
      // Inner exception messages are included by default.
      LogException(exc, false);
    }

    /// <summary>
    /// Writes exception to external <see cref="ILogger"/> if installed.
    /// </summary>
    /// <param name="exc">The exception to log.</param>
    /// <param name="noInner">Whether include inner exceptions task</param>
    public static void LogException(Exception exc, bool noInner)
    {
      if (exc == null)
        return;

      try {
        // The banner lines mark the start and end of one exception in the log. All lines go out at
        // Info level, not Error.
        LogInfo("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv Exception vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
        LogInfo(exc.Message);

        // Do not log stake trace for ThreadAbortException coming from CommandQueue
        if (IsExceptionIsThreadAbortException(exc))
          LogInfo("Exception is ThreadAbortException from CommandQueue.");
        else
        {
          // Only the outermost exception's stack trace is written. Inner exceptions contribute
          // their messages only.
          LogInfo("StackTrace : " + exc.StackTrace);

          if (!noInner)
          {
            // Starts at 1 so that the first inner exception is reported as level 2, with the outer
            // exception counting as level 1.
            int iLevel = 1;
            if (exc.InnerException != null)
              for (Exception exInner = exc.InnerException; exInner != null; exInner = exInner.InnerException)
              {
                iLevel++;
                LogInfo("InnerException level " + iLevel.ToString() + " : " + exInner.Message);
              }
          }

        }
        LogInfo("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
      }
      catch { }
    }

    /// <summary>
    /// Logs all fields of specified DataRow
    /// </summary>
    /// <param name="row"></param>
    public static void LogDataRow(DataRow row)
    {
      // Each value is cut to 30 characters plus "...". For example, a 45-character value is logged
      // as its first 30 characters followed by "...". DBNull is written as "null".
      if (row == null) return;
      try {
        string strRow = string.Empty;
        for (int i = 0; i < row.Table.Columns.Count; i++) {
          string value = row[i] == DBNull.Value ? "null" : row[i].ToString();
          if (value.Length > 30) value = value.Remove(30, value.Length - 30) + "...";
          // Adding to logtext table and column name and row value
          strRow += row.Table.Columns[i].ColumnName + " = " + value + "; ";
        }
        LogInfo(string.Format("Table {0}. Row data: {1}", row.Table.TableName, strRow));

      } catch { }
    }

    /// <summary>
    /// Logs PL specific settings
    /// </summary>
    /// <param name="plSettings"></param>
    public static void LogPLSettings(ICNSPlSettings plSettings)
    {
      // A null settings object is ignored, and the header line is then not written either.
      if (plSettings == null) return;
      LogInfo("_____ PL Settings _____");

      try {
        // Only the PL-specific options are listed, in the sorted order of their keys. Null values
        // are shown as "<null>".
        SortedList list = plSettings.GetOptionsIndexes(DBInd.PlSpecific);
        for (int i = 0; i < list.Count; i++) {
          string opt = string.Format("{0}\t\t{1}", list.GetKey(i).ToString(), list.GetByIndex(i) == null ? "<null>" : list.GetByIndex(i).ToString());
          LogInfo(opt);
        }
      }
      catch { }

    }

    /// <summary>
    /// Verifies that specified exception/inner exceptions in the exceptions hierarchy contains ThreadAbortException that was thrown by CommandQueue.
    /// </summary>
    /// <param name="exc"></param>
    /// <returns></returns>
    public static bool IsExceptionIsThreadAbortException(Exception exc)
    {
      // A match requires both the exception type and an ExceptionState equal to
      // typeof(CommandQueue). The search follows the InnerException chain recursively and stops at
      // the first match. The argument must not be null.
      if ((exc is System.Threading.ThreadAbortException) && ((System.Threading.ThreadAbortException)exc).ExceptionState == typeof(CommandQueue))
        return true;
      if (exc.InnerException != null)
        return IsExceptionIsThreadAbortException(exc.InnerException);
      return false;
    }
    /// <summary>
    /// Verifies that specified exception/inner exceptions in the exceptions hierarchy contains ThreadAbortException disregard of its source.
    /// </summary>
    /// <param name="exc"></param>
    /// <returns></returns>
    public static bool IsExceptionIsThreadAbortExceptionOnlyByType(Exception exc)
    {
      // This matches any ThreadAbortException in the chain, whatever its state. The argument must
      // not be null.
      if (exc is System.Threading.ThreadAbortException) 
        return true;
      if (exc.InnerException != null)
        return IsExceptionIsThreadAbortExceptionOnlyByType(exc.InnerException);
      return false;
    }

    #endregion Logging methods
    #region Resources
    /// <summary>
    /// Gets string from resource.
    /// </summary>
    /// <param name="key">Key to locate the message.</param>
    /// <returns>Message from resource.</returns>
    public static string GetResString(string key)
    {
      // The resource name is fixed and has to match the embedded resource in this assembly.
      if (m_reshelper == null)
        m_reshelper = new ResourceHelper(System.Reflection.Assembly.GetExecutingAssembly(), "Quest.Compare.Schema.MySQL.DBModel.Resources.res.resources");
      return m_reshelper.GetResString(key);
    }
    #endregion Resources
    #region Constants
    // this code is to support batch processing in sync scripts (WI 192)
    public static readonly string s_sBlockEnd = ";\r\n\r\n";
    public static readonly string s_sCrLf = "\r\n";
    /// <summary>
    /// The direction (of ScriptGenerate/ScriptExecute) in which the source database is the one changed.
    /// </summary>
    public const bool SOURCE_TO_TARGET = true;
    

#region Pairs tree
    // These texts are used to build CNSPairsTree, which is used for smart scripting
    // Collections text
    public static readonly string PairsTree_UsersCollection_Name = GetResString("PairsTree_UsersCollection_Name");
    public static readonly string PairsTree_TablesCollection_Name = GetResString("PairsTree_TablesCollection_Name");
    public static readonly string PairsTree_ProceduresCollection_Name = GetResString("PairsTree_ProceduresCollection_Name");
    public static readonly string PairsTree_FunctionsCollection_Name = GetResString("PairsTree_FunctionsCollection_Name");
    public static readonly string PairsTree_ViewsCollection_Name = GetResString("PairsTree_ViewsCollection_Name");
    public static readonly string PairsTree_ColumnsCollection_Name = GetResString("PairsTree_ColumnsCollection_Name");
    public static readonly string PairsTree_IndexesCollection_Name = GetResString("PairsTree_IndexesCollection_Name");
    public static readonly string PairsTree_ConstraintsCollection_Name = GetResString("PairsTree_ConstraintsCollection_Name");
    public static readonly string PairsTree_TriggersCollection_Name = GetResString("PairsTree_TriggersCollection_Name");
#endregion Pairs tree
    #endregion Constants
  }
}
