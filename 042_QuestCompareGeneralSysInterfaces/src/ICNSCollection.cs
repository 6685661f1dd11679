/*
 * Describes a list of INamedObject items reached by position or by string key. The collection
 * itself also carries a Name.
 */
using System.Collections;


namespace Quest.Compare.General.SysInterfaces
{
	public interface ICNSCollection: IList, INamedObject
	{
		INamedObject this[int index] { get; set; }
		INamedObject this[string index] { get; set; }
		int Count {get;}
		bool ContainsKey (string key);
		bool Add(INamedObject iNamedObj);
		bool Add (string Name, INamedObject iNamedObj);
		void RemoveByKey (string key);
		ICollection Keys {get;}
    }
}
