/*
 * Describes a single text document that reads, sets, appends and clears its text. It also has
 * BeginUpdate, EndUpdate, an UpdateLockCount and a Document property that returns an
 * ITextDocument.
 */
namespace Quest.Compare.General.SysInterfaces
{
    // ITextDocument
    // -------------------------------------
    public interface ITextDocument
    {
        ITextDocument Document { get; }
        int UpdateLockCount { get; }
        int GetTextLength();
        string GetText();
        bool SetText(string sText);
        bool SetText(ref string sText);
        bool AddText(string sText);
        bool AddText(ref string sText);
        void ClearText();
        int BeginUpdate();
        int EndUpdate();
    }
}
