/*
 * A Closing event with CancelEventArgs, whose Cancel flag handlers can set, plus OnClosing.
 */
using System;
using System.ComponentModel;

namespace Quest.Toad.Gui.StickerWindow
{
    public interface ISupportClosingControl
    {
        event EventHandler<CancelEventArgs> Closing;
        void OnClosing(CancelEventArgs e);
    }
}
