/*
 * Declares the delegate for handlers that receive an ApplyResult.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    #region enum and Delegate
    public delegate void ApplyHandler(ApplyResult arg);
    #endregion
}
