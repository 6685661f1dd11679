/*
 * Integer step factor constants; going by the names, larger values are faster, and Default is 0.
 */
namespace Quest.Toad.Gui.StickerWindow.Animations
{
    public static class AnimationStepFactors
    {
        public const int Default = 0;
        public const int Fast = 16;
        public const int Normal = 8;
        public const int Slow = 1;
    }
}
