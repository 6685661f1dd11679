using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Lets the Edit menu's commands (cut, copy, paste, find, print...) work on a control that is
    /// not itself an edit control: a proxy for the control's type stands in for it. The proxy
    /// works on the control last handed to FindProxy. What a proxy cannot do it reports as not
    /// possible (its Can... flags stay false).
    /// </summary>
    public abstract class EditControlProxy : IEditControl
    {
        private static List<EditControlProxy> proxies;
        private static Control activeControl;

        public event EventHandler StatusChanged;

        /// <summary>The type of control (and its subclasses) the proxy stands in for.</summary>
        public abstract Type ProxyType { get; }

        protected static Control ActiveControl
        {
            get { return activeControl; }
        }

        private static List<EditControlProxy> Proxies
        {
            get
            {
                if (proxies == null)
                {
                    // Every proxy class of this assembly.
                    List<EditControlProxy> found = new List<EditControlProxy>();
                    foreach (Type type in typeof(EditControlProxy).Assembly.GetTypes())
                    {
                        if (type.IsSubclassOf(typeof(EditControlProxy)) && !type.IsAbstract)
                            found.Add((EditControlProxy)Activator.CreateInstance(type));
                    }
                    proxies = found;
                }
                return proxies;
            }
        }

        private static EditControlProxy ProxyOf(Control control)
        {
            foreach (EditControlProxy proxy in Proxies)
            {
                if (proxy.ProxyType.IsInstanceOfType(control))
                    return proxy;
            }
            return null;
        }

        /// <summary>
        /// The control in root that has the focus and that edit commands can go to (an edit
        /// control, or one a proxy stands in for); root when there is none.
        /// </summary>
        public static Control FindEditControl(Control root)
        {
            Control focused = root;
            while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                focused = ((ContainerControl)focused).ActiveControl;
            for (Control c = focused; c != null && c != root; c = c.Parent)
            {
                if (c is IEditControl || ProxyOf(c) != null)
                    return c;
            }
            return root;
        }

        /// <summary>
        /// The proxy for the control, now working on it; the control itself when no proxy stands
        /// in for its type.
        /// </summary>
        public static IEditControl FindProxy(Control control)
        {
            EditControlProxy proxy = ProxyOf(control);
            if (proxy == null)
                return control as IEditControl;
            activeControl = control;
            proxy.UpdateStatus();
            return proxy;
        }

        public bool CanCut { get; protected set; }
        public bool CanCopy { get; protected set; }
        public bool CanPaste { get; protected set; }
        public bool CanDelete { get; protected set; }
        public bool CanUndo { get; protected set; }
        public bool CanRedo { get; protected set; }
        public bool CanFind { get; protected set; }
        public bool CanSelectAll { get; protected set; }
        public bool CanPrint { get; protected set; }
        public bool CanSaveFile { get { return false; } }
        public bool CanSaveFileAs { get { return false; } }
        public bool CanClose { get { return false; } }
        public bool CanRefresh { get { return false; } }
        public bool CanRename { get { return false; } }
        public bool IsModified { get { return false; } }
        public bool Passthrough { get { return false; } }
        public string FilterForSave { get { return null; } }
        public string FileName { get { return null; } }

        public virtual void UpdateStatus()
        {
        }

        protected void OnStatusChanged()
        {
            if (StatusChanged != null)
                StatusChanged(this, EventArgs.Empty);
        }

        public virtual void DoCut() { }
        public virtual void DoCopy() { }
        public virtual void DoPaste() { }
        public virtual void DoDelete() { }
        public virtual void DoUndo() { }
        public virtual void DoRedo() { }
        public virtual void DoFind() { }
        public virtual void DoFindNext() { }
        public virtual void DoSelectAll() { }
        public virtual void DoPrint(bool prompt) { }
        public virtual void DoPrintPreview() { }
        public void DoRename() { }
        public void DoRefresh() { }
        public void DoFileOpen(string file) { }
        public void DoFileSave(string file) { }
        public void DoFileSaveAs(string file) { }

        public virtual PrintDocument GetPrintDocument()
        {
            return null;
        }
    }
}
