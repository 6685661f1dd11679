using System.Collections;

namespace Quest.DBAdmin.Common.Sys
{

	public class QueueAdv : Queue, IQueueAdv
	{ // class

		public QueueAdv()
		{
		}
	}
} // namespace
