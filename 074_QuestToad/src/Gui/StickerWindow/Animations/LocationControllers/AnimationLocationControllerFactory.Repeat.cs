using System;

namespace Quest.Toad.Gui.StickerWindow.Animations.LocationControllers
{
    /// <summary>
    /// The factory of AnimationLocationControllers.
    /// </summary>
    internal static class AnimationLocationControllerFactory
    {

        /// <summary>
        /// Gets the controller by specified effect.
        /// </summary>
        /// <param name="effect">The required effect.</param>
        /// <returns>Created effect controller.</returns>
        public static AnimationLocationController GetController( AnimationLocationEffect effect )
        {
            // Each call returns a new controller instance.
            switch ( effect )
            {
                case AnimationLocationEffect.LineMove:
                    return new AnimationLocationLineMoveController();
                case AnimationLocationEffect.None:
                    return new AnimationLocationNoneController();
                default:
                    // Reached only for an enum value not listed above.
                    throw new ApplicationException( "Wrong logical branch." );
            }
        }
    }
}
