/*
 * Copies interface-typed session details, queries, bind variables and scripts into the concrete
 * data-contract classes that the service channel serializes. It also widens a plain
 * DorreNoCommonResult into a query or value result. DorreNoClient uses these two result builders
 * when a response is not of the expected subtype, such as after a transport failure, so callers
 * still get the type they asked for.
 */
using System;

namespace Shared
{
    public class DorreNoDataContractBuilder
    {
        /// <summary>
        /// Copies every connection field except the session ID.
        /// </summary>
        public static DorreNoSessionDetails Build(IDorreNoSessionDetails intf)
        {
            DorreNoSessionDetails newData = new DorreNoSessionDetails();
            newData.ConnectMode = intf.ConnectMode;
            newData.ConnectString = intf.ConnectString;
            newData.Name = intf.Name;
            newData.Password = intf.Password;
            newData.UserName = intf.UserName;
            newData.HomeMode = intf.HomeMode;
            newData.OracleHome = intf.OracleHome;
            // Reset to Guid.Empty rather than copied, so the built details never carry an existing
            // session.
            newData.SessionID = System.Guid.Empty;
            return newData;
        }

        public static DorreNoQuery Build(IDorreNoQuery intf)
        {
            DorreNoQuery newData = new DorreNoQuery();
            newData.Name = intf.Name;
            newData.Statement = intf.Statement;
            // Each variable is rebuilt through the bind-variable overload, so the new query holds
            // its own DorreNoBindVariable objects.
            for (int i = 0; i < intf.VariableCount; ++i)
            {
                newData.Variables.Add(Build(intf.Variables[i]));
            }

            return newData;
        }

        public static DorreNoBindVariable Build(IDorreNoBindVariable intf)
        {
            // Value and ValueArray are copied as references, so changing an element of the source
            // array also changes it here.
            return new DorreNoBindVariable
                            {
                                Name = intf.Name,
                                Value = intf.Value,
                                ValueArray = intf.ValueArray,
                                VariableType =
                                    intf.VariableType
                            };
        }

        public static DorreNoScript Build(IDorreNoScript intf)
        {
            // Callback is copied, but DorreNoScript does not mark it as a data member, so it is
            // not serialized.
            return new DorreNoScript
                       {
                           Name = intf.Name, 
                           Script = intf.Script, 
                           Callback = intf.Callback, 
                           IgnoreScriptErrors = intf.IgnoreScriptErrors
                       };
        }

        /// <summary>
        /// Copies only the four common fields; query fields keep their defaults, such as a null
        /// ResultSet, a RowCount of 0 and an empty Variables list.
        /// </summary>
        public static DorreNoQueryResult BuildQueryResult(DorreNoCommonResult input)
        {
            DorreNoQueryResult newQueryResult = new DorreNoQueryResult();
            newQueryResult.ErrorCode = input.ErrorCode;
            newQueryResult.ErrorMessage = input.ErrorMessage;
            newQueryResult.ErrorType = input.ErrorType;
            newQueryResult.SessionID = input.SessionID;

            return newQueryResult;
        }

        /// <summary>
        /// Same four fields for a value result; Name and Value stay null.
        /// </summary>
        public static DorreNoValueResult BuildValueResult(DorreNoCommonResult input)
        {
            DorreNoValueResult newValueResult = new DorreNoValueResult();
            newValueResult.ErrorCode = input.ErrorCode;
            newValueResult.ErrorMessage = input.ErrorMessage;
            newValueResult.ErrorType = input.ErrorType;
            newValueResult.SessionID = input.SessionID;

            return newValueResult;
        }
    }
}
