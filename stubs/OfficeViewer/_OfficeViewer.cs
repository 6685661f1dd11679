// Stand-in for the Office Viewer ActiveX control's type library (interop interface _OfficeViewer):
// the members its AxHost wrapper forwards to. No component implements it here.
namespace OfficeViewer
{
    public interface _OfficeViewer
    {
        string Caption { get; set; }
        uint BackColor { get; set; }
        uint ForeColor { get; set; }
        System.Boolean Titlebar { get; set; }
        System.Boolean Toolbars { get; set; }
        System.Boolean Menubar { get; set; }
        string HostName { get; set; }
        string DocumentFullName { get; }
        System.Boolean ModalState { get; set; }
        ActivationPolicy ActivationPolicy { get; set; }
        FrameHookPolicy FrameHookPolicy { get; set; }
        System.Boolean MenuAccelerators { get; set; }
        System.Boolean EventsEnabled { get; set; }
        System.Boolean LockServer { get; set; }
        string LicenseName { get; set; }
        System.String LicenseKey { get; set; }
        uint TitlebarColor { get; set; }
        uint TitlebarTextColor { get; set; }
        BorderStyle BorderStyle { get; set; }
        uint BorderColor { get; set; }
        string FileMenu { set; }
        string FileMenu_New { set; }
        string FileMenu_Open { set; }
        string FileMenu_Close { set; }
        string FileMenu_Save { set; }
        string FileMenu_SaveAs { set; }
        string FileMenu_PageSetup { set; }
        string FileMenu_PrintPreview { set; }
        string FileMenu_Print { set; }
        string FileMenu_Properties { set; }
        string FileMenu_ExitPrintPreview { set; }
        object Application { get; set; }
        object ActiveDocument { get; }
        System.Boolean IsOpened { get; }
        System.Boolean IsReadOnly { get; }
        System.Boolean IsDirty { get; }
        string DocumentName { get; }
        void SlideGotoFirst();
        void SlideGotoPrevious();
        void SlideGotoNext();
        void SlideGotoLast();
        void SlideGotoPage(int nPage);
        int SlideGetCount();
        string GetTempFilePath();
        void ClearTempFiles();
        string GetOpenedFileExt();
        OpenedFileType GetOpenedFileType();
        int WordGetCurrentPageIndex();
        int WordGetTotalPageCounts();
        void DisableSaveHotKey(bool bDisable);
        void DisableCopyHotKey(bool bDisable);
        void DisablePrintHotKey(bool bDisable);
        void DisableFileHotKey(bool bDisable);
        void PrintPreview();
        void PrintPreviewExit();
        void ShowDialog(ShowDialogType dlgType);
        void set_EnableFileCommand(FileCommandType item, bool pbool);
        bool get_EnableFileCommand(FileCommandType item);
        void ExecOleCommand(int oLECMDID, object options, ref object vInParam, ref object vInOutParam);
        object GetDataObjectContent(object clipFormatNameOrNumber);
        void SetDataObjectContent(object clipFormatNameOrNumber, object dataByteArray);
        void HttpInit();
        void HttpAddpostString(string name, string value);
        void HttpAddPostFile(string localFilePath, object newFileName);
        void HttpAddPostOpenedFile(object newFileName);
        bool HttpPost(string webUrl, object webUsername, object webPassword);
        object HttpDownloadFileToTempDir(string webUrl, object webUsername, object webPassword);
        bool HttpOpenFileFromServerDir(string webUrl, object progId, object webUsername, object webPassword);
        bool HttpOpenFileFromStream(string webUrl, object progId, object webUsername, object webPassword);
        void FtpConnect(string webUrl, object webUsername, object webPassword);
        bool FtpDownloadFile(string remoteFile, string localFile);
        bool FtpUploadFile(string localFile, string remoteFile);
        void FtpDisConnect();
        void OfficeObjectVisable(bool visible);
        void OfficeToolbarVisible(string toolbarName, bool visible);
        void OfficeDisplayRulers(bool visible);
        void OfficeDisplayGridLines(bool visible);
        void OfficeProtectDocument(object password);
        void OfficeUnProtectDocument(object password);
        void OfficeSwitchViewType(object viewType);
        void OfficeShowRevisions(bool bOfficeShowRevisions);
        void OfficeViewZoomTo(int zoomFactor);
        void WordCopyToClipboard();
        void WordCopyToClipboardAsPicture();
        void WordPasteFromClipboard();
        void WordPasteSpecialFromClipboard(WdPasteDataType lFormatType, bool vFloatOverText);
        void WordInsertFile(string filePath);
        void WordInsertText(string text);
        void WordInsertPicture(string filePath, bool inlineObject);
        void WordInsertBreak(WdBreakType breakType);
        void WordGotoItem(WdGoToItem what, WdGoToDirection which, object count, object name);
        void WordReplace(string text, string replaceText, bool matchWholeWord, bool matchCase);
        void WordMergeAndCompare(string targetFilePath);
        void ExcelAddWorkSheet(int index);
        void ExcelDeleteWorkSheet(int index);
        void ExcelActivateWorkSheet(int index);
        int ExcelGetWorkSheetCount();
        void ExcelSetCellValue(int column, int row, string value);
        string ExcelGetCellValue(int column, int row);
        void ExcelSetRowHeight(int row, double height);
        void ExcelSetColumnWidth(int column, double width);
        void ExcelDeleteRow(int row);
        void ExcelDeleteColumn(int column);
        void ExcelInsertRow(int row);
        void ExcelInsertColumn(int column);
        void ExcelInsertPageBreakInRow(int row);
        void ExcelInsertPageBreakInColumn(int column);
        void ExcelCopyToClipboard();
        void ExcelPasteStringToWorksheet(string bstText);
        bool SlideShowOpenAndPlay(object document, bool bFullScreen, bool bShowWebToolbar, bool bLoopUntilStopped, bool bShowScrollBar, object webUsername, object webPassword);
        void SlideShowPlay(bool bFullScreen, bool bShowWebToolbar, bool bLoopUntilStopped, bool bShowScrollBar);
        void SlideShowExit();
        void Activate();
        bool get_OfficeProgramIsInstalled(string progIdOrTemplate);
        bool CreateNew(string progIdOrTemplate);
        bool Open(object document, object progId, object webUsername, object webPassword);
        bool Save(object saveAsDocument, object overwriteExisting, object webUsername, object webPassword);
        bool SaveAs(string filePath, object fileFormat);
        bool OpenOfficeFileDialog();
        bool SaveOfficeFileDialog();
        void Close();
        void PrintOut(object promptUser, object printerName, object copies, object fromPage, object toPage, object outputFile);
    }
}
