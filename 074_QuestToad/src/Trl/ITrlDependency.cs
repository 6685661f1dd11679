/*
 * Exposes the name of a dependency.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlDependency
	{
		string DependencyName{get;}
	}
}
