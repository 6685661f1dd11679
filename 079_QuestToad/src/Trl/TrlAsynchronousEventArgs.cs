using System;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// One request to prepare an object's sources: SourcesReady carries it back, with the
    /// object that prepared them, so a listener can tell its own request by the Id.
    /// </summary>
    public class TrlAsynchronousEventArgs : EventArgs
    {
        private readonly Guid id = Guid.NewGuid();

        public Guid Id
        {
            get { return id; }
        }

        /// <summary>The object whose sources were prepared.</summary>
        public object OriginalSource { get; set; }
    }
}
