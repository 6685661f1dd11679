// Stand-in for the Office Viewer ActiveX control's type library (event interface _DOfficeViewerEvents).
namespace OfficeViewer
{
    public interface _DOfficeViewerEvents
    {
        void OnFileCommand(FileCommandType item, ref bool cancel);
        void OnDocumentOpened(string file, object document);
        void OnDocumentClosed();
        void OnActivationChange(bool fGoingActive);
        void BeforeDocumentClosed(object document, ref bool cancel);
        void BeforeDocumentSaved(object document, string location, ref bool cancel);
        void OnPrintPreviewExit();
        void OnSaveCompleted(object document, string docName, string fullFileLocation);
        void NotifyCtrlReady();
        void OnBeforeDownload();
        void OnDownloadComplete();
        void OnUploadComplete();
    }
}
