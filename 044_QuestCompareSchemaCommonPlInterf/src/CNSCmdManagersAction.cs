namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Explicit values keep the numbers stable. The first and second managers mirror each other at
    /// an offset of 4.
    /// </summary>
    public enum CNSCmdManagersAction
    {
        CreateFirst = 0,
        GetFirst = 1,
        ClearFirst = 2,
        ClearFirstWithGC = 3,
        CreateSecond = 4,
        GetSecond = 5,
        ClearSecond = 6,
        ClearSecondWithGC = 7,
        Exchange = 8,
        // The newest (last) manager is the second one; the first holds the current comparison.
        CreateLast = CreateSecond, GetCurrent = GetSecond, GetLastToFirst = GetFirst,
        SwitchFirstSecond = 9, RemoveFirst = 10, ReleaseFirst = 11, RemoveSecond = 12, ReleaseSecond = 13,
        SwitchToLast = 14, SwitchToLastWCR = 15, FreeAll = 16
    }
}
