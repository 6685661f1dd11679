/*
 * Stores values under integer IDs taken from one static counter, so IDs are unique across every
 * instance and subclass in the process.
 */
using System.Threading;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class SortedListAuto : SortedListAdv, ISortedListAuto
	{
		protected static int nUniqueIDCount = -1;

		protected static int GetUniqueID()
		{
			// Interlocked keeps concurrent callers from getting the same ID. The first ID is 0.
			return Interlocked.Increment(ref nUniqueIDCount);
		}

		public virtual int Add(object value)
		{
			int nID = SortedListAuto.GetUniqueID();
			base.Add(nID, value);
			return nID;
		}


		public override void Add(object key, object value)
		{
			// The caller's key is ignored, and the value is stored under a new ID.
			Add(value);
		}
	}
}
