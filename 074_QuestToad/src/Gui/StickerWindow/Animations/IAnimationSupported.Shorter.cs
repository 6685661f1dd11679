/*
 * Members a control exposes to be animated: setup and teardown around an animation, per-step
 * hooks, size and location access, and asynchronous invocation.
 */
namespace Quest.Toad.Gui.StickerWindow.Animations
{
    using System;
    using System.Drawing;

    public interface IAnimationSupported
    {
        void StartStep();
        void FinishStep();
        Size Size { get; set; }
        Point Location { get;set; }
        IAsyncResult BeginInvoke(Delegate method);
        void Prepare(AnimationLocationEffect locationEffect, AnimationSizeEffect sizeEffect, Size startSize, Size finishSize);
        void Finish(Size finishSize);
    }
}
