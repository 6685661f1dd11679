/*
 * Adds nothing to Queue, so that the queue can be passed around as IQueueAdv.
 */
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class QueueAdv : Queue, IQueueAdv
	{
		public QueueAdv()
		{
		}
	}
}
