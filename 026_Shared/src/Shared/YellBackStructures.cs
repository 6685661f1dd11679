/*
 * COM-visible interfaces for the details needed to open a database session and for one bind
 * variable of a query.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace Shared
{
    [ComVisible(true), Guid("A6725FA9-3451-40d8-AA94-BC445D48F95D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoSessionDetails
    {
        String Name { get; set; }
        String ConnectString { get; set; }
        DorreNoSessionType ConnectMode { get; set; }
        DorreNoHomeSelection HomeMode { get; set; }
        string OracleHome { get; set; }
        String UserName { get; set; }
        String Password { get; set; }
    }

    [ComVisible(true), Guid("23B06F8B-5DC1-4052-9597-00D6C7BA30D6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoBindVariable
    {
        String Name { get; set; }
        Object Value { get; set; }
        /// <summary>
        /// ValueArray matches the object[] taken by IDorreNoQuery.SetBindVariableArray, and Value
        /// matches the single object taken by SetBindVariable.
        /// </summary>
        Object[] ValueArray { get; set; }
        GenericDataTypes VariableType { get; set; }
    }

}
