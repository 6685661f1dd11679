/*
 * Holds animation settings in which a zero value in any member means unset, and Resolve fills each
 * unset member from a default configuration.
 */
using Quest.Toad.Gui.StickerWindow.Animations;

namespace Quest.Toad.Gui.StickerWindow
{
    public struct AnimationConfig
    {
        /// <summary>
        /// A predefined structure that represents an AnimationConfig structure that has not been initialized.
        /// </summary>
        public static readonly AnimationConfig Empty = new AnimationConfig();


        public DefaultBoolean ShowAnimation { get; set; }
        public AnimationPoint Point { get; set; }
        public AnimationLocationEffect LocationEffect { get; set; }
        public AnimationSizeEffect SizeEffect { get; set; }
        public int StepFactor { get; set; }
        public int StepPeriod { get; set; }

        public AnimationConfig Resolve(AnimationConfig defaultConfig)
        {
            // A member is replaced only when it is zero: StepFactor 0 with a default of 5 becomes
            // 5, while StepFactor 3 stays 3. Because this is a struct method, it changes the
            // instance it is called on, and the value it returns is a copy.
            LocationEffect = LocationEffect == 0 ? defaultConfig.LocationEffect : LocationEffect;
            SizeEffect = SizeEffect == 0 ? defaultConfig.SizeEffect : SizeEffect;
            Point = Point == 0 ? defaultConfig.Point : Point;
            ShowAnimation = ShowAnimation == 0 ? defaultConfig.ShowAnimation : ShowAnimation;
            StepFactor = StepFactor == 0 ? defaultConfig.StepFactor : StepFactor;
            StepPeriod = StepPeriod == 0 ? defaultConfig.StepPeriod : StepPeriod;
            return this;
        }
    }
}
