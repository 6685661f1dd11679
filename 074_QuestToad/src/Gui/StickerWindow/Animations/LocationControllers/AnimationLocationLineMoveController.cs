using System;
using System.Drawing;

namespace Quest.Toad.Gui.StickerWindow.Animations.LocationControllers
{
    /// <summary>
    /// Location controller for linear movement.
    /// </summary>
    internal sealed class AnimationLocationLineMoveController : AnimationLocationController
    {

        /// <summary>
        /// Gets the effect.
        /// </summary>
        /// <value>The effect.</value>
        public override AnimationLocationEffect Effect { get { return AnimationLocationEffect.LineMove; } }

        /// <summary>
        /// Calculates the step count.
        /// </summary>
        /// <param name="startState">The start state.</param>
        /// <param name="finishState">To state.</param>
        /// <param name="stepFactor">Distance covered by one step.</param>
        /// <returns>Calculated the step count.</returns>
        public override int CalcStepCount( Point startState, Point finishState, int stepFactor )
        {
            double dx = startState.X - finishState.X;
            double dy = startState.Y - finishState.Y;
            double distance = Math.Sqrt( dx * dx + dy * dy );

            if ( distance == 0 )
                return 0;
            else
                return (int)distance / stepFactor + ( distance % stepFactor == 0 ? 0 : 1 );
        }

        /// <summary>
        /// Calculates the step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="stepCount">The step count.</param>
        /// <param name="startState">The start state.</param>
        /// <param name="finishState">The finish state.</param>
        /// <returns>Calculated the step.</returns>
        public override Point CalcStep( int step, int stepCount, Point startState, Point finishState )
        {
            if ( startState == finishState ) 
                return finishState;

            // The last step snaps exactly to the finish, avoiding truncation left over from the
            // fraction.
            if ( step == stepCount )
                return finishState;

            double percent = (double)( step ) / (double)( stepCount );
            int dx = finishState.X - startState.X;
            int dy = finishState.Y - startState.Y;
            double x = startState.X + Math.Sign( dx ) * Math.Abs( dx ) * percent;
            double y = startState.Y + Math.Sign( dy ) * Math.Abs( dy ) * percent;
            // Coordinates are truncated toward zero, so midway points can be off by up to one
            // pixel.
            return new Point( (int)x, (int)y );
        }
    }
}
