// Stand-in for DevExpress: a document of a document manager: an MDI child form shown as a tab.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking2010.Views
{
    public class BaseDocument : IDisposable
    {
        string caption;
        Image image;

        public BaseDocument() { }

        public Control Control { get; internal set; }
        public Form Form => Control as Form;
        public BaseView View { get; internal set; }
        public bool IsActive => View?.ActiveDocument == this;

        public string Caption
        {
            get => caption ?? Control?.Text ?? "";
            set { caption = value; View?.OnDocumentChanged(this); }
        }

        public Image Image
        {
            get => image;
            set { image = value; View?.OnDocumentChanged(this); }
        }

        public void Dispose() => View?.RemoveDocument(this);
    }
}
