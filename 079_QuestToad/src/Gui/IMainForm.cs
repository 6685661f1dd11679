/*
 * Contract for the main window. It hands out the underlying Form and keeps the DocumentForms: the
 * active one, the list, adding, selecting by GUID, closing, renaming, and refreshing captions and
 * tabs. It finds tool windows by GUID or type (GetToolWin takes a bringToFront flag;
 * FindOpenedToolWin does not), registers background processes and status bar items, and creates
 * sticker window controllers and process controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Summary description for IMainForm.
    /// </summary>
    public interface IMainForm
    {
        Form GetForm();

        /// <summary>
        /// PopCursor takes an int handle of the kind PushCursor returns, so the two calls are meant
        /// to be made as a pair.
        /// </summary>
        int PushCursor(Cursor cursor);
        void PopCursor(int handle);

        DocumentForm ActiveDocument { get; set; }

        List<DocumentForm> Documents { get; }
        void AddDocument(DocumentForm form);

        void OpenFile(string file, PredefinedParameterCollection predefinedParameters);
        void OpenFile(string file);

        DocumentForm SelectDocumentByGuid(Guid guid);

        bool CloseDocument(DocumentForm document);

        void UpdateEditControlCaption(DocumentForm editControl);

        Control GetToolWin(Guid guid, bool bringToFront);
        Control GetToolWin(Type type, bool bringToFront);
        Control FindOpenedToolWin(Type type);
        Control FindOpenedToolWin(Guid guid);

        void AddBackgroundTask(BackgroundProcess process);
        void RemoveBackgroundTask(BackgroundProcess process);

        void RenameDocument(DocumentForm form);

        void WakeFromBatch(); // for unlocking main window, when it is not in idle state, but is in message loop waiting for messages

        void AddStatusbarItem(ActionItem item);

        void InvalidateTabStrip(DocumentForm documentForm);

        IStickerWindowController GenerateStickerWindowController(Control control);

        IProcessControl GenerateProcessControl();
    }
}
