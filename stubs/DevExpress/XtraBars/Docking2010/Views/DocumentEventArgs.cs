// Stand-in for DevExpress: a document event of a document manager's view.
using System;

namespace DevExpress.XtraBars.Docking2010.Views
{
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(BaseDocument document) { Document = document; }

        public BaseDocument Document { get; }
    }
}
