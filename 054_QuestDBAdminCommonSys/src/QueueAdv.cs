/*
 * Queue that also implements IQueueAdv, adding no behaviour of its own.
 */
using System.Collections;
using Quest.Compare.General.SysInterfaces;

namespace Quest.DBAdmin.Common.Sys
{

	public class QueueAdv : Queue, IQueueAdv
	{ // class

		public QueueAdv()
		{
		}
	}
} // namespace
