using System.Collections;

namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// The tasks of a computer's scheduler.
	/// </summary>
	public class TaskCollection : CollectionBase
	{
	}
}
