/*
 * Size strategy for no animation: it asks for zero steps and jumps straight to the finish size.
 */
namespace Quest.Toad.Gui.StickerWindow.Animations.SizeControllers
{
    using System.Drawing;

    internal sealed class AnimationSizeNoneController : AnimationSizeController
    {
        public override AnimationSizeEffect Effect
        {
            get { return AnimationSizeEffect.None; }
        }

        public override int CalcStepCount(Size startState, Size finishState, int stepFactor)
        {
            // Zero steps regardless of the sizes or the factor.
            return(0);
        }

        public override Size CalcStep(IAnimationSupported clientControl, int step, int stepCount, Size startState,
            Size finishState, ref Point corectionPoint)
        {
            // The correction point is left untouched.
            return(finishState);
        }
    }
}
