/*
 * Filtered holder for a TRL update subscription with the data type fixed to TrlCollection. It
 * always reports an infinite subscription and lets callers resubscribe to updates for the TRL it
 * already holds.
 */
using Quest.Toad.Trl;

namespace Quest.Toad.Trl
{
    public sealed class TrlUpdateFilteredInfiniteHolder<THost, TTrl, TTag> : BaseTrlUpdateHolder<THost, TTrl, TrlCollection, TTag>
        where TTrl : class, ITrlUpdate
    {
        public TrlUpdateFilteredInfiniteHolder(TTrl ttrl, Quest.Toad.Filter.FilterInfo filterInfo)
            : base(ttrl, filterInfo)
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
