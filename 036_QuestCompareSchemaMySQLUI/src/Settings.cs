/*
 * Static logging helpers that write to one shared ILogger under the "Model" category at trace,
 * info, warning or error level. Each level has a plain form taking text and a Res form that first
 * looks the text up by resource id; both write nothing while no logger is set. Most helpers catch
 * and drop exceptions so logging does not disrupt the caller. LogException and LogDataRow format
 * an exception chain or a table row into info entries.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    public class Settings
    {
        public Settings()
        {
        }

        /// <summary>
        /// Shared by every helper; null until Logger is assigned, and while null nothing is
        /// written.
        /// </summary>
        private static ILogger m_iLogger = null;

        public static ILogger Logger
        {
            get { return Settings.m_iLogger; }
            set { Settings.m_iLogger = value; }
        }

        public static void LogTrace(string Message)
        {
            try
            {
                if (m_iLogger != null)
                    m_iLogger.Write(Message, LogInfoLevel.Trace, "Model");
            }
            catch { }
        }

        public static void LogTraceRes(string IdMessage)
        {
            try
            {
                // The resource lookup sits inside the try, so a failing lookup is dropped as well
                // as a failing write.
                LogTrace(ResourceLoader.GetResString(IdMessage));
            }
            catch { }
        }

        public static void LogInfo(string Message)
        {
            try
            {
                if (m_iLogger != null)
                    m_iLogger.Write(Message, LogInfoLevel.Info, "Model");
            }
            catch { }
        }

        public static void LogInfoRes(string IdMessage)
        {
            try
            {
                LogInfo(ResourceLoader.GetResString(IdMessage));
            }
            catch { }
        }

        public static void LogWarning(string Message)
        {
            try
            {
                if (m_iLogger != null)
                    m_iLogger.Write(Message, LogInfoLevel.Warning, "Model");
            }
            catch { }
        }

        public static void LogWarningRes(string IdMessage)
        {
            try
            {
                LogWarning(ResourceLoader.GetResString(IdMessage));
            }
            catch { }
        }

        public static void LogError(string Message)
        {
            try
            {
                if (m_iLogger != null)
                    m_iLogger.Write(Message, LogInfoLevel.Error, "Model");
            }
            catch { }
        }

        public static void LogErrorRes(string IdMessage)
        {
            try
            {
                LogError(ResourceLoader.GetResString(IdMessage));
            }
            catch { }
        }

        public static void LogException(Exception exc)
        {
            if (exc == null)
                return;
            try
            {

                LogInfo("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv Exception vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
                LogInfo(exc.Message);
                // A thread-abort exception recognised by ResourceLoader gets a one-line note
                // instead of its stack trace and inner-exception chain.
                if (ResourceLoader.IsExceptionIsThreadAbortException(exc))
                    LogInfo("Exception is ThreadAbortException from CommandQueue.");
                else
                {
                    LogInfo("StackTrace : " + exc.StackTrace);

                    // The outer exception counts as level 1, so the first inner exception is
                    // logged as level 2; a chain of three nested inner exceptions is logged as
                    // levels 2, 3 and 4.
                    int innerExceptionLevel = 1;

                    if (exc.InnerException != null)
                    {
                        Exception InnerException = exc.InnerException;
                        do
                        {
                            innerExceptionLevel++;
                            LogInfo("InnerException level " + innerExceptionLevel.ToString() + " : " + InnerException.Message);
                            InnerException = InnerException.InnerException;
                        } while (InnerException != null);
                    }
                }
                LogInfo("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
            }
            catch {; }
        }

        public static void LogDataRow(DataRow row)
        {
            if (row == null)
                return;
            try
            {
                string strRowData = String.Empty;
                for (int i = 0; i < row.Table.Columns.Count; i++)
                {
                    string value = (row[i] == DBNull.Value) ? "null" : row[i].ToString();

                    // Values longer than 30 characters are cut to their first 30 and marked with
                    // "..."; a 45-character value becomes 33 characters.
                    if (value.Length > 30)
                        value = value.Remove(30, value.Length - 30) + "...";

                    // Builds "name = value; " pairs for each column in column order, with database
                    // nulls shown as null.
                    strRowData = strRowData + row.Table.Columns[i].ColumnName + " = " + value + "; ";
                }
                LogInfo(String.Format("Table {0}. Row data: {1}", row.Table.TableName, strRowData));
            }
            catch { }
        }

        public static void LogPLSettings(ICNSPlSettings plSettings)
        {
            LogInfo("_____ PL Settings _____");
            // Writes the header through the shared helpers, then lets the settings object log its
            // own options to the same logger for DBInd.Target.
            plSettings.LogOptions(m_iLogger, DBInd.Target);
        }

    }
}
