/*
 * Adds to command progress a display bound to a Windows Forms control, with setup, teardown,
 * repainting and an Abort event.
 */
using System;

namespace Quest.DataCompare.PL.Progress
{
    public interface IProgressStatus : ICommandProgress
    {
        event Action Abort;

        bool AbortEnable { get; set; }

        void Init(System.Windows.Forms.Control parentControl, string title);

        void Deinit();

        void RepaintProgress();
    }
}
