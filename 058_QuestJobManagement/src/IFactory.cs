/*
 * Factory contract whose single member creates a server collection.
 */
namespace Quest.JobManagement
{
	public interface IFactory
	{
		 IServerCol ServerColCreate ();
	}
}
