/*
 * Abstract strategy for moving a window between two points: each subclass reports its effect, a
 * step count, and the point for any given step.
 */
using System.Drawing;


namespace Quest.Toad.Gui.StickerWindow.Animations
{
    public abstract class AnimationLocationController
    {
        public abstract AnimationLocationEffect Effect { get; }

        public abstract int CalcStepCount(Point startState, Point finishState, int stepFactor);

        public abstract Point CalcStep(int step, int stepCount, Point startState, Point finishState);
    }
}
