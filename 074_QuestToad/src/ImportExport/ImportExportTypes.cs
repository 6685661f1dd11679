/*
 * Shared import/export enums and delegates, plus a COM message filter interface and the enums its
 * methods exchange. The CALLTYPE, PENDINGMSG, PENDINGTYPE and SERVERCALL values mirror the native
 * COM constants. An implementation of ICOMMessageFilter reads these from its int parameters and
 * returns them as its int results. Several public enums declare alias members that share a value
 * with an existing member.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.ImportExport
{
    internal enum CALLTYPE
    {
        CALLTYPE_TOPLEVEL = 1,
        CALLTYPE_NESTED = 2,
        CALLTYPE_ASYNC = 3,
        CALLTYPE_TOPLEVEL_CALLPENDING = 4,
        CALLTYPE_ASYNC_CALLPENDING = 5
    }

    internal enum PENDINGMSG
    {
        PENDINGMSG_CANCELCALL = 0,
        PENDINGMSG_WAITNOPROCESS = 1,
        PENDINGMSG_WAITDEFPROCESS = 2
    }

    internal enum PENDINGTYPE
    {
        PENDINGTYPE_TOPLEVEL = 1,
        PENDINGTYPE_NESTED = 2
    }

    internal enum SERVERCALL
    {
        SERVERCALL_ISHANDLED = 0,
        SERVERCALL_REJECTED = 1,
        SERVERCALL_RETRYLATER = 2
    }

    /// <summary>
    /// The GUID is the interface ID of the standard COM IMessageFilter, so the three methods below
    /// must keep its order and signatures. PreserveSig makes each method return its raw int instead
    /// of turning failure codes into exceptions.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000016-0000-0000-C000-000000000046")]
    public interface ICOMMessageFilter
    {
        [PreserveSig]
        int HandleIncomingCall(int dwCallerType, IntPtr threadIDCaller, int dwTickCount, IntPtr ptrInterfaceInfo);

        /// <summary>
        /// Under COM rules the result is a retry delay in milliseconds, or -1 to cancel the call.
        /// dwRejectType carries a SERVERCALL value.
        /// </summary>
        [PreserveSig]
        int RetryRejectedCall(IntPtr threadIDCaller, int dwTickCount, int dwRejectType);

        [PreserveSig]
        int MessagePending(IntPtr threadIDCaller, int dwTickCount, int dwPendingType);
    }

    public interface IOneClickExport
    {
        SourceItem[] GetExportSourceItems(ExportSourceType sourceType, bool multiple);
    }

    public enum ConnectionChoice
    {
        UseCurrentConnection = 0,
        UseConnectionInTemplate = 1,
        CreateNewConnectionFromTemplate = 2,
        Cancel = 3,
        // the wizards' names for UseCurrentConnection
        Current = UseCurrentConnection,
        /// <summary>
        /// Both aliases equal 0, so parsing either name gives UseCurrentConnection. ToString on 0
        /// may return any of the three names, so compare values, not strings.
        /// </summary>
        CurrentConnection = UseCurrentConnection
    }

    public enum EntryPointType
    {
        OneClickAction = 0,
        SendToReport = 1,
        ExportWizard = 2,
        ImportWizard = 3,
        Automation = 4,
        VersionControl = 5
    }

    public enum ExcelAtType
    {
        ActiveCell = 0,
        NewWorksheet = 1,
        Location = 2
    }

    public enum ExcelLimitDialogResult
    {
        /// <summary>
        /// Zero is also the default for any unset field of this type. UserDid_Not_Specify below
        /// shares this value.
        /// </summary>
        None = 0,
        AddAsNeededAll = 1,
        AddAsNeeded = 2,
        SkipObjectAll = 3,
        SkipObject = 4,
        CancelExport = 5,
        // nothing chosen yet: the writer asks
        UserDid_Not_Specify = None
    }

    public enum ExportSourceType
    {
        QueryPreferred = 0,
        Query = 1,
        TablePreferred = 2,
        Table = 3
    }

    public enum FileFormatType
    {
        CommaSeperatedValues = 0,
        FixedColumnWidth = 1,
        TabDelimitedText = 2,
        DelimitedText = 3,
        XmlData = 4,
        HtmlTable = 5,
        InsertStatements = 6,
        AccessDatabase = 7,
        AccessDatabase2007 = 8,
        NewTable = 9,
        ExcelInstance = 10,
        ExcelFile = 11,
        ExcelFile2007 = 12,
        ExcelInstanceActive = 13,
        ExcelInstancePivot = 14,
        ExcelInstancePivotActive = 15,
        ExcelInstanceQuery = 16,
        ExcelInstanceQueryActive = 17,
        ExcelInstanceQueryPivot = 18,
        ExcelInstanceQueryPivotActive = 19,
        ExcelInstanceActiveNewSheet = 20,
        ExcelInstanceColumnChart = 21,
        ExcelInstancePieChart = 22,
        /// <summary>
        /// Values are explicit and not contiguous. Numbers 23 to 29 and 31 to 49 have no member, so
        /// casting such an int gives an unnamed value that Enum.IsDefined rejects.
        /// </summary>
        SharePointList = 30,
        Query = 50,
        Undefined = 51
    }

    public enum FileOverwriteSuffixType
    {
        Number = 0,
        Time = 1,
        Date = 2,
        DateTime = 3
    }

    public enum FileOverwriteType
    {
        Overwrite = 0,
        Prompt = 1,
        Suffix = 2,
        Skip = 3,
        Modify = 4
    }

    public enum LogEventType
    {
        Message = 0,
        Warning = 1,
        Error = 2
    }

    public enum ObjectDataState
    {
        Initial = 0,
        Running = 1,
        Finished = 2,
        Canceled = 3,
        Error = 4,
        NonSelect = 5,
        FinishedWithErrors = 6
    }

    public delegate void FileNameChanged(string filename);

    public delegate void OverwriteChanged(bool overwrite);

    public delegate void OverwriteCheck(bool OverwriteOk);

    public delegate void SuffixChanged(string Suffix);

    public delegate void UpdateWizardDelegate();
}
