/*
 * Exposes an integer identifier through the GetID method, for any implementer.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IIDObj
    {
		int GetID();
    }
}
