// Stand-in for DevExpress: the designer host of a report open in the design panel. The report and
// the components added beside it (data sets, charts) are sited in its container; their sites answer
// IDesignerHost with it and other services with the panel's.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DevExpress.XtraReports.UserDesigner
{
    public class ReportDesignerHost : Container, IDesignerHost
    {
        readonly IServiceContainer services;

        public ReportDesignerHost(IServiceContainer services) { this.services = services; }

        protected override object GetService(Type service) =>
            service == typeof(IDesignerHost) ? this : base.GetService(service) ?? services.GetService(service);
        object IServiceProvider.GetService(Type service) => GetService(service);

        public IContainer Container => this;
        public IComponent RootComponent { get; internal set; }
        public string RootComponentClassName => RootComponent?.GetType().FullName;
        public bool InTransaction => false;
        public bool Loading => false;
        public string TransactionDescription => null;
        public event EventHandler Activated { add { } remove { } }
        public event EventHandler Deactivated { add { } remove { } }
        public event EventHandler LoadComplete { add { } remove { } }
        public event DesignerTransactionCloseEventHandler TransactionClosed { add { } remove { } }
        public event DesignerTransactionCloseEventHandler TransactionClosing { add { } remove { } }
        public event EventHandler TransactionOpened { add { } remove { } }
        public event EventHandler TransactionOpening { add { } remove { } }

        public void Activate() { }
        public IComponent CreateComponent(Type componentClass) => CreateComponent(componentClass, null);
        public IComponent CreateComponent(Type componentClass, string name)
        {
            var c = (IComponent)Activator.CreateInstance(componentClass);
            Add(c, name);
            return c;
        }
        public DesignerTransaction CreateTransaction() => CreateTransaction(null);
        /// <summary>
        /// CreateTransaction gives null in this stub, not a DesignerTransaction as a designer host
        /// returns, so callers get nothing to commit or cancel.
        /// </summary>
        public DesignerTransaction CreateTransaction(string description) => null;
        public void DestroyComponent(IComponent component) { Remove(component); component.Dispose(); }
        /// <summary>
        /// GetDesigner returns null for every component here, where a designer host returns the
        /// component's designer.
        /// </summary>
        public IDesigner GetDesigner(IComponent component) => null;
        public Type GetType(string typeName) => Type.GetType(typeName);

        public void AddService(Type serviceType, object serviceInstance) => services.AddService(serviceType, serviceInstance);
        public void AddService(Type serviceType, object serviceInstance, bool promote) => services.AddService(serviceType, serviceInstance, promote);
        public void AddService(Type serviceType, ServiceCreatorCallback callback) => services.AddService(serviceType, callback);
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) => services.AddService(serviceType, callback, promote);
        public void RemoveService(Type serviceType) => services.RemoveService(serviceType);
        public void RemoveService(Type serviceType, bool promote) => services.RemoveService(serviceType, promote);
    }
}
