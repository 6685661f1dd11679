/*
 * Abstract contract for size animation strategies: each names its effect, computes a step count
 * from start and finish sizes, and yields the size at each step.
 */
namespace Quest.Toad.Gui.StickerWindow.Animations
{
    using System.Drawing;

    public abstract class AnimationSizeController
    {
        protected AnimationSizeController()
        {
        }

        public abstract AnimationSizeEffect Effect { get;  }

        public abstract int CalcStepCount(Size startState, Size finishState, int stepFactor);

        public abstract Size CalcStep(IAnimationSupported clientControl, int step, int stepCount,
            Size startState, Size finishState, ref Point corectionPoint);
    }
}
