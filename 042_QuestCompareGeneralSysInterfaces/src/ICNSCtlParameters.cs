/*
 * Holds a read-write Assembly reference, InstanceAssembly, for implementers to expose.
 */
using System.Reflection;

namespace Quest.Compare.General.SysInterfaces
{
    public interface ICNSCtlParameters
    {
        Assembly InstanceAssembly
        {
            get;
            set;
        }
    }
}
