/*
 * Turns callbacks from the OfficeViewer COM control into .NET argument objects and delegate types
 * for the AxOfficeViewer wrapper. The multicaster implements the control's event interface. Each
 * callback packs its parameters into an argument object, or a new EventArgs when there are none,
 * and passes it to the matching Raise method on the owning AxOfficeViewer, with that owner as
 * sender. For the three callbacks with a ref cancel flag, the flag is copied into the argument
 * object and read back after the raise, so a handler's choice reaches the control. The argument
 * classes only store their fields and do no checks.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using OfficeViewer;
using AxOfficeViewer;

namespace AxOfficeViewer 
{
    /// <summary>
    /// The cancel field starts as the value the control passed in. OnFileCommand copies it back
    /// into its ref parameter after raising, so a handler that sets it to true sends true back to
    /// the control.
    /// </summary>
    public class _DOfficeViewerEvents_OnFileCommandEvent
    {
        public OfficeViewer.FileCommandType item;
        public bool cancel;
        public _DOfficeViewerEvents_OnFileCommandEvent(OfficeViewer.FileCommandType item, bool cancel)
        {
            this.item = item;
            this.cancel = cancel;
        }
    }
    /// <summary>
    /// document is typed as object, so a handler must cast it to whatever type the control actually
    /// supplies.
    /// </summary>
    public class _DOfficeViewerEvents_OnDocumentOpenedEvent
    {
        public string file;
        public object document;
        public _DOfficeViewerEvents_OnDocumentOpenedEvent(string file, object document)
        {
            this.file = file;
            this.document = document;
        }
    }
    public class _DOfficeViewerEvents_OnActivationChangeEvent
    {
        public bool fGoingActive;
        public _DOfficeViewerEvents_OnActivationChangeEvent(bool fGoingActive)
        {
            this.fGoingActive = fGoingActive;
        }
    }
    /// <summary>
    /// The cancel field here follows the same copy-in, copy-back rule as in the file-command
    /// arguments.
    /// </summary>
    public class _DOfficeViewerEvents_BeforeDocumentClosedEvent
    {
        public object document;
        public bool cancel;
        public _DOfficeViewerEvents_BeforeDocumentClosedEvent(object document, bool cancel)
        {
            this.document = document;
            this.cancel = cancel;
        }
    }
    /// <summary>
    /// location is the save target the control reports. Changing it in a handler has no effect,
    /// because only cancel is copied back.
    /// </summary>
    public class _DOfficeViewerEvents_BeforeDocumentSavedEvent
    {
        public object document;
        public string location;
        public bool cancel;
        public _DOfficeViewerEvents_BeforeDocumentSavedEvent(object document, string location, bool cancel)
        {
            this.document = document;
            this.location = location;
            this.cancel = cancel;
        }
    }
    /// <summary>
    /// Has no cancel field, because the save has already finished when this is raised.
    /// </summary>
    public class _DOfficeViewerEvents_OnSaveCompletedEvent
    {
        public object document;
        public string docName;
        public string fullFileLocation;
        public _DOfficeViewerEvents_OnSaveCompletedEvent(object document, string docName, string fullFileLocation)
        {
            this.document = document;
            this.docName = docName;
            this.fullFileLocation = fullFileLocation;
        }
    }
    
    public delegate void _DOfficeViewerEvents_OnFileCommandEventHandler(object sender, _DOfficeViewerEvents_OnFileCommandEvent e);
    public delegate void _DOfficeViewerEvents_OnDocumentOpenedEventHandler(object sender, _DOfficeViewerEvents_OnDocumentOpenedEvent e);
    public delegate void _DOfficeViewerEvents_OnActivationChangeEventHandler(object sender, _DOfficeViewerEvents_OnActivationChangeEvent e);
    public delegate void _DOfficeViewerEvents_BeforeDocumentClosedEventHandler(object sender, _DOfficeViewerEvents_BeforeDocumentClosedEvent e);
    public delegate void _DOfficeViewerEvents_BeforeDocumentSavedEventHandler(object sender, _DOfficeViewerEvents_BeforeDocumentSavedEvent e);
    public delegate void _DOfficeViewerEvents_OnSaveCompletedEventHandler(object sender, _DOfficeViewerEvents_OnSaveCompletedEvent e);


    /// <summary>
    /// ClassInterfaceType.None stops COM from getting a generated class interface, so the object is
    /// reached only through _DOfficeViewerEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxOfficeViewerEventMulticaster : OfficeViewer._DOfficeViewerEvents
    {
        /// <summary>
        /// Set once by the constructor and dereferenced by every callback, so a null parent makes
        /// each callback throw NullReferenceException.
        /// </summary>
        private AxOfficeViewer parent;
    
        public AxOfficeViewerEventMulticaster(AxOfficeViewer parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Example: the control calls with cancel false, so e.cancel starts false. If a handler
        /// sets e.cancel to true, the next assignment writes true back through the ref parameter.
        /// Without that assignment the change would stay in e and be lost.
        /// </summary>
        public virtual void OnFileCommand(OfficeViewer.FileCommandType item, ref bool cancel)
        {
           _DOfficeViewerEvents_OnFileCommandEvent e = new _DOfficeViewerEvents_OnFileCommandEvent(item, cancel);
            parent.RaiseOnOnFileCommand(parent, e);
            cancel = e.cancel;
        }
        
        public virtual void OnDocumentOpened(string file, object document)
        {
           _DOfficeViewerEvents_OnDocumentOpenedEvent e = new _DOfficeViewerEvents_OnDocumentOpenedEvent(file, document);
            parent.RaiseOnOnDocumentOpened(parent, e);
        }
        
        /// <summary>
        /// Callbacks without parameters build a fresh EventArgs on each call rather than sharing
        /// one instance.
        /// </summary>
        public virtual void OnDocumentClosed()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnDocumentClosed(parent, e);
        }
        
        public virtual void OnActivationChange(bool fGoingActive)
        {
           _DOfficeViewerEvents_OnActivationChangeEvent e = new _DOfficeViewerEvents_OnActivationChangeEvent(fGoingActive);
            parent.RaiseOnOnActivationChange(parent, e);
        }
        
        /// <summary>
        /// Same round trip as OnFileCommand: cancel goes into e, the parent raises, and e.cancel
        /// returns through the ref parameter.
        /// </summary>
        public virtual void BeforeDocumentClosed(object document, ref bool cancel)
        {
           _DOfficeViewerEvents_BeforeDocumentClosedEvent e = new _DOfficeViewerEvents_BeforeDocumentClosedEvent(document, cancel);
            parent.RaiseOnBeforeDocumentClosed(parent, e);
            cancel = e.cancel;
        }
        
        /// <summary>
        /// Only cancel is written back. Edits to e.location or e.document do not reach the control.
        /// </summary>
        public virtual void BeforeDocumentSaved(object document, string location, ref bool cancel)
        {
           _DOfficeViewerEvents_BeforeDocumentSavedEvent e = new _DOfficeViewerEvents_BeforeDocumentSavedEvent(document, location, cancel);
            parent.RaiseOnBeforeDocumentSaved(parent, e);
            cancel = e.cancel;
        }
        
        public virtual void OnPrintPreviewExit()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnPrintPreviewExit(parent, e);
        }
        
        /// <summary>
        /// Purely a notification: nothing from e flows back to the control.
        /// </summary>
        public virtual void OnSaveCompleted(object document, string docName, string fullFileLocation)
        {
           _DOfficeViewerEvents_OnSaveCompletedEvent e = new _DOfficeViewerEvents_OnSaveCompletedEvent(document, docName, fullFileLocation);
            parent.RaiseOnOnSaveCompleted(parent, e);
        }
        
        public virtual void NotifyCtrlReady()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnNotifyCtrlReady(parent, e);
        }
        
        public virtual void OnBeforeDownload()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnBeforeDownload(parent, e);
        }
        
        public virtual void OnDownloadComplete()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnDownloadComplete(parent, e);
        }
        
        public virtual void OnUploadComplete()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnUploadComplete(parent, e);
        }
    }
}
