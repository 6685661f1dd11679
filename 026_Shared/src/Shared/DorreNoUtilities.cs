/*
 * Holds process-wide settings for launching the service executable and wraps callbacks in
 * exception handling that logs to a trace file and the console. RegisterServicePath and
 * RegisterDeveloperMode fill the singleton before LaunchService reads it. OracleExceptionHandling
 * turns any exception from its callback into a DorreNoCommonResult. ComExceptionHandling absorbs
 * only aborted communication objects.
 */
using System;
using System.ServiceModel;
using System.Diagnostics;
using System.IO;
using Devart.Data.Oracle;
using DorreNoTrace;

namespace Shared
{
    public class DorreNoUtilities
    {
        private string servicePath;
        private bool developerMode;
        private static readonly DorreNoUtilities instance = new DorreNoUtilities();

        /// <summary>
        /// An explicit static constructor keeps the singleton from being created before the class
        /// is first used.
        /// </summary>
        static DorreNoUtilities() { }

        private DorreNoUtilities() { }
        public static DorreNoUtilities Instance
        {
            get
            {
                return instance;
            }
        }
        internal string ServicePath
        {
            set
            {
                servicePath = value;
            }
            get
            {
                return servicePath;
            }
        }
        internal bool DeveloperMode
        {
            set
            {
                developerMode = value;
            }
            get
            {
                return developerMode;
            }
        }
        public static void LaunchService()
        {
            // Nothing starts until a path is registered and the file exists. An unset path is
            // null, and File.Exists returns false for null.
            if (File.Exists(instance.ServicePath))
            {
                Process p;
                if (instance.DeveloperMode)
                {
                    // Only developer mode adds the "/developer:1" argument.
                    p = Process.Start(instance.ServicePath, "/developer:1");
                }
                else
                {
                    p = Process.Start(instance.ServicePath);
                }

                p.Refresh();
                // Close releases only this handle; the launched process keeps running.
                p.Close();
            }
        }
        public static void RegisterServicePath(string path)
        {
            instance.ServicePath = path;
        }
        public static void RegisterDeveloperMode(bool mode)
        {
            instance.DeveloperMode = mode;
        }

        public delegate void CallBackDelegate();

        public static void LogMessage(IDorreNoTraceFile trace, string message)
        {
            if (trace != null)
            {
                trace.AddMessage(message);
            }
            // The message goes to the console even when trace is null.
            Console.WriteLine(message);
        }
        public static void ComExceptionHandling(IDorreNoTraceFile trace, CallBackDelegate callback)
        {
            try
            {
                callback();
            }
            catch (CommunicationObjectAbortedException e)
            {
                // Only aborted communication objects are caught and logged here; any other
                // exception from the callback reaches the caller.
                LogMessage(trace, e.Message);
                LogMessage(trace, e.StackTrace);
            }
        }
        public static DorreNoCommonResult OracleExceptionHandling(IDorreNoTraceFile trace, CallBackDelegate callback)
        {
            DorreNoCommonResult cmnResult = new DorreNoCommonResult();
            try
            {
                callback();
                // Success sets all three fields, so ErrorMessage is empty and the ERROR line below
                // is skipped.
                cmnResult.ErrorType = DorreNoErrorType.None;
                cmnResult.ErrorCode = 0;
                cmnResult.ErrorMessage = "";
            }
            catch (OracleException ex)
            {
                cmnResult.ErrorType = DorreNoErrorType.Oracle;
                cmnResult.ErrorCode = ex.Code;
                cmnResult.ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                // Any non-Oracle exception becomes a Service error with code ExceptionRaised (-3).
                // The message gets each message in the inner-exception chain, each after a
                // newline, then the outer type name and the stack trace. For example, an outer "A"
                // wrapping "B" appends "\nA\nB", then "InvalidOperationException :" and the stack.
                cmnResult.ErrorType = DorreNoErrorType.Service;
                cmnResult.ErrorCode = DorreNoErrorCodes.ExceptionRaised;
                String errorMessageFormat = String.Format("{0} :\r\n", ex.GetType().Name);
                Exception otherEx = ex;
                while (otherEx != null)
                {
                    cmnResult.ErrorMessage += "\n" + otherEx.Message;
                    otherEx = otherEx.InnerException;
                }
                cmnResult.ErrorMessage += errorMessageFormat + "\r\nStack Trace:\r\n" + ex.StackTrace;
            }
            if (cmnResult.ErrorMessage != "")
            {
                LogMessage(trace, "ERROR: " + cmnResult.ErrorMessage);
            }
            return cmnResult;

        }
    }
}
