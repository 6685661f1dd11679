/*
 * Gives an object a read-write Name; the other named interfaces build on it.
 */
namespace Quest.Compare.General.SysInterfaces
{
	public interface INamedObject
	{
		string Name {get; set;}
	}
}
