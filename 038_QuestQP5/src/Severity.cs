namespace Quest.QP5 {
    /// <summary>
    /// Lower values mean higher severity: Error is 1, Info is 3, and zero is unassigned.
    /// </summary>
    public enum Severity {
        Info = 3,
        Warning = 2,
        Error = 1
    }
}
