/*
 * Carries the data for an information-item-added event: the new item, the source it came from, and
 * whether it arrived during the initial fill.
 */
using System;

namespace Quest.Toad.Collaborate
{
    public class InformationItemAddedArgs : EventArgs
    {
        public readonly IInformationSource Source;
        public readonly IInformationItem Item;
        public readonly bool InitialFill;

        public InformationItemAddedArgs(
            bool initial,
            IInformationSource source,
            IInformationItem item)
        {
            this.InitialFill = initial;
            this.Source = source;
            this.Item = item;
        }

    }
}
