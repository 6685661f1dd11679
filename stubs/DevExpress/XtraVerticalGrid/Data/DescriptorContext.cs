// Stand-in for DevExpress: the type descriptor context of a property grid's property: the object, the
// property and the grid's services.
using System;
using System.ComponentModel;

namespace DevExpress.XtraVerticalGrid.Data
{
    public class DescriptorContext : ITypeDescriptorContext
    {
        readonly PropertyGridControl grid;

        public DescriptorContext(object instance, PropertyDescriptor propertyDescriptor, PropertyGridControl grid)
        {
            Instance = instance;
            PropertyDescriptor = propertyDescriptor;
            this.grid = grid;
        }

        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public IContainer Container => null;

        public object GetService(Type serviceType) => grid?.ServiceProvider?.GetService(serviceType);
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
    }
}
