/*
 * Declares the COM-visible interfaces through which a COM client drives database work. A factory
 * creates clients, and a client creates sessions and query or script objects. Every call returns a
 * result object carrying an error code, message, error type and session id. Session-keyed calls
 * such as Connect, ExecuteQuery and Commit take a Guid, and IDorreNoCommonResult exposes a
 * SessionID of that type. Each interface has IUnknown layout and a fixed Guid, so COM clients bind
 * to it by member order; adding, removing or reordering members breaks existing clients.
 */
using System;
using System.Runtime.InteropServices;
using DorreNoTrace;
using SpotlightCommon;


namespace Shared
{
    [ComVisible(true), Guid("D7983C00-207F-459d-8DEA-057562423969")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoClient
    {
        // Cleanup
        void Dispose();
        // Service level passthrus
        IDorreNoCommonResult InitializeService(string uniqueIdentifier);
        IDorreNoCommonResult FinalizeService(string uniqueIdentifier);
        IDorreNoValueResult GetTNSFileName();
        /// <summary>
        /// Unlike the factory's SetClientTraceFileProperties, this returns a value result, so the
        /// outcome comes back through its error fields.
        /// </summary>
        IDorreNoValueResult SetTraceFileProperties(string traceFilePath, bool enabled);
        IDorreNoValueResult GetClientVersion();
        IDorreNoValueResult GetCurrentOracleHomeInUse();
        IDorreNoValueResult GetServerVersion(Guid sessionID);
        IDorreNoValueResult GetSupportBundleInformation();

        // Session management
        IDorreNoCommonResult CreateSession(IDorreNoSessionDetails connectionData);
        
        // Operations methods
        IDorreNoQuery CreateDorreNoQuery();
        IDorreNoScript CreateDorreNoScript();

        /// <summary>
        /// Connect and the calls after it identify the session by the Guid carried in a result's
        /// SessionID.
        /// </summary>
        IDorreNoCommonResult Connect(Guid sessionID, int timeOut);
        IDorreNoCommonResult Disconnect(Guid sessionID, int timeOut);
        IDorreNoCommonResult Commit(Guid sessionID);
        IDorreNoCommonResult Rollback(Guid sessionID);


        IDorreNoQueryResult ExecuteQuery(Guid sessionID, IDorreNoQuery query);
        IDorreNoCommonResult ExecuteScript(Guid sessionID, IDorreNoScript script);
    }

    [ComVisible(true)]
    [Guid("C0AC16E6-AE8A-44e8-84FA-FBB7F047776F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoClientFactory
    {
        IDorreNoClient CreateDorreNoClient();

        void RegisterFactory(ISpotlightFactory factory);
        void SetClientTraceFileProperties(string traceFilePath, bool enabled);
    }

    [ComVisible(true), Guid("E8BCAA12-1601-473d-9EF6-6380B6676AD2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoCommonResult
    {
        /// <summary>
        /// In results built by DorreNoUtilities.OracleExceptionHandling, ErrorCode is 0 on success.
        /// An OracleException sets it to the exception's own Code, and any other exception sets it
        /// to DorreNoErrorCodes.ExceptionRaised.
        /// </summary>
        Int32 ErrorCode { get; set; }
        String ErrorMessage { get; set; }
        DorreNoErrorType ErrorType { get; set; }
        Guid SessionID { get; set; }
    }

    [ComVisible(true)]
    [Guid("ED02DE1B-33B0-4942-8DAF-3FD0D7DA201F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoQuery
    {
        /// <summary>
        /// The GenericDataTypes argument states the bind's type alongside the untyped value, for
        /// both the single and the array form.
        /// </summary>
        void SetBindVariable(string name, object value, GenericDataTypes dataType);
        void SetBindVariableArray(string Name, object[] Value, GenericDataTypes dataType);
        String Name { get; set; }
        String Statement { get; set; }
        IDorreNoBindVariable[] Variables { get; set; }
        Int32 VariableCount { get; set; }
    }

    [ComVisible(true), Guid("D4C540E0-E018-4c2f-8308-FA04EE2902C2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoValueResult : IDorreNoCommonResult
    {
        Object Value { get; }
    }
    [ComVisible(true), Guid("6C8516AE-5378-4e34-8040-DED43E212E86")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoQueryResult : IDorreNoCommonResult
    {
        Object GetBindVariableValue(string name);
        Object GetVariableValueByIndex(Int32 Index);
        String GetVariableNameByIndex(Int32 Index);
        String QueryName { get; }
        Int32 RowCount { get; }
        Int32 ColCount { get; }
        /// <summary>
        /// ResultSet is one flat object array, with RowCount and ColCount alongside it. ColumnNames
        /// and ColumnTypes describe each column.
        /// </summary>
        Object[] ResultSet { get; }
        String[] ColumnNames { get; }
        GenericDataTypes[] ColumnTypes { get; }
        Boolean IncompleteResults { get; }
        int SequenceNumber { get; }

        IDorreNoBindVariable[] Variables { get; }
        Int32 VariableCount { get; }

    }
    [ComVisible(true)]
    [Guid("4674E629-B0BB-4e34-A3D3-BA0ABD139063")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoScript
    {
        string Name { get; set; }
        string Script { get; set; }
        /// <summary>
        /// Callback is the IDorreNoScriptProgress object whose BeforeExecute receives a statement's
        /// text.
        /// </summary>
        IDorreNoScriptProgress Callback { get; set; }
        Boolean IgnoreScriptErrors { get; set; }
    }

    [ComVisible(true)]
    [Guid("37A5F251-F4A4-4083-84B9-2571DC2FC9AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDorreNoScriptProgress
    {
        void BeforeExecute(String statement);
    }
}
