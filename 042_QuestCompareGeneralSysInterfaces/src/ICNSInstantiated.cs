/*
 * Adds SetInstance, which takes an environment object, to IInstantiated's GetInstance.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ICNSInstantiated : IInstantiated
    {
        void SetInstance(object oEnvironment);
    }
}
