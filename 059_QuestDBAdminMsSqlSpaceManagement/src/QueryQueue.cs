/*
 * FIFO queue of Query objects that announces each addition through QueryAdded, raised
 * synchronously on the enqueuing thread, and that skips aborted queries when dequeuing. Queuerier
 * lets a separate thread perform the enqueue.
 */
using System.Collections;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	internal class QueryQueue : Queue
	{
		#region Events

		private System.EventHandler eventHandler;

		#endregion

		#region FIFO methods

		public void Enqueue(Query query)
		{
			base.Enqueue(query);
			if (eventHandler != null)
				eventHandler(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Discards aborted queries from the front; e.g. [aborted A, B] yields B, while [aborted A]
		/// yields null.
		/// </summary>
		public Query Dequeue()
		{
			Query result = null;
			do
			{
				result = base.Dequeue() as Query;
			} while (result.Aborted && base.Count > 0);
			return result.Aborted ? null : result;
		}

		#endregion

		#region Events methods

		public event System.EventHandler QueryAdded
		{
			add { eventHandler += value; }
			remove { eventHandler -= value; }
		}

		#endregion

		#region Nested classes

		public class Queuerier
		{
			private Query query;
			private QueryQueue queue;

			public Queuerier(Query query, QueryQueue queue)
			{
				this.query = query;
				this.queue = queue;
			}

			public void DoEnqueue()
			{
				queue.Enqueue(query);
			}
		}

		#endregion
	}
}
