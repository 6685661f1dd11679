/*
 * Progress reporting contract. Work is bracketed by BeginProcess and EndProcess, percent and text
 * are sent through SendPercent and SendText, PercentChange and TextChange events sit beside them,
 * and Cancelled reports cancellation.
 */
using System;

namespace Quest.Toad.Processing.Callbacks
{
    public interface ICallBack
    {
        event EventHandler<CallBackEventArgs> PercentChange;
        event EventHandler<TextCallBackEventArgs> TextChange;
        bool Cancelled { get; }
        int CurrentPercent { get;  }
        bool AllowDecreasePercent { get; }

        void BeginProcess();
        void SendPercent(int percent);
        void SendText(string text);
        void EndProcess();
    }
}
