/*
 * Adds IsReady, StartSourcesPreparation and a SourcesReady event to ITrlSource.
 */
using System;

namespace Quest.Toad.Trl
{
    public interface ITrlSourceAsynchronous : ITrlSource
    {
        bool IsReady { get; }
        void StartSourcesPreparation(EventArgs eventArgs);

        event EventHandler SourcesReady;
    }
}
