/*
 * Shared enumerations for automation tasks: execution status, window run styles, ZIP encryption,
 * error handling, storage, logging, export file formats and variable types. No behaviour lives
 * here. Several members carry Description attributes whose text serves as a display name, and two
 * enums pin explicit numeric values.
 */
using System;
using System.ComponentModel;

using Quest.Toad.Util;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// Execution status of a task.
    /// </summary>
    public enum ExecuteStatus
    {
        NotExecuted,
        CompletedWithErrors,
        ExecutionException,
        ExecutionSuccess
    }

    /// <summary>
    /// Window state of a window.
    /// </summary>
    public enum RunStyle
    {
        Normal,
        Minimized,
        Maximized
    }

    public enum VarAction
    {
        Create,
        Set
    }

    /// <summary>
    /// The numbers follow the Windows ShowWindow command values, so a member cast to int gives the
    /// matching Win32 value. SW_MAXIMIZE and SW_SHOWMAXIMIZED both equal 3, so ToString or
    /// Enum.GetName on 3 yields only one of the two names.
    /// </summary>
    public enum WinRunStyle
    {
        SW_HIDE = 0,
        SW_SHOWNORMAL = 1,
        SW_SHOWMINIMIZED = 2,
        SW_MAXIMIZE = 3,
        SW_SHOWMAXIMIZED = 3,
        SW_SHOWNOACTIVATE = 4,
        SW_SHOW = 5,
        SW_MINIMIZE = 6,
        SW_SHOWMINNOACTIVE = 7,
        SW_SHOWNA = 8,
        SW_RESTORE = 9,
        SW_SHOWDEFAULT = 10,
        SW_FORCEMINIMIZE = 11
    }

    /// <summary>
    /// Encrypting type of ZIP archive.
    /// </summary>
    public enum ZipType
    {
        [Description("Standard")]
        Standard,

        [Description("AES 128")]
        AES_128,

        [Description("AES 256")]
        AES_256
    }

    /// <summary>
    /// Log's error handling type.
    /// </summary>
    public enum ErrorAction
    {
        [Description("Stop on Error")]
        stopOnError,

        [Description("Continue on Error")]
        continueOnError
    }

    public enum Mode
    {
        Test,
        Production
    }

    public enum StorageType
    {
        [Description("Local Storage")]
        LocalStorage,

        [Description("Intelligence Central")]
        TeamServer
    }

    public enum LoggingTypeEnum
    {
        Event, File
    }

    public enum LoggingLevelEnum
    {
        None, Basic, Verbose
    }

    /// <summary>
    /// The explicit values 0, 5 and 11 leave gaps, so casting any other integer, such as 1, gives a
    /// value that matches no named member. Stored values depend on these exact numbers.
    /// </summary>
    public enum FileTypes
    {
        [Description("CSV File")]
        CommaSeperatedValues = 0,
        [Description("Html File")]
        HtmlTable = 5,
        [Description("Excel File")]
        ExcelFile = 11
    }

    public enum VarType
    {
        String,
        Number, 
        DateTime,
        Boolean,
        Sql
    }

    public enum VarTypes
    {
        String,
        Number,
        Date,
        Dataset,
        Datarow
    }
}
