using Quest.FastData;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
	public class TrlUpdateAndDataHolder<THost, TTrl, TData, TTag> : BaseTrlUpdateHolder<THost, TTrl, TData, TTag> where TTrl : class, ITrlData, ITrlUpdate
	{
		public TrlUpdateAndDataHolder(TTrl ttrl) : base(ttrl)
		{ }

		protected internal override bool IsInfiniteSubscription
		{
			get { return false; }
		}

		public bool InitFastTableFilled(out FastTable fastTable)
		{
			bool ret = false;
			try
			{
				ret = TryGetFastTableFilled(out fastTable);
			}
			finally
			{
				if(!IsInfiniteSubscription)
				{
					TTrl localTrl = Trl;
					Trl = null;
					Trl = localTrl;
				}
			}
			return ret;
		}

		protected bool TryGetFastTableFilled(out FastTable fastTable)
		{
			bool ret = false;
			fastTable = null;

			TTrl localTrl = Trl;
			if (localTrl != null)
			{
				ResubscribeToUpdated(localTrl);
				TData tdata = default(TData);
				ret = OnTrlUpdated(true, out tdata);

				if(ret)
					fastTable = (FastTable) (object) tdata;
			}
			return ret;
		}
	}
}
