/*
 * COM-visible enums shared by the client interfaces and the service contracts. They fix the
 * integer value COM clients see for each member.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace Shared
{
    [ComVisible(true)]
    public enum DorreNoErrorType : int
    {
        /// <summary>
        /// OracleExceptionHandling sets None on success, Oracle for an OracleException and Service
        /// for any other exception.
        /// </summary>
        None,
        Oracle,
        Client,
        Service,
    };

    [ComVisible(true)]
    public enum DorreNoSessionType : int
    {
        Normal = 0,
        SysOper = 1,
        SysDBA = 2
    };

    [ComVisible(true)]
    public enum DorreNoHomeSelection : int
    {
        Default = 0,
        ClientChoice = 1,
        ServiceChoice = 2
    };

    [ComVisible(true)]
    public enum GenericDataTypes : int
    {
        Double = 0,
        Integer = 1,
        String = 2,
        DateTime = 3,
        ByteArray = 4,
        Clob = 5,
        TimeStamp = 6
    };

    [ComVisible(true)]
    public enum DorreNoScriptTiming : int
    {
        PreStatement = 0,
        PostStatement = 1
    };

}
