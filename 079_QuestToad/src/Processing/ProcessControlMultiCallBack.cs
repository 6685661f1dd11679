/*
 * Passes each caption on to every callback given to the constructor, in the given order; an
 * exception from one stops the ones after it. The rest of the interface comes from MultiCallBack.
 */
using Quest.Toad.Processing.Callbacks;

namespace Quest.Toad.Processing
{
    /// <summary>
    /// Forwards progress, and captions, to several process control callbacks.
    /// </summary>
    public sealed class ProcessControlMultiCallBack : MultiCallBack<IProcessControlCallBack>, IProcessControlCallBack
    {
        public ProcessControlMultiCallBack(params IProcessControlCallBack[] callBacks)
            : base(callBacks)
        {
        }

        public void SendCaption(string caption)
        {
            foreach (IProcessControlCallBack callBack in CallBacks)
                callBack.SendCaption(caption);
        }
    }
}
