/*
 * Flags enum of transaction modes, with each named mode on its own bit so values can be combined
 * and tested bit by bit.
 */
using System;

namespace Quest.DataCompare.PL.DataCompareOptions
{
    [Flags]
    public enum TranType
    {
        /// <summary>
        /// NoTransactions
        /// </summary>
        NoTransactions = 1 << 0,
        /// <summary>
        /// WholeScriptInTransaction
        /// </summary>
        WholeScriptInTransaction = 1 << 1,
        /// <summary>
        /// EachTableInTransaction
        /// </summary>
        EachTableInTransaction = 1 << 2,
        /// <summary>
        /// EachOperationInTransaction
        /// </summary>
        EachOperationInTransaction = 1 << 3,
        /// <summary>
        /// EachNOperationsInTransaction
        /// </summary>
        EachNOperationsInTransaction = 1 << 4,
        /// <summary>
        /// These are aliases with the same bit values as their targets (2 and 16). ToString on such
        /// a value may therefore print either name.
        /// </summary>
        SingleTransaction = WholeScriptInTransaction,
        Statements = EachNOperationsInTransaction
    }
}
