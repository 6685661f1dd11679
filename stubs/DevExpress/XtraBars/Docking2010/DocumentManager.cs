// Stand-in for DevExpress: presents the MDI child forms of its MDI parent as the documents of its view.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views;

namespace DevExpress.XtraBars.Docking2010
{
    public class DocumentManager : Component, ISupportInitialize
    {
        Form mdiParent;
        BaseView view;
        MdiClient client;

        public DocumentManager() { }
        public DocumentManager(IContainer container) : this() { container?.Add(this); }

        public BaseViewCollection ViewCollection { get; } = new BaseViewCollection();
        public object MenuManager { get; set; }
        public object Images { get; set; }

        /// <summary>The dock manager that docks on the same form.</summary>
        public DevExpress.XtraBars.Docking.DockManager DockManager => DevExpress.XtraBars.Docking.DockManager.For(mdiParent);

        public BaseView View
        {
            get => view;
            set
            {
                view = value;
                if (view == null) return;
                view.Manager = this;
                if (!ViewCollection.Contains(view)) ViewCollection.Add(view);
                Attach();
            }
        }

        public Form MdiParent
        {
            get => mdiParent;
            set
            {
                if (mdiParent != null) mdiParent.MdiChildActivate -= OnMdiChildActivate;
                mdiParent = value;
                if (mdiParent != null) mdiParent.MdiChildActivate += OnMdiChildActivate;
                Attach();
            }
        }

        public void BeginInit() { }
        public void EndInit() => Attach();

        void Attach()
        {
            if (mdiParent == null || view == null) return;
            var c = mdiParent.Controls.OfType<MdiClient>().FirstOrDefault();
            if (c != client)
            {
                if (client != null) client.ControlAdded -= OnChildAdded;
                client = c;
                if (client != null)
                {
                    client.ControlAdded += OnChildAdded;
                    foreach (var f in client.Controls.OfType<Form>()) view.AddDocument(f);
                }
            }
            view.Attach(mdiParent);
        }

        void OnChildAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is Form f) view?.AddDocument(f);
        }

        void OnMdiChildActivate(object sender, EventArgs e)
        {
            if (view == null) return;
            if (client == null) Attach();
            var child = mdiParent.ActiveMdiChild;
            if (child != null) view.AddDocument(child);
            view.OnActivated();
        }
    }
}
