/*
 * Adds a CaptionChange event to CallBack; SendCaption raises it without waiting on suspension,
 * unlike the percent and text events.
 */
using Quest.Toad.Processing.Callbacks;

namespace Quest.Toad.Processing {
    public sealed class ProcessControlCallBack : CallBack, IProcessControlCallBack {
        public event System.EventHandler<TextCallBackEventArgs> CaptionChange;

        public void SendCaption(string caption) {
            if(CaptionChange != null) {
                CaptionChange(this, new TextCallBackEventArgs(caption));
            }
        }
    }
}
