/*
 * Returns an underlying instance object through GetInstance, for any implementer.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IInstantiated
    {
        object GetInstance();
    }
}
