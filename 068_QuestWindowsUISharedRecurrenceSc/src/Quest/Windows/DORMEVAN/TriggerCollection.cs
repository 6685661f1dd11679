using System.Collections;

namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// The triggers of a task, in the task's order.
	/// </summary>
	public class TriggerCollection : CollectionBase
	{
		internal void Add(Trigger trigger)
		{
			List.Add(trigger);
		}

		public Trigger this[int index]
		{
			get { return (Trigger)List[index]; }
		}
	}
}
