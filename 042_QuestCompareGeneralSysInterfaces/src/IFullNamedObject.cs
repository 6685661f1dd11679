/*
 * Adds a read-write FullName to the Name of INamedObject.
 */
namespace Quest.Compare.General.SysInterfaces
{
	public interface IFullNamedObject : INamedObject
	{
		string FullName {get; set;}
	}
}
