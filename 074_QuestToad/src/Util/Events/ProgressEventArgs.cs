/*
 * Event arguments that carry one IProgress instance, given at construction and exposed read-only
 * through Progress for event handlers to use.
 */
using System;

namespace Quest.Toad.Util.Events
{
    public sealed class ProgressEventArgs<TProgressValue> : EventArgs
    {
        private readonly IProgress<TProgressValue> _iprogress;

        public ProgressEventArgs(IProgress<TProgressValue> iprogress)
        {
            _iprogress = iprogress;
        }

        public IProgress<TProgressValue> Progress
        {
            get { return _iprogress; }
        }
    }
}
