/*
 * Maps an AnimationLocationEffect to a new controller instance, so each call returns a fresh
 * object. None and LineMove have their own controllers, and any other value throws
 * ApplicationException.
 */
using System;

namespace Quest.Toad.Gui.StickerWindow.Animations.LocationControllers
{
    internal static class AnimationLocationControllerFactory
    {
        public static AnimationLocationController GetController(AnimationLocationEffect effect)
        {
            switch(effect)
            {
                case AnimationLocationEffect.None:
                    return new AnimationLocationNoneController();
                case AnimationLocationEffect.LineMove:
                    return new AnimationLocationLineMoveController();
                default:
                    throw new ApplicationException("Wrong logical branch.");
            }
        }
    }
}
