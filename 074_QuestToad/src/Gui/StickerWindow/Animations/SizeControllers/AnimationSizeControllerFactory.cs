/*
 * Turns an AnimationSizeEffect value into a new size controller;
 * AnimationController.SetSizeController(effect) relies on it, so each call yields a separate
 * instance.
 */
using System;

namespace Quest.Toad.Gui.StickerWindow.Animations.SizeControllers
{
    /// <summary>
    /// The factory of AnimationSizeControllers.
    /// </summary>
    internal static class AnimationSizeControllerFactory
    {

        /// <summary>
        /// Gets the controller by specified effect.
        /// </summary>
        /// <param name="effect">The required effect.</param>
        /// <returns>Created effect controller.</returns>
        public static AnimationSizeController GetController( AnimationSizeEffect effect )
        {
            switch ( effect )
            {
                case AnimationSizeEffect.None:
                    return new AnimationSizeNoneController();
                // The eight directional effects all share one slide controller class, which
                // receives the effect value itself.
                case AnimationSizeEffect.LeftBottomToRightTop:
                case AnimationSizeEffect.LeftToRight:
                case AnimationSizeEffect.LeftTopToRightBottom:
                case AnimationSizeEffect.BottomToTop:
                case AnimationSizeEffect.TopToBottom:
                case AnimationSizeEffect.RightBottomToLeftTop:
                case AnimationSizeEffect.RightToLeft:
                case AnimationSizeEffect.RightTopToLeftBottom:
                    return new AnimationSizeSlideController( effect );
                // Any value not listed, such as an integer cast to the enum, throws, so each new
                // enum member must be added here.
                default:
                    throw new ApplicationException( "Wrong logical branch." );
            }
        }
    }
}
