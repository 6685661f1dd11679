// Stand-in for DevExpress: the view of a document manager: the documents of the MDI parent's child
// forms, which is active, and the document events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking2010.Views
{
    public class BaseView : Component, ISupportInitialize
    {
        public BaseView() { }
        public BaseView(IContainer container) : this() { container?.Add(this); }

        public DocumentManager Manager { get; internal set; }
        public Collection<BaseDocument> Documents { get; } = new Collection<BaseDocument>();

        public BaseDocument ActiveDocument
        {
            get
            {
                var child = Manager?.MdiParent?.ActiveMdiChild;
                return child == null ? null : Documents.FirstOrDefault(d => d.Control == child);
            }
        }

        public event DocumentEventHandler DocumentAdded;
        public event DocumentEventHandler DocumentActivated;
        public event DocumentEventHandler DocumentClosed;
        public event DocumentCancelEventHandler DocumentClosing;
        /// <summary>
        /// This stub never raises EndDocking, BeginFloating, EndFloating or PopupMenuShowing, and
        /// only BaseView can raise them; DevExpress raises the first three when documents are
        /// docked or floated and PopupMenuShowing before a document's context menu opens.
        /// </summary>
        public event DocumentEventHandler EndDocking;
        public event DocumentCancelEventHandler BeginFloating;
        public event DocumentEventHandler EndFloating;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public void BeginInit() { }
        public void EndInit() { }

        protected virtual BaseDocument CreateDocument(Control control) => new BaseDocument();

        /// <summary>Takes an MDI child form in as a document.</summary>
        internal BaseDocument AddDocument(Form form)
        {
            var doc = Documents.FirstOrDefault(d => d.Control == form);
            if (doc != null) return doc;
            doc = CreateDocument(form);
            doc.Control = form;
            doc.View = this;
            Documents.Add(doc);
            form.TextChanged += (s, e) => OnDocumentChanged(doc);
            form.FormClosing += (s, e) =>
            {
                var args = new DocumentCancelEventArgs(doc) { Cancel = e.Cancel };
                DocumentClosing?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            form.FormClosed += (s, e) => RemoveDocument(doc);
            OnDocumentsChanged();
            DocumentAdded?.Invoke(this, new DocumentEventArgs(doc));
            return doc;
        }

        internal void RemoveDocument(BaseDocument doc)
        {
            if (!Documents.Remove(doc)) return;
            OnDocumentsChanged();
            DocumentClosed?.Invoke(this, new DocumentEventArgs(doc));
        }

        internal void OnActivated()
        {
            OnDocumentsChanged();
            var doc = ActiveDocument;
            if (doc != null) DocumentActivated?.Invoke(this, new DocumentEventArgs(doc));
        }

        internal virtual void OnDocumentChanged(BaseDocument doc) { }
        internal virtual void OnDocumentsChanged() { }
        internal virtual void Attach(Form mdiParent) { }
    }
}
