/*
 * An ICallBack that can also send a caption.
 */
using Quest.Toad.Processing.Callbacks;

namespace Quest.Toad.Processing
{
    public interface IProcessControlCallBack : ICallBack
    {
        void SendCaption(string caption);
    }
}
