/*
 * Reads, sets, appends and clears the text of two compared documents. Each call is offered for the
 * first side, for the second side, or for a side chosen by passing the document object. Both
 * documents are plain object properties.
 */
using System;
namespace Quest.Compare.General.SysInterfaces
{
    // IComparedDocs
    // -------------------------------------
    public interface IComparedDocs : IDisposable
    {
        object DocSecond { get; set; }
        object DocFirst { get; set; }

        int GetTextLengthFirst();
        int GetTextLengthSecond();
        int GetTextLength(object oDocument);

        string GetTextFirst();
        string GetTextSecond();
        string GetText(object oDocument);

        bool SetTextFirst(string sText);
        bool SetTextSecond(string sText);
        bool SetText(object oDocument, string sText);

        /// <summary>
        /// The text is passed by ref, so an implementation may replace the caller's string.
        /// </summary>
        bool AddTextFirst(ref string sText);
        bool AddTextSecond(ref string sText);
        bool AddText(object oDocument, ref string sText);

        void ClearTextFirst();
        void ClearTextSecond();
        void ClearText(object oDocument);
        void ClearTexts();

        int BeginUpdate();
        int EndUpdate();
    }
}
