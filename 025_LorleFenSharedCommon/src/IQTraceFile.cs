namespace LorleFen.Shared.Common
{
    /// <summary>
    /// Defines the interface for a QTraceFile object.
    /// </summary>
    public interface IQTraceFile
    {
        bool Enabled { get; set; }
        string Name { get; }
        string FileName { get; set; }
        void AddMessage(string msg);
        void AddMessage(string msg, bool includeThreadInfo);
        void Indent();
        void Unindent();
        void ResetIndent();
    }
}
