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
            // Each call returns a new controller instance.
            switch ( effect )
            {
                case AnimationSizeEffect.None:
                    return new AnimationSizeNoneController();
                case AnimationSizeEffect.SlideLeftBottom:
                case AnimationSizeEffect.SlideLeftMiddle:
                case AnimationSizeEffect.SlideLeftTop:
                case AnimationSizeEffect.SlideMiddleBottom:
                case AnimationSizeEffect.SlideMiddleTop:
                case AnimationSizeEffect.SlideRightBottom:
                case AnimationSizeEffect.SlideRightMiddle:
                case AnimationSizeEffect.SlideRightTop:
                    // All eight slide directions share one controller class, which receives the
                    // effect to pick the anchor side.
                    return new AnimationSizeSlideController( effect );
                default:
                    // Reached only for an enum value not listed above.
                    throw new ApplicationException( "Wrong logical branch." );
            }
        }
    }
}
