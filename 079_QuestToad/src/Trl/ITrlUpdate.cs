/*
 * Update state: Processing, a settable BackgroundProcessing flag, and an Updated event.
 */
using System;

namespace Quest.Toad.Trl
{
    public interface ITrlUpdate
    {
        bool Processing { get; }
        bool BackgroundProcessing { get; set; }

        event EventHandler Updated;
    }
}
