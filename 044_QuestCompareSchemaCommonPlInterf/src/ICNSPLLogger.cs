/*
 * Declares logging calls over an ILogger that is set by Init or through the Logger property. Init
 * also takes an Assembly and a resource name. The methods ending in Res take a message id with
 * optional format args rather than literal text.
 */
using System;

using System.Reflection;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public interface ICNSPLLogger
    {
        void Init(ILogger iLogger, Assembly assembly, string sResourseName);

        ILogger Logger { get; set; }
        string GetResString(string sKey);
        void LogTraceRes(string sIdMessage);
        void LogTraceRes(string sIdMessage, params object[] args);

        void LogInfo(string sMessage);
        void LogInfoRes(string sIdMessage);
        void LogInfoRes(string sIdMessage, params object[] args);

        void LogWarningRes(string sIdMessage);
        void LogWarningRes(string sIdMessage, params object[] args);

        void LogErrorRes(string sIdMessage);
        void LogErrorRes(string sIdMessage, params object[] args);
    
        void LogException(Exception exc);
        void LogDataRow(System.Data.DataRow row);
    }
}
