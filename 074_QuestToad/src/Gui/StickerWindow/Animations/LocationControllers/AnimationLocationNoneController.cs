/*
 * Location controller for the None effect: it asks for zero steps and returns the finish point for
 * every step, so the window jumps straight to its target.
 */
using System.Drawing;

namespace Quest.Toad.Gui.StickerWindow.Animations.LocationControllers
{
    internal sealed class AnimationLocationNoneController : AnimationLocationController
    {
        public override AnimationLocationEffect Effect
        {
            get { return AnimationLocationEffect.None; }
        }

        public override int CalcStepCount(Point startState, Point finishState, int stepFactor)
        {
            return 0;
        }

        public override Point CalcStep(int step, int stepCount, Point startState, Point finishState)
        {
            return finishState;
        }
    }
}
