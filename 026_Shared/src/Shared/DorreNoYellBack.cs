/*
 * Declares the duplex WCF contracts between client and service. Every operation is one-way, so a
 * request returns at once with no result and no fault. The service answers through the callback
 * contract instead, where most requests have a matching *Returned callback; for example, Connect
 * is answered by ConnectReturned with a DorreNoCommonResult. A client therefore has to supply an
 * IDorreNoServiceCallback implementation to receive any outcome.
 */
using System;
using System.ServiceModel;

namespace Shared
{
    [ServiceContract(CallbackContract = typeof(IDorreNoServiceCallback))]
    public interface IDorreNoService
    {
        /// <summary>
        /// The enum argument chooses which value is wanted, and the answer arrives as a
        /// DorreNoValueResult in GetOracleServiceValueReturned.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetOracleServiceValue(DorreNoServiceValue value);
        [OperationContract(IsOneWay = true)]
        void SetTraceFileProperties(String traceFilePath, Boolean enabled);
        /// <summary>
        /// Same pattern, scoped to one session; DorreNoSessionValue has only ServerVersion.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetOracleSessionValue(Guid sessionID, DorreNoSessionValue value);

        // Session management
        [OperationContract(IsOneWay = true)]
        void GetSessionID(DorreNoSessionDetails details);

        [OperationContract(IsOneWay = true)]
        void Connect(Guid sessionID, Int32 timeOut);

        [OperationContract(IsOneWay = true)]
        void Disconnect(Guid sessionID, Int32 timeOut);

        [OperationContract(IsOneWay = true)]
        void Commit(Guid sessionID);

        [OperationContract(IsOneWay = true)]
        void Rollback(Guid sessionID);


        [OperationContract(IsOneWay = true)]
        void ExecuteQuery(Guid sessionID, DorreNoQuery query);
        [OperationContract(IsOneWay = true)]
        void ExecuteScript(Guid sessionID, DorreNoScript script);
        // Allows for checking connections
        [OperationContract(IsOneWay = true)]
        void Hello(string identifier);
        /// <summary>
        /// Goodbye pairs with Hello, and its callback GoodbyeReturned carries no result.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Goodbye(string identifier);

    }

    [ServiceContract(CallbackContract = typeof(IQuestSupportServiceCallback))]
    public interface IQuestSupportService
    {
        /// <summary>
        /// Builds a support bundle; its data and completion arrive through
        /// IQuestSupportServiceCallback.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void BuildSupportBundle();
    }

    /// <summary>
    /// Matches IDorreNoService operation for operation; these methods are also one-way.
    /// </summary>
    public interface IDorreNoServiceCallback
    {
        // Service operations
        [OperationContract(IsOneWay = true)]
        void GetOracleServiceValueReturned(DorreNoValueResult result);
        [OperationContract(IsOneWay = true)]
        void SetTraceFilePropertiesReturned(DorreNoValueResult result);
        [OperationContract(IsOneWay = true)]
        void GetOracleSessionValueReturned(DorreNoValueResult result);
        // Session methods
        [OperationContract(IsOneWay = true)]
        void GetSessionIDReturned(DorreNoCommonResult result);

        // Operations methods
        [OperationContract(IsOneWay = true)]
        void ConnectReturned(DorreNoCommonResult result);
        [OperationContract(IsOneWay = true)]
        void DisconnectReturned(DorreNoCommonResult result);
        [OperationContract(IsOneWay = true)]
        void CommitReturned(DorreNoCommonResult result);
        [OperationContract(IsOneWay = true)]
        void RollbackReturned(DorreNoCommonResult result);
        [OperationContract(IsOneWay = true)]
        void QueryReturned(DorreNoQueryResult result);
        /// <summary>
        /// ScriptRunning carries a DorreNoScriptInProgress, separate from the DorreNoCommonResult
        /// that ScriptReturned carries.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ScriptRunning(DorreNoScriptInProgress result);
        [OperationContract(IsOneWay = true)]
        void ScriptReturned(DorreNoCommonResult result);
        [OperationContract(IsOneWay = true)]
        void HelloReturned(DorreNoCommonResult result);
        /// <summary>
        /// This callback takes no result, unlike every other callback in this contract.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GoodbyeReturned();
    }
    public interface IQuestSupportServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void BuildSupportBundleComplete();
        [OperationContract(IsOneWay = true)]
        void SupportBundleDataAvailable(string data);
    }
    public enum DorreNoServiceValue
    {
        /// <summary>
        /// Selects the value that GetOracleServiceValue asks for.
        /// </summary>
        TNSFileName = 0,
        ClientVersion = 1,
        CurrentOracleHomeInUse = 2,
        SupportBundle = 3
    }
    public enum DorreNoSessionValue
    {
        ServerVersion = 0
    }
}
