namespace Quest.SoX.Reporting
{
    /// <summary>
    /// Indent, Unindent and ResetIndent affect only messages written afterwards.
    /// </summary>
    public interface IReportingTraceFile
    {
        /// <summary>
        /// In ReportingTraceFile, this is the bare file name, not the full path.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// adds a message
        /// </summary>
        /// <param name="msg"></param>
        void AddMessage(string msg);

        /// <summary>
        /// adds a message
        /// </summary>
        /// <param name="msg"></param>
        void AddMessage(string msg, bool includeThreadInfo);

        /// <summary>
        /// increases the logs indenture
        /// </summary>
        void Indent();

        /// <summary>
        /// decreses the logs indenture
        /// </summary>
        void Unindent();

        /// <summary>
        /// resets the indenture back to zero
        /// </summary>
        void ResetIndent();

    }
}
