/*
 * Unfiltered holder that passes a null filter to the base, always reports an infinite
 * subscription, and on request resubscribes to updates for its current TRL.
 */
using Quest.Toad.Trl;

namespace Quest.Toad.Trl
{
    public sealed class TrlUpdateInfiniteHolder<THost, TTrl, TData, TTag> : BaseTrlUpdateHolder<THost, TTrl, TData, TTag>
        where TTrl : class, ITrlUpdate
    {
        public TrlUpdateInfiniteHolder(TTrl ttrl)
            :base(ttrl, null)
        {
        }
        public void ResubscribeToUpdated()
        {
            var ttrl = this.Trl;
            ResubscribeToUpdated(ttrl);
        }

        protected override internal bool IsInfiniteSubscription
        {
            get { return true; }
        }
    }
}
