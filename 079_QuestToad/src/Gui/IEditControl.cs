/*
 * Contract for an edit control. Most Can properties pair with a Do method for the same action,
 * such as CanCut with DoCut or CanSaveFile with DoFileSave, so a caller can check one before
 * calling the other. IsModified, StatusChanged and UpdateStatus report the control's state.
 * Printing goes through DoPrint, DoPrintPreview or the PrintDocument returned by GetPrintDocument.
 * Opening files comes from the inherited IEditControlOpen.
 */
using System.Drawing.Printing;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Summary description for IEditControl.
    /// </summary>
    public interface IEditControl : IEditControlOpen
    {
        bool CanCut { get; }
        bool CanCopy { get; }
        bool CanPaste { get; }
        bool CanDelete { get; }
        bool CanSaveFile { get; }
        bool CanSaveFileAs { get; }
        bool CanClose { get; }
        bool CanUndo { get; }
        bool CanRedo { get; }
        bool CanFind { get; }
        bool CanRefresh { get; }
        bool CanSelectAll { get; }
        bool CanPrint { get; }
        bool CanRename { get; }

        bool IsModified { get; }

        event System.EventHandler StatusChanged;

        bool Passthrough { get; }

        /// <summary>
        /// Filter for save.
        /// </summary>
        string FilterForSave { get; }
            
        string FileName { get; }

        void UpdateStatus();

        void DoCut();
        void DoCopy();
        void DoPaste();
        void DoDelete();
        void DoRename();
        void DoFileSave(string file);
        void DoFileSaveAs(string file);
        void DoUndo();
        void DoRedo();
        void DoFind();
        void DoFindNext();
        void DoRefresh();
        void DoSelectAll();
        void DoPrint(bool prompt);
        void DoPrintPreview();

        PrintDocument GetPrintDocument();
    }
}
