/*
 * Declares shared enumerations for error codes, thread operation stages, notification flags, date
 * formats, permissions, property changes and principal kinds, plus two callback delegates for
 * success and progress reporting. Two of the enums are bit flags meant to be combined; the rest
 * are plain lists of choices.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing.Design;
using Microsoft.Win32;

using Hashtable = System.Collections.Hashtable;


namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    #region Enums

    /// <summary>
    /// errNo is the first member, so it is value 0 and also the default of an unset field of this
    /// type.
    /// </summary>
    public enum ErrorMessageCode
    {
        errNo,
        errCannotInitializeMAPI,
        errCannotLoadMAPIFunction,
        errLogonIsNotSuccessful,
        errABEntryRetrievalError,
        errAddressbookWasNotSuccessfullyInvokedOrWasCanceled,
        errSessionisNull,
        errCannotLoadMapi32Dll
    }
    public enum CurrentThreadOperation
    {
        ApplyingChanges,
        NetSending,
        NothingWasChanged,
        ReadingUserNames,
        CheckingSQLScript,
        ReadingData,
        SaveAssemblyLocally,
    }
    public enum EnableDisableValues
    {
        Enabled,
        Disabled
    }
    /// <summary>
    /// Each channel is its own bit, so values combine with OR; All equals 0x0007 (1 | 2 | 4).
    /// </summary>
    [FlagsAttribute]
    public enum NOTIFY_TYPE
    {   
        None = 0x0000, 
        Email = 0x0001, 
        Pager = 0x0002, 
        NetSend = 0x0004,
        All = Email | Pager | NetSend

    }
    public enum DateFormat
    {
        DateAndTime,
        DateShort,
        Time,
        DateLong,
        DateLongAndTime
    }    
    /// <summary>
    /// Stored in a byte; Never is 0, meaning no bit is set, and ByEmail | ByNet gives 5.
    /// </summary>
    [FlagsAttribute]
    public enum OperatorNotifyType:byte
    {
        Never = 0,
        ByEmail = 1,
        ByPager = 2,
        ByNet = 4
    }
    public enum Parse
    {
        Owner,
        DmoObject
    }
    public enum PermissionStates
    {
        None,
        Grant,
        WithGrant,
        Deny,
    }
    public enum PermissionObjectTypes
    {
        User,
        Role,
        ApplicationRole,
    }
    public enum PropertyState
    {
        None,
        Added,
        Deleted,
        Renamed,
        Updated,
    }

    public enum PrincipalTypes
    {
        User,
        DBRole,
        ApplicationRole,
    }

    public enum PrincipalObjects
    {
        Synonym,
        Schema,
        SchemaOwner,
    }    

    

    #endregion

    #region Delegates
    /// <summary>
    /// Handlers receive only an event-args object, with no sender parameter.
    /// </summary>
    public delegate void SuccessHandler(SuccessEventArgs e);
    public delegate void ProgressBarMoveHandler(ProgressBarMoveEventArgs e);
    #endregion
}
